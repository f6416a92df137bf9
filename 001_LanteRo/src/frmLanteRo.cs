/*
 * Declares the Win32 window lookup and messaging imports, the command names and numeric constants,
 * and the instance state for a Windows Forms form that holds Act.Framework contact, company and
 * note objects. The class is partial, so these fields and constants are shared by every
 * declaration of frmLanteRo. ClassInterfaceType.None stops COM from generating a class interface,
 * so COM clients reach the form only through the interfaces it implements.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Act.Framework.Contacts;
using Act.Framework;

namespace LanteRo
{
	[ClassInterface(ClassInterfaceType.None)]
	public partial class frmLanteRo : System.Windows.Forms.Form, IdalroVelAct2005
	{

		#region 非受管理のプロシージャ宣言

		/// <summary>
		/// Passing null for either argument matches any class or title, and IntPtr.Zero comes back
		/// when no top-level window matches.
		/// </summary>
		[DllImport("User32.dll")]
		public static extern IntPtr FindWindow(
			String strClassName,
			String strWindowName);

		/// <summary>
		/// nCmd selects which related window to return, such as owner, child or next sibling, and
		/// IntPtr.Zero means no such window exists.
		/// </summary>
		[DllImport("User32.dll")]
		public static extern IntPtr GetWindow(
			IntPtr hWnd,
			int nCmd);

		/// <summary>
		/// SendMessage waits until the target window has processed the message, and this overload
		/// marshals lParam as a string the receiver only reads.
		/// </summary>
		[DllImport("User32.dll")]
		public static extern int SendMessage(
			IntPtr hWnd,
			uint msg,
			int wParam,
			string lParam);

		/// <summary>
		/// A StringBuilder lParam is marshalled as a writable buffer, so the receiving window can
		/// copy text back into it up to the builder's capacity.
		/// </summary>
		[DllImport("User32.dll")]
		public static extern int SendMessage(
			IntPtr hWnd,
			uint msg,
			int wParam,
			System.Text.StringBuilder lParam);

		[DllImport("User32.dll")]
		public static extern IntPtr SendMessage(
				IntPtr hMinWnd,
				uint msg,
				int wParam,
				IntPtr hWnd);

		/// <summary>
		/// PostMessage only queues the message and returns at once, without waiting for the target
		/// window to handle it.
		/// </summary>
		[DllImport("User32.dll")]
		public static extern int PostMessage(
			IntPtr hWnd,
			uint msg,
			int wParam,
			string lParam);

		[DllImport("User32.dll")]
		public static extern int PostMessage(
			IntPtr hWnd,
			uint msg,
			int wParam,
			System.Text.StringBuilder lParam);

		[DllImport("User32.dll")]
		public static extern IntPtr PostMessage(
				IntPtr hMinWnd,
				uint msg,
				int wParam,
				IntPtr hWnd);
		#endregion

		#region 定数の宣言

		private const int EditActivityCode = 14;
		private const int AutoScaleHeight = 13;

		#endregion

		#region 定義定数

		public const string AppNameKey = "AppName";
		public const string AppTitleSuffix = " Contact Linker";
		public const int ActivateActCode = 5;
		public const int ShowContactCode = 2;
		public const uint ShowActivityCode = 12u;
		/// <summary>
		/// 273 is 0x0111, the Win32 WM_COMMAND message.
		/// </summary>
		public const int WmCommand = 273;
		public const int GwlWndProcOffset = -7;
		public const int GwlUserDataOffset = -3;
		public const char CommandSeparator = '|';

		/// <summary>
		/// Each command constant's value is the same text as its own name.
		/// </summary>
		public const string ACTIVATEACT = "ACTIVATEACT";
		public const string SHOWCONTACT = "SHOWCONTACT";
		public const string SHOWACTIVITY = "SHOWACTIVITY";
		public const string EDITACTIVITY = "EDITACTIVITY";
		public const string GETCURRENTDBPATH = "GETCURRENTDBPATH";
		public const string GETDATA = "GETDATA";
		public const string SETNOTES = "SETNOTES";
		public const string SETATTACHMENTS = "SETATTACHMENTS";
		public const string ISLOGIN = "ISLOGIN";
		public const string SERIALIZE = "SERIALIZE";
		public const string GETCURRENTCONTACT = "GETCURRENTCONTACT";
		public const string CopyrightNotice = "Copyright ©1998 - 2004 dalroVel Inc. All rights reserved. ";
		public const string ArrowSeparator = "»";
		/// <summary>
		/// This is two copies of ArrowSeparator joined.
		/// </summary>
		public const string DoubleArrowSeparator = "»»";
		/// <summary>
		/// The trailing dot lets a field name be appended directly, for example "TBL_CONTACT." +
		/// "NAME" gives "TBL_CONTACT.NAME".
		/// </summary>
		public const string ContactTablePrefix = "TBL_CONTACT.";

		#endregion

		#region 定義変数

		private string replyText;
		private string statusMessage;
		private string userSelectedFields;
		private bool isLoggedIn;
		private string lookupDateTime;
		private string capturedContactId;
		private FileLogger logger;
		private ContactList contactList;
		private string[] checkColumns;
		private string[] contactFieldNames;
		private string[] companyNames;
		private string[] contactNameFields;
		private string[] companyFields;
		private string[] companyShortFields;
		private string[] companyAltFieldNames;
		private string[] attachmentNames;
		private string[] attachmentPaths;
		private string[] attachmentSizes;
		private string[] lookupValueFields;
		private string pendingFilePath;
		private Contact currentContact;
		private Act.Framework.Companies.Company currentCompany;
		private Act.Framework.Notes.Note currentNote;
		private bool isEditing;
		private bool isDirty;
		private bool hasReportedLength;
		private int lastLength;
		private bool isRunning;

		private TaskSettings settings;
		private ContactForm contactForm;
		private ContactRecord dataSource;
		private LookupService lookupService;
		private FieldNameCatalog fieldNames;
		private FieldDisplayNameCatalog fieldDisplayNames;
		private ContactSearch contactSearch;
		public Contact SelectedContact;
		private TaskStatus status;
		private AttachmentHandler attachmentHandler;
		private ConnectionWatcher connectionWatcher;
		/// <summary>
		/// Being public, this field can be read or replaced by code outside the form.
		/// </summary>
		public Act.Framework.ActFramework Framework;

		#endregion

		#region コンポーネント設計ツールで管理されている変数

		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components;

		#endregion

	}
}
