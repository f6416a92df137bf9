/*
 * Runs as an Act plugin. On load it creates the hidden FrmActWrapper command form and hooks
 * application events. A shared flag, mirrored into the form, records whether a contact detail or
 * list view has loaded since logon, which lets the form's GetData work. When a contact is removed
 * from the current contact list, its ID is appended to two text files in a working directory read
 * from the registry. One file is named after the current database and holds only the ID; the other
 * is shared and holds "ID|database". OnUnLoad removes the handlers that OnLoad added.
 */
using System;
using Act.UI ;
using Act.Shared.Collections ;
using Act.Framework ;
using Act.Framework.Contacts;

public class PxPluginAppEx : IPlugin
	{
		private  Act.UI.ActApplication	ACTAPP;		
		private PxAct7PluginEx.FrmActWrapper PxForm;
		private string m_csCopyRight  ;
		private Contact m_Contact = null;
		private bool bContDetViewflag = false;	

		public PxPluginAppEx()
		{
			m_csCopyRight = "Copyright ©1998 - 2006 dalroVel Inc. All rights reserved." ;
		}
		/// <summary>
		/// ACTAPP is stored before the handlers are attached, because every handler reads it.
		/// </summary>
		public  void OnLoad(ActApplication   APP)
		{
			
			ACTAPP = APP ;
			APP.ViewLoaded += new Act.UI.ViewEventHandler(APP_ViewLoaded);
			APP.ViewUnloaded += new Act.UI.ViewEventHandler(APP_ViewUnloaded);
			APP.AfterLogon +=new EventHandler(AfterLogon);
			APP.BeforeLogoff +=new EventHandler(BeforeLogoff);

			///////////////////////////////////////
			//  PxForm is a form to be used to communicate 
			//  with external applications.  APP is a 
			//  reference to an instance of the Act 
			//  application              
			///////////////////////////////////////

			PxForm = new PxAct7PluginEx.FrmActWrapper(APP);
			PxForm.ACTFM =ACTAPP.ActFramework ;
			// Show creates the form's window, and Hide then keeps it invisible while it stays
			// available as a command target.
			PxForm.Show();
			PxForm.Hide();			
		}

			
		public void OnUnLoad()
		{
			// Removing with new delegate instances works because delegates compare equal by target
			// and method.
			ACTAPP.ViewLoaded -= new Act.UI.ViewEventHandler(APP_ViewLoaded);
			ACTAPP.ViewUnloaded -= new Act.UI.ViewEventHandler(APP_ViewUnloaded);
			ACTAPP.AfterLogon -= new EventHandler(AfterLogon);
			ACTAPP.BeforeLogoff -= new EventHandler(BeforeLogoff);
			PxForm.Close();
		}

		private void AfterLogon(object sender,System.EventArgs e)
		{
		}
		private void BeforeLogoff(object sender,System.EventArgs e)
		{			
			// Clears both copies so that GetData returns 0 until a contact view loads again after
			// the next logon.
			bContDetViewflag = false;
			PxForm.bContDetViewflag =false ;
		}
		private void APP_ViewLoaded(Object sender , ViewEventArgs e)
		{			
			// Each view load adds one RemoveComplete subscription and each view unload removes
			// one.
			ACTAPP.ApplicationState.CurrentContactList.RemoveComplete +=new DataListChangeEventHandler(CurrentContactList_RemoveComplete);
			string sViewName = e.View.InterfaceDisplayName();
			// The flag is set for either display name and is cleared only before logoff.
			if(sViewName =="Contact Detail" || sViewName =="Contact List")
			{
				bContDetViewflag = true;
				PxForm.bContDetViewflag = true ;
			}

		}

		private void APP_ViewUnloaded(object sender, ViewEventArgs e)
		{
			ACTAPP.ApplicationState.CurrentContactList.RemoveComplete -= new DataListChangeEventHandler(CurrentContactList_RemoveComplete);
		}

		/// <summary>
		/// Read registry value workdir
		/// </summary>
		/// <returns></returns>
		string ReadWorkingDir()
		{
			// Reads the WorkDir value from a subkey of HKEY_LOCAL_MACHINE; an empty result means
			// the callers skip logging.
			Microsoft.Win32.RegistryKey regKey = null;
			Microsoft.Win32.RegistryKey regSubKey = null;

			try
			{

				regKey = Microsoft.Win32.Registry.LocalMachine;

				regSubKey = regKey.OpenSubKey("SOFTWARE\\dalroVel\\Act8");

				if(regSubKey == null)
				{
					regKey.Close();
					return "";
				}				
				//working dir 
				string sPath = regSubKey.GetValue("WorkDir",  "").ToString();                    
				regSubKey.Close();
				regKey.Close();
				return sPath; 
				
			}
			catch(Exception)
			{
				if(regSubKey != null)
				{
					regSubKey.Close();
				}
				if(regKey != null)
				{
					regKey.Close();
				}
				return "";
			}

		}
		private void CurrentContactList_RemoveComplete(object sender, DataListChangeEventArgs dataListChangeEventArgs)
		{
			try
			{
				
				m_Contact = (Contact)dataListChangeEventArgs.Item;
                
				// If the item is not a Contact the error is swallowed; the second log is written even
				// if the first throws.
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
		/// Appends the bare contact ID to a per-database file: a CurrentDatabase of "Sales.data"
		/// gives WorkDir + "\SalesActDeletedRecords.txt".
		/// </summary>
		private void ActDeletedRecordsForPRD(string strContactID)
		{
			string sWorkDir ;
			string strFilename = "ActDeletedRecords.txt";

					
			sWorkDir = ReadWorkingDir();
			if(sWorkDir.Length == 0)
			{
				return ;
            }

            string sCurDB = ACTAPP.ActFramework.CurrentDatabase;
            int npos = sCurDB.LastIndexOf(".");
			if(npos >-1)
			{
                sCurDB = sCurDB.Substring(0,npos);
			}
			strFilename = "\\" + sCurDB + strFilename ;


			
			// FileMode.Append creates the file if needed and writes at its end; an exception from
			// opening it, for example a missing directory, is not caught here and reaches the
			// caller.
			System.IO.FileStream		fs = new System.IO.FileStream(sWorkDir + strFilename ,
				System.IO.FileMode.Append,					//append to the existing one.
				System.IO.FileAccess.Write);

			System.IO.StreamWriter sw = new System.IO.StreamWriter(fs);


			try
			{
				sw.WriteLine(strContactID);	
				sw.Close();
				fs.Close();
			}
			catch (Exception)
			{
				sw.Close();
				fs.Close(); 
				
				return ;
			}



		}

		/// <summary>
		/// Appends to one shared file for all databases, so each line names its database, e.g.
		/// "&lt;guid&gt;|Sales" for "Sales.data".
		/// </summary>
		private  void  ActDeletedRecordsForEXE(string strContactID)
		{
			string sWorkDir ;
			string strFilename = "\\ActDeletedRecords.txt";
			string strRecord = "";
			
			
					
			sWorkDir = ReadWorkingDir();
			if(sWorkDir.Length == 0)
			{
				return ;
            }
            string sCurDB = ACTAPP.ActFramework.CurrentDatabase;
            int npos = sCurDB.LastIndexOf(".");
            if (npos > -1)
            {
                sCurDB = sCurDB.Substring(0, npos);
            }
            System.IO.FileStream fs = new System.IO.FileStream(sWorkDir + strFilename,
                System.IO.FileMode.Append,					//append to the existing one.
                System.IO.FileAccess.Write);

            System.IO.StreamWriter sw = new System.IO.StreamWriter(fs);



			try
			{			//The Syntax of guid|db
				strRecord =strContactID + "|" + sCurDB ;
				sw.WriteLine(strRecord);
				sw.Close();
				fs.Close();
			}
			catch (Exception )
			{
				sw.Close();
				fs.Close(); 
				
				return ;
			}


				
		}
		
	}
