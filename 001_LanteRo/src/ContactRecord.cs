/*
 * Holds one delimited record as an array of string parts and gives bounds-checked access to fixed
 * positions in it. SplitLine fills the array from a line of text, the Get and Set methods read or
 * overwrite single positions, and JoinParts writes every part back out as text separated by
 * FileCommand.acLF. Each accessor checks the array length first, so a short record yields an empty
 * string from a getter and false from a setter rather than an exception. GetMappedPart16 and
 * GetMappedPart24 also translate a part through the fixed table m_Non1, and a few getters consult
 * the TaskSettings passed to SetState.
 */
using System;
using Act.Framework;

namespace LanteRo;

public class ContactRecord
{
    /// <summary>
    /// Never null: the constructor creates a default instance and SetState ignores null.
    /// </summary>
    private TaskSettings m_Settings;

    /// <summary>
    /// The current parts. InitParts replaces the array with 628 null slots, and each SplitLine call
    /// that is given separators replaces it with the split result.
    /// </summary>
    private string[] m_SplitString = null;

    /// <summary>
    /// A table of two columns; the mapping getters look a part up in column 1 and return the text
    /// in column 0 of the matching row.
    /// </summary>
    private string[,] m_Non1 = null;

    #region Constructors

    public ContactRecord()
    {
        // Each row pairs a text in column 0 with a label in column 1. No label contains '»', so
        // GetMappedPart16 compares each label as a whole.
        string[,] MsgProValue =
            {{"1医保分类=1&!# 医保类型=1", "职工"},{"1医保分类=1&# 医保类型=3","牙职工"},{"1医保分类=1&0!(住院天数=0&住院总费用=0)", "无费用职工"},
             {"1医保分类=1&住院天数=1&住院总费用=0", "单日清职工"},{"1医保分类=1&# 医保类型=4","公费"},{"1医保分类=1&# 医保类型=5","离休干部"},
             {"1医保分类=1&# 医保类型=8","劳模"},{"(1医保分类=1&!# 医保类型=1)","居民"},{"2医保分类=1","本地非职工"},{"2医保分类=2","非本地"}};

        m_Non1 = MsgProValue;

        // Default settings until SetState supplies real ones; the category checks in the getters
        // for parts 18, 19, 20 and 118 read from here.
        m_Settings = new TaskSettings();
        this.InitParts();
    }


    #endregion

    /// <summary>
    /// Public, so a caller can also use it to discard the current parts and return to 628 empty
    /// slots.
    /// </summary>
    public void InitParts()
    {
        // Until SplitLine runs, every slot is null. HasParts is then true, and the plain
        // fixed-position getters return null rather than an empty string for any index below 628.
        m_SplitString = new string[628];
    }

    public void SetState(TaskSettings state)
    {
        if (state != null)
        {
            m_Settings = state;
        }
    }

    /// <summary>
    /// This function splits the Data in Value with the given trenner
    /// </summary>
    /// <param name="Value"></param>
    /// <param name="trenner"></param>
    /// <returns>lenght of the splitstring</returns>
    public int SplitLine(string Value, params char[] trenner)
    {
        // With no separators, the previous parts are kept and 0 is returned. Otherwise Split keeps
        // empty fields: "a|b||c" split on '|' gives four parts with part 2 empty and returns 4. A
        // null Value throws NullReferenceException when separators are given.
        int leng = 0;
        if (trenner.Length > 0)
        {
            m_SplitString = Value.Split(trenner);
            leng = m_SplitString.Length;
        }
        return leng;
    }


    /// <summary>
    /// Appends to whatever the caller's string already holds, one part at a time, each followed by
    /// FileCommand.acLF. Empty or null parts add only the acLF, so the number of line breaks still
    /// equals the number of parts. Any exception ends the loop and returns false, and the text
    /// appended so far stays in the caller's string.
    /// </summary>
    public bool JoinParts(ref string strForCopyToTextBox)
    {
        try
        {
            string allSpliStrDataString;
            // For the parts "a", "" and "b" followed by 0x1F and "c", the appended text is a,
            // acLF, acLF, b, acLF, c, acLF.
            for (int i = 0; i < m_SplitString.Length; i++)
            {
                allSpliStrDataString = m_SplitString[i];
                if ((allSpliStrDataString != null) && (allSpliStrDataString.Length != 0))//判断数组中的数是否为空
                {
                    // Each 0x1F character inside a part is also turned into acLF, so a single part
                    // can contribute several lines.
                    allSpliStrDataString = allSpliStrDataString.Replace(System.Convert.ToString((char)0x1F), FileCommand.acLF);
                    strForCopyToTextBox = strForCopyToTextBox + allSpliStrDataString + FileCommand.acLF;
                }//处理数组中的空数值。
                else
                {
                    allSpliStrDataString = FileCommand.acLF;
                    strForCopyToTextBox = strForCopyToTextBox + allSpliStrDataString;
                }
            }
            return true;
        }
        catch
        {
            return false;
        }
    }

    public bool HasParts()
    {
        return (m_SplitString.Length != 0);
    }

    /// <summary>
    /// An index at or past the end returns an empty string. A negative index passes the length
    /// check, and indexing then throws IndexOutOfRangeException.
    /// </summary>
    public string GetPartAt(int indexData)
    {
        if (m_SplitString.Length > indexData)
            return m_SplitString[indexData];
        return "";
    }

    public string GetExtraText()
    {
        // Unlike the other getters, a record with 68 or fewer parts yields FileCommand.adNull
        // instead of an empty string.
        if (m_SplitString.Length > 68)
        {
            return m_SplitString[68];
        }
        return FileCommand.adNull;
    }

    /// <summary>
    /// Like the fixed-position getters below, this returns an empty string when the record is too
    /// short to hold the position. Otherwise it returns the part as stored, which is null only for
    /// a slot still empty from InitParts or one set to null.
    /// </summary>
    public string GetFirstPart()
    {
        if (m_SplitString.Length > 0)
        {
            return m_SplitString[0];
        }
        return "";
    }

    /// <summary>
    /// Reads slot 1, the same slot as GetPart1Alt.
    /// </summary>
    public string GetSecondPart()
    {
        if (m_SplitString.Length > 1)
        {
            return m_SplitString[1];
        }
        return "";
    }

    public string GetPart85()
    {
        if (m_SplitString.Length > 85)
        {
            return m_SplitString[85];
        }
        return "";
    }

    /// <summary>
    /// Needs at least 143 parts. The initial 628-slot array satisfies that, so before any split
    /// this returns null.
    /// </summary>
    public string GetPart142()
    {
        if (m_SplitString.Length > 142)
        {
            return m_SplitString[142];
        }
        return "";
    }

    public string GetDisplayName()
    {
        // A non-empty part 4 wins. Otherwise parts 1 and 2 are joined with a space and trimmed, so
        // with part 4 empty, part 1 = "Anna" and part 2 = "" give "Anna". Records with fewer than
        // five parts return an empty string.
        if (m_SplitString.Length > 4)
        {
            string 转出医疗机构;
            if ((m_SplitString[4].Length == 0))
            {
                转出医疗机构 = m_SplitString[1] + " " + m_SplitString[2];
            }
            else
            {
                转出医疗机构 = m_SplitString[4];
            }
            return 转出医疗机构.Trim();
        }
        return "";
    }

    public string GetPart6()
    {
        if (m_SplitString.Length > 6)
        {
            return m_SplitString[6];
        }
        return "";
    }

    public string GetPart7()
    {
        if (m_SplitString.Length > 7)
        {
            return m_SplitString[7];
        }
        return "";
    }

    public string GetPart8()
    {
        if (m_SplitString.Length > 8)
        {
            return m_SplitString[8];
        }
        return "";
    }

    public string GetPart9()
    {
        if (m_SplitString.Length > 9)
        {
            return m_SplitString[9];
        }
        return "";
    }

    public string GetPart10()
    {
        if (m_SplitString.Length > 10)
        {
            return m_SplitString[10];
        }
        return "";
    }

    public string GetPart11()
    {
        if (m_SplitString.Length > 11)
        {
            return m_SplitString[11];
        }
        return "";
    }

    public string GetPart18()
    {
        if (m_SplitString.Length > 18)
        {
            if ((m_Settings.Category == Category.Type5) || (m_Settings.Category == Category.Type6))
            {
                return m_SplitString[18];
            }
            else
            {
                return m_SplitString[18];
            }
        }
        return "";
    }

    public string GetPart19()
    {
        if (m_SplitString.Length > 19)
        {
            if ((m_Settings.Category == Category.Type5) || (m_Settings.Category == Category.Type6))
            {
                return m_SplitString[19];
            }
            else
            {
                return m_SplitString[19];
            }
        }
        return "";
    }

    public string GetPart20()
    {
        if (m_SplitString.Length > 20)
        {
            if ((m_Settings.Category == Category.Type5) || (m_Settings.Category == Category.Type6))
            {
                return m_SplitString[20];
            }
            else
            {
                return m_SplitString[20];
            }
        }
        return "";
    }

    public string GetPart13()
    {
        if (m_SplitString.Length > 13)
        {
            return m_SplitString[13];
        }
        return "";
    }

    public string GetPart21()
    {
        if (m_SplitString.Length > 21)
        {
            return m_SplitString[21];
        }
        return "";
    }

    public string GetPart14()
    {
        if (m_SplitString.Length > 14)
        {
            return m_SplitString[14];
        }
        return "";
    }

    public string GetPart22()
    {
        if (m_SplitString.Length > 22)
        {
            return m_SplitString[22];
        }
        return "";
    }

    public string GetPart15()
    {
        if (m_SplitString.Length > 15)
        {
            return m_SplitString[15];
        }
        return "";
    }

    public string GetPart23()
    {
        if (m_SplitString.Length > 23)
        {
            return m_SplitString[23];
        }
        return "";
    }

    /// <summary>
    /// Translates part 16 through m_Non1. If the part equals, ignoring case, any '»'-separated
    /// entry of a row's column 1, that row's column 0 is returned. With no match the part comes
    /// back unchanged in its original case, and an empty part returns an empty string.
    /// </summary>
    public string GetMappedPart16()
    {
        if (m_SplitString.Length > 16)
        {
            string cmpStr = "";
            string result = m_SplitString[16];
            string localResult;
            bool bMyFlag = false;


            if (result.Length == 0)
            {
                return "";
            }

            // The original is kept because result is lower-cased for comparing and would otherwise
            // come back lower-cased when no row matches.
            localResult = result;
            result = result.ToLower();

            // m_Non1.Length counts every cell, so the 20 cells of the table give 10 rows to scan.
            for (int i = 0; i < (m_Non1.Length / 2); i++)
            {
                cmpStr = m_Non1.GetValue(i, 1).ToString();

                string[] charSeparators = cmpStr.Split(new char[] { '»' });
                // The break leaves only the inner loop, so later rows are still compared, now
                // against the replacement text; the last matching row decides the result.
                for (int j = 0; j < charSeparators.Length; j++)
                {
                    if (charSeparators[j].ToLower().CompareTo(result.ToLower()) == 0)
                    {
                        result = m_Non1.GetValue(i, 0).ToString();
                        bMyFlag = true;
                        break;
                    }
                }
            }

            if (bMyFlag)
                return result;
            else
                return localResult;
        }
        return "";
    }

    /// <summary>
    /// Returns column 0 of the first row whose column 1 contains the lower-cased part directly
    /// followed by FileCommand.ad乘号. With no such row the part is returned as read, and an empty
    /// part gives an empty string.
    /// </summary>
    public string GetMappedPart24()
    {
        if (m_SplitString.Length > 24)
        {

            string cmpStr = "";
            string localResult;
            bool bMyFlag = false;
            string result = m_SplitString[24];

            if ((result.Length == 0))
            {
                return "";
            }

            {
                localResult = result;
                result = result.ToLower();
                // Same row count as GetMappedPart16, but here the break stops the outer loop, so
                // the earliest matching row takes precedence.
                for (int i = 0; i < (m_Non1.Length / 2); i++)
                {
                    cmpStr = m_Non1.GetValue(i, 1).ToString();
                    // A case-sensitive substring search against column 1 as stored; only the part
                    // itself was lower-cased.
                    if (cmpStr.IndexOf(result + FileCommand.ad乘号) >= 0)
                    {
                        result = m_Non1.GetValue(i, 0).ToString();
                        bMyFlag = true;
                        break;
                    }
                }

            }
            if (bMyFlag)
                return result;
            else
                return localResult;
        }
        return "";
    }

    public string GetPart26()
    {
        if (m_SplitString.Length > 26)
        {
            return m_SplitString[26];
        }
        return "";
    }

    public string GetPart34()
    {
        if (m_SplitString.Length > 34)
        {
            return m_SplitString[34];
        }
        return "";
    }

    public string GetPart28()
    {
        if (m_SplitString.Length > 28)
        {
            return m_SplitString[28];
        }
        return "";
    }

    public string GetPart27()
    {
        if (m_SplitString.Length > 27)
        {
            return m_SplitString[27];
        }
        return "";
    }

    public string GetPart26Fallback()
    {
        if (m_SplitString.Length > 26)
        {
            return m_SplitString[26];
        }
        return "";
    }

    public string GetPart34Fallback()
    {
        if (m_SplitString.Length > 34)
        {
            return m_SplitString[34];
        }
        return "";
    }

    public string GetPart114()
    {
        if (m_SplitString.Length > 114)
        {
            return m_SplitString[114];
        }
        return "";
    }

    public string GetPart115()
    {
        if (m_SplitString.Length > 115)
        {
            return m_SplitString[115];
        }
        return "";
    }

    public string GetPart116()
    {
        if (m_SplitString.Length > 116)
        {
            return m_SplitString[116];
        }
        return "";
    }

    public string GetPart118()
    {
        if (m_SplitString.Length > 118)
        {
            if ((m_Settings.Category == Category.Type5) || (m_Settings.Category == Category.Type6))
            {
                return m_SplitString[118];
            }
            else
            {
                return m_SplitString[118];
            }
        }
        return "";
    }

    public string GetPart39()
    {
        if (m_SplitString.Length > 39)
        {
            return m_SplitString[39];
        }
        return "";
    }

    public string GetPart31()
    {
        if (m_SplitString.Length > 31)
        {
            return m_SplitString[31];
        }
        return "";
    }

    /// <summary>
    /// Reads slot 31 just as GetPart31 does; SetPart31 writes it.
    /// </summary>
    public string GetPart31Fallback()
    {
        if (m_SplitString.Length > 31)
        {
            return m_SplitString[31];
        }
        return "";
    }

    public string GetPart35()
    {
        if (m_SplitString.Length > 35)
        {
            return m_SplitString[35];
        }
        return "";
    }

    public string GetPart36()
    {
        if (m_SplitString.Length > 36)
        {
            return m_SplitString[36];
        }
        return "";
    }

    public string GetPart120()
    {
        if (m_SplitString.Length > 120)
        {
            return m_SplitString[120];
        }
        return "";
    }

    public string GetPart119()
    {
        if (m_SplitString.Length > 119)
        {
            return m_SplitString[119];
        }
        return "";
    }

    public string GetPart59()
    {
        if (m_SplitString.Length > 59)
        {
            return m_SplitString[59];
        }
        return "";
    }

    public string GetPart1Alt()
    {
        if (m_SplitString.Length > 1)
        {
            return m_SplitString[1];
        }
        return "";
    }

    public string GetPart2()
    {
        if (m_SplitString.Length > 2)
        {
            return m_SplitString[2];
        }
        return "";
    }

    public string GetPart3()
    {
        if (m_SplitString.Length > 3)
        {
            return m_SplitString[3];
        }
        return "";
    }

    public string GetPart4()
    {
        if (m_SplitString.Length > 4)
        {
            return m_SplitString[4];
        }
        return "";
    }

    public string GetPart127()
    {
        if (m_SplitString.Length > 127)
        {
            return m_SplitString[127];
        }
        return "";
    }

    public string GetPart126()
    {
        if (m_SplitString.Length > 126)
        {
            return m_SplitString[126];
        }
        return "";
    }

    public string GetPart32()
    {
        if (m_SplitString.Length > 32)
        {
            return m_SplitString[32];
        }
        return "";
    }

    /// <summary>
    /// Same bounds rule as GetPartAt; the named getters above are fixed-index shortcuts of this
    /// method.
    /// </summary>
    public string GetPartByIndex(int index)
    {
        if (m_SplitString.Length > index)
        {
            return m_SplitString[index];
        }
        return "";
    }

    /// <summary>
    /// to set any kind of value with the appropriate index
    /// </summary>
    /// <param name="indexValue">name says it</param>
    /// <param name="newValue">what it should be set to</param>
    /// <returns>returns false when there was no array with the given value size</returns>
    public bool SetPartByIndex(int indexValue, string newValue)
    {
        // Writes only within the existing array and never grows it. A record split into 10 parts
        // returns false for index 10 and is left unchanged. A negative index throws
        // IndexOutOfRangeException.
        if (m_SplitString.Length > indexValue)
        {
            m_SplitString[indexValue] = newValue;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Every named setter follows the SetPartByIndex rule for its fixed slot; a value written here
    /// is what GetPart85 and JoinParts see afterwards.
    /// </summary>
    public bool SetPart85(string Value)
    {
        if (m_SplitString.Length > 85)
        {
            m_SplitString[85] = Value;
            return true;
        }
        return false;
    }

    public bool SetPart142(string Value)
    {
        if (m_SplitString.Length > 142)
        {
            m_SplitString[142] = Value;
            return true;
        }
        return false;
    }

    /// <summary>
    /// A non-empty value here makes GetDisplayName return it, trimmed, instead of joining parts 1
    /// and 2.
    /// </summary>
    public bool SetPart4(string Value)
    {
        if (m_SplitString.Length > 4)
        {
            m_SplitString[4] = Value;
            return true;
        }
        return false;
    }

    public bool SetPart1(string Value)
    {
        if (m_SplitString.Length > 1)
        {
            m_SplitString[1] = Value;
            return true;
        }
        return false;
    }

    public bool SetPart2(string Value)
    {
        if (m_SplitString.Length > 2)
        {
            m_SplitString[2] = Value;
            return true;
        }
        return false;
    }

    public bool SetPart3(string Value)
    {
        if (m_SplitString.Length > 3)
        {
            m_SplitString[3] = Value;
            return true;
        }
        return false;
    }

    public bool SetPart6(string Value)
    {
        if (m_SplitString.Length > 6)
        {
            m_SplitString[6] = Value;
            return true;
        }
        return false;
    }

    public bool SetPart7(string Value)
    {
        if (m_SplitString.Length > 7)
        {
            m_SplitString[7] = Value;
            return true;
        }
        return false;
    }

    public bool SetPart8(string Value)
    {
        if (m_SplitString.Length > 8)
        {
            m_SplitString[8] = Value;
            return true;
        }
        return false;
    }

    public bool SetPart9(string Value)
    {
        if (m_SplitString.Length > 9)
        {
            m_SplitString[9] = Value;
            return true;
        }
        return false;
    }

    public bool SetPart10(string Value)
    {
        if (m_SplitString.Length > 10)
        {
            m_SplitString[10] = Value;
            return true;
        }
        return false;
    }

    public bool SetPart11(string Value)
    {
        if (m_SplitString.Length > 11)
        {
            m_SplitString[11] = Value;
            return true;
        }
        return false;
    }

    public bool SetPart18(string Value)
    {
        if (m_SplitString.Length > 18)
        {
            m_SplitString[18] = Value;
            return true;
        }
        return false;
    }

    public bool SetPart19(string Value)
    {
        if (m_SplitString.Length > 19)
        {
            m_SplitString[19] = Value;
            return true;
        }
        return false;
    }

    public bool SetPart20(string Value)
    {
        if (m_SplitString.Length > 20)
        {
            m_SplitString[20] = Value;
            return true;
        }
        return false;
    }

    public bool SetPart13(string Value)
    {
        if (m_SplitString.Length > 13)
        {
            m_SplitString[13] = Value;
            return true;
        }
        return false;
    }

    public bool SetPart21(string Value)
    {
        if (m_SplitString.Length > 21)
        {
            m_SplitString[21] = Value;
            return true;
        }
        return false;
    }

    public bool SetPart14(string Value)
    {
        if (m_SplitString.Length > 14)
        {
            m_SplitString[14] = Value;
            return true;
        }
        return false;
    }

    public bool SetPart22(string Value)
    {
        if (m_SplitString.Length > 22)
        {
            m_SplitString[22] = Value;
            return true;
        }
        return false;
    }

    public bool SetPart15(string Value)
    {
        if (m_SplitString.Length > 15)
        {
            m_SplitString[15] = Value;
            return true;
        }
        return false;
    }

    public bool SetPart23(string Value)
    {
        if (m_SplitString.Length > 23)
        {
            m_SplitString[23] = Value;
            return true;
        }
        return false;
    }

    /// <summary>
    /// A value written here is passed through the m_Non1 mapping again when GetMappedPart16 reads
    /// it.
    /// </summary>
    public bool SetPart16(string Value)
    {
        if (m_SplitString.Length > 16)
        {
            m_SplitString[16] = Value;
            return true;
        }
        return false;
    }

    /// <summary>
    /// GetMappedPart24 maps whatever is stored here, including values set through this method.
    /// </summary>
    public bool SetPart24(string Value)
    {
        if (m_SplitString.Length > 24)
        {
            m_SplitString[24] = Value;
            return true;
        }
        return false;
    }

    public bool SetPart26(string Value)
    {
        if (m_SplitString.Length > 26)
        {
            m_SplitString[26] = Value;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Writes the same slot as SetPart26; GetPart26 and GetPart26Fallback both read it back.
    /// </summary>
    public bool SetPart26Alt(string Value)
    {
        if (m_SplitString.Length > 26)
        {
            m_SplitString[26] = Value;
            return true;
        }
        return false;
    }

    public bool SetPart27(string Value)
    {
        if (m_SplitString.Length > 27)
        {
            m_SplitString[27] = Value;
            return true;
        }
        return false;
    }

    public bool SetPart28(string Value)
    {
        if (m_SplitString.Length > 28)
        {
            m_SplitString[28] = Value;
            return true;
        }
        return false;
    }

    public bool SetPart31(string Value)
    {
        if (m_SplitString.Length > 31)
        {
            m_SplitString[31] = Value;
            return true;
        }
        return false;
    }

    public bool SetPart34(string Value)
    {
        if (m_SplitString.Length > 34)
        {
            m_SplitString[34] = Value;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Same slot as SetPart34, read by GetPart34 and GetPart34Fallback.
    /// </summary>
    public bool SetPart34Alt(string Value)
    {
        if (m_SplitString.Length > 34)
        {
            m_SplitString[34] = Value;
            return true;
        }
        return false;
    }

    public bool SetPart114(string Value)
    {
        if (m_SplitString.Length > 114)
        {
            m_SplitString[114] = Value;
            return true;
        }
        return false;
    }

    public bool SetPart115(string Value)
    {
        if (m_SplitString.Length > 115)
        {
            m_SplitString[115] = Value;
            return true;
        }
        return false;
    }

    public bool SetPart116(string Value)
    {
        if (m_SplitString.Length > 116)
        {
            m_SplitString[116] = Value;
            return true;
        }
        return false;
    }

    public bool SetPart118(string Value)
    {
        if (m_SplitString.Length > 118)
        {
            m_SplitString[118] = Value;
            return true;
        }
        return false;
    }
    /// <summary>
    /// Slot 104 has no named getter; read it back with GetPartByIndex(104) or GetPartAt(104).
    /// </summary>
    public bool SetPart104(string Value)
    {
        if (m_SplitString.Length > 104)
        {
            m_SplitString[104] = Value;
            return true;
        }
        return false;
    }
    /// <summary>
    /// Likewise, slot 111 can only be read through GetPartByIndex or GetPartAt.
    /// </summary>
    public bool SetPart111(string Value)
    {
        if (m_SplitString.Length > 111)
        {
            m_SplitString[111] = Value;
            return true;
        }
        return false;
    }

    public bool SetPart39(string Value)
    {
        if (m_SplitString.Length > 39)
        {
            m_SplitString[39] = Value;
            return true;
        }
        return false;
    }

    public bool SetPart35(string Value)
    {
        if (m_SplitString.Length > 35)
        {
            m_SplitString[35] = Value;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Same slot as SetPart35, read by GetPart35.
    /// </summary>
    public bool SetPart35Alt(string Value)
    {
        if (m_SplitString.Length > 35)
        {
            m_SplitString[35] = Value;
            return true;
        }
        return false;
    }

    public bool SetPart120(string Value)
    {
        if (m_SplitString.Length > 120)
        {
            m_SplitString[120] = Value;
            return true;
        }
        return false;
    }

    public bool SetPart119(string Value)
    {
        if (m_SplitString.Length > 119)
        {
            m_SplitString[119] = Value;
            return true;
        }
        return false;
    }

    public bool SetPart59(string Value)
    {
        if (m_SplitString.Length > 59)
        {
            m_SplitString[59] = Value;
            return true;
        }
        return false;
    }

    public bool SetPart32(string Value)
    {
        if (m_SplitString.Length > 32)
        {
            m_SplitString[32] = Value;
            return true;
        }
        return false;
    }

    /// <summary>
    /// SetPart1, SetPart1Alt and SetPart1Alt2 all write slot 1, which is read by GetSecondPart,
    /// GetPart1Alt and the branch of GetDisplayName taken when part 4 is empty.
    /// </summary>
    public bool SetPart1Alt(string Value)
    {
        if (m_SplitString.Length > 1)
        {
            m_SplitString[1] = Value;
            return true;
        }
        return false;
    }

    public bool SetPart1Alt2(string Value)
    {
        if (m_SplitString.Length > 1)
        {
            m_SplitString[1] = Value;
            return true;
        }
        return false;
    }
}
