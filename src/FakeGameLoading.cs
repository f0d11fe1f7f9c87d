/*
 * Shows a simulated loading bar that advances one percent per frame from a saved starting value
 * (default 80). The percent label slides from right to left as the bar fills; after the count
 * passes full, the script marks GameController's fake loading as hidden and disables its own
 * object.
 */
using UnityEngine;

public class FakeGameLoading : MonoBehaviour
{
    public UIProgressBar loadProgress;

    public UILabel progressValueLabel;

    public Transform LogoTS;

    private int progress;

    public Transform LabelTS;
    private Vector3 labelPosition;
    
    private float LabelLeftPosX = -40;
    private float LabelRightPosX = 40;

	void Start ()
	{
	    progress = PlayerPrefs.GetInt("FakeLoadingTarget", 80);

	    labelPosition = LabelTS.localPosition;

	    // Screens narrower than 9:16 shrink the logo and the bar; wider screens keep them at full
	    // size.
	    float scale = (float)Screen.width / (float)Screen.height * (16f / 9f);
        LogoTS.localScale = Vector3.one * Mathf.Clamp01(scale);
	    loadProgress.transform.localScale = Vector3.one * Mathf.Clamp01(scale);
	}
	
	// Update is called once per frame
	void Update ()
	{
        progress++;
	    int progressValue = progress;
	    if (progressValue > 100)
	    {
	        progressValue = 100;
	    }

	    loadProgress.value = progressValue/100f;
	    progressValueLabel.text = string.Format("{0}%", progressValue);


        labelPosition.x = Mathf.Lerp(LabelRightPosX, LabelLeftPosX, loadProgress.value);
	    LabelTS.localPosition = labelPosition;

	    // The count keeps rising past 100 while the display holds at 100, so the full bar stays up
	    // for ten frames. Starting from 80, the screen closes on the 30th Update.
	    if (progress >= 110)
	    {
	        SingletonUnity<GameController>.Instance.isFakeLodingHided = true;
	        gameObject.SetActive(false);
	    }
	}
}
