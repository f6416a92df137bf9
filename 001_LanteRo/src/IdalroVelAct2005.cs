/*
 * Declares two COM automation interfaces exposed by the assembly. The first covers a log, a login,
 * contact and company lookups, record comparison against ContactRecord and field setup. The second
 * hands over raw task data with settings and reads results back. Both are marked
 * InterfaceIsIDispatch, so COM clients bind to their members by name at run time through IDispatch
 * rather than through a vtable.
 */
using System.Runtime.InteropServices;
using Act.Framework.Lookups;

namespace LanteRo
{
	/// <summary>
	/// The automation interface the outside tool drives frmLanteRo through (late-bound).
	/// </summary>
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IdalroVelAct2005
	{
		string GetActGroupNames();
		bool IsLogOpen();
		int OpenLog(string sLogFilePath);
		bool CloseLog();
		bool IsACTFMLoggedIn();
		int Login(string sXmlPadFile, string sUserName, string sPassword);
		int GetRecordCount();
		/// <summary>
		/// The bool parameters on this and the other by-index getters are passed by value, so an
		/// implementation cannot report an abort back through them.
		/// </summary>
		string GetContactFromContListByIndx(int nIndex, bool bAbort);
		int InitializeContactLookUp(string sQueryString, bool bCheckLastReIndexedDateTime);
		int InitializeCompanyLookUp(string sQueryString);
		int GetContactLookUpCount();
		int GetCompanyLookUpCount();
		string GetContactLookUpDataByIndx(int Indx, bool lAbort);
		string GetCompanyLookUpDataByIndx(int Indx, bool lAbort);
		int DestroyContactLookup();
		int DestroyCompanyLookup();
		int GetLookUpCountByCriteria(string sCriteria);
		int GetLookUpByCriteriaDataByIndx(int Indx, bool bAbort);
		bool BringContactToForeFrontByID(string guid);
		string GetFieldValue(int itKey);
		void ReportStatus();
		int ProcessContact(ContactLookup oContactLookup);
		string GetCurrentDatabasePath();
		bool StartImport(string sEmailBody);
		/// <summary>
		/// The ref string parameters here and in the next two members let an implementation hand a
		/// new string back to the caller.
		/// </summary>
		bool CompareRecords(ref string text, ContactRecord record);
		bool AppendDifferences(ref string sErrors, ContactRecord record);
		bool AppendChanges(ref string strErrorMsg, ContactRecord rstrExpected);
		string Check(string sIncoming);
		void SetDateTimeForLookup(string sDateTime);
		bool SetUserSelectedFields(string sUserSelectedFields, bool bForceAssign);
		bool SetDisplayNamesforDefaultUserFields(string sDefUserFields, bool bForceAssign);
		bool IsUsableValue(string sCheckEmailAddr);
		string GetLastTransferedContactId();
		void Initialize();
		bool BuildFieldDefinitions(ref string sIncoming);
	}

	/// <summary>
	/// The task-message interface: the outside tool hands over pipe-separated tasks and reads back the results.
	/// </summary>
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IeGrabberAct2005
	{
		string StartProcessingJALVIVIKMessage(string sRawData, string sSettings);
		string GetLastRecordId();
		void ReleaseContact();
		void BringContactToForeFront(string csContactId);
		string GetReturnValues();
	}
}
