/*
 * Shows a loading screen while scene index 1 loads asynchronously, with activation held until the
 * displayed progress reaches a random cap. The load starts 0.1 s after Awake. Each frame the fake
 * target rises one point while it is below real progress plus 20, stays at or below the cap, and
 * is eased onto the bar and the label. Start stores the cap in PlayerPrefs under
 * "FakeLoadingTarget".
 */
using UnityEngine;

public class GameLoading : MonoBehaviour {

    AsyncOperation async;
    public UIProgressBar loadProgress;
    public UILabel progressValueLabel;

    public Transform LogoTS;

    float loadSmoothVelocity;
    float loadSmoothTime = 0.01f;

    bool beginLoad;
    public Transform LabelTS;
    float LabelLeftPosX = -40;
    float LabelRightPosX = 40;
    Vector3 labelPosition;

    int currentFakeTargetMax = 80;
    int fakeTarget = 0;
    void Awake()
    {

        beginLoad = false;
        Invoke("BeginLoadScene", 0.1f);
    }

    void Start()
    {
        progressValueLabel.text = "0";
        loadProgress.value = 0;
        labelPosition = LabelTS.localPosition;
        fakeTarget = 0;
        // The integer Range excludes its maximum, so the cap is between 75 and 88.
        currentFakeTargetMax = UnityEngine.Random.Range(75, 89);
        PlayerPrefs.SetInt("FakeLoadingTarget", currentFakeTargetMax);

        float screenAspect = (float)(Screen.width) / (float)(Screen.height);
        // The scale is aspect × 16/9, clamped to 1. For example, a 9:16 screen gives 1.0 and
        // 9:19.5 gives about 0.82.
        LogoTS.localScale = Vector3.one * (Mathf.Clamp01(screenAspect * 1.7777778f));
        loadProgress.transform.localScale = Vector3.one * (Mathf.Clamp01(screenAspect * 1.7777778f));

        loadSmoothVelocity = 0f;
    }

    void Update()
    {
        if (!beginLoad) return;
        // While activation is held, AsyncOperation.progress stops at 0.9, so the real progress
        // here reaches at most 90.
        float progress = async.progress;
        if (async.isDone)
        {
            progress = 1;
        }
        int progressToInt = (int)(progress * 100);
        if (fakeTarget < progressToInt + 20)
        {
            fakeTarget++;
        }
        if (fakeTarget > currentFakeTargetMax)
        {
            fakeTarget = currentFakeTargetMax;
        }
        // The very short smooth time makes the bar almost snap to fakeTarget.
        float shownProgress = Mathf.SmoothDamp(loadProgress.value * 100, (float)fakeTarget, ref loadSmoothVelocity, loadSmoothTime);
        loadProgress.value = shownProgress / 100;
        progressValueLabel.text = string.Format("{0}%", (int)shownProgress);

        // The label moves from x = 40 to x = -40 as the bar fills.
        labelPosition.x = Mathf.Lerp(LabelRightPosX, LabelLeftPosX, loadProgress.value);
        LabelTS.localPosition = labelPosition;
        // Activation is allowed only once the shown value has settled within 0.001 of the cap.
        if (Mathf.Abs(shownProgress - currentFakeTargetMax) < 0.001)
        {
            async.allowSceneActivation = true;
        }
    }
    void BeginLoadScene()
    {
        if (!beginLoad)
        {
            beginLoad = true;
            Platform.HideFakeLoading();
            // Loads build index 1 and holds activation until Update releases it.
            async = Application.LoadLevelAsync(1);
            async.allowSceneActivation = false;
        }
    }
}
