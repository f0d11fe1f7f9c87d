// Stand-in for Unity's Renderer (engine not available here): keeps its materials and flags; draws nothing.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private Material[] m_Materials;
        [SerializeField] private int m_SortingOrder;
        [SerializeField] private string m_SortingLayerName = "Default";
        [SerializeField] private int m_SortingLayerID;
        [SerializeField] private bool m_ReceiveShadows = true;
        // Materials already made private to this renderer by .material / .materials (as the engine does on first access).
        private bool[] m_Instanced;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

        /// <summary>
        /// Here visible means enabled and active in the hierarchy; Unity's isVisible is true only
        /// while some camera renders the renderer, so an offscreen renderer reads false there but
        /// true here.
        /// </summary>
        public bool isVisible
        {
            get { return m_Enabled && gameObject != null && gameObject.activeInHierarchy; }
        }

        public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }
        public string sortingLayerName { get { return m_SortingLayerName; } set { m_SortingLayerName = value ?? "Default"; } }
        /// <summary>
        /// The ID and the name are kept apart here, so setting one leaves the other unchanged; in
        /// Unity both name the same sorting layer.
        /// </summary>
        public int sortingLayerID { get { return m_SortingLayerID; } set { m_SortingLayerID = value; } }
        public bool receiveShadows { get { return m_ReceiveShadows; } set { m_ReceiveShadows = value; } }

        // A renderer nobody gave a material to still renders with the engine's default one.
        private void EnsureMaterials()
        {
            if (m_Materials == null || m_Materials.Length == 0)
            {
                m_Materials = new Material[] { Material.CreateDefault() };
                m_Instanced = new bool[1];
            }
            if (m_Instanced == null || m_Instanced.Length != m_Materials.Length)
            {
                m_Instanced = new bool[m_Materials.Length];
            }
        }

        public Material sharedMaterial
        {
            get
            {
                EnsureMaterials();
                return m_Materials[0];
            }
            set
            {
                EnsureMaterials();
                m_Materials[0] = value;
                m_Instanced[0] = false;
            }
        }

        public Material[] sharedMaterials
        {
            get
            {
                EnsureMaterials();
                return (Material[])m_Materials.Clone();
            }
            set
            {
                m_Materials = value != null ? (Material[])value.Clone() : new Material[0];
                m_Instanced = new bool[m_Materials.Length];
            }
        }

        private Material InstanceAt(int index)
        {
            if (!m_Instanced[index] && m_Materials[index] != null)
            {
                Material copy = new Material(m_Materials[index]);
                copy.name = m_Materials[index].name + " (Instance)";
                m_Materials[index] = copy;
                m_Instanced[index] = true;
            }
            return m_Materials[index];
        }

        public Material material
        {
            get
            {
                EnsureMaterials();
                return InstanceAt(0);
            }
            set
            {
                EnsureMaterials();
                m_Materials[0] = value;
                m_Instanced[0] = true;
            }
        }

        public Material[] materials
        {
            get
            {
                EnsureMaterials();
                for (int i = 0; i < m_Materials.Length; i++) InstanceAt(i);
                return (Material[])m_Materials.Clone();
            }
            set
            {
                m_Materials = value != null ? (Material[])value.Clone() : new Material[0];
                m_Instanced = new bool[m_Materials.Length];
                for (int i = 0; i < m_Instanced.Length; i++) m_Instanced[i] = true;
            }
        }

        // World-space box of a unit mesh under the transform.
        public Bounds bounds
        {
            get
            {
                Transform t = transform;
                if (t == null) return new Bounds(Vector3.zero, Vector3.zero);
                Vector3 s = t.lossyScale;
                return new Bounds(t.position, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }
}
