using UnityEngine;

/// <summary>
/// The two scenes of the game, built out of the game's classes in the order Unity awakes them:
/// scene 0 shows the loading bar, scene 1 holds the UI root, the main camera and GameController.
/// </summary>
public static class Scenes
{
    public static void BuildLoadingScene()
    {
        new GameObject("Camera").AddComponent<Camera>();
        new GameObject("Platform").AddComponent<Platform>();
        new GameObject("GameLoading").AddComponent<GameLoading>();
    }

    public static void BuildGameScene(PlayerOptions options)
    {
        // The camera rig comes first, so CameraFollow has taken its start position before the
        // first reset (ScreenController.Start) moves it.
        var rig = new GameObject("CameraRig");
        rig.transform.position = new Vector3(0f, 10f, -6f);
        rig.transform.rotation = Quaternion.Euler(50f, 0f, 0f);
        rig.AddComponent<CameraFollow>();
        var camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.transform.SetParent(rig.transform, false);
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraAdapt>();
        camera.AddComponent<CameraEffect>();

        // UIManager must be awake before GameController.Awake preloads the menus.
        var uiRoot = new GameObject("UI Root");
        uiRoot.AddComponent<UIManager>();
        uiRoot.AddComponent<ScreenController>();
        var fakeLoading = new GameObject("FakeGameLoading");
        fakeLoading.transform.SetParent(uiRoot.transform);
        fakeLoading.AddComponent<FakeGameLoading>();

        var controllerObject = new GameObject("GameController");
        GameController controller = controllerObject.AddComponent<GameController>();
        controller.gameTheme = options.Theme;
        controller.HasAds = options.HasAds;
        controller.ForTest = options.ForTest;

        if (options.TestScene)
        {
            new GameObject("TestTest").AddComponent<TestTest>();
        }
    }
}
