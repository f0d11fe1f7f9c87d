/*
 * Drives one entry in a skin list. Init copies a skin's data, reading its target as a price or an
 * achievement ID by gain way, and unlocks free skins at once; UpdateShow then shows the option
 * matching the skin's state. SkinManager holds unlock and selection state, AchievementManager the
 * progress, PointManager the points. Update replays a notice animation while flagged.
 */
using UnityEngine;
using DG.Tweening;

public class UISkinItem : MonoBehaviour 
{
    public UILabel TitleLabel;// 皮肤标题
    public GameObject BuyOptionGO;// 可购买皮肤界面的GameObject
    public GameObject UseOptionGO;// 已购买皮肤界面的GameObject
    public GameObject ProgressOptionGO;// 成就进度界面的GameObject
    public UIProgressBar AchievementProgress;// 成就进度
    public UILabel CostLabel;// 皮肤购买消耗
    public UILabel AchievementLabel;// 成就进度显示
    public UIButton ClickButton;// 皮肤购买按钮
    public GameObject ShakeButton;// 皮肤购买不足提示（摇晃）
    public GameObject ChoosenMarkerGO;// 已选中皮肤标识的GaemObject
    public UIToggle SkinChoosenTextToggle;// 已选中皮肤文字标识
    public UIToggle SkinCheckedToggle;// 是否选中Toggle
    public UITexture SkinShowRenderTex;// 皮肤渲染图
    /// <summary>
    /// Blocks a new shake from starting until the current tween completes.
    /// </summary>
    private bool mIsButtonShake = false;

    [HideInInspector]
    public string Title;// 皮肤标题
    [HideInInspector]
    public int ID;//皮肤的ID
    [HideInInspector]
    public int Cost;//皮肤的购买价格
    [HideInInspector]
    public int AchievementID;//皮肤关联的成就ID
    [HideInInspector]
    public SkinGainWay GainWay;//皮肤获取方式
    // anim
    public GameObject NoticeGO;//提示动画由小变大
    /// <summary>
    /// Seconds until the next notice; counts down only while mShouldNotice is set, and Notice
    /// resets it to between 1 and 3 seconds.
    /// </summary>
    private float mNoticeTimer = 0f;//提示动画触发计时
    private bool mShouldNotice = false;//应该提示
    /// <summary>
    /// True when the linked achievement exists and its progress has reached 1; an unknown
    /// AchievementID gives false.
    /// </summary>
    public bool CanUnLock//计算是否达成成就
    {
        get
        {
            Achievement.AchievementBase achievementT = SingletonUnity<AchievementManager>.Instance.GetAchievementByID(AchievementID);
	        if (achievementT == null)
		    {
			    return false;
		    }
		    else
		    {
			    return achievementT.GetProgress() >= 1f;
		    }
	    }
    }
	void OnEnable () 
	{
        
        // Reapplied on each enable; if no texture exists for ID, the previous mainTexture stays.
        RenderTexture textureT = SingletonUnity<SkinCameraManager>.Instance.GetTextureBySkinID(ID);// 获取当前皮肤的渲染纹理
        if (textureT != null)//如果渲染纹理不为空，将其赋值给皮肤纹理
        {
            SkinShowRenderTex.mainTexture = textureT;
        }

        mIsButtonShake = false;
	}
	
	/// <summary>
	/// 初始化
	/// </summary>
	/// <param name="skinData"></param>
	public void Init(SkinItemData skinData)
	{
        Title = skinData.SkinName;
		ID = skinData.ID;
		GainWay = skinData.GainWay;
        // Target means the price for bought skins and the achievement ID for achievement skins;
        // free skins are unlocked here, which itself calls UpdateShow.
        if (GainWay == SkinGainWay.Buy)// 如果是购买方式，得到目标值
        {
            Cost = skinData.Target;
        }
		else if (GainWay == SkinGainWay.Achievement)// 如果是成就方式，得到成就ID
		{
			AchievementID = skinData.Target;
		}
		else if (GainWay == SkinGainWay.Free)// 如果是免费方式，解锁
		{
			UnLock();
		}

		TitleLabel.text = Title;
		UpdateShow();
	}

	/// <summary>
	/// 更新显示
	/// </summary>
	public void UpdateShow()
	{
		BuyOptionGO.SetActive(false);
		ProgressOptionGO.SetActive(false);
		UseOptionGO.SetActive(false);
		ChoosenMarkerGO.SetActive(false);
		SkinCheckedToggle.value = false;
        NoticeGO.SetActive(false);
        mShouldNotice = false;

		// Unlocked takes precedence over gain way: a bought or earned skin shows the use option
		// whatever its GainWay.
		if (SingletonUnity<SkinManager>.Instance.IsUnLock(ID))
		{
			UseOptionGO.SetActive(true);

			int choosenSkinIDT = SingletonUnity<SkinManager>.Instance.GetCurrentSkinID();
			if (ID == choosenSkinIDT)
			{
                SkinChoosenTextToggle.value = true;
				SkinCheckedToggle.value = true;
				ChoosenMarkerGO.SetActive(true);
			}
			else
			{
				SkinChoosenTextToggle.value = false;
                if (SingletonUnity<SkinManager>.Instance.AchievementSkinNeedNotice(ID))//是成就皮肤且显示提示
                {
                    NoticeGO.SetActive(true);
                    mShouldNotice = true;// 标识可以进行提示
                }
                else
                {
                    NoticeGO.SetActive(false);
                    mShouldNotice = false;
                }
			}
		}
		else if (GainWay == SkinGainWay.Buy)
		{
			CostLabel.text = Cost.ToString();
			BuyOptionGO.SetActive(true);

			// Example: with 150 points and Cost 200 the button is disabled and the shake hint
			// shows; at 200 points it is enabled, since the check is >=.
			if (PointManager.GamePoint >= Cost)
			{
				ClickButton.isEnabled = true;
				ShakeButton.SetActive(false);
			}
			else
			{
				ClickButton.isEnabled = false;
				ShakeButton.SetActive(true);
			}
		}
        else if (GainWay == SkinGainWay.Achievement)
		{
	        ProgressOptionGO.SetActive(true);
			Achievement.AchievementBase achievementT = SingletonUnity<AchievementManager>.Instance.GetAchievementByID(AchievementID);
			if (achievementT != null)
			{
				AchievementProgress.value = achievementT.GetProgress();
				AchievementLabel.text = achievementT.GetProgressText();
			}
		}

	}

    // 皮肤购买按钮点击
	public void OnShakeButtonClick()
	{
		// The click sound plays even while a shake runs; the shake rotates this item around z for
		// 0.5 seconds and then clears the guard.
		SingletonUnity<Audio.AudioManager>.Instance.ButtonClick(false);
		if (mIsButtonShake)
		{
			return;
		}
        mIsButtonShake = true;
        base.transform.DOShakeRotation(0.5f, new Vector3(0f, 0f, 10f), 50, 90, true).OnComplete(() => 
        {
            mIsButtonShake = false;
        });
    }
    
    // 提示，定时器
    void Update()
    {
        if (mShouldNotice)
        {
            // The timer starts at 0, so the first notice fires on the first frame after
            // mShouldNotice is set.
            mNoticeTimer -= Time.deltaTime;
            if (mNoticeTimer <= 0f)
            {
                Notice();
            }
        }
    }

    //判断是否解锁
    public bool IsUnLock()
    {
        return SingletonUnity<SkinManager>.Instance.IsUnLock(ID);
    }
    //解锁
    public void UnLock()
    {
        SingletonUnity<SkinManager>.Instance.UnLockSkin(ID);
        UpdateShow();
    }
    // 提示，动画
    public void Notice()
    {
        NoticeGO.transform.DOShakeScale(0.4f, 0.5f, 10, 90, true);
        mNoticeTimer = Random.Range(1f, 3f);
    }
}
