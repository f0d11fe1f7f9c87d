/*
 * Builds the row of background planes and runs the flash effect on their shared material. OnAwake
 * registers consecutively numbered scene plane prefabs with the pool. On Start and on each reset
 * message, Reset replaces the planes with PlaneCount new ones for the current scene and centres
 * the row on z 0. Light sets the material to lightColor, and 0.1 seconds of unscaled time later
 * Update fades the material's alpha to zero over 0.2 seconds.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

namespace BG
{
    public class BGScrollingController : Pools<BGPlane, BGScrollingController>
    {
        public Material lightMaterial;
        public Color originColor;
        public Color lightColor;

        private bool mIsLight;
        private float mLightTimer;

        private Tweener doFadeTweener;

        public int PlaneCount;

        private List<BGPlane> mBGPlaneList = new List<BGPlane>();
        private int mPrefabCount;
        private float bgLength;

        private GameObject mPlanePrefab;

        /// <summary>
        /// With GameController's PrefabPathPrefix in front, id 2 gives
        /// ".../Scenes/Scene_2/Plane/Plane".
        /// </summary>
        private string GetPrefabName(int id)
        {
            return string.Format("Scenes/Scene_{0}/Plane/Plane", id);
        }

        protected override void OnAwake()
        {
            base.OnAwake();

            // PlaneCount must already be set here, since its value is copied into the base pool's
            // mDefaultSize.
            mDefaultSize = PlaneCount;

            int i = 0;
            // Loading stops at the first missing index, so a gap in the numbering hides every
            // later scene; mPrefabCount ends up as the number found.
            while (true)
            {
                BGPlane planePrefab =
                    Resources.Load<BGPlane>(GameController.Instance.PrefabPathPrefix + GetPrefabName(i));
                if (planePrefab == null)
                {
                    break;
                }
                else
                {
                    InstancePrefabList.Add(planePrefab);
                    mPrefabCount++;
                }

                i++;
            }
        }

        void OnEnable()
        {
            Messenger.AddListener(MsgType.OnResetGame, Reset);
        }

        void OnDisable()
        {
            Messenger.RemoveListener(MsgType.OnResetGame, Reset);
        }

        void Start()
        {
            Reset();
        }

        public void Light()
        {
            lightMaterial.SetColor("_Color", lightColor);
            mIsLight = true;
            mLightTimer = 0.1f;
        }

        void Update()
        {
            if (mIsLight)
            {
                mLightTimer -= Time.unscaledDeltaTime;
                if (mLightTimer <= 0f)
                {
                    mIsLight = false;
                    if (doFadeTweener == null)
                    {
                        // Built on the first flash and replayed on later ones; auto-kill off keeps
                        // it alive between flashes.
                        doFadeTweener = Pools<BGPlane, BGScrollingController>.Instance.lightMaterial.DOFade(0f, 0.2f);
                        doFadeTweener.SetAutoKill(false);
                        doFadeTweener.Pause();
                    }

                    doFadeTweener.Restart(true);
                }
            }
        }

        private void ResetPosition()
        {
            if (mBGPlaneList.Count <= 0)
            {
                return;
            }

            // Every plane is laid out with the first plane's Width.
            bgLength = mBGPlaneList[0].Width;

            // Centres the row: 3 planes of width 10 give a start of -10 and positions -10, 0 and
            // 10.
            float startPosZ = -1 * (PlaneCount - 1) * bgLength * 0.5f;
            float targetPosZ = 0f;

            for (int i = 0; i < PlaneCount; i++)
            {
                targetPosZ = startPosZ + bgLength * i;
                mBGPlaneList[i].mTransform.position = new Vector3(0f, 0f, targetPosZ);
                mBGPlaneList[i].mTransform.SetParent(transform);
            }
        }

        private BGPlane CreatePlane()
        {
            int prefabIndex = SceneManager.CurrentSceneID;

            // Scene IDs beyond the prefabs found fall back to prefab 0.
            if (prefabIndex >= mPrefabCount)
            {
                prefabIndex = 0;
            }

            return CreatePoolInstanceType(prefabIndex);
        }

        private void Reset()
        {
            Init();
            ResetPosition();
            // Restores the original colour and clears mIsLight, so a flash pending at reset never
            // starts its fade.
            lightMaterial.SetColor("_Color", originColor);
            mIsLight = false;
        }

        private void Init()
        {
            // Existing planes are passed to their Destroy and the list is cleared before
            // PlaneCount new ones are created, so repeated resets don't add to the row.
            for (int i = 0; i < mBGPlaneList.Count; i++)
            {
                mBGPlaneList[i].Destroy();
            }

            mBGPlaneList.Clear();

            for (int i = 0; i < PlaneCount; i++)
            {
                BGPlane plane = CreatePlane();
                mBGPlaneList.Add(plane);
            }
        }
    }
}
