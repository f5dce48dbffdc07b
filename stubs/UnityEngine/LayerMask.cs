// Stand-in for UnityEngine.LayerMask: the project's one fixed layer table.
using System;

namespace UnityEngine
{
    public struct LayerMask
    {
        // Index = layer number; null = unused slot. Layers 0 and 5 are Unity's built-in ones.
        static readonly string[] layerNames =
        {
            "Default", null, null, null, null, "UI", null, null,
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
                mask |= 1 << NameToLayer(name);
            }
            return mask;
        }
    }
}
