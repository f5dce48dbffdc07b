// Stand-in for the Unity engine API (UnityEngine): plain behaviour that lets the game's scripts run.
using System;

namespace UnityEngine
{
    /// Art, sound and animation assets are blank placeholders with a name.
    public sealed class Sprite : Object { }

    public sealed class AudioClip : Object { }

    public class RuntimeAnimatorController : Object { }

    public class AnimationCurve { }

    // Inspector attributes: no behaviour here.

    public sealed class SerializeField : Attribute { }

    public sealed class HideInInspector : Attribute { }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent) { }
    }
}
