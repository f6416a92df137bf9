/*
 * Carries out the Act side of an inbound email. ProcessContact picks the contact and, depending on
 * settings, adds a note, a history and a field value; StartImport loads attachment plugins for it;
 * AttachFile and AddNote store the email against it. The contact stays in currentContact, so
 * ProcessContact must run before the other steps can reach a contact. isDirty blocks the import,
 * attach and note steps. Requests to another process go out as text set on a child of a window
 * found by its title, followed by a WM_COMMAND to that window.
 */
namespace LanteRo
{
	using Act.Framework;
	using Act.Framework.Contacts;
	using Act.Framework.Histories;
	using Act.Framework.Lookups;
	using Act.Framework.Notes;
	using Act.Framework.SupplementalFiles;
	using Act.Shared.Collections;
	using Microsoft.Win32;
	using System;
	using System.Windows.Forms;

	public partial class frmLanteRo : Form, IdalroVelAct2005
	{

		/// <summary>
		/// Returns 1 even when no contact was found, and 0 only if something throws; only the first
		/// contact of the lookup is used.
		/// </summary>
		public int ProcessContact(ContactLookup oContactLookup)
		{
			try //to lookup the contact
			{
				if (logger != null)
					logger.WriteEntry("trace LookupContact via ContactLookup");

				currentContact = oContactLookup.GetContacts((SortCriteria[])null)[0];

				if (currentContact != null)
				{
					// Activity recording runs only when SPEventTemplateCode is 1. The note and the
					// history then each need their own setting equal to 1, and both use the same
					// text.
					if (settings.SPEventTemplateCode == 1)
					{
						if (logger != null)
							logger.WriteEntry("ADU 1");

						SetContactField(currentContact, "&Pursue", "", true);

						string sNewActivityNote = "Edit this test and review the from the Email From field below" + dataSource.GetPart39();
						if (logger != null)
							logger.WriteEntry("Note [" + sNewActivityNote + "]");

						//Notes
						if (settings.SPClaimTypeCodeMapCode == 1)
						{
							if (logger != null)
								logger.WriteEntry("Note is true");

							NoteType oNoteType = new NoteType(SystemNoteType.Note);
							if (oNoteType != null && sNewActivityNote != null && currentContact != null)
							{
								currentNote = Framework.Notes.CreateNote(oNoteType, sNewActivityNote, DateTime.Now, false, currentContact);
								currentNote.Update();
							}
							else
								if (logger != null)
									logger.WriteEntry("Cant get note object at thils time so didn't create note");
						}

						//history
						if (settings.SetExactScreenContactPos == 1)
						{
							if (logger != null)
								logger.WriteEntry("Adding a history");

							HistoryType h = null;
                            // The history type is looked up by its name; if none is found, the
                            // history is skipped and only logged.
                            h = Framework.Histories.GetHistoryType("E-e");
							if (h != null && currentContact != null)
							{
								History oNewHistory = Framework.Histories.CreateHistory(currentContact, Guid.Empty, h, false, DateTime.Now, DateTime.Now, "PxAct history", sNewActivityNote);
								oNewHistory.Update();
							}
							else
								if (logger != null)
									logger.WriteEntry("error creating history");
						}
					}
					else
					{
						if (logger != null)
							logger.WriteEntry("No Activity added");
					}

					//What kind of activity
					if (settings.SPDecisionLetterNote == 1)
					{
						if (logger != null)
							logger.WriteEntry("Checking on activity type to use");

						// The field name comes from GetFieldValue for the configured number; an
						// empty result skips writing SPPAClientName into the contact.
						string sNoteType = GetFieldValue(Convert.ToInt32(settings.CdbnStgEmailAddressesMapping));
                       
						if (sNoteType.Length > 0)
							SetContactField(currentContact, sNoteType, settings.SPPAClientName, true);

                    }
                    else
                    {
						if (logger != null)
							logger.WriteEntry("Using default activity from user prefrences");
					}

				}
				else
				{
					if (logger != null)
						logger.WriteEntry("No contact found so this email will be added to recent email list for processing later");
				}

				//Save the Contact so that any changes made are saved.
                 if (currentContact != null) currentContact.Update();

				return 1; //Success
			}
			catch (Exception e) //Failed to lookup the contact
			{
				if (logger != null)
					logger.WriteEntry("Error:" + e.Message + "Failed to lookup the contact");

				return 0; //Error
			}
		}

		public string GetCurrentDatabasePath()
		{
			RegistryKey resultRootKeyAct = null;
			RegistryKey resultSubKeyAct = null;
			try
			{
				resultRootKeyAct = Registry.CurrentUser;
			    // Reads the most recently opened database file from the current user's registry; a
			    // missing key or any error returns an empty string.
			    resultSubKeyAct = resultRootKeyAct.OpenSubKey(@"Software\Interaction\Act!\v12\FileOpener");
				if (resultSubKeyAct == null)
				{
					resultRootKeyAct.Close();

					// Every path clears isLoggedIn, so after this call AttachFile and AddNote skip
					// ReleaseContact until something sets the flag again.
					isLoggedIn = false;

					return "";
				}
				else
				{
					//get the name value from the registry db
					string sName = resultSubKeyAct.GetValue("RecentFile0", "").ToString();

					resultSubKeyAct.Close();
					resultRootKeyAct.Close();

					isLoggedIn = false;

					return sName;
				}
			}
			catch (Exception e)
			{
				// write log
				if (logger != null)
					logger.WriteEntry("Reading Act database:" + e.Message + "Possble cause unable to locate the current database in the registry for this user");

				isLoggedIn = false;

				// Close the keys
				if (resultSubKeyAct != null)
					resultSubKeyAct.Close();

				if (resultRootKeyAct != null)
					resultRootKeyAct.Close();

				return String.Empty;
			}

		}

		private bool IsDatabasePathMatch()
		{
			try
			{
				//Let get the current database path from the registry for this user
				string sProcessDBPath = GetCurrentDatabasePath();

				//Let fetch this Act instance's database path
				string sActDBpath = Framework.ActDatabase.DatabasePath;

				//get a pure path to the database file - regisrty has the file name
				int j = sProcessDBPath.LastIndexOf("\\");
				// Both paths are cut at their last backslash. A registry value of C:\Data\Db.pad
				// becomes C:\Data, and a framework path of C:\Data\Db.pad or C:\Data\ also gives
				// C:\Data.
				if (j > -1) //is there a trailing back slash includeing the file name
					sProcessDBPath = sProcessDBPath.Substring(0, j);

				//Get a pure path to the databse file - act database path has a trailing backslah
				j = -1;
				j = sActDBpath.LastIndexOf("\\");
				if (j > -1) //is there aq trailing back slash
					sActDBpath = sActDBpath.Substring(0, j);

				//Compare paths
				//  0  - the databse path for this user is the same as the path in which this assembly is running from
				//  ^0 (less than 0 ) the databse path for this user is NOT the same as the path in which this assembly is
				//running from so this instance cannot process emails
				if (sActDBpath.CompareTo(sProcessDBPath) == 0)
					return true;
			}
			catch (Exception e)
			{
				// write log
				if (logger != null)
					logger.WriteEntry("Checking Act database:" + e.Message + "Proper database is not open can't continue with import");
			}

			// Reached on a mismatch or an error. CompareTo is case-sensitive, so paths that differ
			// only in letter case do not match, and an empty registry value never matches a
			// non-empty framework path.
			return false;

		}

		/// <summary>
		/// Returns true only after the WM_COMMAND went out. If the child exists but has no next
		/// sibling, the text is still set and false is returned.
		/// </summary>
		private bool SendMessageToWindow(string sWindowText, bool fbolPost)
		{
			try
			{
			    if (sWindowText == null)
			        return false;
					
			    //Get a handle to the formt to be activated, this is the WM_COPYDATA window
			    IntPtr hWnd = FindWindow(null, "ActMailImport WM_COPYDATA");
			    if (hWnd != System.IntPtr.Zero)
			    {
			        // The first child receives the text through WM_SETTEXT. Its next sibling is
			        // the listener, whose handle is passed to the parent window with WM_COMMAND.
			        IntPtr hWndChild = GetWindow(hWnd,5);//GW_CHILD = 5
			        if (hWndChild != System.IntPtr.Zero)
			        {
			            //WM_SETTEXT = 12   
		                int a = SendMessage( hWndChild, 12, 0, sWindowText);

						//GW_HWNDNEXT = 2
						IntPtr hWndListener = GetWindow(hWndChild,2);
			            if (hWndListener != System.IntPtr.Zero)
						{
							// Posting queues the command and returns at once; sending waits until
							// the target window has processed it.
							if (fbolPost)
							{
								//WM_COMMAND = 273
								PostMessage(hWnd, WmCommand, 0, hWndListener);
								return true;
							}
							else
							{
								//WM_COMMAND = 273
								SendMessage(hWnd, WmCommand, 0, hWndListener);
								return true;
							}
						}
			       }
			   }
			}
			catch (Exception e)
			{
				// write log
				if (logger != null)
					logger.WriteEntry("Posting:window" + e.Message + "can't communicate with another instance to do further processing.");

			}

			return false;

		}

		private bool SyncActivityBatch()
		{
			bool bResult;
			try
			{
				// Runs only when not dirty, with at least one queued activity and
				// EnableSPLogClientName on; otherwise it does nothing and still returns true.
				if (!isDirty && attachmentHandler.Activities.Count > 0 && settings.EnableSPLogClientName)
				{
					// isRunning marks the posting step; an exception in between leaves it true.
					isRunning = true;

					if (logger != null)
						logger.WriteEntry(StringResolver.GetString("", 2078025871));

					if (logger != null)
						logger.WriteEntry(StringResolver.GetString("", 816063579));

					// Only the first activity's id is sent, appended after a '|' to a resolved
					// prefix string.
					string sWindowText = StringResolver.GetString("", 2114637941) + '|' + attachmentHandler.Activities[0].ActivityId.ToString();

					//PostMessage the request for the first activity of the batch
		            SendMessageToWindow( sWindowText, true);

					if (logger != null)
						logger.WriteEntry(StringResolver.GetString("", 1317389932));

					isRunning = false;
				}

				bResult = true;
			}
			catch (Exception e)
			{
				if (logger != null)
					logger.WriteEntry(StringResolver.GetString("", 1652600723) + e.Message + StringResolver.GetString("", 628772711));

				bResult = false;
			}

			return bResult;

		}

		private bool SendFlushSignal()
		{
			try
			{
				// Acts only when SkipDocGenTaskFill is set. True then means the message was handed
				// to SendMessageToWindow, whose own result is not checked.
				if (settings.SkipDocGenTaskFill == true)
				{
					if (logger != null)
						logger.WriteEntry("Attempting to pass contact selection over to GlodalExt with 12054 mail selection form");

					if (logger != null)
						logger.WriteEntry("Posting:window");

					// The request is the command name followed by '|' with no further fields.
					string sWindowText = "DoContactSelectForm" + '|';

					//PostMessage the trigger message - a single request asking the selection form to be displayed
		            SendMessageToWindow( sWindowText, true);

					if (logger != null)
						logger.WriteEntry("Posting:window - DONE");

					return true;
				}
			}
			catch (Exception e)
			{
				if (logger != null)
					logger.WriteEntry("Error:" + e.Message + "trying to communicate with another instance to do further processing.");
			}

			return false;

		}

		public bool StartImport(string sEmailBody)
		{
			try
			{
				// A dirty state refuses the import with false before any state is changed.
				if (isDirty == true)
					return false;

				if (logger != null)
					logger.WriteEntry("Initializing and setting up the plugin system");

				//Set the environment
				pendingFilePath = sEmailBody;

				// Each call replaces attachmentHandler, whose Activities list SyncActivityBatch
				// reads later. Plugins are set up with the framework and with currentContact as
				// ProcessContact left it, which may be null.
				attachmentHandler = new AttachmentHandler();

				//pass the logger to the plugin attachmentHandler object
				if (logger != null)
					attachmentHandler.SetLog(logger);

				//What dll plugins are in the process directory
				if (attachmentHandler.LoadPlugins(pendingFilePath))
                {
					//How many did we find
					if (attachmentHandler.GetCountOfPlugins() > 0)
                    {
						//Setup each one found will be the data parameters to send to eacjj dll
						attachmentHandler.SetupPlugins(Framework, currentContact);

						if (logger != null)
							logger.WriteEntry("Plugin processing is complete");

					}
                    else
                    {
						if (logger != null)
							logger.WriteEntry("No plugins available, continuing with normal format processing");
								
					}
						
				}else
                {
					if (logger != null)
						logger.WriteEntry("Error check process directory can't continue - Abort but RETURN TRUE");

				}


				// true is returned whether or not plugins were found or loaded; only an exception
				// gives false.
				return true;
			}
			catch (Exception e)
			{
				if (logger != null)
					logger.WriteEntry("Error:" + e.Message + "trying to communicate with another instance to do further processing.");

				return false;
			}

		}

		private bool AttachFile(string sEmailBodyPath)
		{
			try
			{
				if (isDirty == true)
					return false;

				if (logger != null)
					logger.WriteEntry("Adding attachment");

				//Set the default filename
				string sFileName = "ActInbound";

				//Do we have a filename
				int j = -1;
				// The attachment name is the text after the last backslash: C:\Mail\msg.eml gives
				// msg.eml, and a path with no backslash is used whole.
				j = sEmailBodyPath.LastIndexOf("\\");
				if (j > -1) //is there a trailing back slash includeing the file name
					sFileName = sEmailBodyPath.Substring(j + 1);
				else
					sFileName = sEmailBodyPath;

				if (logger != null)
					logger.WriteEntry("Attachment filename" + sEmailBodyPath + "filename is");

				// Create history and attach the email
				Attachment oNewAttachment;
				if (currentContact != null)
				{
					// ReleaseContact runs first only when isLoggedIn is still set and
					// SkipDocGenQueryFill is on; GetCurrentDatabasePath clears isLoggedIn.
					if (isLoggedIn == true && settings.SkipDocGenQueryFill == true)
						ReleaseContact();

					// The file becomes a history attachment. Then a history of the Attachment type
					// for currentContact is created with it and saved at once, with the full path
					// also passed as the history's text.
					oNewAttachment = Framework.SupplementalFileManager.CreateAttachment(AttachmentMate.History,
						sEmailBodyPath, sFileName, false);
					Framework.Histories.CreateHistory(Framework.Contacts.GetContactAsContactList(currentContact), Guid.Empty, new HistoryType(SystemHistoryType.Attachment), false, DateTime.Now, DateTime.Now,
						sEmailBodyPath, string.Empty, oNewAttachment).Update();

					// Clears the isEditing flag that AddNote sets before it creates its note.
					isEditing = false;

					return true;
				}
				else
				{
					if (logger != null)
						logger.WriteEntry("contact no defined");

					if (logger != null)
						logger.WriteEntry("no attachment was made for this email");

				}
			}
			catch (Exception e)
			{
				if (logger != null)
					logger.WriteEntry("add attachment issue:" + e.Message + "continuing with no attach but with the info in the note");

				return false;
			}

			// Reached when no contact was chosen: nothing is attached and false is returned.
			return false;

		}

		private bool AddNote(string sNotePath)
		{
			try
			{
				if (isDirty == true)
					return false;

				// Notes are added only when ShowSplash is on; the argument itself is the note
				// text, not a file to read.
				if (settings.ShowSplash == false)
					return false;

				// Texts of 64000 characters or more are refused with false. A null argument throws
				// at the length check and also returns false through the catch.
				if (logger != null)
					logger.WriteEntry("Adding a note");

				//Check the note length
				if (sNotePath.Length >= 64000)
				{
					if (logger != null)
						logger.WriteEntry("This Email body file is too large to create a note - stopping");

					return false;
				}

				// isEditing is set before the note is attempted and stays set even when no note is
				// made; AttachFile clears it.
				isEditing = true;

				NoteType oNoteType = new NoteType(SystemNoteType.Note);
				if (oNoteType != null && sNotePath != null && currentContact != null)
				{
					if (isLoggedIn == true && settings.SkipDocGenQueryFill == true)
						ReleaseContact();

					currentNote = Framework.Notes.CreateNote(oNoteType, sNotePath, DateTime.Now, false, currentContact);
					currentNote.Update();
				}
				else
				{
					if (logger != null)
						logger.WriteEntry("Cant get note object at thils time so didn't create note");
				}

				// true is returned even when no contact was available and the note was skipped.
				return true;
			}
			catch (Exception e)
			{
				// write log
				if (logger != null)
					logger.WriteEntry("adding note error:" + e.Message + "for added future emails use job add to note");

				return false;

			}
		}
	}
}
