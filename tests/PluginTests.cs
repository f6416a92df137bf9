/*
 * Loads each plug-in through OnLoad into an ActApplication logged on to a test database. It then
 * drives the plug-in by sending pipe-separated command strings to the hidden form kept in one of
 * its private fields, and checks the resulting contacts, views, notes, histories and log files.
 * The constructor points two HKLM registry values at a fresh work folder, and removed-contact logs
 * land in that folder; Dispose deletes both keys and the folders. The extern alias v3 lets a
 * second PxPluginAppEx assembly load next to the first.
 */
extern alias v3;
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Act.Framework;
using Act.Framework.Contacts;
using Act.UI;
using Microsoft.Win32;
using PxAct7PluginEx;
using Xunit;

/// <summary>The plug-ins (P1-P4), loaded by the host stand-in through OnLoad, driven through their hidden forms.</summary>
public class PluginTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance of the class for each test, so every test gets its own
    /// application, framework and folder.
    /// </summary>
    private readonly ActApplication app = new ActApplication(new ActFramework());
    private readonly string workDir = Support.NewFolder();

    public PluginTests()
    {
        app.LogOn(Support.WriteDatabase(), "Ann Lee", "");
        // The work folder value is where the PxPluginAppEx plug-ins write removed-contact logs;
        // once it is removed they write nothing, as P1_NoWorkDirNoFile shows.
        using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\dalroVel\Act8"))
            key.SetValue("WorkDir", workDir);
        // This data folder value is where ContactIdExportPlugin writes DeletedContact.txt.
        using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Dormerel\p3 Express\Settings"))
            key.SetValue("PipelinerExpressDataFolder", workDir);
    }

    public void Dispose()
    {
        // Passing false keeps this from throwing when a test has already deleted the key.
        Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\dalroVel\Act8", false);
        Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Dormerel\p3 Express\Settings", false);
        Support.RemoveFolders();
    }

    private Contact Contact(string id)
    {
        return Support.Contact(app.ActFramework, id);
    }

    private FrmActWrapper LoadWrapper(IPlugin plugin)
    {
        plugin.OnLoad(app);
        // OnLoad creates the hidden wrapper form, which is then read by name from the plug-in's
        // PxForm field, so renaming that field breaks these tests.
        return Support.Field<FrmActWrapper>(plugin, "PxForm");
    }

    private CommandForm LoadCommandForm()
    {
        ContactIdExportPlugin plugin = new ContactIdExportPlugin();
        plugin.OnLoad(app);
        // The command form is likewise read by name from the commandForm field after OnLoad.
        return Support.Field<CommandForm>(plugin, "commandForm");
    }

    [Fact]
    public void P1_ContactViewEnablesGetData_LogoffClearsIt_RemovedContactsAreLogged()
    {
        FrmActWrapper wrapper = LoadWrapper(new PxPluginAppEx());
        // Before any contact view is loaded there is no current contact to report, so GETDATA
        // answers empty and records a failure status.
        Assert.Equal("", Support.Send(wrapper, "GETDATA|1"));
        Assert.Equal(enumTransferStatus.eGetDataFailure, wrapper.TransferStatus);
        app.LoadView("Act.UI.IContactDetailView", "Contact Detail");
        Assert.Equal(Support.Ann, Support.Send(wrapper, "GETDATA|1"));
        Assert.Equal(enumTransferStatus.eGetDataSuccess, wrapper.TransferStatus);
        // A removal appends the contact's id to a log named after the database, and appends the id
        // with the database name after a pipe to the shared log.
        app.RemoveContact(Contact(Support.Bob));
        Assert.Equal(Support.Bob + Environment.NewLine, File.ReadAllText(Path.Combine(workDir, "SalesActDeletedRecords.txt")));
        Assert.Equal(Support.Bob + "|Sales" + Environment.NewLine, File.ReadAllText(Path.Combine(workDir, "ActDeletedRecords.txt")));
        // After logoff GETDATA answers empty again.
        app.LogOff();
        Assert.Equal("", Support.Send(wrapper, "GETDATA|1"));
    }

    [Fact]
    public void P1_TheOtherVersionLoadsAndLogsRemovedContactsToo()
    {
        FrmActWrapper wrapper = LoadWrapper(new v3::PxPluginAppEx());
        // The contact list view enables GETDATA just as the detail view does.
        app.LoadView("Act.UI.IContactListView", "Contact List");
        Assert.Equal(Support.Ann, Support.Send(wrapper, "GETDATA|1"));
        // The per-database log cannot be opened; the shared log still gets the line.
        Directory.CreateDirectory(Path.Combine(workDir, "SalesActDeletedRecords.txt"));
        app.RemoveContact(Contact(Support.Carla));
        Assert.Equal(Support.Carla + "|Sales" + Environment.NewLine, File.ReadAllText(Path.Combine(workDir, "ActDeletedRecords.txt")));
    }

    [Fact]
    public void P1_NoWorkDirNoFile_UnloadedViewStopsLogging()
    {
        FrmActWrapper wrapper = LoadWrapper(new PxPluginAppEx());
        app.LoadView("Act.UI.IContactListView", "Contact List");
        app.LoadView("Act.UI.IContactHistoryView", "Contact History");
        // One removal gives exactly one line in the shared log.
        app.RemoveContact(Contact(Support.Bob));
        Assert.Single(File.ReadAllLines(Path.Combine(workDir, "ActDeletedRecords.txt")));
        // Without the work-folder value the next removal writes nothing, so the log keeps one
        // line; this call throws if the key is missing, which is why Dispose passes false.
        Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\dalroVel\Act8");
        app.RemoveContact(Contact(Support.Carla));
        Assert.Single(File.ReadAllLines(Path.Combine(workDir, "ActDeletedRecords.txt")));
    }

    [Fact]
    public void P2_FrmActWrapperCommands()
    {
        FrmActWrapper wrapper = LoadWrapper(new PxPluginAppEx());
        Assert.Equal(app.ActFramework.ActDatabase.DatabasePath, Support.Send(wrapper, "GETCURRENTDBPATH"));
        Assert.Equal("1", Support.Send(wrapper, "ISLOGIN"));
        // SHOWCONTACT with flag 0 shows the contact with that id in the detail view and brings the
        // application to the front.
        Support.Send(wrapper, "SHOWCONTACT|" + Support.Carla + "|0|");
        Assert.Equal("Carla Stone", app.ApplicationState.CurrentContact.FullName);
        Assert.Equal("Act.UI.IContactDetailView", app.CurrentViewName);
        Assert.True(app.Activated);
        // With flag 1 and a date, the current contact list is filled instead; here it holds
        // Support.Bob and Support.Carla.
        Support.Send(wrapper, "SHOWCONTACT|" + Support.Carla + "|1|2024-05-01");
        Assert.Equal(new[] { "Bob Stone", "Carla Stone" }, app.ApplicationState.CurrentContactList.Select(c => c.FullName));
        // Without refresh, flag 1 only makes the contact current, while flag 0 leaves all three
        // seed contacts in the list.
        Support.Send(wrapper, "SHOWCONTACTWITHOUTREFRESH|" + Support.Carla + "|1");
        Assert.Equal("Carla Stone", app.ApplicationState.CurrentContact.FullName);
        Support.Send(wrapper, "SHOWCONTACTWITHOUTREFRESH|" + Support.Bob + "|0");
        Assert.Equal(3, app.ApplicationState.CurrentContactList.Count);
        // The activity's dialog opens: it takes the user's answer.
        app.NextAnswer = DialogResult.Cancel;
        // The dialog consumes NextAnswer and it returns to OK, which shows the dialog was opened.
        Support.Send(wrapper, "SHOWACTIVITY|" + Support.Call);
        Assert.Equal(DialogResult.OK, app.NextAnswer);
        // CONFIRMACTIVITY replies 1 when the dialog is accepted and 0 when it is cancelled; after
        // the accepted calls, no instance of the activity remains.
        Assert.Equal("1", Support.Send(wrapper, "CONFIRMACTIVITY|" + Support.Call));
        app.NextAnswer = DialogResult.Cancel;
        Assert.Equal("0", Support.Send(wrapper, "CONFIRMACTIVITY|" + Support.Call));
        Assert.Equal("1", Support.Send(wrapper, "CONFIRMACTIVITY|" + Support.Call));
        Assert.Empty(app.ActFramework.Activities.GetActivityInstancesByActivityId(new Guid[] { new Guid(Support.Call) }));
        // EDITACTIVITY adds a Call activity to the current contact.
        Support.Send(wrapper, "EDITACTIVITY");
        Assert.Equal("Call", app.ActFramework.Activities.GetActivities(app.ApplicationState.CurrentContact).Single().Type.Name);
        app.Activated = false;
        Support.Send(wrapper, "ACTIVATEACT");
        Assert.True(app.Activated);
    }

    [Fact]
    public void P2_NotesAndAttachmentsLandOnTheContactGetDataAnswered()
    {
        FrmActWrapper wrapper = LoadWrapper(new PxPluginAppEx());
        string file = Path.Combine(workDir, "scan.pdf");
        File.WriteAllText(file, "pdf");
        // Notes sent before any contact is shown land nowhere: Support.Ann ends with none, and
        // Support.Bob ends with only the later note.
        Support.Send(wrapper, "SETNOTES|before any contact");
        app.LoadView("Act.UI.IContactDetailView", "Contact Detail");
        app.UIContactManager.ShowContact(Contact(Support.Bob));
        Assert.Equal(Support.Bob, Support.Send(wrapper, "GETDATA|1"));
        // Notes and attachments go to the contact GETDATA reported, the attachment as a history
        // entry holding the file's path.
        Support.Send(wrapper, "SETNOTES|Order confirmed");
        Support.Send(wrapper, "SETATTACHMENTS|" + file);
        Assert.Equal("Order confirmed", app.ActFramework.Notes.GetNotes(Contact(Support.Bob)).Single().Text);
        Assert.Equal(file, app.ActFramework.Histories.GetHistories(Contact(Support.Bob)).Single().Attachment.Path);
        Assert.Empty(app.ActFramework.Notes.GetNotes(Contact(Support.Ann)));
    }

    [Fact]
    public void P3_RemovedContactsAreLoggedToTheDataFolder()
    {
        // Only loading the form matters here; removals are logged to the data folder set in the
        // constructor.
        LoadCommandForm();
        app.LoadView("Act.UI.IContactListView", "Contact List");
        app.RemoveContact(Contact(Support.Bob));
        Assert.Equal(Support.Bob + Environment.NewLine, File.ReadAllText(Path.Combine(workDir, "DeletedContact.txt")));
    }

    [Fact]
    public void P4_CommandFormCommands()
    {
        CommandForm form = LoadCommandForm();
        string file = Path.Combine(workDir, "scan.pdf");
        File.WriteAllText(file, "pdf");
        Assert.Equal(app.ActFramework.ActDatabase.DatabasePath, Support.Send(form, "GETCURRENTDBPATH"));
        // OPENNATIVEACTWND replies 1.
        Assert.Equal("1", Support.Send(form, "OPENNATIVEACTWND"));
        Support.Send(form, "SHOWCONTACT|" + Support.Carla + "|0|");
        Assert.Equal("Carla Stone", app.ApplicationState.CurrentContact.FullName);
        // Unlike the wrapper, flag 1 here switches to the list view, and for this date the list
        // comes back empty.
        Support.Send(form, "SHOWCONTACT|" + Support.Carla + "|1|2024-01-01");
        Assert.Equal("Act.UI.IContactListView", app.CurrentViewName);
        Assert.Empty(app.ApplicationState.CurrentContactList);
        app.NextAnswer = DialogResult.Cancel;
        Support.Send(form, "SHOWACTIVITY|" + Support.Call);
        Assert.Equal(DialogResult.OK, app.NextAnswer);
        app.UIContactManager.ShowContact(Contact(Support.Carla));
        Support.Send(form, "EDITACTIVITY");
        Assert.Equal("Call", app.ActFramework.Activities.GetActivities(Contact(Support.Carla)).Single().Type.Name);
        app.Activated = false;
        Support.Send(form, "ACTIVATEACT");
        Assert.True(app.Activated);
        app.UIContactManager.ShowContact(Contact(Support.Bob));
        // With the history view loaded and a contact shown, ISLOGIN|1 answers that contact's id
        // and leaves the form Ready.
        app.LoadView("Contact History", "Contact History");
        Assert.Equal(Support.Bob, Support.Send(form, "ISLOGIN|1"));
        Assert.Equal(PluginState.Ready, form.State);
        // The note and the attachment land on the contact shown, Support.Bob.
        Support.Send(form, "SETNOTES|Call back");
        Support.Send(form, "SETATTACHMENTS|" + file);
        Assert.Equal("Call back", app.ActFramework.Notes.GetNotes(Contact(Support.Bob)).Single().Text);
        Assert.Equal(file, app.ActFramework.Histories.GetHistories(Contact(Support.Bob)).Single().Attachment.Path);
    }

    [Fact]
    public void P4_IsLoginOutsideTheHistoryView_ShowsTheHintWithItsImage()
    {
        CommandForm form = LoadCommandForm();
        app.LoadView("Act.UI.IContactDetailView", "Contact Detail");
        bool hasImage = false;
        string reply = null;
        // Outside the history view, ISLOGIN|1 shows a hint box instead; the handler checks that
        // its picture box holds an image and clicks OK to close it, and the reply is empty with
        // the state NotReady.
        Support.WhenShown<frmMessageBox>(hint =>
        {
            hasImage = hint.Controls.OfType<PictureBox>().Single().Image != null;
            Support.Click(hint, "&OK");
        }, () => reply = Support.Send(form, "ISLOGIN|1"));
        Assert.True(hasImage);
        Assert.Equal("", reply);
        Assert.Equal(PluginState.NotReady, form.State);
    }
}
