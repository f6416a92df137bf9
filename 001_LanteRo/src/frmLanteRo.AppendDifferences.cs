/*
 * Compares a subset of the same ContactRecord fields in the same gated way, and appends expected
 * and actual entries to a caller-owned string for each difference. A field is skipped unless its
 * dataSource value passes IsUsableValue. It is reported outright when the expected value fails
 * IsUsableValue, and otherwise only when AreEqual returns false. The GetPart28, GetPart27 and
 * GetPart120 values pass through LookupService.ExtractDigits first, and the GetPart18 and
 * GetPart19 values are joined and trimmed. A header from StringResolver.Decode is prefixed only
 * when the message ends up non-empty.
 */
using System;
using System.Windows.Forms;

namespace LanteRo
{
    public partial class frmLanteRo : System.Windows.Forms.Form, IdalroVelAct2005
    {
        /// <summary>
        /// sErrors is read and extended in place, and entries found before an exception stay in it
        /// because nothing rolls them back. A null record throws at the first getter, so the method
        /// returns false.
        /// </summary>
        public bool AppendDifferences(ref string sErrors, ContactRecord record)
        {
            try
            {
                // sPx holds the expected value from record and sAct the actual value from
                // dataSource. Both are reassigned for every field, so each block depends only on
                // its own reads.
                string sPx
                    , sAct;
                sPx = record.GetPart7();
                sAct = dataSource.GetPart7();
                // The actual value gates the field: when it fails IsUsableValue, nothing is
                // appended for this field.
                if (IsUsableValue(sAct))
                {
                    // An unusable expected value against a usable actual value is always reported,
                    // and the expected value is appended as it stands.
                    if (!IsUsableValue(sPx))
                    {
                        // A difference appends four pieces: a string with the expected value, a
                        // closing string, a string with the actual value, and another closing
                        // string. Every block keeps this expected-then-actual order.
                        sErrors += string.Intern(StringResolver.Decode("", 322630270)) + sPx;
                        sErrors += string.Intern(StringResolver.Decode("", 522275866));
                        sErrors += string.Intern(StringResolver.Decode("", 577905752)) + sAct;
                        sErrors += string.Intern(StringResolver.Decode("", 270134808));
                    }
                    else if (!AreEqual(sPx, sAct))
                    {
                        // Reached only when both values pass IsUsableValue and AreEqual returns
                        // false. Expected "A1" against actual "B2" would append here. This branch
                        // takes its four strings from different StringResolver.Decode keys than
                        // the branch above.
                        sErrors += string.Intern(StringResolver.Decode("", 1660157623)) + sPx;
                        sErrors += string.Intern(StringResolver.Decode("", 1965647277));
                        sErrors += string.Intern(StringResolver.Decode("", 1397332855)) + sAct;
                        sErrors += string.Intern(StringResolver.Decode("", 945721573));
                    }
                }
                // The GetPart8 values use the plain gate on the raw values.
                sPx = record.GetPart8();
                sAct = dataSource.GetPart8();
                if (IsUsableValue(sAct))
                {
                    if (!IsUsableValue(sPx))
                    {
                        sErrors += string.Intern(StringResolver.Decode("", 1806930844)) + sPx;
                        sErrors += string.Intern(StringResolver.Decode("", 1585492880));
                        sErrors += string.Intern(StringResolver.Decode("", 1479354864)) + sAct;
                        sErrors += string.Intern(StringResolver.Decode("", 807083674));
                    }
                    else if (!AreEqual(sPx, sAct))
                    {
                        sErrors += string.Intern(StringResolver.Decode("", 1815708292)) + sPx;
                        sErrors += string.Intern(StringResolver.Decode("", 1943490208));
                        sErrors += string.Intern(StringResolver.Decode("", 25320813)) + sAct;
                        sErrors += string.Intern(StringResolver.Decode("", 1675219208));
                    }
                }
                // The GetPart18 and GetPart19 values are joined with a separator from
                // StringResolver.Decode on each side and trimmed below, so the pair is compared
                // and reported as one string.
                sPx = record.GetPart18() + string.Intern(StringResolver.Decode("", 1662187642)) + record.GetPart19();
                sAct = dataSource.GetPart18()
                    + string.Intern(StringResolver.Decode("", 198524857))
                    + dataSource.GetPart19();
                // Trim works on the joined string, so only white space at its outer ends is
                // removed; the separator between the parts stays.
                sPx = sPx.Trim();
                sAct = sAct.Trim();
                if (IsUsableValue(sAct))
                {
                    if (!IsUsableValue(sPx))
                    {
                        sErrors += string.Intern(StringResolver.Decode("", 328663962)) + sPx;
                        sErrors += string.Intern(StringResolver.Decode("", 125560370));
                        sErrors += string.Intern(StringResolver.Decode("", 1156912171)) + sAct;
                        sErrors += string.Intern(StringResolver.Decode("", 805673973));
                    }
                    else if (!AreEqual(sPx, sAct))
                    {
                        sErrors += string.Intern(StringResolver.Decode("", 1556034547)) + sPx;
                        sErrors += string.Intern(StringResolver.Decode("", 1580850051));
                        sErrors += string.Intern(StringResolver.Decode("", 56089201)) + sAct;
                        sErrors += string.Intern(StringResolver.Decode("", 1148469718));
                    }
                }
                // The GetPart21, GetPart22 and GetPart23 values follow with the plain gate, in
                // that order.
                sPx = record.GetPart21();
                sAct = dataSource.GetPart21();
                if (IsUsableValue(sAct))
                {
                    if (!IsUsableValue(sPx))
                    {
                        sErrors += string.Intern(StringResolver.Decode("", 1949478093)) + sPx;
                        sErrors += string.Intern(StringResolver.Decode("", 172342289));
                        sErrors += string.Intern(StringResolver.Decode("", 1979296718)) + sAct;
                        sErrors += string.Intern(StringResolver.Decode("", 527930655));
                    }
                    else if (!AreEqual(sPx, sAct))
                    {
                        sErrors += string.Intern(StringResolver.Decode("", 1342130075)) + sPx;
                        sErrors += string.Intern(StringResolver.Decode("", 488254704));
                        sErrors += string.Intern(StringResolver.Decode("", 1808268014)) + sAct;
                        sErrors += string.Intern(StringResolver.Decode("", 738437391));
                    }
                }
                sPx = record.GetPart22();
                sAct = dataSource.GetPart22();
                if (IsUsableValue(sAct))
                {
                    if (!IsUsableValue(sPx))
                    {
                        sErrors += string.Intern(StringResolver.Decode("", 1576372333)) + sPx;
                        sErrors += string.Intern(StringResolver.Decode("", 1612951077));
                        sErrors += string.Intern(StringResolver.Decode("", 175730688)) + sAct;
                        sErrors += string.Intern(StringResolver.Decode("", 381846846));
                    }
                    else if (!AreEqual(sPx, sAct))
                    {
                        sErrors += string.Intern(StringResolver.Decode("", 1484918054)) + sPx;
                        sErrors += string.Intern(StringResolver.Decode("", 1429360032));
                        sErrors += string.Intern(StringResolver.Decode("", 1322797195)) + sAct;
                        sErrors += string.Intern(StringResolver.Decode("", 227360439));
                    }
                }
                sPx = record.GetPart23();
                sAct = dataSource.GetPart23();
                if (IsUsableValue(sAct))
                {
                    if (!IsUsableValue(sPx))
                    {
                        sErrors += string.Intern(StringResolver.Decode("", 782420209)) + sPx;
                        sErrors += string.Intern(StringResolver.Decode("", 1272267489));
                        sErrors += string.Intern(StringResolver.Decode("", 1358403095)) + sAct;
                        sErrors += string.Intern(StringResolver.Decode("", 1866370368));
                    }
                    else if (!AreEqual(sPx, sAct))
                    {
                        sErrors += string.Intern(StringResolver.Decode("", 676855876)) + sPx;
                        sErrors += string.Intern(StringResolver.Decode("", 1045380420));
                        sErrors += string.Intern(StringResolver.Decode("", 1404460820)) + sAct;
                        sErrors += string.Intern(StringResolver.Decode("", 1126841991));
                    }
                }
                // Each GetPart28 value is transformed only when it passes IsUsableValue, and the
                // result replaces it. Any entry then shows the transformed value.
                sPx = record.GetPart28();
                sAct = dataSource.GetPart28();
                if (IsUsableValue(sPx))
                {
                    sPx = LookupService.ExtractDigits(sPx);
                }
                if (IsUsableValue(sAct))
                {
                    sAct = LookupService.ExtractDigits(sAct);
                }
                // The gate is checked again on the transformed actual value. A field whose raw
                // value was usable is skipped if its ExtractDigits result fails IsUsableValue.
                if (IsUsableValue(sAct))
                {
                    if (!IsUsableValue(sPx))
                    {
                        sErrors += string.Intern(StringResolver.Decode("", 1257036227)) + sPx;
                        sErrors += string.Intern(StringResolver.Decode("", 1892727552));
                        sErrors += string.Intern(StringResolver.Decode("", 1091578821)) + sAct;
                        sErrors += string.Intern(StringResolver.Decode("", 1342533081));
                    }
                    else if (!AreEqual(sPx, sAct))
                    {
                        sErrors += string.Intern(StringResolver.Decode("", 2046356250)) + sPx;
                        sErrors += string.Intern(StringResolver.Decode("", 1664439944));
                        sErrors += string.Intern(StringResolver.Decode("", 1113724966)) + sAct;
                        sErrors += string.Intern(StringResolver.Decode("", 1144539348));
                    }
                }
                // The GetPart27 values are handled exactly like GetPart28, and their entries come
                // after the GetPart28 entries.
                sPx = record.GetPart27();
                sAct = dataSource.GetPart27();
                if (IsUsableValue(sPx))
                {
                    sPx = LookupService.ExtractDigits(sPx);
                }
                if (IsUsableValue(sAct))
                {
                    sAct = LookupService.ExtractDigits(sAct);
                }
                if (IsUsableValue(sAct))
                {
                    if (!IsUsableValue(sPx))
                    {
                        sErrors += string.Intern(StringResolver.Decode("", 214045607)) + sPx;
                        sErrors += string.Intern(StringResolver.Decode("", 511687905));
                        sErrors += string.Intern(StringResolver.Decode("", 16169184)) + sAct;
                        sErrors += string.Intern(StringResolver.Decode("", 1224990566));
                    }
                    else if (!AreEqual(sPx, sAct))
                    {
                        sErrors += string.Intern(StringResolver.Decode("", 1113908502)) + sPx;
                        sErrors += string.Intern(StringResolver.Decode("", 1279000189));
                        sErrors += string.Intern(StringResolver.Decode("", 243362805)) + sAct;
                        sErrors += string.Intern(StringResolver.Decode("", 991100160));
                    }
                }
                // The GetPart118 values use the plain gate on the raw values.
                sPx = record.GetPart118();
                sAct = dataSource.GetPart118();
                if (IsUsableValue(sAct))
                {
                    if (!IsUsableValue(sPx))
                    {
                        sErrors += string.Intern(StringResolver.Decode("", 1146299307)) + sPx;
                        sErrors += string.Intern(StringResolver.Decode("", 1077270901));
                        sErrors += string.Intern(StringResolver.Decode("", 367117875)) + sAct;
                        sErrors += string.Intern(StringResolver.Decode("", 559853383));
                    }
                    else if (!AreEqual(sPx, sAct))
                    {
                        sErrors += string.Intern(StringResolver.Decode("", 1499488520)) + sPx;
                        sErrors += string.Intern(StringResolver.Decode("", 1280340796));
                        sErrors += string.Intern(StringResolver.Decode("", 861090450)) + sAct;
                        sErrors += string.Intern(StringResolver.Decode("", 1046787577));
                    }
                }
                // The GetPart120 values are transformed in place like GetPart28 and GetPart27. An
                // unusable raw value is kept and appended as read rather than replaced.
                sPx = record.GetPart120();
                sAct = dataSource.GetPart120();
                if (IsUsableValue(sPx))
                {
                    sPx = LookupService.ExtractDigits(sPx);
                }
                if (IsUsableValue(sAct))
                {
                    sAct = LookupService.ExtractDigits(sAct);
                }
                if (IsUsableValue(sAct))
                {
                    if (!IsUsableValue(sPx))
                    {
                        sErrors += string.Intern(StringResolver.Decode("", 950246822)) + sPx;
                        sErrors += string.Intern(StringResolver.Decode("", 929551732));
                        sErrors += string.Intern(StringResolver.Decode("", 23253763)) + sAct;
                        sErrors += string.Intern(StringResolver.Decode("", 283767058));
                    }
                    else if (!AreEqual(sPx, sAct))
                    {
                        sErrors += string.Intern(StringResolver.Decode("", 222446956)) + sPx;
                        sErrors += string.Intern(StringResolver.Decode("", 337202480));
                        sErrors += string.Intern(StringResolver.Decode("", 471613842)) + sAct;
                        sErrors += string.Intern(StringResolver.Decode("", 904097673));
                    }
                }
                // The header is prefixed whenever sErrors is non-empty, including text the caller
                // passed in. A null sErrors with nothing appended throws on Length, and the method
                // then returns false.
                if (sErrors.Length > 0)
                {
                    sErrors = string.Intern(StringResolver.Decode("", 915365116)) + sErrors;
                }
                // true says only that the comparison finished without an exception. Whether
                // differences exist must be read from sErrors.
                return true;
            }
            catch (Exception e)
            {
                // Without a logger, the exception is dropped and only the false return reports it.
                // Otherwise its Message is logged between two strings from StringResolver.Decode.
                if (logger != null)
                {
                    logger.WriteEntry(string.Intern(StringResolver.Decode("", 852454727)) + e.Message + string.Intern(StringResolver.Decode("", 1418378075)));
                }
            }
            // Reached only after an exception was caught.
            return false;
        }
    }
}
