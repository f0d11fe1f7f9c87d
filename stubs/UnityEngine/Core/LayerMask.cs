// Stand-in for Unity's LayerMask with a fixed table of the layer names the game uses (engine not available here).
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        /// <summary>
        /// Layer names come from this fixed table plus any added by NameToLayerOrAdd; Unity reads
        /// them from the project's layer settings.
        /// </summary>
        static readonly string[] names = CreateTable();

        int mask;

        static string[] CreateTable()
        {
            var table = new string[32];
            table[0] = "Default";
            table[1] = "TransparentFX";
            table[2] = "Ignore Raycast";
            table[4] = "Water";
            table[5] = "UI";
            table[8] = "SnakeHead";
            table[9] = "SnakeBody";
            return table;
        }

        public int value
        {
            get { return mask; }
            set { mask = value; }
        }

        public static implicit operator int(LayerMask mask)
        {
            return mask.mask;
        }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask m;
            m.mask = intVal;
            return m;
        }

        public static int NameToLayer(string layerName)
        {
            for (int i = 0; i < names.Length; i++)
            {
                if (names[i] != null && names[i] == layerName)
                {
                    return i;
                }
            }
            return -1;
        }

        public static int GetMask(params string[] layerNames)
        {
            int result = 0;
            if (layerNames == null)
            {
                return 0;
            }
            foreach (string n in layerNames)
            {
                int layer = NameToLayer(n);
                if (layer != -1)
                {
                    result |= 1 << layer;
                }
            }
            return result;
        }

        // Placeholder files may name further layers; they take the free user slots.
        internal static int NameToLayerOrAdd(string layerName)
        {
            int layer = NameToLayer(layerName);
            if (layer != -1)
            {
                return layer;
            }
            for (int i = 8; i < names.Length; i++)
            {
                if (names[i] == null)
                {
                    names[i] = layerName;
                    return i;
                }
            }
            Debug.LogWarning("No free layer for '" + layerName + "'");
            return 0;
        }
    }
}
