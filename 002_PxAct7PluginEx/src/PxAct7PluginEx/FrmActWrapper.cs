/*
 * Acts as a hidden command channel into a running Act application. When the button is clicked, the
 * label's text is read as a command: fields are split on '|', the first field selects an action,
 * and some actions write their result back into the same label. Most actions check that the
 * application and framework are present and that a user is logged on, then look up contacts or
 * activities by GUID and drive the Act UI. GetData stores the selected or current contact in
 * m_NewContact, and SetNotes and SetAttachment act on that contact. So a GETDATA command has to
 * succeed before notes or attachments can be added. bContDetViewflag is set from outside and
 * controls whether GetData works.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Timers;
using System.Runtime.InteropServices;
using Act.UI ;
using Act.Framework;
using Act.Framework.Activities;

namespace PxAct7PluginEx
{
	/// <summary>
	/// Outcome codes exposed through TransferStatus; the GETDATA command sets eGetDataFailure
	/// before calling GetData and eGetDataSuccess only when GetData returns 1.
	/// </summary>
	public enum enumTransferStatus
	{
		eFailure,
		eGetDataSuccess,
		eOpenNativeActWndSuccess,
		eRefreshActSuccess,
		eGetDataFailure,		
		eOpenNativeActWndFailure,
		eRefreshActFailure,
	
	};
	/// <summary>
	/// Summary description for FrmActWrapper.
	/// </summary>
	public class FrmActWrapper : System.Windows.Forms.Form
	{
		/// <summary>
		/// Separator between the command name and its arguments in the label text, e.g.
		/// "SHOWACTIVITY|&lt;guid&gt;".
		/// </summary>
		public  const char PIPE =  '|' ;
		/// <summary>
		/// Command names are matched with CompareTo against the first pipe-separated field; a
		/// result of 0 means the names are equal.
		/// </summary>
		public  const string SHOWCONTACT =  "SHOWCONTACT" ;
		public  const string SHOWACTIVITY =  "SHOWACTIVITY" ;
		public  const string GETCURRENTDBPATH =  "GETCURRENTDBPATH";
		public  const string OPENNATIVEACTWND =  "OPENNATIVEACTWND";
		public const string EDITACTIVITY = "EDITACTIVITY";
		public const string SETNOTES = "SETNOTES";
		public  const string SETATTACHMENTS =  "SETATTACHMENTS";
		public const string ACTIVATEACT = "ACTIVATEACT";
		public const string ISLOGIN = "ISLOGIN";
		public const string SHOWCONTACTWITHOUTREFRESH = "SHOWCONTACTWITHOUTREFRESH";
		public  const string CONFIRMACTIVITY =  "CONFIRMACTIVITY";
		/// <summary>
		/// Public and assigned twice, once by the constructor from the application and again by the
		/// plugin after construction, both times from the same ActFramework property.
		/// </summary>
		public  Act.Framework.ActFramework  ACTFM ;

		private System.Windows.Forms.Button btnAddData2Act7;
		private System.Windows.Forms.Label lblData;
		private Act.UI.ActApplication ACTAPP;
		private enumTransferStatus m_enTransferStatus ;
		/// <summary>
		/// Holds the last note created by SetNotes.
		/// </summary>
		private Act.Framework.Notes.Note	m_Notes ;
		
		public enumTransferStatus TransferStatus
		{
			get
			{
				return m_enTransferStatus ;
			}
			set
			{
				m_enTransferStatus = value ;
			}
		}
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Parsed with Convert.ToInt16 from the second GETDATA field; a non-numeric value throws
		/// before TransferStatus is touched, so the status keeps its previous value.
		/// </summary>
		private int m_nTransferOutFnPrefix = 0 ;
		/// <summary>
		/// Contact captured by a successful GetData; SetAttachment returns false and SetNotes
		/// creates no note while it is null.
		/// </summary>
		Act.Framework.Contacts.Contact   m_NewContact  = null ;
		/// <summary>
		/// Set by the plugin when a "Contact Detail" or "Contact List" view loads and cleared
		/// before logoff; GetData returns 0 while it is false.
		/// </summary>
		public bool bContDetViewflag = false;
		public FrmActWrapper(Act.UI.ActApplication  APP)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			ACTAPP = APP;
			ACTFM = ACTAPP.ActFramework;
		
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnAddData2Act7 = new System.Windows.Forms.Button();
			this.lblData = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// btnAddData2Act7
			// 
			this.btnAddData2Act7.Location = new System.Drawing.Point(16, 8);
			this.btnAddData2Act7.Name = "btnAddData2Act7";
			this.btnAddData2Act7.Size = new System.Drawing.Size(128, 16);
			this.btnAddData2Act7.TabIndex = 0;
			this.btnAddData2Act7.Text = "AddData2Act7!";
			this.btnAddData2Act7.Click += new System.EventHandler(this.btnAddData2Act7_Click);
			// 
			// lblData
			// 
			this.lblData.Location = new System.Drawing.Point(160, 16);
			this.lblData.Name = "lblData";
			this.lblData.Size = new System.Drawing.Size(120, 16);
			this.lblData.TabIndex = 1;
			// 
			// FrmActWrapper
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 75);
			this.Controls.Add(this.lblData);
			this.Controls.Add(this.btnAddData2Act7);
			this.Name = "FrmActWrapper";
			this.Text = "FrmActWrapper";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Dispatches the command held in the label. Only CONFIRMACTIVITY, GETCURRENTDBPATH and
		/// ISLOGIN overwrite the label with a result ("1"/"0" or a path), and GetData writes a
		/// contact ID or an empty string, so the caller reads the outcome back from the same label.
		/// </summary>
		private void btnAddData2Act7_Click(object sender, System.EventArgs e)
		{
		
			// Any exception is swallowed, including IndexOutOfRangeException when a command has
			// too few fields; for instance, "SHOWACTIVITY" with no GUID does nothing and leaves
			// the label text unchanged.
			try
			{
				string sCommand = lblData.Text ;
				string[] arrPipeParams;
				char[] Delimiter = new char[1];
				Delimiter[0] = PIPE;
				arrPipeParams = sCommand.Split(Delimiter);
				if(arrPipeParams.Length <=0)
				{
					return;
				}
		
				if (arrPipeParams[0].CompareTo(SHOWCONTACT) == 0)
				{
					
					// Fields are the contact GUID, a lookup flag ("0" shows the contact) and the
					// edit-date text used as the lookup bound.
					ShowContactToForeFront(arrPipeParams[1], arrPipeParams[2], arrPipeParams[3]);
				}
				else if (arrPipeParams[0].CompareTo(SHOWCONTACTWITHOUTREFRESH) == 0)
				{
					int nChangeToContDetView = 0;
					try
					{
						// A missing field, a non-number or a value outside -32768..32767 falls
						// back to 0, which in the contact list view means a lookup rather than
						// navigation.
						nChangeToContDetView =  Convert.ToInt16(arrPipeParams[2]);
					}catch
					{
						nChangeToContDetView = 0;						
					}						

					ShowContactToForeFrontWithOutRefresh(arrPipeParams[1], nChangeToContDetView );
				}
				else if (arrPipeParams[0].CompareTo(SHOWACTIVITY) == 0)
				{
					
					ShowActivityToForeFront(arrPipeParams[1] );
				}
				else if (arrPipeParams[0].CompareTo(CONFIRMACTIVITY) == 0)
				{			
					// The int from ConfirmActivity replaces the command text, so the label reads
					// "1" or "0" afterwards.
					lblData.Text = (this.ConfirmActivity(arrPipeParams[1])).ToString();

				}
				else if (arrPipeParams[0].CompareTo(EDITACTIVITY) == 0)
				{
				
					this.ShowNewActivityForEditing();
				}
				else if (arrPipeParams[0].CompareTo(GETCURRENTDBPATH) == 0)
				{

					lblData.Text = GetCurrentDatabasePath();

				}
				else if (arrPipeParams[0].CompareTo(ISLOGIN) == 0)
				{
				
					lblData.Text = (IsLogin()).ToString();
				}
				else if (arrPipeParams[0].CompareTo(SETNOTES) == 0)
				{
				
								
					// Passes everything after the first pipe, so note text may contain pipes:
					// "SETNOTES|a|b" yields "a|b". A bare "SETNOTES" makes Substring throw, and
					// the outer catch swallows it.
					SetNotes(sCommand.Substring(arrPipeParams[0].Length + 1));
				}
				else if (arrPipeParams[0].CompareTo(ACTIVATEACT) == 0)
				{
			
					ActivateAct();
				}
				else if (arrPipeParams[0].CompareTo(SETATTACHMENTS) == 0)
				{
					
					
					// Only the second field is used, so a path containing '|' would be truncated
					// at that character.
					SetAttachment(arrPipeParams[1]);
				}
				else if (arrPipeParams[0].CompareTo("GETDATA") == 0)
				{
				
					m_nTransferOutFnPrefix = Convert.ToInt16(arrPipeParams[1]);
					TransferStatus = enumTransferStatus.eGetDataFailure;
					if (GetData() == 1)
					{
						TransferStatus = enumTransferStatus.eGetDataSuccess;
					}
				}
			}
			catch
			{
			}
		}
		private void FrmActWrapper_Load(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Returns an empty string when the application or framework is missing, when no one is
		/// logged on, or on any exception, so an empty result does not say which of these happened.
		/// </summary>
		public string  GetCurrentDatabasePath()
		{
			
			try
			{
				if((ACTAPP == null) || (ACTFM == null) )
				{
					return string.Empty;
				}
				if(ACTFM.IsLoggedOn == false)
				{
					return string.Empty;
				}
				else
				{
					
					string sDatabasePath = ACTFM.ActDatabase.DatabasePath ;
					return sDatabasePath;
				}
			}
			catch
			{
				return string.Empty ;
			}
			
		}
		/// <summary>
		/// Set supplemental file to the contact
		/// </summary>
		/// <param name="csAttachmentFile"></param>
		/// <returns></returns>
		bool SetAttachment(string csAttachmentFile)
		{
								
			// Errors from the framework calls are turned into false.
			try
			{

				string sAttachmentFile = "Document";
				int nPos = -1;
				// Takes the text after the last backslash as the display name: "C:\docs\a.pdf"
				// gives "a.pdf"; a value with no backslash is used whole.
				nPos = csAttachmentFile.LastIndexOf("\\");
				
				if(nPos > -1)
				{
					sAttachmentFile = csAttachmentFile.Substring(nPos+1);
				}
				else
				{
					sAttachmentFile = csAttachmentFile;
				}
			
				if( m_NewContact != null)
				{
					// Creates a document attachment from the full path, then a history record on
					// the captured contact that carries it, with the full path as the history
					// text; Update persists the history.
					Act.Framework.SupplementalFiles.Attachment attach = ACTFM.SupplementalFileManager.CreateAttachment(Act.Framework.SupplementalFiles.AttachmentMate.Document , csAttachmentFile, sAttachmentFile, false);																									
					ACTFM.Histories.CreateHistory (ACTFM.Contacts.GetContactAsContactList(m_NewContact) , Guid.Empty , new Act.Framework.Histories.HistoryType(Act.Framework.Histories.SystemHistoryType.None) , false, DateTime.Now , DateTime.Now , csAttachmentFile , "" , attach).Update();
					return true;
				}
							    
				return false;
				
			}
			catch
			{
				return false;
			}
			
		}
		/// <summary>
		/// ShowContactToForeFrontWithOutRefresh with a contact guid, navigating in the contact list view or showing the contact.
		/// </summary>
		/// <param name="sGuid"></param>
		/// <param name="nChangeToContDetView"></param>
		/// <returns></returns>
		public bool   ShowContactToForeFrontWithOutRefresh(string  sGuid, int nChangeToContDetView )
		{
								
			// Unlike ShowContactToForeFront, this path never calls RefreshAct before changing the
			// view.
			try
			{
		
			
				if( (ACTAPP == null) || (ACTFM == null) )
				{				
				
					return false;
				} 

				if(ACTFM.IsLoggedOn == false)
				{
					return false;
				}
				else
				{
					Act.Framework.Contacts.Contact contact =null;
					// new Guid throws FormatException on malformed text, which the catch turns
					// into false.
					Guid ContactID = new Guid(sGuid);
					Guid[] ids = new Guid[1]{ContactID};
					Act.Framework.Contacts.ContactList clist= ACTFM.Contacts.GetContactsByID(null,ids);
					// If no contact matches the GUID, contact stays null and is still passed to
					// the UI calls below.
					if (clist.Count >=1){ 
						contact = clist[0];
					}
				
					string sCurViewName = "";
					sCurViewName = ACTAPP.CurrentViewName;
					// In the contact list view, flag 0 looks up just this contact and then all
					// contacts, while any other flag navigates to it inside the current contact
					// list; any other view shows the contact directly.
					if (sCurViewName =="Act.UI.IContactListView")
					{
						if (nChangeToContDetView ==0  )
						{
							ACTAPP.UILookupManager.LookupContacts(ACTFM.Contacts.GetContactAsContactList(contact));
							ACTAPP.UILookupManager.LookupAllContacts(); 
						}
						else
						{
							ACTAPP.UILookupManager.LookupContactsAndNavigate(ACTAPP.ApplicationState.CurrentContactList, contact);
						}
					}
					else
					{
						ACTAPP.UIContactManager.ShowContact(contact);
					}
					ACTAPP.BringToFront();
				}
				return true;
				
			}
			catch
			{
								
				return false;
			}
		}
		/// <summary>
		/// ShowContactToForeFront with a contact guid, showing the contact or a lookup of contacts edited after a date
		/// </summary>
		/// <param name="sGuid"></param>
		/// <param name="sShowLookup"></param>
		/// <param name="sDateTime"></param>
		/// <returns></returns>
		public bool   ShowContactToForeFront(string  sGuid, string sShowLookup, string sDateTime)
		{
			
				
					
			try
			{
			
				
				if( (ACTAPP == null) || (ACTFM == null) )
				{
					return false;
				}
				if(ACTFM.IsLoggedOn == false)
				{
					return false;
				}
				else
				{
					Act.Framework.Contacts.Contact contact =null;
					Guid ContactID = new Guid(sGuid);
					Guid[] ids = new Guid[1]{ContactID};
					Act.Framework.Contacts.ContactList clist= ACTFM.Contacts.GetContactsByID(null,ids);
					if (clist.Count >=1){ 
						contact = clist[0];
					}
					// Refreshes the application and its loaded views before showing the contact or
					// running the lookup.
					RefreshAct();
					// A non-numeric flag makes Convert.ToInt32 throw, so the method returns false
					// without showing anything.
					if(Convert.ToInt32(sShowLookup) == 0)
					{
						
					
						ACTAPP.UIContactManager.ShowContact(contact);
					}
					else
					{
						// Builds one criterion, contacts whose TBL_CONTACT.EDITDATE is greater
						// than sDateTime; index nNumOfFilters-1 is element 0, so the And operator
						// is set on that same criterion.
						int nNumOfFilters = 1 ;
						Act.Framework.Lookups.Criteria[]  tempCriteriaArray = new  Act.Framework.Lookups.Criteria[nNumOfFilters] ;
                        
						Act.Framework.Lookups.CriteriaColumn criteriacol ;
					
						criteriacol = ACTFM.Lookups.GetCriteriaColumn("TBL_CONTACT.EDITDATE" , true) ;
						tempCriteriaArray[0] = new Act.Framework.Lookups.Criteria (Act.Framework.Lookups.LogicalOperator.None , 0, 0 , criteriacol , Act.Framework.Lookups.OperatorEnum.Greater , sDateTime);
 						tempCriteriaArray[nNumOfFilters-1].LogicalOperator    =  Act.Framework.Lookups.LogicalOperator.And ;



						Act.Framework.Lookups.ContactLookup newlook = ACTFM.Lookups.LookupContactsReplace (tempCriteriaArray , true, true);

                       
						// Loads the lookup result into the UI and switches to the list view so the
						// matching contacts are visible.
						ACTAPP.UILookupManager.LookupContacts(newlook, false);

						ACTAPP.UIContactManager.ShowListView();
					}
							ACTAPP.BringToFront();
				}
				return true;
				
			}
			catch
			{
								
				return false;
			}
		}

		/// <summary>
		/// Failures from either refresh call are ignored, so callers continue as if the refresh
		/// succeeded.
		/// </summary>
		private void RefreshAct()
		{
			try
			{
				ACTAPP.Refresh();
				ACTAPP.RefreshLoadedViews();
			}
			catch
			{
			}
		}
		private void ActivateAct()
		{
			try
			{
				ACTAPP.Activate();
			}
			catch
			{
			}
		}		
		/// <summary>
		/// Returns 1 when logged on and, as a side effect, looks up all contacts; returns 0 when
		/// logged off or on any exception, such as a null framework.
		/// </summary>
		private int IsLogin()
		{
			try
			{
				if(ACTFM.IsLoggedOn == true)
				{					
					ACTAPP.UILookupManager.LookupAllContacts();
					return 1 ;
				}
				else
				{
					return 0 ;
				}
			}

			catch
			{
				
				return 0 ;
			}
		}

		/// <summary>
		/// Opens the scheduling of a new activity of the default activity type
		/// </summary>
		/// <returns></returns>
		public bool   ShowNewActivityForEditing()
		{
								
			try
			{
		
			
				if( (ACTAPP == null) || (ACTFM == null) )
				{
					return false;
				} 

				if(ACTFM.IsLoggedOn == false)
				{
					return false;
				}
				else
				{                   
					// Uses the framework's default activity type, so the caller cannot choose the
					// type through this command.
					ActivityType aType = ACTAPP.ActFramework.Activities.GetDefaultActivityType();
					ACTAPP.UIActivityManager.ScheduleNewActivity(aType);
				}
				return true;
				
			}
			catch
			{
								
				return false;
			}
		}
		/// <summary>
		/// Returns true when logged on and the GUID parses, even if no activity instance matches,
		/// because the edit dialog is then simply not opened.
		/// </summary>
		public bool   ShowActivityToForeFront(string  sGuid)
		{
			
				
					
			try
			{
				
				if( (ACTAPP == null) || (ACTFM == null) )
				{
					return false;
				}
				if(ACTFM.IsLoggedOn == false)
				{
					return false;
				}
				else
				{
					Guid ActivityID = new Guid(sGuid);
					Guid[] ids = new Guid[1]{ActivityID};
					ActivityList alist= ACTFM.Activities.GetActivityInstancesByActivityId(ids);						
					if (alist.Count>0)
					{
						ACTAPP.UIActivityManager.EditActivity(alist[0],false);
					}
				

				}
				return true;
				
			}
			catch
			{
								
				return false;
			}
		}
		
		/// <summary>
		/// Opens the activity for editing. If the user cancels the dialog, the activity is deleted
		/// and 0 is returned. A confirmed dialog or an unknown GUID gives 1, while a missing app,
		/// no logon or an exception gives 0.
		/// </summary>
		private int ConfirmActivity(string sGuid)
		{
			try
			{
				if( (ACTAPP == null) || (ACTFM == null) )
				{
					return 0 ;
				}
				else if(ACTFM.IsLoggedOn == false)
				{
					return 0 ;
				}
				else
				{
					Guid ActivityID = new Guid(sGuid);
					Guid[] ids = new Guid[1]{ActivityID};
					ActivityList alist = ACTFM.Activities.GetActivityInstancesByActivityId(ids);						
                    if (alist.Count > 0)
					{
                       DialogResult ret = ACTAPP.UIActivityManager.EditActivity(alist[0], false);
                       if (ret == DialogResult.Cancel)
                       {
                           ACTAPP.UIActivityManager.DeleteActivity(alist[0],false);
                           return 0;
                       }
					}
					return 1 ;
				}
							
			}
			catch
			{
								
				return 0 ;
			}
		}
		/// <summary>
		/// Text of 64000 characters or more is rejected with false; otherwise it returns true even
		/// when no contact has been captured and so no note is created.
		/// </summary>
		private bool SetNotes(string csNotes)
		{
			try
			{
				int nNotesLength = csNotes.Length;
				if( nNotesLength >= 64000)
				{
					return false;
				}
				else
				{
					Act.Framework.Notes.NoteType nType = new Act.Framework.Notes.NoteType(Act.Framework.Notes.SystemNoteType.General) ;
				    if( (nType != null) && (csNotes != null)  &&  (m_NewContact != null) )
					{
						// Creates a general-type note dated now on the contact captured by GetData
						// and saves it with Update.
						m_Notes = ACTFM.Notes.CreateNote(nType , csNotes , DateTime.Now , false , m_NewContact);
						m_Notes.Update();
						
						
					}
					
				}
				return true;
			}
			catch
			{
				
				return false ;
			}
		}

		/// <summary>
		/// Puts the ID of the selected or current contact into the data label
		/// </summary>
		/// <returns></returns>
		private int GetData()
		{
			
			// Returns 1 and puts the contact ID in the label on success; returns 0 with an empty
			// label otherwise.
			try
			{				
				string sCurViewName = "";
				
				sCurViewName = ACTAPP.CurrentViewName;
				
				// Without a contact view having loaded since logon, nothing is captured and
				// m_NewContact keeps its previous value.
				if(bContDetViewflag == false)
				{
					lblData.Text="";
					return 0 ;
				}

				
				lblData.Text="";
				Act.Framework.Contacts.Contact pContact;
				// In the list view, the first selected contact is preferred; the current contact
				// is used when nothing is selected, when the view is null or when reading the
				// selection throws.
				if(sCurViewName == "Act.UI.IContactListView")
				{
					try
					{                        
                        // A view that does not implement IProvideSelectedContacts makes the cast
                        // throw InvalidCastException, so control goes to the inner catch and the
                        // current contact is used.
                        Act.UI.IProvideSelectedContacts iPSCView = (Act.UI.IProvideSelectedContacts)ACTAPP.CurrentView ;
						
						if(iPSCView != null)
						{
							Act.Framework.Contacts.ContactList lst = iPSCView.GetSelectedContacts();
							if(lst.Count > 0)
							{
								pContact = lst[0];
								if(pContact == null)
								{
									pContact = ACTAPP.ApplicationState.CurrentContact;
									lblData.Text = pContact.ID.ToString();
								}
								else
								{
								
								lblData.Text  = pContact.ID.ToString();
								}
							}
							else
							{
								pContact = ACTAPP.ApplicationState.CurrentContact;
								lblData.Text = pContact.ID.ToString();
							}
						}
						else
						{
							pContact = ACTAPP.ApplicationState.CurrentContact;
							lblData.Text = pContact.ID.ToString();
						}
					}
					catch
					{
							pContact = ACTAPP.ApplicationState.CurrentContact;
							lblData.Text = pContact.ID.ToString();
					}
					
				}
				else
				{
					pContact = ACTAPP.ApplicationState.CurrentContact;
					lblData.Text = pContact.ID.ToString();
				}
				// The captured contact becomes the target for later SETNOTES and SETATTACHMENTS
				// commands.
				m_NewContact = pContact;
				return 1 ;
			}
			catch(Exception)
			{
				// Reached when, for example, there is no current contact and reading its ID
				// throws; m_NewContact is then left unchanged.
				lblData.Text="";
				return 0 ;
			}
		}


		
	}
}
