/*
 * Writes records into a contact's history through the framework, and builds text comparing an
 * exported contact record with the parsed request held in dataSource. SaveDateHistory and
 * CompareRecords both read their values from dataSource, so it must already hold a split request
 * before either runs. SaveDateHistory joins the request's date and time parts into one timestamp
 * and files a history on currentContact. ProcessContact exports a contact into a ContactRecord,
 * uses settings.SyncMode to pick one of three comparison routines, and stores the resulting text
 * as a new history on that contact. All three methods catch every exception, log it when logger is
 * set, and report failure through their bool result instead of throwing.
 */
namespace LanteRo
{
    using Act.Framework;
    using Act.Framework.Contacts;
    using Act.Framework.Histories;
    using Act.Shared;
    using System;
    using System.CodeDom.Compiler;
    using System.Resources;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    public partial class frmLanteRo : Form, IdalroVelAct2005
    {
        /// <summary>
        /// Builds one timestamp from the request's date and time parts and files a history item of
        /// a fixed type against currentContact, taking subject and body from the third and fourth
        /// parts. It returns false at once when isDirty is set, and false when any step throws, for
        /// example DateTime.Parse on text it cannot read.
        /// </summary>
        private bool SaveDateHistory()
        {
            bool retval;
            try
            {
                // Leaving before any logging means a dirty form produces neither a log entry nor a
                // history.
                if (this.isDirty)
                {
                    return false;
                }
                if (this.logger != null)
                {
                    this.logger.WriteEntry(string.Intern(StringResolver.Resolve("", 288910054)));
                }
                // GetPart1Alt supplies the date text and GetPart2 the time text; below, only the
                // calendar components of the first and the clock components of the second are
                // used.
                string str = this.dataSource.GetPart1Alt();
                string str2 = this.dataSource.GetPart2();
                string subject = this.dataSource.GetPart3();
                string text = this.dataSource.GetPart4();
                if (this.logger != null)
                {
                    this.logger.WriteEntry(string.Intern(StringResolver.Resolve("", 1633488673)) + str + string.Intern(StringResolver.Resolve("", 1250620480)) + str2 + string.Intern(StringResolver.Resolve("", 2007524322)));
                    this.logger.WriteEntry(string.Intern(StringResolver.Resolve("", 1258128620)) + subject + string.Intern(StringResolver.Resolve("", 2084756635)));
                }
                // The type is looked up by a fixed name on every call; the null check further down
                // sends a failed lookup to the else branch instead of to CreateHistory.
                Act.Framework.Histories.HistoryType historyType = null;
                historyType = this.Framework.Histories.GetHistoryType(string.Intern(StringResolver.Resolve("", 525020815)));
                // Both default to the current moment, so an empty date part gives today's date and
                // an empty time part gives the current clock time; a request with only a date part
                // yields that day at the moment it is handled.
                DateTime datebegin = DateTime.Now;
                DateTime timebegin = DateTime.Now;
                // A null part throws on Length, and non-empty text that DateTime.Parse cannot read
                // also throws; both land in the catch, so the method returns false and creates no
                // history.
                if (str.Length > 0)
                {
                    datebegin = DateTime.Parse(str);
                }
                if (str2.Length > 0)
                {
                    timebegin = DateTime.Parse(str2);
                }
                if (this.logger != null)
                {
                    this.logger.WriteEntry(string.Intern(StringResolver.Resolve("", 461803931)) + datebegin.ToString() + string.Intern(StringResolver.Resolve("", 44851487)) + timebegin.ToString());
                }
                // Year, month and day come from datebegin and hour, minute and second from
                // timebegin, with milliseconds dropped; a time part that parses to 14:30:05.750
                // contributes 14, 30 and 5, and the .750 is lost.
                DateTime historyDate = new DateTime(datebegin.Year, datebegin.Month, datebegin.Day, timebegin.Hour, timebegin.Minute, timebegin.Second);
                // A history is created only when both the type lookup and a current contact exist;
                // currentContact comes from earlier work on this form and may be null here.
                if ((historyType != null) && (this.currentContact != null))
                {
                    // Start and end are both historyDate; the item is created first and then
                    // committed by the Update call that follows, the same two-step pattern
                    // ProcessContact uses.
                    History history = this.Framework.Histories.CreateHistory(this.currentContact, Guid.Empty, historyType, false, historyDate, historyDate, subject, text);
                    history.Update();
                    if (this.logger != null)
                    {
                        this.logger.WriteEntry(string.Intern(StringResolver.Resolve("", 1986719456)));
                    }
                }
                else
                {
                    if (this.logger != null)
                    {
                        this.logger.WriteEntry(string.Intern(StringResolver.Resolve("", 2141642883)));
                    }
                    if (this.logger != null)
                    {
                        this.logger.WriteEntry(string.Intern(StringResolver.Resolve("", 1878516407)));
                    }
                }
                // Both branches reach this line, so true means only that nothing threw, not that a
                // history was saved.
                retval = true;
            }
            catch (Exception error)
            {
                if (this.logger != null)
                {
                    this.logger.WriteEntry(string.Intern(StringResolver.Resolve("", 2071214861)) + error.Message + string.Intern(StringResolver.Resolve("", 46632255)));
                }
                retval = false;
            }
            return retval;
        }

        /// <summary>
        /// Exports the given contact into a ContactRecord, builds text relating it to the request
        /// data, and files that text as the body of a new history on the same contact with an empty
        /// subject and the current time as start and end. Returns true once the history is
        /// committed and false on any exception.
        /// </summary>
        private bool ProcessContact(Contact contact)
        {
            try
            {
                if (this.logger != null)
                {
                    this.logger.WriteEntry(string.Intern(StringResolver.Resolve("", 608346553)));
                }
                // relations starts empty and is passed by reference to whichever comparison
                // routine runs, which appends to it.
                string relations = "";
                ContactRecord text = null;
                // The exporter receives the contact and the settings before matching; the logger
                // is passed as its error collection only when one exists.
                ContactExporter exporter = new ContactExporter(this.Framework);
                exporter.SetContactData(contact);
                exporter.SetState(this.settings);
                if (this.logger != null)
                {
                    exporter.SetErrorCollection(this.logger);
                }
                // Field values are populated from the company and contact field name lists only
                // when matching on checkColumns succeeds, but GetValuesCollection is called either
                // way, so a failed match still yields a record.
                if (exporter.GetContactMatchValues(this.checkColumns))
                {
                    exporter.PopulateContactValues(this.companyNames);
                    exporter.PopulateContactValues(this.contactFieldNames);
                }
                text = exporter.GetValuesCollection();
                // The record gets the same settings object that HandleRequest gives to dataSource.
                text.SetState(this.settings);
                // SyncMode 1 runs EnsureSourceData and then AppendDifferences, 0 runs
                // CompareRecords, and every other value, negatives included, runs AppendChanges.
                // None of their results is checked, so the history below is written even when the
                // chosen routine reports failure, carrying whatever text it appended before
                // stopping.
                if (this.settings.SyncMode == 1L)
                {
                    this.EnsureSourceData();
                    this.AppendDifferences(ref relations, text);
                }
                else if (this.settings.SyncMode == 0L)
                {
                    this.CompareRecords(ref relations, text);
                }
                else
                {
                    this.AppendChanges(ref relations, text);
                }
                Act.Framework.Histories.HistoryType historyType = this.Framework.Histories.GetHistoryType(string.Intern(StringResolver.Resolve("", 1748702240)));
                // The body is relations, which is empty when the chosen routine recorded nothing.
                History history = this.Framework.Histories.CreateHistory(contact, Guid.Empty, historyType, false, DateTime.Now, DateTime.Now, "", relations);
                history.Update();
                if (this.logger != null)
                {
                    this.logger.WriteEntry(string.Intern(StringResolver.Resolve("", 12334491)));
                }
                return true;
            }
            catch (Exception ex)
            {
                if (this.logger != null)
                {
                    this.logger.WriteEntry(string.Intern(StringResolver.Resolve("", 1493838982)) + ex.Message + string.Intern(StringResolver.Resolve("", 1749459147)));
                }
                return false;
            }
        }
        
        /// <summary>
        /// Walks a fixed series of fields, reading each from record and from dataSource, and for
        /// each field that needs attention appends two fixed-text lines: the record's value and the
        /// request's value. A field is considered only when the request's value passes
        /// IsUsableValue, and it is reported when the record's value fails that check or when
        /// AreEqual finds the two differ. A field where only the record has a value is never
        /// reported. Returns true after the walk, or false if anything throws; in that case text
        /// keeps whatever was appended before the failure.
        /// </summary>
        public bool CompareRecords(ref string text, ContactRecord record)
        {
            try
            {
                // str always holds the record side and str2 the request side, and the same pair is
                // reused for every field.
                string str = "";
                string str2 = "";
                str = record.GetPart7();
                str2 = this.dataSource.GetPart7();
                if (IsUsableValue(str2))
                {
                    if (!IsUsableValue(str))
                    {
                        // The record side failed IsUsableValue, so its value, possibly empty, is
                        // written next to the request's value.
                        text = text + string.Intern(StringResolver.Resolve("", 706968725)) + str + string.Intern(StringResolver.Resolve("", 1049731175));
                        text = text + string.Intern(StringResolver.Resolve("", 1002208909)) + str2 + string.Intern(StringResolver.Resolve("", 1850329304));
                    }
                    else if (!AreEqual(str, str2))
                    {
                        text = text + string.Intern(StringResolver.Resolve("", 936172240)) + str + string.Intern(StringResolver.Resolve("", 199996991));
                        text = text + string.Intern(StringResolver.Resolve("", 869216122)) + str2 + string.Intern(StringResolver.Resolve("", 641910893));
                    }
                }
                str = record.GetPart8();
                str2 = this.dataSource.GetPart8();
                if (IsUsableValue(str2))
                {
                    if (!IsUsableValue(str))
                    {
                        text = text + string.Intern(StringResolver.Resolve("", 1736554909)) + str + string.Intern(StringResolver.Resolve("", 1670861707));
                        text = text + string.Intern(StringResolver.Resolve("", 1052449485)) + str2 + string.Intern(StringResolver.Resolve("", 1137772696));
                    }
                    else if (!AreEqual(str, str2))
                    {
                        text = text + string.Intern(StringResolver.Resolve("", 2122826306)) + str + string.Intern(StringResolver.Resolve("", 640221097));
                        text = text + string.Intern(StringResolver.Resolve("", 501043212)) + str2 + string.Intern(StringResolver.Resolve("", 1553012414));
                    }
                }
                // This field is compared as one joined string: parts 9, 10 and 11 are concatenated
                // with fixed resolved pieces between them. The usable check and AreEqual therefore
                // see the whole combination, pieces included even when every part is empty, and a
                // change in any one part reports all three together.
                str = record.GetPart9();
                str = str + string.Intern(StringResolver.Resolve("", 2054283732)) + record.GetPart10();
                str = str + string.Intern(StringResolver.Resolve("", 896507836)) + record.GetPart11();
                str2 = this.dataSource.GetPart9();
                str2 = str2 + string.Intern(StringResolver.Resolve("", 1153593923)) + this.dataSource.GetPart10();
                str2 = str2 + string.Intern(StringResolver.Resolve("", 1032293925)) + this.dataSource.GetPart11();
                if (IsUsableValue(str2))
                {
                    if (!IsUsableValue(str))
                    {
                        text = text + string.Intern(StringResolver.Resolve("", 897486017)) + str + string.Intern(StringResolver.Resolve("", 1422340176));
                        text = text + string.Intern(StringResolver.Resolve("", 90613101)) + str2 + string.Intern(StringResolver.Resolve("", 278300839));
                    }
                    else if (!AreEqual(str, str2))
                    {
                        text = text + string.Intern(StringResolver.Resolve("", 609960600)) + str + string.Intern(StringResolver.Resolve("", 1147694395));
                        text = text + string.Intern(StringResolver.Resolve("", 885033828)) + str2 + string.Intern(StringResolver.Resolve("", 1321690605));
                    }
                }
                str = record.GetPart13();
                str2 = this.dataSource.GetPart13();
                if (IsUsableValue(str2))
                {
                    if (!IsUsableValue(str))
                    {
                        text = text + string.Intern(StringResolver.Resolve("", 628846784)) + str + string.Intern(StringResolver.Resolve("", 1455182908));
                        text = text + string.Intern(StringResolver.Resolve("", 1504176058)) + str2 + string.Intern(StringResolver.Resolve("", 2003816245));
                    }
                    else if (!AreEqual(str, str2))
                    {
                        text = text + string.Intern(StringResolver.Resolve("", 1709068719)) + str + string.Intern(StringResolver.Resolve("", 1424619533));
                        text = text + string.Intern(StringResolver.Resolve("", 457710561)) + str2 + string.Intern(StringResolver.Resolve("", 1400985480));
                    }
                }
                str = record.GetPart14();
                str2 = this.dataSource.GetPart14();
                if (IsUsableValue(str2))
                {
                    if (!IsUsableValue(str))
                    {
                        text = text + string.Intern(StringResolver.Resolve("", 1434184792)) + str + string.Intern(StringResolver.Resolve("", 1930643016));
                        text = text + string.Intern(StringResolver.Resolve("", 314448240)) + str2 + string.Intern(StringResolver.Resolve("", 1807527331));
                    }
                    else if (!AreEqual(str, str2))
                    {
                        text = text + string.Intern(StringResolver.Resolve("", 388912498)) + str + string.Intern(StringResolver.Resolve("", 1442845742));
                        text = text + string.Intern(StringResolver.Resolve("", 935949553)) + str2 + string.Intern(StringResolver.Resolve("", 938425871));
                    }
                }
                str = record.GetPart15();
                str2 = this.dataSource.GetPart15();
                if (IsUsableValue(str2))
                {
                    if (!IsUsableValue(str))
                    {
                        text = text + string.Intern(StringResolver.Resolve("", 1139885649)) + str + string.Intern(StringResolver.Resolve("", 848946760));
                        text = text + string.Intern(StringResolver.Resolve("", 18816577)) + str2 + string.Intern(StringResolver.Resolve("", 1238295310));
                    }
                    else if (!AreEqual(str, str2))
                    {
                        text = text + string.Intern(StringResolver.Resolve("", 1570171649)) + str + string.Intern(StringResolver.Resolve("", 641103487));
                        text = text + string.Intern(StringResolver.Resolve("", 701546468)) + str2 + string.Intern(StringResolver.Resolve("", 852194404));
                    }
                }
                // For parts 26 and 27 a usable value is replaced in place by
                // LookupService.ExtractDigits, so both the comparison and the logged text use the
                // extracted form, while a value that fails IsUsableValue is left as it was.
                str = record.GetPart26();
                str2 = this.dataSource.GetPart26();
                // Declared here but first used for parts 31 and 120, where they hold the extracted
                // forms while str and str2 keep the raw values.
                string str3 = "";
                string str4 = "";
                if (IsUsableValue(str))
                {
                    str = LookupService.ExtractDigits(str);
                }
                if (IsUsableValue(str2))
                {
                    str2 = LookupService.ExtractDigits(str2);
                }
                // The usable check is repeated after extraction, so a request value whose
                // extracted form fails IsUsableValue causes the field to be skipped.
                if (IsUsableValue(str2))
                {
                    if (!IsUsableValue(str))
                    {
                        text = text + string.Intern(StringResolver.Resolve("", 1006224215)) + str + string.Intern(StringResolver.Resolve("", 461545057));
                        text = text + string.Intern(StringResolver.Resolve("", 851973130)) + str2 + string.Intern(StringResolver.Resolve("", 1432112196));
                    }
                    else if (!AreEqual(str, str2))
                    {
                        text = text + string.Intern(StringResolver.Resolve("", 959118074)) + str + string.Intern(StringResolver.Resolve("", 723908070));
                        text = text + string.Intern(StringResolver.Resolve("", 1240368704)) + str2 + string.Intern(StringResolver.Resolve("", 1935961492));
                    }
                }
                str = record.GetPart35();
                str2 = this.dataSource.GetPart35();
                if (IsUsableValue(str2))
                {
                    if (!IsUsableValue(str))
                    {
                        text = text + string.Intern(StringResolver.Resolve("", 1462446810)) + str + string.Intern(StringResolver.Resolve("", 1695009164));
                        text = text + string.Intern(StringResolver.Resolve("", 13064109)) + str2 + string.Intern(StringResolver.Resolve("", 281372001));
                    }
                    else if (!AreEqual(str, str2))
                    {
                        text = text + string.Intern(StringResolver.Resolve("", 166685649)) + str + string.Intern(StringResolver.Resolve("", 1196116887));
                        text = text + string.Intern(StringResolver.Resolve("", 1576187624)) + str2 + string.Intern(StringResolver.Resolve("", 698206773));
                    }
                }
                str = record.GetPart39();
                str2 = this.dataSource.GetPart39();
                if (IsUsableValue(str2))
                {
                    if (!IsUsableValue(str))
                    {
                        text = text + string.Intern(StringResolver.Resolve("", 182510536)) + str + string.Intern(StringResolver.Resolve("", 1247541379));
                        text = text + string.Intern(StringResolver.Resolve("", 118827622)) + str2 + string.Intern(StringResolver.Resolve("", 123640716));
                    }
                    else if (!AreEqual(str, str2))
                    {
                        text = text + string.Intern(StringResolver.Resolve("", 582059596)) + str + string.Intern(StringResolver.Resolve("", 1493550239));
                        text = text + string.Intern(StringResolver.Resolve("", 643381427)) + str2 + string.Intern(StringResolver.Resolve("", 1602123922));
                    }
                }
                // Unlike parts 26 and 27, the extracted forms go into str3 and str4, and only
                // these are compared and logged. A side that was not usable stays empty, so the
                // not-usable branch below writes an empty record value.
                str = record.GetPart31Fallback();
                str2 = this.dataSource.GetPart31Fallback();
                str3 = "";
                str4 = "";
                if (IsUsableValue(str))
                {
                    str3 = LookupService.ExtractDigits(str);
                }
                if (IsUsableValue(str2))
                {
                    str4 = LookupService.ExtractDigits(str2);
                }
                if (IsUsableValue(str4))
                {
                    if (!IsUsableValue(str3))
                    {
                        text = text + string.Intern(StringResolver.Resolve("", 486390623)) + str3 + string.Intern(StringResolver.Resolve("", 1299670877));
                        text = text + string.Intern(StringResolver.Resolve("", 1285898837)) + str4 + string.Intern(StringResolver.Resolve("", 1908497487));
                    }
                    else if (!AreEqual(str3, str4))
                    {
                        text = text + string.Intern(StringResolver.Resolve("", 1128877818)) + str3 + string.Intern(StringResolver.Resolve("", 1794222165));
                        text = text + string.Intern(StringResolver.Resolve("", 1899002603)) + str4 + string.Intern(StringResolver.Resolve("", 2135226943));
                    }
                }
                // Reset so the part 120 comparison never sees the extracted values left over from
                // part 31.
                str3 = "";
                str4 = "";
                str = record.GetPart120();
                str2 = this.dataSource.GetPart120();
                if (IsUsableValue(str))
                {
                    str3 = LookupService.ExtractDigits(str);
                }
                if (IsUsableValue(str2))
                {
                    str4 = LookupService.ExtractDigits(str2);
                }
                if (IsUsableValue(str4))
                {
                    if (!IsUsableValue(str3))
                    {
                        text = text + string.Intern(StringResolver.Resolve("", 753636440)) + str3 + string.Intern(StringResolver.Resolve("", 651981654));
                        text = text + string.Intern(StringResolver.Resolve("", 997592030)) + str4 + string.Intern(StringResolver.Resolve("", 1247523662));
                    }
                    else if (!AreEqual(str3, str4))
                    {
                        text = text + string.Intern(StringResolver.Resolve("", 572646403)) + str3 + string.Intern(StringResolver.Resolve("", 1173082012));
                        text = text + string.Intern(StringResolver.Resolve("", 441867406)) + str4 + string.Intern(StringResolver.Resolve("", 710276722));
                    }
                }
                str = record.GetPart27();
                str2 = this.dataSource.GetPart27();
                if (IsUsableValue(str))
                {
                    str = LookupService.ExtractDigits(str);
                }
                if (IsUsableValue(str2))
                {
                    str2 = LookupService.ExtractDigits(str2);
                }
                if (IsUsableValue(str2))
                {
                    if (!IsUsableValue(str))
                    {
                        text = text + string.Intern(StringResolver.Resolve("", 690274312)) + str + string.Intern(StringResolver.Resolve("", 525970395));
                        text = text + string.Intern(StringResolver.Resolve("", 345080521)) + str2 + string.Intern(StringResolver.Resolve("", 841386981));
                    }
                    else if (!AreEqual(str, str2))
                    {
                        text = text + string.Intern(StringResolver.Resolve("", 1429781633)) + str + string.Intern(StringResolver.Resolve("", 654577552));
                        text = text + string.Intern(StringResolver.Resolve("", 771740222)) + str2 + string.Intern(StringResolver.Resolve("", 2091252409));
                    }
                }
                // The header is added only when text is non-empty, but the test covers all of
                // text, so text that arrived non-empty from the caller also gets the header even
                // when no field was appended.
                if (text.Length > 0)
                {
                    text = string.Intern(StringResolver.Resolve("", 1420242783)) + text;
                }
                return true;
            }
            catch (Exception ex)
            {
                if (this.logger != null)
                {
                    this.logger.WriteEntry(string.Intern(StringResolver.Resolve("", 1468093451)) + ex.Message + string.Intern(StringResolver.Resolve("", 1055784774)));
                }
            }
            // Reached only after the catch, since the try block always returns true.
            return false;
        }

    }
}
