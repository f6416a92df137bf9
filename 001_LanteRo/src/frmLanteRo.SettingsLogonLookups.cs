/*
 * Parses the host's semicolon-separated parameter string into settings, manages the file log and
 * the Act framework logon, and serves contact and company lookups row by row through
 * ContactExporter. Lookups run in two steps: an Initialize call fills the shared contactSearch
 * field, then count and ByIndx calls read from it until a Destroy call or an abort flag clears it.
 * GetRecordCount and GetContactFromContListByIndx work the same way over the cached contactList
 * field. Most methods log failures and return 0, -1, false, "" or null rather than throwing.
 */
using System;
using System.Collections;
using System.Windows.Forms; 

using Act.Framework;
using Act.Framework.Companies;
using Act.Framework.Contacts;

using Act.Shared.Collections;

namespace LanteRo
{    
	public partial class frmLanteRo : System.Windows.Forms.Form, IdalroVelAct2005
    {
        /// <summary>
        /// The finalizer closes any log still held, so a log the host never closed with CloseLog is
        /// still released when the form is finalized.
        /// </summary>
        ~frmLanteRo()
        {
            if (logger != null) logger.Close2();
        }

        /// <summary>
        /// Returns 1 when the settings were read or when the string has 12 or fewer fields, and 0
        /// when a value fails to convert. The outer catch also turns errors such as a null string
        /// into 1.
        /// </summary>
        private int ParseSettings( string sArgs)
        {

            int nRet;
            try
            {
                // nRet is reused below as the apostrophe position of each field, so its final
                // value is set only after the loop.
                nRet = -1;

                string[] args = sArgs.Split(';');
                // Fewer than 13 fields are treated as no parameters, and the current settings stay
                // as they are.
                if (args.Length > 12)
                {
                    Hashtable hashTable = new Hashtable();
                    for (int idx = 0; idx < args.Length; idx++)
                    {
                        string arg = args[idx];
                        if (Equals(arg, null) || arg.Length == 0)
                        {
                            continue;
                        }

                        // Each field is key'value, split at the first apostrophe: "nMode'3" gives
                        // key nMode and value 3. A field with no apostrophe becomes a key with an
                        // empty value, and a repeated key keeps its last value.
                        nRet = arg.IndexOf("'");
                        string key = nRet > -1 ? arg.Substring(0, nRet) : arg;
                        
                        string val;
                        if ( nRet > -1)
                            val = arg.Substring( nRet+1 );
                        else
                            val = "";
                        hashTable[key] = val;
                    }

                    // Settings are assigned one by one, so a conversion failure part way through
                    // leaves the earlier settings already changed.
                    try
                    {
                        // A key missing from the table reads as null, which Convert.ToInt32 turns
                        // into 0 and the string casts leave as null. An empty value such as
                        // "nMode'" throws instead and ends parsing with 0.
                        settings.ViewMode = Convert.ToInt32(hashTable["iViewMode"]);
                        settings.SyncMode = Convert.ToInt32(hashTable["nMode"]);

                        // Flags arrive as integers, and any non-zero number becomes true, so
                        // "bShowSplash'2" sets ShowSplash.
                        settings.ShowSplash = Convert.ToBoolean(Convert.ToInt32(hashTable["bShowSplash"]));
                        settings.UseDefaultConfig = Convert.ToBoolean(Convert.ToInt32(hashTable["bUseDefaultConfig"]));
                        settings.RetainCaseFields = Convert.ToBoolean(Convert.ToInt32(hashTable["bRetainCaseFields"]));
                        settings.DefaultEntity = Convert.ToInt32(hashTable["nDefaultEntity"]);

                        settings.NeedTemplateNames = Convert.ToBoolean(Convert.ToInt32(hashTable["bNeedTemplateNames"]));

                        settings.NeedIndividualTemplateNames = Convert.ToBoolean(Convert.ToInt32(hashTable["bNeedIndividualTemplateNames"]));
                        settings.NeedMatterTemplateNames = Convert.ToBoolean(Convert.ToInt32(hashTable["bNeedMatterTemplateNames"]));
                        settings.NeedFileTemplateNames = Convert.ToBoolean(Convert.ToInt32(hashTable["bNeedFileTemplateNames"]));
                        settings.CaptureMode = Convert.ToInt32(hashTable["nGridDefaultRowToDisplay"]);

                        settings.ContactSearchCodes = (string)hashTable["sIndvCBArrayString"];
                        settings.CompanySearchCodes = (string)hashTable["sTaskCBArrayString"];

                        settings.NeedTaskTemplateDATValues = Convert.ToBoolean(Convert.ToInt32(hashTable["bNeedTaskTemplateDATValues"]));
                        settings.SkipDocGenQueryFill = Convert.ToBoolean(Convert.ToInt32(hashTable["bSkipDocGenQueryFill"]));
                        settings.SkipDocGenClaimPrefFill = Convert.ToBoolean(Convert.ToInt32(hashTable["bSkipDocGenClaimPrefFill"]));
                        settings.SkipDocGenTaskFill = Convert.ToBoolean(Convert.ToInt32(hashTable["bSkipDocGenTaskFill"]));

                        settings.EnableSPLogClientName = Convert.ToBoolean(Convert.ToInt32(hashTable["bEnableSPLogClientName"]));
                        // Each setting reads the key named here, which need not match the
                        // setting's own name. ReportStatus shows RememberCompanyMatch and
                        // CompanyMatchChoice as filled from these two keys.
                        settings.RememberCompanyMatch = Convert.ToBoolean(Convert.ToInt32(hashTable["bEnableSPLogDateTime"]));
                        settings.EnableSPLogContactName = Convert.ToBoolean(Convert.ToInt32(hashTable["bEnableSPLogContactName"]));

                        settings.CompanyMatchChoice = Convert.ToInt32(hashTable["nEnableSPLogClaimType"]);
                        // The category is not stored directly; CategoryFromCode derives it from
                        // this integer.
                        settings.CategoryFromCode(Convert.ToInt32(hashTable["nSPHomePhoneMapping"]));
                        settings.PickDialog = Convert.ToInt32(hashTable["nSPEmailAddressesMapping"]);
                        settings.EnableSPDecisionLetter = Convert.ToBoolean(Convert.ToInt32(hashTable["bEnableSPDecisionLetter"]));

                        settings.SPDecisionLetterNote = Convert.ToInt32(hashTable["nSPDecisionLetterNote_CaseFieldSPExtRefNo"]);
                        settings.CdbnStgEmailAddressesMapping = Convert.ToInt32(hashTable["nCdbnStgEmailAddressesMapping"]);

                        settings.SPPAClientName = (string)hashTable["sSPPAClientName"];
                        settings.SPEventTemplateCode = Convert.ToInt32(hashTable["nSPEventTemplateCode"]);
                        settings.SPClaimTypeCodeMapCode = Convert.ToInt32(hashTable["nSPClaimTypeCodeMapCode"]);
                        settings.SetExactScreenContactPos = Convert.ToInt32(hashTable["nSetExactScreenContactPos"]);

                        settings.DialogCaption  = Convert.ToString( hashTable[ "sEASyIPXmlConfigFilePath" ] );

                    }
                    catch (Exception exc)
                    {
                        if (logger != null) logger.WriteEntry("ProcessArgs() - ucFa0SmwaiR2p6B: Error Processing Param String: " + exc.Message +
                            "Default Params will be used....");
                        return 0;
                    }
                }

                nRet = 1;
            }
            catch (Exception exc)
            {
                if (logger != null) logger.WriteEntry("ProcessArgs() - f4G6uZY1LD: Error Processing Param String: " + exc.Message +
                    "Default Params will be used....");
                nRet = 1;
            }

            return nRet;
        }

        public string GetActGroupNames()
        {
            // Stays null when the framework is not logged on or the call fails, so callers must
            // handle null as well as text.
            string sText = null;

            try
            {

            if (Framework == null || !Framework.IsLoggedOn)
            {
                if (logger != null) logger.WriteEntry("GetActGroupNames() " + "**** Error: Act Framework Is Not Logged On...\n");
                return sText;
            }

            ContactForm groupReader = new ContactForm(Framework);
            groupReader.GetGroupNames(ref sText);

            if (logger != null) logger.WriteEntry("GetActGroupNames() " + "Returning act Groups: '" + sText + "'...");
            return (sText);

            }
            catch (Exception exc)
            {
                if (logger != null) logger.WriteEntry("GetActGroupNames() Error: " + exc.Message + "\n");
            }
            return sText;
        }

        public bool IsLogOpen()
        {
    		try
	    	{
                // Reports only whether a logger object is held; it does not test the file itself.
                if (logger == null)
                {
                    return false;
                }
                return (true);
	    	}
	    	catch (Exception exc)
		    {
                if (logger != null) logger.WriteEntry("IsActFMLoggedIn() Error: " + exc.Message + "\n");
                return (false);
            }
        }

        public int OpenLog( string sLogFilePath )
        {
		    try
		    {
                // An empty path returns 0 and leaves any current logger in place. A null path
                // throws, and the catch turns that into 0.
                if (sLogFilePath.Length == 0) 
                {
			         return (0);
                }

			     // The new FileLogger replaces the field, and from then on every method writes its
			     // entries to this file.
			     logger = new FileLogger( sLogFilePath );

                if (logger != null) logger.WriteEntry("OpenLog() " + "Act Framework Log Successfully Opened...");
				return(1);
		    }
		    catch (Exception exc)
		    {
                if (logger != null) logger.WriteEntry("OpenLog() Error: " + exc.Message + "f5UKAuFNqX1DxvBI");
				return(0);
		    }
        }

        public bool CloseLog()
        {
   		try
		{
            if (logger != null) logger.Close2();
            // Clearing the field makes every later logger != null check skip writing and makes
            // IsLogOpen report false.
            logger = null;
            return (true);
        }
        catch (Exception exc)
        {
                
            if (logger != null) logger.WriteEntry("CloseLog() Error: " + exc.Message + "\n");
            return ( false);
	    }
        }

        public bool IsACTFMLoggedIn()
        {
		    try
		    {
                // A framework that was never created counts as not logged in instead of raising.
                if (Framework == null)
                {
                    if (logger != null) logger.WriteEntry("IsACTFMLoggedIn() Error: Act FRAMEWORK IS NOT YET INITIALIZED--...returning false...");
                    return (false);
                }

                return (Framework.IsLoggedOn);
            }
            catch (Exception exc)
            {
                if (logger != null) logger.WriteEntry("IsActFMLoggedIn() Error: " + exc.Message + "\n");
                 return (false);
	        }
        }
 
        public int Login( string sXmlPadFile, string sUserName, string sPassword )
        {
            try
            {
                sXmlPadFile.Replace("\\", "\\\\");

                // Status is set before any check, so it shows this value even when the logon fails
                // or returns early.
                Status = TaskStatus.FromIdalroVelAct2005;

            if (sXmlPadFile.Length == 0)
            {
                if (logger != null) logger.WriteEntry("Login() Error: Log File Path not specified... G3EZx2LWngN5kdYkApN");
                return (-1);
            }

                 // Any current session is ended first, so the new database and user replace it.
                 if (Framework.IsLoggedOn)
                 {
                     Framework.LogOff();
                 }

                 Framework.LogOn( sXmlPadFile, sUserName, sPassword );

                 // Status moves to FromActFM only if the framework reports a live session after
                 // LogOn.
                 if( Framework.IsLoggedOn )
                 {
                        Status = TaskStatus.FromActFM;
                 }

            }
            catch (Exception exc)
            {
                if (logger != null) logger.WriteEntry("Login() Error: " + exc.Message + "\n");
                return (-1);
            }
            // 1 is returned whenever LogOn did not throw, even if IsLoggedOn stayed false;
            // IsACTFMLoggedIn reports the actual state.
            return (1);
       }

    
        public int GetRecordCount()
        {
            try
            {
                // The full contact list is cached in contactList, where
                // GetContactFromContListByIndx indexes into it.
                contactList = Framework.Contacts.GetContacts( null );

            if (contactList != null )
            {
                if (logger != null) logger.WriteEntry("GetRecordCount() Retrieved This Many Out Of The ActFM's Contacts Table: " + contactList.Count.ToString() + "...");
                return ((int)contactList.Count);
            }

            }
            catch (Exception exc)
            {
                if (logger != null) logger.WriteEntry("GetRecordCount() Error: " + exc.Message + "\n");
            }

            // 0 is returned both for a null list and for a failure, so it cannot be told apart
            // from an empty database.
            return (0);
        }

        public string GetContactFromContListByIndx(int nIndex, bool bAbort)
        {
            string sReturnText;

            try
            {
                Contact oContact;

            // Loads the list if GetRecordCount has not run yet, so index calls also work on their
            // own.
            if (contactList == null)
            {
               contactList = Framework.Contacts.GetContacts( null );
            }

            oContact = contactList[nIndex];

            if ( oContact == null )
            {
                if (logger != null) logger.WriteEntry("GetContactIndexFormat() " + "Requested To Retrieve Record In The Contact List At An Index Not Available---...");
                return ("");
            }

            sReturnText = "";

            // The exporter is loaded with the contact, the parsed settings and the log, then
            // filled from checkColumns, companyNames and contactFieldNames. GetLookupValue then
            // builds the returned text from lookupValueFields. GetContactLookUpDataByIndx follows
            // the same sequence.
            ContactExporter sEASyIP = new ContactExporter( Framework );
            sEASyIP.SetContactData(oContact);
            sEASyIP.SetState(settings);
            if (logger != null) sEASyIP.SetErrorCollection(logger);


            sEASyIP.GetContactMatchValues(checkColumns);
            sEASyIP.PopulateContactValues(companyNames);
            sEASyIP.PopulateContactValues(contactFieldNames);

            sReturnText = sEASyIP.GetLookupValue(lookupValueFields);

            return (sReturnText);

            }
            catch (Exception exc)
            {
                if (logger != null) logger.WriteEntry("GetContactIndexFormat Error: array indexing: " + exc.Message + "W9ELrtOsUQy");
            }

            return ("");
        }


        public int InitializeContactLookUp(string sQueryString, bool bCheckLastReIndexedDateTime)
        {
            try
            {
                // A new ContactSearch replaces any earlier lookup, contact or company, because
                // both kinds share this one field.
                contactSearch = new ContactSearch();

			    contactSearch.SetFramework(Framework);
                contactSearch.SetLogger(logger);

                // Returns 1 only when SearchContacts reports 1, 0 for any other result, and -1 if
                // the search throws.
                if (contactSearch.SearchContacts( sQueryString, bCheckLastReIndexedDateTime) != 1)
                {
			        return (0);
                }

			    return (1);
            }
            catch (Exception exc)
            {
                if (logger != null) logger.WriteEntry("InitializeContactLookUp() Error: " + exc.Message);
                return (-1);
            }
        }


        public int InitializeCompanyLookUp(string sQueryString)
        {
           // Unlike the contact version, this has no catch: an exception reaches the caller, and 1
           // is returned whenever the search call comes back.
           contactSearch = new ContactSearch();

			 contactSearch.SetFramework(Framework);
          contactSearch.SetLogger(logger);
			 contactSearch.SearchCompanies(sQueryString);

             return (1);
        }

    
    public int GetContactLookUpCount() 
    {
        // Reads the field directly, so calling it before an Initialize call or after a Destroy
        // call throws a NullReferenceException.
        return (contactSearch.ContactCount);
    }

    public int GetCompanyLookUpCount() 
    {
        return (contactSearch.CompanyCount);
    }

    public string GetContactLookUpDataByIndx(int Indx, bool lAbort) 
    {
        try
        {
            // An abort from the caller drops the lookup and ends the row loop with an empty
            // string.
            if (lAbort)
            {
                DestroyContactLookup();
                return ("");
            }

        Contact oContact = null;
        // The last index returns the user's own record from GetMyRecord instead of a search
        // result. With ContactCount 5, indexes 0 to 3 come from the search and index 4 is the
        // user.
        if (Indx == contactSearch.ContactCount - 1 )
        {
            oContact = Framework.Contacts.GetMyRecord(  );
            if (logger != null) logger.WriteEntry("GetMyRecord() " + "**************************************************");
        }
        else
            oContact = contactSearch.GetContact(Indx);

        string sText = "";

        ContactExporter sEASyIP = new ContactExporter( Framework );
        sEASyIP.SetContactData(oContact);
        sEASyIP.SetState(settings);
        if (logger != null) sEASyIP.SetErrorCollection(logger);


        sEASyIP.GetContactMatchValues(checkColumns);
        sEASyIP.PopulateContactValues(companyNames);
        sEASyIP.PopulateContactValues(contactFieldNames);

        sText = sEASyIP.GetLookupValue(lookupValueFields);

        oContact = null;
        sEASyIP = null;

        return (sText);

       }
       catch (Exception exc)
        {
            if (logger != null) logger.WriteEntry("GetContactLookUpDataByIndx() Error: " + exc.Message + "\n");
            return ("");
        }
    }

    public string GetCompanyLookUpDataByIndx(int Indx, bool lAbort) 
    {
        try
        {
            // As with contacts, an abort drops the shared lookup and returns an empty string.
            if (lAbort)
            {
                DestroyCompanyLookup();
                return ("");
            }

        Company oCompany = contactSearch.GetCompany(Indx);
        if (logger != null) logger.WriteEntry("SOLICITOR SEARCH " + "**************************************************");
        string sText = "";
        ContactRecord oIAECompany;

            ContactExporter sEASyIP = new ContactExporter( Framework );
            sEASyIP.SetCompanyData(oCompany);
            sEASyIP.SetState(settings);
            if (logger != null) sEASyIP.SetErrorCollection(logger);

            bool bFilled = false;
            // GetCompanyMatchValues writes the row text into sText through the ref parameter, and
            // that text is returned as is.
            bFilled = sEASyIP.GetCompanyMatchValues(companyFields, ref sText, oCompany);

        oCompany = null;
        sEASyIP = null;
	    oIAECompany = null;

        return (sText);

        }
        catch (Exception exc)
        {
            if (logger != null) logger.WriteEntry("GetCompanyLookUpDataByIndx() Error: " + exc.Message + "\n");
            return ("");
        }
        
    }

    public int DestroyContactLookup()
    {
        // Both Destroy methods clear the same contactSearch field, so either one ends whichever
        // lookup is active before a full garbage collection is forced.
        contactSearch = null;
        System.GC.Collect();

        return (1);
    }

    public int DestroyCompanyLookup()
    {
        contactSearch = null;
        System.GC.Collect();

        return (1);
    }
    
    public int GetLookUpCountByCriteria(string sCriteria) 
    {        
        // Returns the contact count of the lookup already built by InitializeContactLookUp.
        return (contactSearch.ContactCount);
    }

    public int GetLookUpByCriteriaDataByIndx(int Indx, bool bAbort) 
    {
        return (1);
    }

    public bool BringContactToForeFrontByID( string guid )
    {
        try
        {
            string sCurrentId = null;
            System.DateTime dtg;

            // Returns false when the current contact id cannot be read or when it is null.
            if ( !GetCurrentContactId(ref sCurrentId) )
            {
                if (logger != null) logger.WriteEntry("BringContactToForeFrontByID() Error: Cant Determine If Given Contact Is Present Already - IbKMCxtBh6oCOi65iWP...");
                return (false);
            }

            dtg = DateTime.Now;
            
            if ( sCurrentId == null )
            {
                return (false);
            }

            // A message is sent only when the open contact differs from guid. The text is four
            // fields joined by '|': a fixed prefix, the guid, USE and the local time, and it is
            // sent synchronously to the listener window.
            if ( sCurrentId.CompareTo(guid) != 0 )
            {
               string sMessage = "\\\\TESTING" + "|" + guid + "|" + "USE" + "|" + dtg.ToString();
               SendMessageToWindow(sMessage, false );
            }
            

            if (logger != null) logger.WriteEntry("BringContactToForeFrontByID() Brought The Current Contact To ForeFront Successfully, So Requesting Replay Back From EASyIP In Case Of New EASyIP Window - p8PPgO94P7pNACWmT4");


            // Status changes and true is returned whether or not a message went out, since
            // SendMessageToWindow's result is not checked.
            Status = TaskStatus.FromACTFM_SortList;

            return (true);

       }
       catch (Exception)
        {
            if (logger != null) logger.WriteEntry("BringContactToForeFrontByID() Error: ");
            return (false);
       }
    }
    }
}
