// Stand-in for the Unity engine's LayerMask (UnityEngine).
using System;

namespace UnityEngine
{
    // A bit mask of layers 0..31.
    [Serializable]
    public struct LayerMask
    {
        [SerializeField] private int m_Mask;

        // Named layers of the project: the engine's built-ins and the game's own.
        private static readonly string[] names = MakeNames();

        private static string[] MakeNames()
        {
            string[] n = new string[32];
            n[0] = "Default";
            n[1] = "TransparentFX";
            n[2] = "Ignore Raycast";
            n[4] = "Water";
            n[5] = "UI";
            n[8] = "Interactable";
            return n;
        }

        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int mask) => new LayerMask { m_Mask = mask };

        // -1 when no layer has that name.
        public static int NameToLayer(string layerName)
        {
            return string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(names, layerName);
        }
    }
}
