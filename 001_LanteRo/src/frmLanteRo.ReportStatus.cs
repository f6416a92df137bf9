/*
 * Turns the current Status into a readable operation label and builds a status line from localized
 * format strings and the parsed settings. It stores that line in statusMessage and, when a log is
 * open, writes it there too. The wording depends on settings.Category, so ParseSettings must have
 * run before the category and match fields carry real values.
 */
using System;
using System.Windows.Forms;


namespace LanteRo
{
	public partial class frmLanteRo : Form, IdalroVelAct2005
	{
        public void ReportStatus()
        {
            // Stays empty for any Status not matched below, such as the values Login assigns, so
            // the formatted message then carries a blank operation.
            string operation = "";
            string message = "";
            // Cleared first, so a failure in the formatting below never leaves the previous call's
            // text in the field.
            statusMessage = "";

            switch (Status)
            {
                case TaskStatus.GetLocalMachineInfo:
                    operation = "Get Local Machine Information";
                    break;

                case TaskStatus.GetLogicalDrive:
                    operation = "GetLogicalDrive";
                    break;

                case TaskStatus.GetQuickAppInfo:
                    operation = "GetQuickAppInfo";
                    break;

                case TaskStatus.GetFolderIconToFile:
                    operation = "GetFolderIconToFile";
                    break;

                case TaskStatus.GetIconClassGuidImage:
                    operation = "GetIconClassGuidImage";
                    break;

                case TaskStatus.GetDetailsOf:
                    operation = "Get Details Of";
                    break;

                case TaskStatus.Insert_Crlf:
                    operation = "Insert Crlf";
                    break;

                case TaskStatus.SetColumnDetails:
                    operation = "SetColumnDetails";
                    break;

                case TaskStatus.GetColumnDetails:
                    operation = "GetColumnDetails";
                    break;                

                case TaskStatus.Disk_GetProperty:
                    operation = "Disk_GetProperty";
                    break;

                case TaskStatus.FileSystemInfo:
                    operation = "FileSystemInfo";
                    break;

                case TaskStatus.SetFileSystemInfo:
                    operation = "SetFileSystemInfo";
                    break;

                case TaskStatus.ExtractIconExSaveToFile:
                    operation = "ExtractIconExSaveToFile";
                    break;

                case TaskStatus.FileIONative:
                    operation = "FileIONative";
                    break;

                case TaskStatus.FileClass:
                    operation = "FileClass";
                    break;

                case TaskStatus.SetFileClass:
                    operation = "SetFileClass";
                    break;

                case TaskStatus.ExtractIconExSaveToFile2:
                    operation = "ExtractIconExSaveToFile2";
                    break;

                case TaskStatus.GetIconInfoFromFile:
                    operation = "GetIconInfoFromFile";
                    break;

                case TaskStatus.ExtractIconExToFile:
                    operation = "ExtractIconExToFile";
                    break;

                case TaskStatus.DwmGetIcon:
                    operation = "DwmGetIcon(unsafe)";
                    break;

                case TaskStatus.GetLargeIconFromFile:
                    operation = "GetLargeIconFromFile";
                    break;

                case TaskStatus.GetSmallIconFromFile:
                    operation = "GetSmallIconFromFile";
                    break;

                case TaskStatus.GetLargeIconFromFile2:
                    operation = "GetLargeIconFromFile2";
                    break;

                case TaskStatus.GetSmallIconFromFile2:
                    operation = "GetSmallIconFromFile2";
                    break;

                case TaskStatus.GetParsingName:
                    operation = "GetParsingName";
                    break;

                case TaskStatus.PxActGetWindowRect:
                    operation = "PxActGetWindowRect";
                    break;
            }          

            // The three remote categories get the longer form: the operation plus
            // RememberCompanyMatch as 0 or 1 (false gives 0, true gives 1), then a separator
            // string and the numeric CompanyMatchChoice. For example, a choice of 2 ends the
            // message with "2".
            if (settings.Category == Category.Remote || settings.Category == Category.RemoteSaveToFile || settings.Category == Category.hl64) {
                message = string.Format(StrI("frmPx2005Revamp.afc0c412c3731f2e.stringFormat1"), operation, Convert.ToInt32(settings.RememberCompanyMatch));
                message = message + StrI("frmPx2005Revamp.afc0c412c3731f2e.@string") + settings.CompanyMatchChoice.ToString();
            }
            else {
                // All other categories get only the operation name in the format.
                message = string.Format(StrI("frmPx2005Revamp.afc0c412c3731f2e.string"), operation);
            }

            // statusMessage keeps the message without the log prefix and suffix added below.
            statusMessage = message;
            if (logger != null) {
                // The logged entry wraps the same message between two more resource strings;
                // nothing is logged while no log is open.
                logger.WriteEntry(StrI("frmPx2005Revamp.afc0c412c3731f2e.string2") + message + StrI("frmPx2005Revamp.afc0c412c3731f2e.string3"));
            }

        }
    }
}
