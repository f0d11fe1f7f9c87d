/*
 * Builds and runs the challenge selection screen. On the first entry it creates one list row for
 * each challenge record, labels and colors each row by its position, and wires each start button
 * to ChooseChallengeWithIndex with that record's key. Picking a row replaces the goal component on
 * the ChallengeManager object and opens a confirmation popup; confirming closes this view, opens
 * the challenge game menu and starts the challenge. Update acts on at most one pending popup per
 * frame, in priority order, and Awake plus the scale event keep the scroll clip region and its
 * handle sized to the screen shape.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ChallengeMenuUIRoot : BaseView
{
    /// <summary>
    /// Parent of the placeholder and of every row built in LoadChallengeScrollView; scrollViewTable
    /// lays out its children.
    /// </summary>
    public Transform scrollViewTS;
    
    public UIScrollView challengeScrollView;

    /// <summary>
    /// Filled only by LoadChallengeScrollView, so ChooseChallengeWithIndex can look up IDs only
    /// after the first OnEnter.
    /// </summary>
    private Dictionary<int, ChallengeData> challengeDataDic;
    private int challengeCount;
    /// <summary>
    /// Rows in creation order, kept so UpdateChallengeItemState can refresh their finish toggles
    /// from saved state.
    /// </summary>
    private List<ChallengeItem> challengeItemList = new List<ChallengeItem>();

    public UITable scrollViewTable;

    /// <summary>
    /// Indexed by (position - 1) % 8 and clamped to the last entry, so with fewer than eight colors
    /// the later rows of each group reuse the last color.
    /// </summary>
    public Color[] challengeModeColor;

    [HideInInspector]
    public  string[] modeLevel = new string[] { "Easy Mode", "Normal Mode", "Hard Mode", "Crazy Mode", "Hell Mode" };

    public UIWidget scrollViewHandlerWidget;
    /// <summary>
    /// Read once in Awake so each OnScaleChange divides the original height, not a height that was
    /// already scaled.
    /// </summary>
    private float scrollViewHandlerDefaultHeight;

    /// <summary>
    /// Guards LoadChallengeScrollView so rows are built only once, although OnEnter runs on every
    /// visit.
    /// </summary>
    private bool mIsLoadChallenge;
    private bool isFirstLoad;

    /// <summary>
    /// True from the opening of a skin reward popup until that popup's confirm callback runs; while
    /// true, Update holds back the next queued reward.
    /// </summary>
    private bool mIsShowGainSkin;

    public UIPanel scrollViewPanel;
    public ScaleUIPortrait scaleUIScript;
    private float scrollViewDefaultLength;

    public UISprite titleSprite;

    /// <summary>
    /// Request flag that Update consumes to open the confirmation popup; OnEnter clears it so an
    /// old request does not fire on re-entry.
    /// </summary>
    public bool needShowChallengeConfirm = false;

	// Use this for initialization
	void Awake ()
	{
        this.mIsLoadChallenge = false;
        this.isFirstLoad = true;
        // Both defaults must be captured before the OnScaleChange call below, which overwrites the
        // widget height and the clip height.
        this.scrollViewHandlerDefaultHeight = this.scrollViewHandlerWidget.height;
        this.scrollViewDefaultLength = this.scrollViewPanel.baseClipRegion.w;
        // Aspect ratio times 16/9, clamped to 1. A 1080x1920 screen gives exactly 1; a 3:4 screen
        // gives 1.33, clamped to 1; a 9:19.5 screen gives about 0.82. Only screens narrower than
        // 9:16 get a scale below 1.
        float scale = Mathf.Clamp01(((float) Screen.width/(float) Screen.height)*(16f/9f));
        OnScaleChange(scale);
        // Subscribed after the first call, so later scale changes run the same layout again.
        this.scaleUIScript.OnScaleChange += this.OnScaleChange;
	}


    public override void OnEnter(object parm, Action enterFinish = null)
    {
        this.needShowChallengeConfirm = false;
        base.OnEnter(parm, enterFinish);
        // Builds the rows only on the first entry, because of the mIsLoadChallenge guard.
        LoadChallengeScrollView();
        SingletonUnity<SkinManager>.Instance.UpdateAchievementSkinItem();
        SingletonUnity<UIManager>.Instance.CurrentInterface = InterfaceName.ChallengeMenu;
        SingletonUnity<GameStatistics>.Instance.NumberOfGameFromLastChallenge = 0;
        SingletonUnity<ChallengeManager>.Instance.CancelNotice();
    }

    // Use this for initialization
    void Start ()
    {
        this.mIsShowGainSkin = false;
    }
	
    // Update is called once per frame
	void Update ()
	{
	    // The order of the branches sets the priority, and at most one action runs per frame.
	    // During a cut transition, or while the rate page is open, every later branch waits.
	    if (SingletonUnity<UIManager>.Instance.IsCutTo)
	    {
            
	    }
        else if (SingletonUnity<UIManager>.Instance.NeedShowRateUsPage)
	    {
            SingletonUnity<UIManager>.Instance.NeedShowRateUsPage = false;
	        SingletonUnity<UIManager>.Instance.ShowUIWithEnter(UIInfo.RateUsPop, null, null);
            SingletonUnity<GameStatistics>.Instance.AddRateNumberLevel();
        }
	    else if (SingletonUnity<UIManager>.Instance.IsRateUsPageOn)
	    {
	        
	    }
        else if (!mIsShowGainSkin && SingletonUnity<SkinManager>.Instance.NeedToShowSkinItem.Count > 0)
	    {
	        // Takes the oldest queued skin. ShowGainSkin sets mIsShowGainSkin before the item is
	        // removed, so following frames wait until the popup confirms.
	        int skinID = SingletonUnity<SkinManager>.Instance.NeedToShowSkinItem[0];
            ShowGainSkin(skinID);
            SingletonUnity<SkinManager>.Instance.NeedToShowSkinItem.RemoveAt(0);
        }
        else if (mIsShowGainSkin)
        {
            
        }
        else if (needShowChallengeConfirm)
        {
            // Cleared before the popup opens, so one request opens it only once.
            needShowChallengeConfirm = false;
            ShowChallengeConfirm();
        }
	}

    public void ResetScrollViewPosition()
    {
        this.challengeScrollView.ResetPosition();
        this.challengeScrollView.UpdatePosition();
    }

    public void OnEnable()
    {
        // Runs on every reactivation; before the first load the list is empty and nothing happens.
        UpdateChallengeItemState();
    }

    public void UpdateChallengeItemState()
    {
        for (int i = 0; i < challengeItemList.Count; i++)
        {
            ChallengeItem item = challengeItemList[i];
            item.ChallengeFinishToggle.value = Singleton<UserLocalData>.Instance.GetChallengeState(item.ID);
        }
    }

    private void LoadChallengeScrollView()
    {
        if (mIsLoadChallenge)
        {
            return;
        }
        mIsLoadChallenge = true;
        // The placeholder is parented before any challenge row.
        GameObject prefab = Resources.Load("UI/ChallengeItemPlaceholderPre") as GameObject;
        GameObject placeholder = Instantiate(prefab);
        placeholder.transform.SetParent(scrollViewTS, false);

        challengeDataDic = DataManager.GetChallengeDataDic();
        challengeCount = challengeDataDic.Count;

        GameObject itemGo = Resources.Load("UI/ChallengeItem2") as GameObject;

        // Index is the 1-based position in the dictionary's enumeration order, not the key. It
        // drives the shown number, the mode label, the icons and the color.
        int index = 1;
        foreach (var pair in challengeDataDic)
        {
            int ID = pair.Key;
            ChallengeData data = pair.Value;

            GameObject go = Instantiate(itemGo);
            go.transform.SetParent(scrollViewTS, false);
            ChallengeItem item = go.GetComponent<ChallengeItem>();
            // EventDelegate finds the method by the name "ChooseChallengeWithIndex" and passes the
            // stored ID as its first parameter, so renaming the method breaks the button.
            EventDelegate ed = new EventDelegate(this, "ChooseChallengeWithIndex");
            ed.parameters[0] = new EventDelegate.Parameter(ID);
            item.ChallengeStart.onClick.Add(ed);
            item.ChallengeIndex.text = index.ToString();
            item.ChallengeName.text = data.ChallengeName;
            item.ID = ID;

            // Worked example: position 11 gives modeIndex 10 / 8 = 1 (second label), level 11 % 8
            // = 3, and colorIndex 10 % 8 = 2.
            int modeIndex = (index - 1)/8;
            item.ModeLabel.text = modeLevel[modeIndex];

            // Levels cycle from 1 to 8; a multiple of 8 maps to 8 instead of 0. For example,
            // position 16 gives 0, which becomes 8.
            int level = index%8;
            if (level == 0)
            {
                level = 8;
            }
            if (item.FinishSprite != null)
            {
                // Appending the single digit gives names ending in 01 to 08.
                item.FinishSprite.spriteName = "SVB_UI_Challenge_0" + level;
            }
            if (item.UnFinishSprite != null)
            {
                item.UnFinishSprite.spriteName = "SVB_UI_Challenge_0" + level;
            }
            
            item.ModeSprite.spriteName = "SVB_UI_Challenge_icon_0" + level;

            int colorIndex = (index - 1)%8;
            item.ModeLabel.color = challengeModeColor[Mathf.Clamp(colorIndex, 0, challengeModeColor.Length - 1)];
            item.ModeDivideLabel.color = challengeModeColor[Mathf.Clamp(colorIndex, 0, challengeModeColor.Length - 1)];
            item.ChallengeFinishToggle.value = Singleton<UserLocalData>.Instance.GetChallengeState(ID);

            challengeItemList.Add(item);

            index++;
        }

        // Counts the rows actually built, which matches challengeCount.
        ChallengeManager.ChallengeCount = index - 1;

        // Called after every row is parented so the table lays them all out in one pass.
        scrollViewTable.Reposition();
    }

    private void ShowGainSkin(int skinID)
    {
        // Cleared only by ShowGainSkinConfirm, which is subscribed to the popup's OnConfirm.
        mIsShowGainSkin = true;
        SingletonUnity<UIManager>.Instance.ShowUIWithEnter(UIInfo.GainSkinConfirmPop,
            delegate(BaseView view, object param)
            {
                GainSkinConfirmPop popup = view as GainSkinConfirmPop;
                // The popup raises OnConfirm on a tap, on Back and on its timed auto-close, so any
                // of these releases the next queued reward.
                popup.OnConfirm += ShowGainSkinConfirm;
                popup.ShowSkin(skinID);
            }, null);
    }

    private void ShowGainSkinConfirm()
    {
        mIsShowGainSkin = false;
    }

    public void ChooseChallengeWithIndex(int ID)
    {
        // Clicks are ignored while the UI manager disallows interaction.
        if (!SingletonUnity<UIManager>.Instance.CanInteraction)
        {
            return;
        }
        SingletonUnity<Audio.AudioManager>.Instance.ButtonClick(false);
        if (!challengeDataDic.ContainsKey(ID))
        {
            Debug.LogError("can not find the challenge data");
            return;
        }
        ChallengeData data = challengeDataDic[ID];
        // Only one goal component is kept on the ChallengeManager object. In Unity, Destroy takes
        // effect at the end of the frame, so the old and new components exist together briefly.
        if (SingletonUnity<ChallengeManager>.Instance.goal != null)
        {
            Destroy(SingletonUnity<ChallengeManager>.Instance.goal);
        }

        // The component is added by the type name of ChallengeType, so each enum value must match
        // a ChallengeGoal_Base subclass name.
        ChallengeGoal_Base goal = SingletonUnity<ChallengeManager>.Instance.gameObject.AddComponent(Type.GetType(data.ChallengeType.ToString())) as ChallengeGoal_Base;
        // The new goal is initialized from the record and stored as the current goal before the
        // confirmation opens.
        goal.Init(data);

        SingletonUnity<ChallengeManager>.Instance.goal = goal;

        ShowChallengeConfirm();

    }


    public void ChooseChallenge(ChallengeGoal_Base challenge)
    {
        if (SingletonUnity<ChallengeManager>.Instance.goal != null)
        {
            Destroy(SingletonUnity<ChallengeManager>.Instance.goal);
        }

        // Adds a component of the template's runtime type and copies its settings with Clone,
        // instead of building it from a data record.
        ChallengeGoal_Base goal = SingletonUnity<ChallengeManager>.Instance.gameObject.AddComponent(challenge.GetType()) as ChallengeGoal_Base;
        if (goal == null)
        {
            Debug.LogError("can't find challenge goal");
            return;
        }
        goal.Clone(challenge);

        SingletonUnity<ChallengeManager>.Instance.goal = goal;

        ShowChallengeConfirm();

    }

    public void ShowChallengeConfirm()
    {
        // Each time the popup opens, ChallengeConfirm is subscribed and the popup gets a reference
        // back to this view.
        SingletonUnity<UIManager>.Instance.ShowUIWithEnter(UIInfo.ChallengeConfirmPop,
            delegate(BaseView view, object param)
            {
                ChallengeConfirmPop popup = view as ChallengeConfirmPop;
                popup.OnConfirm += ChallengeConfirm;
                popup.challengeMenuView = this;
            }, null);
    }

    public void ChallengeConfirm()
    {
        // The popup is closed before StartChallenge closes this view.
        SingletonUnity<UIManager>.Instance.CloseUI(UIInfo.ChallengeConfirmPop, null);

        this.StartChallenge();
    }

    public void StartChallenge()
    {
        // The challenge game menu opens only in CloseUI's completion callback, while
        // ChallengeManager.StartChallenge runs right away.
        this.CloseUI(delegate
        {
            SingletonUnity<UIManager>.Instance.ShowUIWithEnter(UIInfo.ChallengeGameMenuUIRoot, null, null);
        });
        SingletonUnity<ChallengeManager>.Instance.StartChallenge();
    }

    public void BackToMainMenu()
    {
        if (!SingletonUnity<UIManager>.Instance.CanInteraction)
        {
            return;
        }
        SingletonUnity<Audio.AudioManager>.Instance.ButtonClick(false);
        CloseUI(delegate
        {
            SingletonUnity<UIManager>.Instance.ShowUIWithEnter(UIInfo.MainMenuUIRoot, null, null);
        });
    }

    /// <summary>
    /// Ignores its arguments and acts like BackToMainMenu, but without the click sound.
    /// </summary>
    public override void Back(object parm = null, Action closeFinish = null)
    {
        if (!SingletonUnity<UIManager>.Instance.CanInteraction)
        {
            return;
        }
        CloseUI(delegate
        {
            SingletonUnity<UIManager>.Instance.ShowUIWithEnter(UIInfo.MainMenuUIRoot, null, null);
        });
    }


    /// <summary>
    /// Scales the clip height by 1/scale and hangs its top below the title. Example: default height
    /// 1000, scale 0.8, title height 103 gives region.w 1250, and clipOffset.y = -(625 + 100) =
    /// -725.
    /// </summary>
    private void OnScaleChange(float scale)
    {
        Vector4 region = scrollViewPanel.baseClipRegion;
        region.w = scrollViewDefaultLength/scale;
        this.scrollViewPanel.baseClipRegion = region;
        
        Vector3 newPos = this.scrollViewPanel.transform.localPosition;
        // The panel's y is reset to 0 so that the clip offset alone sets the vertical position.
        newPos.y = 0;
        this.scrollViewPanel.transform.localPosition = newPos;

        Vector2 clipOffset = scrollViewPanel.clipOffset;
        float height = titleSprite.height - 3;
        clipOffset.y = -(region.w/2 + height);
        this.scrollViewPanel.clipOffset = clipOffset;

        // Truncated, then raised to the next even number when odd. Example: 300 / 0.82 = 365.85
        // truncates to 365, which becomes 366.
        int handlerHeight = (int) (scrollViewHandlerDefaultHeight/scale);
        if (handlerHeight%2 == 1)
        {
            handlerHeight ++;
        }
        scrollViewHandlerWidget.height = handlerHeight;
    }
}
