// Stand-in for UnityEngine: LayerMask, over the fixed layer table of the game's project settings.
using System;

namespace UnityEngine
{
    public struct LayerMask
    {
        private static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Particle_TorchFire", "Living", "Cutout" };

        public static int NameToLayer(string layerName)
        {
            return Array.IndexOf(layers, layerName);
        }
    }
}
