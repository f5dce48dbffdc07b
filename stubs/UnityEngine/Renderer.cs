// Stand-in for UnityEngine.Renderer, SpriteRenderer and LineRenderer: they hold what the scripts set; nothing is drawn.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;

        public int sortingOrder { get; set; }

        public string sortingLayerName { get; set; }

        // Placeholder art: one world unit square, scaled by the transform.
        public Bounds bounds
        {
            get
            {
                Vector3 scale = new Vector3(1f, 1f, 1f);
                for (Transform p = transform; p != null; p = p.parent)
                {
                    Vector3 s = p.localScale;
                    scale = new Vector3(scale.x * s.x, scale.y * s.y, scale.z * s.z);
                }
                return new Bounds { size = new Vector3(Math.Abs(scale.x), Math.Abs(scale.y), 0f) };
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;

        public Sprite sprite { get; set; }
    }

    public class LineRenderer : Renderer
    {
        public int positionCount { get; set; }

        public void SetPosition(int index, Vector3 position)
        {
        }

        public void SetColors(Color start, Color end)
        {
        }
    }
}
