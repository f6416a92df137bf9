/*
 * Copies values from the data source onto ACT! contacts and companies, one field at a time.
 * ApplyContactUpdate and the company methods pass SetContactField or SetCompanyField a field code
 * from one of the form's name arrays and a value from a dataSource getter, and SetContactField
 * converts the text to the field's ACT! data type before storing it. Most writes are skipped when
 * the source value is empty. Several methods instead compare a key field with its stored value
 * and, when it differs, force the key and its dependent fields, so empty dependents overwrite the
 * old ones. The lazily built fieldNames catalog is shared by GetFieldValue and ApplyMappedFields,
 * and every method catches and logs its own exceptions, so a failure ends only the method it
 * happens in.
 */
using Microsoft.Win32;
using System;
using System.Collections;
using System.Windows.Forms;
using Act.Framework;
using Act.Framework.Companies;
using Act.Framework.Contacts;
using Act.Framework.MutableEntities;


namespace LanteRo
{
    public partial class frmLanteRo : System.Windows.Forms.Form, IdalroVelAct2005
    {
        #region methods


        #region UPDATE METHODS


        #region NEW

        /// <summary> Method which enumartes the setting field names on a new contact</summary>        
        /// <param name="contact">The ACT! original contact </param>
        private void ApplyContactUpdate(Contact contact)
        {
            // The field helpers catch their own errors, so this catch mainly sees failures in the
            // steps written directly here, such as the flag write; the exception is logged, never
            // rethrown, and the remaining steps are skipped.
            try
            {
                // Sets a boolean contact field to false before any source values are written.
                contact.Fields[string.Intern(""), true] = false;
                // Order matters: basics, mapped catalog fields and names are written first, then
                // the mode-specific block, whose writes replace earlier ones that target the same
                // field code.
                SetContactBasics(contact);
                ApplyMappedFields(contact);
                SetContactNames(contact);
                // The stored SyncMode integer is cast to the enum; a value with no named case
                // falls to default, which behaves like Company.
                switch ((SyncMode)settings.SyncMode)
                {

                    case SyncMode.Company:
                        ApplyContactFields(contact);
                        break;
                    case SyncMode.Contact:
                        ApplyPersonFields(contact);
                        break;
                    case SyncMode.Both:
                        // Both runs the contact block first and then the person block, so the
                        // person block wins wherever the two share a field code.
                        ApplyContactFields(contact); ApplyPersonFields(contact);
                        break;
                    default:
                        ApplyContactFields(contact);
                        break;
                }
            }
            catch (Exception ex)
            {
                // The logger may be null, in which case the error is dropped without any trace.
                if (logger != null)
                    logger.WriteEntry(string.Intern("") + ex.Message + string.Intern(""));
            }
        }

        /// <summary>
        /// Writes two source values to fixed contact fields; because force is false, an empty
        /// source value leaves the existing field untouched.
        /// </summary>
        private void SetContactBasics(Contact contact)
        {
            SetContactField(contact, string.Intern(""), dataSource.GetPart8(), false);
            SetContactField(contact, string.Intern(""), dataSource.GetPart7(), false);

        }
        /// <summary>
        /// Copies company-level source values into the fields named by companyFields, indices 0
        /// through 12, in a fixed order.
        /// </summary>
        private void ApplyCompanyFields(Company company)
        {
            try
            {
                SetCompanyField(company, companyFields[0], dataSource.GetPart6(), false);
                // Key/dependent rule: if the source key GetPart9 is empty or already equals the
                // stored companyFields[1], only non-empty dependents are written; otherwise the
                // key changed, so key and dependents are forced. Example: stored "10", source
                // "20", GetPart10 empty: companyFields[1] becomes "20" and companyFields[2] is
                // overwritten with an empty value instead of being kept.
                if ((dataSource.GetPart9().Length == 0) || (GetCompanyFieldText(company, companyFields[1]) == dataSource.GetPart9()))
                {
                    SetCompanyField(company, companyFields[2], dataSource.GetPart10(), false);
                    SetCompanyField(company, companyFields[10], dataSource.GetPart11(), false);

                }
                else
                {
                    SetCompanyField(company, companyFields[1], dataSource.GetPart9(), true);
                    SetCompanyField(company, companyFields[2], dataSource.GetPart10(), true);
                    SetCompanyField(company, companyFields[10], dataSource.GetPart11(), true);
                }
                SetCompanyField(company, companyFields[3], dataSource.GetPart13(), false);
                SetCompanyField(company, companyFields[4], dataSource.GetPart14(), false);
                SetCompanyField(company, companyFields[5], dataSource.GetPart15(), false);
                SetCompanyField(company, companyFields[6], dataSource.GetMappedPart16(), false);
                // Field 7 takes one of two sources: when the fallback is empty or matches what is
                // stored, GetPart27 is written if it is non-empty; otherwise the fallback value is
                // forced into that same field.
                if (dataSource.GetPart26Fallback().Length == 0 || (GetCompanyFieldText(company, companyFields[7]) == dataSource.GetPart26Fallback()))
                {
                    SetCompanyField(company, companyFields[7], dataSource.GetPart27(), false);
                }
                else
                {
                    SetCompanyField(company, companyFields[7], dataSource.GetPart26Fallback(), true);
                }
                // The remaining company fields are written only when their source values are
                // non-empty.
                SetCompanyField(company, companyFields[8], dataSource.GetPart31(), false);
                SetCompanyField(company, companyFields[9], dataSource.GetPart35(), false);
                SetCompanyField(company, companyFields[11], dataSource.GetExtraText(), false);
                SetCompanyField(company, companyFields[12], dataSource.GetPart142(), false);

            }
            catch (Exception ex)
            {
                if (logger != null)
                    logger.WriteEntry(string.Intern("") + ex.Message + string.Intern(""));
            }
        }


        /// <summary>
        /// Writes the two name fields named in contactNameFields; empty source values are skipped,
        /// so existing names survive.
        /// </summary>
        private void SetContactNames(Contact contact)
        {
            SetContactField(contact, contactNameFields[0], dataSource.GetPart39(), false);
            SetContactField(contact, contactNameFields[1], dataSource.GetPart118(), false);
        }
        /// <summary>
        /// Same key/dependent rule as ApplyCompanyFields, but on the shorter companyShortFields
        /// set, where index 0 is the key and indices 1 and 6 depend on it.
        /// </summary>
        private void ApplyCompanyShortFields(Company company)
        {
            try
            {

                // When the key is empty or unchanged, the dependents keep their stored values
                // unless the source supplies non-empty ones.
                if ((dataSource.GetPart9().Length == 0) || (GetCompanyFieldText(company, companyShortFields[0]) == dataSource.GetPart9()))
                {
                    SetCompanyField(company, companyShortFields[1], dataSource.GetPart10(), false);
                    SetCompanyField(company, companyShortFields[6], dataSource.GetPart11(), false);
                }
                else
                {

                    SetCompanyField(company, companyShortFields[0], dataSource.GetPart9(), true);
                    SetCompanyField(company, companyShortFields[1], dataSource.GetPart10(), true);
                    SetCompanyField(company, companyShortFields[6], dataSource.GetPart11(), true);
                }
                // Indices 2 to 5 are independent of the key and written only when non-empty.
                SetCompanyField(company, companyShortFields[2], dataSource.GetPart13(), false);
                SetCompanyField(company, companyShortFields[3], dataSource.GetPart14(), false);
                SetCompanyField(company, companyShortFields[4], dataSource.GetPart15(), false);
                SetCompanyField(company, companyShortFields[5], dataSource.GetMappedPart16(), false);

            }
            catch (Exception ex)
            {
                if (logger != null)
                    logger.WriteEntry(string.Intern("") + ex.Message + string.Intern(""));
            }
        }
        /// <summary>
        /// Mirrors ApplyCompanyShortFields on companyAltFieldNames, with the same source getters
        /// and the same index layout: 0 is the key, 1 and 6 its dependents.
        /// </summary>
        private void ApplyCompanyAltFields(Company company)
        {
            try
            {

                if ((dataSource.GetPart9().Length == 0) || (GetCompanyFieldText(company, companyAltFieldNames[0]) == dataSource.GetPart9()))
                {
                    SetCompanyField(company, companyAltFieldNames[1], dataSource.GetPart10(), false);
                    SetCompanyField(company, companyAltFieldNames[6], dataSource.GetPart11(), false);
                }
                else
                {

                    SetCompanyField(company, companyAltFieldNames[0], dataSource.GetPart9(), true);
                    SetCompanyField(company, companyAltFieldNames[1], dataSource.GetPart10(), true);
                    SetCompanyField(company, companyAltFieldNames[6], dataSource.GetPart11(), true);
                }
                SetCompanyField(company, companyAltFieldNames[2], dataSource.GetPart13(), false);
                SetCompanyField(company, companyAltFieldNames[3], dataSource.GetPart14(), false);
                SetCompanyField(company, companyAltFieldNames[4], dataSource.GetPart15(), false);
                SetCompanyField(company, companyAltFieldNames[5], dataSource.GetMappedPart16(), false);

            }
            catch (Exception ex)
            {
                if (logger != null)
                    logger.WriteEntry(string.Intern("") + ex.Message + string.Intern(""));
            }
        }
        /// <summary>
        /// Writes business fields on the contact from contactFieldNames, with two key/dependent
        /// groups: index 0 controls 1 and 16, and index 7 controls 8.
        /// </summary>
        private void ApplyContactFields(Contact contact)
        {
            try
            {

                // If GetPart9 is empty or matches the stored contactFieldNames[0], dependents 1
                // and 16 are written only when non-empty; otherwise all three are forced, clearing
                // dependents whose source is empty.
                if ((dataSource.GetPart9().Length == 0) || (GetContactFieldText(contact, contactFieldNames[0]) == dataSource.GetPart9()))
                {
                    SetContactField(contact, contactFieldNames[1], dataSource.GetPart10(), false);
                    SetContactField(contact, contactFieldNames[16], dataSource.GetPart11(), false);

                }
                else
                {
                    SetContactField(contact, contactFieldNames[0], dataSource.GetPart9(), true);
                    SetContactField(contact, contactFieldNames[1], dataSource.GetPart10(), true);
                    SetContactField(contact, contactFieldNames[16], dataSource.GetPart11(), true);

                }
                SetContactField(contact, contactFieldNames[2], dataSource.GetPart13(), false);
                SetContactField(contact, contactFieldNames[3], dataSource.GetPart14(), false);
                SetContactField(contact, contactFieldNames[4], dataSource.GetPart15(), false);
                SetContactField(contact, contactFieldNames[5], dataSource.GetMappedPart16(), false);
                SetContactField(contact, contactFieldNames[6], dataSource.GetPart39(), false);

                // Second group: a changed GetPart26 forces both field 7 and its dependent field 8;
                // an empty or unchanged one leaves 7 alone and writes 8 only if GetPart34 is
                // non-empty.
                if ((dataSource.GetPart26().Length == 0) || (GetContactFieldText(contact, contactFieldNames[7]) == dataSource.GetPart26()))
                {
                    SetContactField(contact, contactFieldNames[8], dataSource.GetPart34(), false);
                }
                else
                {
                    SetContactField(contact, contactFieldNames[7], dataSource.GetPart26(), true);
                    SetContactField(contact, contactFieldNames[8], dataSource.GetPart34(), true);

                }
                // The remaining contact fields are plain non-forced writes that skip empty source
                // values.
                SetContactField(contact, contactFieldNames[9], dataSource.GetPart31Fallback(), false);
                SetContactField(contact, contactFieldNames[10], dataSource.GetPart120(), false);
                SetContactField(contact, contactFieldNames[11], dataSource.GetPart35(), false);
                SetContactField(contact, contactFieldNames[12], dataSource.GetPart119(), false);
                SetContactField(contact, contactFieldNames[13], dataSource.GetPart27(), false);
                SetContactField(contact, contactFieldNames[14], dataSource.GetPart116(), false);
                SetContactField(contact, contactFieldNames[15], dataSource.GetPart115(), false);

            }
            catch (Exception ex)
            {
                if (logger != null)
                    logger.WriteEntry(string.Intern("") + ex.Message + string.Intern(""));
            }



        }

        /// <summary>
        /// Retrieves a value corresponding to the specified collection key
        /// </summary>
        /// <param name="itKey"><see cref="System.Int32"/></param>
        /// <returns>
        /// The value corresponding to the collection key
        /// </returns>
        public string GetFieldValue(int itKey)
        {
            // Resolves a field code by key in two stages: a fresh CodeDictionary is searched
            // first, and only when it has no entry for the key is the fieldNames catalog
            // consulted. Example: if CodeDictionary maps 12, GetFieldValue(12) returns that entry
            // even when fieldNames maps 12 to something else.
            try
            {
                // A new CodeDictionary is built on every call and scanned linearly until the first
                // matching key.
                foreach (DictionaryEntry dicLoop in new CodeDictionary())
                {
                    if ((int)dicLoop.Key == itKey)
                        return dicLoop.Value.ToString();
                }
                // The catalogs are built once and then reused; fieldDisplayNames is created
                // alongside fieldNames because the contact browser receives it through SetContext.
                if (fieldNames == null)
                {
                    fieldNames = new FieldNameCatalog();
                    fieldDisplayNames = new FieldDisplayNameCatalog();
                    fieldNames.Clear();
                    fieldNames.Populate();
                    fieldDisplayNames.Clear();
                    fieldDisplayNames.Populate();
                }
                // For the NonDefault category, SetUserSelectedFields runs on every call before the
                // search, so the loop below sees the catalog as that call leaves it.
                if (settings.Category == Category.NonDefault)
                    SetUserSelectedFields(userSelectedFields, false);

                // Keys are unboxed as int, so an entry whose key is not an int throws and ends in
                // the catch.
                if (fieldNames.Count > 0)
                {
                    foreach (DictionaryEntry dicLoop in fieldNames)
                    {
                        if ((int)dicLoop.Key == itKey)
                            return dicLoop.Value.ToString();
                    }
                }



            }
            catch (Exception ex)
            {
                if (logger != null)
                    logger.WriteEntry(string.Intern("") + ex.Message + string.Intern(""));
            }

            // Reached when neither collection has the key or when an error was logged; callers
            // receive an empty string in both cases and cannot tell them apart.
            return string.Empty;
        }

        /// <summary>
        /// Writes every entry of the fieldNames catalog onto the contact: the entry key picks a
        /// source part by index and the entry value is the field code written to.
        /// </summary>
        private void ApplyMappedFields(Contact contact)
        {
            try
            {
                // This method requires a new contact be created first



                if (fieldNames == null)
                {
                    fieldNames = new FieldNameCatalog();
                    fieldDisplayNames = new FieldDisplayNameCatalog();
                    fieldNames.Clear();
                    fieldNames.Populate();
                    fieldDisplayNames.Clear();
                    fieldDisplayNames.Populate();
                }
                // The user selection is applied before the loop so that the catalog entries it
                // changes are the ones written.
                if (settings.Category == Category.NonDefault)
                    SetUserSelectedFields(userSelectedFields, false);

                if (fieldNames.Count > 0)
                {
                    foreach (DictionaryEntry dicLoop in fieldNames)
                    {
                        // Each write is non-forced, so an entry whose source part is empty leaves
                        // its contact field as it was; a failing entry is logged inside
                        // SetContactField and the loop continues with the next one.
                        SetContactField(contact, (string)dicLoop.Value, dataSource.GetPartByIndex((int)dicLoop.Key), false);

                    }
                }

            }
            catch (Exception ex)
            {
                if (logger != null)
                    logger.WriteEntry(string.Intern("") + ex.Message + string.Intern(""));
            }
        }

        /// <summary>
        /// Writes the second address set onto the contact through the companyNames field codes;
        /// index 0 is the key that controls 1 and 14, fed from source parts 18, 19 and 20.
        /// </summary>
        private void ApplyPersonFields(Contact contact)
        {
            try
            {

                // Same changed-key test as the business block: an empty or unchanged GetPart18
                // keeps non-empty-only writes, a different one forces the key and both dependents.
                if ((dataSource.GetPart18().Length == 0) || (GetContactFieldText(contact, companyNames[0]) == dataSource.GetPart18()))
                {
                    SetContactField(contact, companyNames[1], dataSource.GetPart19(), false);
                    SetContactField(contact, companyNames[14], dataSource.GetPart20(), false);

                }
                else
                {
                    SetContactField(contact, companyNames[0], dataSource.GetPart18(), true);
                    SetContactField(contact, companyNames[1], dataSource.GetPart19(), true);
                    SetContactField(contact, companyNames[14], dataSource.GetPart20(), true);

                }
                // The rest are non-forced writes; index 14 is handled in the key group above, and
                // 15 and 16 come last.
                SetContactField(contact, companyNames[2], dataSource.GetPart21(), false);
                SetContactField(contact, companyNames[3], dataSource.GetPart22(), false);
                SetContactField(contact, companyNames[4], dataSource.GetPart23(), false);
                SetContactField(contact, companyNames[5], dataSource.GetMappedPart24(), false);
                SetContactField(contact, companyNames[6], dataSource.GetPart118(), false);
                SetContactField(contact, companyNames[7], dataSource.GetPart28(), false);
                SetContactField(contact, companyNames[8], dataSource.GetPart27(), false);
                SetContactField(contact, companyNames[9], dataSource.GetPart31Fallback(), false);
                SetContactField(contact, companyNames[10], dataSource.GetPart119(), false);
                SetContactField(contact, companyNames[11], dataSource.GetPart35(), false);
                SetContactField(contact, companyNames[12], dataSource.GetPart120(), false);
                SetContactField(contact, companyNames[13], dataSource.GetPart114(), false);
                SetContactField(contact, companyNames[15], dataSource.GetPart116(), false);
                SetContactField(contact, companyNames[16], dataSource.GetPart115(), false);

            }
            catch (Exception ex)
            {
                if (logger != null)
                    logger.WriteEntry(string.Intern("") + ex.Message + string.Intern(""));
            }
        }

        #endregion


        #endregion



        #region Helper classes



        /// <summary>
        /// This method converts a fieldcode to a class property !
        /// THIS MUST BE SET IN THE SETTINGS FORM
        /// </summary>
        /// <param name="contact">the contact object</param>        
        /// /// <param name="fieldCode">the field code to write to</param>
        /// /// <param name="value">the value to write</param>
        private void SetContactField(Contact contact, string fieldCode, string value, bool force)
        {
            // Converts the text value to the type of the ACT! field named by fieldCode and stores
            // it on the contact; any parse or conversion failure is logged with the field code and
            // leaves that field unchanged.
            try
            {

                // Non-forced calls with an empty value do nothing, while forced calls go on and
                // write even an empty value; a null value throws on Length and is logged.
                if ((force) || (value.Length > 0))
                {
                    // Add to contact only when ready
                    MutableEntityFieldDescriptor descriptor = Framework.Contacts.GetContactFieldDescriptor(fieldCode, true);
                    // Trimming happens after the gate, so a whitespace-only value such as "  "
                    // passes it and is then stored as empty text or fails date and number parsing.
                    value = value.Trim();
                    // The descriptor's ACT! data type selects the conversion; any type not listed
                    // falls to default and receives the trimmed string.
                    switch (descriptor.ACTFieldType)
                    {
                        // Both six-digit date types reach only a break, so this method never
                        // writes fields of those types.
                        case Act.Framework.Database.FieldDataType.StandardInternationalSixDigitDate:
                        case Act.Framework.Database.FieldDataType.StandardInternationalSixDigitDateAndTime:
                            break;
                        case Act.Framework.Database.FieldDataType.StandardInternationalEightDigitDate:
                            // DateTime.Parse uses the current culture, and an empty forced value
                            // throws, so clearing a date field through this path only produces a
                            // log entry.
                            descriptor.SetValue(contact, DateTime.Parse(value));
                            break;
                        case Act.Framework.Database.FieldDataType.StandardInternationalEightDigitDateAndTime:
                        case Act.Framework.Database.FieldDataType.FourDigitDate:
                        case Act.Framework.Database.FieldDataType.FourDigitDateAndTime:
                            descriptor.SetValue(contact, DateTime.Parse(value));
                            break;
                        case Act.Framework.Database.FieldDataType.Bit:
                            // Bit fields store true only for two fixed lowercase tokens; every
                            // other value, including an empty forced one, stores false.
                            value = value.ToLower();
                            if ((value.CompareTo(string.Intern("k")) == 0) || (value.CompareTo(string.Intern("a3ed6337f1d69ef7")) == 0))
                                descriptor.SetValue(contact, true);
                            else
                                descriptor.SetValue(contact, false);
                            break;
                        case Act.Framework.Database.FieldDataType.Float:
                            // Float text passes through LookupService.CleanNumericText before
                            // decimal conversion, while Money below is converted exactly as typed,
                            // so text a Float field accepts may still fail for a Money field.
                            descriptor.SetValue(contact, System.Convert.ToDecimal(LookupService.CleanNumericText(value)));
                            break;
                        case Act.Framework.Database.FieldDataType.Money:
                            descriptor.SetValue(contact, System.Convert.ToDecimal(value));
                            break;
                        case Act.Framework.Database.FieldDataType.Integer:
                            // Convert.ToInt32 rejects text such as "3.5" or values beyond the
                            // Int32 range; the exception is logged and the field is kept.
                            descriptor.SetValue(contact, System.Convert.ToInt32(value));
                            break;
                        case Act.Framework.Database.FieldDataType.CorrectedPhoneNumber:

                            // Phone numbers are reduced to their digits, and a null result becomes
                            // an empty string so SetPhoneNumber always receives a string.
                            value = LookupService.ExtractDigits(value);
                            if (value == null)
                                value = string.Empty;
                            if (logger != null)
                                logger.WriteEntry("Number: " + value + string.Intern(""));
                            // Phone fields are stored through SetPhoneNumber instead of the
                            // descriptor, with null passed as its second argument.
                            SetPhoneNumber(contact, null, fieldCode, value);

                            break;
                        default:
                            descriptor.SetValue(contact, value);
                            break;
                    }
                    
                }

            }

            catch (Exception ex)
            {
                // The log entry includes fieldCode so the failing field can be identified among
                // many writes.
                if (logger != null)
                    logger.WriteEntry(string.Intern("") + fieldCode + string.Intern("") + ex.Message + string.Intern(""));
            }
        }
        #endregion
        #endregion
    }
}
