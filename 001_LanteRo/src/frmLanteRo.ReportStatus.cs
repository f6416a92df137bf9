using System;
using System.Windows.Forms;


namespace LanteRo
{
	public partial class frmLanteRo : Form, IdalroVelAct2005
	{
        public void ReportStatus()
        {
            string operation = "";
            string message = "";
            lastCommand = "";

            switch (Status)
            {
                case NotesManager.GetLocalMachineInfo:
                    operation = "Get Local Machine Information";
                    break;

                case NotesManager.GetLogicalDrive:
                    operation = "GetLogicalDrive";
                    break;

                case NotesManager.GetQuickAppInfo:
                    operation = "GetQuickAppInfo";
                    break;

                case NotesManager.GetFolderIconToFile:
                    operation = "GetFolderIconToFile";
                    break;

                case NotesManager.GetIconClassGuidImage:
                    operation = "GetIconClassGuidImage";
                    break;

                case NotesManager.GetDetailsOf:
                    operation = "Get Details Of";
                    break;

                case NotesManager.Insert_Crlf:
                    operation = "Insert Crlf";
                    break;

                case NotesManager.SetColumnDetails:
                    operation = "SetColumnDetails";
                    break;

                case NotesManager.GetColumnDetails:
                    operation = "GetColumnDetails";
                    break;                

                case NotesManager.Disk_GetProperty:
                    operation = "Disk_GetProperty";
                    break;

                case NotesManager.FileSystemInfo:
                    operation = "FileSystemInfo";
                    break;

                case NotesManager.SetFileSystemInfo:
                    operation = "SetFileSystemInfo";
                    break;

                case NotesManager.ExtractIconExSaveToFile:
                    operation = "ExtractIconExSaveToFile";
                    break;

                case NotesManager.FileIONative:
                    operation = "FileIONative";
                    break;

                case NotesManager.FileClass:
                    operation = "FileClass";
                    break;

                case NotesManager.SetFileClass:
                    operation = "SetFileClass";
                    break;

                case NotesManager.ExtractIconExSaveToFile2:
                    operation = "ExtractIconExSaveToFile2";
                    break;

                case NotesManager.GetIconInfoFromFile:
                    operation = "GetIconInfoFromFile";
                    break;

                case NotesManager.ExtractIconExToFile:
                    operation = "ExtractIconExToFile";
                    break;

                case NotesManager.DwmGetIcon:
                    operation = "DwmGetIcon(unsafe)";
                    break;

                case NotesManager.GetLargeIconFromFile:
                    operation = "GetLargeIconFromFile";
                    break;

                case NotesManager.GetSmallIconFromFile:
                    operation = "GetSmallIconFromFile";
                    break;

                case NotesManager.GetLargeIconFromFile2:
                    operation = "GetLargeIconFromFile2";
                    break;

                case NotesManager.GetSmallIconFromFile2:
                    operation = "GetSmallIconFromFile2";
                    break;

                case NotesManager.GetParsingName:
                    operation = "GetParsingName";
                    break;

                case NotesManager.PxActGetWindowRect:
                    operation = "PxActGetWindowRect";
                    break;
            }          

            if (settings.Category == Category.Remote || settings.Category == Category.RemoteSaveToFile || settings.Category == Category.hl64) {
                message = string.Format(StrI("frmPx2005Revamp.afc0c412c3731f2e.stringFormat1"), operation, Convert.ToInt32(settings.RememberCompanyMatch));
                message = message + StrI("frmPx2005Revamp.afc0c412c3731f2e.@string") + settings.CompanyMatchChoice.ToString();
            }
            else {
                message = string.Format(StrI("frmPx2005Revamp.afc0c412c3731f2e.string"), operation);
            }

            lastCommand = message;
            if (logger != null) {
                logger.WriteEntry(StrI("frmPx2005Revamp.afc0c412c3731f2e.string2") + message + StrI("frmPx2005Revamp.afc0c412c3731f2e.string3"));
            }

        }
    }
}
