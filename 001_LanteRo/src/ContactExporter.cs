/*
 * Reads field values from a contact or company record through the framework and turns them into a
 * per-field ContactRecord or into delimited and tagged strings. A caller first supplies the
 * framework (constructor), the contact or company, the settings and the logger through setters,
 * then calls a method that takes an array of field names, resolves each to a field descriptor and
 * reads its value. Contact methods go through PopulateValues, which maps each name to an index
 * with CodeDictionary and stores non-empty values into the record. The descriptor and last read
 * value sit in shared fields that every read overwrites. Failures are caught, logged when a logger
 * is set, and returned as false or an empty string.
 */
using System;
using System.Collections.Generic;
using Act.Framework;
using Act.Shared.Collections;
using Act.Framework.MutableEntities;
namespace LanteRo
{
    public class ContactExporter
    {
        public const string LookupMarker = "LOOKUP";
        public const string FieldSeparator = "|";//separates the field values in the data sent
        /// <summary>
        /// Set only by the one-argument constructor; every descriptor lookup goes through it, so an
        /// instance built with the parameterless constructor fails each lookup and returns false or
        /// an empty string.
        /// </summary>
        private ActFramework actFramework;
        /// <summary>
        /// Source record for GetContactFldValue, GetLookupValue and GetSendingActivityId; nothing
        /// here sets it except SetContactData.
        /// </summary>
        private Act.Framework.Contacts.Contact myContactData;
        private Act.Framework.Companies.Company myCompanyData;
        /// <summary>
        /// Read only in PopulateValues, and only for one code, so it must be set before a field
        /// array holding that code is processed.
        /// </summary>
        private TaskSettings mycommonconfig;
        private FileLogger myErrorCollection;
        /// <summary>
        /// Result record: replaced with a new one by GetContactMatchValues and SetLookupValue,
        /// filled by PopulateValues, and read by GetValuesCollection, GetContactidValue and
        /// Compute_Local_int_areacode.
        /// </summary>
        private ContactRecord myContactValuesCollection;
        /// <summary>
        /// fd and replyObjectValue_out are shared scratch fields overwritten by every read, so
        /// their values hold only right after the call that set them, and two threads using one
        /// instance would mix them.
        /// </summary>
        Act.Framework.MutableEntities.MutableEntityFieldDescriptor fd;
        object replyObjectValue_out;
        public ContactExporter()
        {
        }
        public ContactExporter(Act.Framework.ActFramework actfm)
        {
            SetActFramework(actfm);
        }
        /// <summary>
        /// Sends back the collected values
        /// </summary>
        /// <returns>The values record</returns>
        public ContactRecord GetValuesCollection()
        {
            // Null until GetContactMatchValues or SetLookupValue has run at least once.
            return myContactValuesCollection;
        }
        public void SetContactData(Act.Framework.Contacts.Contact contactData)
        {
            myContactData = contactData;
        }
        public void SetCompanyData(Act.Framework.Companies.Company companyData)
        {
            myCompanyData = companyData;
        }
        private void SetActFramework(Act.Framework.ActFramework theActFramework)
        {
            actFramework = theActFramework; 

        }
        public void SetErrorCollection(FileLogger theerrorcollection)
        {
            // A null logger is ignored and the previous one, if any, stays in use.
            if (theerrorcollection != null)
            {
                myErrorCollection = theerrorcollection;
            }
        }
        private void InitValuesCollection()
        {
            // Writes an interned empty string into one part, so the record must already exist or
            // this throws.
            myContactValuesCollection.SetPart104(string.Intern(""));
        }
        public void SetState(TaskSettings thecommonconfig)
        {
            // A null argument keeps the earlier settings.
            if (thecommonconfig != null)
            {
                mycommonconfig = thecommonconfig; 
            }
        }
        /// <summary>
        /// Gets the contact field values
        /// </summary>
        /// <param name="FldDescriptorArray"></param>
        /// <returns></returns>
        public bool GetContactMatchValues(string[] FldDescriptorArray)
        {
            try
            {
                // An empty array returns before the old record is discarded; a null array throws
                // here and ends in the catch below.
                if (FldDescriptorArray.Length <= 0)
                {
                    return false;
                }
                myContactValuesCollection = null;
                // A fresh record keeps values from an earlier call from carrying over; if
                // PopulateValues fails, the record stays partly filled and GetValuesCollection
                // still returns it.
                myContactValuesCollection = new ContactRecord();
                if (!PopulateValues(FldDescriptorArray))
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                if (myErrorCollection != null)
                {
                    myErrorCollection.WriteEntry(string.Intern("Unable to set Contact values to the defined object.") + ex.Message + string.Intern(" Try making a arrays"));
                }
                return false;
            }
        }
        /// <summary>
        /// Gets the company field values
        /// </summary>
        /// <param name="FldDescriptorArray"></param>
        /// <param name="CompanyMatchValues"></param>
        /// <param name="tempcompany"></param>
        /// <returns></returns>
        public bool GetCompanyMatchValues(string[] FldDescriptorArray, ref string CompanyMatchValues, Act.Framework.Companies.Company tempcompany)
        {
            // Expects at least eleven names at fixed positions: 0 name, 1 alias, 2 id, 3 phone, 4
            // fax, 5 and 6 address lines, 7 city, 8 state, 9 country, 10 revenue. A shorter array
            // throws, and the caller's string keeps whatever was appended before the failure,
            // because it is passed by ref. Values come from tempcompany, not from myCompanyData.
            try
            {
                if (FldDescriptorArray.Length <= 0)
                {
                    return false;
                }
                // Cleared first so the output holds only this call's fields.
                CompanyMatchValues = string.Intern("");
		//setting the NAME property
		
		fd = actFramework.Companies.GetCompanyFieldDescriptor(FldDescriptorArray[0],true);
		replyObjectValue_out = fd.GetValue(tempcompany);
		string replyStringValue;
		// Null or empty values add nothing at all, so, unlike GetLookupValue, a missing field
		// leaves no placeholder in the output.
		if (replyObjectValue_out != null && replyObjectValue_out.ToString().Length != 0)//NAME 
		{
		    replyStringValue = replyObjectValue_out.ToString();
		    // For example, a name of Acme appends <COMPANYFLD acton_xref="Acme">.
		    CompanyMatchValues = CompanyMatchValues + string.Intern("<COMPANYFLD acton_xref=\"") + replyStringValue + string.Intern("\">");
		}
		//setting the ALIAS property
		fd = actFramework.Companies.GetCompanyFieldDescriptor(FldDescriptorArray[1],true);
		replyObjectValue_out = fd.GetValue(tempcompany);
		if (replyObjectValue_out != null && replyObjectValue_out.ToString().Length != 0)//ALIAS 
		{
		    replyStringValue = replyObjectValue_out.ToString();
		    CompanyMatchValues = CompanyMatchValues + string.Intern("<abcd_alias acton_xref=\"") + replyStringValue + string.Intern("\">");
		}
		//setting the COMPANYID property
		fd = actFramework.Companies.GetCompanyFieldDescriptor(FldDescriptorArray[2],true);
		replyObjectValue_out = fd.GetValue(tempcompany);
		if (replyObjectValue_out != null && replyObjectValue_out.ToString().Length != 0)//COMPANYID 
		{
		    replyStringValue = replyObjectValue_out.ToString();
		    // Here the value comes before the tag, so an id of 42 appends 42<companyid>; revenue
		    // below follows the same pattern.
		    CompanyMatchValues = CompanyMatchValues + replyStringValue + string.Intern("<companyid>");
		}
		//setting the REVENUE property
		fd = actFramework.Companies.GetCompanyFieldDescriptor(FldDescriptorArray[10],true);
		replyObjectValue_out = fd.GetValue(tempcompany);
		if (replyObjectValue_out != null && replyObjectValue_out.ToString().Length != 0)//REVENUE 
		{
		    replyStringValue = replyObjectValue_out.ToString();
		    CompanyMatchValues = CompanyMatchValues + replyStringValue + string.Intern("<revenue>");
		}
		
		//setting the PHONE property
		fd = actFramework.Companies.GetCompanyFieldDescriptor(FldDescriptorArray[3],true);
		replyObjectValue_out = fd.GetValue(tempcompany);
		if (replyObjectValue_out != null && replyObjectValue_out.ToString().Length != 0)//PHONE 
		{
		    replyStringValue = replyObjectValue_out.ToString();
		    CompanyMatchValues = CompanyMatchValues + string.Intern("<phone acton_xref=\"") + replyStringValue + string.Intern("\">");
		}
		//setting the FAX property
		fd = actFramework.Companies.GetCompanyFieldDescriptor(FldDescriptorArray[4],true);
		replyObjectValue_out = fd.GetValue(tempcompany);
		if (replyObjectValue_out != null && replyObjectValue_out.ToString().Length != 0)//FAX 
		{
		    replyStringValue = replyObjectValue_out.ToString();
		    CompanyMatchValues = CompanyMatchValues + string.Intern("<fax acton_xref=\"") + replyStringValue + string.Intern("\">");
		}
		//setting the ADDRESS_1 property
		fd = actFramework.Companies.GetCompanyFieldDescriptor(FldDescriptorArray[5],true);
		replyObjectValue_out = fd.GetValue(tempcompany);
		if (replyObjectValue_out != null && replyObjectValue_out.ToString().Length != 0)//ADDRESS_1 
		{
		    replyStringValue = replyObjectValue_out.ToString();
		    CompanyMatchValues = CompanyMatchValues + string.Intern("<address_1 acton_xref=\"") + replyStringValue + string.Intern("\">");
		}
		//setting the ADDRESS_2 property
		fd = actFramework.Companies.GetCompanyFieldDescriptor(FldDescriptorArray[6],true);
		replyObjectValue_out = fd.GetValue(tempcompany);
		if (replyObjectValue_out != null && replyObjectValue_out.ToString().Length != 0)//ADDRESS_2 
		{
		    replyStringValue = replyObjectValue_out.ToString();
		    CompanyMatchValues = CompanyMatchValues + string.Intern("<address_2 acton_xref=\"") + replyStringValue + string.Intern("\">");
		}
		//setting the CITY property
		fd = actFramework.Companies.GetCompanyFieldDescriptor(FldDescriptorArray[7],true);
		replyObjectValue_out = fd.GetValue(tempcompany);
		if (replyObjectValue_out != null && replyObjectValue_out.ToString().Length != 0)//CITY 
		{
		    replyStringValue = replyObjectValue_out.ToString();
		    CompanyMatchValues = CompanyMatchValues + string.Intern("<city acton_xref=\"") + replyStringValue + string.Intern("\">");
		}
		//setting the STATE property
		fd = actFramework.Companies.GetCompanyFieldDescriptor(FldDescriptorArray[8],true);
		replyObjectValue_out = fd.GetValue(tempcompany);
		if (replyObjectValue_out != null && replyObjectValue_out.ToString().Length != 0)//STATE 
		{
		    replyStringValue = replyObjectValue_out.ToString();
		    CompanyMatchValues = CompanyMatchValues + string.Intern("<state acton_xref=\"") + replyStringValue + string.Intern("\">");
		}
		//setting the COUNTRY property
		fd = actFramework.Companies.GetCompanyFieldDescriptor(FldDescriptorArray[9],true);
		replyObjectValue_out = fd.GetValue(tempcompany);
		if (replyObjectValue_out != null && replyObjectValue_out.ToString().Length != 0)//COUNTRY 
		{
		    replyStringValue = replyObjectValue_out.ToString();
		    CompanyMatchValues = CompanyMatchValues + string.Intern("<country acton_xref=\"") + replyStringValue + string.Intern("\">");
		}
                return true;
            }
            catch (Exception ex)
            {
                if (myErrorCollection != null)
                {
                    myErrorCollection.WriteEntry(string.Intern("Unable to set Company values to the defined object.") + ex.Message + string.Intern(" Try making a arrays"));
                }
                return false;
            }
        }

        /// <summary>
        /// Reads one field of the current contact; a null value and a caught exception both give an
        /// empty string, so a caller cannot tell a failed read from an empty field.
        /// </summary>
        public string GetContactFldValue(MutableEntityFieldDescriptor fieldDescriptor)
        {
            string strTemp = "";
            try
            {
                replyObjectValue_out = fieldDescriptor.GetValue(myContactData);
                if (replyObjectValue_out != null)
                {
                    strTemp = replyObjectValue_out.ToString();
                }
            }
            catch (Exception ex)
            {
                if (myErrorCollection != null)
                {
                    myErrorCollection.WriteEntry(string.Intern("Unable to set Contact values to the defined object.") + ex.Message + string.Intern(" Try making a arrays"));
                }
                return "";
            }
            return strTemp;
        }

        /// <summary>
        /// Unlike GetContactMatchValues, this keeps the existing record, so earlier parts stay
        /// unless a new non-empty value overwrites them; with no record yet, the first value to
        /// store throws and the result is false.
        /// </summary>
        public bool SetContactFldValue(string[] FldDescriptorArray)
        {
            try
            {
                if (FldDescriptorArray.Length <= 0)
                {
                    return false;
                }
                if (!PopulateValues(FldDescriptorArray))
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                if (myErrorCollection != null)
                {
                    myErrorCollection.WriteEntry(string.Intern("Unable to set Contact values to the defined object.") + ex.Message + string.Intern(" Try making a arrays"));
                }
                return false;
            }
        }
        /// <summary>
        /// The result comes from the record's JoinParts into the ref argument; false when JoinParts
        /// returns false, or when it throws, including when no record exists yet.
        /// </summary>
        public bool GetContactidValue(ref string sRetContactId)
        {
            try
            {
                if (myContactValuesCollection.JoinParts(ref sRetContactId))
                {
                    return true;
                }

            }
            catch (Exception ex)
            {
                if (myErrorCollection != null)
                {
                    myErrorCollection.WriteEntry(string.Intern("Unable to set Contact values to the defined object.") + ex.Message + string.Intern(" Try making a arrays"));
                }
            }
                return false;
        }
        /// <summary>
        /// Combines the contact field values and sends it back to the .NET code
        /// </summary>
        /// <param name="FldDescriptorArray">the contact fields to read</param>
        /// <returns>The field values concatenated with a '|' seperator</returns>
        public string GetLookupValue(string[] FldDescriptorArray)
        {
            // Builds the lookup command. For a contact whose ID string is id and two fields
            // holding Smith and nothing, the result is COMMAND=LOOKUPid|Smith|null|, with the ID
            // joined straight after the marker without a separator.
            string replyStringValue = "";
            string cmd = string.Intern("COMMAND=LOOKUP");
            try
            {
                if (FldDescriptorArray.Length <= 0)
                {
                    return "";
                }
                // With no contact set, the ID segment is left out and the field values follow the
                // marker directly.
                if (myContactData!=null)
                    replyStringValue = myContactData.ID.ToString();
                if (replyStringValue != null && replyStringValue.Length != 0)
                {
                    cmd = cmd + replyStringValue + string.Intern("|");
                }
                int itr;
                for (itr = 0; itr < FldDescriptorArray.Length; itr++)
                {
                    fd = actFramework.Contacts.GetContactFieldDescriptor(FldDescriptorArray[itr],true);
                    replyStringValue = GetContactFldValue(fd);
                    // An empty value becomes the literal null| so each field keeps its position in
                    // the delimited list.
                    if (replyStringValue != null && replyStringValue.Length != 0)
                    {
                        cmd = cmd + replyStringValue + string.Intern(FieldSeparator);
                        replyStringValue = "";
                    }
                    else
                    {
                        cmd += string.Intern("null|");
                    }
                }
                return cmd;
            }
            catch (Exception ex)
            {
                if (myErrorCollection != null)
                {
                    myErrorCollection.WriteEntry(string.Intern("Unable to set Contact values to the defined object.") + ex.Message + string.Intern(" Try making a arrays"));
                }
                // Any exception discards the whole command rather than returning a partial one.
                return "";
            }
        }
        public string GetSendingActivityId()
        {
            // Not guarded: with no contact set, this throws to the caller.
            return myContactData.ID.ToString();
        }
        /// <summary>
        /// For the LookUp based APIS i.e. phone number
        /// </summary>
        /// <param name="FldDescriptorArray"></param>
        /// <returns></returns>
        public bool SetLookupValue(string[] FldDescriptorArray)
        {
            try
            {
                // The record is replaced before the length check, so an empty array still leaves a
                // new, empty record behind.
                myContactValuesCollection = null;
                myContactValuesCollection = new ContactRecord();
                if (FldDescriptorArray.Length <= 0)
                {
                    return false;
                }
                if (!PopulateValues(FldDescriptorArray))
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                if (myErrorCollection != null)
                {
                    myErrorCollection.WriteEntry(string.Intern("Unable to set Contact values to the defined object.") + ex.Message + string.Intern(" Try making a arrays"));
                }
                return false;
            }
        }
        
        /// <summary>
        /// Same as GetContactFldValue but reads from myCompanyData, the record set by
        /// SetCompanyData.
        /// </summary>
        public string GetCompanyFldValue(MutableEntityFieldDescriptor fieldDescriptor)
        {
            string strTemp = "";
            try
            {
                replyObjectValue_out = fieldDescriptor.GetValue(myCompanyData);
                if (replyObjectValue_out != null)
                {
                    strTemp = replyObjectValue_out.ToString();
                }
            }
            catch (Exception ex)
            {
                if (myErrorCollection != null)
                {
                    myErrorCollection.WriteEntry(string.Intern("Unable to set Contact values to the defined object.") + ex.Message + string.Intern(" Try making a arrays"));
                }
                return "";
            }
            return strTemp;
        }
        /// <summary>
        /// Each field name is mapped to a code by CodeDictionary; negative codes skip the field,
        /// and any other code is the index where the value is stored. Empty values leave the
        /// existing part untouched, a name repeated later overwrites the earlier value, and an
        /// exception partway through leaves the parts already stored in place.
        /// </summary>
        private bool PopulateValues(string[] FldDescriptorArray)
        {
            string replyStringValue = "";
            try
            {
                if (FldDescriptorArray.Length <= 0)
                {
                    return false;
                }
		int itr = 0;
        int rc = -1;
        
        // A new dictionary on each call, so no lookup state is kept between calls.
        CodeDictionary submiter = new CodeDictionary();
        itr=0;
        while (itr < FldDescriptorArray.Length)
        {
        	rc = -1;
        	replyStringValue = "";

		rc = submiter.GetCode(FldDescriptorArray[itr]);
		if (rc < 0)
		{
		}
		else
		{
			// This one code is read only when the settings allow it; if SetState was never called,
			// reaching it throws and the whole call returns false.
			if (rc==85)
			{
                if (mycommonconfig.NeedFileTemplateNames)
				{
                    fd = actFramework.Contacts.GetContactFieldDescriptor(FldDescriptorArray[itr],true);
					replyStringValue = GetContactFldValue(fd);
					// Only non-empty values are stored, so an empty field never clears a value
					// from an earlier call.
					if (replyStringValue != null && replyStringValue.Length != 0)
					{
						myContactValuesCollection.SetPartByIndex(rc, replyStringValue);
					}
				}
			}
			else
			{
                fd = actFramework.Contacts.GetContactFieldDescriptor(FldDescriptorArray[itr],true);
                    
				replyStringValue = GetContactFldValue(fd);
				if (replyStringValue != null && replyStringValue.Length != 0)	
				{	
					myContactValuesCollection.SetPartByIndex(rc, replyStringValue);
				}
			}
		}
          itr++;
        }
                return true;
            }
            catch (System.Exception ex)
            {
                if (myErrorCollection != null)
                {
                    myErrorCollection.WriteEntry(string.Intern("Unable to set Contact values to the defined object.") + ex.Message + string.Intern(" Try making a arrays"));
                }
                return false;
            }
        }
        /// <summary>
        /// Same path as SetContactFldValue: writes into the current record without replacing it.
        /// </summary>
        public bool PopulateContactValues(string[] FldDescriptorArray)
        {
            try
            {
                if (FldDescriptorArray.Length <= 0)
                {
                    return false;
                }
                if (!PopulateValues(FldDescriptorArray))
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                if (myErrorCollection != null)
                {
                    myErrorCollection.WriteEntry(string.Intern("Unable to set Contact values to the defined object.") + ex.Message + string.Intern(" Try making a arrays"));
                }
                return false;
            }
        }
        /// <summary>
        /// Fills each '%' or '#' in the descriptor with the next response character, then caps the
        /// result at 32 characters; on any exception the response is returned unchanged.
        /// </summary>
        private string StripDescriptor(string s_descriptor, string response)
        {
            char[] c_descriptor = s_descriptor.ToCharArray();
            char[] c_response = response.ToCharArray();
            int itr_d = 0;
            int itr_r = 0;
            try
            {
                itr_d = 0;
                for (; itr_d < c_descriptor.Length; itr_d++)
                {
                    // Checked at the top of each pass, so once the response runs out, the loop
                    // stops even at a position holding a literal character.
                    if (itr_r >= c_response.Length)
                    {
                        break;
                    }
                    if (((char)c_descriptor.GetValue(itr_d)) == '%' ||
                        ((char)c_descriptor.GetValue(itr_d)) == '#')
                    {
                        c_descriptor.SetValue(c_response.GetValue(itr_r), itr_d);
                        itr_r++;
                    }
                }

                // The response ran out first: every descriptor position from here on becomes a
                // space, literals included. For example, ###-## with 123 gives 123 followed by
                // three spaces, and ##) with 12 gives 12 and a space. An empty response with a
                // non-empty descriptor gives all spaces.
                if (itr_d < c_descriptor.Length)
                {
                    for (; itr_d < c_descriptor.Length; itr_d++)
                    {
                        c_descriptor.SetValue(' ', itr_d);
                    }
                    if (myErrorCollection != null)
                    {
                        myErrorCollection.WriteEntry(string.Intern(" The 32 non-blank chars of :") + new string(c_descriptor) + string.Intern(" has been extended."));
                    }

                    string s = new string(c_descriptor);
                    if (s.Length > 32)
                    {
                        s = s.Remove(32, s.Length - 32);
                        return s;
                    }
                    else
                        return s;
                }
                else
                {
                    // The whole descriptor was walked: leftover response characters are appended.
                    // For example, ##-## with 123456 gives 12-34, then 56, so 12-3456. An empty
                    // descriptor returns the response itself, cut to 32. This branch logs even
                    // when nothing is appended.
                    string s = new string(c_descriptor);
                    itr_d = itr_r;
                    for (; itr_d < c_response.Length; itr_d++)
                        s += (((char)c_response.GetValue(itr_d)).ToString());
                    if (myErrorCollection != null)
                    {
                        myErrorCollection.WriteEntry(string.Intern(" The 32 non-blank chars of :") + s + string.Intern(" has been cut."));
                    }
                    if (s.Length > 32)
                    {
                        s = s.Remove(32, s.Length - 32);
                        return s;
                    }
                    else
                        return s;

                }
            }
            catch (Exception ex)
            {
                if (myErrorCollection != null)
                {
                    myErrorCollection.WriteEntry(string.Intern("Unable to set Contact values to the defined object.") + ex.Message + string.Intern(" Try making a arrays"));
                    myErrorCollection.WriteEntry(string.Intern("Unable to strip the descriptor:") + response);
                }
                return response;
            }
        }
        
        /// <summary>
        /// Builds a phone string: the country's dialling code followed by the digits of
        /// StringPhoneNumber. Returns an empty string when no phone descriptor exists for
        /// Country_Name or when anything throws.
        /// </summary>
        private string Compute_Local_int_areacode(string Country_Name, string StringPhoneNumber)
        {
            Act.Framework.Phones.PhoneNumberFieldDescriptor phd;
            string s;
            try
            {
                phd = actFramework.PhoneManager.GetPhoneNumberFieldDescriptor(Country_Name);
                if (phd == null)
                {
                    if (myErrorCollection != null)
                    {
                        myErrorCollection.WriteEntry(string.Intern("The country code value clould not be fetched"));
                    }
                    return "";
                }
                s = string.Intern("USA");
                // The country text comes from record part 16, then part 24, then the database
                // culture; the record must exist before this call.
                s = myContactValuesCollection.GetMappedPart16();
                if (s == null || s=="")
                    s = myContactValuesCollection.GetMappedPart24();
                if (s == null || s == "")
                {
                    string temp_culturename = actFramework.ActDatabase.Culture.Name.ToString();
                    // Takes the part of the culture name after the first '-'. A few exact values
                    // are swapped for country names, and an empty value for a region name. With no
                    // '-', s keeps its earlier value.
                    string[] value = temp_culturename.Split(new char[] { '-' });
                    if (value.Length > 1)
                        s = value[1];//start looking after the '-'
                    
                    if (s != null)
                    {
                        if(s.CompareTo(string.Intern("en"))==0)
                            s = string.Intern("USA");
                        if (s.CompareTo(string.Intern("de"))==0)
                            s = string.Intern("Germany");
                        if (s.CompareTo(string.Intern("pt"))==0)//pt-PT, Portugal
                            s = string.Intern("Portgal");
                        if (s.Length == 0)
                            s = string.Intern("European Union");
                    }
                    
                }
                System.Globalization.CultureInfo[] cinfo =
                    System.Globalization.CultureInfo.GetCultures(System.Globalization.CultureTypes.SpecificCultures);

                // Every specific culture whose region part equals s replaces s with the text
                // inside the parentheses of its English name; the scan continues, so the last
                // match wins. For example, s of US matches en-US, English (United States), giving
                // United States.
                for (int cnt = 0; cnt < cinfo.GetLength(0); cnt++)
                {
                    string value = cinfo[cnt].Name.ToString();
                    string[] valsplit = value.Split(new char[] { '-' });
                    if (valsplit.Length > 1 && valsplit[1].CompareTo(s) == 0)
                    {
                        int index = cinfo[cnt].EnglishName.IndexOf('(', 0, cinfo[cnt].EnglishName.Length - 1);
                        s = (cinfo[cnt].EnglishName.Substring(index + 1, cinfo[cnt].EnglishName.Length - index - 2));
                    }
                }
                // If the framework returns 1 for that country and the number is (555) 123-4567,
                // the result is 15551234567.
                int i_countrycode = actFramework.PhoneManager.GetCountryCodeFromCountry(s);//gets the proper computed code
                string format1 = i_countrycode.ToString() + Remove_Ph_tokens(StringPhoneNumber);
                return format1;
            }
            catch (Exception ex)
            {
                if (myErrorCollection != null)
                {
                    myErrorCollection.WriteEntry(string.Intern(" COUNTRY ERROR VALUE= ") + ex.Message + string.Intern("    "));
                }
                return "";
            }
            
        }
        /// <summary>
        /// Turns every non-digit into a space, then removes all spaces, so only digits remain;
        /// char.IsDigit also accepts decimal digits from other scripts. There is no try block, so a
        /// null argument throws to the caller.
        /// </summary>
        public static string Remove_Ph_tokens(string phonenumber)
        {
            char[] phasing_chars = phonenumber.ToCharArray();
            for (int phitr = 0; phitr < phasing_chars.Length; phitr++)
            {
                if(!char.IsDigit(phasing_chars[phitr]))
                    phasing_chars[phitr]=' ';
            }
            string s = new string(phasing_chars).Replace(" ", "");
            return s.Replace(string.Intern("IsDigit= FALSE") , "");
        }


    }
}
