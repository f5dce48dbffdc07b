// Stand-in for UnityEngine.Camera: an orthographic camera on a fixed portrait phone screen.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        // The first active, enabled camera tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Camera camera in Host.ActiveComponents<Camera>())
                {
                    if (camera.CompareTag("MainCamera")) return camera;
                }
                return null;
            }
        }

        public int pixelWidth { get { return 720; } }

        public int pixelHeight { get { return 1280; } }

        // The view is 10 world units high.
        float PixelsPerUnit { get { return pixelHeight / 10f; } }

        // Pixels from the bottom-left corner; z is the depth in front of the camera.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3((position.x - c.x) * PixelsPerUnit + pixelWidth * 0.5f,
                (position.y - c.y) * PixelsPerUnit + pixelHeight * 0.5f, position.z - c.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (position.x - pixelWidth * 0.5f) / PixelsPerUnit,
                c.y + (position.y - pixelHeight * 0.5f) / PixelsPerUnit, c.z + position.z);
        }
    }
}
