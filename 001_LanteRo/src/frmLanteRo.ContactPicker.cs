/*
 * Decides which ACT! contact receives the data source's values by looking up matches and, when
 * needed, asking the user through a pick dialog. The picker methods call
 * lookupService.LookupContacts, then create a contact, reuse a match, or call ChooseDialogMode,
 * which shows the primary or secondary dialog by category and returns a code cast to AppConstants.
 * The dialogs record the user's choice in SelectedContact, which the AddContact branches read
 * afterwards. Results are integers: 1 when a contact was created, used or the run counts as done,
 * -1 when nothing was done or Status was set for a later step, and -3 for any match that is left
 * unresolved. PopulateContact, PopulateCompany and UpdateCompany fill records through the field
 * helpers.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Act.Framework;
using Act.Framework.Contacts;
using Act.Framework.Companies;
using Act.Framework.Lookups;
using Act.Framework.MutableEntities;

namespace LanteRo
{
    public partial class frmLanteRo : IdalroVelAct2005
    {

        #region MatchContacts

        /// <summary>
        /// Looks up matching contacts and handles the result, falling back to the pick dialogs.
        /// </summary>
        private int RunContactPickerWithFallback()
        {
            // Two modes: with EnableSPDecisionLetter the matches go to ProcessContact and no
            // contact is created here; otherwise the match count decides between creating one,
            // reusing the single match and asking the user.
            try
            {
                // A null lookup is treated the same as an empty one in every branch below.
                ContactLookup match = lookupService.LookupContacts();
                
                if (settings.EnableSPDecisionLetter == true)
                {
                    // In decision-letter mode, no matches returns 1 without calling
                    // CreateNewContact.
                    if (match == null || match.GetContacts(null).Count == 0)
                    {
                        if (logger != null)
                            logger.WriteEntry(StringResolver.Resolve("No matches found", 1979664288));
                        
                        return 1;
                    }
                    else if (ProcessContact(match) == 1)
                    {
                        if (logger != null)
                            logger.WriteEntry(StringResolver.Resolve("New contact will be created", 1556507262));
                        // ProcessContact returned 1, which is passed on as 1; any other result
                        // from it gives -1.
                        return 1;
                    }
                    else
                    {
                        if (logger != null)
                            logger.WriteEntry(StringResolver.Resolve("This will not stop the creation of a new contact", 1743311179));
                        
                        return -1;
                    }
                }


                // Without the decision-letter setting, zero matches create a new contact and
                // return 1.
                if (match == null || match.GetContacts(null).Count == 0)
                {
                    if (logger != null)
                        logger.WriteEntry(StringResolver.Resolve("No matches found", 1806868027));
                    
                    CreateNewContact();
                    return 1;
                }
                else if (match.GetContacts(null).Count == 1)
                {
                    if (logger != null)
                        logger.WriteEntry(StringResolver.Resolve("One contact found", 1917869720));
                    
                    // Exactly one match is used directly, with no dialog shown.
                    UseExistingContact(match.GetContacts(null)[0]);
                    return 1;
                }
                else
                {
                    // Two or more matches: ChooseDialogMode shows a dialog, and match is passed by
                    // ref so that call can replace the lookup the branches below read.
                    if (logger != null)
                        logger.WriteEntry(StringResolver.Resolve("Matches found: ", 15122725) + match.GetContacts(null).Count.ToString() + StringResolver.Resolve("... get more information from the user...", 1743102174));
                    // What to do
                    switch ((AppConstants)ChooseDialogMode(ref match))
                    {
                        case AppConstants.AddContact:
                            if (logger != null)
                                logger.WriteEntry(StringResolver.Resolve("Add contact", 33489905));
                            // With the browser dialog, AddContact uses SelectedContact, which the
                            // dialog methods set only when their result code is 4; if it is null,
                            // -1 is returned and no contact is used.
                            if (settings.PickDialog == (int)DialogKind.Browser)
                            {
                                if (logger != null)
                                    logger.WriteEntry(StringResolver.Resolve("Add contact: Remember contact is set...", 1315778506));
                                
                                if (SelectedContact != null)
                                {
                                    UseExistingContact(SelectedContact);
                                    return 1;
                                }
                                else
                                {
                                    if (logger != null)
                                        logger.WriteEntry(StringResolver.Resolve("Add contact: Remember contact is set, contact is null issue (Please report this to jalrilin)", 1600871539));
                                    
                                    return -1;
                                }
                            }
                            else
                            {
                                // Pick first contact
                                if (logger != null)
                                    logger.WriteEntry(StringResolver.Resolve("Add contact: Pick first contact", 1585019473));
                                
                                // With the prompt dialog, AddContact takes the first match in the
                                // order GetContacts returns.
                                UseExistingContact(match.GetContacts(null)[0]);
                                return 1;
                            }
                        case AppConstants.ShowAllFields:
                            if (logger != null)
                                logger.WriteEntry(StringResolver.Resolve("Show all fields", 648902450));
                            
                            // ShowAllFields and AddNewContact only set Status and return -1; the
                            // follow-up action is left to code that reads Status.
                            this.Status = TaskStatus.ShowAllFields;
                            return -1;
                        case AppConstants.AddNewContact:
                            if (logger != null)
                                logger.WriteEntry(StringResolver.Resolve("Add new contact", 1035423743));
                            
                            this.Status = TaskStatus.AddNewContact;
                            return -1;
                        case AppConstants.NewContact:
                            if (logger != null)
                                logger.WriteEntry(StringResolver.Resolve("Show all fields", 1289211045));
                            
                            // NewContact creates a fresh contact even though matches exist.
                            CreateNewContact();
                            return 1;
                        case AppConstants.Undefined:
                        // Undefined or any unexpected code returns -1 without changing Status.
                        default:
                            if (logger != null)
                                logger.WriteEntry(StringResolver.Resolve("Default", 1941801579));
                            
                            if (logger != null)
                                logger.WriteEntry(StringResolver.Resolve("Please check da.select sql string in syncfilter functionality...", 1353553741));
                             return -1;
                    }
                }
            }
            catch (Exception ex)
            {
                if (logger != null)
                    logger.WriteEntry(StringResolver.Resolve("Generic issue  (IMPLEMENT): ", 336060673) + ex.Message + StringResolver.Resolve(".", 48879051));
            }
            // Reached only after a logged exception.
            return -1;
        }

        /// <summary>
        /// Looks up matching contacts and reports when more than one is found.
        /// </summary>
        private int ReportAmbiguousLookup()
        {
            // Only separates none from some: zero matches create a new contact and return 1, while
            // any match, even a single one, returns -3 and leaves every contact unchanged.
            try
            {
                ContactLookup match = lookupService.LookupContacts();
                
                if (match == null || match.GetContacts(null).Count == 0)
                {
                    if (logger != null)
                        logger.WriteEntry(StringResolver.Resolve("No matches found, retrieve email", 2064959584));
                    CreateNewContact();
                    return 1;
                }
                else
                {
                    if (logger != null)
                    {
                        logger.WriteEntry(StringResolver.Resolve("Matches found: ", 701938799) + match.GetContacts(null).Count.ToString() + StringResolver.Resolve("... get more information from the user...", 1925537524));
                        logger.WriteEntry(StringResolver.Resolve("Bellow comes another generic issue - maybe we should add other contact too...", 91216433));
                    }
                   
                    return -3;
                }
            }
            catch (Exception ex)
            {
                if (logger != null)
                    logger.WriteEntry(StringResolver.Resolve("Generic issue  (IMPLEMENT: ", 788155257) + ex.Message + StringResolver.Resolve(".", 1524888210));
            }
            // Reached only after a logged exception.
            return -1;
        }

        /// <summary>
        /// Looks up matching contacts and lets the user pick one.
        /// </summary>
        private int RunContactPicker()
        {
            // Like the non-decision-letter path of RunContactPickerWithFallback, but with no
            // single-match shortcut, so even one match goes through the dialog.
            try
            {
                ContactLookup match = lookupService.LookupContacts();
                
                if (match == null || match.GetContacts(null).Count == 0)
                {
                    // No matches
                    if (logger != null)
                        logger.WriteEntry(StringResolver.Resolve("No matches found (add new contact)", 1544016032));
                    
                    
                    CreateNewContact();
                    return 1;
                }
                else
                {
                    if (logger != null)
                        logger.WriteEntry(StringResolver.Resolve("Matches found: ", 2143642642) + match.GetContacts(null).Count.ToString() + StringResolver.Resolve("... get more information from the user...", 275920601));
                    
                    switch ((AppConstants)ChooseDialogMode(ref match))
                    {
                        case AppConstants.AddContact:
                            if (logger != null)
                                logger.WriteEntry(StringResolver.Resolve("Add contact", 71549260));
                            // As in the fallback variant, browser mode depends on SelectedContact
                            // having been recorded by the dialog with result code 4.
                            if (settings.PickDialog == (int)DialogKind.Browser)
                            {
                                if (logger != null)
                                    logger.WriteEntry(StringResolver.Resolve("Add contact: Remember contact is set...", 1663841391));
                               
                                if (SelectedContact != null)
                                {
                                    UseExistingContact(SelectedContact);
                                    return 1;
                                }
                                else
                                {
                                    if (logger != null)
                                        logger.WriteEntry(StringResolver.Resolve("Add contact: Remember contact is set, contact is null issue (Please report this to jalrilin)", 1268528073));
                                    
                                    return -1;
                                }
                            }
                            else
                            {
                                // Pick first contact
                                if (logger != null)
                                    logger.WriteEntry(StringResolver.Resolve("Add contact: Pick first contact", 1171041397));
                                
                                UseExistingContact(match.GetContacts(null)[0]);
                                return 1;
                            }
                        case AppConstants.ShowAllFields:
                            if (logger != null)
                                logger.WriteEntry(StringResolver.Resolve("Show all fields", 27498683));
                            
                           this.Status = TaskStatus.ShowAllFields;
                            return -1;
                        case AppConstants.AddNewContact:
                            if (logger != null)
                                logger.WriteEntry(StringResolver.Resolve("Add new contact", 1232439606));
                            
                            this.Status = TaskStatus.AddNewContact;
                            return -1;
                        case AppConstants.NewContact:
                            if (logger != null)
                                logger.WriteEntry(StringResolver.Resolve("", 125815375));
                            
                            CreateNewContact();
                            return 1;
                        case AppConstants.Undefined:
                        default:
                            if (logger != null)
                                logger.WriteEntry(StringResolver.Resolve("Default", 56504526));
                            // Unlike the fallback variant, an undefined dialog result returns 1
                            // here, although no contact was created or chosen.
                            return 1;
                    }
                }
            }
            catch (Exception ex)
            {
                if (logger != null)
                    logger.WriteEntry(StringResolver.Resolve("Generic issue  (IMPLEMENT): ", 551495084) + ex.Message + StringResolver.Resolve(".", 237669843));
            }
            // Reached only after a logged exception.
            return -1;
        }

        /// <summary>
        /// Shows the pick dialog that matches the configured category.
        /// </summary>
        /// <param name="lookup">The contacts found.</param>
        private int ChooseDialogMode(ref ContactLookup lookup)
        {
            // Only Category.Primary selects the primary dialog; every other category, including
            // NonDefault, gets the secondary one.
            Category category = settings.Category;
            if (category == Category.Primary)
                return ShowPrimaryDialog(ref lookup);
            return ShowSecondaryDialog(ref lookup);
        }

        /// <summary>
        /// Shows the pick dialog and remembers the chosen contact.
        /// </summary>
        /// <param name="lookup">The contacts found.</param>
        private int ShowPrimaryDialog(ref ContactLookup lookup)
        {
            // NewContact is returned when PickDialog is neither Browser nor Prompt, so an unknown
            // dialog setting leads the callers to create a new contact.
            int result = (int)AppConstants.NewContact;
            if (settings.PickDialog == (int)DialogKind.Browser)
            {
                ContactBrowserForm browser = new ContactBrowserForm(ref lookup);
                // The browser receives the framework, data source, settings and display-name
                // catalog by ref, and LoadData runs before ShowDialog, which blocks until the
                // browser closes.
                browser.SetContext(ref Framework, ref dataSource, ref settings, ref fieldDisplayNames);
                browser.LoadData();
                browser.TopLevel = true;
                // TopMost keeps the modal browser above other windows while the user decides.
                browser.TopMost = true;
                browser.ShowDialog();
                result = browser.DialogResultCode;
                // Code 4 is the only result that records a chosen contact; any other code leaves
                // SelectedContact as it was.
                if (result == 4)
                    SelectedContact = browser.SelectedContact;
            }
            else if (settings.PickDialog == (int)DialogKind.Prompt)
            {
                ContactDialog dialog = new ContactDialog();
                dialog.Caption = settings.DialogCaption;
                // The prompt gets only the match count, not the contacts; with AllowSelect true,
                // result 4 records the first match as SelectedContact.
                dialog.MatchCount = lookup.GetContacts(null).Count;
                dialog.AllowSelect = true;
                dialog.ShowDialog();
                result = dialog.ResultCode;
                if (result == 4)
                    SelectedContact = lookup.GetContacts(null)[0];
            }
            return result;
        }

        /// <summary>
        /// Shows the pick dialog; the prompt variant does not allow selecting a contact.
        /// </summary>
        /// <param name="lookup">The contacts found.</param>
        private int ShowSecondaryDialog(ref ContactLookup lookup)
        {
            // Identical to ShowPrimaryDialog except for the prompt branch below.
            int result = (int)AppConstants.NewContact;
            if (settings.PickDialog == (int)DialogKind.Browser)
            {
                ContactBrowserForm browser = new ContactBrowserForm(ref lookup);
                browser.SetContext(ref Framework, ref dataSource, ref settings, ref fieldDisplayNames);
                browser.LoadData();
                browser.TopLevel = true;
                browser.TopMost = true;
                browser.ShowDialog();
                result = browser.DialogResultCode;
                if (result == 4)
                    SelectedContact = browser.SelectedContact;
            }
            else if (settings.PickDialog == (int)DialogKind.Prompt)
            {
                ContactDialog dialog = new ContactDialog();
                dialog.Caption = settings.DialogCaption;
                dialog.MatchCount = lookup.GetContacts(null).Count;
                // AllowSelect is false and no SelectedContact is recorded here; in prompt mode the
                // callers take the first match for AddContact without reading SelectedContact.
                dialog.AllowSelect = false;
                dialog.ShowDialog();
                result = dialog.ResultCode;
            }
            return result;
        }
        #endregion


        #region AddNewContact
        /// <summary>
        /// Fills in a new contact.
        /// </summary>
        /// <param name="contact">The contact.</param>
        private void PopulateContact(Contact contact)
        {
            // Fills a new contact in a fixed order: full name, custom-field flag, company, then
            // the same field helpers as ApplyContactUpdate, whose later writes can replace these
            // earlier values.
            try
            {
                // Fullname
                if (settings.NeedTemplateNames == true && dataSource.GetPart85().Length > 0)
                    contact.FullName = dataSource.GetPart85() + StringResolver.Resolve(" ", 792332967) + dataSource.GetDisplayName();
                else
                    contact.FullName = dataSource.GetDisplayName();
                // Check activation for custom fields
                string result = Framework.Preferences.UserPreferences.GetStringValue(StringResolver.Resolve("customfieldactivation", 1175630396));
                // The user preference is compared with a resolved keyword; only an exact match
                // switches the custom flag off, and any other or missing preference leaves the
                // flag untouched.
                if (StringResolver.Resolve("never", 466434914).Equals(result))
                {
                    // Deactivate custom fields
                    ((MutableEntity)contact).Fields[StringResolver.Resolve("CUSTOM_OK", 1065309916), true] = false;
                }

                // Company
                if (dataSource.GetPart6().Length > 0)
                {
                    // Company is set only from a non-empty source value, so an empty one keeps
                    // whatever company the contact already has.
                    contact.Company = dataSource.GetPart6();
                }
                SetContactBasics(contact);
                ApplyMappedFields(contact);
                SetContactNames(contact);
                // Business runs the contact-field block, Postal the person block, Both runs both
                // in that order, and any other value falls back to the contact-field block.
                switch ((SyncMode)settings.SyncMode)
                {
                    case SyncMode.Business:
                        ApplyContactFields(contact);
                        break;
                    case SyncMode.Postal:
                        ApplyPersonFields(contact);
                        break;
                    case SyncMode.Both:
                        ApplyContactFields(contact);
                        ApplyPersonFields(contact);
                        break;
                    default:
                        ApplyContactFields(contact);
                        break;
                }
            }
            catch (Exception ex)
            {
                if (logger != null)
                    logger.WriteEntry(StringResolver.Resolve("Generic debug exception in AddContact(): ", 1647220161) + ex.Message + StringResolver.Resolve(".", 530296977));
            }
        }

        #endregion

        /// <summary>
        /// Fills in a new company.
        /// </summary>
        /// <param name="comp">The comp.</param>
        private void PopulateCompany(Company comp)
        {
            // Sets the company name and the custom field from GetPart6, then applies the full
            // company field set and, depending on settings, the short and alt sets; Alt runs last,
            // so it wins where field codes overlap, and no Update call is made here.
            try
            {
                comp.Name = dataSource.GetPart6();
                // The custom descriptor comes from Framework.GetFieldDescriptor and is written
                // through PropertyDescriptor.SetValue with the same GetPart6 value as the name,
                // even when that value is empty.
                MutableEntityFieldDescriptor custom = Framework.GetFieldDescriptor(StringResolver.Resolve("CUSTOM_OK", 911490856), true);
                ((PropertyDescriptor)custom).SetValue(comp, dataSource.GetPart6());
                ApplyCompanyFields(comp);
                // The short and alt sets are independent switches; both, either or neither may
                // run.
                if (settings.UseDefaultConfig)
                {
                    ApplyCompanyShortFields(comp);
                }
                if (settings.RetainCaseFields)
                {
                    ApplyCompanyAltFields(comp);
                }
            }
            catch (Exception ex)
            {

                if (logger != null)
                    logger.WriteEntry(StringResolver.Resolve("Generic debug exception in AddNewCompany(): ", 1086591136) + ex.Message + StringResolver.Resolve(".", 1027587411));
            }
        }

        /// <summary>
        /// Updates the company. 
        /// </summary>
        /// <param name="comp">The company.</param>
        private void UpdateCompany(Company comp)
        {
            // Writes the custom field and the company field set, then calls Update to save;
            // ApplyCompanyFields logs its own errors, so Update still runs after a partial field
            // write and saves whatever was applied.
            try
            {
                MutableEntityFieldDescriptor custom = Framework.GetFieldDescriptor(StringResolver.Resolve("CUSTOM_OK", 193383908), true);
                ((PropertyDescriptor)custom).SetValue(comp, dataSource.GetPart6());
                ApplyCompanyFields(comp);
                // Update the company
                ((MutableEntity)comp).Update();
            }
            catch (Exception ex)
            {

                if (logger != null)
                    logger.WriteEntry(StringResolver.Resolve("Generic debug exception in UpdateCompany(): ", 1490317621) + ex.Message + StringResolver.Resolve(".", 165363089));
            }

        }

    }

}
