using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Act.Framework;
using Act.Framework.Activities;
using Act.Framework.Contacts;
using Act.Framework.Lookups;
using LanteRo;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

static class Support
{
    public const string Ann = "2a6f5e10-3c1d-4b8e-8f00-000000000001";
    public const string Bob = "2a6f5e10-3c1d-4b8e-8f00-000000000002";
    public const string Carla = "2a6f5e10-3c1d-4b8e-8f00-000000000003";
    public const string Call = "6d0e9b7a-1111-4c2d-9e3f-000000000001";

    /// <summary>A fresh copy of the sample database in a folder of its own.</summary>
    public static string WriteDatabase()
    {
        string path = Path.Combine(NewFolder(), "Sales.xml");
        File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample.xml"), path);
        return path;
    }

    private static readonly List<string> folders = new List<string>();

    public static string NewFolder()
    {
        string folder = Path.Combine(Path.GetTempPath(), "lantero-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        folders.Add(folder);
        return folder;
    }

    /// <summary>Removes the folders the test made.</summary>
    public static void RemoveFolders()
    {
        foreach (string folder in folders)
            Directory.Delete(folder, true);
        folders.Clear();
    }

    public static frmLanteRo LoggedOn()
    {
        frmLanteRo form = new frmLanteRo();
        form.Initialize();
        ((IdalroVelAct2005)form).Login(WriteDatabase(), "Ann Lee", "secret");
        return form;
    }

    /// <summary>The settings string of a task: capture mode, lookup fields, dialog kind and the flags the tests use.</summary>
    public static string Settings(int mode, string lookupFields = "39", int dialog = 2, int dirty = 0, string extra = "")
    {
        return "iViewMode'0;nMode'0;bShowSplash'1;bUseDefaultConfig'0;bRetainCaseFields'0;nDefaultEntity'0;bNeedTemplateNames'0;"
            + "bNeedIndividualTemplateNames'0;bNeedMatterTemplateNames'1;bNeedFileTemplateNames'0;nGridDefaultRowToDisplay'" + mode
            + ";sIndvCBArrayString'" + lookupFields + ";sTaskCBArrayString'6;nSPEmailAddressesMapping'" + dialog
            + ";bEnableSPDecisionLetter'" + dirty + extra;
    }

    /// <summary>A capture message: display name at 4, company at 6, last name at 39.</summary>
    public static string Capture(string name, string company, string lastName)
    {
        string[] parts = Enumerable.Repeat("", 40).ToArray();
        parts[0] = "NewContact@Capture";
        parts[4] = name;
        parts[6] = company;
        parts[39] = lastName;
        return string.Join("|", parts);
    }

    public static Contact Contact(ActFramework framework, string id)
    {
        return framework.Contacts.GetContactsByID(null, new Guid[] { new Guid(id) })[0];
    }

    /// <summary>All the companies of the database, through a lookup that every company passes.</summary>
    public static int CompanyCount(ActFramework framework)
    {
        return framework.Lookups.LookupCompaniesReplace(new Criteria[] {
            new Criteria(LogicalOperator.End, 1, 0, framework.Lookups.GetCriteriaColumn("Name", true), OperatorEnum.EqualTo, "") }).GetCompanies().Count;
    }

    public static T Field<T>(object owner, string name)
    {
        return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
    }

    /// <summary>Writes the command into the hidden form's label, raises its button's Click and reads the label back.</summary>
    public static string Send(Form form, string command)
    {
        Label label = form.Controls.OfType<Label>().First();
        label.Text = command;
        typeof(Button).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form.Controls.OfType<Button>().First(), new object[] { EventArgs.Empty });
        return label.Text;
    }

    /// <summary>Runs the action, answering the first modal form of type T that opens with the given handler.</summary>
    public static void WhenShown<T>(Action<T> answer, Action action) where T : Form
    {
        Timer timer = new Timer { Interval = 100 };
        int ticks = 0;
        timer.Tick += (s, e) =>
        {
            T shown = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
            if (shown != null && ticks++ == 0)
                answer(shown);
            else if (shown != null && ticks > 50)
                shown.Close();
        };
        timer.Start();
        try
        {
            action();
        }
        finally
        {
            timer.Dispose();
        }
    }

    public static void Click(Form form, string text)
    {
        form.Controls.OfType<Button>().First(b => b.Text == text).PerformClick();
    }
}

/// <summary>frmLanteRo logged on to a fresh copy of the sample, seen through its two interfaces.</summary>
public abstract class LanteRoTest : IDisposable
{
    protected readonly frmLanteRo form = Support.LoggedOn();
    protected IdalroVelAct2005 Api { get { return form; } }
    protected IeGrabberAct2005 Tasks { get { return form; } }

    public void Dispose()
    {
        Api.CloseLog();
        Support.RemoveFolders();
    }
}

/// <summary>An import plug-in that schedules one call with the contact it is given.</summary>
public class CallScheduler : IImportPlugin
{
    public Activity[] Setup(ActFramework framework, Contact contact)
    {
        return new Activity[] { framework.Activities.CreateActivity(framework.Activities.GetDefaultActivityType(), contact, "Imported") };
    }
}
