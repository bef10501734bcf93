// Stand-in for the Unity engine, written to run these scripts without Unity.
using System;

namespace UnityEngine {
    public static class Physics {
        static readonly bool[,] s_ignored = new bool[32, 32];

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) {
            Check(layer1);
            Check(layer2);
            s_ignored[layer1, layer2] = s_ignored[layer2, layer1] = ignore;
        }
        public static bool GetIgnoreLayerCollision(int layer1, int layer2) {
            Check(layer1);
            Check(layer2);
            return s_ignored[layer1, layer2];
        }
        static void Check(int layer) {
            if (layer < 0 || layer > 31) throw new ArgumentException("layer numbers must be between 0 and 31");
        }
        internal static void Reset() => Array.Clear(s_ignored);
    }

    public struct LayerMask {
        /// <summary>
        /// Layer names come from this fixed table; Unity reads them from the project's tag and
        /// layer settings.
        /// </summary>
        static readonly string[] s_names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "Player" };
        public int value;
        public static int NameToLayer(string layerName) => layerName == null ? -1 : Array.IndexOf(s_names, layerName);
    }
}
