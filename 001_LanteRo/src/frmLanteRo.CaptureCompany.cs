/*
 * Captures a contact and its company into the Act! database through Act.Framework. DispatchByMode
 * reads settings.CaptureMode and hands off to one capture routine. Each routine either builds a
 * new contact with CreateNewContact or adopts a lookup match with UseExistingContact, and both of
 * those set the shared currentContact. The company methods run after that: they read
 * currentContact and write currentCompany. LinkCompanyToContact and EnsureCompany decide or create
 * the company, and SaveCompanyLink writes the link. The logger field may be null, so every log
 * call checks it first, and most methods turn exceptions into a logged status code instead of
 * throwing.
 */
using System;
using System.Windows.Forms;
using System.CodeDom.Compiler;
using System.ComponentModel;
using Act.Framework;
using Act.Shared;
using Act.Shared.Collections;
using Act.Framework.Contacts;
using Act.Framework.Companies;
using Act.Framework.ContactGroups;
using Act.Framework.MutableEntities;
using Act.Framework.Lookups;
using Microsoft.Win32;

namespace LanteRo
{
    public partial class frmLanteRo : System.Windows.Forms.Form , LanteRo.IdalroVelAct2005 
    {
        #region big public methods

        /// <summary>
        /// Looks up companies by the value from dataSource.GetPart6() and returns the first match.
        /// It returns null in three cases: the lookup itself is null, the lookup is empty, or any
        /// exception occurs, which is logged. Callers therefore never see an exception from this
        /// method and must treat null as "not found".
        /// </summary>
        private Company FindExistingCompany()
        {
			Company myTestCompany = null;

            try
            {
				//try to find the lookup
				CompanyLookup myLookup = lookupService.LookupCompany(dataSource.GetPart6());
				if(myLookup == null)
				{
					if(logger != null)
					{
						logger.WriteEntry(string.Intern(StringResolver.Decode("", 47)));
					}
					return myTestCompany;
				}

				// GetCompanies() is read twice. Index 0 decides the result, so with three matches
				// the first one in lookup order wins.
				if(myLookup.GetCompanies().Count > 0)
				{
					if(logger != null)
					{
						logger.WriteEntry(string.Intern(StringResolver.Decode("", 41)));
					}
					myTestCompany = myLookup.GetCompanies()[0];

					return myTestCompany;
				}

                // Reached when a lookup object came back but held zero companies.
                return myTestCompany;
            }
            catch (Exception x)
            {
                if (logger != null)
                {
                    logger.WriteEntry(string.Intern(StringResolver.Decode("", 43)) + x.Message + string.Intern(StringResolver.Decode("", 44)));
                }
                return myTestCompany;
            }
        }

        /// <summary>
        /// Decides which company belongs to currentContact, so currentContact must be set first. It
        /// returns 1 whenever it finishes, whether it picked a company or only wrote the company
        /// text onto the contact. It returns 0 only after a logged exception. The link itself is
        /// not written here; SaveCompanyLink does that later from currentCompany.
        /// </summary>
        private int LinkCompanyToContact()
        {
            try
            {
                if (logger != null)
                {
                    logger.WriteEntry(string.Intern(StringResolver.Decode("", 45)));
                }

                // get the associated company, if there is one.
                Company linkedCompany = Framework.Contacts.GetLinkedCompany(currentContact);

                // if there is no associated company, set the contact's company name
                if (linkedCompany == null)
                {
                    if (logger != null)
                    {
                        logger.WriteEntry(string.Intern(StringResolver.Decode("", 46)));
                    }

                    // With no linked company, the contact's company text gets the same value used
                    // for the company lookup and is saved. Control then falls through to the name
                    // search below, so the contact can still end up with a currentCompany.
                    currentContact.Company = dataSource.GetPart6();
                    currentContact.Update();
                }
                else
                {
					// A result of 0 keeps the existing link and stops. That result also comes back
					// when the contact's checkColumns[1] field is empty. Any other choice falls
					// through to the search by name.
					if( GetCompanyMatchResult() == 0)
                    {
						if (logger != null)
						{
							logger.WriteEntry(string.Intern(StringResolver.Decode("", 49)));
						}
						currentCompany = linkedCompany;
						// The keep-link path is the only place in these methods that clears
						// settings.NeedTaskTemplateDATValues.
						settings.NeedTaskTemplateDATValues = false;
						return 1;
					}
					else
					{
						if (logger != null)
						{
							logger.WriteEntry(string.Intern(StringResolver.Decode("", 48)));
						}
					}
                }

				//now try to get a company anyhow!
				linkedCompany = null;
				// Second attempt: search by name no matter what the linked company was.
				linkedCompany = FindExistingCompany();
				if (linkedCompany == null)
				{
					// When no company matches by name, any link still on the contact is deleted.
					// The contact is left unlinked, carrying only the company text.
					linkedCompany = Framework.Contacts.GetLinkedCompany(currentContact);
					if (linkedCompany != null)
					{
						if (logger != null)
						{
							logger.WriteEntry(string.Intern(StringResolver.Decode("", 50)));
						}
						//ok remove the link
						Framework.Contacts.DeleteCompanyLink(currentContact);
					}
					currentContact.Company = dataSource.GetPart6();
					currentContact.Update();
					return 1;
				}
				else
				{
					// A company found by name becomes currentCompany even when the user rejected
					// the existing link, but nothing is linked until SaveCompanyLink runs.
					currentCompany = linkedCompany;
					return 1;
				}
			}
            catch (Exception x)
            {
                if (logger != null)
                {
                    logger.WriteEntry(string.Intern(StringResolver.Decode("", 51)) + x.Message + string.Intern(StringResolver.Decode("", 52)));
                }
                return 0;
            }
        }

		/// <summary>
		/// Returns the user's choice on whether the contact's account and the looked-up company
		/// name match, where 0 means keep the current link. An empty field returns 0 without
		/// asking. Under Always or IncompleteData with RememberCompanyMatch set, the stored
		/// CompanyMatchChoice is reused without a dialog. Otherwise the dialog asks, and it
		/// overwrites both settings.
		/// </summary>
		private int GetCompanyMatchResult()
		{
			// Try to find this address
			string tempCompanyAccount = GetContactFieldText(currentContact, checkColumns[1]);

			if (tempCompanyAccount.Length == 0)
			{
				// no account to match
				return 0;
			}
            
			if (settings.Category == Category.Always || settings.Category == Category.IncompleteData)
			{
				if (settings.RememberCompanyMatch)
				{
					return settings.CompanyMatchChoice;
				}
			}

			return ShowCompanyMatchDialog(tempCompanyAccount, dataSource.GetPart6());
		}


		/// <summary>
		/// Writes the contact-to-company link only when NeedMatterTemplateNames is true and both
		/// currentContact and currentCompany are non-null. It returns 1 even when it skips the
		/// write, and 0 only after a logged exception.
		/// </summary>
		private int SaveCompanyLink()
		{
			try
			{
				// link the contact to the company
				if (settings.NeedMatterTemplateNames && currentContact != null && currentCompany != null)
				{
					Framework.Contacts.SetCompanyLink(currentContact, currentCompany);
				}

				return 1;
			}
			catch (Exception x)
			{

				if (logger != null)
				{
					logger.WriteEntry(string.Intern(StringResolver.Decode("", 57)) + x.Message + string.Intern(StringResolver.Decode("", 58)));
				}
				return 0; 
			}
		}

		/// <summary>
		/// Creates, populates and saves a company only when FindExistingCompany finds none, then
		/// makes it currentCompany. When a match exists, currentCompany is left untouched.
		/// Exceptions are logged and swallowed.
		/// </summary>
		private void EnsureCompany()
		{
			try
			{

				Company tempCompany = null;
				//check for pre-existing company
				tempCompany = FindExistingCompany();
				if(tempCompany == null)
				{
					tempCompany = Framework.Companies.CreateCompany();

					// add this guy and update
					PopulateCompany(tempCompany);

					// Update runs before the assignment, so if saving throws, currentCompany keeps
					// its previous value.
					tempCompany.Update();
					currentCompany = tempCompany;
				}

			}
			catch(Exception x)
			{
				if (logger != null)
				{
					logger.WriteEntry(string.Intern(StringResolver.Decode("", 59)) + x.Message + string.Intern(StringResolver.Decode("", 60)));
				}
			}

		}

		// lets the user decide how the contact's account and the company name match
		private int ShowCompanyMatchDialog(string contactAccount, string companyName)
		{
			// Builds the dialog's two lines: the first shows the company name and the second the
			// contact's account, each after a fixed prefix.
			string companyLine = string.Intern(StringResolver.Decode("", 1720884746)) + companyName;
			string accountLine = string.Intern(StringResolver.Decode("", 1122863325)) + contactAccount;
			string[] messages = new string[2];
			messages[0] = companyLine;
			messages[1] = accountLine;

			CompanyMatchDialog matchDialog = new CompanyMatchDialog();
			matchDialog.HeaderText = settings.DialogCaption;
			// The options panel is shown only for these three categories; any other category keeps
			// the dialog's own default visibility.
			if (settings.Category == Category.Always || settings.Category == Category.IncompleteData || settings.Category == Category.OnRequest)
			{
				matchDialog.OptionsPanel.Visible = true;
			}
			matchDialog.SetMessages(messages);
			matchDialog.SetCompanyNames(contactAccount, companyName);
			// Preselects the previous answer, so a repeated prompt starts where the user left off.
			matchDialog.SetSelection(settings.CompanyMatchChoice);
			matchDialog.ShowDialog();

			// ShowDialog is modal, so these reads happen after the user closes it. Both values are
			// stored however the dialog was closed, and the returned choice is the new
			// CompanyMatchChoice, which GetCompanyMatchResult passes on.
			settings.RememberCompanyMatch = matchDialog.GetRememberChoice();
			settings.CompanyMatchChoice = matchDialog.GetSelectedIndex();
			matchDialog.Dispose();
			return settings.CompanyMatchChoice;
		}

		#endregion big public methods

        /// <summary>
        /// Maps settings.CaptureMode to a routine: 2 creates, 4 picks a single match or runs the
        /// picker depending on Category, 8 takes the first match, 16 runs the picker and 32 reports
        /// an ambiguous lookup. The routine's result is returned unchanged. Any other mode,
        /// including 0, logs and returns -1.
        /// </summary>
        private int DispatchByMode()
        {
            long captureMode = settings.CaptureMode;
            if (logger != null)
            {
                logger.WriteEntry(string.Intern(StringResolver.Decode("", 68)) + captureMode.ToString() + string.Intern(StringResolver.Decode("", 69)));
            }

            switch (captureMode)
            {
                case 2:
                    return TryCreateContact();
                case 4:
                    if (settings.Category == Category.Always || settings.Category == Category.IncompleteData)
                    {
                        return SelectSingleContact();
                    }
                    else
                    {
                        return RunContactPickerWithFallback();
                    }
                case 8:
                    return SelectFirstContact();

                case 16:
                    return RunContactPicker();

				case 32:
					return ReportAmbiguousLookup();
            }

            if (logger != null)
            {
                logger.WriteEntry(string.Intern(StringResolver.Decode("", 75)));
            }


            if (logger != null)
            {
                logger.WriteEntry(string.Intern(StringResolver.Decode("", 77)));
            }
				
			return -1;
        }

        #region Capture Routines
        // create a new contact
        private void CreateNewContact()
        {
            // currentContact is assigned before PopulateContact and Update. If either throws,
            // currentContact still refers to the new, unsaved contact, and the exception goes to
            // the caller.
            Contact myTemporaryContact = null;
            myTemporaryContact = Framework.Contacts.CreateContact();
            currentContact = myTemporaryContact;

            // set the contact information
            PopulateContact(myTemporaryContact);
			
            myTemporaryContact.Update();
        }

        /// <summary>
        /// Makes the given contact current, runs ProcessContact then ApplyContactUpdate on it, and
        /// saves once at the end. Exceptions propagate to the calling routine's catch.
        /// </summary>
        private void UseExistingContact(Contact tempContact)
        {

            currentContact = tempContact;

            ProcessContact(currentContact);

            ApplyContactUpdate(currentContact);

            // update the act record
            currentContact.Update();
        }

        /// <summary>
        /// Returns 1 when the new contact was saved and -1 after logging any exception.
        /// </summary>
        private int TryCreateContact()
        {
            try
            {
                CreateNewContact();
                return 1;
            }
            catch (Exception x)
            {
                if (logger != null)
                {
                    logger.WriteEntry(string.Intern(StringResolver.Decode("", 81)) + x.Message + string.Intern(StringResolver.Decode("", 82)));
                }
            }

            return -1;
        }

        /// <summary>
        /// With EnableSPDecisionLetter set, an empty lookup returns 1 without creating anything,
        /// and a non-empty one returns 1 only if ProcessContact on the whole lookup returns 1, else
        /// -1. Without it, zero matches create a contact and exactly one is adopted. Two or more
        /// return -3 and touch no contact. Any exception returns -1.
        /// </summary>
        private int SelectSingleContact()
        {
            try
            {
                ContactLookup contactLookup = null;

                contactLookup = lookupService.LookupContacts();
                if (settings.EnableSPDecisionLetter)
                {
                    if (contactLookup == null || contactLookup.GetContacts().Count == 0)
                    {
                        if (logger != null)
                        {
                            logger.WriteEntry(string.Intern(StringResolver.Decode("", 84)));
                        }
                        return 1;
                    }

                    if (ProcessContact(contactLookup) == 1)
                    {
                        if (logger != null)
                        {
                            logger.WriteEntry(string.Intern(StringResolver.Decode("", 85)));
                        }
                        return 1;
                    }

                    if (logger != null)
                        logger.WriteEntry(string.Intern(StringResolver.Decode("", 86)));
                    return -1;
                }
                else
                {
                    if (contactLookup == null || contactLookup.GetContacts().Count == 0)
                    {
                        if (logger != null)
                        {
                            logger.WriteEntry(string.Intern(StringResolver.Decode("", 87)));
                        }
                        CreateNewContact();
                        return 1;
                    }
                    else if (contactLookup.GetContacts().Count == 1)
                    {
                        if (logger != null)
                        {
                            logger.WriteEntry(string.Intern(StringResolver.Decode("", 88)));
                        }
                        UseExistingContact(contactLookup.GetContacts()[0]);
                        return 1;
                    }

                    if (logger != null)
                    {
                        // Logs the match count, for example 3, between two fixed texts before
                        // returning -3.
                        logger.WriteEntry(string.Intern(StringResolver.Decode("", 89)) + contactLookup.GetContacts().Count.ToString() + string.Intern(StringResolver.Decode("", 90)));
                    }
                    return -3;
                }
            }
            catch (Exception x)
            {
                if (logger != null)
                {
                    logger.WriteEntry(string.Intern(StringResolver.Decode("", 92)) + x.Message + string.Intern(StringResolver.Decode("", 93)));
                }
            }

            return -1;
        }

        /// <summary>
        /// Behaves like SelectSingleContact except when several contacts match. There the first
        /// contact in lookup order is adopted, so this routine never returns -3.
        /// </summary>
        private int SelectFirstContact()
        {
            try
            {
                ContactLookup contactLookup = null;

                contactLookup = lookupService.LookupContacts();
                if (settings.EnableSPDecisionLetter)
                {
                    if (contactLookup == null || contactLookup.GetContacts().Count == 0)
                    {
                        if (logger != null)
                        {
                            logger.WriteEntry(string.Intern(StringResolver.Decode("", 632045019)));
                        }
                        return 1;
                    }

                    if (ProcessContact(contactLookup) == 1)
                    {
                        if (logger != null)
                        {
                            logger.WriteEntry(string.Intern(StringResolver.Decode("", 2107164668)));
                        }
                        return 1;
                    }

                    if (logger != null)
                        logger.WriteEntry(string.Intern(StringResolver.Decode("", 673341701)));
                    return -1;
                }
                else
                {
                    if (contactLookup == null || contactLookup.GetContacts().Count == 0)
                    {
                        if (logger != null)
                        {
                            logger.WriteEntry(string.Intern(StringResolver.Decode("", 736037434)));
                        }
                        CreateNewContact();
                        return 1;
                    }
                    else if (contactLookup.GetContacts().Count >= 1)
                    {
                        // use the first contact found
                        if (logger != null)
                        {
                            logger.WriteEntry(string.Intern(StringResolver.Decode("", 549843349)));
                        }
                        UseExistingContact(contactLookup.GetContacts()[0]);
                        return 1;
                    }

                    if (logger != null)
                    {
                        logger.WriteEntry(string.Intern(StringResolver.Decode("", 1095364642)));
                    }
                    return -1;
                }
            }
            catch (Exception x)
            {
                if (logger != null)
                {
                    logger.WriteEntry(string.Intern(StringResolver.Decode("", 515225180)) + x.Message + string.Intern(StringResolver.Decode("", 1476318729)));
                }
            }

            return -1;
        }
        #endregion Capture Routines
    }
}
