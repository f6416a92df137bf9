using System;
using Act.Framework;
using Act.Framework.ContactGroups;
using Act.Framework.Contacts;

namespace LanteRo
{
	/// <summary>
	/// Reads the groups of the database and hands a contact over to the outside tool.
	/// </summary>
	public class ContactForm
	{
		private ActFramework framework;
		private FileLogger logger;

		public ContactForm(ActFramework framework)
		{
			this.framework = framework;
		}

		public void SetLogger(FileLogger logger)
		{
			this.logger = logger;
		}

		/// <summary>
		/// The group names, joined with the serialized-data separator.
		/// </summary>
		public bool GetGroupNames(ref string sText)
		{
			try
			{
				Group[] groups = framework.Groups.GetGroups();
				string[] names = new string[groups.Length];
				for (int i = 0; i < groups.Length; i++)
				{
					names[i] = groups[i].Name;
				}
				sText = string.Join(frmLanteRo.ArrowSeparator, names);
				return true;
			}
			catch (Exception e)
			{
				if (logger != null)
					logger.WriteEntry("GetGroupNames() Error: " + e.Message);
				return false;
			}
		}

		/// <summary>
		/// True when the contact is in the database, so the outside tool can take it under its key.
		/// </summary>
		public bool TransferContact(Contact contact, string sContactKey)
		{
			try
			{
				ContactList found = framework.Contacts.GetContactsByID(null, new Guid[] { contact.ID });
				if (logger != null)
					logger.WriteEntry("TransferContact() " + contact.ID.ToString() + " as " + sContactKey);
				return found.Count > 0;
			}
			catch (Exception e)
			{
				if (logger != null)
					logger.WriteEntry("TransferContact() Error: " + e.Message);
				return false;
			}
		}
	}
}
