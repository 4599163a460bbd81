// Stand-in for Unity's Bounds and Rect (UnityEngine): an axis-aligned box and a screen rectangle.
namespace UnityEngine
{
    public struct Bounds
    {
        Vector3 mCenter, mExtents;

        public Bounds(Vector3 center, Vector3 size) { mCenter = center; mExtents = size * 0.5f; }

        public Vector3 center { get => mCenter; set => mCenter = value; }
        public Vector3 size { get => mExtents * 2f; set => mExtents = value * 0.5f; }
        public Vector3 extents => mExtents;
        public Vector3 min => mCenter - mExtents;
        public Vector3 max => mCenter + mExtents;

        public bool Intersects(Bounds o)
        {
            Vector3 a = min, b = max, c = o.min, d = o.max;
            return a.x <= d.x && b.x >= c.x && a.y <= d.y && b.y >= c.y && a.z <= d.z && b.z >= c.z;
        }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

        /// <summary>Includes the min edges, excludes the max edges (as Unity does); z is ignored.</summary>
        public bool Contains(Vector3 p) => p.x >= x && p.x < x + width && p.y >= y && p.y < y + height;
    }
}
