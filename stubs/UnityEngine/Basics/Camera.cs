// Stand-in for Unity's Camera (UnityEngine): holds what the code sets and projects points to the screen.
// Nothing is drawn. An orthographic camera maps orthographicSize world units to half the pixel height
// (a UI camera with orthographicSize = pixelRect.height / 2 maps one unit to one pixel).
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float orthographicSize = 5f;
        public bool orthographic;
        public Rect pixelRect = new Rect(0, 0, 1280, 720);

        float aspect => pixelRect.height > 0 ? pixelRect.width / pixelRect.height : 1f;

        /// <summary>The first enabled camera tagged MainCamera, if the engine can list objects.</summary>
        public static Camera main
        {
            get
            {
                foreach (var c in FindObjectsOfType<Camera>())
                    if (c.enabled && c.gameObject.activeInHierarchy && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        /// <summary>Screen pixels (x, y from the rect's bottom left) and z = distance in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (world - transform.position);
            float halfH = pixelRect.height * 0.5f, halfW = pixelRect.width * 0.5f;
            float sx, sy;
            if (orthographic)
            {
                float ppu = orthographicSize > 0 ? halfH / orthographicSize : 1f;
                sx = local.x * ppu;
                sy = local.y * ppu;
            }
            else
            {
                float t = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
                float z = Math.Abs(local.z) < 1e-6f ? 1e-6f : local.z;
                sx = local.x / (z * t * aspect) * halfW;
                sy = local.y / (z * t) * halfH;
            }
            return new Vector3(pixelRect.x + halfW + sx, pixelRect.y + halfH + sy, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 screen)
        {
            float halfH = pixelRect.height * 0.5f, halfW = pixelRect.width * 0.5f;
            float dx = screen.x - pixelRect.x - halfW, dy = screen.y - pixelRect.y - halfH;
            Vector3 local;
            if (orthographic)
            {
                float ppu = orthographicSize > 0 ? halfH / orthographicSize : 1f;
                local = new Vector3(dx / ppu, dy / ppu, screen.z);
            }
            else
            {
                float t = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
                local = new Vector3(dx / halfW * screen.z * t * aspect, dy / halfH * screen.z * t, screen.z);
            }
            return transform.position + transform.rotation * local;
        }
    }
}
