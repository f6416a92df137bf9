/*
 * Fills Act! company and contact fields from values captured by the grabber and talks to the Act!
 * window to load, release or bring forward contact records. Phone values go from SetCompanyField
 * through SetPhoneNumber, which picks a country and a mask, and ApplyPhoneMask, which lays the
 * digits into that mask before a PhoneNumber is stored. LoadContactFromWindow reads a contact ID
 * from the Act! window, fetches the contact into currentContact and exports its values through a
 * ContactExporter. StartProcessingJALVIVIKMessage resets status and replyText before each request
 * and returns replyText afterwards. Every method catches its own exceptions and writes them to
 * logger when one is set.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Act.Framework;
using Act.Shared.Collections;
using Act.Framework.Contacts;
using Act.Framework.Companies;
using Act.Framework.Database;
using System.ComponentModel;
using Act.Framework.MutableEntities;
using Act.Framework.Phones;
using System.Globalization;

namespace LanteRo
{
    public partial class frmLanteRo : System.Windows.Forms.Form, LanteRo.IeGrabberAct2005
    {
        #region untuk phone
        /// <summary>
        /// Stores sPhoneFromIE into the phone field sField of oContact, or of oCompany when
        /// oContact is null; the value is masked for the resolved country and wrapped in a
        /// PhoneNumber together with that country's dialling code.
        /// </summary>
        private void SetPhoneNumber(Act.Framework.Contacts.Contact oContact, 
            Company oCompany, 
            string sField, 
            string sPhoneFromIE)
        {
            try
            {
                Act.Framework.Phones.PhoneNumberFieldDescriptor phnfdesc = 
                    Framework.PhoneManager.GetPhoneNumberFieldDescriptor(sField);

                // With no descriptor for sField there is nowhere to write the value, so the method
                // logs and returns without touching either entity.
                if (phnfdesc == null)
                {
                    if(this.logger != null)
                        this.logger.WriteEntry("GetPhoneNumberFieldDescriptor return null!");
                    return;
                }
                
                // This starting value is overwritten by the country-code lookup further down once
                // a country name has been resolved.
                int iCountryCode = 1;
                // The country is taken from mapped part 16, then mapped part 24, then part 86 of
                // dataSource, and finally defaults to "UNITED STATES". A null from part 24 makes
                // the Length check below throw, which the outer catch logs.
                String sCountryFromIE = dataSource.GetMappedPart16();
                if (String.IsNullOrEmpty(sCountryFromIE) || sCountryFromIE == "")
                    sCountryFromIE = dataSource.GetMappedPart24();
                

                if (sCountryFromIE.Length == 0)
                {
                    //apply country from regional settings
                    sCountryFromIE = dataSource.GetPartAt(86);
                    // These renames are applied only to the part 86 value, before it is matched
                    // against culture region codes and Act! country names.
                    if (sCountryFromIE.CompareTo("VIET NAM") == 0)
                        sCountryFromIE = "VIETNAM";

                    if (sCountryFromIE.CompareTo("NORTH CYPRUS") == 0)
                        sCountryFromIE = "TURKEY";
                    
                    if (sCountryFromIE.CompareTo("Korea") == 0)
                        sCountryFromIE = "SOUTH KOREA";

                    //default country from english
                    if (sCountryFromIE.Length == 0)
                        sCountryFromIE = "UNITED STATES";
                }

                // When the country text equals the region half of a specific culture name, it is
                // replaced by the text in that culture's English-name parentheses. For example,
                // "US" matches "en-US", and "English (United States)" turns it into "United
                // States". After a replacement the text no longer looks like a region code, so
                // later cultures don't match again.
                CultureInfo[] aInfo = CultureInfo.GetCultures(CultureTypes.SpecificCultures);
                
                for (int iInfo = 0; iInfo < aInfo.GetLength(0); iInfo++)
                {
                    string sRegion = aInfo[iInfo].Name.ToString();
                    string[] aPart1 = sRegion.Split('-');
                    if (aPart1.Length > 1){
                        if (aPart1[1].CompareTo(sCountryFromIE) == 0)
                        {
                            // The start index and count keep the final character out of the
                            // search. The Substring then takes everything between '(' and that
                            // final character, which is assumed to be ')'.
                            int iPos = aInfo[iInfo].EnglishName.IndexOf('(', 0, aInfo[iInfo].EnglishName.Length - 1);
                            sCountryFromIE = aInfo[iInfo].EnglishName.Substring(iPos + 1, aInfo[iInfo].EnglishName.Length - iPos - 2);
                        }
                    }
                }

                Framework.PhoneManager.GetCountryCodeFromCountry(sCountryFromIE);
                
                Country o_countryToUse;
                o_countryToUse = new Country();
                Country[] aCountries;
                aCountries = Framework.PhoneManager.GetAllCountries();
                // Each country is assigned and then cleared unless its name matches exactly, so
                // after the loop o_countryToUse is either the matching country or null. With an
                // empty list it stays the new Country created above.
                for (int i = 0; i < aCountries.Length; i++)
                {
                    o_countryToUse = (Country)aCountries.GetValue(i);
                    if (o_countryToUse.Name.CompareTo(sCountryFromIE) == 0)
                        break;
                    o_countryToUse = null;
                }

                //get Mask from Country from IE
                Mask oMask = Framework.PhoneManager.GetDefaultMask(sCountryFromIE, false);
                //set selected country to masl
                if (o_countryToUse != null && oMask != null)
                    oMask.Country = o_countryToUse;

                //get default mask if not found
                if (oMask == null)
                {
                    // When the country has no default mask, the fallback order is the active mask
                    // flagged Default, then the first active mask of any kind.
                    if (this.logger != null)
                        this.logger.WriteEntry("GetDefaultMask return null!");
                    Act.Framework.Phones.PhoneManager.MaskCollection mskCol;
                    mskCol = Framework.PhoneManager.GetActiveMasks();

                    // oMask is cleared for every non-default entry, so it is only non-null after
                    // the loop if a Default mask caused the break.
                    foreach (Mask o in mskCol)
                    {
                        if (o.Default)
                        {
                            oMask = o;
                            break;
                        }
                        oMask = null;
                    }

                    //get first available mask
                    if (oMask == null)
                    {
                        if (this.logger != null)
                            this.logger.WriteEntry("GetActiveMasks return null!");
                        // The enumerator is used directly so that only the first mask is taken. An
                        // empty collection leaves oMask null.
                        System.Collections.IEnumerator mEnum = mskCol.GetEnumerator();
                        if (mEnum.MoveNext())
                            oMask = (Mask)mEnum.Current;
                    }
                }

                // The dialling code comes from the same country name used to find the mask, so the
                // two agree.
                if (sCountryFromIE != null)
                    iCountryCode = Framework.PhoneManager.GetCountryCodeFromCountry(sCountryFromIE);
                
                if (this.logger != null)
                {
                    this.logger.WriteEntry("Country Code What IE gave: " + dataSource.GetMappedPart16() + "; Country Code Got: " + iCountryCode.ToString() + ";");
                    this.logger.WriteEntry("Mask is : " + oMask.MaskText + ".");
                }

                Framework.PhoneManager.GetPhoneNumberFromString(sPhoneFromIE,null);

                // The masked text becomes the formatted value, and the raw input is kept alongside
                // it in the PhoneNumber.
                string sPhoneValue = this.ApplyPhoneMask(oMask.MaskText.ToString(), sPhoneFromIE);
                PhoneNumber o_pn = new PhoneNumber(sPhoneValue, sPhoneFromIE, oMask, iCountryCode);
                    
                // A contact takes precedence. The company is written only when no contact is
                // given, which is how SetCompanyField calls this method.
                if (oContact != null)
                {
                    phnfdesc.SetValue(oContact, o_pn);
                }
                else if (oCompany != null)
                {
                    phnfdesc.SetValue(oCompany, o_pn);
                }
                else
                {
                    if (this.logger != null)
                        this.logger.WriteEntry("MasteryEntity is Null!");
                }
                
                
            }
            catch (Exception ex)
            {
                if (this.logger != null)
                    this.logger.WriteEntry("Error ProcessPhone! : " + ex.Message + ".");
            }
        }

        /// <summary>
        /// Copies phone characters in order into each '%' or '#' placeholder of the mask and leaves
        /// the other mask characters in place. Surplus phone characters are appended, and the
        /// result is cut to 32 characters. For example, mask "###-####" with "5551234" gives
        /// "555-1234".
        /// </summary>
        private String ApplyPhoneMask(String sMask, String sPhone)
        {
            char[] cMask = sMask.ToCharArray();
            char[] cPhone = sPhone.ToCharArray();
            int iMask = 0;

            int iPhone = 0;
            try
            {
                // The loop stops as soon as the phone characters run out, leaving iMask on the
                // first mask position that was not filled.
                for (iMask = 0; iMask < cMask.Length; iMask++)
                {
                    if (iPhone >= cPhone.Length)
                        break;
                    if ((char)cMask.GetValue(iMask) == '%' || (char)cMask.GetValue(iMask) == '#')
                    {
                        cMask.SetValue(cPhone.GetValue(iPhone), iMask);
                        iPhone = iPhone + 1;
                    }
                }

                //if mask characters are more than phone chars, then just use all phone number characters
                if (iMask < cMask.Length)
                {
                    // Every mask character from the stopping point onward, literal or placeholder,
                    // is blanked. For example, mask "(###) ###-####" with "12345" fills "(123) 45"
                    // and stops at index 8, giving "(123) 45" plus six spaces. Mask "(###)" with
                    // "123" stops on ')' and gives "(123 ".
                    for (iMask = iMask; iMask < cMask.Length; iMask++)
                    {
                        cMask.SetValue(' ', iMask);
                    }

                    if (this.logger != null)
                        this.logger.WriteEntry("Phone Char: " + cMask.ToString() + ", use raw data.");

                    String sReturn = new string(cMask);
                    // Results are cut to their first 32 characters, on both branches.
                    if (sReturn.Length > 32)
                    {
                        sReturn = sReturn.Remove(32, sReturn.Length - 32);
                        return sReturn;
                    }
                    return sReturn;
                }
                else
                {
                    String sReturn = new string(cMask);
                    // When the whole mask was walked, phone characters beyond the placeholders are
                    // appended unformatted. For example, mask "###-####" with "5551234999" gives
                    // "555-1234999".
                    for (iMask = iPhone; iMask < cPhone.Length; iMask++)
                    {
                        sReturn = sReturn + cPhone.GetValue(iMask).ToString();
                    }

                    if (this.logger != null)
                        this.logger.WriteEntry("New Phone: " + sReturn + ".");

                    if (sReturn.Length > 32)
                    {
                        sReturn = sReturn.Remove(32, sReturn.Length - 32);
                        return sReturn;
                    }
                    return sReturn;
                }
            }
            catch (Exception exp)
            {
                if (this.logger != null)
                {
                    this.logger.WriteEntry("Error on phone mask! ERROR: " + exp.Message + ".");
                    this.logger.WriteEntry("Error on phone mask! Phone:" + sPhone);
                }

                // On any failure the unformatted phone text is returned, so the caller still gets
                // a value to store.
                return sPhone;
            }
        }
        #endregion

        #region untuk isi field company
        /// <summary>
        /// Writes sValue into the company field sField, converting the text to the field's Act!
        /// data type. An empty sValue is written only when bUseBlank is true; otherwise the field
        /// is left unchanged.
        /// </summary>
        private void SetCompanyField(Company oCompany, string sField, string sValue, bool bUseBlank)
        {
            try
            {
                //change:blank field will be overwrite with empty value
                if (bUseBlank == true || sValue.Length > 0)
                {
                    MutableEntityFieldDescriptor c_type = this.Framework.Companies.GetCompanyFieldDescriptor(sField, true);

                    // A conversion that fails, such as an empty or malformed date or number,
                    // throws into the catch below. The failure is logged and the field keeps its
                    // old value.
                    switch (c_type.ACTFieldType)
                    {
                        // Memo and picture fields are never written from captured text.
                        case FieldDataType.Memo:
                        case FieldDataType.Picture:
                            break;

                        // All four date and time kinds are parsed with DateTime.Parse under the
                        // current culture.
                        case FieldDataType.AnnualEvent:
                            c_type.SetValue(oCompany, DateTime.Parse(sValue));
                            break;
                        case FieldDataType.Date:
                            c_type.SetValue(oCompany, DateTime.Parse(sValue));
                            break;
                        case FieldDataType.DateTime:
                            c_type.SetValue(oCompany, DateTime.Parse(sValue));                            
                            break;
                        case FieldDataType.Time:
                            c_type.SetValue(oCompany, DateTime.Parse(sValue));                           
                            break;
                        
                        // Only "true" or "y" in any letter case gives true. Any other text,
                        // including an empty one, stores false.
                        case FieldDataType.YesNo:
                            sValue = sValue.ToLower();
                            if (sValue.CompareTo("true") == 0 ||
                                sValue.CompareTo("y") == 0)
                                c_type.SetValue(oCompany, true);
                            else
                                c_type.SetValue(oCompany, false);
                            break;
                        // Currency text is first passed through LookupService.CleanNumericText and
                        // then converted. Decimal and Number fields are converted from the raw
                        // text.
                        case FieldDataType.Currency:
                            c_type.SetValue(oCompany, Convert.ToDecimal(LookupService.CleanNumericText(sValue)));
                            break;
                        case FieldDataType.Decimal:
                            c_type.SetValue(oCompany, Convert.ToDecimal(sValue));
                            break;

                        // Convert.ToInt32 accepts only whole numbers within Int32 range, so "12.5"
                        // or an overlong value throws and is logged.
                        case FieldDataType.Number:
                            c_type.SetValue(oCompany, Convert.ToInt32(sValue));                            
                            break;
                        // Phone text is reduced to its digits before being masked, and a null from
                        // ExtractDigits is treated as empty. The value is then stored through
                        // SetPhoneNumber with no contact, so it goes to oCompany.
                        case FieldDataType.Phone:                            
                            sValue = LookupService.ExtractDigits(sValue);
                            if (sValue == null)
                            {
                                sValue = string.Empty;
                            }
                                                            
                            if (this.logger != null) { this.logger.WriteEntry("CURRENCY: " + sValue + "."); }
                  
                            SetPhoneNumber(null, oCompany, sField, sValue);
                            break;
                          
                        // Any other field type receives the text unchanged.
                        default:
                            c_type.SetValue(oCompany, sValue);
                            break;
                    }
                  
                }
            }
            catch (Exception ex)
            {
                if (this.logger != null)
                    this.logger.WriteEntry("Error on company field " + sField + ": " + ex.Message + ".");
            }
        }

        /// <summary>
        /// Returns the company field's value as text. A null value, or any exception such as an
        /// unknown field, yields an empty string.
        /// </summary>
        private String GetCompanyFieldText(Act.Framework.Companies.Company oCompany, string sField)
        {
            try
            {
                MutableEntityFieldDescriptor m_fieldDesc = this.Framework.Companies.GetCompanyFieldDescriptor(sField, true);
                if (m_fieldDesc.GetValue(oCompany) == null)
                {
                    return string.Empty;
                }
                else
                {
                    return m_fieldDesc.GetValue(oCompany).ToString();
                }
            }
            catch (Exception ex)
            {
                if (this.logger != null)
                    this.logger.WriteEntry("Error on GetCompanyField: " + ex.Message + ".");
            }
            return String.Empty;
        }
        #endregion

        #region Contact field
        /// <summary>
        /// get contact field
        /// </summary>
        private String GetContactFieldText(Act.Framework.Contacts.Contact oContact, string sField)
        {
            try
            {
                // Unlike the company version, a null descriptor is checked explicitly and returns
                // an empty string without logging.
                MutableEntityFieldDescriptor m_fieldDesc = this.Framework.Contacts.GetContactFieldDescriptor(sField, true);
                if (m_fieldDesc == null)
                {
                    return string.Empty;
                }
                else
                {
                    if (m_fieldDesc.GetValue(oContact) == null)
                    {
                        return string.Empty;
                    }
                    else
                    {
                        return m_fieldDesc.GetValue(oContact).ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                if (this.logger != null)
                {
                    this.logger.WriteEntry("Error on GetContactField: " + ex.Message + ".");
                }
            }
            return String.Empty;
        }
        #endregion
        
        /// <summary>
        /// Asks the Act! window to load a record, reads the selected contact's ID from its first
        /// child window, and exports that contact's values. Returns 1 only when matching and both
        /// populate steps succeed; every other path, including errors, returns 0.
        /// </summary>
        private int LoadContactFromWindow()
        {
            try
            {
                int iType = 0;
                if (settings.NeedFileTemplateNames)
                    iType = 1;
                else
                    iType = 0;

                // The message body is AutoScaleHeight and a type flag separated by '|'. The flag
                // is 1 when the settings need file template names and 0 otherwise.
                string sParam = AutoScaleHeight + "|" + iType;
                SendMessageToWindow(sParam, false);

                // The Act! main window is found by its exact title. If it or its child window is
                // missing, the method returns 0 before touching currentContact.
                IntPtr hActAppParentWnd = FindWindow(null, "Act! for Windows");

                if (hActAppParentWnd == System.IntPtr.Zero)
                {
                    return 0;
                }

                IntPtr hStatusWindow = GetWindow(hActAppParentWnd, 5);

                if (hStatusWindow == System.IntPtr.Zero)
                {
                    return 0;
                }

                IntPtr iLength = new IntPtr(0);

                // The first message's result is used as the length of the child window's text.
                IntPtr intLength = SendMessage(hStatusWindow, 0x000E, 0, iLength);

                // The buffer is one larger than that length to leave room for the terminator, and
                // the second message fills it with the text itself.
                StringBuilder sb = new StringBuilder(intLength.ToInt32() + 1);

                int intEvent = SendMessage(hStatusWindow, 0x000D, intLength.ToInt32() + 1, sb);

                if (this.logger != null)
                {
                    this.logger.WriteEntry("Success Call Message!:" + sb.ToString() + ".");
                }

                // From here the window text is treated as a contact GUID. Text that is not one
                // makes the Guid constructor throw, which the catch turns into a return of 0.
                Contact oContact = null;
                //read Contact  
                Guid oGuid = new Guid(sb.ToString());
                Guid[] aGuids = new Guid[] { oGuid };
                ContactList oColContacts = this.Framework.Contacts.GetContactsByID(null, aGuids);

                // currentContact follows the lookup, being set on a hit and cleared on a miss, so
                // GetLastRecordId reports an empty ID after a miss.
                if (oColContacts.Count >= 1)
                {
                    oContact = (Contact)oColContacts[0];
                    currentContact = oContact;
                }
                else
                {
                    currentContact = null;
                    Status = TaskStatus.NotFound;

                    return 0;
                }

                String sLastName = "";

                // The exporter is given the contact, the current settings and the logger before
                // any matching is done.
                ContactExporter cColCreator = new ContactExporter(this.Framework);
                cColCreator.SetContactData(oContact);
                cColCreator.SetState(settings);
                if (this.logger != null)
                    cColCreator.SetErrorCollection(this.logger);

                Boolean bConCreated, bConActivityCreated;
                // Both PopulateContactValues calls must succeed, first with companyNames and then
                // with contactFieldNames. Only then is the contact's ID value copied into
                // replyText and 1 returned.
                if (cColCreator.GetContactMatchValues(checkColumns))
                {
                    bConCreated = false;
                    bConActivityCreated = false;
                    bConCreated = cColCreator.PopulateContactValues(companyNames);
                    bConActivityCreated = cColCreator.PopulateContactValues(contactFieldNames);
                       
                    if (bConCreated && bConActivityCreated)
                    {
                        cColCreator.GetContactidValue(ref sLastName);
                        replyText = sLastName;

                        return 1;
                    }
                }
                       
                // This is reached only when matching or populating failed. For the Sage categories
                // it still sets isLoggedIn before returning 0.
                if (settings.Category == Category.Sage || settings.Category == Category.SageUK)
                {
                    isLoggedIn = true;
                }
                
            }
            catch (Exception ex)
            {
                if (this.logger != null)
                {
                    this.logger.WriteEntry("Error on LoadRecord: " + ex.Message + ".");
                }
            }

            return 0;
        }

        /// <summary>
        /// begin process 
        /// </summary>
        public string StartProcessingJALVIVIKMessage(string sRawData, string sSettings)
        {
            if (this.logger != null)
            {
                this.logger.WriteEntry("Entering StartProcessingJALVIVIKMessage");
            }

            // status and replyText are reset before each request, so a value left from an earlier
            // call is never reported or returned.
            status = TaskStatus.Success;
            replyText = "";
            HandleRequest(sRawData, sSettings);
            ReportStatus();
            // A full garbage collection is forced after every request, once status has been
            // reported.
            System.GC.Collect();
            
            if (this.logger != null)
            {
                this.logger.WriteEntry("Exiting StartProcessingJALVIVIKMessage");
            }

            return replyText;
        }

        /// <summary>
        /// get last record id
        /// </summary>
        public string GetLastRecordId()
        {
            // Returns currentContact's ID as text, or an empty string when no contact is loaded or
            // reading the ID fails.
            String sID="";
            
            try
            {
                if (currentContact != null)
                {
                    sID = currentContact.ID.ToString();
                }
            }
            catch (Exception ex)
            {
                if (this.logger != null)
                {
                    this.logger.WriteEntry("Error on GetLastRecordId : " + ex.Message + ".");
                }
            }

            return sID;
        }

        /// <summary>
        /// Sends the Act! window a body with nothing after the '|' separator, using the same false
        /// flag as LoadContactFromWindow.
        /// </summary>
        public void ReleaseContact()
        {

            try
            {
                if (this.logger != null)
                {
                    this.logger.WriteEntry("Entering LoadNewRecordInActByForm");
                }
                                
                if (this.logger != null)
                {
                    this.logger.WriteEntry("Calling LoadNewRecordInActByForm");
                }

                String sBody = AutoScaleHeight + "|";
                SendMessageToWindow(sBody, false);

                if (this.logger != null)
                {
                    this.logger.WriteEntry("Exiting LoadNewRecordInActByForm");
                }
                return;
            }
            catch (Exception ex)
            {
                if (this.logger != null)
                {
                    this.logger.WriteEntry("Error on ProcessARecord: " + ex.Message + ".");
                }
            }
            return;
        }

        /// <summary>
        /// bring the form when call from IE
        /// </summary>
        public void BringContactToForeFront(string csContactId)
        {
            try
            {
                if (this.logger != null)
                {
                    this.logger.WriteEntry("Entering BringContactToForeFront");
                }

                if (this.logger != null)
                {
                    this.logger.WriteEntry("Calling BringContactToForeFront");
                }

                // The contact ID follows the '|' separator, and true is passed to
                // SendMessageToWindow, unlike the load and release calls.
                String sBody = AutoScaleHeight + "|" + csContactId;
                SendMessageToWindow(sBody, true);

                if (this.logger != null)
                {
                    this.logger.WriteEntry("Exiting BringContactToForeFront");
                }

            }
            catch (Exception ex)
            {
                if (this.logger != null)
                {
                    this.logger.WriteEntry("Error on BringContactToForeFront: " + ex.Message + ".");
                }
            }
        }

        /// <summary>
        /// Returns statusMessage as it stands, without changing it.
        /// </summary>
        public string GetReturnValues()
        {
            return statusMessage;
        }
    }
}
