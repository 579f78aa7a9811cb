// Stand-in for Unity's UnityEngine.Camera: an orthographic camera at its transform, with world/viewport/screen conversions over the whole screen.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f, nearClipPlane = 0.3f;

        // the first enabled camera on an active object tagged MainCamera
        public static Camera main => Array.Find(FindObjectsOfType<Camera>(), c => c.isActiveAndEnabled && c.CompareTag("MainCamera"));

        public Rect pixelRect => new Rect(0, 0, Screen.width, Screen.height);
        public float aspect => pixelRect.width / pixelRect.height;

        // viewport (0..1, z = distance in front of the camera) <-> world, through the camera's rotation
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            float h = orthographicSize, w = h * aspect;
            return transform.position + transform.TransformDirection(new Vector3((v.x * 2f - 1f) * w, (v.y * 2f - 1f) * h, v.z));
        }
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 d = transform.InverseTransformDirection(p - transform.position);
            float h = orthographicSize, w = h * aspect;
            return new Vector3(d.x / (2f * w) + 0.5f, d.y / (2f * h) + 0.5f, d.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            Rect r = pixelRect;
            return ViewportToWorldPoint(new Vector3((s.x - r.x) / r.width, (s.y - r.y) / r.height, s.z));
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = WorldToViewportPoint(p);
            Rect r = pixelRect;
            return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z);
        }
    }
}
