/*
 * Appends timestamped lines to a text log file and rotates the file once it reaches 512000 bytes.
 * The constructor opens the writer unless the path is empty. WriteEntry checks the size before
 * every line; rotation closes the writer, copies the file to a '.old' copy, deletes it and reopens
 * a fresh one through Open. m_bDisposed is true while a writer is open and decides whether Close2
 * closes anything, and the finalizer calls Close2.
 */
using System;
using System.IO;

namespace LanteRo
{
        public class FileLogger
        {
                private String m_LogFilePath = String.Empty;
                private bool m_bDisposed = false;
                private StreamWriter m_SW_Log = null;

		public FileLogger(String sLogFilePath)
		{
			m_LogFilePath = sLogFilePath;
			if (sLogFilePath.Length == 0)
				return;

			Open();
		}

                ~FileLogger()
                {
			Close2();
                }

                public String LogFilePath
                {
                        get
                        {
                                return m_LogFilePath;
                        }
                        set
                        {
                                m_LogFilePath = value;
                        }
                }

		#region Create/Close Logging File
                /// <summary>
                /// The directory is the part before the last backslash, so a path without one makes
                /// Substring throw and Open return false. If the first StreamWriter fails, any open
                /// writer is closed and the open is retried once; a second failure also returns
                /// false.
                /// </summary>
                public bool Open()
                {
                        try
                        {
                                if (LogFilePath.Length == 0)
                                        return false;
			
                                String sDirPath = LogFilePath;
                                int index = sDirPath.Trim().LastIndexOf("\\");
                                String sDir = sDirPath.Trim().Substring(0, index);

				// If the directory does not exist, let's create it.
                                if(false == CreateDirectory(sDir))
                                        return false;

				try
				{
					m_SW_Log = new StreamWriter(LogFilePath, true);
				}
				catch (Exception)
				{
					Close2();
					m_SW_Log = new StreamWriter(LogFilePath, true);
				}
                                
				m_bDisposed = true;
                                return true;
                        }
                        catch(Exception e)
                        {
                                return false;
                        }
                }//Open()

                /// <summary>
                /// Returns false on any failure, including a call when no writer was ever opened.
                /// Each line has the form "*** Mmm dd time *** message *** " and is flushed at once
                /// so it reaches the file immediately.
                /// </summary>
                public bool WriteEntry(String sLogMessage)
                {
                        try
                        {
				int i = -1;

				this.DeleteAndRenameBigFile(LogFilePath);

				String sRunDate = System.DateTime.Now.ToString("D", new System.Globalization.CultureInfo("en-US"));
				String dateTime = sRunDate;
				i = sRunDate.IndexOf(",");
                                // The en-US long date has the form "weekday, month day, year": the
                                // three letters after ", " give the month, and the two characters
                                // after the next space give the day.
                                dateTime = sRunDate.Substring(i+2, 3) + " "; // Get the Month
				sRunDate = sRunDate.Substring(i+2);
				i = sRunDate.IndexOf(" ");
                                dateTime = dateTime + sRunDate.Substring(i+1, 2) + " "; // Get the Day of Month
                                dateTime = dateTime + System.DateTime.Now.ToLongTimeString(); // Get the time
	
				m_SW_Log.WriteLine("*** " + dateTime + " *** " + sLogMessage + " *** " );
                                m_SW_Log.Flush();

                                return true;
                        }
                        catch(Exception e)
                        {
                                return false;
                        }
                }//WriteEntry()

                /// <summary>
                /// Clears the flag before closing, so a second call, including the one from the
                /// finalizer, returns false instead of closing again.
                /// </summary>
                public bool Close2()
                {
                        try
                        {
                                if(m_bDisposed == true)
                                {
                                        m_bDisposed = false;
                                        m_SW_Log.Close();
                                        return true;
                                }
                                else
                                {
                                        return false;
                                }
                        }
                        catch(Exception e)
                        {
                                return false;
                        }
		}//Close2()
                #endregion

		#region Private area
		/// <summary>
		/// At 512000 bytes or more, the file is copied over any earlier '.old' file with the same
		/// base name, then deleted and reopened empty. The writer is closed first because the open
		/// StreamWriter holds the file. Exceptions return false, which WriteEntry ignores.
		/// </summary>
		private bool DeleteAndRenameBigFile(String sLogFilePath)
		{
			String sOldFile = String.Empty;
			String sNewFile = String.Empty;

			try
			{
				FileInfo li_LogFile = new FileInfo(sLogFilePath);
				if ((li_LogFile.Exists == true) && (li_LogFile.Length >= 512000))
				{
					sNewFile = sLogFilePath;
					
					sNewFile = Path.ChangeExtension(sNewFile, ".old");
					Close2();
					System.IO.File.Copy(sLogFilePath, sNewFile, true);

					li_LogFile.Delete();
					Open();
				}
	
				return true;
			}
			catch (Exception e)
			{
				return false;
			}
		}//DeleteAndRenameBigFile

		private bool CreateDirectory(String sDir)
		{
			try
                        {
                        	if(!System.IO.Directory.Exists(sDir))
                                {
                                	System.IO.Directory.CreateDirectory(sDir);
                                }
				return true;
                        }
                        catch(Exception e)
                        {
                                return false;
                        }
		}//CreateDirectory
		#endregion

	}
}
