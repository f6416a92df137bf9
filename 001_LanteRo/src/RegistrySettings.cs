/*
 * Reads and writes named values under a fixed subkey of HKEY_CURRENT_USER, reporting failures as
 * null or false instead of throwing. ShowErrors affects only CollectException, which then shows a
 * message box.
 */
using System;
using Microsoft.Win32;
using System.Windows.Forms;

namespace LanteRo
{
	public class RegistrySettings
	{
		public string valueName;
		public string registryPath;

		public bool ShowErrors;

		public RegistrySettings()
		{
			valueName = "Error";
			registryPath = @"SOFTWARE\Norraren\PxAct";
                        ShowErrors=false;
		}//end() RegistrySettings

		private void CollectException(Exception eLog, String sInput)
		{
			if (this.ShowErrors == true)
			{
				System.Windows.Forms.MessageBox.Show( eLog.Message, sInput, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
			}
		}//end() CollectException

		/// <summary>
		/// Returns null when the subkey does not exist, when the value is absent, or on any
		/// exception.
		/// </summary>
		public object ReadValue(String strRegValueName)
		{
			try
			{
				object objOut;
				Microsoft.Win32.RegistryKey rkRoot = Microsoft.Win32.Registry.CurrentUser;
				Microsoft.Win32.RegistryKey newKey;

				newKey = rkRoot.OpenSubKey(registryPath);

				if (null == newKey)
					return null;

				objOut = newKey.GetValue(strRegValueName);

				newKey.Close();
				rkRoot.Close();
	
				return objOut;
			}
			catch (Exception e)
			{
				return null;
			}
		}//end() ReadValue

		/// <summary>
		/// CreateSubKey opens the subkey or creates it if missing, so the first write also creates
		/// the path.
		/// </summary>
		public bool WriteValue(String strRegValueName, object objRegValue)
		{
			try
			{
				Microsoft.Win32.RegistryKey rkRoot = Microsoft.Win32.Registry.CurrentUser;
				Microsoft.Win32.RegistryKey newKey;
			
				newKey = rkRoot.CreateSubKey(registryPath);
				
				newKey.SetValue(strRegValueName, objRegValue);
				newKey.Close();
				rkRoot.Close();
				
				return true;
			}
			catch(Exception e)
			{
				return false;
			}
		}//end() WriteValue
	}
}
