// Stand-in for UnityEngine.LayerMask: the project's one fixed layer table.
using System;

namespace UnityEngine
{
    public struct LayerMask
    {
        // Index = layer number; null = unused slot. Layers 0-5 are Unity's built-in ones.
        static readonly string[] layerNames =
        {
            "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null,
            "Character", "CharacterHitBox", "MoveCharacter", "Block", "Enemy", "Arrow", "Hazard",
        };

        public static int NameToLayer(string layerName)
        {
            return Array.IndexOf(layerNames, layerName);
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string name in layerNames)
            {
                int layer = NameToLayer(name);
                if (layer >= 0) mask |= 1 << layer;
            }
            return mask;
        }
    }
}
