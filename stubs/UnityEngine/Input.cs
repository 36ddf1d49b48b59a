// Stand-in for the Unity engine: Input (touches, mouse and keys that the host injects, each visible
// for one frame), Screen, Camera (fixed orthographic mapping), Physics2D point raycasts on BoxCollider2D.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32 }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public int tapCount { get; set; }
    }

    public static class Input
    {
        static List<Touch> pendingTouches = new List<Touch>(), frameTouches = new List<Touch>();
        static List<KeyCode> pendingKeys = new List<KeyCode>(), frameKeys = new List<KeyCode>();
        static Vector2 lastTouch;

        // Host-facing: the touch (and the mouse button 0 it drives) is seen during the next frame only.
        public static void InjectTouch(Vector2 screenPosition, TouchPhase phase)
        {
            // tapCount is always 1 here, whereas Unity counts quick successive taps.
            pendingTouches.Add(new Touch { position = screenPosition, phase = phase, tapCount = 1,
                deltaPosition = phase == TouchPhase.Began ? Vector2.zero : screenPosition - lastTouch });
            lastTouch = screenPosition;
        }
        public static void InjectKey(KeyCode key) { pendingKeys.Add(key); }

        internal static void NextFrame()
        {
            frameTouches = pendingTouches;
            pendingTouches = new List<Touch>();
            frameKeys = pendingKeys;
            pendingKeys = new List<KeyCode>();
            if (frameTouches.Count > 0) mousePosition = frameTouches[frameTouches.Count - 1].position;
        }

        public static int touchCount { get { return frameTouches.Count; } }
        public static Touch[] touches { get { return frameTouches.ToArray(); } }

        public static Vector3 mousePosition { get; private set; }
        static bool Mouse(int button, TouchPhase a, TouchPhase b)
        {
            // Only button 0 ever reports, and only from injected touches; there is no real mouse
            // as there is in Unity.
            if (button == 0) foreach (Touch t in frameTouches) if (t.phase == a || t.phase == b) return true;
            return false;
        }
        public static bool GetMouseButtonDown(int button) { return Mouse(button, TouchPhase.Began, TouchPhase.Began); }

        public static bool GetKeyDown(KeyCode key) { return frameKeys.Contains(key); }
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen size is fixed at 640 by 960, whereas Unity reports the actual window or
        /// display size.
        /// </summary>
        public const int Width = 640, Height = 960;
        public static int width { get { return Width; } }
        public static int height { get { return Height; } }
        public static Resolution currentResolution { get { return new Resolution { width = Width, height = Height }; } }
    }

    public class Camera : Behaviour
    {
        static readonly List<Camera> all = new List<Camera>();
        public Camera() { all.Add(this); }

        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 8f;

        // The camera tagged MainCamera, else the first enabled camera on an active object.
        public static Camera main
        {
            get
            {
                all.RemoveAll(c => c.destroyed);
                Camera first = null;
                foreach (Camera c in all)
                {
                    if (!c.enabled || !c.gameObject.activeInHierarchy) continue;
                    if (c.CompareTag("MainCamera")) return c;
                    if (first == null) first = c;
                }
                // Unity gives null when no enabled camera is tagged MainCamera; this stub falls
                // back to the first enabled camera instead.
                return first;
            }
        }

        float UnitsPerPixel { get { return 2 * orthographicSize / Screen.height; } }
        /// <summary>
        /// The orthographic flag and the camera's rotation are never read, so this mapping stays
        /// orthographic and axis-aligned, unlike Unity's.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (position.x - Screen.width / 2f) * UnitsPerPixel,
                c.y + (position.y - Screen.height / 2f) * UnitsPerPixel, c.z + position.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3((position.x - c.x) / UnitsPerPixel + Screen.width / 2f,
                (position.y - c.y) / UnitsPerPixel + Screen.height / 2f, position.z - c.z);
        }
    }

    public struct LayerMask
    {
        public int value { get; set; }
        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int intVal) { return new LayerMask { value = intVal }; }
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }
    }

    public class BoxCollider2D : Collider2D
    {
        internal static readonly List<BoxCollider2D> all = new List<BoxCollider2D>();
        public BoxCollider2D() { all.Add(this); }
        public Vector2 size { get; set; } = Vector2.one;

        /// <summary>
        /// The box's rotation is ignored, whereas Unity's BoxCollider2D turns with its transform.
        /// </summary>
        internal bool Contains(Vector2 p)
        {
            Vector3 s = transform.lossyScale, c = transform.position;
            float cx = c.x + offset.x * s.x, cy = c.y + offset.y * s.y;
            float hx = Mathf.Abs(size.x * s.x) / 2, hy = Mathf.Abs(size.y * s.y) / 2;
            return p.x >= cx - hx && p.x <= cx + hx && p.y >= cy - hy && p.y <= cy + hy;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; set; }
        public Vector2 point { get; set; }
        public float distance { get; set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        // Point test at origin (the game casts with a zero direction): the enabled box under the point on
        // an active object in the mask; among several, the one nearest the camera (lowest z), then the newest.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            BoxCollider2D.all.RemoveAll(b => b.destroyed);
            BoxCollider2D best = null;
            for (int i = BoxCollider2D.all.Count - 1; i >= 0; i--)
            {
                BoxCollider2D b = BoxCollider2D.all[i];
                if (!b.enabled || !b.gameObject.activeInHierarchy || (layerMask & (1 << b.gameObject.layer)) == 0 || !b.Contains(origin)) continue;
                if (best == null || b.transform.position.z < best.transform.position.z) best = b;
            }
            return new RaycastHit2D { collider = best, point = origin };
        }
    }
}
