namespace LanteRo
{
	/// <summary>
	/// Status of the last task (frmLanteRo.Status); ReportStatus names it.
	/// </summary>
	public enum TaskStatus
	{
		Success,
		Processing,
		FromIdalroVelAct2005,
		FromActFM,
		FromACTFM_SortList,
		NewContactRequested,
		NewContactCreated,
		NoNewContact,
		NewContactCancelled,
		ShowAllFields,
		AddNewContact,
		CallLookupRequested,
		ContactFound,
		NotFound,
		NoteRequested,
		NoteAdded,
		DateHistoryRequested,
		DateHistorySaved,
		AttachmentRequested,
		AttachmentAdded,
		ImportRequested,
		ImportCompleted,
		KioskLoginChecked,
		FieldDefinitionsBuilt,
		ActivityExportRequested,
		ActivitiesExported,
		ReplyRequested,
		ReplySent,
		GetLocalMachineInfo,
		GetLogicalDrive,
		GetQuickAppInfo,
		GetFolderIconToFile,
		GetIconClassGuidImage,
		GetDetailsOf,
		Insert_Crlf,
		SetColumnDetails,
		GetColumnDetails,
		Disk_GetProperty,
		FileSystemInfo,
		SetFileSystemInfo,
		ExtractIconExSaveToFile,
		FileIONative,
		FileClass,
		SetFileClass,
		ExtractIconExSaveToFile2,
		GetIconInfoFromFile,
		ExtractIconExToFile,
		DwmGetIcon,
		GetLargeIconFromFile,
		GetSmallIconFromFile,
		GetLargeIconFromFile2,
		GetSmallIconFromFile2,
		GetParsingName,
		PxActGetWindowRect
	}

	/// <summary>
	/// TaskSettings.CategoryFromCode gives Unknown and Type1 to Type8; the other categories have values of their own.
	/// </summary>
	public enum Category
	{
		Unknown = 0,
		Type1 = 1,
		Type2 = 2,
		Type3 = 3,
		Type4 = 4,
		Type5 = 5,
		Type6 = 6,
		Type7 = 7,
		Type8 = 8,
		Always,
		IncompleteData,
		OnRequest,
		Primary,
		NonDefault,
		Sage,
		SageUK,
		Remote,
		RemoteSaveToFile,
		hl64,
		NewCase
	}

	/// <summary>
	/// Result codes of the pick dialogs.
	/// </summary>
	public enum AppConstants
	{
		Undefined = 0,
		NewContact = 2,
		AddContact = 4,
		ShowAllFields = 8,
		AddNewContact = 16,
		Cancel = 32
	}

	/// <summary>
	/// Which pick dialog settings.PickDialog asks for.
	/// </summary>
	public enum DialogKind
	{
		Browser,
		Prompt
	}

	/// <summary>
	/// settings.SyncMode: 0 business (company) fields, 1 postal (person) fields, 2 both.
	/// </summary>
	public enum SyncMode
	{
		Business = 0,
		Company = 0,
		Postal = 1,
		Contact = 1,
		Both = 2
	}

	/// <summary>
	/// Characters used to join and split serialized data.
	/// </summary>
	public static class FileCommand
	{
		public const string acLF = "\n";
		public const string adNull = "";
		public const string ad乘号 = frmLanteRo.ArrowSeparator;
	}
}
