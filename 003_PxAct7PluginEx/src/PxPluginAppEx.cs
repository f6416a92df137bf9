/*
 * Hooks the host application's view, logon and logoff events and keeps a hidden wrapper form alive
 * for the plugin's lifetime. When a view loads, it subscribes to removals on the current contact
 * list. If the view is a contact detail or list view, it also sets a flag on both itself and the
 * form, and logoff clears that flag. Each removed contact's ID is appended to two text logs in a
 * working directory read from the local machine registry. One log is per database and holds bare
 * IDs; the other is shared and holds the ID and database name joined by a pipe. Nothing is logged
 * when that registry value is missing or unreadable.
 */
using System;
using Act.UI;
using Act.Framework.Contacts;
using Microsoft.Win32;

/// <summary>
/// Plugin for ACT! that hosts the wrapper form, tracks whether a contact view is loaded
/// and records the IDs of deleted contacts.
/// </summary>
public class PxPluginAppEx : IPlugin
{
    // private data variables
    private ActApplication ACTAPP;
    private PxAct7PluginEx.FrmActWrapper PxForm;

    /// <summary>
    /// Set when a contact detail or list view loads and cleared only at logoff; unloading a view
    /// leaves it set.
    /// </summary>
    private bool bContDetViewflag;

    // Private Members
    private string m_csCopyRight = "Copyright ©1998 - 2006 dalroVel Inc. All rights reserved."; // Copyright Message

    public PxPluginAppEx()
    {

    }

    #region implementation of methods defined in the ACT!.UI.IPlugin interface

    /// <summary>
    /// Called by the ACT host when the plugin is loaded.
    /// </summary>
    /// <param name="APP">A reference to the application object, so we can add menu items and act on events.</param>
    public void OnLoad(ActApplication APP)
    {
        ACTAPP = APP;

        APP.ViewLoaded += new Act.UI.ViewEventHandler(APP_ViewLoaded);
        APP.ViewUnloaded += new Act.UI.ViewEventHandler(APP_ViewUnloaded);
        APP.AfterLogon += new EventHandler(AfterLogon);
        APP.BeforeLogoff += new EventHandler(BeforeLogoff);

        // The form gets the application first and the framework right after, before it is shown.
        PxForm = new PxAct7PluginEx.FrmActWrapper(APP);
        PxForm.ACTFM = ACTAPP.ActFramework;

        // The form is created here so that it exists from the start, but it is not displayed until required.
        PxForm.Show();
        PxForm.Hide();

    }

    /// <summary>
    /// Called by the ACT host when the plugin is unloaded.
    /// </summary>
    public void OnUnLoad()
    {
        // Removing a new delegate instance works because removal matches on target and method, not
        // on instance identity.
        ACTAPP.ViewLoaded -= new Act.UI.ViewEventHandler(APP_ViewLoaded);
        ACTAPP.ViewUnloaded -= new Act.UI.ViewEventHandler(APP_ViewUnloaded);
        ACTAPP.AfterLogon -= new EventHandler(AfterLogon);
        ACTAPP.BeforeLogoff -= new EventHandler(BeforeLogoff);
        PxForm.Close();
    }

    void AfterLogon(object sender, EventArgs e)
    {
    }

    void BeforeLogoff(object sender, EventArgs e)
    {
        bContDetViewflag = false;
        PxForm.bContDetViewflag = false;
    }

    void APP_ViewLoaded(object sender, ViewEventArgs e)
    {
        // Each view load adds one subscription and each unload removes one, so loads and unloads
        // must pair or one deletion is logged more than once.
        ACTAPP.ApplicationState.CurrentContactList.RemoveComplete += new Act.Shared.Collections.DataListChangeEventHandler(CurrentContactList_RemoveComplete); 
        string csViewName = e.View.InterfaceDisplayName();

        // Exact, case-sensitive match on the display name.
        if (csViewName == "Contact Detail" || csViewName == "Contact List")
        {
            bContDetViewflag = true;
            PxForm.bContDetViewflag = true;
        }
    }

    void APP_ViewUnloaded(object sender, ViewEventArgs e)
    {
        ACTAPP.ApplicationState.CurrentContactList.RemoveComplete -= new Act.Shared.Collections.DataListChangeEventHandler(CurrentContactList_RemoveComplete);
    }

    /// <summary>
    /// Returns the WorkDir value from the plugin's HKLM subkey. It returns an empty string when the
    /// subkey or value is missing or any exception occurs, and both callers then skip logging.
    /// </summary>
    private string ReadWorkingDir()
    {
        RegistryKey WorkKey = null;
        RegistryKey ActWorkKey = null;

        try
        {
            WorkKey = Registry.LocalMachine;
            ActWorkKey = WorkKey.OpenSubKey("SOFTWARE\\dalroVel\\Act8");
            if (ActWorkKey == null)
            {
                WorkKey.Close();
                return ""  ;
            }
            string retString = ActWorkKey.GetValue("WorkDir", "").ToString();
            ActWorkKey.Close();
            WorkKey.Close();
            return retString;
        }
        catch (Exception)
        {
            if (ActWorkKey != null)
            {
                ActWorkKey.Close();
            }
            if (WorkKey != null)
            {
                WorkKey.Close();
            }
            return "";
        }
    }

    private Act.Framework.Contacts.Contact m_Contact;
    /// <summary>
    /// An item that is not a Contact fails the cast, and that exception, like any from the loggers,
    /// is swallowed.
    /// </summary>
    void CurrentContactList_RemoveComplete(object sender, Act.Shared.Collections.DataListChangeEventArgs dataListChangeEventArgs)
    {
        try
        {
            m_Contact = (Contact)dataListChangeEventArgs.Item;
            // Both logs are written per deleted contact; the second is written even if the first
            // throws.
            try
            {
                ActDeletedRecordsForPRD(m_Contact.ID.ToString());
            }
            finally
            {
                ActDeletedRecordsForEXE(m_Contact.ID.ToString());
            }
        }
        catch(Exception)
        {
        }
    }

    /// <summary>
    /// Per-database log: for current database "Sales.pad" and ID X, the line "X" is appended to
    /// WorkDir + "\SalesActDeletedRecords.txt".
    /// </summary>
    private void ActDeletedRecordsForPRD(string strContactID)
    {
        string strpath;
        String filename = "ActDeletedRecords.txt";
        
        strpath = this.ReadWorkingDir();
        if (strpath.Length == 0)
        {
            return;
        }

        string database = ACTAPP.ActFramework.CurrentDatabase;
        // Only the last dot starts the extension; a name with no dot is used whole.
        int i = database.LastIndexOf(".");
        if(i > -1)
            database = database.Substring(0, i);
        filename = "\\" + database + filename;

        // Append mode creates the file if it is missing. The stream opens outside the try, so an
        // open failure propagates to the removal handler.
        System.IO.FileStream fs = new System.IO.FileStream(strpath + filename, System.IO.FileMode.Append, System.IO.FileAccess.Write);
        System.IO.StreamWriter sw = new System.IO.StreamWriter(fs);
        try
        {
            sw.WriteLine(strContactID);
            sw.Close();
            fs.Close();
            return;
        }
        catch (Exception)
        {
            sw.Close();
            fs.Close();
            return;
        }
    }

    /// <summary>
    /// Shared log across databases: for "Sales.pad" and ID X, it appends "X|Sales" to WorkDir +
    /// "\ActDeletedRecords.txt".
    /// </summary>
    private void ActDeletedRecordsForEXE(string strContactID)
    {
        string strpath;
        String filename = "\\ActDeletedRecords.txt";

        strpath = this.ReadWorkingDir();
        if (strpath.Length == 0)
        {
            return;
        }

        string strLine;
        string database = ACTAPP.ActFramework.CurrentDatabase;
        int i = database.LastIndexOf(".");
        if (i > -1)
            database = database.Substring(0, i);

        System.IO.FileStream fs = new System.IO.FileStream(strpath + filename, System.IO.FileMode.Append, System.IO.FileAccess.Write);
        System.IO.StreamWriter sw = new System.IO.StreamWriter(fs);
        try
        {
            strLine = strContactID + "|" + database;

            sw.WriteLine(strLine);
            sw.Close();
            fs.Close();
            return;
        }
        catch (Exception)
        {
            sw.Close();
            fs.Close();
            return;
        }
    }
    #endregion
}
