// Stand-in for the CRM host's SDK (not the real host): an in-memory database loaded from a small XML
// file, with only the members that the three parts call.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Act.Framework.Activities;
using Act.Framework.Companies;
using Act.Framework.ContactGroups;
using Act.Framework.Contacts;
using Act.Framework.Database;
using Act.Framework.Histories;
using Act.Framework.Lookups;
using Act.Framework.MutableEntities;
using Act.Framework.Notes;
using Act.Framework.Phones;
using Act.Framework.SupplementalFiles;

namespace Act.Framework
{
    public class ActDatabase
    {
        public string DatabasePath;
        public CultureInfo Culture = CultureInfo.InvariantCulture;
    }

    public class UserPreferences
    {
        internal Dictionary<string, string> Values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public string GetStringValue(string name)
        {
            string value;
            return Values.TryGetValue(name, out value) ? value : string.Empty;
        }
    }

    public class PreferenceManager
    {
        public UserPreferences UserPreferences = new UserPreferences();
    }

    /// <summary>The logged-on database: LogOn loads the XML file; every change stays in memory.</summary>
    public class ActFramework
    {
        public ActDatabase ActDatabase;
        public string CurrentDatabase = "";
        internal string UserName = "";
        public ContactManager Contacts;
        public CompanyManager Companies;
        public LookupManager Lookups;
        public NoteManager Notes;
        public HistoryManager Histories;
        public SupplementalFileManager SupplementalFileManager;
        public ActivityManager Activities;
        public PhoneManager PhoneManager;
        public GroupManager Groups;
        public PreferenceManager Preferences;

        internal List<MutableEntityFieldDescriptor> Fields = new List<MutableEntityFieldDescriptor>();
        internal List<Contact> AllContacts = new List<Contact>();
        internal List<Company> AllCompanies = new List<Company>();

        public bool IsLoggedOn { get { return ActDatabase != null; } }

        /// <summary>
        /// This stub stores the user name and never checks the password, unlike the host, whose
        /// LogOn fails for a wrong user name or password.
        /// </summary>
        public void LogOn(string padFile, string user, string password)
        {
            XElement root = XDocument.Load(padFile).Root;
            Fields.Clear();
            AllContacts.Clear();
            AllCompanies.Clear();
            Contacts = new ContactManager(this);
            Companies = new CompanyManager(this);
            Lookups = new LookupManager(this);
            Notes = new NoteManager();
            Histories = new HistoryManager();
            SupplementalFileManager = new SupplementalFileManager();
            Activities = new ActivityManager();
            PhoneManager = new PhoneManager(this);
            Groups = new GroupManager();
            Preferences = new PreferenceManager();
            foreach (XElement f in root.Elements("field"))
            {
                string name = (string)f.Attribute("name"), display = (string)f.Attribute("display") ?? name;
                string table = (string)f.Attribute("table") ?? "", column = (string)f.Attribute("column") ?? "";
                FieldDataType type = (FieldDataType)Enum.Parse(typeof(FieldDataType), (string)f.Attribute("type") ?? "Character");
                Fields.Add((string)f.Attribute("entity") == "company" ? new MutableEntityFieldDescriptor(name, display, "company", table, column, type)
                    : new ContactFieldDescriptor(name, display, table, column, type));
            }
            foreach (XElement e in root.Elements("company"))
            {
                AllCompanies.Add(Load(new Company(this, (Guid)e.Attribute("id")), e));
            }
            foreach (XElement e in root.Elements("contact"))
            {
                Contact contact = Load(new Contact(this, (Guid)e.Attribute("id")), e);
                contact.LinkedCompanyId = (Guid?)e.Attribute("company");
                AllContacts.Add(contact);
            }
            foreach (XElement e in root.Elements("group"))
                Groups.List.Add(new Group((string)e.Attribute("name")));
            foreach (XElement e in root.Elements("activityType"))
                Activities.Types.Add(new ActivityType((int)e.Attribute("id"), (string)e.Attribute("name"), (bool?)e.Attribute("active") ?? true));
            foreach (XElement e in root.Elements("priority"))
                Activities.Priorities.Add(new ActivityPriority((int)e.Attribute("id"), (string)e.Attribute("name"), (bool?)e.Attribute("active") ?? true));
            foreach (XElement e in root.Elements("activity"))
            {
                int typeId = (int)e.Attribute("type");
                Activities.CreateActivity(Activities.Types.First(t => t.ActivityTypeId == typeId),
                    AllContacts.FirstOrDefault(c => c.ID == (Guid?)e.Attribute("contact")), (string)e.Attribute("regarding")).ActivityId = (Guid)e.Attribute("id");
            }
            foreach (XElement e in root.Elements("historyType"))
                Histories.Types.Add(new HistoryType((string)e.Attribute("name")));
            foreach (XElement e in root.Elements("country"))
                PhoneManager.Countries.Add(new Country { Name = (string)e.Attribute("name"), Code = (int)e.Attribute("code"), MaskText = (string)e.Attribute("mask") });
            foreach (XElement e in root.Elements("preference"))
                Preferences.UserPreferences.Values[(string)e.Attribute("name")] = (string)e.Attribute("value");
            ActDatabase = new ActDatabase { DatabasePath = Path.GetFullPath(padFile), Culture = new CultureInfo((string)root.Attribute("culture") ?? "en-US") };
            CurrentDatabase = Path.GetFileName(padFile);
            UserName = user;
        }

        private T Load<T>(T entity, XElement e) where T : MutableEntity
        {
            foreach (XElement v in e.Elements("value"))
                entity.Values[(string)v.Attribute("field")] = v.Value;
            return entity;
        }

        public void LogOff()
        {
            ActDatabase = null;
            CurrentDatabase = "";
        }

        public MutableEntityFieldDescriptor GetFieldDescriptor(string name, bool byDisplayName)
        {
            return FindField(null, name);
        }

        internal MutableEntityFieldDescriptor FindField(string entity, string name)
        {
            return Fields.FirstOrDefault(f => (entity == null || f.Entity == entity) && name != null && name.Length > 0
                && (Same(f.Name, name) || Same(f.DisplayName, name) || Same(f.TableName + "." + f.ColumnName, name)));
        }

        internal static bool Same(string a, string b)
        {
            return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
        }
    }
}
