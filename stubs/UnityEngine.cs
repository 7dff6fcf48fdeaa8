// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.Audio,
// UnityEngine.EventSystems): only the members that the scripts call, plus Engine, the host's side
// (scenes and frames). It prints what a user would see or hear as it changes, one line each.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The host's side: a new scene and the frames that run it.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> live = new List<GameObject>();
        internal static readonly HashSet<string> keys = new HashSet<string>();
        internal static double now;
        private static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();

        public static void NewScene() => live.Clear();

        /// <summary>Advances Time.time, then calls Start on new behaviours and Update on all,
        /// with the given keys held.</summary>
        public static void Frame(float seconds, params string[] held)
        {
            now += seconds;
            keys.UnionWith(held);
            var all = live.SelectMany(o => o.components).ToList();
            // Start runs here on every new MonoBehaviour, including disabled ones, unlike Unity,
            // which starts only enabled scripts.
            foreach (var b in all.OfType<MonoBehaviour>().Where(started.Add).ToList()) Call(b, "Start");
            foreach (var b in all.OfType<MonoBehaviour>()) Call(b, "Update");
            // In this stub a clip that does not loop ends only when isPlaying is read, so this
            // read ends clips on time.
            foreach (var a in all.OfType<AudioSource>()) _ = a.isPlaying;
            keys.Clear();
        }

        private static void Call(MonoBehaviour b, string method) =>
            b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(b, null);

        public static void Say(string who, string what) => Console.WriteLine(FormattableString.Invariant($"{now:0.00} {who}: {what}"));
    }

    public static class Time
    {
        public static float time => (float)Engine.now;
    }

    public static class Input
    {
        /// <summary>
        /// A key counts as held only during the one frame it was passed to Frame; an unknown name
        /// gives false, unlike Unity, which throws.
        /// </summary>
        public static bool GetKey(string name) => Engine.keys.Contains(name);
    }

    public static class Application
    {
        public static bool HasQuit { get; private set; }

        public static void Quit()
        {
            if (!HasQuit) Engine.Say("Application", "quits");
            HasQuit = true;
        }
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        public static int Range(int min, int max) => random.Next(min, max);
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r; this.g = g; this.b = b; this.a = a;
        }

        public override string ToString() => FormattableString.Invariant($"RGBA({r:0.000}, {g:0.000}, {b:0.000}, {a:0.000})");
    }

    public class Sprite
    {
        public string name;
    }

    public class AudioClip
    {
        public float length;
    }

    public class GameObject
    {
        public string name;
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.live.Add(this);
        }

        /// <summary>
        /// This finds inactive objects too and compares whole names only, unlike Unity, which skips
        /// inactive objects and also accepts paths.
        /// </summary>
        public static GameObject Find(string name) => Engine.live.FirstOrDefault(o => o.name == name);

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string name => gameObject.name;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        protected void Say(string what) => Engine.Say(name, what);
    }

    public class Transform : Component, IEnumerable
    {
        private Transform parentTransform;
        private readonly List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform = value;
                // The old parent keeps this transform in its children, unlike Unity, which moves
                // it to the new parent.
                value?.children.Add(this);
            }
        }

        public IEnumerator GetEnumerator() => children.GetEnumerator();
    }

    public class Behaviour : Component
    {
        private bool on = true;

        public bool enabled
        {
            get => on;
            set
            {
                if (on != value) Say(value ? "shown" : "hidden");
                on = value;
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
            Say($"{name} = {value}");
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        private float vol = 1f;
        private float given, from, since;
        private bool playing;

        public float volume
        {
            get => vol;
            set
            {
                if (vol != value) Say(FormattableString.Invariant($"volume {value}"));
                vol = value;
            }
        }

        private float Elapsed => from + Time.time - since;

        /// <summary>The position last given, or while it plays that position plus the time
        /// since, wrapped at the clip's length when it loops.</summary>
        public float time
        {
            get => !isPlaying ? given : loop ? Elapsed % clip.length : Elapsed;
            set
            {
                given = from = value;
                since = Time.time;
            }
        }

        /// <summary>False once stopped, or once a clip without loop has reached its end.</summary>
        public bool isPlaying
        {
            get
            {
                if (playing && !loop && Elapsed >= clip.length)
                {
                    playing = false;
                    given = 0;
                    Say("ends");
                }
                return playing;
            }
        }

        public void Play()
        {
            from = given;
            since = Time.time;
            playing = true;
            Say(FormattableString.Invariant($"plays from {given:0.00}"));
        }

        public void Stop()
        {
            if (playing) Say("stops");
            playing = false;
            given = 0;
        }
    }

    namespace Audio
    {
        public class AudioMixer
        {
            public string name;
            private readonly Dictionary<string, float> values = new Dictionary<string, float>();

            /// <summary>
            /// This always returns true for any name, unlike Unity, which returns false for a name
            /// that is not an exposed parameter.
            /// </summary>
            public bool SetFloat(string name, float value)
            {
                values[name] = value;
                Engine.Say(this.name, FormattableString.Invariant($"{name} = {value}"));
                return true;
            }

            /// <summary>
            /// This gives false until SetFloat has set the name, whereas Unity returns an exposed
            /// parameter's current value.
            /// </summary>
            public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
        }
    }

    namespace UI
    {
        public class Graphic : MonoBehaviour
        {
            private Color shade;

            public Color color
            {
                get => shade;
                set
                {
                    if (!shade.Equals(value)) Say("colour " + value);
                    shade = value;
                }
            }
        }

        public class Image : Graphic
        {
            private Sprite shown;

            public Sprite sprite
            {
                get => shown;
                set
                {
                    if (shown != value) Say("sprite " + value?.name);
                    shown = value;
                }
            }
        }

        public class Text : Graphic
        {
            private string shown = "";

            public string text
            {
                get => shown;
                set
                {
                    if (shown != value) Say($"text \"{value}\"");
                    shown = value;
                }
            }
        }
    }

    namespace EventSystems
    {
        public class PointerEventData
        {
        }

        public interface IPointerClickHandler
        {
            void OnPointerClick(PointerEventData eventData);
        }

        public interface IPointerDownHandler
        {
            void OnPointerDown(PointerEventData eventData);
        }

        public interface IPointerUpHandler
        {
            void OnPointerUp(PointerEventData eventData);
        }
    }
}
