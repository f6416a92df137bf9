// Stand-in for the CRM host's SDK (not the real host): notes, histories, attachments, activities,
// phone masks, groups and field types, kept in memory.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Act.Framework.Contacts;
using Act.Framework.MutableEntities;
using Act.Framework.SupplementalFiles;

namespace Act.Framework.Database
{
    public enum FieldDataType
    {
        Character, Memo, Picture, AnnualEvent, Date, DateTime, Time, YesNo, Currency, Decimal, Number, Phone,
        Dependency, CalculatedValue, Bit, Float, Money, Integer, CorrectedPhoneNumber,
        StandardInternationalSixDigitDate, StandardInternationalSixDigitDateAndTime,
        StandardInternationalEightDigitDate, StandardInternationalEightDigitDateAndTime, FourDigitDate, FourDigitDateAndTime
    }
}

namespace Act.Framework.ContactGroups
{
    public class Group
    {
        public string Name;

        public Group(string name)
        {
            Name = name;
        }
    }

    public class GroupManager
    {
        internal List<Group> List = new List<Group>();

        public Group[] GetGroups()
        {
            return List.ToArray();
        }
    }
}

namespace Act.Framework.Notes
{
    public enum SystemNoteType { General, Note }

    public class NoteType
    {
        public SystemNoteType Type;

        public NoteType(SystemNoteType type)
        {
            Type = type;
        }
    }

    public class Note
    {
        internal NoteManager Manager;
        public NoteType Type;
        public string Text;
        public DateTime Date;
        public Contact Contact;

        public void Update()
        {
            if (!Manager.Items.Contains(this))
                Manager.Items.Add(this);
        }
    }

    public class NoteManager
    {
        internal List<Note> Items = new List<Note>();

        public Note CreateNote(NoteType type, string text, DateTime date, bool isPrivate, Contact contact)
        {
            return new Note { Manager = this, Type = type, Text = text, Date = date, Contact = contact };
        }

        public Note[] GetNotes(Contact contact)
        {
            return Items.Where(n => n.Contact == contact).ToArray();
        }
    }
}

namespace Act.Framework.Histories
{
    public enum SystemHistoryType { None, Attachment }

    public class HistoryType
    {
        public string Name;

        public HistoryType(SystemHistoryType type)
        {
            Name = type.ToString();
        }

        internal HistoryType(string name)
        {
            Name = name;
        }
    }

    public class History
    {
        internal HistoryManager Manager;
        public Contact[] Contacts;
        public HistoryType Type;
        public DateTime Start;
        public DateTime End;
        public string Regarding;
        public string Details;
        public Attachment Attachment;

        public void Update()
        {
            if (!Manager.Items.Contains(this))
                Manager.Items.Add(this);
        }
    }

    public class HistoryManager
    {
        internal List<HistoryType> Types = new List<HistoryType>();
        internal List<History> Items = new List<History>();

        public HistoryType GetHistoryType(string name)
        {
            return Types.FirstOrDefault(t => ActFramework.Same(t.Name, name));
        }

        /// <summary>Kept once Update is called.</summary>
        public History CreateHistory(Contact contact, Guid activityId, HistoryType type, bool isPrivate, DateTime start, DateTime end, string regarding, string details)
        {
            return new History { Manager = this, Contacts = new Contact[] { contact }, Type = type, Start = start, End = end, Regarding = regarding, Details = details };
        }

        public History CreateHistory(ContactList contacts, Guid activityId, HistoryType type, bool isPrivate, DateTime start, DateTime end, string regarding, string details, Attachment attachment)
        {
            return new History { Manager = this, Contacts = contacts.ToArray(), Type = type, Start = start, End = end, Regarding = regarding, Details = details, Attachment = attachment };
        }

        public History[] GetHistories(Contact contact)
        {
            return Items.Where(h => h.Contacts.Contains(contact)).ToArray();
        }
    }
}

namespace Act.Framework.SupplementalFiles
{
    public enum AttachmentMate { File, Document, History }

    public class Attachment
    {
        public AttachmentMate Mate;
        public string Path;
        public string DisplayName;
    }

    public class SupplementalFileManager
    {
        /// <summary>
        /// The copy argument is ignored in this stub, which keeps a reference to the file at its
        /// original path, while Act! copies the file into the database's supplemental files folder
        /// when copy is true.
        /// </summary>
        public Attachment CreateAttachment(AttachmentMate mate, string path, string displayName, bool copy)
        {
            if (!File.Exists(path))
                throw new FileNotFoundException("Attachment not found", path);
            return new Attachment { Mate = mate, Path = path, DisplayName = displayName };
        }
    }
}

namespace Act.Framework.Activities
{
    public class ActivityType
    {
        public int ActivityTypeId;
        public string Name;
        public bool IsActive;

        public ActivityType(int id, string name, bool active)
        {
            ActivityTypeId = id;
            Name = name;
            IsActive = active;
        }
    }

    public class ActivityPriority
    {
        public int Id;
        public string Name;
        public bool IsActive;

        public ActivityPriority(int id, string name, bool active)
        {
            Id = id;
            Name = name;
            IsActive = active;
        }
    }

    public class Activity
    {
        public Guid ActivityId;
        public ActivityType Type;
        public Contact Contact;
        public string Regarding;
    }

    public class ActivityList : List<Activity>
    {
        public ActivityList(IEnumerable<Activity> items) : base(items)
        {
        }
    }

    public class ActivityManager
    {
        internal List<ActivityType> Types = new List<ActivityType>();
        internal List<ActivityPriority> Priorities = new List<ActivityPriority>();
        internal List<Activity> Items = new List<Activity>();

        public ActivityType[] GetActivityTypes(bool includeInactive)
        {
            return Types.Where(t => includeInactive || t.IsActive).ToArray();
        }

        public ActivityPriority[] GetActivityPriorities(bool includeInactive)
        {
            return Priorities.Where(p => includeInactive || p.IsActive).ToArray();
        }

        public ActivityPriority GetDefaultPriority()
        {
            return Priorities.FirstOrDefault(p => p.IsActive);
        }

        public ActivityType GetDefaultActivityType()
        {
            return Types.FirstOrDefault(t => t.IsActive);
        }

        public ActivityList GetActivityInstancesByActivityId(Guid[] ids)
        {
            return new ActivityList(Items.Where(a => ids.Contains(a.ActivityId)));
        }

        public ActivityList GetActivities(Contact contact)
        {
            return new ActivityList(Items.Where(a => a.Contact == contact));
        }

        public Activity CreateActivity(ActivityType type, Contact contact, string regarding)
        {
            Activity activity = new Activity { ActivityId = Guid.NewGuid(), Type = type, Contact = contact, Regarding = regarding };
            Items.Add(activity);
            return activity;
        }

        internal void DeleteActivity(Activity activity)
        {
            Items.Remove(activity);
        }
    }
}

namespace Act.Framework.Phones
{
    public class Country
    {
        public string Name;
        internal int Code;
        internal string MaskText;
    }

    public class Mask
    {
        public Country Country;
        public bool Default;
        public string MaskText;
    }

    public class PhoneNumber
    {
        public string Formatted;
        public string Raw;
        public Mask Mask;
        public int CountryCode;

        public PhoneNumber(string formatted, string raw, Mask mask, int countryCode)
        {
            Formatted = formatted;
            Raw = raw;
            Mask = mask;
            CountryCode = countryCode;
        }

        public override string ToString()
        {
            return Formatted;
        }
    }

    public class PhoneNumberFieldDescriptor
    {
        private readonly MutableEntityFieldDescriptor field;

        internal PhoneNumberFieldDescriptor(MutableEntityFieldDescriptor field)
        {
            this.field = field;
        }

        public void SetValue(MutableEntity entity, PhoneNumber number)
        {
            field.SetValue(entity, number);
        }
    }

    public class PhoneManager
    {
        private readonly ActFramework framework;
        internal List<Country> Countries = new List<Country>();

        internal PhoneManager(ActFramework framework)
        {
            this.framework = framework;
        }

        public class MaskCollection : List<Mask>
        {
        }

        /// <summary>Null unless the field holds phone numbers.</summary>
        public PhoneNumberFieldDescriptor GetPhoneNumberFieldDescriptor(string name)
        {
            MutableEntityFieldDescriptor field = framework.FindField(null, name);
            if (field == null || (field.ACTFieldType != Database.FieldDataType.Phone && field.ACTFieldType != Database.FieldDataType.CorrectedPhoneNumber))
                return null;
            return new PhoneNumberFieldDescriptor(field);
        }

        public int GetCountryCodeFromCountry(string name)
        {
            Country country = Countries.FirstOrDefault(c => ActFramework.Same(c.Name, name));
            return country == null ? 0 : country.Code;
        }

        public Country[] GetAllCountries()
        {
            return Countries.ToArray();
        }

        public Mask GetDefaultMask(string countryName, bool includeInactive)
        {
            Country country = Countries.FirstOrDefault(c => ActFramework.Same(c.Name, countryName));
            return country == null ? null : new Mask { Country = country, Default = true, MaskText = country.MaskText };
        }

        public MaskCollection GetActiveMasks()
        {
            MaskCollection masks = new MaskCollection();
            masks.AddRange(Countries.Select((c, i) => new Mask { Country = c, Default = i == 0, MaskText = c.MaskText }));
            return masks;
        }

        public PhoneNumber GetPhoneNumberFromString(string text, Mask mask)
        {
            return new PhoneNumber(text, text, mask, 0);
        }
    }
}
