/*
 * For every skin in SkinManager's dictionary, builds a pooled snake body and an overhead camera
 * that draws only the SnakeBody layer into its own render texture. The texture is handed out
 * through GetTextureBySkinID. Init runs from Start and is retried on later calls until skins
 * exist. All cameras start disabled and are switched per skin or all at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkinCameraManager : SingletonUnity<SkinCameraManager>
{

    public Dictionary<int, RenderTexture> skinRenderTextureDic = new Dictionary<int, RenderTexture>();
    public Dictionary<int , Camera> skinCameraDic = new Dictionary<int, Camera>();
    public List<Camera> skinCameraList = new List<Camera>();
    private bool mIsInit = false;
    private Vector3 mStartPosition;
    private Vector3 mPositionStep;
    public bool IsInSkinMenu;

    protected override void Awake(){
        base.Awake();
        mIsInit = false;
        // Each preview sits at this start point shifted by mPositionStep per skin, so the third
        // skin (i = 2) is placed at (-200, 0, -1000).
        mStartPosition = new Vector3(0,0,-1000);
        mPositionStep = new Vector3(-100, 0, 0);
        IsInSkinMenu = false;
    }

    void Start(){
        Init();
    }

    public void CloseAllCamera(){
        for (int i = 0; i < skinCameraList.Count; i++)
        {
            skinCameraList[i].gameObject.SetActive(false);
        }
    }
    public void OpenAllCamera(){
        for (int i = 0; i < skinCameraList.Count; i++)
        {
            skinCameraList[i].gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// 在主場景展示衣服時關閉相機
    /// </summary>
    public void CloseCamera(int skinID)
    {
        // While IsInSkinMenu is set, single cameras stay on; CloseAllCamera ignores this flag.
        if(IsInSkinMenu) return; //在自定義頁面不會關閉相機
        if (!skinCameraDic.ContainsKey(skinID))
            return;
        skinCameraDic[skinID].gameObject.SetActive(false);
    }

    public void OpenCamera(int skinID)
    {
        if (skinCameraDic.ContainsKey(skinID))
            skinCameraDic[skinID].gameObject.SetActive(true);
    }

    public void Init(){
        if (mIsInit)
            return;
        Dictionary<int, UISkinItem> dic = SkinManager.Instance.skinItemDic;
        // With no skins yet, mIsInit stays false, so a later Init call builds the previews.
        if (dic.Count <= 0)
            return;
        Quaternion cameraRatation = Quaternion.Euler(new Vector3(90, 0, 0));
        int i = 0;
        foreach (KeyValuePair<int, UISkinItem> kv in dic)
        {
            int skinID = kv.Key;
            UISkinItem item = kv.Value;
            GameObject go = new GameObject("SkinCamera" + skinID);
            go.transform.SetParent(this.gameObject.transform);
            //AddComponnet Camera
            Camera skinCamera = go.AddComponent<Camera>();
            // Negative depth makes this camera render before cameras with a higher depth.
            skinCamera.depth = -2;
            //give object snake body
            SnakeBody skinBody = Pools<SnakeBody, SnakeBodyCreator>.Instance.CreateSnakeBodyWithSkinID(skinID);
            SnakeBodyManager.Instance.UnRegister(skinBody);
            Destroy(skinBody.GetComponent<SnakeBodyMoveController>());
            skinBody.ShowSkinUIEffect();
            SVBBodyAnimationController bodyAnimationController = skinBody.AnimationController as SVBBodyAnimationController;
            if (bodyAnimationController != null)
            {
                // Both interval bounds are tripled; for example, bounds of 2 and 4 become 6 and
                // 12.
                bodyAnimationController.mPlayIntervalMin = bodyAnimationController.mPlayIntervalMin * 3;
                bodyAnimationController.mPlayIntervalMax = bodyAnimationController.mPlayIntervalMax * 3;
            }
            //set position
            Vector3 position = mStartPosition + i * mPositionStep;
            skinBody.transform.SetParent(this.gameObject.transform);
            skinBody.transform.position = position;
            //set camera position;
            position.y += 1;
            // The camera sits one unit above the body, and the 90-degree X rotation makes it look
            // straight down.
            skinCamera.transform.position = position;
            skinCamera.transform.localRotation = cameraRatation;
            //render texture
            RenderTexture rt = new RenderTexture(360, 512, 16, RenderTextureFormat.ARGB32);
            rt.useMipMap = false;
            skinCamera.targetTexture = rt;
            skinCamera.ResetAspect();

            //camera culling mask
            int cullingMask = LayerMask.GetMask(new string[] { "SnakeBody" });
            // Only the SnakeBody layer is drawn, so the preview shows the body without the rest of
            // the scene.
            skinCamera.cullingMask = cullingMask; 

            // Dictionary Add throws on a repeated ID; the IDs come from the skin dictionary's
            // keys, so each appears once.
            skinRenderTextureDic.Add(skinID, rt);
            skinCameraDic.Add(skinID, skinCamera);
            skinCameraList.Add(skinCamera);

            i++;
        }
        mIsInit = true;
        // Cameras start off; OpenCamera or OpenAllCamera turns them on.
        CloseAllCamera();
    }

    public RenderTexture GetTextureBySkinID(int skinID){
        if (skinRenderTextureDic.ContainsKey(skinID))
            return skinRenderTextureDic[skinID];
        // Null when Init has not built a texture for this ID.
        return null;
    }

}
