// Stand-in for Unity's Camera (engine not available here): keeps its settings and projects points with a plain pinhole model; draws nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CameraClearFlags
    {
        Skybox = 1,
        Color = 2,
        SolidColor = 2,
        Depth = 3,
        Nothing = 4
    }

    [Flags]
    public enum DepthTextureMode
    {
        None = 0,
        Depth = 1,
        DepthNormals = 2,
        MotionVectors = 4
    }

    public class Camera : Behaviour
    {
        [SerializeField] private float m_FieldOfView = 60f;
        [SerializeField] private float m_NearClipPlane = 0.3f;
        [SerializeField] private float m_FarClipPlane = 1000f;
        [SerializeField] private bool m_Orthographic;
        [SerializeField] private float m_OrthographicSize = 5f;
        [SerializeField] private float m_Depth;
        /// <summary>
        /// The culling mask, clear flags, background colour, depth, depth texture mode and target
        /// texture only hold values here. The one exception is the target texture, which also sets
        /// the pixel size used by pixelRect. Unity uses all of these settings when it renders.
        /// </summary>
        [SerializeField] private int m_CullingMask = -1;
        [SerializeField] private CameraClearFlags m_ClearFlags = CameraClearFlags.Skybox;
        [SerializeField] private Color m_BackgroundColor = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0f);
        [SerializeField] private Rect m_Rect = new Rect(0f, 0f, 1f, 1f);
        [SerializeField] private RenderTexture m_TargetTexture;
        [SerializeField] private DepthTextureMode m_DepthTextureMode = DepthTextureMode.None;
        private float m_Aspect;
        private bool m_AspectSet;

        public int renderCount { get; private set; }

        public static Camera main
        {
            get
            {
                foreach (GameObject go in EngineHost.AllObjects)
                {
                    if (go == null || !go.activeInHierarchy || !go.CompareTag("MainCamera")) continue;
                    Camera cam = go.GetComponent<Camera>();
                    if (cam != null && cam.enabled) return cam;
                }
                return null;
            }
        }

        public static Camera[] allCameras
        {
            get
            {
                List<Camera> list = new List<Camera>();
                foreach (GameObject go in EngineHost.AllObjects)
                {
                    if (go == null || !go.activeInHierarchy) continue;
                    Camera cam = go.GetComponent<Camera>();
                    if (cam != null && cam.enabled) list.Add(cam);
                }
                return list.ToArray();
            }
        }

        public static int allCamerasCount { get { return allCameras.Length; } }

        public float fieldOfView { get { return m_FieldOfView; } set { m_FieldOfView = Mathf.Clamp(value, 1E-05f, 179f); } }
        public float nearClipPlane { get { return m_NearClipPlane; } set { m_NearClipPlane = value; } }
        public float farClipPlane { get { return m_FarClipPlane; } set { m_FarClipPlane = value; } }
        public bool orthographic { get { return m_Orthographic; } set { m_Orthographic = value; } }
        public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
        public float depth { get { return m_Depth; } set { m_Depth = value; } }
        public int cullingMask { get { return m_CullingMask; } set { m_CullingMask = value; } }
        public CameraClearFlags clearFlags { get { return m_ClearFlags; } set { m_ClearFlags = value; } }
        public Color backgroundColor { get { return m_BackgroundColor; } set { m_BackgroundColor = value; } }
        public DepthTextureMode depthTextureMode { get { return m_DepthTextureMode; } set { m_DepthTextureMode = value; } }
        public Rect rect { get { return m_Rect; } set { m_Rect = value; } }

        public RenderTexture targetTexture
        {
            get { return m_TargetTexture; }
            set { m_TargetTexture = value; }
        }

        // Size of the render target in pixels: the target texture if any, else the screen.
        private float TargetWidth { get { return m_TargetTexture != null ? m_TargetTexture.width : Screen.width; } }
        private float TargetHeight { get { return m_TargetTexture != null ? m_TargetTexture.height : Screen.height; } }

        public Rect pixelRect
        {
            get
            {
                return new Rect(m_Rect.x * TargetWidth, m_Rect.y * TargetHeight, m_Rect.width * TargetWidth, m_Rect.height * TargetHeight);
            }
            set
            {
                float w = TargetWidth;
                float h = TargetHeight;
                m_Rect = new Rect(value.x / w, value.y / h, value.width / w, value.height / h);
            }
        }

        public int pixelWidth { get { return (int)pixelRect.width; } }
        public int pixelHeight { get { return (int)pixelRect.height; } }

        public float aspect
        {
            get
            {
                if (m_AspectSet) return m_Aspect;
                Rect pr = pixelRect;
                return pr.height > 0f ? pr.width / pr.height : 1f;
            }
            set
            {
                m_Aspect = value;
                m_AspectSet = true;
            }
        }

        public void ResetAspect()
        {
            m_AspectSet = false;
        }

        public void Render()
        {
            // Here Render only adds one to renderCount, a counter that Unity's Camera does not
            // have, and draws nothing. Unity's Render draws the camera's view into its target
            // texture or onto the screen.
            renderCount++;
        }

        // Camera-space point: x right, y up, z forward (distance in front of the camera).
        private Vector3 ToCameraSpace(Vector3 world)
        {
            Transform t = transform;
            if (t == null) return world;
            return Quaternion.Inverse(t.rotation) * (world - t.position);
        }

        private Vector3 FromCameraSpace(Vector3 local)
        {
            Transform t = transform;
            if (t == null) return local;
            return t.position + t.rotation * local;
        }

        // Half extents of the view at distance z in front of the camera.
        private Vector2 HalfExtentsAt(float z)
        {
            float halfH = m_Orthographic ? m_OrthographicSize : z * Mathf.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector2(halfH * aspect, halfH);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = ToCameraSpace(position);
            Vector2 half = HalfExtentsAt(local.z);
            if (!m_Orthographic && Mathf.Abs(local.z) < 1E-06f)
            {
                half = HalfExtentsAt(local.z < 0f ? -1E-06f : 1E-06f);
            }
            float vx = 0.5f + 0.5f * local.x / half.x;
            float vy = 0.5f + 0.5f * local.y / half.y;
            return new Vector3(vx, vy, local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector2 half = HalfExtentsAt(position.z);
            Vector3 local = new Vector3((position.x - 0.5f) * 2f * half.x, (position.y - 0.5f) * 2f * half.y, position.z);
            return FromCameraSpace(local);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return ViewportToScreenPoint(WorldToViewportPoint(position));
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(ScreenToViewportPoint(position));
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            Rect pr = pixelRect;
            return new Vector3(pr.x + position.x * pr.width, pr.y + position.y * pr.height, position.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect pr = pixelRect;
            float w = pr.width != 0f ? pr.width : 1f;
            float h = pr.height != 0f ? pr.height : 1f;
            return new Vector3((position.x - pr.x) / w, (position.y - pr.y) / h, position.z);
        }
    }
}
