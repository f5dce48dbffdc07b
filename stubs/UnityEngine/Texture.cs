// Stand-in for UnityEngine.Texture and Texture2D: nothing is decoded or drawn.
namespace UnityEngine
{
    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }
}
