/*
 * Loads the game's data tables once and hands them out through static getters. Each getter calls
 * LoadData first, which returns at once after a completed run because initFlag is set. As a
 * result, whichever getter is called first does all the loading.
 */
using UnityEngine;
using System.Collections.Generic;

public class DataManager
{
    public static bool initFlag = false;

    private static SnakeData snakeData;
    private static SpawnData spawnData;

    private static Dictionary<int, ChallengeData> challengeDataDic;
    private static Dictionary<int, AchievementItemData> achievementDataDic;
    private static Dictionary<int, SkinItemData> skinItemDataDic;
	
	public static void LoadData()
    {
		if(initFlag)
		{
			return;
		}

        // Only the first row of the SnakeData and SpawnData imports is kept; an empty import
        // leaves the field null.
        List<SnakeData> snakeDataList = DataReader.LoadImportData<SnakeData>("SnakeData");
        if (snakeDataList.Count > 0)
        {
            snakeData = snakeDataList[0];
        }

        List<SpawnData> spawnDataList = DataReader.LoadImportData<SpawnData>("SpawnData");
        if (spawnDataList.Count > 0)
        {
            spawnData = spawnDataList[0];
        }

        // These tables are keyed by their ID column.
        challengeDataDic = DataReader.LoadTable<int, ChallengeData>("ChallengeData", "ID");
        achievementDataDic = DataReader.LoadTable<int, AchievementItemData>("AchievementItemData", "ID");

        skinItemDataDic = DataReader.LoadTable<int, SkinItemData>("SkinItemData", "ID");
		
		// Set last, so a load that throws part-way leaves initFlag false and the next getter call
		// tries again.
		initFlag = true;
    }

    public static SnakeData GetSnakeData()
    {
        LoadData();
        return snakeData;
    }

    public static SpawnData GetSpawnData()
    {
        LoadData();
        return spawnData;
    }

    public static Dictionary<int, ChallengeData> GetChallengeDataDic()
    {
        LoadData();
        return challengeDataDic;
    }

    public static Dictionary<int, AchievementItemData> GetAchievementDataDic()
    {
        LoadData();
        return achievementDataDic;
    }

    public static Dictionary<int, SkinItemData> GetSkinItemDataDic()
    {
        LoadData();
        return skinItemDataDic;
    }
}
