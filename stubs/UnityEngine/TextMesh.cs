// Stand-in for UnityEngine.TextMesh: holds its text; nothing is drawn.
namespace UnityEngine
{
    public class TextMesh : Component
    {
        public string text { get; set; }
    }
}
