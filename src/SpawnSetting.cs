/*
 * Holds level-generation parameters in two copies: inspector-editable P fields and private m
 * fields filled from DataManager's spawn data during Awake. Every property returns the P value
 * while UsePanelValue is true and the loaded m value otherwise, so that one flag decides which
 * source drives generation. The properties that have setters write both copies, keeping them in
 * step whichever source is active. Cell and FloatRange are small serializable value pairs, and
 * ScopeFixScreen adjusts Scope for screen aspect and cell length.
 */
using UnityEngine;
using System;


/// <summary>
/// A grid cell size. Because it is a struct, the Cell property returns a copy, so calling
/// ChangeLength on that copy leaves the stored cell unchanged.
/// </summary>
[Serializable]
public struct Cell
{
    public float width;
    public float length;

    public Cell(float width, float length)
    {
        this.width = width;
        this.length = length;
    }

    public void ChangeLength(float len)
    {
        length = len;
        // Every change of length is written to the Unity console.
        Debug.Log(length);
    }
}

/// <summary>
/// A pair of float bounds; the constructor stores them as given and does not check that min is at
/// most max.
/// </summary>
[Serializable]
public struct FloatRange
{
    public float min;
    public float max;

    public FloatRange(float min, float max)
    {
        this.min = min;
        this.max = max;
    }

}

public class SpawnSetting : SingletonUnity<SpawnSetting>
{
    /// <summary>
    /// Panel copies of the hole and no-food flags. The SetHole and NoFood setters overwrite these
    /// at runtime as well as the m copies.
    /// </summary>
    public bool PSetHole = false;
    public bool PNoFood = false;

    /// <summary>
    /// Defaults to true, so the values loaded in Awake are ignored until this is switched off.
    /// </summary>
    public bool UsePanelValue = true;
    /// <summary>
    /// Initial panel values; they are read only while UsePanelValue is true.
    /// </summary>
    public Cell PCell = new Cell(1, 1);
    public Range PBlockLineInterval = new Range(2, 5);
    public Range PSectionInterval = new Range(1, 3);
    public Range PBlockInBlockLine = new Range(1, 3);
    public Range PBlockValue = new Range(1, 50);
    public Range PFoodValue = new Range(1, 5);
    public FloatRange PBlockScaleRange = new FloatRange(0.5f, 0.7f);
    public int PColumn = 5;
    public float PScope = 20f;
    public float PBackScope = 10f;
    public float PFoodProbability = 0.1f;
    public float PWallProbability = 0.2f;
    public float PSectionBlockGiftValueRate = 0.5f;
    public float PBlockLineGiftValueRate = 0.25f;

    public int PFirstSectionInterval = 4;
    public int PFirstSectionFoodCount = 5;
    public int PSecondSectionInterval = 4;

    public bool PHasWarmUpSection = true;

    public bool PAllowHole = true;

    /// <summary>
    /// Data-driven copies, assigned only in ResetData and read only when UsePanelValue is false.
    /// </summary>
    private Cell mCell;
    private Range mBlockLineInterval;
    private Range mSectionInterval;
    private Range mBlockInBlockLine;
    private Range mBlockValue;
    private Range mFoodValue;
    private FloatRange mBlockScaleRange;
    private int mColumn;
    private float mScope;
    private float mBackScope;
    private float mFoodProbability;
    private float mWallProbability;
    private float mSectionBlockGiftValueRate;
    private float mBlockLineGiftValueRate;

    private int mFirstSectionInterval;
    private int mFirstSectionFoodCount;
    private int mSecondSectionInterval;

    /// <summary>
    /// These initial values are replaced by ResetData during Awake.
    /// </summary>
    private bool mAllowHole = true;

    private bool mHasWarmUpSection = true;
    private bool mSetHole = false;
    private bool mNoFood = false;

    public Cell Cell
    {
        get
        {
            if (UsePanelValue)
            {
                return PCell;
            }
            return mCell;
        }
        // Writes both copies, so a new cell takes effect whichever source is active.
        set
        {
            PCell = value;
            mCell = value;
        }
    }

    public Range BlockLineInterval
    {
        // Read-only, like most properties here: at runtime only the P field can change it, and
        // that counts only while UsePanelValue is true.
        get
        {
            if (UsePanelValue)
            {
                return PBlockLineInterval;
            }
            return mBlockLineInterval;
        }
    }

    public Range SectionInterval
    {
        get
        {
            if (UsePanelValue)
            {
                return PSectionInterval;
            }
            return mSectionInterval;
        }
    }

    public Range BlockInBlockLine
    {
        get
        {
            if (UsePanelValue)
            {
                return PBlockInBlockLine;
            }
            return mBlockInBlockLine;
        }
    }

    public Range BlockValue
    {
        get
        {
            if (UsePanelValue)
            {
                return PBlockValue;
            }
            return mBlockValue;
        }
    }

    public Range FoodValue
    {
        get
        {
            if (UsePanelValue)
            {
                return PFoodValue;
            }
            return mFoodValue;
        }
    }

    public FloatRange BlockScaleRange
    {
        get
        {
            if (UsePanelValue)
            {
                return PBlockScaleRange;
            }
            return mBlockScaleRange;
        }
    }

    public int Column
    {
        get
        {
            if (UsePanelValue)
            {
                return PColumn;
            }
            return mColumn;
        }
    }

    public float Scope
    {
        get
        {
            if (UsePanelValue)
            {
                return PScope;
            }
            return mScope;
        }
    }

    public float ScopeFixScreen
    {
        get
        {
            // The factor is 1 for a 480-wide, 800-tall screen. At 1080×1920 it is
            // 1920·480/(1080·800) ≈ 1.067, so a Scope of 20 gives about 21.3.
            float screenScope = Scope * (Screen.height * 480f / (Screen.width * 800f));

            // The result is then multiplied by the active cell length read through the singleton
            // Instance; a length of 1.5 turns 21.3 into 32.
            screenScope *= SingletonUnity<SpawnSetting>.Instance.Cell.length;

            return screenScope;
        }
    }

    public float BackScope
    {
        get
        {
            if (UsePanelValue)
            {
                return PBackScope;
            }
            return mBackScope;
        }
    }

    public float FoodProbability
    {
        get
        {
            if (UsePanelValue)
            {
                return PFoodProbability;
            }
            return mFoodProbability;
        }
        // Like the other setters here, it keeps the panel and data copies equal, so the value
        // holds even if UsePanelValue changes later.
        set
        {
            PFoodProbability = value;
            mFoodProbability = value;
        }
    }

    public float WallProbability
    {
        get
        {
            if (UsePanelValue)
            {
                return PWallProbability;
            }
            return mWallProbability;
        }
    }

    public float SectionBlockGiftValueRate
    {
        get
        {
            if (UsePanelValue)
            {
                return PSectionBlockGiftValueRate;
            }
            return mSectionBlockGiftValueRate;
        }
    }

    public float BlockLineGiftValueRate
    {
        get
        {
            if (UsePanelValue)
            {
                return PBlockLineGiftValueRate;
            }
            return mBlockLineGiftValueRate;
        }
    }

    public int FirstSectionInterval
    {
        get
        {
            if (UsePanelValue)
            {
                return PFirstSectionInterval;
            }
            return mFirstSectionInterval;
        }
    }

    public int FirstSectionFoodCount
    {
        get
        {
            if (UsePanelValue)
            {
                return PFirstSectionFoodCount;
            }
            return mFirstSectionFoodCount;
        }
    }

    public int SecondSectionInterval
    {
        get
        {
            if (UsePanelValue)
            {
                return PSecondSectionInterval;
            }
            return mSecondSectionInterval;
        }
    }

    public bool HasWarmUpSection
    {
        get
        {
            if (UsePanelValue)
            {
                return PHasWarmUpSection;
            }
            return mHasWarmUpSection;
        }
        set
        {
            PHasWarmUpSection = value;
            mHasWarmUpSection = value;
        }
    }

    public bool AllowHole
    {
        get
        {
            if (UsePanelValue)
            {
                return PAllowHole;
            }
            return mAllowHole;
        }
    }

    public bool SetHole
    {
        get
        {
            if (UsePanelValue)
            {
                return PSetHole;
            }
            return mSetHole;
        }
        set
        {
            PSetHole = value;
            mSetHole = value;
        }
    }

    public bool NoFood
    {
        get
        {
            if (UsePanelValue)
            {
                return PNoFood;
            }
            return mNoFood;
        }
        set
        {
            PNoFood = value;
            mNoFood = value;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        // The only call to ResetData in this class, so the m copies are loaded once per Awake.
        ResetData();
    }

    private void ResetData()
    {
        // Data is loaded before GetSpawnData is read from it.
        DataManager.LoadData();
        SpawnData data = DataManager.GetSpawnData();

        mCell = new Cell(data.CellWidth, data.CellLength);
        mBlockLineInterval = new Range(data.BlockLineIntervalMin,data.BlockLineIntervalMax);
        mSectionInterval = new Range(data.SectionIntervalMin,data.SectionIntervalMax);
        mBlockInBlockLine = new Range(data.BlockInBlockLineMin,data.BlockInBlockLineMax);
        mBlockValue = new Range(data.BlockValueMin,data.BlockValueMax);
        mFoodValue = new Range(data.FoodValueMin,data.FoodValueMax);
        mBlockScaleRange = new FloatRange(data.BlockScaleMin,data.BlockScaleMax);
        mColumn = data.Column;
        mScope = data.Scope;
        mBackScope = data.BackScope;
        mFoodProbability = data.FoodProbability;
        mWallProbability = data.WallProbability;
        mSectionBlockGiftValueRate = data.SectionBlockGiftValueRate;
        mBlockLineGiftValueRate = data.BlockLineGiftValueRate;
        mFirstSectionInterval = data.FirstSectionInterval;
        mFirstSectionFoodCount = data.FirstSectionFoodCount;
        mSecondSectionInterval = data.SecondSectionInterval;
        
        mHasWarmUpSection = data.HasWarmSection;

        mSetHole = data.SetHole;
        mNoFood = data.NoFood;

        mAllowHole = data.AllowHole;
    }
}
