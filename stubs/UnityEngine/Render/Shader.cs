// Stand-in for Unity's Shader (engine not available here): a named handle; compiles nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();
        private static readonly Dictionary<string, int> propertyIds = new Dictionary<string, int>();

        public Shader()
        {
        }

        public Shader(string shaderName)
        {
            name = shaderName;
        }

        public int renderQueue { get; set; } = 2000;

        // Every shader name resolves to one shared handle per name.
        public static Shader Find(string name)
        {
            if (name == null) return null;
            Shader shader;
            // Unknown names get a new handle here; Unity's Shader.Find returns null for a shader
            // it cannot find.
            if (!found.TryGetValue(name, out shader))
            {
                shader = new Shader(name);
                found[name] = shader;
            }
            return shader;
        }

        public static int PropertyToID(string name)
        {
            int id;
            if (!propertyIds.TryGetValue(name, out id))
            {
                id = propertyIds.Count + 1;
                propertyIds[name] = id;
            }
            return id;
        }
    }
}
