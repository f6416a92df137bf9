using System.Windows.Forms;
using System;
using System.IO;
using Act.Framework.Contacts;
using Act.Shared.Collections;
using Act.UI;
using Microsoft.Win32;
using PxAct7PluginEx;

public class ContactIdExportPlugin : Act.UI.IPlugin
{
  private Act.UI.ActApplication actApp; // Act application we are doing our work on
  private PxAct7PluginEx.CommandForm commandForm;
  private string copyright;
  private Act.Framework.Contacts.Contact deletedContact = null;

  public ContactIdExportPlugin()
  {
    copyright = "Copyright ©1998 - 2006 Example Software Inc. All rights reserved.";
  }

  public void OnLoad(Act.UI.ActApplication APP)
  {
    actApp = APP;

    APP.ViewLoaded += new Act.UI.ViewEventHandler(OnViewLoaded);
    APP.ViewUnloaded += new Act.UI.ViewEventHandler(OnViewUnloaded);

    commandForm = new PxAct7PluginEx.CommandForm(APP);
    commandForm.framework = actApp.ActFramework;
    commandForm.Show();
    commandForm.Hide();
  }

  public void OnUnLoad()
  {
    actApp.ViewLoaded -= new Act.UI.ViewEventHandler(OnViewLoaded);
    actApp.ViewUnloaded -= new Act.UI.ViewEventHandler(OnViewUnloaded);
    commandForm.Close();
  }

  #region Event Handlers
  private void OnViewLoaded(object sender, Act.UI.ViewEventArgs e)
  {
    this.actApp.ApplicationState.CurrentContactList.RemoveComplete += OnContactRemoved;
  }

  private void OnViewUnloaded(object sender, Act.UI.ViewEventArgs e)
  {
    this.actApp.ApplicationState.CurrentContactList.RemoveComplete -= OnContactRemoved;
  }

  /// <summary>
  /// Reads registry value to get a path where to store the contact IDs
  /// When this path has been resolved the contact IDs are written 
  /// into a file so that the external app can see the contact being
  /// deleted in ACT! :)
  /// </summary>
  private string GetDataFolder()
  {
    RegistryKey rootKey = null;
    RegistryKey settingsKey = null;
    try
    {
      rootKey = Registry.LocalMachine;
      settingsKey = rootKey.OpenSubKey("SOFTWARE\\Dormerel\\p3 Express\\Settings");
      if (settingsKey == null)
      {
        rootKey.Close();
        return "";
      }
      string dataFolder = settingsKey.GetValue("PipelinerExpressDataFolder", "").ToString();
      settingsKey.Close();
      rootKey.Close();
      return dataFolder;
    }
    catch (System.Exception)
    {
      if (settingsKey != null)
      {
        settingsKey.Close();
      }
      if (rootKey != null)
      {
        rootKey.Close();
      }
      return "";
    }
  }
  #endregion

  /// <summary>
  /// Writes contact ID into a file so that the external app can see the deleted contact
  /// </summary>
  private void OnContactRemoved(object sender, Act.Shared.Collections.DataListChangeEventArgs e)
  {
    string sFullPath = GetDataFolder(); // path where file should be written
    if (sFullPath.Length == 0) // no path, no write
    {
      return;
    }

    //Create the Filestream and Streamwriter to append the deleted contact ID
    FileStream fs = new FileStream(sFullPath + "\\DeletedContact.txt", FileMode.Append, FileAccess.Write);
    StreamWriter sw = new StreamWriter(fs);
    try
    {
      deletedContact = (Act.Framework.Contacts.Contact)e.Item;
      sw.WriteLine(deletedContact.ID.ToString());
      sw.Close();
      fs.Close();
    }
    catch (System.Exception)
    {
      sw.Close();
      fs.Close();
    }
    return;
  }
}
