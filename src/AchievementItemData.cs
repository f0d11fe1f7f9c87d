/*
 * Holds one achievement entry: its ID, type, target value and text.
 */
using System;

public class AchievementItemData
{
    public int ID;
    public AchievementType Type;
    public int Target;
    public string Content;
}
