// Stand-in for the Unity engine, not Unity itself: attributes, time, physics queries, renderers and
// audio. Nothing is drawn; renderers, the animator and the canvas group keep the values set on them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public sealed class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }

    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type type)
        {
        }
    }

    public static class Time
    {
        public static float timeScale = 1f;

        // The frame's fixed step times timeScale, set by Host.Frame.
        public static float deltaTime { get; internal set; }

        // Scaled time since the start: WaitForSeconds counts in it.
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        // Ends the player loop: Host.Run stops and the example exits.
        public static void Quit() => Host.HasQuit = true;
    }

    // A point collider: it counts as inside a circle when its position is.
    public class Collider2D : Behaviour
    {
    }

    public static class Physics2D
    {
        public static int OverlapCircleNonAlloc(Vector2 point, float radius, Collider2D[] results, int layerMask)
        {
            int count = 0;
            foreach (Collider2D c in Object.FindObjectsByType<Collider2D>(FindObjectsInactive.Exclude, FindObjectsSortMode.None))
            {
                if (count < results.Length && c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0
                    && Vector2.Distance(point, c.transform.position) <= radius)
                    results[count++] = c;
            }
            return count;
        }
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        public int positionCount;
        public bool useWorldSpace = true;
        public bool loop;
        public Color startColor = Color.white;
        public Color endColor = Color.white;
        private Vector3[] _positions = new Vector3[0];

        public void SetPosition(int index, Vector3 position)
        {
            Array.Resize(ref _positions, positionCount);
            _positions[index] = position;
        }
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> _parameters = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => _parameters[name] = value;

        public void SetTrigger(string name) => _parameters[name] = true;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
    }

    public class Camera : Behaviour
    {
        // Plain orthographic mapping: a 1920x1080 screen shows 10 world units of height (108 pixels a
        // unit), its centre on the camera; z is the distance in front of it.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (position.x - 960f) / 108f, c.y + (position.y - 540f) / 108f, c.z + position.z);
        }
    }

    // No editor, so gizmos draw nothing.
    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }

        public static void DrawSphere(Vector3 center, float radius)
        {
        }
    }

    // The plain stand-in for a speaker: each clip it starts is written as a line.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine($"[music] {clip.name}");
        }

        public void Stop() => isPlaying = false;

        public void PlayOneShot(AudioClip oneShot) => Console.WriteLine($"[sfx] {oneShot.name}");
    }
}
