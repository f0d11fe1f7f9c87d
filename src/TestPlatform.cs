/*
 * Draws a debug overlay of four IMGUI buttons that call Platform's static banner, interstitial and
 * video ad wrappers. With no Android activity these calls do nothing.
 */
using UnityEngine;

public class TestPlatform : MonoBehaviour {

	// Use this for initialization
	void Awake () {
	}
	
	// Update is called once per frame
	public void Update () {
	}
	
    private void OnGUI()
    {
        GUI.skin.button.fontSize = (int)(0.05f * Screen.height);
        // Layout is proportional: each button spans 80% of screen width from 10%, is 10% of height
        // tall and sits at 5%, 17.5%, 30% or 50% of height, with a font size of 5% of height.
        Rect rect = new Rect(0.1f * Screen.width, 0.05f * Screen.height,
            0.8f * Screen.width, 0.1f * Screen.height);
        if (GUI.Button(rect, "Show BannerAds"))
        {
            Platform.ShowAdsBanner();
        }
        rect = new Rect(0.1f * Screen.width, 0.175f * Screen.height,
            0.8f * Screen.width, 0.1f * Screen.height);
        if (GUI.Button(rect, "Hide BannerAds"))
        {
            Platform.HideAdsBanner();
        }
        rect = new Rect(0.1f * Screen.width, 0.30f * Screen.height,
            0.8f * Screen.width, 0.1f * Screen.height);
        if (GUI.Button(rect, "Show FulllScreenAds"))
        {
            Platform.ShowAdsInterstitial();
        }
        rect = new Rect(0.1f * Screen.width, 0.50f * Screen.height,
            0.8f * Screen.width, 0.1f * Screen.height);
        if (GUI.Button(rect, "Show VideoAds"))
        {
            Platform.ShowVideoAds();
        }
    }
}
