// Stand-in for the Unity engine (UnityEngine.dll), which can't be had here: the application,
// clock, saved preferences, sound, rendering and camera as far as the scripts use them. The phone's
// camera, the browser and the permission prompt are the host's (example/): see README.md.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public struct Quaternion
    {
        /// <summary>
        /// Here identity is the all-zero default value, unlike Unity, where it is (0, 0, 0, 1).
        /// </summary>
        public static Quaternion identity => default;
    }

    public struct Color32
    {
        public byte r, g, b, a;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeFieldAttribute : Attribute { }

    public enum UserAuthorization { WebCam }

    public sealed class AsyncOperation { }

    public sealed class WaitForEndOfFrame { }

    public sealed class WaitForSeconds
    {
        internal readonly float until;

        public WaitForSeconds(float seconds) => until = Time.time + seconds;
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; } = "";

        public static void LoadLevel(string name) => Engine.levelToLoad = name;

        public static void OpenURL(string url)
        {
            openedURLs.Add(url);
            Console.WriteLine("browser opens " + url);
        }

        /// <summary>
        /// No prompt is ever shown. HasUserAuthorization answers only from the granted set that the
        /// host fills, whereas Unity asks the player.
        /// </summary>
        public static AsyncOperation RequestUserAuthorization(UserAuthorization mode) => new AsyncOperation();

        public static bool HasUserAuthorization(UserAuthorization mode) => granted.Contains(mode);

        // Stand-in only, for the host: what the player grants, what the browser was asked to open,
        // who builds a scene's objects, and one frame of the player loop.
        public static readonly HashSet<UserAuthorization> granted = new HashSet<UserAuthorization>();
        public static readonly List<string> openedURLs = new List<string>();
        public static Action<string> sceneBuilder;

        public static void RunFrame(float seconds) => Engine.Frame(seconds);
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float timeSinceLevelLoad { get; internal set; }
        public static int frameCount => Engine.frame;
        internal static float time;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Preferences are kept only in memory for the life of the process; Unity stores them on
        /// the device.
        /// </summary>
        static readonly Dictionary<string, object> saved = new Dictionary<string, object>();

        static T Get<T>(string key, T defaultValue) => saved.TryGetValue(key, out var value) && value is T found ? found : defaultValue;

        public static bool HasKey(string key) => saved.ContainsKey(key);
        public static int GetInt(string key) => Get(key, 0);
        public static int GetInt(string key, int defaultValue) => Get(key, defaultValue);
        public static void SetInt(string key, int value) => saved[key] = value;
        public static float GetFloat(string key) => Get(key, 0f);
        public static void SetFloat(string key, float value) => saved[key] = value;
        public static string GetString(string key) => Get(key, "");
        public static void SetString(string key, string value) => saved[key] = value;
        public static void DeleteAll() => saved.Clear();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Random
    {
        static readonly System.Random source = new System.Random();

        public static float value => (float)source.NextDouble();
    }

    public sealed class AudioSource : Behaviour
    {
        // With no clips here, a sound that doesn't loop lasts the frame after it started.
        public bool loop;
        bool playing;
        int startFrame;

        public bool isPlaying => playing && (loop || Engine.frame <= startFrame + 1);

        public void Play()
        {
            playing = true;
            startFrame = Engine.frame;
        }

        public void Stop() => playing = false;
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public sealed class Animator : Behaviour
    {
        public readonly List<string> triggers = new List<string>();

        /// <summary>
        /// A trigger here only records its name, and Game.Show prints and clears the list; nothing
        /// is animated.
        /// </summary>
        public void SetTrigger(string name) => triggers.Add(name);
    }

    public class Texture : Object { }

    public sealed class Material
    {
        public Texture mainTexture;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
    }

    public sealed class SpriteRenderer : Renderer { }

    public sealed class Sprite : Object { }

    public sealed class BoxCollider2D : Behaviour { }

    public struct WebCamDevice
    {
        public string name;
    }

    public sealed class WebCamTexture : Texture
    {
        // Stand-in only: the cameras the host attaches, and the latest picture it gave.
        public static WebCamDevice[] devices = new WebCamDevice[0];
        static Color32[] picture;
        static int pictureFrame = -1;
        readonly int requestedWidth, requestedHeight;
        int playFrame = int.MaxValue;

        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight, int requestedFPS)
        {
            this.requestedWidth = requestedWidth;
            this.requestedHeight = requestedHeight;
        }

        // As in Unity, the texture is 16 by 16 until the camera's first picture after Play comes.
        bool started => playFrame <= pictureFrame && pictureFrame < Engine.frame;
        public int width => started ? requestedWidth : 16;
        public int height => started ? requestedHeight : 16;
        public bool didUpdateThisFrame => started && pictureFrame == Engine.frame - 1;

        public void Play() => playFrame = Engine.frame;

        /// <summary>
        /// Copies the host's latest picture, not a frame of this texture, whatever size was
        /// requested.
        /// </summary>
        public void GetPixels32(Color32[] colors)
        {
            if (colors.Length < width * height)
                throw new ArgumentException("The array is smaller than the texture.");
            Array.Copy(picture, colors, Math.Min(picture.Length, colors.Length));
        }

        public static void TakePicture(Color32[] pixels)
        {
            picture = pixels;
            pictureFrame = Engine.frame;
        }
    }

    public sealed class WWW
    {
        readonly Task download;

        public WWW(string url) => download = Get(url);

        static async Task Get(string url)
        {
            using var client = new HttpClient();
            (await client.GetAsync(url)).EnsureSuccessStatusCode();
        }

        public bool isDone => download.IsCompleted;
        /// <summary>
        /// The response body is thrown away; only the HTTP status decides whether there is an
        /// error.
        /// </summary>
        public string error => download.IsFaulted ? download.Exception.InnerException.Message : null;
    }
}

namespace UnityEngine.SocialPlatforms
{
    // The namespace a script names; nothing of it is used.
    static class Unused { }
}

namespace UnityEngine.UI
{
    public sealed class Text : Behaviour
    {
        public string text = "";
    }

    public sealed class Image : Behaviour
    {
        public Sprite sprite;
    }

    public sealed class Button : Behaviour
    {
        public bool interactable = true;
    }

    public sealed class Slider : Behaviour
    {
        public float value;
    }

    public sealed class InputField : Behaviour
    {
        static InputField focused;
        public string text = "";
        public Image image;

        // One field at a time has the focus, as the event system gives it.
        public bool isFocused
        {
            get => focused == this;
            // This stub gives isFocused a setter so the host can move focus; in UnityEngine.UI the
            // property is read-only.
            set => focused = value ? this : focused == this ? null : focused;
        }
    }
}
