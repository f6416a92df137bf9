/*
 * Compares a fixed sequence of fields of an expected ContactRecord with the same fields read from
 * the form's dataSource, and appends text to a caller-owned message for each field that differs.
 * Every field passes the same gate: it is checked only when the dataSource value passes
 * IsUsableValue, reported outright when the expected value fails IsUsableValue, and otherwise
 * reported only when AreEqual returns false. Some fields are joined from several parts or passed
 * through LookupService.ExtractDigits first, so both sides are compared in the same shape. All
 * message text comes from StringResolver.Decode, and a header is prefixed at the end only when the
 * message is non-empty.
 */
namespace LanteRo {
	using System;
	using System.Windows.Forms;
	using System.Runtime.CompilerServices;
	
	using System.Resources;
	
	public partial class frmLanteRo : Form, IdalroVelAct2005 {
		
		/// <summary>
		/// Appends the differences between an expected record and the current record
		/// </summary>
		/// <param name="strErrorMsg">receives the description of the differences</param>
		/// <param name="rstrExpected">Holds the expected values</param>
		/// <returns>true to indicate success false other wise</returns>
		public bool AppendChanges(ref string strErrorMsg, ContactRecord rstrExpected) {
			// Everything runs inside one try block, so an exception from any getter, helper or
			// concatenation stops the comparison at that field. Differences already appended stay
			// in strErrorMsg because it is passed by ref, but the header at the end is then not
			// added.
			try {
				// The expected side always comes from rstrExpected and the actual side from the
				// dataSource field. A null rstrExpected throws here, and the method returns false
				// with the message unchanged.
				string strExp = rstrExpected.GetPart7();
				string strAct = dataSource.GetPart7();
				// The actual value decides whether the field is checked at all. When it fails
				// IsUsableValue, nothing is appended, whatever the expected value holds.
				if (IsUsableValue(strAct)) {
					// An unusable expected value against a usable actual value always counts as a
					// difference, and AreEqual is not called.
					if (!(IsUsableValue(strExp))) {
						// Each difference adds two entries, expected first and then actual, each
						// wrapped between two strings from StringResolver.Decode. In this branch
						// the expected value is appended as it stands, even though it failed
						// IsUsableValue.
						strErrorMsg = (strErrorMsg + string.Intern(StringResolver.Decode("", 1596886170)))
							+ (strExp
							+ string.Intern(StringResolver.Decode("", 1544159530)));
						strErrorMsg = (strErrorMsg + string.Intern(StringResolver.Decode("", 465734933)))
							+ (strAct
							+ string.Intern(StringResolver.Decode("", 839564788)));
					}
					else {
						// When both values are usable, AreEqual alone decides. For example,
						// expected "A1" against actual "B2" appends both entries if AreEqual
						// reports them unequal; values it accepts as equal append nothing.
						if (!(AreEqual(strExp, strAct))) {
							strErrorMsg = (strErrorMsg + string.Intern(StringResolver.Decode("", 2059416036)))
								+ (strExp
								+ string.Intern(StringResolver.Decode("", 499226111)));
							strErrorMsg = (strErrorMsg + string.Intern(StringResolver.Decode("", 1178674987)))
								+ (strAct
								+ string.Intern(StringResolver.Decode("", 167801239)));
						}
					}
				}
				// The GetPart8 values get the same plain gate. Every field block reuses strExp and
				// strAct, so each block must assign both before its checks.
				strExp = rstrExpected.GetPart8();
				strAct = dataSource.GetPart8();
				if (IsUsableValue(strAct)) {
					if (!(IsUsableValue(strExp))) {
						strErrorMsg = (strErrorMsg + string.Intern(StringResolver.Decode("", 973230149)))
							+ (strExp
							+ string.Intern(StringResolver.Decode("", 1413190848)));
						strErrorMsg = (strErrorMsg + string.Intern(StringResolver.Decode("", 97806629)))
							+ (strAct
							+ string.Intern(StringResolver.Decode("", 1260935584)));
					}
					else {
						if (!(AreEqual(strExp, strAct))) {
							strErrorMsg = (strErrorMsg + string.Intern(StringResolver.Decode("", 1650903667)))
								+ (strExp
								+ string.Intern(StringResolver.Decode("", 1028904684)));
							strErrorMsg = (strErrorMsg + string.Intern(StringResolver.Decode("", 367302935)))
								+ (strAct
								+ string.Intern(StringResolver.Decode("", 720071061)));
						}
					}
				}
				// The GetPart9, GetPart10 and GetPart11 values are joined with separators from
				// StringResolver.Decode into one string per side and compared as a whole. A
				// difference in any single part therefore reports the full joined values.
				strExp = rstrExpected.GetPart9();
				strExp = (strExp + string.Intern(StringResolver.Decode("", 1747068622))) + rstrExpected.GetPart10();
				strExp = (strExp + string.Intern(StringResolver.Decode("", 678262545))) + rstrExpected.GetPart11();
				// The actual side is joined the same way from dataSource and, unlike the
				// GetPart18/GetPart19 pair further down, is not trimmed. IsUsableValue is applied
				// to the joined string, separators included, even when some parts are empty.
				strAct = dataSource.GetPart9();
				strAct = (strAct + string.Intern(StringResolver.Decode("", 844607437))) + dataSource.GetPart10();
				strAct = (strAct + string.Intern(StringResolver.Decode("", 1774837118))) + dataSource.GetPart11();
				if (IsUsableValue(strAct)) {
					if (!(IsUsableValue(strExp))) {
						strErrorMsg = (strErrorMsg + string.Intern(StringResolver.Decode("", 2124179078)))
							+ (strExp
							+ string.Intern(StringResolver.Decode("", 1031637102)));
						strErrorMsg = (strErrorMsg + string.Intern(StringResolver.Decode("", 44791244)))
							+ (strAct
							+ string.Intern(StringResolver.Decode("", 392286259)));
					}
					else {
						if (!(AreEqual(strExp, strAct))) {
							strErrorMsg = (strErrorMsg + string.Intern(StringResolver.Decode("", 1116804518)))
								+ (strExp
								+ string.Intern(StringResolver.Decode("", 1641186180)));
							strErrorMsg = (strErrorMsg + string.Intern(StringResolver.Decode("", 829957908)))
								+ (strAct
								+ string.Intern(StringResolver.Decode("", 922092392)));
						}
					}
				}
				// The GetPart13 values are compared one at a time with the plain gate, with no
				// joining or transformation.
				strExp = rstrExpected.GetPart13();
				strAct = dataSource.GetPart13();
				if (IsUsableValue(strAct)) {
					if (!(IsUsableValue(strExp))) {
						strErrorMsg = (strErrorMsg + string.Intern(StringResolver.Decode("", 2024326774)))
							+ (strExp
							+ string.Intern(StringResolver.Decode("", 40074063)));
						strErrorMsg = (strErrorMsg + string.Intern(StringResolver.Decode("", 1259555158)))
							+ (strAct
							+ string.Intern(StringResolver.Decode("", 309625450)));
					}
					else {
						if (!(AreEqual(strExp, strAct))) {
							strErrorMsg = (strErrorMsg + string.Intern(StringResolver.Decode("", 261453775)))
								+ (strExp
								+ string.Intern(StringResolver.Decode("", 2008105761)));
							strErrorMsg = (strErrorMsg + string.Intern(StringResolver.Decode("", 793960282)))
								+ (strAct
								+ string.Intern(StringResolver.Decode("", 1594424277)));
						}
					}
				}
				// The GetPart14 values use the same plain gate on the raw values.
				strExp = rstrExpected.GetPart14();
				strAct = dataSource.GetPart14();
				if (IsUsableValue(strAct)) {
					if (!(IsUsableValue(strExp))) {
						strErrorMsg = (strErrorMsg + string.Intern(StringResolver.Decode("", 680564374)))
							+ (strExp
							+ string.Intern(StringResolver.Decode("", 237706113)));
						strErrorMsg = (strErrorMsg + string.Intern(StringResolver.Decode("", 455185486)))
							+ (strAct
							+ string.Intern(StringResolver.Decode("", 60627271)));
					}
					else {
						if (!(AreEqual(strExp, strAct))) {
							strErrorMsg = (strErrorMsg + string.Intern(StringResolver.Decode("", 320813533)))
								+ (strExp
								+ string.Intern(StringResolver.Decode("", 1112539557)));
							strErrorMsg = (strErrorMsg + string.Intern(StringResolver.Decode("", 2035343948)))
								+ (strAct
								+ string.Intern(StringResolver.Decode("", 1781080376)));
						}
					}
				}
				// The GetPart15 values use the same plain gate on the raw values.
				strExp = rstrExpected.GetPart15();
				strAct = dataSource.GetPart15();
				if (IsUsableValue(strAct)) {
					if (!(IsUsableValue(strExp))) {
						strErrorMsg = (strErrorMsg + string.Intern(StringResolver.Decode("", 852440193)))
							+ (strExp
							+ string.Intern(StringResolver.Decode("", 1816099795)));
						strErrorMsg = (strErrorMsg + string.Intern(StringResolver.Decode("", 519833744)))
							+ (strAct
							+ string.Intern(StringResolver.Decode("", 1402346021)));
					}
					else {
						if (!(AreEqual(strExp, strAct))) {
							strErrorMsg = (strErrorMsg + string.Intern(StringResolver.Decode("", 2002627668)))
								+ (strExp
								+ string.Intern(StringResolver.Decode("", 1764615066)));
							strErrorMsg = (strErrorMsg + string.Intern(StringResolver.Decode("", 872028867)))
								+ (strAct
								+ string.Intern(StringResolver.Decode("", 225835128)));
						}
					}
				}
				// Each GetPart26 value is run through LookupService.ExtractDigits before
				// comparing. The result replaces strExp or strAct, so any message shows the
				// transformed value, not the raw one.
				strExp = rstrExpected.GetPart26();
				strAct = dataSource.GetPart26();
				string strExpSCCmd = "";
				string strActSCCmd = "";
				// The transform is applied only to a value that already passes IsUsableValue; an
				// unusable value is kept unchanged.
				if (IsUsableValue(strExp)) {
					strExp = LookupService.ExtractDigits(strExp);
				}
				if (IsUsableValue(strAct)) {
					strAct = LookupService.ExtractDigits(strAct);
				}
				// The gate is checked again on the transformed actual value. A value that was
				// usable before ExtractDigits but fails IsUsableValue afterwards causes the field
				// to be skipped.
				if (IsUsableValue(strAct)) {
					if (!(IsUsableValue(strExp))) {
						strErrorMsg = (strErrorMsg + string.Intern(StringResolver.Decode("", 70757679)))
							+ (strExp
							+ string.Intern(StringResolver.Decode("", 1225101256)));
						strErrorMsg = (strErrorMsg + string.Intern(StringResolver.Decode("", 1441682644)))
							+ (strAct
							+ string.Intern(StringResolver.Decode("", 565249068)));
					}
					else {
						if (!(AreEqual(strExp, strAct))) {
							strErrorMsg = (strErrorMsg + string.Intern(StringResolver.Decode("", 1499368286)))
								+ (strExp
								+ string.Intern(StringResolver.Decode("", 73448674)));
							strErrorMsg = (strErrorMsg + string.Intern(StringResolver.Decode("", 1870243917)))
								+ (strAct
								+ string.Intern(StringResolver.Decode("", 418229856)));
						}
					}
				}
				strExpSCCmd = "";
				strExpSCCmd = "";
				// The GetPart35 values use the plain gate on the raw values.
				strExp = rstrExpected.GetPart35();
				strAct = dataSource.GetPart35();
				if (IsUsableValue(strAct)) {
					if (!(IsUsableValue(strExp))) {
						strErrorMsg = (strErrorMsg + string.Intern(StringResolver.Decode("", 1816751850)))
							+ (strExp
							+ string.Intern(StringResolver.Decode("", 256582595)));
						strErrorMsg = (strErrorMsg + string.Intern(StringResolver.Decode("", 290958112)))
							+ (strAct
							+ string.Intern(StringResolver.Decode("", 933156086)));
					}
					else {
						if (!(AreEqual(strExp, strAct))) {
							strErrorMsg = (strErrorMsg + string.Intern(StringResolver.Decode("", 153635690)))
								+ (strExp
								+ string.Intern(StringResolver.Decode("", 1935664826)));
							strErrorMsg = (strErrorMsg + string.Intern(StringResolver.Decode("", 999481809)))
								+ (strAct
								+ string.Intern(StringResolver.Decode("", 1790281553)));
						}
					}
				}
				// The GetPart39 values use the plain gate on the raw values.
				strExp = rstrExpected.GetPart39();
				strAct = dataSource.GetPart39();
				if (IsUsableValue(strAct)) {
					if (!(IsUsableValue(strExp))) {
						strErrorMsg = (strErrorMsg + string.Intern(StringResolver.Decode("", 234944402)))
							+ (strExp
							+ string.Intern(StringResolver.Decode("", 920362305)));
						strErrorMsg = (strErrorMsg + string.Intern(StringResolver.Decode("", 39506687)))
							+ (strAct
							+ string.Intern(StringResolver.Decode("", 1509362509)));
					}
					else {
						if (!(AreEqual(strExp, strAct))) {
							strErrorMsg = (strErrorMsg + string.Intern(StringResolver.Decode("", 223077059)))
								+ (strExp
								+ string.Intern(StringResolver.Decode("", 783980165)));
							strErrorMsg = (strErrorMsg + string.Intern(StringResolver.Decode("", 1454023585)))
								+ (strAct
								+ string.Intern(StringResolver.Decode("", 1011639521)));
						}
					}
				}
				// Unlike GetPart26, these transformed values go into strExpSCCmd and strActSCCmd,
				// which are reset to empty first. The raw strExp and strAct are left as read, and
				// only the separate variables are checked and reported.
				strExp = rstrExpected.GetPart31Fallback();
				strAct = dataSource.GetPart31Fallback();
				// The reset matters. When a raw value fails IsUsableValue, its SCCmd variable
				// keeps the reset value instead of a result left over from an earlier field.
				strExpSCCmd = "";
				strActSCCmd = "";
				if (IsUsableValue(strExp)) {
					strExpSCCmd = LookupService.ExtractDigits(strExp);
				}
				if (IsUsableValue(strAct)) {
					strActSCCmd = LookupService.ExtractDigits(strAct);
				}
				// The gate uses the transformed actual value, so a raw value that passes
				// IsUsableValue can still be skipped if its transformed form does not.
				if (IsUsableValue(strActSCCmd)) {
					if (!(IsUsableValue(strExpSCCmd))) {
						strErrorMsg = (strErrorMsg + string.Intern(StringResolver.Decode("", 1143776801)))
							+ (strExpSCCmd
							+ string.Intern(StringResolver.Decode("", 411194515)));
						strErrorMsg = (strErrorMsg + string.Intern(StringResolver.Decode("", 1687329713)))
							+ (strActSCCmd
							+ string.Intern(StringResolver.Decode("", 1448188370)));
					}
					else {
						if (!(AreEqual(strExpSCCmd, strActSCCmd))) {
							strErrorMsg = (strErrorMsg + string.Intern(StringResolver.Decode("", 1121352436)))
								+ (strExpSCCmd
								+ string.Intern(StringResolver.Decode("", 1575095534)));
							strErrorMsg = (strErrorMsg + string.Intern(StringResolver.Decode("", 1066948371)))
								+ (strActSCCmd
								+ string.Intern(StringResolver.Decode("", 259711708)));
						}
					}
				}
				// Both variables are cleared again, so the GetPart120 comparison never sees
				// GetPart31Fallback results when either GetPart120 value fails IsUsableValue.
				strExpSCCmd = "";
				strActSCCmd = "";
				strExp = rstrExpected.GetPart120();
				strAct = dataSource.GetPart120();
				if (IsUsableValue(strExp)) {
					strExpSCCmd = LookupService.ExtractDigits(strExp);
				}
				if (IsUsableValue(strAct)) {
					strActSCCmd = LookupService.ExtractDigits(strAct);
				}
				if (IsUsableValue(strActSCCmd)) {
					if (!(IsUsableValue(strExpSCCmd))) {
						strErrorMsg = (strErrorMsg + string.Intern(StringResolver.Decode("", 1315528843)))
							+ (strExpSCCmd
							+ string.Intern(StringResolver.Decode("", 1033720030)));
						strErrorMsg = (strErrorMsg + string.Intern(StringResolver.Decode("", 238867771)))
							+ (strActSCCmd
							+ string.Intern(StringResolver.Decode("", 1183836166)));
					}
					else {
						if (!(AreEqual(strExpSCCmd, strActSCCmd))) {
							strErrorMsg = (strErrorMsg + string.Intern(StringResolver.Decode("", 566423117)))
								+ (strExpSCCmd
								+ string.Intern(StringResolver.Decode("", 228711214)));
							strErrorMsg = (strErrorMsg + string.Intern(StringResolver.Decode("", 95055991)))
								+ (strActSCCmd
								+ string.Intern(StringResolver.Decode("", 607115700)));
						}
					}
				}
				// The GetPart18 and GetPart19 values are joined with a separator from
				// StringResolver.Decode and then trimmed on each side. Trim removes only white
				// space at the outer ends of the joined string, so the separator in the middle
				// stays in what IsUsableValue and AreEqual see.
				strExp = rstrExpected.GetPart18();
				strExp = (strExp + string.Intern(StringResolver.Decode("", 514945843))) + rstrExpected.GetPart19();
				strAct = dataSource.GetPart18();
				strAct = (strAct + string.Intern(StringResolver.Decode("", 36955630))) + dataSource.GetPart19();
				strExp = strExp.Trim();
				strAct = strAct.Trim();
				if (IsUsableValue(strAct)) {
					if (!(IsUsableValue(strExp))) {
						strErrorMsg = (strErrorMsg + string.Intern(StringResolver.Decode("", 391359069)))
							+ (strExp
							+ string.Intern(StringResolver.Decode("", 64230938)));
						strErrorMsg = (strErrorMsg + string.Intern(StringResolver.Decode("", 821581445)))
							+ (strAct
							+ string.Intern(StringResolver.Decode("", 1102187862)));
					}
					else {
						if (!(AreEqual(strExp, strAct))) {
							strErrorMsg = (strErrorMsg + string.Intern(StringResolver.Decode("", 1627444686)))
								+ (strExp
								+ string.Intern(StringResolver.Decode("", 1064259014)));
							strErrorMsg = (strErrorMsg + string.Intern(StringResolver.Decode("", 816617986)))
								+ (strAct
								+ string.Intern(StringResolver.Decode("", 877035838)));
						}
					}
				}
				// The GetPart21, GetPart22 and GetPart23 values follow with the plain gate in that
				// order, so their entries appear in the message in this order.
				strExp = rstrExpected.GetPart21();
				strAct = dataSource.GetPart21();
				if (IsUsableValue(strAct)) {
					if (!(IsUsableValue(strExp))) {
						strErrorMsg = (strErrorMsg + string.Intern(StringResolver.Decode("", 1167401619)))
							+ (strExp
							+ string.Intern(StringResolver.Decode("", 1082265363)));
						strErrorMsg = (strErrorMsg + string.Intern(StringResolver.Decode("", 1725108379)))
							+ (strAct
							+ string.Intern(StringResolver.Decode("", 1510150005)));
					}
					else {
						if (!(AreEqual(strExp, strAct))) {
							strErrorMsg = (strErrorMsg + string.Intern(StringResolver.Decode("", 2758069)))
								+ (strExp
								+ string.Intern(StringResolver.Decode("", 1434261161)));
							strErrorMsg = (strErrorMsg + string.Intern(StringResolver.Decode("", 1918561318)))
								+ (strAct
								+ string.Intern(StringResolver.Decode("", 430043123)));
						}
					}
				}
				strExp = rstrExpected.GetPart22();
				strAct = dataSource.GetPart22();
				if (IsUsableValue(strAct)) {
					if (!(IsUsableValue(strExp))) {
						strErrorMsg = (strErrorMsg + string.Intern(StringResolver.Decode("", 1568955914)))
							+ (strExp
							+ string.Intern(StringResolver.Decode("", 1088173771)));
						strErrorMsg = (strErrorMsg + string.Intern(StringResolver.Decode("", 533602608)))
							+ (strAct
							+ string.Intern(StringResolver.Decode("", 422055547)));
					}
					else {
						if (!(AreEqual(strExp, strAct))) {
							strErrorMsg = (strErrorMsg + string.Intern(StringResolver.Decode("", 1444361067)))
								+ (strExp
								+ string.Intern(StringResolver.Decode("", 241656316)));
							strErrorMsg = (strErrorMsg + string.Intern(StringResolver.Decode("", 1337117871)))
								+ (strAct
								+ string.Intern(StringResolver.Decode("", 31246403)));
						}
					}
				}
				strExp = rstrExpected.GetPart23();
				strAct = dataSource.GetPart23();
				if (IsUsableValue(strAct)) {
					if (!(IsUsableValue(strExp))) {
						strErrorMsg = (strErrorMsg + string.Intern(StringResolver.Decode("", 1765110890)))
							+ (strExp
							+ string.Intern(StringResolver.Decode("", 1267399307)));
						strErrorMsg = (strErrorMsg + string.Intern(StringResolver.Decode("", 1696797055)))
							+ (strAct
							+ string.Intern(StringResolver.Decode("", 1963129290)));
					}
					else {
						if (!(AreEqual(strExp, strAct))) {
							strErrorMsg = (strErrorMsg + string.Intern(StringResolver.Decode("", 1223858436)))
								+ (strExp
								+ string.Intern(StringResolver.Decode("", 6233188)));
							strErrorMsg = (strErrorMsg + string.Intern(StringResolver.Decode("", 825306314)))
								+ (strAct
								+ string.Intern(StringResolver.Decode("", 1579874634)));
						}
					}
				}
				// The GetPart28 values, and the GetPart27 values after them, are handled like
				// GetPart26. The ExtractDigits result replaces the value itself, and the gate is
				// checked again on it.
				strExp = rstrExpected.GetPart28();
				strAct = dataSource.GetPart28();
				if (IsUsableValue(strExp)) {
					strExp = LookupService.ExtractDigits(strExp);
				}
				if (IsUsableValue(strAct)) {
					strAct = LookupService.ExtractDigits(strAct);
				}
				if (IsUsableValue(strAct)) {
					if (!(IsUsableValue(strExp))) {
						strErrorMsg = (strErrorMsg + string.Intern(StringResolver.Decode("", 994416666)))
							+ (strExp
							+ string.Intern(StringResolver.Decode("", 186121429)));
						strErrorMsg = (strErrorMsg + string.Intern(StringResolver.Decode("", 392621096)))
							+ (strAct
							+ string.Intern(StringResolver.Decode("", 1389792647)));
					}
					else {
						if (!(AreEqual(strExp, strAct))) {
							strErrorMsg = (strErrorMsg + string.Intern(StringResolver.Decode("", 190058076)))
								+ (strExp
								+ string.Intern(StringResolver.Decode("", 41588939)));
							strErrorMsg = (strErrorMsg + string.Intern(StringResolver.Decode("", 931233476)))
								+ (strAct
								+ string.Intern(StringResolver.Decode("", 623070699)));
						}
					}
				}
				strExp = rstrExpected.GetPart27();
				strAct = dataSource.GetPart27();
				if (IsUsableValue(strExp)) {
					strExp = LookupService.ExtractDigits(strExp);
				}
				if (IsUsableValue(strAct)) {
					strAct = LookupService.ExtractDigits(strAct);
				}
				if (IsUsableValue(strAct)) {
					if (!(IsUsableValue(strExp))) {
						strErrorMsg = (strErrorMsg + string.Intern(StringResolver.Decode("", 631570384)))
							+ (strExp
							+ string.Intern(StringResolver.Decode("", 244316598)));
						strErrorMsg = (strErrorMsg + string.Intern(StringResolver.Decode("", 407693915)))
							+ (strAct
							+ string.Intern(StringResolver.Decode("", 2132166655)));
					}
					else {
						if (!(AreEqual(strExp, strAct))) {
							strErrorMsg = (strErrorMsg + string.Intern(StringResolver.Decode("", 682086976)))
								+ (strExp
								+ string.Intern(StringResolver.Decode("", 1952862485)));
							strErrorMsg = (strErrorMsg + string.Intern(StringResolver.Decode("", 1030961961)))
								+ (strAct
								+ string.Intern(StringResolver.Decode("", 952090257)));
						}
					}
				}
				// The GetPart118 values come last and use the plain gate on the raw values.
				strExp = rstrExpected.GetPart118();
				strAct = dataSource.GetPart118();
				if (IsUsableValue(strAct)) {
					if (!(IsUsableValue(strExp))) {
						strErrorMsg = (strErrorMsg + string.Intern(StringResolver.Decode("", 1412758495)))
							+ (strExp
							+ string.Intern(StringResolver.Decode("", 136379994)));
						strErrorMsg = (strErrorMsg + string.Intern(StringResolver.Decode("", 807238947)))
							+ (strAct
							+ string.Intern(StringResolver.Decode("", 1154365867)));
					}
					else {
						if (!(AreEqual(strExp, strAct))) {
							strErrorMsg = (strErrorMsg + string.Intern(StringResolver.Decode("", 73513092)))
								+ (strExp
								+ string.Intern(StringResolver.Decode("", 92890296)));
							strErrorMsg = (strErrorMsg + string.Intern(StringResolver.Decode("", 740078210)))
								+ (strAct
								+ string.Intern(StringResolver.Decode("", 149702753)));
						}
					}
				}
				// The header is prefixed whenever strErrorMsg is non-empty, including text the
				// caller passed in, so reusing one variable across calls adds a header each time.
				// If strErrorMsg comes in null and nothing is appended, reading Length throws, and
				// the catch turns that into false.
				if (strErrorMsg.Length > 0) {
					strErrorMsg = (string.Intern(StringResolver.Decode("", 874596714))) + (strErrorMsg);
				}
				// true means only that every field was compared without an exception. The caller
				// must look at strErrorMsg to learn whether any difference was found.
				return true;
			}
			catch (System.Exception ex) {
				// Without a logger, the exception is dropped and only the false return reports it.
				// With one, the exception's Message is written between two strings from
				// StringResolver.Decode.
				if (logger != null) {
					logger.WriteEntry(string.Intern(StringResolver.Decode("", 790335041)) + ex.Message
						+ string.Intern(StringResolver.Decode("", 1484560619)));
				}
			}
			// Reached only from the catch block.
			return false;
		}
		
	}
	
}
