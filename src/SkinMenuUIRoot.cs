/*
 * Drives the skin selection screen. On the first entry it fills a scroll table with three
 * placeholder objects and then one item per skin from the data manager, registers each item with
 * the skin manager and wires its click to SkinItemButtonClick. A click equips an unlocked skin,
 * opens the achievement progress popup, or opens a buy confirmation whose confirm callback spends
 * points, unlocks and equips the skin and shows the gain popup. The mIsShowGainSkin flag is
 * cleared by the gain popup's confirm callback, and Update uses it to show queued gained skins one
 * at a time. Screen scaling resizes the clip region and handle, and a spring returns the list to
 * where each drag started.
 */
using UnityEngine;
using System.Collections.Generic;
using Audio;

public class SkinMenuUIRoot : BaseView
{
    // 皮肤scrollview
    public UIScrollView skinScrollView;
    public Transform scrollViewTS;
    public UITable scrollViewTable;

    public UIPanel scrollViewPanel;
    public UIWidget scrollViewHandlerWidget;

    public ScaleUIPortrait scaleUIScript;    //竖屏比例适配

    // point
    public UILabel PointLabel;

    // 皮肤数据
    Dictionary<int, SkinItemData> mSkinItemDataDic;
    /// <summary>
    /// Set by the first LoadSkinScrollView so items are built once per instance, and later OnEnter
    /// calls reuse them.
    /// </summary>
    bool mIsLoadSkin;
    bool isFirstLoad;

    // 当前点击皮肤的id
    int CurrentClickSkinItemID;

    // 是否正在显示解锁成功界面
    bool mIsShowGainSkin;

    // scrollview的默认长度
    float scrollViewDefaultLength;
    /// <summary>
    /// Both default lengths are captured in Awake before any scaling, so OnScaleChange always
    /// divides the original size rather than one that was already scaled.
    /// </summary>
    float scrollViewHandlerDefaultLength;

    /// <summary>
    /// Local position of the scroll view when a drag starts; the spring on drag finish returns the
    /// view to it, so a drag never leaves the list moved.
    /// </summary>
    Vector3 scrollViewOriginPos;

    public UISprite titleSprite;

    void Awake()
    {
        isFirstLoad = true;

        mIsLoadSkin = false;

        // Read before OnScaleChange runs below, so these stay the unscaled base values.
        scrollViewDefaultLength = scrollViewPanel.baseClipRegion.w;
        scrollViewHandlerDefaultLength = scrollViewHandlerWidget.height;

        skinScrollView.onDragStarted += OnScrollDragStart;
        skinScrollView.onDragFinished += OnScrollDragFinish;

        // 竖屏适配
        float scale = Mathf.Clamp01((float)Screen.width / (float)Screen.height * 1.7777778f);
        // Example: a 1080x1920 screen gives 0.5625 × 1.7777778 = 1.0, so sizes stay unchanged;
        // 1080x2340 gives about 0.82, so the clip region grows to about 1.22 times its default
        // height; wider screens clamp to 1.
        OnScaleChange(scale);
        // Subscribed after the direct call so later scale changes are applied the same way.
        scaleUIScript.OnScaleChange += OnScaleChange;
    }

    public override void OnEnter(object parm, System.Action enterFinish = null)
    {
        base.OnEnter(parm, enterFinish);

        // Builds the items only on the first entry; the same items persist on later visits.
        LoadSkinScrollView();
        SingletonUnity<UIManager>.Instance.CurrentInterface = InterfaceName.SkinMenu;

        SingletonUnity<SkinManager>.Instance.ClearSkinNotice();
    }

    public override void OnExit(object parm, System.Action exitFinish = null)
    {
        base.OnExit(parm, exitFinish);
    }

    void OnEnable()
    {
        // Added here and removed in OnDisable, so the label follows point changes only while the
        // menu is active; the direct call fills the label immediately.
        Messenger.AddListener<int>(MsgType.OnGamePointChange, UpdatePointInfo);

        UpdatePointInfo(PointManager.GamePoint);

        SingletonUnity<SkinManager>.Instance.UpdateAchievementSkinItem();
        SingletonUnity<SkinManager>.Instance.UpdateAllSkinItemShow();

        // Reset on every activation, so Update can show queued gained skins again even if the menu
        // was hidden while a gain popup was open.
        mIsShowGainSkin = false;

        SingletonUnity<SkinCameraManager>.Instance.OpenAllCamera();
        SingletonUnity<SkinCameraManager>.Instance.IsInSkinMenu = true;
    }

    void OnDisable()
    {
        Messenger.RemoveListener<int>(MsgType.OnGamePointChange, UpdatePointInfo);

        // Unlike OnEnable, this checks the instance first, so disabling still works when no camera
        // manager exists.
        if (SingletonUnity<SkinCameraManager>.Instance != null)
        {
            SingletonUnity<SkinCameraManager>.Instance.CloseAllCamera();
            SingletonUnity<SkinCameraManager>.Instance.IsInSkinMenu = false;
        }
    }

    /// <summary>
    /// 重置滑动页面的位置
    /// </summary>
    public void ResetScrollViewPosition()
    {
        skinScrollView.ResetPosition();
    }

    /// <summary>
    /// 加载项目
    /// </summary>
    void LoadSkinScrollView()
    {
        if (mIsLoadSkin)
        {
            return;
        }

        // Set before building so that a re-entry never adds a second set of items.
        mIsLoadSkin = true;

        mSkinItemDataDic = DataManager.GetSkinItemDataDic();

        GameObject SkinItemGO = Resources.Load("UI/SkinItem") as GameObject;

        // Emptied first so the manager's map holds only the items created below.
        SingletonUnity<SkinManager>.Instance.skinItemDic.Clear();

        GameObject SkinItemPlaceholderGO = Resources.Load("UI/SkinItemPlaceholderPre") as GameObject;

        // Three placeholder objects are parented before any skin item, so they come first in child
        // order.
        for (int i = 0; i < 3; ++i)
        {
            GameObject go = Instantiate(SkinItemPlaceholderGO);

            go.transform.SetParent(scrollViewTS, false);
        }

        // 设置好
        foreach (KeyValuePair<int, SkinItemData> kvp in mSkinItemDataDic)
        {
            int ID = kvp.Key;
            SkinItemData data = kvp.Value;

            GameObject GO = Instantiate(SkinItemGO);

            GO.transform.SetParent(scrollViewTS, false);

            UISkinItem skinItem = GO.GetComponent<UISkinItem>();
            skinItem.Init(data);

            // NGUI's EventDelegate binds the method by its name string, so renaming
            // SkinItemButtonClick would break every item's click; the item's ID is stored as the
            // method's single int parameter.
            EventDelegate onClick = new EventDelegate(this, "SkinItemButtonClick");
            onClick.parameters[0] = new EventDelegate.Parameter(skinItem.ID);

            skinItem.ClickButton.onClick.Add(onClick);

            // Keyed by the data key, while the click passes skinItem.ID; the lookups in the click
            // handler depend on the two matching.
            SingletonUnity<SkinManager>.Instance.skinItemDic.Add(ID, skinItem);
        }

        // Lays out all newly parented children at once, after the loop.
        scrollViewTable.Reposition();
    }

    /// <summary>
    /// 皮肤选项点击，判断是否选择该皮肤
    /// </summary>
    /// <param name="skinItemID"></param>
    void SkinItemButtonClick(int skinItemID)
    {
        // 播放声音
        SingletonUnity<AudioManager>.Instance.ButtonClick(false); 

        // Stored so that ConfirmBuySkin knows which skin to buy, because the buy popup calls it
        // later with no arguments.
        CurrentClickSkinItemID = skinItemID;

        UISkinItem skinItem = SingletonUnity<SkinManager>.Instance.GetSkinItemByID(skinItemID);

        if (skinItem == null)
        {
            Debug.LogWarning("can not find skinitem from skinmanager");

            return;
        }

        //如果已解锁，可以直接替换
        if (skinItem.IsUnLock())
        {
            ReplaceSkin(skinItem.ID);
        }
        else //否则查看获取方式，若为成就直接打开相应面板，若为购买，打开购买面板确认购买
        {
            // A locked item whose gain way is neither Achievement nor Buy does nothing on click.
            switch (skinItem.GainWay)
            {
                case SkinGainWay.Achievement:
                    ShowAchievementProgress(skinItem.AchievementID, skinItem.ID);
                    break;

                case SkinGainWay.Buy:
                    ShowBuyConfirm(skinItem.ID, skinItem.Cost);
                    break;
            }
        }
    }

    /// <summary>
    /// 替换皮肤
    /// </summary>
    /// <param name="toID"></param>
    void ReplaceSkin(int toID)
    {
        // The old ID is read before the new one is set so both items can redraw; if toID equals
        // fromID, the same item is redrawn twice.
        int fromID = SingletonUnity<SkinManager>.Instance.GetCurrentSkinID();

        SingletonUnity<SkinManager>.Instance.SetCurrentSkinID(toID);

        //刷新界面显示
        SingletonUnity<SkinManager>.Instance.GetSkinItemByID(fromID).UpdateShow();
        SingletonUnity<SkinManager>.Instance.GetSkinItemByID(toID).UpdateShow();


        UISkinItem skinItem = SingletonUnity<SkinManager>.Instance.GetSkinItemByID(toID);

        //取消皮肤通知
        if (skinItem.GainWay == SkinGainWay.Achievement)
        {
            // Notices are cleared only for achievement skins; bought skins skip this block.
            if (SingletonUnity<SkinManager>.Instance.NeedNotice(toID))
            {
                SingletonUnity<SkinManager>.Instance.CancelNotice(toID);
            }

            if (SingletonUnity<SkinManager>.Instance.AchievementSkinNeedNotice(toID))
            {
                SingletonUnity<SkinManager>.Instance.CancelAchievementSkinNeedNotice(toID);
            }
        }

        // After this, every item is redrawn, not only the two that changed.
        SingletonUnity<SkinManager>.Instance.UpdateAchievementSkinItem();

        SingletonUnity<SkinManager>.Instance.UpdateAllSkinItemShow();
    }

    // 显示成就皮肤进度
    void ShowAchievementProgress(int achievementID, int skinID)
    {
        // The popup is set up in the callback once it has been shown, so the IDs are captured by
        // the lambda.
        SingletonUnity<UIManager>.Instance.ShowUIWithEnter(UIInfo.AchievementProgressPop, (view, param) =>
        {
            AchievementProgressPop pop = view as AchievementProgressPop;

            pop.SetAchievementProgress(achievementID);
            pop.SetSkinTexture(skinID);
        });
    }

    // 显示皮肤购买确认
    void ShowBuyConfirm(int skinID, int cost)
    {
        SingletonUnity<UIManager>.Instance.ShowUIWithEnter(UIInfo.BuySkinConfirmPop, (view, param) =>
        {
            BuySkinConfirmPop pop = view as BuySkinConfirmPop;

            // ConfirmBuySkin takes no arguments and relies on CurrentClickSkinItemID from the last
            // click.
            pop.OnConfirm += ConfirmBuySkin;
            pop.SetSkinTexture(skinID);
            pop.CostLabel.text = cost.ToString();

            pop.UpdatePosition();
        });
    }

    /// <summary>
    /// 点击确定购买
    /// </summary>
    void ConfirmBuySkin()
    {
        // The popup closes first, whether or not the purchase succeeds.
        SingletonUnity<UIManager>.Instance.CloseUI(UIInfo.BuySkinConfirmPop);

        UISkinItem skinItem = SingletonUnity<SkinManager>.Instance.GetSkinItemByID(CurrentClickSkinItemID);

        if (skinItem == null)
        {
            Debug.LogWarning("no skinitem in skin manager");

            return;
        }

        // The cost is read again from the item, not taken from the label shown in the popup.
        int cost = skinItem.Cost;

        // 可以购买
        if (SingletonUnity<PointManager>.Instance.Consume(cost))
        {
            // Unlocked before ReplaceSkin so its redraw shows the new state, then the gain popup
            // is shown.
            skinItem.UnLock();
            ReplaceSkin(skinItem.ID);

            ShowGainSkin(skinItem.ID);
        }
        else
        {
            Debug.LogWarning("no point");
        }
    }

    // 显示成功获得皮肤
    void ShowGainSkin(int skinID)
    {
        // Set before the popup opens so Update stops showing other queued skins until the popup's
        // confirm callback clears it.
        mIsShowGainSkin = true;
        SingletonUnity<UIManager>.Instance.ShowUIWithEnter(UIInfo.GainSkinConfirmPop, (view, param) =>
        {
            GainSkinConfirmPop pop = view as GainSkinConfirmPop;

            pop.OnConfirm += ShowGainSkinConfirm;

            pop.ShowSkin(skinID);
        });
    }

    void ShowGainSkinConfirm()
    {
        mIsShowGainSkin = false;
    }

    void Update()
    {
        // 是否显示成功获得弹出
        if (!SingletonUnity<UIManager>.Instance.IsCutTo && !mIsShowGainSkin)
        {
            // Shows at most one queued ID per frame, and only while no scene cut runs and no gain
            // popup is up; the front ID is shown and then removed, so the queue drains in order.
            if (SingletonUnity<SkinManager>.Instance.NeedToShowSkinItem.Count > 0)
            {
                int skinID = SingletonUnity<SkinManager>.Instance.NeedToShowSkinItem[0];

                ShowGainSkin(skinID);
                SingletonUnity<SkinManager>.Instance.NeedToShowSkinItem.RemoveAt(0);
            }
        }
    }

    //回到开始菜单
    public void BackToMainMenu()
    {
        // 播放声音
        SingletonUnity<AudioManager>.Instance.ButtonClick(false); 

        // The main menu opens only after this view has finished closing.
        CloseUI(() =>
        {
            SingletonUnity<UIManager>.Instance.ShowUIWithEnter(UIInfo.MainMenuUIRoot);
        });
    }

    // 更新积分界面
    public void UpdatePointInfo(int currentPoint)
    {
        PointLabel.text = currentPoint.ToString();
    }

    // 回到开始菜单
    public override void Back(object parm = null, System.Action closeFinish = null)
    {
        // Does the same as BackToMainMenu, minus the click sound.
        CloseUI(() =>
        {
            SingletonUnity<UIManager>.Instance.ShowUIWithEnter(UIInfo.MainMenuUIRoot);
        });
    }

    // 高度适配
    void OnScaleChange(float scale)
    {
        // 修改scrollview的长度
        Vector4 region = scrollViewPanel.baseClipRegion;

        // Dividing by scale enlarges the visible height on narrower screens, e.g. a default of
        // 1000 with scale 0.8 gives 1250.
        region.w = scrollViewDefaultLength / scale;
        scrollViewPanel.baseClipRegion = region;

        // 这边本来是使用-=的，但是不知道为什么每添加一个皮肤该值就会小1，
        // 也就无法正常设置position，也就是说该值在不断的减小，
        // 反正目前是没必要增加滚动区域的，所以干脆直接修改为0
        Vector3 position = scrollViewPanel.transform.position;
        position.y = 0;

        scrollViewPanel.transform.localPosition = position;

        //修改scrollview的位置
        Vector2 offset = scrollViewPanel.clipOffset;

        float offsety = titleSprite.height-3;

        // Shifts the clip centre down by half the region height plus the title offset, e.g. height
        // 1250 and title height 103 give offset.y = -(625 + 100) = -725.
        offset.y = -(region.w / 2f + offsety);
        scrollViewPanel.clipOffset = offset;

        // 修改scrollview handler
        int height = (int)(scrollViewHandlerDefaultLength / scale);

        // Odd heights round up to even, e.g. 1001 / 0.8 = 1251.25 truncates to 1251 and becomes
        // 1252, while 999 / 0.8 = 1248.75 becomes 1248 and stays.
        if (height % 2 == 1)
        {
            height++;
        }

        scrollViewHandlerWidget.height = height;
    }

    #region scrollview弹性

    // 开始拖动时
    void OnScrollDragStart()
    {
        scrollViewOriginPos = skinScrollView.transform.localPosition;
    }

    // 拖动完成
    void OnScrollDragFinish()
    {
        // SpringPanel animates the view back to the drag-start position with strength 13, so the
        // list always springs back after release.
        SpringPanel.Begin(skinScrollView.gameObject, scrollViewOriginPos, 13f);
    }

    #endregion

    #region test

    // 测试点
    public void Test_GainPoint()
    {
        // Acts only when the game controller's ForTest flag is set; the items are redrawn after
        // the points change.
        if (SingletonUnity<GameController>.Instance.ForTest)
        {
            SingletonUnity<PointManager>.Instance.Gain(1000);
            SingletonUnity<SkinManager>.Instance.UpdateAllSkinItemShow();
        }
    }

    #endregion
}
