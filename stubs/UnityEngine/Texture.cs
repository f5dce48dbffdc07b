// Stand-in for UnityEngine.Texture and Texture2D: image bytes kept as downloaded; nothing is decoded or drawn.
namespace UnityEngine
{
    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
        internal Texture2D(byte[] data)
        {
            this.data = data;
        }

        internal byte[] data;
    }
}
