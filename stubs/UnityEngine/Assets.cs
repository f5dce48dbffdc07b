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

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public readonly float min;
        public readonly float max;
        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}
