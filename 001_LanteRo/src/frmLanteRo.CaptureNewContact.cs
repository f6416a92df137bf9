using System;
using System.Windows.Forms;

namespace LanteRo
{
	public partial class frmLanteRo : Form, IdalroVelAct2005
	{
		/// <summary>
		/// Names a hidden resource string; it is handed back as it is.
		/// </summary>
		private string StrI(string sName)
		{
			return sName;
		}

		/// <summary>
		/// Captures the contact the way the capture mode says, then links or creates its company.
		/// </summary>
		private int CaptureNewContact()
		{
			int nResult = DispatchByMode();
			if (nResult == 1 && currentContact == null)
				nResult = -3;
			if (nResult == 1)
			{
				LinkCompanyToContact();
				if (currentCompany == null && dataSource.GetPart6().Length > 0)
					EnsureCompany();
				else if (currentCompany != null)
					UpdateCompany(currentCompany);
				SaveCompanyLink();
			}
			return nResult;
		}

		private bool GetCurrentContactId(ref string sId)
		{
			sId = GetLastRecordId();
			return true;
		}
	}
}
