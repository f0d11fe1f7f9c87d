// Stand-in for Unity's Material (engine not available here): a bag of shader properties the code sets and reads back.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        [SerializeField] private Shader m_Shader;
        [SerializeField] private int m_RenderQueue = -1;
        private Dictionary<string, Color> colors = new Dictionary<string, Color>();
        private Dictionary<string, float> floats = new Dictionary<string, float>();
        private Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
        private Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        private Dictionary<string, Vector2> textureOffsets = new Dictionary<string, Vector2>();
        private Dictionary<string, Vector2> textureScales = new Dictionary<string, Vector2>();
        private HashSet<string> keywords = new HashSet<string>();

        public Material() : this(Shader.Find("Standard"))
        {
        }

        public Material(Shader shader)
        {
            m_Shader = shader;
            name = "";
        }

        public Material(Material source)
        {
            name = source.name;
            CopyPropertiesFromMaterial(source);
        }

        internal static Material CreateDefault()
        {
            Material m = new Material(Shader.Find("Standard"));
            m.name = "Default-Material";
            return m;
        }

        public Shader shader { get { return m_Shader; } set { m_Shader = value; } }

        public int renderQueue
        {
            get
            {
                if (m_RenderQueue >= 0) return m_RenderQueue;
                return m_Shader != null ? m_Shader.renderQueue : 2000;
            }
            set { m_RenderQueue = value; }
        }

        public void CopyPropertiesFromMaterial(Material mat)
        {
            m_Shader = mat.m_Shader;
            m_RenderQueue = mat.m_RenderQueue;
            colors = new Dictionary<string, Color>(mat.colors);
            floats = new Dictionary<string, float>(mat.floats);
            vectors = new Dictionary<string, Vector4>(mat.vectors);
            textures = new Dictionary<string, Texture>(mat.textures);
            textureOffsets = new Dictionary<string, Vector2>(mat.textureOffsets);
            textureScales = new Dictionary<string, Vector2>(mat.textureScales);
            keywords = new HashSet<string>(mat.keywords);
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        public Vector2 mainTextureOffset
        {
            get { return GetTextureOffset("_MainTex"); }
            set { SetTextureOffset("_MainTex", value); }
        }

        public Vector2 mainTextureScale
        {
            get { return GetTextureScale("_MainTex"); }
            set { SetTextureScale("_MainTex", value); }
        }

        public bool HasProperty(string propertyName)
        {
            // This is true only for names already given a value through SetColor, SetFloat,
            // SetInt, SetVector or SetTexture, or copied in from another material. Unity answers
            // from the properties the shader declares. So a property the shader has but nothing
            // has set gives false here and true in Unity, and a name the shader lacks gives true
            // here once it has been set.
            return colors.ContainsKey(propertyName) || floats.ContainsKey(propertyName)
                || vectors.ContainsKey(propertyName) || textures.ContainsKey(propertyName);
        }

        public void SetColor(string propertyName, Color value) { colors[propertyName] = value; }

        public Color GetColor(string propertyName)
        {
            Color c;
            if (colors.TryGetValue(propertyName, out c)) return c;
            Vector4 v;
            if (vectors.TryGetValue(propertyName, out v)) return v;
            // An untouched colour property of the usual shaders is white.
            return Color.white;
        }

        public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }

        public float GetFloat(string propertyName)
        {
            float f;
            return floats.TryGetValue(propertyName, out f) ? f : 0f;
        }

        public void SetInt(string propertyName, int value) { floats[propertyName] = value; }
        public int GetInt(string propertyName) { return (int)GetFloat(propertyName); }

        public void SetVector(string propertyName, Vector4 value) { vectors[propertyName] = value; }

        public Vector4 GetVector(string propertyName)
        {
            Vector4 v;
            if (vectors.TryGetValue(propertyName, out v)) return v;
            Color c;
            if (colors.TryGetValue(propertyName, out c)) return c;
            return Vector4.zero;
        }

        public void SetTexture(string propertyName, Texture value) { textures[propertyName] = value; }

        public Texture GetTexture(string propertyName)
        {
            Texture t;
            return textures.TryGetValue(propertyName, out t) ? t : null;
        }

        public void SetTextureOffset(string propertyName, Vector2 value) { textureOffsets[propertyName] = value; }

        public Vector2 GetTextureOffset(string propertyName)
        {
            Vector2 v;
            return textureOffsets.TryGetValue(propertyName, out v) ? v : Vector2.zero;
        }

        public void SetTextureScale(string propertyName, Vector2 value) { textureScales[propertyName] = value; }

        public Vector2 GetTextureScale(string propertyName)
        {
            Vector2 v;
            return textureScales.TryGetValue(propertyName, out v) ? v : Vector2.one;
        }

        public void EnableKeyword(string keyword) { keywords.Add(keyword); }
        public void DisableKeyword(string keyword) { keywords.Remove(keyword); }
        public bool IsKeywordEnabled(string keyword) { return keywords.Contains(keyword); }
    }
}
