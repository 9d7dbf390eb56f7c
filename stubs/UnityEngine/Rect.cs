// Stand-in for UnityEngine.Rect: a 2D rectangle from its corner (x, y) and size.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public float xMin { get { return x; } }
        public float xMax { get { return x + width; } }
        public float yMin { get { return y; } }
        public float yMax { get { return y + height; } }
        public Vector2 center { get { return new Vector2(x + width / 2f, y + height / 2f); } }

        // Includes the min edges, excludes the max edges.
        public bool Contains(Vector2 p)
        {
            return p.x >= xMin && p.x < xMax && p.y >= yMin && p.y < yMax;
        }
    }
}
