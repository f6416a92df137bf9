/*
 * Runs the LanteRo jobs the way the outside tool calls them, through Api for queries and Tasks for
 * message-driven jobs, then checks the returned text, the form's Status, the host's records, a log
 * file or registry values. Most tests use the shared form with three sample contacts, Ann, Bob and
 * Carla. A capture message sent first makes a contact current, and the note, history, import and
 * reply messages after it act on that contact, so message order inside a test matters. Logs go to
 * fresh folders, and registry tests create and remove their own keys under the current user.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Act.Framework.Activities;
using Act.Framework.Contacts;
using LanteRo;
using Microsoft.Win32;
using Xunit;

/// <summary>One test a job of LanteRo (L1-L13), through its two interfaces as the outside tool calls it.</summary>
public class LanteRoJobTests : LanteRoTest
{
    [Fact]
    public void L1_WritesTheLogFile()
    {
        string folder = Support.NewFolder();
        Assert.Equal(1, Api.OpenLog(folder + "\\lantero.txt"));
        Assert.True(Api.IsLogOpen());
        // The count itself is not checked; the call is made while the log is open, and the log
        // read below must hold a Contacts Table: 3 line for the three contacts.
        Api.GetRecordCount();
        Api.CloseLog();
        string log = File.ReadAllText(Path.Combine(folder, "lantero.txt"));
        Assert.Contains("OpenLog() Act Framework Log Successfully Opened", log);
        Assert.Contains("Contacts Table: 3", log);
    }

    [Fact]
    public void L2_LogsOnToTheDatabaseFile()
    {
        // A second form, only initialized and never logged on, so unlike the shared form it starts
        // logged off.
        frmLanteRo other = new frmLanteRo();
        other.Initialize();
        IdalroVelAct2005 api = other;
        Assert.False(api.IsACTFMLoggedIn());
        // A database path that does not exist gives -1 and leaves the form logged off; an empty
        // path gives -1 as well.
        Assert.Equal(-1, api.Login(Path.Combine(Support.NewFolder(), "missing.xml"), "Ann Lee", ""));
        Assert.False(api.IsACTFMLoggedIn());
        Assert.Equal(-1, api.Login("", "Ann Lee", ""));
        Assert.Equal(1, api.Login(Support.WriteDatabase(), "Ann Lee", "secret"));
        Assert.True(api.IsACTFMLoggedIn());
    }

    [Fact]
    public void L3_ListsTheGroupNames()
    {
        // Group names come in the host's order, joined by » with no separator at either end.
        Assert.Equal("Customers»Suppliers", Api.GetActGroupNames());
    }

    [Fact]
    public void L4_WalksAllContacts()
    {
        Assert.Equal(3, Api.GetRecordCount());
        // Each entry is COMMAND=LOOKUP followed directly by the contact's ID and a |; indexes 0 to
        // 2 cover the three contacts, and index 3, one past the end, gives an empty string instead
        // of throwing.
        Assert.StartsWith("COMMAND=LOOKUP" + Support.Ann + "|", Api.GetContactFromContListByIndx(0, false));
        Assert.StartsWith("COMMAND=LOOKUP" + Support.Carla + "|", Api.GetContactFromContListByIndx(2, false));
        Assert.Equal("", Api.GetContactFromContListByIndx(3, false));
    }

    [Fact]
    public void L5_LooksContactsUpByPhone_LastIndexIsTheUsersOwnRecord()
    {
        // The value returned is the last index of the result, not its count: for 555-014 the count
        // is 2 and the value 1. As the test name says, that last index holds the user's own
        // record, here Ann after Bob.
        Assert.Equal(0, Api.InitializeContactLookUp("555-999", true));
        Assert.Equal(1, Api.InitializeContactLookUp("555-014", true));
        Assert.Equal(2, Api.GetContactLookUpCount());
        Assert.StartsWith("COMMAND=LOOKUP" + Support.Bob + "|", Api.GetContactLookUpDataByIndx(0, false));
        Assert.StartsWith("COMMAND=LOOKUP" + Support.Ann + "|", Api.GetContactLookUpDataByIndx(1, false));
        // Aborting destroys the lookup: its count throws from then on.
        Assert.Equal("", Api.GetContactLookUpDataByIndx(0, true));
        Assert.Throws<NullReferenceException>(() => Api.GetContactLookUpCount());
    }

    [Fact]
    public void L6_LooksCompaniesUpByPhone()
    {
        // The company field names are hidden strings; here they are given as the sample database names them.
        string[] names = Enumerable.Repeat("Fax", 11).ToArray();
        names[0] = "Name";
        names[10] = "CUSTOM_OK";
        // Reflection reaches the private field by name; if companyFields is renamed, GetField
        // gives null and SetValue throws a NullReferenceException here rather than failing at an
        // assertion.
        typeof(frmLanteRo).GetField("companyFields", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, names);
        Api.InitializeCompanyLookUp("555-0100");
        Assert.Equal(1, Api.GetCompanyLookUpCount());
        string text = Api.GetCompanyLookUpDataByIndx(0, false);
        // The reply opens with Northwind from the Name slot and then 555-0100 read through a Fax
        // slot, each value in an acton_xref attribute.
        Assert.StartsWith("<COMPANYFLD acton_xref=\"Northwind\"><abcd_alias acton_xref=\"555-0100\">", text);
        // CUSTOM_OK, unset for this company, is left out and the fields after it still come.
        Assert.EndsWith("<country acton_xref=\"555-0100\">", text);
        Api.DestroyCompanyLookup();
        Assert.Throws<NullReferenceException>(() => Api.GetCompanyLookUpCount());
    }

    [Fact]
    public void L7_MapsUserFields()
    {
        // Each entry is id#TABLE.COLUMN ended by ~~, and display names below use id*Name~~; field
        // 151 then reads back as its column text.
        Assert.True(Api.SetUserSelectedFields("150#TBL_CONTACT.PHONE~~151#TBL_CONTACT.TITLE~~", true));
        Assert.True(Api.SetDisplayNamesforDefaultUserFields("150*Phone~~", true));
        Assert.Equal("TBL_CONTACT.TITLE", Api.GetFieldValue(151));
        // Ids 1 and 118 give built-in texts with no mapping, while an id that is neither built in
        // nor mapped, such as 999, gives an empty string.
        Assert.Equal("Back Office Action", Api.GetFieldValue(1));
        Assert.Equal("Sonda de El Salvador", Api.GetFieldValue(118));
        Assert.Equal("", Api.GetFieldValue(999));
    }

    [Fact]
    public void L8a_CapturesANewContactAndCreatesItsCompany_WithALogOpen()
    {
        string folder = Support.NewFolder();
        Api.OpenLog(folder + "\\lantero.txt");
        Tasks.StartProcessingJALVIVIKMessage(Support.Capture("Dan Fox", "Acme", "Fox"), Support.Settings(2));
        Assert.Equal(4, Api.GetRecordCount());
        Contact dan = Support.Contact(form.Framework, Tasks.GetLastRecordId());
        Assert.Equal("Dan Fox", dan.FullName);
        Assert.Equal("Acme", form.Framework.Contacts.GetLinkedCompany(dan).Name);
        Assert.Equal(Tasks.GetLastRecordId(), Api.GetLastTransferedContactId());
        Assert.Equal(TaskStatus.NewContactCreated, form.Status);
        // Creating and linking Acme writes no AddNewCompany line to the open log.
        Assert.DoesNotContain("AddNewCompany", File.ReadAllText(Path.Combine(folder, "lantero.txt")));
        // A user-mapped phone field of a contact whose country is given as a region code.
        Api.SetUserSelectedFields("150#TBL_CONTACT.PHONE~~", true);
        string[] parts = Support.Capture("Eve Moss", "", "Moss").Split('|');
        // Array.Resize pads the capture to 151 fields with nulls, which string.Join writes as
        // empty, so field 16 carries the region code US and field 150 the number for user field
        // 150, mapped to TBL_CONTACT.PHONE above.
        Array.Resize(ref parts, 151);
        parts[16] = "US";
        parts[150] = "555-012-3456";
        Tasks.StartProcessingJALVIVIKMessage(string.Join("|", parts), Support.Settings(2));
        Assert.Equal("(555) 012-3456", Convert.ToString(Support.Contact(form.Framework, Tasks.GetLastRecordId()).Fields["Phonex_Phonenumber", true]));
    }

    [Fact]
    public void L8a_UpdatesTheOneMatchingContactWithAHistoryOfTheDifferences()
    {
        Tasks.StartProcessingJALVIVIKMessage(Support.Capture("Ann Lee", "Northwind", "Lee"), Support.Settings(4));
        Assert.Equal(Support.Ann, Tasks.GetLastRecordId());
        Assert.Equal(3, Api.GetRecordCount());
        Contact ann = Support.Contact(form.Framework, Support.Ann);
        // The update writes exactly one history, and the company link stays Northwind.
        Assert.Single(form.Framework.Histories.GetHistories(ann));
        Assert.Equal("Northwind", form.Framework.Contacts.GetLinkedCompany(ann).Name);
    }

    [Fact]
    public void L8b_AddsANoteToTheCurrentContact()
    {
        // The capture makes Ann current, so the note message that follows lands on her record.
        Tasks.StartProcessingJALVIVIKMessage(Support.Capture("Ann Lee", "", "Lee"), Support.Settings(4));
        Tasks.StartProcessingJALVIVIKMessage("CheckForOpenCase@Query|Called back about the order", "");
        Assert.Equal(TaskStatus.NoteAdded, form.Status);
        Assert.Equal("Called back about the order", form.Framework.Notes.GetNotes(Support.Contact(form.Framework, Support.Ann)).Single().Text);
    }

    [Fact]
    public void L8c_DatedHistory_ParsesDateAndTimeOrFails()
    {
        Tasks.StartProcessingJALVIVIKMessage(Support.Capture("Ann Lee", "", "Lee"), Support.Settings(4));
        // Fields after the command are date, time, regarding and details; 2024-02-03 with 10:30 is
        // accepted.
        Tasks.StartProcessingJALVIVIKMessage("CheckForOpenCase@QueryAddress|2024-02-03|10:30|Visit|Talked", "");
        Assert.Equal(TaskStatus.DateHistorySaved, form.Status);
        // A date that does not parse ends in DateHistoryRequested, and the call does not throw.
        Tasks.StartProcessingJALVIVIKMessage("CheckForOpenCase@QueryAddress|not a date|10:30|Visit|Talked", "");
        Assert.Equal(TaskStatus.DateHistoryRequested, form.Status);
    }

    [Fact]
    public void L8d_AttachesAFileAsAHistory()
    {
        string file = Path.Combine(Support.NewFolder(), "mail.eml");
        File.WriteAllText(file, "body");
        Tasks.StartProcessingJALVIVIKMessage(Support.Capture("Ann Lee", "", "Lee"), Support.Settings(4));
        Tasks.StartProcessingJALVIVIKMessage("NewCase@QueryIVR|" + file, "");
        Assert.Equal(TaskStatus.AttachmentAdded, form.Status);
        Assert.Contains(form.Framework.Histories.GetHistories(Support.Contact(form.Framework, Support.Ann)), h => h.Attachment != null && h.Attachment.Path == file);
        // A path with no file behind it ends in AttachmentRequested, and the call does not throw.
        Tasks.StartProcessingJALVIVIKMessage("NewCase@QueryIVR|" + file + ".missing", "");
        Assert.Equal(TaskStatus.AttachmentRequested, form.Status);
    }

    [Fact]
    public void L8e_ImportsThroughThePluginDllsOfAFolder()
    {
        string folder = Support.NewFolder();
        // The test assembly, which holds CallScheduler, is copied in as Scheduler.dll so the
        // folder has a plug-in dll to load.
        File.Copy(typeof(CallScheduler).Assembly.Location, Path.Combine(folder, "Scheduler.dll"));
        Tasks.StartProcessingJALVIVIKMessage(Support.Capture("Ann Lee", "", "Lee"), Support.Settings(4));
        Tasks.StartProcessingJALVIVIKMessage("NewInteraction@Case|" + folder, "");
        Assert.Equal(TaskStatus.ImportCompleted, form.Status);
        // The activity ids kept by the private attachmentHandler must match exactly one host
        // activity, and that activity belongs to Ann, current from the capture above.
        Activity activity = form.Framework.Activities.GetActivityInstancesByActivityId(
            Support.Field<AttachmentHandler>(form, "attachmentHandler").Activities.Select(a => a.ActivityId).ToArray()).Single();
        Assert.Equal(Support.Ann, activity.Contact.ID.ToString());
        Tasks.StartProcessingJALVIVIKMessage("NewInteraction@Case|" + folder + "-missing", "");
        Assert.Equal(TaskStatus.ImportCompleted, form.Status);
    }

    [Fact]
    public void L8f_ExportsTheContactFieldDefinitions()
    {
        // With the sample fields the reply holds one definition: display name, the column in
        // brackets, the table, then #~.
        Assert.Equal("Region [meta_REGION] TBL_CONTACT#~", Tasks.StartProcessingJALVIVIKMessage("ConnectToKioskServer@", ""));
        Assert.Equal(TaskStatus.FieldDefinitionsBuilt, form.Status);
    }

    [Fact]
    public void L8g_ExportsActivityTypesAndPriorities()
    {
        // Types are written as id~!~name~!~active flag, each ended by |||, then ~@~ and the
        // priorities in the same form: Call 1 and Meeting 2 are active, To-do 3 is listed though
        // inactive with 0, and High and Medium follow as 0 and 1.
        Assert.Equal("KioskRegister@1~!~Call~!~1|||2~!~Meeting~!~1|||3~!~To-do~!~0|||~@~0~!~High~!~1|||1~!~Medium~!~1|||",
            Tasks.StartProcessingJALVIVIKMessage("KioskRegister@", ""));
        Assert.Equal(TaskStatus.ActivitiesExported, form.Status);
    }

    [Fact]
    public void L8h_L12_TasksThatMessageOtherWindows_WithTheKioskStamp_EndInTheirOwnBranch()
    {
        Tasks.StartProcessingJALVIVIKMessage("GetContactForCTI@Call", "");
        Assert.Equal(TaskStatus.CallLookupRequested, form.Status);
        Tasks.StartProcessingJALVIVIKMessage("NewInteraction@CaseIVR", "");
        Assert.Equal(TaskStatus.KioskLoginChecked, form.Status);
        Tasks.StartProcessingJALVIVIKMessage(Support.Capture("Ann Lee", "", "Lee"), Support.Settings(4));
        // The stamp goes into the kiosk reply, which only User32 would carry to the other window.
        Api.SetDateTimeForLookup("2024-02-03 10:30");
        Tasks.StartProcessingJALVIVIKMessage("ReplyToKiosk@", "");
        Assert.Equal(TaskStatus.ReplySent, form.Status);
    }

    [Fact]
    public void L9_ReadsTheCurrentDatabasePathFromTheRegistry()
    {
        // Writes RecentFile0 under the FileOpener key of the current user; GetCurrentDatabasePath
        // returns that value unchanged, and an empty string once the key is deleted.
        using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Interaction\Act!\v12\FileOpener"))
            key.SetValue("RecentFile0", @"C:\Data\Sales.pad");
        Assert.Equal(@"C:\Data\Sales.pad", Api.GetCurrentDatabasePath());
        Registry.CurrentUser.DeleteSubKeyTree(@"Software\Interaction\Act!\v12\FileOpener");
        Assert.Equal("", Api.GetCurrentDatabasePath());
    }

    [Fact]
    public void L10_BringsAContactForward_EndsInItsOwnBranchWithoutTheHostWindow()
    {
        string folder = Support.NewFolder();
        Api.OpenLog(folder + "\\lantero.txt");
        // The call returns true and ends in FromACTFM_SortList even though no host window takes
        // its message.
        Assert.True(Api.BringContactToForeFrontByID(Support.Bob));
        Assert.Equal(TaskStatus.FromACTFM_SortList, form.Status);
        Tasks.BringContactToForeFront(Support.Bob);
        Tasks.ReleaseContact();
        Api.CloseLog();
        // Each of the three messages the host window reached the sender's own catch.
        Assert.Equal(3, Regex.Matches(File.ReadAllText(Path.Combine(folder, "lantero.txt")), "can't communicate with another instance").Count);
    }

    [Fact]
    public void L11_AnswersAPing()
    {
        string answer = null;
        // Support.WhenShown closes the form shown while Check runs, so the call can return its
        // reply.
        Support.WhenShown<Form>(box => box.Close(), () => answer = Api.Check("ping"));
        Assert.Equal("LanteRo Interface received this message.", answer);
    }

    [Fact]
    public void L13_MirrorsActivityTypesAndPrioritiesInTheRegistry()
    {
        // The false argument lets the delete pass when the key is missing, so each run starts with
        // no stored state.
        Registry.CurrentUser.DeleteSubKeyTree(@"SOFTWARE\Norraren\PxAct", false);
        ActivitySync sync = new ActivitySync { Framework = form.Framework };
        ActivityType[] types = form.Framework.Activities.GetActivityTypes(true);
        // Stores all three types: Activity_Count is 3, and each Activity_n holds
        // id^^^^name~!~flag, n being the type's index, so Meeting at index 1 is 2^^^^Meeting~!~1.
        sync.StoreActivityState(null, null, false);
        RegistrySettings stored = new RegistrySettings();
        Assert.Equal(3, stored.ReadValue("Activity_Count"));
        Assert.Equal("2^^^^Meeting~!~1", stored.ReadValue("Activity_1"));
        sync.SaveActivityTypeWithKey(types[1], "Visit");
        Assert.Equal("2^^^^Meeting^^^^Visit~!~1", stored.ReadValue("Activity_1"));
        sync.SaveActivityType(types[0]);
        Assert.Equal("1^^^^Call~!~0", stored.ReadValue("Activity_0"));
        // The new id 9 goes to the next free index, Activity_3.
        sync.UpsertActivityType(new ActivityType(9, "Lunch", true));
        Assert.Equal("9^^^^Lunch~!~1", stored.ReadValue("Activity_3"));
        // Priorities are stored as number~!~name@@@flag; DefaultPriority is High, the first active
        // priority the host gives, and Priority_Count is 2.
        new PriorityStateSync { Framework = form.Framework }.ExportPriorities();
        Assert.Equal("1~!~Medium@@@1", stored.ReadValue("Priority_1"));
        Assert.Equal("High", stored.ReadValue("DefaultPriority"));
        Assert.Equal(2, stored.ReadValue("Priority_Count"));
        Registry.CurrentUser.DeleteSubKeyTree(@"SOFTWARE\Norraren\PxAct");
    }
}
