/*
 * Plain data holders for tuning a snake game: how a skin is unlocked, how the snake moves and
 * speeds up, and how blocks, food and walls are laid out. They hold public fields only, with no
 * methods or checks, so any values put in them reach their readers unchanged.
 */
using UnityEngine;

public class SkinItemData
{
    public int ID;  //皮肤ID  1~99
    public SkinGainWay GainWay;     //获得皮肤的方式
    public int Target;          //获得条件
    public string SkinName;
}
/// <summary>
/// Movement and speed-up tuning for the snake; each Min/Max pair bounds one quantity, and nothing
/// here keeps Min at or below Max.
/// </summary>
public class SnakeData
{
    public int DefaultLength;   //蛇身初始长度
    public float SnakeBodySpacing;  //蛇身间距
    public float PathSpacing;       //路径间隔
    public float HeadScale;     //蛇头的缩放系数
    public float SnakeHorizontalSpeedMax;   //蛇左右移动速度
    public bool AlwaysInvincible;   //蛇是否永远无敌，（是吃不烂模式）
    public bool IsSuperSpeed;   //是否有吃食物加速度功能
    public int SuperSpeedLevelCount; //可加速次数
    public int SnakeVerticalSpeedAccelerationCount; //纵向加速次数
    public int SnakeVerticalSpeedLevelCount;        //加速次数等级
    public int SnakeVerticalSpeedAccelerationLengthMin; //加速地板长度
    public int SnakeVerticalSpeedAccelerationLengthMax; //加速地板长度
    public int SnakeVerticalSpeedAccelerationDistanceMin;//加速地板间距
    public int SnakeVerticalSpeedAccelerationDistanceMax;//加速地板间距
    public float SnakeVerticalSpeedMin; // 纵向前进速度
    public float SnakeVerticalSpeedMax;
    public SnakeVerticalSpeedMode SnakeVerticalSpeedMode;//纵向变速模式
    public SnakeBodyForwardMode SnakeBodyForwardMode;  //蛇身模式
}

/// <summary>
/// Layout tuning for spawned content; the Min/Max pairs and the probabilities are stored as given,
/// with no range checks.
/// </summary>
public class SpawnData
{
    public int CellWidth;   //方框宽度
    public int CellLength;  //方框长度
    public int BlockLineIntervalMin;    //砖墙间隔 
    public int BlockLineIntervalMax;
    public int SectionIntervalMin;      //内容块间隔
    public int SectionIntervalMax;
    public int BlockInBlockLineMin;     //砖墙中砖块个数
    public int BlockInBlockLineMax;
    public int BlockValueMin;           //砖块血量值
    public int BlockValueMax;
    public int FoodValueMin;           //食物转变为砖块时增加的血量
    public int FoodValueMax;
    public float BlockScaleMin;			//砖块缩放最小比例
    public float BlockScaleMax;			//砖块缩放最大比例
    public int Column;          //列数
    public float Scope;         //区域高度
    public float BackScope;     //后部区域高度
    public float FoodProbability;   //食物出现概率
    public float WallProbability;   // 墙壁出现概率
    public float SectionBlockGiftValueRate; //这个内容块中道具的血量对比砖块的比例
    public float BlockLineGiftValueRate;    //这个砖墙中道具血量对比砖块的比例

    /// <summary>
    /// The First and Second fields describe the opening sections, apart from the repeating layout
    /// set by the Min/Max pairs above.
    /// </summary>
    public int FirstSectionInterval;    //第一个Section砖块出现的块数
    public int FirstSectionFoodCount;   //第一个Section食物出现的个数
    public int SecondSectionInterval;   //第一个砖墙砖块出现的块数，互斥
    public bool HasWarmSection;         //是否由热身Section
    public bool SetHole;                //是否出现海道
    public bool NoFood;                //是否有食物
    public bool AllowHole;              //是否允许生成坑用于Section
}
