// A stand-in for the Unity engine's time, application, input, camera, audio, particles, renderer and
// gizmos. The host feeds the input devices; the speakers' stand-in prints each sound it plays.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        internal const float step = 0.02f;
        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
        public static float time { get; internal set; }
        /// <summary>
        /// Every frame here lasts 0.02 s scaled by timeScale, whereas Unity measures the real frame
        /// time.
        /// </summary>
        public static float deltaTime => step * timeScale;
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }
        public static bool isPlaying => true;
        public static void LoadLevel(int index) => Engine.LoadLevel(index);
        public static void Quit() => Engine.quit = true;
    }

    /// <summary>
    /// Only these two keys exist here, while Unity's KeyCode names every key.
    /// </summary>
    public enum KeyCode { None, Escape }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), nextKeys = new HashSet<KeyCode>();
        internal static bool button, nextButton;
        internal static float wheel, nextWheel;

        /// <summary>Pixels from the bottom left.</summary>
        public static Vector3 mousePosition { get; internal set; }
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        /// <summary>
        /// Only button 0 ever reports a press here, whereas Unity also answers for the right and
        /// middle buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int which) => which == 0 && button;
        public static float GetAxis(string axisName) => axisName == "Mouse ScrollWheel" ? wheel : 0;

        internal static void Next()
        {
            keys.Clear();
            keys.UnionWith(nextKeys);
            nextKeys.Clear();
            button = nextButton;
            nextButton = false;
            wheel = nextWheel;
            nextWheel = 0;
        }

        internal static void Reset()
        {
            Next();
            Next();
            mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen is fixed at 800 × 600 here, where Unity reports the actual window size.
        /// </summary>
        public static int width => 800;
        public static int height => 600;
    }

    public sealed class Camera : Behaviour
    {
        /// <summary>Vertical, in degrees.</summary>
        public float fieldOfView = 60;

        /// <summary>
        /// Picks the first enabled camera found, whereas Unity's Camera.main picks an enabled
        /// camera tagged MainCamera.
        /// </summary>
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled);

        public Ray ScreenPointToRay(Vector3 pixels) => ViewportPointToRay(new Vector3(pixels.x / Screen.width, pixels.y / Screen.height, 0));

        public Ray ViewportPointToRay(Vector3 viewport)
        {
            float height = MathF.Tan(fieldOfView * MathF.PI / 360), width = height * Screen.width / Screen.height;
            return new Ray(transform.position, transform.rotation * new Vector3((viewport.x * 2 - 1) * width, (viewport.y * 2 - 1) * height, 1));
        }
    }

    public sealed class AudioClip : Object { }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1, spatialBlend;
        public bool loop, playOnAwake;
        /// <summary>
        /// Stays true after a clip would have ended, until Stop. Unity clears it when a non-looping
        /// clip finishes.
        /// </summary>
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Sound(clip);
        }

        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip oneShot) => Sound(oneShot);

        void Sound(AudioClip played) =>
            Console.WriteLine(FormattableString.Invariant($"sound: {Path(transform)} plays {played?.name ?? "nothing"}, volume {volume:F2}, pitch {pitch:F2}"));

        static string Path(Transform t) => t.parent is null ? t.gameObject.name : Path(t.parent) + "/" + t.gameObject.name;
    }

    public sealed class ParticleSystem : Component
    {
        const int Burst = 10;
        /// <summary>Seconds of game time that a Play's burst stays alive.</summary>
        public float duration = 1;
        float aliveUntil;
        bool playing;

        public bool isPlaying => playing && Time.time < aliveUntil;
        public int particleCount => Time.time < aliveUntil ? Burst : 0;
        public void Play() { playing = true; aliveUntil = Time.time + duration; }
        public void Stop() => playing = false;
        public void Clear() => aliveUntil = 0;
    }

    public sealed class Renderer : Component
    {
        public Material material = new Material();
    }

    public sealed class Material : Object
    {
        readonly Dictionary<string, object> properties = new Dictionary<string, object> { ["_Color"] = Color.white };
        readonly HashSet<string> keywords = new HashSet<string>();
        public int renderQueue = 2000;

        public Color color { get => (Color)properties["_Color"]; set => properties["_Color"] = value; }
        public void SetColor(string property, Color value) => properties[property] = value;
        public void SetFloat(string property, float value) => properties[property] = value;
        public void SetInt(string property, int value) => properties[property] = value;
        public void EnableKeyword(string keyword) => keywords.Add(keyword);
        public void DisableKeyword(string keyword) => keywords.Remove(keyword);
    }

    /// <summary>Only the editor draws gizmos; the player draws none.</summary>
    public static class Gizmos
    {
        public static Color color;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawSphere(Vector3 center, float radius) { }
    }
}

namespace UnityEngine.Rendering
{
    public enum BlendMode { SrcAlpha = 5, OneMinusSrcAlpha = 10 }
}
