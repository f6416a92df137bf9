/*
 * Runs commands given as text in the label: clicking the button splits that text on the separator,
 * matches the first part against the command names and calls the matching handler with the
 * remaining parts. Some handlers write their result back into the same label, replacing the
 * command text. Contact-bound work depends on call order: an ISLOGIN command must first find the
 * Contact History view open and store its current contact, because note and attachment commands
 * act only on that stored contact. Every handler catches its own exceptions and reports failure
 * through false, 0 or an empty string.
 */
namespace PxAct7PluginEx
{
  /// <summary>
  /// Summary description for Form1.
  /// </summary>
  public class CommandForm : System.Windows.Forms.Form
  {
    //SHOWCONTACT|SHOWACTIVITY|GETCURRENTDBPATH|OPENNATIVEACTWND|EDITACTIVITY|SETNOTES|SETATTACHMENTS|ACTIVATEACT
    public const char Separator = '|';
    public const string ShowContactCommand = "SHOWCONTACT";
    public const string ShowActivityCommand = "SHOWACTIVITY";
    public const string GetCurrentDbPathCommand = "GETCURRENTDBPATH";
    public const string OpenNativeActWndCommand = "OPENNATIVEACTWND";
    public const string EditActivityCommand = "EDITACTIVITY";
    public const string SetNotesCommand = "SETNOTES";
    public const string SetAttachmentsCommand = "SETATTACHMENTS";
    public const string ActivateActCommand = "ACTIVATEACT";
    public const string IsLoginCommand = "ISLOGIN";

    public Act.Framework.ActFramework framework;

    private System.Windows.Forms.Button showButton;

    private System.Windows.Forms.Label commandLabel;

    private Act.UI.ActApplication actApp; // Act application we are doing our work on

    /// <summary>
    /// Reset to NotReady on each ISLOGIN command and raised to Ready only when the Contact History
    /// check succeeds.
    /// </summary>
    private PluginState state;

    public PluginState State
    {
      get
      {
        return state;
      }
      set
      {
        state = value;
      }
    }

    private Act.Framework.Notes.Note note;

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components = null;
    private int loginValue = 0;

    /// <summary>
    /// Assigned only by CheckContactHistoryView; while it is null, SetAttachment returns false and
    /// SetNotes returns true without creating anything.
    /// </summary>
    private Act.Framework.Contacts.Contact currentContact = null;

    public CommandForm(Act.UI.ActApplication APP)
    {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();

      //Save the Act application manager
      actApp = APP;

      framework = actApp.ActFramework;
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
          components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.showButton = new System.Windows.Forms.Button();
      this.commandLabel = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // b1
      // 
      this.showButton.Location = new System.Drawing.Point(16, 8);
      this.showButton.Name = "b1";
      this.showButton.Size = new System.Drawing.Size(128, 16);
      this.showButton.TabIndex = 0;
      this.showButton.Text = "Show and Search";
      this.showButton.Click += new System.EventHandler(this.OnShowButtonClick);
      // 
      // l1
      // 
      this.commandLabel.Location = new System.Drawing.Point(160, 16);
      this.commandLabel.Name = "l1";
      this.commandLabel.Size = new System.Drawing.Size(120, 16);
      this.commandLabel.TabIndex = 1;
      // 
      // Form1
      // 
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.ClientSize = new System.Drawing.Size(292, 75);
      this.Controls.Add(this.commandLabel);
      this.Controls.Add(this.showButton);
      this.Name = "Form1";
      this.Text = "Form1";
      this.ResumeLayout(false);
    }

    #region Event Handlers

    /// <summary>
    /// Command names must match exactly, case included. A command with too few arguments, such as
    /// "SHOWCONTACT|x", throws an index error that the catch swallows, so nothing happens.
    /// </summary>
    private void OnShowButtonClick(object sender, System.EventArgs e)
    {
      try
      {
        string commandText = commandLabel.Text;
        string[] parts = commandText.Split(Separator);
        if (parts.Length <= 0)
        {
          return;
        }
        if (parts[0].CompareTo(ShowContactCommand) == 0)
        {
          ShowContactToForeFront(parts[1], parts[2], parts[3]);
        }
        else if (parts[0].CompareTo(ShowActivityCommand) == 0)
        {
          ShowActivityToForeFront(parts[1]);
        }
        else if (parts[0].CompareTo(EditActivityCommand) == 0)
        {
          ShowNewActivityForEditing();
        }
        else if (parts[0].CompareTo(GetCurrentDbPathCommand) == 0)
        {
          // The database path, or an empty string, replaces the command text so the result can be
          // read back from the label.
          commandLabel.Text = GetCurrentDatabasePath();
        }
        else if (parts[0].CompareTo(OpenNativeActWndCommand) == 0)
        {
          // The label receives "1" when the all-contacts lookup was opened and "0" otherwise.
          commandLabel.Text = OpenNativeActWindow().ToString();
        }
        else if (parts[0].CompareTo(SetNotesCommand) == 0)
        {
          // For "SETNOTES|a|b" the name is 8 characters long, so the substring starts at index 9
          // and yields "a|b".
          SetNotes(commandText.Substring(parts[0].Length + 1));
        }
        else if (parts[0].CompareTo(ActivateActCommand) == 0)
        {
          ActivateAct();
        }
        else if (parts[0].CompareTo(SetAttachmentsCommand) == 0)
        {
          SetAttachment(parts[1]);
        }
        else if (parts[0].CompareTo(IsLoginCommand) == 0)
        {
          // A non-numeric argument throws here before State is touched, leaving the previous state
          // in place.
          loginValue = System.Convert.ToInt16(parts[1]);
          State = PluginState.NotReady;
          if (CheckContactHistoryView() == 1)
          {
            State = PluginState.Ready;
          }
        }
        return;
      }
      catch
      {
        return;
      }
    }
    #endregion

    /// <summary>
    /// Returns an empty string when the application or framework is missing, no user is logged on,
    /// or any call throws.
    /// </summary>
    public string GetCurrentDatabasePath()
    {
      try
      {
        if (actApp == null || framework == null)
        {
          return string.Empty;
        }
        if (!framework.IsLoggedOn)
        {
          return string.Empty;
        }
        return framework.ActDatabase.DatabasePath;
      }
      catch
      {
        return string.Empty;
      }
    }

    private bool SetAttachment(string path)
    {
      try
      {
        // This default is always replaced: "C:\docs\page.mht" yields "page.mht", and a path
        // without a backslash is used whole as the file name.
        string fileName = "dalroVel.MHT";
        int separatorIndex = path.LastIndexOf('\\');
        if (separatorIndex > -1)
        {
          fileName = path.Substring(separatorIndex + 1);
        }
        else
        {
          fileName = path;
        }
        if (currentContact != null)
        {
          Act.Framework.SupplementalFiles.Attachment attachment = framework.SupplementalFileManager.CreateAttachment(Act.Framework.SupplementalFiles.AttachmentMate.File, path, fileName, false);
          // Records a history entry for the stored contact that carries the attachment; the full
          // path is the history text, and start and end are both the current time.
          framework.Histories.CreateHistory(framework.Contacts.GetContactAsContactList(currentContact), System.Guid.Empty, new Act.Framework.Histories.HistoryType((Act.Framework.Histories.SystemHistoryType)(-1)), false, System.DateTime.Now, System.DateTime.Now, path, string.Empty, attachment).Update();
          return true;
        }
      }
      catch
      {
        return false;
      }
      return false;
    }

    #region Contact Methods

    /// <summary>
    /// A show-lookup value of 0 opens the single contact; any other number runs a lookup for
    /// contacts whose Notification Date is later than or equal to the given date and shows the list
    /// view. A non-numeric value or a malformed GUID makes the method return false.
    /// </summary>
    public bool ShowContactToForeFront(string sGuid, string sShowLookup, string sDateTime)
    {
      try
      {
        if (actApp == null | framework == null)
        {
          return false;
        }
        if (!framework.IsLoggedOn)
        {
          return false;
        }

        Act.Framework.Contacts.Contact contact = null;
        System.Guid contactId = new System.Guid(sGuid);
        System.Guid[] contactIds = new System.Guid[1];
        contactIds[0] = contactId;
        Act.Framework.Contacts.ContactList contacts = framework.Contacts.GetContactsByID(null, contactIds);
        // When no contact has the ID, contact stays null and is still passed on to ShowContact.
        if (contacts.Count >= 1)
        {
          contact = contacts[0];
        }
        // Refreshes the application and its loaded views before anything is shown.
        RefreshActApplication();

        if (System.Convert.ToInt32(sShowLookup) == 0)
        {
          actApp.UIContactManager.ShowContact(contact);
        }
        else
        {
          int criteriaCount = 1;
          Act.Framework.Lookups.Criteria[] criteria = new Act.Framework.Lookups.Criteria[criteriaCount];

          Act.Framework.Lookups.CriteriaColumn column = framework.Lookups.GetCriteriaColumn("Notification Date", true);
          criteria[0] = new Act.Framework.Lookups.Criteria(Act.Framework.Lookups.LogicalOperator.Or, 0, 0, column, Act.Framework.Lookups.OperatorEnum.LaterThanOrEqual, sDateTime);
          // With a single criterion, the last one is the first, so its Or operator is replaced by
          // End to close the criteria list.
          criteria[criteriaCount - 1].LogicalOperator = Act.Framework.Lookups.LogicalOperator.End;
          Act.Framework.Lookups.ContactLookup lookup = framework.Lookups.LookupContactsReplace(criteria, true, true);
          actApp.UILookupManager.LookupContacts(lookup, false);
          actApp.UIContactManager.ShowListView();
        }

        // Reached by both branches, so the application is brought forward whether one contact or a
        // list was shown.
        actApp.BringToFront();
        return true;
      }
      catch
      {
        return false;
      }
    }

    private void RefreshActApplication()
    {
      try
      {
        actApp.Refresh();
        actApp.RefreshLoadedViews();
      }
      catch
      {
        return;
      }
    }

    #endregion

    #region General Methods

    private void ActivateAct()
    {
      try
      {
        actApp.Activate();
      }
      catch
      {
        return;
      }
    }

    /// <summary>
    /// Needs the framework to be set; otherwise the thrown exception is caught and 0 is returned.
    /// </summary>
    private int OpenNativeActWindow()
    {
      try
      {
        if (framework.IsLoggedOn)
        {
          actApp.UILookupManager.LookupAllContacts();
          return 1;
        }
        else
        {
          return 0;
        }
      }
      catch
      {
        return 0;
      }
    }
    #endregion

    #region Activity Methods

    public bool ShowNewActivityForEditing()
    {
      try
      {
        if (actApp == null | framework == null)
        {
          return false;
        }
        if (!framework.IsLoggedOn)
        {
          return false;
        }
        // Opens the scheduling window with the database's default activity type instead of a
        // particular activity.
        actApp.UIActivityManager.ScheduleNewActivity(actApp.ActFramework.Activities.GetDefaultActivityType());
        return true;
      }
      catch
      {
        return false;
      }
    }

    public bool ShowActivityToForeFront(string sGuid)
    {
      try
      {
        if (actApp == null | framework == null)
        {
          return false;
        }
        if (!framework.IsLoggedOn)
        {
          return false;
        }
        System.Guid activityId = new System.Guid(sGuid);
        System.Guid[] activityIds = new System.Guid[1];
        activityIds[0] = activityId;
        // Only the first returned instance is opened for editing; the method still returns true
        // when none were found.
        Act.Framework.Activities.ActivityList activities = framework.Activities.GetActivityInstancesByActivityId(activityIds);
        if (activities.Count > 0)
        {
          actApp.UIActivityManager.EditActivity(activities[0], false);
        }
        return true;
      }
      catch
      {
        return false;
      }
    }
    #endregion

    #region "Notes"

    private bool SetNotes(string text)
    {
      try
      {
        // Text of 64000 characters or more is refused with false before any note is built.
        if (text.Length >= 64000)
        {
          return false;
        }
        Act.Framework.Notes.NoteType noteType = new Act.Framework.Notes.NoteType((Act.Framework.Notes.SystemNoteType)100);
        if (noteType != null && text != null && currentContact != null)
        {
          // The note is attached to the contact stored by the last successful Contact History
          // check, dated now, and saved by Update.
          note = framework.Notes.CreateNote(noteType, text, System.DateTime.Now, false, currentContact);
          note.Update();
        }
        return true;
      }
      catch
      {
        return false;
      }
    }
    #endregion

    /// <summary>
    /// Returns 1 after writing the current contact's ID into the label and storing that contact
    /// when the current view is "Contact History". Any other view shows the hint dialog modally,
    /// clears the label and returns 0. A null current contact makes the ID read throw, which
    /// returns 0 and keeps the previously stored contact.
    /// </summary>
    private int CheckContactHistoryView()
    {
      try
      {
        string viewName = this.actApp.CurrentViewName;
        if (viewName != "Contact History")
        {
          frmMessageBox hintForm = new frmMessageBox();
          hintForm.ShowDialog();
          this.commandLabel.Text = "";
          return (0);
        }
        Act.Framework.Contacts.Contact contact = this.actApp.ApplicationState.CurrentContact;
        this.commandLabel.Text = contact.ID.ToString();
        currentContact = contact;
        return (1);
      }
      catch (System.Exception)
      {
        return (0);
      }
    }
  }
}
