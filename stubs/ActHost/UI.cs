// Stand-in for the CRM host application (not the real host): its state (views, current contact and
// list, the user's next answer) and the host's own actions that the plug-ins react to.
using System;
using System.Windows.Forms;
using Act.Framework;
using Act.Framework.Activities;
using Act.Framework.Contacts;
using Act.Framework.Lookups;

namespace Act.UI
{
    public interface IPlugin
    {
        void OnLoad(ActApplication app);
        void OnUnLoad();
    }

    public interface IProvideSelectedContacts
    {
        ContactList GetSelectedContacts();
    }

    /// <summary>A view: Name is what CurrentViewName reports, the display name what InterfaceDisplayName gives.</summary>
    public class ActView : IProvideSelectedContacts
    {
        public string Name;
        public string DisplayName;
        public ContactList Selected = new ContactList(new Contact[0]);

        public string InterfaceDisplayName()
        {
            return DisplayName;
        }

        public ContactList GetSelectedContacts()
        {
            return Selected;
        }
    }

    public class ViewEventArgs : EventArgs
    {
        public ActView View;
    }

    public delegate void ViewEventHandler(object sender, ViewEventArgs e);

    public class ApplicationState
    {
        public Contact CurrentContact;
        public ContactList CurrentContactList = new ContactList(new Contact[0]);
    }

    public class UIContactManager
    {
        private readonly ActApplication app;

        internal UIContactManager(ActApplication app)
        {
            this.app = app;
        }

        public void ShowContact(Contact contact)
        {
            app.ApplicationState.CurrentContact = contact;
            app.LoadView("Act.UI.IContactDetailView", "Contact Detail");
        }

        public void ShowListView()
        {
            app.LoadView("Act.UI.IContactListView", "Contact List");
        }
    }

    public class UILookupManager
    {
        private readonly ActApplication app;

        internal UILookupManager(ActApplication app)
        {
            this.app = app;
        }

        public void LookupContacts(ContactLookup lookup, bool navigate)
        {
            // The navigate flag is ignored in this stub, so no view is opened or changed. Only the
            // lookup's contacts become the current list.
            LookupContacts(lookup.GetContacts());
        }

        public void LookupContacts(ContactList contacts)
        {
            app.ApplicationState.CurrentContactList.Replace(contacts);
            app.ApplicationState.CurrentContact = contacts.Count > 0 ? contacts[0] : null;
        }

        public void LookupAllContacts()
        {
            LookupContacts(app.ActFramework.Contacts.GetContacts(null));
        }

        public void LookupContactsAndNavigate(ContactList contacts, Contact contact)
        {
            LookupContacts(contacts);
            app.ApplicationState.CurrentContact = contact;
        }
    }

    public class UIActivityManager
    {
        private readonly ActApplication app;

        internal UIActivityManager(ActApplication app)
        {
            this.app = app;
        }

        /// <summary>The scheduling dialog: the activity is kept for the current contact when the user answers OK.</summary>
        public void ScheduleNewActivity(ActivityType type)
        {
            if (app.TakeAnswer() == DialogResult.OK)
                app.ActFramework.Activities.CreateActivity(type, app.ApplicationState.CurrentContact, "");
        }

        public DialogResult EditActivity(Activity activity, bool readOnly)
        {
            // This stub opens no activity dialog, unlike the host, which shows one to the user. It
            // returns the answer waiting in NextAnswer, and that answer then goes back to OK.
            return app.TakeAnswer();
        }

        public void DeleteActivity(Activity activity, bool confirm)
        {
            app.ActFramework.Activities.DeleteActivity(activity);
        }
    }

    public class ActApplication
    {
        public ActFramework ActFramework;
        public ApplicationState ApplicationState = new ApplicationState();
        public ActView CurrentView;
        public UIContactManager UIContactManager;
        public UILookupManager UILookupManager;
        public UIActivityManager UIActivityManager;
        public bool Activated;
        /// <summary>What the host's user answers the next dialog; OK unless set.</summary>
        public DialogResult NextAnswer = DialogResult.OK;

        public event ViewEventHandler ViewLoaded;
        public event ViewEventHandler ViewUnloaded;
        public event EventHandler AfterLogon;
        public event EventHandler BeforeLogoff;

        public ActApplication(ActFramework framework)
        {
            ActFramework = framework;
            UIContactManager = new UIContactManager(this);
            UILookupManager = new UILookupManager(this);
            UIActivityManager = new UIActivityManager(this);
        }

        public string CurrentViewName
        {
            get { return CurrentView == null ? "" : CurrentView.Name; }
        }

        internal DialogResult TakeAnswer()
        {
            DialogResult answer = NextAnswer;
            NextAnswer = DialogResult.OK;
            return answer;
        }

        public void LogOn(string database, string user, string password)
        {
            ActFramework.LogOn(database, user, password);
            UILookupManager.LookupAllContacts();
            if (AfterLogon != null)
                AfterLogon(this, EventArgs.Empty);
        }

        public void LogOff()
        {
            if (BeforeLogoff != null)
                BeforeLogoff(this, EventArgs.Empty);
            ActFramework.LogOff();
        }

        /// <summary>Unloads the current view, then loads this one.</summary>
        public void LoadView(string name, string displayName)
        {
            if (CurrentView != null && ViewUnloaded != null)
                ViewUnloaded(this, new ViewEventArgs { View = CurrentView });
            CurrentView = new ActView { Name = name, DisplayName = displayName };
            if (ViewLoaded != null)
                ViewLoaded(this, new ViewEventArgs { View = CurrentView });
        }

        public void RemoveContact(Contact contact)
        {
            ApplicationState.CurrentContactList.Remove(contact);
        }

        /// <summary>
        /// Both Refresh methods are empty in this stub, so nothing is redrawn. The host repaints
        /// its window and loaded views when they are called.
        /// </summary>
        public void Refresh()
        {
        }

        public void RefreshLoadedViews()
        {
        }

        public void BringToFront()
        {
            Activated = true;
        }

        public void Activate()
        {
            Activated = true;
        }
    }
}
