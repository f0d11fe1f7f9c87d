/*
 * Spawns the endless track one row ("line") at a time as the spawner's transform moves forward in
 * z. Each row may hold blocks, food and walls laid out across the configured columns. On
 * OnLoadGame all counters are reset, and Update then calls GenerateLine once per cell length
 * travelled while the game is Running. Two countdowns shape the rows: plain rows between block
 * lines, and block lines between full "section" rows. An optional warm-up puts scattered food
 * first, then a full section, then an empty stretch. In Level mode spawning stops after a set
 * number of rows and a finish line is placed beyond them.
 */
using System.Collections.Generic;
using UnityEngine;

public class Spawner : SingletonUnity<Spawner>
{
    public bool NeedToFixedZAxis = false;
    /// <summary>
    /// mStartZ is where spawning begins. mLastZ is last frame's z. mIdleLength is the z distance
    /// moved while the game was not Running. mSnakeStartZ is the main snake's z at load. Together
    /// these anchor every row's world position.
    /// </summary>
    float mStartZ = 0;
    float mLastZ = 0;
    float mIdleLength = 0;
    float mSnakeStartZ = 0;

    /// <summary>
    /// Extra z shift that aligns row edges to whole cell lengths when NeedToFixedZAxis is set.
    /// </summary>
    public float mFixedZ = 0;

    private int mCurrentLineIndex = 0;

    /// <summary>
    /// Countdown of block lines left before the next section row, and the interval it was last
    /// reset to.
    /// </summary>
    private int mBlockLineNeedCreateBeforeNextSection = 0;
    private int mIntervalBetweenSection = 0;

    /// <summary>
    /// Countdown of plain rows left before the next block line, and the interval it was last reset
    /// to.
    /// </summary>
    private int mLineNeedCreateBeforeNextBlockLine = 0;
    private int mIntervalBetweenBlockLine = 0;

    bool mIsFirstSection = false;
    bool mIsSecondSection = false;

    bool[] hasWall;
    Block[] currentLineBlocks;

    bool mHasMaxLine = false;
    int mMaxLine = 0;
    bool mLastLineSpawned = false;


    /// <summary>
    /// Warm-up food cells as (column, row index) pairs, drawn without repeats from foodPosList.
    /// </summary>
    List<Vector2> mFirstFoodPosList = new List<Vector2>();
    List<Vector2> foodPosList = new List<Vector2>();

    /// <summary>
    /// Row counts at which the normal-mode stage number goes up, indexed by how many stages have
    /// passed since load. OnLoadGame recomputes the first two entries.
    /// </summary>
    private int[] mStageThreshold = new int[3] { 0, 30, 35 };
    HashSet<int> blockIndexes = new HashSet<int>();
    List<int> canChooseIndex = new List<int>();

    float mCurrentZ
    {
        get {
            return transform.position.z;
        }
    }
    /// <summary>
    /// Ring buffer of running food totals. Slot k+1 holds all food value spawned before row k+1.
    /// Indices wrap at 100.
    /// </summary>
    int[] foodLineCount = new int[100];
    int mStartStage;
    bool isFirstLoad = true;

    /// <summary>
    /// The arrays are allocated on the first enable so they exist before any load. OnLoadGame
    /// reallocates them anyway.
    /// </summary>
    void OnEnable()
    {
       
        foodLineCount[0] = 0;
        Messenger.AddListener(MsgType.OnLoadGame, OnLoadGame);
        if (isFirstLoad)
        {
            hasWall = new bool[SingletonUnity<SpawnSetting>.Instance.Column];
            currentLineBlocks = new Block[SingletonUnity<SpawnSetting>.Instance.Column];
            isFirstLoad = false;
        }
    }

    void OnDisable()
    {
        Messenger.RemoveListener(MsgType.OnLoadGame, OnLoadGame);
    }

    void OnLoadGame()
    {
        mStartStage = SingletonUnity<GameController>.Instance.currentGameStage;
        // Example with start stage 1: thresholds become 30 and 35+30=65. So the stage goes to 2 at
        // row 30 and to 3 at row 65.
        mStageThreshold[0] = 30 + (mStartStage - 1) * 5;
        mStageThreshold[1] = 30 + mStartStage * 5 + mStageThreshold[0];
		mFixedZ = 0;
		mStartZ = transform.position.z;
        mLastZ = mStartZ;
        
        mIdleLength = 0f;
        mSnakeStartZ = Pool<Snake, SnakeManager>.Instance.MainSnake.Position.z;

        if (NeedToFixedZAxis)
        {
            float cellLength = SingletonUnity<SpawnSetting>.Instance.Cell.length;
            // Shifts the start so that snake start plus ScopeFixScreen lands on a whole number of
            // cells. Example: cell length 2 and a sum of 5.5 gives offset 1.5, so mFixedZ is 0.5
            // and the sum becomes 6.
            float fixOffset = (mSnakeStartZ + SingletonUnity<SpawnSetting>.Instance.ScopeFixScreen) % cellLength;

            mFixedZ = (fixOffset == 0) ? 0 : (cellLength - fixOffset);

            mStartZ += mFixedZ;
            mSnakeStartZ += mFixedZ;
        }
        mCurrentLineIndex = 0;

        mBlockLineNeedCreateBeforeNextSection = 0;
        mIntervalBetweenSection = 0;
        mLineNeedCreateBeforeNextBlockLine = 0;
        mIntervalBetweenBlockLine = 0;

        hasWall = new bool[SingletonUnity<SpawnSetting>.Instance.Column];
        currentLineBlocks = new Block[SingletonUnity<SpawnSetting>.Instance.Column];
        for (int i = 0; i < hasWall.Length; i++)
        {
            hasWall[i] = false;
        }

        mIsFirstSection = false;
        mIsSecondSection = false;

        if(SingletonUnity<SpawnSetting>.Instance.HasWarmUpSection)
        {

            mIsFirstSection = true;
            mIsSecondSection = false;
            // With the warm-up, the first FirstSectionInterval rows are plain. The row right after
            // them has both countdowns at zero, so it becomes the first section.
            mLineNeedCreateBeforeNextBlockLine = SingletonUnity<SpawnSetting>.Instance.FirstSectionInterval;

            foodPosList.Clear();
            for (int i = 0; i < SingletonUnity<SpawnSetting>.Instance.Column; i++)
            {
                for (int j = 0; j < SingletonUnity<SpawnSetting>.Instance.FirstSectionInterval; j++)
                {
                    foodPosList.Add(new Vector2(i, j));
                }
            }

            mFirstFoodPosList.Clear();
            // FirstSectionFoodCount must not exceed Column × FirstSectionInterval, because each
            // draw removes its cell from the pool.
            for (int i = 0; i < SingletonUnity<SpawnSetting>.Instance.FirstSectionFoodCount; i++)
            {
                int index = Random.Range(0, foodPosList.Count);
                mFirstFoodPosList.Add(foodPosList[index]);
                foodPosList.RemoveAt(index);
            }
        }

        mLastLineSpawned = false;
        // In Level mode rows 0 to mMaxLine are generated. Other modes run without a limit.
        if(Game.Instance.GetGameMode() == GameMode.Level)
        {
            mHasMaxLine = true;
            mMaxLine = LevelManager.LevelMaxLine;
        }
        else
        {
            mHasMaxLine = false;
        }

    }

    void Update()
    {
        // Distance travelled while not Running is banked in mIdleLength. Rows then neither count
        // that distance nor get placed inside it; every row position adds it back.
        if(Game.Instance.GetGameState() != GameState.Running)
        {
            mIdleLength += mCurrentZ - mLastZ;
            mLastZ = mCurrentZ;
            return;
        }

        mLastZ = mCurrentZ;


        if(mLastLineSpawned)
        {
            return;
        }

        if(mCurrentZ < mStartZ)
        {
            return;
        }

        while(true)
        {
            // Spawns rows until the distance covered, minus idle distance, falls short of the next
            // row's start. Example: cell length 2 and 5 units travelled spawns rows 0, 1 and 2,
            // then stops, because 5 < 3×2.
            if (mCurrentZ - mStartZ - mIdleLength < mCurrentLineIndex * SingletonUnity<SpawnSetting>.Instance.Cell.length)
            {
                return;
            }

            GenerateLine();
            mCurrentLineIndex++;

            // Stage advances only in Normal mode and only while the stage is below 3.
            if (Game.Instance.GetGameMode() == GameMode.Normal && SingletonUnity<GameController>.Instance.currentGameStage<3)
            {
                int offset=SingletonUnity<GameController>.Instance.currentGameStage-mStartStage;
                if(mCurrentLineIndex>= mStageThreshold[offset])
                {
                    SingletonUnity<GameController>.Instance.currentGameStage++;
                }
            }

            // The break happens once row mMaxLine has been generated. Every other path leaves
            // through the return above.
            if(mHasMaxLine && mCurrentLineIndex>mMaxLine)
            {
                break;
            }
        }

        mLastLineSpawned = true;
        FinishLine finish = Pool<FinishLine, FinishLineCreator>.Instance.CreateFinishLine();
        // The finish line sits finishLineOffset cells past the slot after the last row, using the
        // same base as a row's zPos in GenerateLine.
        float length = mIdleLength + mSnakeStartZ + SingletonUnity<SpawnSetting>.Instance.ScopeFixScreen + mCurrentLineIndex * SingletonUnity<SpawnSetting>.Instance.Cell.length
                + LevelManager.finishLineOffset*SingletonUnity<SpawnSetting>.Instance.Cell.length
                + 0.5f*SingletonUnity<SpawnSetting>.Instance.Cell.length;
        Vector3 pos=new Vector3(0, 0, length);

        finish.transform.position = pos;

    }

    /// <summary>
    /// Builds a single row at mCurrentLineIndex. It first advances the two countdowns to decide
    /// whether this is a plain row, a block line or a section. It then walks every column to place
    /// blocks, food and walls. Last, it records the row's food total and moves the warm-up state
    /// on.
    /// </summary>
    void GenerateLine()
    {
        int foodCount = 0;
        int neededFoodCount = 50;
        int foodOneCountIndex = CalcPositionLineIndex(Pool<Snake, SnakeManager>.Instance.MainSnake.Position.z);
        neededFoodCount = Pool<Snake, SnakeManager>.Instance.MainSnake.SnakeLength
            + CalcPoodCountBetweenLine(foodOneCountIndex, mCurrentLineIndex);

		bool isNewBlockLine = false;
		bool isSection = false;

        // A block line starts when the plain-row countdown is used up. Otherwise the countdown is
        // reduced by one.
        if (mLineNeedCreateBeforeNextBlockLine <= 0)
		{
            isNewBlockLine = true;

            SetNextBlockLineInterval();

            for (int i = 0; i < hasWall.Length; i++)
            {
                hasWall[i] = false;
            }
				
			// The block line becomes a section when the block-line countdown is already zero.
			// Otherwise the countdown is reduced by one.
			if (mBlockLineNeedCreateBeforeNextSection <= 0) {

                isSection = true;
				SetNextSectionInterval();
			}
			else {
				mBlockLineNeedCreateBeforeNextSection--;
			}
		} else {

			mLineNeedCreateBeforeNextBlockLine--;
		}

        bool isSecondLineInGroup = false;
        if (isNewBlockLine && !isSection)
        {

            // After the decrement, 0 marks the last block line before a section and interval−1
            // marks the first one after it. These two rows get block values capped by snake length
            // below.
            if (mBlockLineNeedCreateBeforeNextSection == 0 || mBlockLineNeedCreateBeforeNextSection == mIntervalBetweenSection - 1)
            {
                isSecondLineInGroup = true;
            }
            int blockCount = Random.Range(SingletonUnity<SpawnSetting>.Instance.BlockInBlockLine.min, SingletonUnity<SpawnSetting>.Instance.BlockInBlockLine.max + 1);
            canChooseIndex.Clear();
            for (int i = 0; i < SingletonUnity<SpawnSetting>.Instance.Column; i++)
            {
                canChooseIndex.Add(i);
            }
            
            blockIndexes.Clear();
            // Removing both neighbours means no two blocks sit side by side. The loop can stop
            // early, so a row may get fewer blocks than blockCount.
            for (int i = 0; i < blockCount; i++)
            {
                int index = Random.Range(0, canChooseIndex.Count);
                int realIndex = canChooseIndex[index];
                blockIndexes.Add(realIndex);
                
                canChooseIndex.RemoveAt(index);
                canChooseIndex.Remove(realIndex + 1);
                canChooseIndex.Remove(realIndex - 1);

                if (canChooseIndex.Count <= 0)
                {
                    break;
                }
            }
        }

		// Centre z of this row: the aligned start plus idle distance, plus one cell per earlier
		// row, plus half a cell.
		float zPos = mSnakeStartZ + mIdleLength + SingletonUnity<SpawnSetting>.Instance.ScopeFixScreen + mCurrentLineIndex * SingletonUnity<SpawnSetting>.Instance.Cell.length + 0.5f * SingletonUnity<SpawnSetting>.Instance.Cell.length;

		// Centres the columns on x=0. Example: 5 columns of width 1 puts them at −2, −1, 0, 1 and
		// 2.
		float offsetX = -1f * (SingletonUnity<SpawnSetting>.Instance.Cell.width * (SingletonUnity<SpawnSetting>.Instance.Column - 1)) / 2f;

		int randomColumn = Random.Range (0, SingletonUnity<SpawnSetting>.Instance.Column);

		int mark = 0;
        int blockWithoutFoodIndex = -1;

        bool forceCensedFood = false;
        bool generatedADeathBlockInLine = false;
        for (int i = 0; i < SingletonUnity<SpawnSetting>.Instance.Column; i++)
        {
            float xPos = offsetX + i * SingletonUnity<SpawnSetting>.Instance.Cell.width;

            bool shouldGenerateBlock = false;
            bool shouldGenerateFood = false;

            // Priority order: a section fills every column with blocks. Warm-up rows only hold the
            // preselected food. The empty stretch after warm-up adds nothing. Block lines use the
            // chosen indexes, and other rows roll for food in each column.
            if(isSection)
            {
                shouldGenerateBlock = true;
            }
            else if(mIsFirstSection)
            {
                if(mFirstFoodPosList.Contains(new Vector2(i,mCurrentLineIndex)))
                {
                    shouldGenerateFood = true;
                }
            }
            else if (mIsSecondSection)
            {
                
            }
            else if(isNewBlockLine)
            {
                
                if(blockIndexes.Contains(i))
                {
                    shouldGenerateBlock=true;
                }
                else
                {
                    if(Random.Range(0,1f)<= SingletonUnity<SpawnSetting>.Instance.FoodProbability)
                    {
                        shouldGenerateFood = true;
                    }
                }
            }
            else
            {
                if (Random.Range(0, 1f) <= SingletonUnity<SpawnSetting>.Instance.FoodProbability)
                {
                    shouldGenerateFood = true;
                }
            }
          
				
			// With SetHole, one random column never gets a block. Rows where the block-line
			// countdown is 0 or interval−1 get no blocks at all.
			if (SingletonUnity<SpawnSetting>.Instance.SetHole && randomColumn == i) {
				shouldGenerateBlock = false;
			}
			if (SingletonUnity<SpawnSetting>.Instance.SetHole && (mBlockLineNeedCreateBeforeNextSection == 0 || mBlockLineNeedCreateBeforeNextSection == mIntervalBetweenSection - 1)) {
				shouldGenerateBlock = false;
			}

			if (shouldGenerateBlock) 
			{
				int minValue = SingletonUnity<SpawnSetting>.Instance.BlockValue.min;
				int maxValue = SingletonUnity<SpawnSetting>.Instance.BlockValue.max;

			    generatedADeathBlockInLine = false;

                // Capped cases: the random column of a section, the block lines next to a section,
                // and every block of the warm-up's closing section. Their value is held at or
                // below snake length times a rate, so there is a passable block.
                if ((isSection && randomColumn == i)
                    || (isSecondLineInGroup || mIsFirstSection))
			    {

                    generatedADeathBlockInLine = true;
                    float rate = 1;

			        if(isSection && randomColumn == i || mIsFirstSection)
			        {
			            rate = SingletonUnity<SpawnSetting>.Instance.SectionBlockGiftValueRate;
			        }

			        if(isSecondLineInGroup)
                    {
                        rate = SingletonUnity<SpawnSetting>.Instance.BlockLineGiftValueRate;
			        }

			        
                    int curSnakeLength = maxValue;
                    if (Pool<Snake, SnakeManager>.Instance.HasMainSnake)
			        {
			            float length = Pool<Snake, SnakeManager>.Instance.MainSnake.SnakeLength;
				        // Example: BlockValue 1–50, snake length 10 and rate 0.5 give a cap of 5,
				        // so the value is drawn from 1–5. With no main snake the cap is maxValue,
				        // so nothing changes.
				        curSnakeLength = (int)(length * rate);
			        }

                    minValue  = Mathf.Min(minValue, curSnakeLength);
			        maxValue = Mathf.Min(maxValue, curSnakeLength);
				}

                Block block = null;

                int awardValue = SingletonUnity<AwardBlockManager>.Instance.AwardValue;


                // When an award is available and the allowed range reaches its value, an award
                // block takes this cell instead of a death block, and the award timer is
                // restarted.
                if (SingletonUnity<AwardBlockManager>.Instance.AwardAvailable && maxValue>=awardValue)
                {
                    blockWithoutFoodIndex = i;
                    
                    block = Pools<AwardBlock, AwardBlockCreator>.Instance.CreateAwardBlock(awardValue);

                    ++mark;
                    SingletonUnity<AwardBlockManager>.Instance.ResetTimer();
                }
                else
                {
                    int value = Random.Range(minValue, maxValue + 1);

                    // Unless holes are allowed, a drawn value of zero or less is raised to 1. A
                    // zero value when holes are allowed leaves the cell empty.
                    if (!SingletonUnity<SpawnSetting>.Instance.AllowHole)
                    {
                        value = value<=0? 1 : value;
                    }

                    if (value != 0)
                    {
                        block = Pools<DeathBlock,DeathBlockCreator>.Instance.CreateDeathBlock(value);
                    }
                    else
                    {
                        forceCensedFood = true;
                    }
                }
              
                if(block!=null)
                    block.transform.position = new Vector3(xPos, block.transform.position.y, zPos);

                // Only columns that tried to spawn a block are written here. The stored entry may
                // be null.
                currentLineBlocks[i] = block;
			} 

			// Food is skipped in the empty post-warm-up stretch and when NoFood is set. Its value
			// is drawn inclusively from FoodValue.
			if (shouldGenerateFood && !mIsSecondSection && !SingletonUnity<SpawnSetting>.Instance.NoFood)
            {
			    int foodValue = Random.Range(SingletonUnity<SpawnSetting>.Instance.FoodValue.min, SingletonUnity<SpawnSetting>.Instance.FoodValue.max + 1);

                foodCount += foodValue;

                Food food = Pools<Food,FoodCreator>.Instance.CreateFood(foodValue);

                food.transform.position = new Vector3(xPos, food.transform.position.y, zPos);

            }

            // Walls only start on block lines outside the warm-up, never in the last column, and
            // only if plain rows follow before the next block line.
            if (isNewBlockLine && i < SingletonUnity<SpawnSetting>.Instance.Column - 1 && Random.Range(0f, 1f) <= SingletonUnity<SpawnSetting>.Instance.WallProbability &&
                !mIsFirstSection && !mIsSecondSection && mLineNeedCreateBeforeNextBlockLine>0) 
			{
                int length=mLineNeedCreateBeforeNextBlockLine;

			    Wall wall = Pools<Wall,WallCreator>.Instance.CreateWall(length);

                // The wall is centred over the plain rows up to the next block line, on the
                // boundary between column i and i+1. Example: cell length 2 and 3 rows put its
                // centre 1+3 units past zPos, spanning 6 units.
                float wallZ = zPos + SingletonUnity<SpawnSetting>.Instance.Cell.length * 0.5f + SingletonUnity<SpawnSetting>.Instance.Cell.length * mLineNeedCreateBeforeNextBlockLine * 0.5f;
                float wallX = xPos + SingletonUnity<SpawnSetting>.Instance.Cell.width * 0.5f;

                wall.transform.position = new Vector3(wallX, wall.transform.position.y, wallZ);

			}
		}

        SetCurrentLineFoodCount(foodCount);

		// The warm-up's closing section starts the empty stretch, whose length overrides the
		// interval drawn for this block line. The next block line ends that stretch; its columns
		// take the empty branch above, so only a wall can appear there.
		if (mIsFirstSection && isSection) {

			mIsFirstSection = false;
			mIsSecondSection = true;
			mLineNeedCreateBeforeNextBlockLine = SingletonUnity<SpawnSetting>.Instance.SecondSectionInterval;
		} else if (mIsSecondSection && isNewBlockLine) {
			mIsSecondSection = false;
		}
        
	}

    void SetNextBlockLineInterval()
    {
        mIntervalBetweenBlockLine = Random.Range(SingletonUnity<SpawnSetting>.Instance.BlockLineInterval.min, SingletonUnity<SpawnSetting>.Instance.BlockLineInterval.max + 1);

        // In Level mode the gap is clamped so the next block line never falls after row mMaxLine.
        // Example: max 100 at row 97 with a draw of 5 gives 3.
        if(mHasMaxLine && mIntervalBetweenBlockLine>mMaxLine-mCurrentLineIndex)
        {
            mIntervalBetweenBlockLine = mMaxLine-mCurrentLineIndex;
        }
        mLineNeedCreateBeforeNextBlockLine = mIntervalBetweenBlockLine;

    }

	void SetNextSectionInterval()
    {
		mIntervalBetweenSection = Random.Range (SingletonUnity<SpawnSetting>.Instance.SectionInterval.min, SingletonUnity<SpawnSetting>.Instance.SectionInterval.max + 1);
		mBlockLineNeedCreateBeforeNextSection = mIntervalBetweenSection;
	}

    /// <summary>
    /// Adds this row's food to the running total in the next ring slot.
    /// </summary>
    void SetCurrentLineFoodCount(int foodCount)
    {
        int index = mCurrentLineIndex%100;

        int nextIndex = (index + 1) % 100;

        foodLineCount[nextIndex] = foodLineCount[index] + foodCount;
    }

    /// <summary>
    /// Converts a world z to the row index whose cell contains it, truncated and clamped at 0.
    /// Example: snake start 0, scope 10, cell length 2 and z=15 give (15−10−1)/2 = 2.
    /// </summary>
    int CalcPositionLineIndex(float zPos)
    {
        float lineStartPos = mSnakeStartZ + SingletonUnity<SpawnSetting>.Instance.ScopeFixScreen + mCurrentLineIndex * SingletonUnity<SpawnSetting>.Instance.Cell.length
                              + 1 * SingletonUnity<SpawnSetting>.Instance.Cell.length;
        int offsetLineCount = (int)((zPos - mSnakeStartZ - SingletonUnity<SpawnSetting>.Instance.ScopeFixScreen - 0.5f*SingletonUnity<SpawnSetting>.Instance.Cell.length) / SingletonUnity<SpawnSetting>.Instance.Cell.length);

        return offsetLineCount<0? 0 : offsetLineCount;
    }

    /// <summary>
    /// Total food value spawned between two rows, taken from the running totals. It is only
    /// meaningful when the rows are less than 100 apart.
    /// </summary>
    int CalcPoodCountBetweenLine(int ind1,int ind2)
    {
        ind1 = ind1 % 100; ind2 = ind2 % 100;
        return Mathf.Abs(foodLineCount[ind2] - foodLineCount[ind1]);
    }
}
