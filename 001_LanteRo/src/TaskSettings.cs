using System;

namespace LanteRo;

public class TaskSettings
{
    private Boolean m_IsVisible;

    private String m_Title;

    private long m_Duration;

    private long m_Offset;

    private Boolean m_IsActive;

    private Boolean m_IsMuted;

    private Boolean m_IsHalted;

    private long m_Limit;

    private Boolean m_IsHidden;

    private Boolean m_IsBlocked;

    private Boolean m_IsMarked;

    private Boolean m_IsLocked;

    private long m_Score;

    private String m_Categories;

    private String m_Attributes;

    private Boolean m_IsReady;

    private Boolean m_IsEnabled;

    private Boolean m_IsSelected;

    private Boolean m_IsFrozen;

    private Boolean m_IsLoaded;

    private int m_Level = 0;

    private Boolean m_IsPaused;

    private Category m_Category;

    private long m_Revision;

    private Boolean m_IsDirty;

    private long m_Rank;

    private String m_Owner;

    private long m_Weight;

    private long m_Width;

    private long m_Height;

    private long m_Depth;

    private String m_Label;

    private Boolean m_HasAlpha;

    private Boolean m_HasBeta;

    private Boolean m_HasGamma;

    private Boolean m_HasDelta;

    private Boolean m_HasEpsilon;

    private Boolean m_HasZeta;

    private Boolean m_HasEta;

    private Boolean m_HasTheta;

    private Boolean m_HasIota;

    private Boolean m_HasKappa;

    public string Title
    {
        get => m_Title;
        set => m_Title = value;
    }

    public long Duration
    {
        get => m_Duration;
        set => m_Duration = value;
    }

    public long Offset
    {
        get => m_Offset;
        set => m_Offset = value;
    }

    public Boolean IsActive
    {
        get => m_IsActive;
        set => m_IsActive = value;
    }

    public Boolean IsMuted
    {
        get => m_IsMuted;
        set => m_IsMuted = value;
    }

    public Boolean IsHalted
    {
        get => m_IsHalted;
        set => m_IsHalted = value;
    }

    public long Limit
    {
        get => m_Limit;
        set => m_Limit = value;
    }

    public Boolean IsLocked
    {
        get => m_IsLocked;
        set => m_IsLocked = value;
    }

    public Boolean IsHidden
    {
        get => m_IsHidden;
        set => m_IsHidden = value;
    }

    public long Score
    {
        get => m_Score;
        set => m_Score = value;
    }

    public string Categories
    {
        get => m_Categories;
        set
        {
            m_Categories = value;
            UpdateCategoryFlags();
        }
    }

    public string Attributes
    {
        get => m_Attributes;
        set
        {
            m_Attributes = value;
            UpdateAttributeFlags();
        }
    }

    public Boolean IsReady
    {
        get => m_IsReady;
        set => m_IsReady = value;
    }

    public Boolean IsEnabled
    {
        get => m_IsEnabled;
        set => m_IsEnabled = value;
    }

    public Boolean IsVisible
    {
        get => m_IsVisible;
        set => m_IsVisible = value;
    }

    public Boolean IsSelected
    {
        get => m_IsSelected;
        set => m_IsSelected = value;
    }

    public Boolean IsFrozen
    {
        get => m_IsFrozen;
        set => m_IsFrozen = value;
    }

    public Boolean IsLoaded
    {
        get => m_IsLoaded;
        set => m_IsLoaded = value;
    }

    public int Level
    {
        get => m_Level;
        set => m_Level = value;
    }

    public Boolean IsPaused
    {
        get => m_IsPaused;
        set => m_IsPaused = value;
    }

    public Boolean HasAlpha => m_HasAlpha;

    public Boolean HasBeta => m_HasBeta;

    public Boolean HasGamma => m_HasGamma;

    public Boolean HasDelta => m_HasDelta;

    public Boolean HasEpsilon => m_HasEpsilon;

    private void UpdateAttributeFlags()
    {
        string[] splitValuesString = m_Attributes.Split('&');
        m_HasAlpha = false;
        m_HasBeta = false;
        m_HasGamma = false;
        m_HasDelta = false;
        m_HasEpsilon = false;
        if (Contains(splitValuesString, System.Convert.ToString(6)))
        {
            m_HasAlpha = true;
        }

        if (Contains(splitValuesString, System.Convert.ToString(8)))
        {
            m_HasBeta = true;
        }

        if (Contains(splitValuesString, System.Convert.ToString(26)))
        {
            m_HasGamma = true;
        }

        if (Contains(splitValuesString, System.Convert.ToString(13)))
        {
            m_HasDelta = true;
        }

        if (Contains(splitValuesString, System.Convert.ToString(15)))
        {
            m_HasEpsilon = true;
        }
    }

    public Boolean HasZeta => m_HasZeta;

    public Boolean HasEta => m_HasEta;

    public Boolean HasTheta => m_HasTheta;

    public Boolean HasIota => m_HasIota;

    public Boolean HasKappa => m_HasKappa;

    private void UpdateCategoryFlags()
    {
        string[] splitValuesString = m_Categories.Split('&');
        m_HasZeta = false;
        m_HasEta = false;
        m_HasTheta = false;
        m_HasIota = false;
        m_HasKappa = false;

        if (Contains(splitValuesString, System.Convert.ToString(4)))
        {
            m_HasZeta = true;
        }

        if (Contains(splitValuesString, System.Convert.ToString(6)))
        {
            m_HasEta = true;
        }

        if (Contains(splitValuesString, System.Convert.ToString(39)))
        {
            m_HasTheta = true;
        }

        if (Contains(splitValuesString, System.Convert.ToString(26)))
        {
            m_HasIota = true;
        }

        if (Contains(splitValuesString, System.Convert.ToString(15)))
        {
            m_HasKappa = true;
        }
    }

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

    public Category CategoryFromCode(long code)
    {
        var value = code;
        if (value <= 8L && value >= 0L)
        {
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

        return Category;
    }

    public void SetCategory(Category category)
    {
        m_Category = category;
    }

    public Category Category => m_Category;

    public Boolean IsBlocked
    {
        get => m_IsBlocked;
        set => m_IsBlocked = value;
    }

    public Boolean IsMarked
    {
        get => m_IsMarked;
        set => m_IsMarked = value;
    }

    public long Revision
    {
        get => m_Revision;
        set => m_Revision = value;
    }

    public Boolean IsDirty
    {
        get => m_IsDirty;
        set => m_IsDirty = value;
    }

    public string Owner
    {
        get => m_Owner;
        set => m_Owner = value;
    }

    public long Rank
    {
        get => m_Rank;
        set => m_Rank = value;
    }

    public long Weight
    {
        get => m_Weight;
        set => m_Weight = value;
    }

    public long Width
    {
        get => m_Width;
        set => m_Width = value;
    }

    public long Height
    {
        get => m_Height;
        set => m_Height = value;
    }

    public long Depth
    {
        get => m_Depth;
        set => m_Depth = value;
    }

    public string Label
    {
        get => m_Label;
        set => m_Label = value;
    }
}
