/*
 * Builds and runs company and contact lookups against an Act framework session. The caller
 * supplies the framework, a ContactRecord holding the values to search for, and a TaskSettings of
 * search switches through the constructor or setters, and all three must be set before a lookup
 * runs. LookupCompanies and LookupContacts turn the enabled, non-empty record values into a
 * Criteria array via QueryCompaniesByOptions or QueryContactsByOptions, pass it to the framework,
 * and return the lookup only when it found at least one record. Each lookup method catches
 * exceptions, writes them to the optional logger and returns null, so null means both no match and
 * failure. The static helpers normalise zip codes and numeric identifiers before they become
 * search values.
 */
using System;

using Act.Framework;
using Act.Framework.Lookups;
using Act.Framework.Companies;
using Act.Framework.Contacts;
using Act.Shared.Collections;

namespace LanteRo {
	public class LookupService	{

		#region Declarations
        // declaration of global ActFramework object (datamodule)
        private Act.Framework.ActFramework actfm = null;
        /// <summary>
        /// Source of the search values, read through its GetPart and GetDisplayName accessors by
        /// every lookup except LookupCompany.
        /// </summary>
        private ContactRecord           searchRecord = null;
        /// <summary>
        /// Supplies the per-field switches and SyncMode that decide which criteria are built; if it
        /// is unset, the query builders hit a null dereference, catch it and return no criteria.
        /// </summary>
        private TaskSettings                     SearchOptions = null;
        /// <summary>
        /// Optional; every write is guarded by a null check, so lookups run without logging when no
        /// logger is set.
        /// </summary>
        private FileLogger          log = null;

		#endregion

		#region Constructors
		/// <summary>
		/// Leaves every field null; SetFramework, SetSearchInput and SetOptions must be called
		/// before any lookup.
		/// </summary>
		public LookupService() {

		}

        /// <summary>
        /// A null argument is ignored, so an existing logger cannot be cleared through this method.
        /// </summary>
        public void SetLogger(FileLogger llog) {
            if (llog != null) 
                log = llog;
        }

		/// <summary>
		/// Same as the default constructor followed by SetFramework; a null framework leaves the
		/// field null.
		/// </summary>
		public LookupService(Act.Framework.ActFramework actfm) {

            SetFramework(actfm);
		}
		#endregion

		#region Initialization
        /// <summary>
        /// Like the two setters below, a null argument keeps the previous value instead of clearing
        /// it.
        /// </summary>
        public void SetFramework(Act.Framework.ActFramework actfm1) {

            if (actfm1 != null) 
                this.actfm = actfm1;
            
        }
        public void SetSearchInput(ContactRecord searchRecord1) {
            if (searchRecord1 != null) 
                this.searchRecord = searchRecord1;
  
        }
        public void SetOptions(TaskSettings SearchOptions1) {
            if (SearchOptions1 != null) 
                this.SearchOptions = SearchOptions1;
 
        }
		#endregion

        //method uses existing lookup function to query the company based on the primary key field
        //company base
        public Company FindCompany() {
            // Matches CompanyBaseId exactly against GetPart6 and returns the first company found,
            // or null when none matches or any step throws, including when the framework or search
            // record is unset.
            try {
                OperatorEnum eOperator = OperatorEnum.Equals;
                CriteriaColumn colSearch;
                Criteria[] arrCriterias;

                colSearch = this.actfm.Lookups.GetCriteriaColumn("CompanyBase", "CompanyBaseId", true);
                arrCriterias = new Criteria[1] {new Criteria(LogicalOperator.And, 0, 0, colSearch, eOperator, this.searchRecord.GetPart6())};

                CompanyLookup CL = this.actfm.Lookups.LookupCompaniesReplace(arrCriterias);

                // The result is read through GetCompanies(null) up to three times; a null list and
                // an empty list both yield null.
                if (CL.GetCompanies(null) != null && CL.GetCompanies(null).Count > 0) {
                    return CL.GetCompanies(null)[0];
                }
                else {
                    return null;
                }
            }
            catch (Exception e) {
                if (this.log != null)
                    this.log.WriteEntry("Exception in QueryCompanyByPrimaryKey: " + e.Message + " ");
                return null;
            }
        }

        /// <summary>
        /// Unlike FindCompany, this takes the id as an argument, matches it against the COMPANYID
        /// column and returns the whole lookup rather than its first company.
        /// </summary>
        public CompanyLookup LookupCompany(string aCompanyBaseId) {
            try {
                OperatorEnum eOperator = OperatorEnum.Equals;
                CriteriaColumn colSearch;
                Criteria[] arrCriterias;

                // Null or empty ids return null before the framework is touched, so an unset
                // framework is not dereferenced in that case.
                if (aCompanyBaseId == null || aCompanyBaseId.Length == 0)
                    return null;

                colSearch = this.actfm.Lookups.GetCriteriaColumn("CompanyBase", "COMPANYID", true);
                arrCriterias = new Criteria[1] {new Criteria(LogicalOperator.And, 0, 0, colSearch, eOperator, aCompanyBaseId)};

                CompanyLookup CL = this.actfm.Lookups.LookupCompaniesReplace(arrCriterias);

                if (CL.GetCompanies(null) != null && CL.GetCompanies(null).Count > 0) {
                    return CL;
                }
                else {
                    return null;
                }
            }
            catch (Exception e) {
                if (this.log != null)
                    this.log.WriteEntry("Exception in QueryCompanyByPrimarySiragKey: " + e.Message + " ");
                return null;
            }
        }

        //method for companybase lookups
        public CompanyLookup LookupCompanies() {
            try {
                // A null array from the builder (no enabled, non-empty field, or an exception
                // while building) is still passed to the framework; any exception from that call
                // is caught below.
                Criteria[] arrCriterias = QueryCompaniesByOptions();

                CompanyLookup CL = this.actfm.Lookups.LookupCompaniesReplace(arrCriterias);

                // Unlike FindCompany and LookupCompany, the lookup itself is null-checked before
                // its companies are read.
                if (CL != null && CL.GetCompanies(null) != null && CL.GetCompanies(null).Count > 0)
                    return CL;
                else
                    return null;
            }
            catch (Exception e) {
                if (this.log != null)
                    this.log.WriteEntry("Exception in QueryCompany: " + e.Message + " ");
                return null;
            }
        }

        //method for contactbase lookups
        public ContactLookup LookupContacts() {
            try {
                ContactLookup cl;
                Criteria[] arrCriterias = QueryContactsByOptions();

                // No usable search field means no criteria; this is logged and null is returned
                // without running a lookup.
                if (arrCriterias == null) {
                    if (this.log != null)
                        this.log.WriteEntry("arrCriterias in QueryContact is NULL ");
                    return null;
                }


                cl = this.actfm.Lookups.LookupContactsReplace(arrCriterias, true, true);

                if (cl != null && cl.GetContacts(null) != null && cl.GetContacts(null).Count > 0)
                    return cl;
                else
                    return null;
            }
            catch (Exception e) {
                if (this.log != null)
                    this.log.WriteEntry("Exception in QueryContact: " + e.Message + " ");
                return null;
            }
        }

        /// <summary>
        /// Builds the company criteria in two passes: the first counts the enabled flags whose
        /// record value is non-empty, the second fills an array of exactly that size. The tests in
        /// both passes must stay identical; too many entries overflow the index and too few leave
        /// the last slot null, and either way the exception is caught and null is returned.
        /// </summary>
        private Criteria[] QueryCompaniesByOptions() {
            try {
                int clCriteria = 0;

                CriteriaColumn colSearch;
                LogicalOperator logical = LogicalOperator.Or;
                OperatorEnum eOperator = OperatorEnum.Equals;

                string strSearch = string.Empty;
                string strSearch1 = string.Empty;
                if (log != null)
                    log.WriteEntry("In QueryCompaniesByOptions.....");

                if (SearchOptions.CompanySearchCode6 && searchRecord.GetPart6().Length > 0)
                    clCriteria++;


                if (SearchOptions.CompanySearchCode8 && searchRecord.GetPart8().Length > 0)
                    clCriteria++;

                if (SearchOptions.CompanySearchCode26 && searchRecord.GetPart26Fallback().Length > 0)
                    clCriteria++;

                if (SearchOptions.CompanySearchCode13 && searchRecord.GetPart13().Length > 0)
                    clCriteria++;

                if (SearchOptions.CompanySearchCode15 && searchRecord.GetPart15().Length > 0)
                    clCriteria++;

                // Callers receive null rather than an empty array when nothing is searchable.
                if (clCriteria == 0)
                    return null;

                Criteria[] arrCriterias = new Criteria[clCriteria];

                int i = 0;

                if (SearchOptions.CompanySearchCode6 && searchRecord.GetPart6().Length > 0) {

                    colSearch = this.actfm.Lookups.GetCriteriaColumn("CompanyBase", "COMPANYBASEID", true);
                    arrCriterias[i] = new Criteria(logical, 0, 0, colSearch, eOperator, this.searchRecord.GetPart6());
                    i++;
                }

                if (SearchOptions.CompanySearchCode8 && searchRecord.GetPart8().Length > 0) {

                    colSearch = this.actfm.Lookups.GetCriteriaColumn("CompanyBase", "COMPANYID", true);
                    arrCriterias[i] = new Criteria(logical, 0, 0, colSearch, eOperator, this.searchRecord.GetPart8());
                    i++;
                }

                // The value is reduced to its digits before being matched against the licence
                // number, so '55-12 34' searches for '551234'.
                if (SearchOptions.CompanySearchCode26 && searchRecord.GetPart26Fallback().Length > 0) {
                    strSearch = ExtractDigits(searchRecord.GetPart26Fallback());
                    if(log != null)
                        log.WriteEntry("strSearch post OrgNrExttactor: " + strSearch + " ");
                    colSearch = this.actfm.Lookups.GetCriteriaColumn("Companylicences", "LICENCENUMBER", true);
                    arrCriterias[i] = new Criteria(logical, 0, 0, colSearch, eOperator, strSearch);
                    i++;
                }

                if (SearchOptions.CompanySearchCode13 && searchRecord.GetPart13().Length > 0) {

                    colSearch = this.actfm.Lookups.GetCriteriaColumn("CompanyAddress", "WORKADDRESSLINE1", true);
                    arrCriterias[i] = new Criteria(logical, 0, 0, colSearch, eOperator, this.searchRecord.GetPart13());
                    i++;
                }

                if (SearchOptions.CompanySearchCode15 && searchRecord.GetPart15().Length > 0) {

                    // Only the returned first part of the zip is searched, with Like; the second
                    // part written to strSearch1 is not used here.
                    strSearch = SplitZipCode(searchRecord.GetPart15(), ref strSearch1);
                    colSearch = this.actfm.Lookups.GetCriteriaColumn("CompanyAddress", "ZIPCODE", true);
                    arrCriterias[i] = new Criteria(logical, 0, 0, colSearch, OperatorEnum.Like, strSearch);
                    i++;
                }

                // Every criterion is built with Or and only the last is switched to And. Example:
                // with flags 6 and 15 both active and filled, the array is [COMPANYBASEID Equals
                // Or, ZIPCODE Like And].
                arrCriterias[clCriteria - 1].LogicalOperator = LogicalOperator.And;

                return arrCriterias;
            }
            catch (Exception e) {
                if(this.log != null)
                    this.log.WriteEntry("Exception in QueryCompaniesByOptions " + e.Message + " ");
                return null;
            }
        }

        /// <summary>
        /// Same two-pass scheme as QueryCompaniesByOptions: the counting block and the building
        /// block must test the same flags and values, including the same SyncMode branch, or the
        /// array size and the filled entries diverge.
        /// </summary>
        private Criteria[] QueryContactsByOptions()
        {
            try
            {
                int clCriteria = 0;

                CriteriaColumn colSearch;
                OperatorEnum eOperator = OperatorEnum.Equals;

                string strSearch1 = string.Empty;

                if (log != null)
                    log.WriteEntry("In QueryContactsByOptions...............");

                if (SearchOptions.ContactSearchCode4 && searchRecord.GetDisplayName().Length > 0)
                    clCriteria++;

                if (SearchOptions.ContactSearchCode6 && searchRecord.GetPart6().Length > 0)
                    clCriteria++;

                // SyncMode 1 takes last name, personal id and zip from GetPart118, GetPart28 and
                // GetPart23; any other value takes them from GetPart39, GetPart26Fallback and
                // GetPart15, under the same three flags.
                if (SearchOptions.SyncMode == 1) {
                    if (SearchOptions.ContactSearchCode39 && searchRecord.GetPart118().Length > 0) 
                        clCriteria++;

                    if (SearchOptions.ContactSearchCode26 && searchRecord.GetPart28().Length > 0) 
                        clCriteria++;

                    if (SearchOptions.ContactSearchCode15 && searchRecord.GetPart23().Length > 0) 
                        clCriteria++;
                }
                else {
                    if (SearchOptions.ContactSearchCode39 && searchRecord.GetPart39().Length > 0) 
                        clCriteria++;

                    if (SearchOptions.ContactSearchCode26 && searchRecord.GetPart26Fallback().Length > 0) 
                        clCriteria++;

                    if (SearchOptions.ContactSearchCode15 && searchRecord.GetPart15().Length > 0) 
                        clCriteria++;
                }

                if (clCriteria == 0)
                    return null;

                Criteria[] arrCriterias = new Criteria[clCriteria];
                LogicalOperator op = LogicalOperator.And;

                int i = 0;

                // The display name is compared for equality with the LocalContactBaseGuid column.
                if (SearchOptions.ContactSearchCode4 && this.searchRecord.GetDisplayName().Length > 0) {
                    colSearch = this.actfm.Lookups.GetCriteriaColumn("LocalContactBase", "LocalContactBaseGuid", true);
                    arrCriterias[i] = new Criteria(LogicalOperator.Or, 0, 0, colSearch, OperatorEnum.Equals, this.searchRecord.GetDisplayName());
                    i ++;
                }

                if (SearchOptions.ContactSearchCode6 && this.searchRecord.GetPart6().Length > 0) {
                    colSearch = this.actfm.Lookups.GetCriteriaColumn("ContactBase", "CONTACTBASEID", true);
                    arrCriterias[i] = new Criteria(LogicalOperator.Or, 0, 0, colSearch, eOperator, this.searchRecord.GetPart6());
                    i ++;
                }

                if (SearchOptions.SyncMode == 1) {

                    if (SearchOptions.ContactSearchCode39 && this.searchRecord.GetPart118().Length > 0) {
                        string strLast = "LASTNAME";
                        String strcolSearch = this.searchRecord.GetPart118();
                        colSearch = this.actfm.Lookups.GetCriteriaColumn("ContactBase", strLast, true);
                        arrCriterias[i] = new Criteria(LogicalOperator.Or, 0, 0, colSearch, eOperator, strcolSearch);
                        i ++;
                    }

                    if (SearchOptions.ContactSearchCode26 && this.searchRecord.GetPart28().Length > 0) {
                        string strPersId = "PersonalId";
                        string PersonId;
                        // Only the digits of the value are compared with PersonalId.
                        PersonId = ExtractDigits(this.searchRecord.GetPart28());
                        if (log != null)
                            log.WriteEntry("PersonId in querycontact: " + PersonId + " ");
                        colSearch = this.actfm.Lookups.GetCriteriaColumn("ContactBase", strPersId, true);
                        arrCriterias[i] = new Criteria(LogicalOperator.Or, 0, 0, colSearch, eOperator, PersonId);
                        i ++;
                    }

                    if (SearchOptions.ContactSearchCode15 && searchRecord.GetPart23().Length > 0) {
                        string strZipCode = "ZIPCODE";

                        string PostNr;

                        // As in the company query, the zip is searched with Like using only the
                        // part SplitZipCode returns.
                        PostNr = SplitZipCode(this.searchRecord.GetPart23(), ref strSearch1);
                        colSearch = this.actfm.Lookups.GetCriteriaColumn("ContactAddress", strZipCode, true);
                        arrCriterias[i] = new Criteria(LogicalOperator.Or, 0, 0, colSearch, OperatorEnum.Like, PostNr);
                        i ++;
                    }
                }
                else {// new template
                    if (SearchOptions.ContactSearchCode39 && this.searchRecord.GetPart39().Length > 0) {
                        string strLast = "LASTNAME";

                        colSearch = this.actfm.Lookups.GetCriteriaColumn("ContactBase", strLast, true);
                        arrCriterias[i] = new Criteria(LogicalOperator.Or, 0, 0, colSearch, eOperator, this.searchRecord.GetPart39());
                        i ++;
                    }
                    if (SearchOptions.ContactSearchCode26 && this.searchRecord.GetPart26Fallback().Length > 0) {
                        string strPersId = "PersonalId";
                        string PersonId;
                        PersonId = ExtractDigits(this.searchRecord.GetPart26Fallback());
                        if (log != null)
                            log.WriteEntry("PersonId in querycontact: " + PersonId + " ");
                        colSearch = this.actfm.Lookups.GetCriteriaColumn("ContactBase", strPersId, true);
                        arrCriterias[i] = new Criteria(LogicalOperator.Or, 0, 0, colSearch, eOperator, PersonId);
                        i ++;
                    }
                    if (SearchOptions.ContactSearchCode15 && this.searchRecord.GetPart15().Length > 0) {
                        string strZipCode = "ZIPCODE";

                        string PostNr;

                        PostNr = SplitZipCode(this.searchRecord.GetPart15(), ref strSearch1);
                        colSearch = this.actfm.Lookups.GetCriteriaColumn("ContactAddress", strZipCode, true);
                        arrCriterias[i] = new Criteria(LogicalOperator.Or, 0, 0, colSearch, OperatorEnum.Like, PostNr);
                        i ++;

                    }

                }
                // op is And, so as in the company query every criterion but the last carries Or.
                arrCriterias[clCriteria - 1].LogicalOperator = op;

                return arrCriterias;
            }

            catch (Exception e)
            {
                if (this.log != null)
                    log.WriteEntry("Exception in QueryContactsByOptions: " + e.Message + " ");
                return null;
            }
        }

        /// <summary>
        /// Always returns null; no lookup is performed.
        /// </summary>
        public Contact FindContact() {
            return null;
        }

        /// <summary>
        /// Parses each entry with Convert.ToInt32 and returns true at the first one equal to
        /// aIntValue. A null entry converts to 0; a non-numeric or out-of-range entry, or a null
        /// array, throws and is not caught here.
        /// </summary>
        public bool ContainsValue(string[] aStringArr, int aIntValue) {

            int iValue = 0;

            for (int i = 0; i < aStringArr.GetLength(0); i++) {
                iValue = Convert.ToInt32(aStringArr[i]);
                if (iValue == aIntValue)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Normalises a zip code, returning the first part and, when one is derived, writing the
        /// second part to strSearch1. Null input returns an empty string and leaves strSearch1
        /// unchanged.
        /// </summary>
        public static string SplitZipCode(string aIndata, ref string strSearch1)
        {
            string orgNr = string.Empty;
            // The set holds slash, asterisk, space, hyphen, period, comma, colon and en dash.
            string strDeliminators = "/* - .,:–";
            
            if (aIndata != null)
            {
                // The test runs on the untrimmed input, so a leading or trailing space alone
                // selects this branch: '  12345' becomes '12345' and strSearch1 is cleared.
                // Letters survive this branch; only the delimiters are stripped.
                if (aIndata.IndexOfAny(strDeliminators.ToCharArray()) > -1)
                {
                    strSearch1 = string.Empty;
                    return aIndata.Trim()
                                .Replace("/***/","")
                                .Replace("-","")
                                .Replace(".","")
                                .Replace(" ","").Replace(",","").Replace(":","").Replace("–","").Replace("/","").Replace("*","");
                }
                else {
                    // Without delimiters, up to nine digits are copied into a space-filled buffer
                    // that is then split 5/4. Example: 'AB1234567' gives '12345' and strSearch1
                    // '67' plus two spaces; fewer than five digits leave trailing spaces in the
                    // result, and an empty string returns five spaces.
                    char[] inData = new char[9];
                    int j;
                    for (j = 0; j < inData.Length; j++) {
                        inData[j] = ' ';
                    }

                    aIndata = aIndata.Trim();

                    int i, n;
                    for (i = 0, n = 0; i < aIndata.Length && n < 9; i++)
                    {
                        if (Char.IsDigit(aIndata[i]))
                        {
                            inData[n] = aIndata[i];
                            n++;
                        }
                    }

                    string cStr = new string(inData);
                    orgNr = cStr.Substring(0, 5);
                    strSearch1 = cStr.Substring(5, 4);
                }

                return orgNr;
            }
            return orgNr;
        }

        /// <summary>
        /// Blanks every character except digits and any punctuation after the first digit, then
        /// removes the blanks. Example: 'No. 12-34/x.' gives '12-34/.'; a null argument throws.
        /// </summary>
        public static string CleanNumericText(string strInData) {
            char[] inData = strInData.ToCharArray();
            bool bFoundSomeValues = false;

            for (int i = 0; i < inData.Length; i++) {
                if (Char.IsDigit(inData[i]))
                    bFoundSomeValues = true;
                else if (bFoundSomeValues && Char.IsPunctuation(inData[i]))
                    continue;
                else
                    inData[i] = ' ';
            }
            string cStr = new string(inData);

            return cStr.Trim().Replace(" ", "");
        }
        /// <summary>
        /// Keeps only characters for which Char.IsDigit holds, so '12-34 56' gives '123456' and
        /// input without digits gives an empty string; a null argument throws.
        /// </summary>
        public static string ExtractDigits(string strInData)
        {
            char[] inData = strInData.ToCharArray();
            for (int i = 0; i < inData.Length; i++)
            {
                if (!Char.IsDigit(inData[i]))
                    inData[i] = ' ';
            }
            string cStr = new string(inData);
            return cStr.Replace(" ", "");
        }

	}
}
