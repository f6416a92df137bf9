// Stand-in for the CRM host's SDK (not the real host): contacts, companies, their field descriptors
// and lists, kept in memory.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Act.Framework;
using Act.Framework.Companies;
using Act.Framework.Contacts;
using Act.Framework.Database;
using Act.Framework.MutableEntities;
using Act.Shared.Collections;

namespace Act.Shared.Collections
{
    public class SortCriteria
    {
        public PropertyDescriptor Property;
        public ListSortDirection Direction;

        public SortCriteria(PropertyDescriptor property, ListSortDirection direction)
        {
            Property = property;
            Direction = direction;
        }
    }

    public class DataListChangeEventArgs : EventArgs
    {
        public object Item;

        public DataListChangeEventArgs(object item)
        {
            Item = item;
        }
    }

    public delegate void DataListChangeEventHandler(object sender, DataListChangeEventArgs e);
}

namespace Act.Framework.MutableEntities
{
    /// <summary>A record: its field values by field name.</summary>
    public abstract class MutableEntity
    {
        internal readonly ActFramework Framework;
        internal Dictionary<string, object> Values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        public Guid ID;

        protected MutableEntity(ActFramework framework, Guid id)
        {
            Framework = framework;
            ID = id;
        }

        internal object this[string name]
        {
            get
            {
                object value;
                return Values.TryGetValue(name, out value) ? value : null;
            }
            set { Values[name] = value; }
        }

        public object this[string name, bool byDisplayName]
        {
            get { return this[name]; }
            set { this[name] = value; }
        }

        public MutableEntity Fields { get { return this; } }

        internal abstract string SortName { get; }

        public abstract void Update();
    }

    public class MutableEntityFieldDescriptor : PropertyDescriptor
    {
        private readonly string displayName;
        internal readonly string Entity;
        public string TableName;
        public string ColumnName;
        public FieldDataType ACTFieldType;

        public MutableEntityFieldDescriptor(string name, string display, string entity, string table, string column, FieldDataType type)
            : base(name, null)
        {
            displayName = display;
            Entity = entity;
            TableName = table;
            ColumnName = column;
            ACTFieldType = type;
        }

        public override string DisplayName { get { return displayName; } }
        public override Type ComponentType { get { return typeof(MutableEntity); } }
        public override bool IsReadOnly { get { return false; } }
        public override Type PropertyType { get { return typeof(object); } }
        public override bool CanResetValue(object component) { return true; }
        public override void ResetValue(object component) { ((MutableEntity)component).Values.Remove(Name); }
        public override bool ShouldSerializeValue(object component) { return false; }
        public override object GetValue(object component) { return ((MutableEntity)component)[Name]; }
        public override void SetValue(object component, object value) { ((MutableEntity)component)[Name] = value; }
    }
}

namespace Act.Framework.Contacts
{
    public class Contact : MutableEntity
    {
        internal Guid? LinkedCompanyId;

        internal Contact(ActFramework framework, Guid id) : base(framework, id)
        {
        }

        public string FullName
        {
            get { return Convert.ToString(this["FullName"]); }
            set { this["FullName"] = value; }
        }

        public string Company
        {
            get { return Convert.ToString(this["Company"]); }
            set { this["Company"] = value; }
        }

        internal override string SortName { get { return FullName; } }

        /// <summary>
        /// This stub's Update only stamps EditDate and adds the contact to the in-memory list,
        /// unlike the host, where Update saves the record to the database.
        /// </summary>
        public override void Update()
        {
            this["EditDate"] = DateTime.Now;
            if (!Framework.AllContacts.Contains(this))
                Framework.AllContacts.Add(this);
        }

        public override string ToString()
        {
            return FullName;
        }
    }

    public class ContactFieldDescriptor : MutableEntityFieldDescriptor
    {
        public ContactFieldDescriptor(string name, string display, string table, string column, FieldDataType type)
            : base(name, display, "contact", table, column, type)
        {
        }
    }

    /// <summary>A list of records; removing one raises RemoveComplete, as the host's current list does.</summary>
    public class EntityList<T> : IEnumerable<T> where T : MutableEntity
    {
        protected List<T> items;

        public EntityList(IEnumerable<T> contents)
        {
            items = new List<T>(contents);
        }

        public event DataListChangeEventHandler RemoveComplete;

        public int Count { get { return items.Count; } }

        public T this[int index] { get { return items[index]; } }

        public IEnumerator<T> GetEnumerator() { return items.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return items.GetEnumerator(); }

        public void Sort(SortCriteria[] criteria)
        {
            SortCriteria first = criteria != null && criteria.Length > 0 ? criteria[0] : null;
            Func<T, string> key = e => first == null || first.Property == null ? e.SortName : Convert.ToString(first.Property.GetValue(e));
            items = (first != null && first.Direction == ListSortDirection.Descending
                ? items.OrderByDescending(key, StringComparer.CurrentCultureIgnoreCase)
                : items.OrderBy(key, StringComparer.CurrentCultureIgnoreCase)).ToList();
        }

        internal void Remove(T item)
        {
            if (items.Remove(item) && RemoveComplete != null)
                RemoveComplete(this, new DataListChangeEventArgs(item));
        }

        internal void Replace(IEnumerable<T> contents)
        {
            items = new List<T>(contents);
        }
    }

    public class ContactList : EntityList<Contact>
    {
        public ContactList(IEnumerable<Contact> contents) : base(contents)
        {
        }
    }

    public class ContactManager
    {
        private readonly ActFramework framework;

        internal ContactManager(ActFramework framework)
        {
            this.framework = framework;
        }

        public Contact CreateContact()
        {
            return new Contact(framework, Guid.NewGuid());
        }

        public ContactList GetContacts(SortCriteria[] sort)
        {
            ContactList list = new ContactList(framework.AllContacts);
            list.Sort(sort);
            return list;
        }

        public ContactList GetContactsByID(SortCriteria[] sort, Guid[] ids)
        {
            return new ContactList(framework.AllContacts.Where(c => ids.Contains(c.ID)));
        }

        public ContactList GetContactAsContactList(Contact contact)
        {
            return new ContactList(new Contact[] { contact });
        }

        public Contact GetMyRecord()
        {
            return framework.AllContacts.FirstOrDefault(c => ActFramework.Same(c.FullName, framework.UserName));
        }

        public MutableEntityFieldDescriptor GetContactFieldDescriptor(string name, bool byDisplayName)
        {
            return framework.FindField("contact", name);
        }

        public MutableEntityFieldDescriptor GetFieldDescriptor(string name, bool byDisplayName)
        {
            return framework.FindField("contact", name);
        }

        public ContactFieldDescriptor[] GetContactFieldDescriptors()
        {
            return framework.Fields.OfType<ContactFieldDescriptor>().ToArray();
        }

        public Company GetLinkedCompany(Contact contact)
        {
            return framework.AllCompanies.FirstOrDefault(c => c.ID == contact.LinkedCompanyId);
        }

        public void SetCompanyLink(Contact contact, Company company)
        {
            contact.LinkedCompanyId = company.ID;
        }

        public void DeleteCompanyLink(Contact contact)
        {
            contact.LinkedCompanyId = null;
        }
    }
}

namespace Act.Framework.Companies
{
    public class Company : MutableEntity
    {
        internal Company(ActFramework framework, Guid id) : base(framework, id)
        {
        }

        public string Name
        {
            get { return Convert.ToString(this["Name"]); }
            set { this["Name"] = value; }
        }

        internal override string SortName { get { return Name; } }

        public override void Update()
        {
            if (!Framework.AllCompanies.Contains(this))
                Framework.AllCompanies.Add(this);
        }
    }

    public class CompanyList : EntityList<Company>
    {
        public CompanyList(IEnumerable<Company> contents) : base(contents)
        {
        }
    }

    public class CompanyManager
    {
        private readonly ActFramework framework;

        internal CompanyManager(ActFramework framework)
        {
            this.framework = framework;
        }

        public Company CreateCompany()
        {
            return new Company(framework, Guid.NewGuid());
        }

        public MutableEntityFieldDescriptor GetCompanyFieldDescriptor(string name, bool byDisplayName)
        {
            return framework.FindField("company", name);
        }
    }
}
