// Stand-in for the Unity engine's built-in components and assets that the project calls: Camera,
// AudioSource and AudioClip (a device stand-in that prints what it plays), Collider2D, renderers,
// ParticleSystem, Material, Shader, Texture, CanvasGroup, Application and the attributes. Nothing
// is drawn or heard: a shader stands in by its name.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public Color backgroundColor;
        public float orthographicSize = 5f;
        public float aspect = 16f / 9f;

        /// <summary>
        /// Returns any Camera found and ignores tags, unlike Unity, which returns only an enabled
        /// camera tagged MainCamera.
        /// </summary>
        public static Camera main => FindObjectOfType<Camera>();
    }

    public class AudioClip : Object { }

    /// <summary>
    /// Prints a line for each clip it starts and keeps the lines, so a test can read what was heard.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public static readonly List<string> lines = new List<string>();

        public AudioClip clip;
        public bool loop;
        public float pitch = 1f;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Print("music " + clip.name);
        }

        public void Stop() => isPlaying = false;

        public void PlayOneShot(AudioClip oneShot, float volumeScale)
        {
            Print(string.Format(CultureInfo.InvariantCulture, "sound {0} volume {1}", oneShot.name, volumeScale));
        }

        private static void Print(string line)
        {
            lines.Add(line);
            Console.WriteLine("  \u266a " + line);
        }
    }

    public struct ContactFilter2D { }

    public class Collider2D : Behaviour
    {
        /// <summary>
        /// Fills results with the enabled colliders on active objects that overlap this one.
        /// </summary>
        public int OverlapCollider(ContactFilter2D contactFilter, Collider2D[] results)
        {
            var hits = GameObject.s_all.Where(go => go != gameObject && go.activeInHierarchy)
                .SelectMany(go => go.m_Components).OfType<CircleCollider2D>()
                .Where(other => other.enabled && Overlaps(other)).Take(results.Length).ToList<Collider2D>();
            hits.CopyTo(results);
            return hits.Count;
        }

        protected virtual bool Overlaps(CircleCollider2D other) => false;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        protected override bool Overlaps(CircleCollider2D other)
        {
            return ((Vector2)transform.position - (Vector2)other.transform.position).magnitude <= radius + other.radius;
        }
    }

    public class Sprite : Object { }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { }
    }

    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();

        public static Shader Find(string name)
        {
            if (!s_shaders.TryGetValue(name, out Shader shader))
            {
                s_shaders[name] = shader = new Shader { name = name };
            }
            return shader;
        }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object => typeof(T) == typeof(Shader) ? (T)(Object)Shader.Find(path) : null;
    }

    public enum HideFlags { None, HideAndDontSave }

    public class Material : Object
    {
        private readonly HashSet<string> m_keywords = new HashSet<string>();

        public Material(Shader shader) { this.shader = shader; }

        public Shader shader;
        public Texture mainTexture;
        public Color color = Color.white;
        public HideFlags hideFlags;

        public void EnableKeyword(string keyword) => m_keywords.Add(keyword);
        public bool IsKeywordEnabled(string keyword) => m_keywords.Contains(keyword);
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class MeshRenderer : Renderer { }

    public class ParticleSystemRenderer : Renderer { }

    public class ParticleSystem : Component
    {
        private float m_duration = 1f;

        public MainModule main => new MainModule { m_system = this };

        public struct MainModule
        {
            internal ParticleSystem m_system;

            public float duration
            {
                get { return m_system.m_duration; }
                set { m_system.m_duration = value; }
            }
        }
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
    }

    public static class Application
    {
        /// <summary>
        /// Always false here. Unity gives true when running in the Editor.
        /// </summary>
        public static bool isEditor => false;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public sealed class SpaceAttribute : Attribute { }

    public sealed class TextAreaAttribute : Attribute
    {
        public TextAreaAttribute(int minLines, int maxLines) { }
    }

    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    public sealed class ExecuteInEditMode : Attribute { }
}
