// The engine's part of the game, done here instead of by Unity: starts it at home and plays it from
// standard input, a line a move (see README.md), printing what the player would see after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Game
{
    public const float FrameLength = 0.1f;
    static readonly Color32[] picture = new Color32[640 * 360];

    /// <summary>
    /// Attaches a camera, grants the webcam and loads home, as the phone and the engine would.
    /// </summary>
    public static void Start()
    {
        Application.sceneBuilder = Scenes.Build;
        WebCamTexture.devices = new[] { new WebCamDevice { name = "Back camera" } };
        Application.granted.Add(UserAuthorization.WebCam);
        Application.LoadLevel("home");
        Application.RunFrame(FrameLength);
    }

    static void Main()
    {
        Start();
        Frame();
        for (string line; (line = Console.ReadLine()) != null;)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            Console.WriteLine("> " + line);
            if (words[0] == "wait")
                for (float waited = FrameLength; waited < float.Parse(words[1], CultureInfo.InvariantCulture); waited += FrameLength)
                    Frame();
            else
                try
                {
                    Move(words[0], words[1], words.Skip(2).ToArray());
                }
                catch (Exception e)
                {
                    Console.WriteLine("  can't: " + (e.InnerException ?? e).Message);
                }
            // A scene loads at the end of a frame; the player sees it from the frame after.
            var level = Application.loadedLevelName;
            Frame();
            if (level != Application.loadedLevelName)
                Frame();
            Show();
        }
    }

    /// <summary>
    /// One frame; the camera gives a new picture every second one.
    /// </summary>
    static void Frame()
    {
        if (Time.frameCount % 2 == 0)
            WebCamTexture.TakePicture(picture);
        Application.RunFrame(FrameLength);
        Thread.Sleep(5);
    }

    static void Move(string objectName, string member, string[] values)
    {
        var obj = GameObject.Find(objectName);
        var flags = BindingFlags.Public | (obj == null ? BindingFlags.Static : BindingFlags.Instance);
        object target = obj == null ? null
            : Object.FindObjectsOfType(typeof(Component)).Cast<Component>()
                .First(c => c.gameObject == obj && c.GetType().GetMember(member, flags).Length > 0);
        var type = target?.GetType() ?? typeof(PlayerPrefs).Assembly.GetTypes().Concat(typeof(Points).Assembly.GetTypes())
            .First(t => t.Name == objectName);

        if (type.GetField(member, flags) is FieldInfo field)
            Access(field.FieldType, values, value => field.SetValue(target, value), () => field.GetValue(target), member);
        else if (type.GetProperty(member, flags) is PropertyInfo property)
            Access(property.PropertyType, values, value => property.SetValue(target, value), () => property.GetValue(target), member);
        else
        {
            var method = type.GetMethods(flags).First(m => m.Name == member && m.GetParameters().Sum(p => Width(p.ParameterType)) == values.Length);
            int next = 0;
            var result = method.Invoke(target, method.GetParameters().Select(p => Parse(p.ParameterType, values, ref next)).ToArray());
            if (method.ReturnType != typeof(void))
                Console.WriteLine($"  {member} = {Describe(result)}");
        }
    }

    static void Access(Type type, string[] values, Action<object> set, Func<object> get, string member)
    {
        int next = 0;
        if (values.Length == 0)
            Console.WriteLine($"  {member} = {Describe(get())}");
        else
            set(type == typeof(string) ? string.Join(" ", values) : Parse(type, values, ref next));
    }

    static int Width(Type type) => type == typeof(Vector3) ? 3 : 1;

    static object Parse(Type type, string[] values, ref int next)
    {
        if (type == typeof(Vector3))
            return new Vector3((float)Parse(typeof(float), values, ref next), (float)Parse(typeof(float), values, ref next), (float)Parse(typeof(float), values, ref next));
        var value = values[next++];
        return type.IsEnum ? Enum.Parse(type, value) : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
    }

    static string Describe(object value) => value is Array array ? array.Length + " values" : value is Object obj ? obj.name : value?.ToString() ?? "null";

    /// <summary>
    /// What the player sees: the level, the time scale, and each active object's text, a button
    /// that can't be pressed, a hidden image, a sound playing and an animation triggered.
    /// </summary>
    static void Show()
    {
        Console.WriteLine($"  [{Application.loadedLevelName}] time scale {Time.timeScale}");
        foreach (GameObject obj in Object.FindObjectsOfType(typeof(GameObject)))
        {
            var seen = new List<string>();
            if ((obj.GetComponent<Text>()?.text ?? obj.GetComponent<InputField>()?.text) is string text && text != "")
                seen.Add('"' + text + '"');
            if (obj.GetComponent<Button>() is { interactable: false })
                seen.Add("can't be pressed");
            if (obj.GetComponent<Image>() is { enabled: false })
                seen.Add("image hidden");
            if (obj.GetComponent<AudioSource>() is { isPlaying: true })
                seen.Add("playing");
            if (obj.GetComponent<Animator>() is Animator animator)
            {
                seen.AddRange(animator.triggers.Select(trigger => "animation " + trigger));
                animator.triggers.Clear();
            }
            if (seen.Count > 0)
                Console.WriteLine($"  {obj.name}: {string.Join(", ", seen)}");
        }
    }
}
