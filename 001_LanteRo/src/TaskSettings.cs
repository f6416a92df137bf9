/*
 * Holds per-task options as plain get/set properties, plus two search-code strings that are
 * decoded into boolean flags and a category chosen from a numeric code. Assigning
 * ContactSearchCodes or CompanySearchCodes immediately splits the string on '&' and recomputes
 * that string's five read-only flags, so the flags always reflect the last string assigned.
 * CategoryFromCode and SetCategory are the only writers of Category, which ContactRecord reads
 * through the instance passed to its SetState.
 */
using System;

namespace LanteRo;

public class TaskSettings
{
    private Boolean m_SkipDocGenTaskFill;

    private String m_Title;

    private long m_ViewMode;

    private long m_SyncMode;

    private Boolean m_ShowSplash;

    private Boolean m_UseDefaultConfig;

    private Boolean m_RetainCaseFields;

    private long m_DefaultEntity;

    private Boolean m_NeedTemplateNames;

    private Boolean m_NeedMatterTemplateNames;

    private Boolean m_NeedIndividualTemplateNames;

    private Boolean m_NeedFileTemplateNames;

    private long m_CaptureMode;

    private String m_ContactSearchCodes;

    private String m_CompanySearchCodes;

    private Boolean m_SkipDocGenQueryFill;

    private Boolean m_SkipDocGenClaimPrefFill;

    private Boolean m_EnableSPLogClientName;

    private Boolean m_RememberCompanyMatch;

    private Boolean m_EnableSPLogContactName;

    /// <summary>
    /// Starts at 0. The other fields take their type defaults until set, so Title, DialogCaption
    /// and the search-code strings are null.
    /// </summary>
    private int m_CompanyMatchChoice = 0;

    private Boolean m_NeedTaskTemplateDATValues;

    /// <summary>
    /// Changed only by CategoryFromCode and SetCategory; before either runs, it holds the Category
    /// value 0.
    /// </summary>
    private Category m_Category;

    private long m_PickDialog;

    private Boolean m_EnableSPDecisionLetter;

    private long m_CdbnStgEmailAddressesMapping;

    private String m_SPPAClientName;

    private long m_SPEventTemplateCode;

    private long m_SPClaimTypeCodeMapCode;

    private long m_SetExactScreenContactPos;

    private long m_SPDecisionLetterNote;

    private String m_DialogCaption;

    /// <summary>
    /// The ten flag fields below are derived rather than set directly: the search-code setters
    /// reset and refill them.
    /// </summary>
    private Boolean m_CompanySearchCode6;

    private Boolean m_CompanySearchCode8;

    private Boolean m_CompanySearchCode26;

    private Boolean m_CompanySearchCode13;

    private Boolean m_CompanySearchCode15;

    private Boolean m_ContactSearchCode4;

    private Boolean m_ContactSearchCode6;

    private Boolean m_ContactSearchCode39;

    private Boolean m_ContactSearchCode26;

    private Boolean m_ContactSearchCode15;

    /// <summary>
    /// Plain storage with no validation; the same holds for every property here except the two
    /// search-code strings.
    /// </summary>
    public string Title
    {
        get => m_Title;
        set => m_Title = value;
    }

    public long ViewMode
    {
        get => m_ViewMode;
        set => m_ViewMode = value;
    }

    public long SyncMode
    {
        get => m_SyncMode;
        set => m_SyncMode = value;
    }

    public Boolean ShowSplash
    {
        get => m_ShowSplash;
        set => m_ShowSplash = value;
    }

    public Boolean UseDefaultConfig
    {
        get => m_UseDefaultConfig;
        set => m_UseDefaultConfig = value;
    }

    public Boolean RetainCaseFields
    {
        get => m_RetainCaseFields;
        set => m_RetainCaseFields = value;
    }

    public long DefaultEntity
    {
        get => m_DefaultEntity;
        set => m_DefaultEntity = value;
    }

    public Boolean NeedFileTemplateNames
    {
        get => m_NeedFileTemplateNames;
        set => m_NeedFileTemplateNames = value;
    }

    public Boolean NeedTemplateNames
    {
        get => m_NeedTemplateNames;
        set => m_NeedTemplateNames = value;
    }

    public long CaptureMode
    {
        get => m_CaptureMode;
        set => m_CaptureMode = value;
    }

    public string ContactSearchCodes
    {
        get => m_ContactSearchCodes;
        set
        {
            // Assigning null makes the flag update throw NullReferenceException at Split, after
            // this field already holds null.
            m_ContactSearchCodes = value;
            UpdateContactSearchFlags();
        }
    }

    public string CompanySearchCodes
    {
        get => m_CompanySearchCodes;
        set
        {
            m_CompanySearchCodes = value;
            UpdateCompanySearchFlags();
        }
    }

    public Boolean SkipDocGenQueryFill
    {
        get => m_SkipDocGenQueryFill;
        set => m_SkipDocGenQueryFill = value;
    }

    public Boolean SkipDocGenClaimPrefFill
    {
        get => m_SkipDocGenClaimPrefFill;
        set => m_SkipDocGenClaimPrefFill = value;
    }

    public Boolean SkipDocGenTaskFill
    {
        get => m_SkipDocGenTaskFill;
        set => m_SkipDocGenTaskFill = value;
    }

    public Boolean EnableSPLogClientName
    {
        get => m_EnableSPLogClientName;
        set => m_EnableSPLogClientName = value;
    }

    public Boolean RememberCompanyMatch
    {
        get => m_RememberCompanyMatch;
        set => m_RememberCompanyMatch = value;
    }

    public Boolean EnableSPLogContactName
    {
        get => m_EnableSPLogContactName;
        set => m_EnableSPLogContactName = value;
    }

    public int CompanyMatchChoice
    {
        get => m_CompanyMatchChoice;
        set => m_CompanyMatchChoice = value;
    }

    public Boolean NeedTaskTemplateDATValues
    {
        get => m_NeedTaskTemplateDATValues;
        set => m_NeedTaskTemplateDATValues = value;
    }

    /// <summary>
    /// Read-only views of the flags recomputed by CompanySearchCodes; they stay false until that
    /// property is first assigned.
    /// </summary>
    public Boolean CompanySearchCode6 => m_CompanySearchCode6;

    public Boolean CompanySearchCode8 => m_CompanySearchCode8;

    public Boolean CompanySearchCode26 => m_CompanySearchCode26;

    public Boolean CompanySearchCode13 => m_CompanySearchCode13;

    public Boolean CompanySearchCode15 => m_CompanySearchCode15;

    private void UpdateCompanySearchFlags()
    {
        // Codes are compared as whole strings. "6&26" sets CompanySearchCode6 and
        // CompanySearchCode26, "26" alone sets only CompanySearchCode26, and " 6" or "06" match
        // nothing.
        string[] splitValuesString = m_CompanySearchCodes.Split('&');
        // Every flag is cleared first, so codes dropped from the new string do not stay set from
        // an earlier assignment.
        m_CompanySearchCode6 = false;
        m_CompanySearchCode8 = false;
        m_CompanySearchCode26 = false;
        m_CompanySearchCode13 = false;
        m_CompanySearchCode15 = false;
        if (Contains(splitValuesString, System.Convert.ToString(6)))
        {
            m_CompanySearchCode6 = true;
        }

        if (Contains(splitValuesString, System.Convert.ToString(8)))
        {
            m_CompanySearchCode8 = true;
        }

        if (Contains(splitValuesString, System.Convert.ToString(26)))
        {
            m_CompanySearchCode26 = true;
        }

        if (Contains(splitValuesString, System.Convert.ToString(13)))
        {
            m_CompanySearchCode13 = true;
        }

        if (Contains(splitValuesString, System.Convert.ToString(15)))
        {
            m_CompanySearchCode15 = true;
        }
    }

    /// <summary>
    /// Likewise driven only by ContactSearchCodes.
    /// </summary>
    public Boolean ContactSearchCode4 => m_ContactSearchCode4;

    public Boolean ContactSearchCode6 => m_ContactSearchCode6;

    public Boolean ContactSearchCode39 => m_ContactSearchCode39;

    public Boolean ContactSearchCode26 => m_ContactSearchCode26;

    public Boolean ContactSearchCode15 => m_ContactSearchCode15;

    private void UpdateContactSearchFlags()
    {
        // For example, "4&39&x" sets ContactSearchCode4 and ContactSearchCode39 and leaves the
        // other three false. Unknown codes such as "x" are ignored, and an empty string clears all
        // five.
        string[] splitValuesString = m_ContactSearchCodes.Split('&');
        m_ContactSearchCode4 = false;
        m_ContactSearchCode6 = false;
        m_ContactSearchCode39 = false;
        m_ContactSearchCode26 = false;
        m_ContactSearchCode15 = false;

        if (Contains(splitValuesString, System.Convert.ToString(4)))
        {
            m_ContactSearchCode4 = true;
        }

        if (Contains(splitValuesString, System.Convert.ToString(6)))
        {
            m_ContactSearchCode6 = true;
        }

        if (Contains(splitValuesString, System.Convert.ToString(39)))
        {
            m_ContactSearchCode39 = true;
        }

        if (Contains(splitValuesString, System.Convert.ToString(26)))
        {
            m_ContactSearchCode26 = true;
        }

        if (Contains(splitValuesString, System.Convert.ToString(15)))
        {
            m_ContactSearchCode15 = true;
        }
    }

    /// <summary>
    /// Exact, case-sensitive comparison with string == and no trimming; it returns true at the
    /// first equal element.
    /// </summary>
    private bool Contains(string[] values, string value)
    {
        for (var i = 0; i < values.Length; i++)
        {
            if (values[i] == value)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Stores and returns the category for a code: 0 and anything outside 0 to 8 give Unknown, and
    /// 1 to 8 map to Type1 to Type8. The range test runs on the long before the int cast, so a code
    /// such as 4294967297 becomes Unknown instead of wrapping to 1.
    /// </summary>
    public Category CategoryFromCode(long code)
    {
        var value = code;
        if (value <= 8L && value >= 0L)
        {
            // The cases are listed out of numeric order, but each code from 0 to 8 has exactly one
            // case, so no code in the range leaves m_Category unchanged.
            switch ((int)value)
            {
                case 0:
                    m_Category = Category.Unknown;
                    break;

                case 1:
                    m_Category = Category.Type1;
                    break;

                case 2:
                    m_Category = Category.Type2;
                    break;

                case 4:
                    m_Category = Category.Type4;
                    break;

                case 3:
                    m_Category = Category.Type3;
                    break;

                case 6:
                    m_Category = Category.Type6;
                    break;

                case 5:
                    m_Category = Category.Type5;
                    break;

                case 8:
                    m_Category = Category.Type8;
                    break;

                case 7:
                    m_Category = Category.Type7;
                    break;
            }
        }
        else
        {
            m_Category = Category.Unknown;
        }

        // Returns through the Category property, so the result is always the value just stored in
        // m_Category.
        return Category;
    }

    /// <summary>
    /// Sets the category directly, without the 0 to 8 code mapping.
    /// </summary>
    public void SetCategory(Category category)
    {
        m_Category = category;
    }

    public Category Category => m_Category;

    public Boolean NeedMatterTemplateNames
    {
        get => m_NeedMatterTemplateNames;
        set => m_NeedMatterTemplateNames = value;
    }

    public Boolean NeedIndividualTemplateNames
    {
        get => m_NeedIndividualTemplateNames;
        set => m_NeedIndividualTemplateNames = value;
    }

    public long PickDialog
    {
        get => m_PickDialog;
        set => m_PickDialog = value;
    }

    public Boolean EnableSPDecisionLetter
    {
        get => m_EnableSPDecisionLetter;
        set => m_EnableSPDecisionLetter = value;
    }

    public string SPPAClientName
    {
        get => m_SPPAClientName;
        set => m_SPPAClientName = value;
    }

    public long CdbnStgEmailAddressesMapping
    {
        get => m_CdbnStgEmailAddressesMapping;
        set => m_CdbnStgEmailAddressesMapping = value;
    }

    public long SPEventTemplateCode
    {
        get => m_SPEventTemplateCode;
        set => m_SPEventTemplateCode = value;
    }

    public long SPClaimTypeCodeMapCode
    {
        get => m_SPClaimTypeCodeMapCode;
        set => m_SPClaimTypeCodeMapCode = value;
    }

    public long SetExactScreenContactPos
    {
        get => m_SetExactScreenContactPos;
        set => m_SetExactScreenContactPos = value;
    }

    public long SPDecisionLetterNote
    {
        get => m_SPDecisionLetterNote;
        set => m_SPDecisionLetterNote = value;
    }

    public string DialogCaption
    {
        get => m_DialogCaption;
        set => m_DialogCaption = value;
    }
}
