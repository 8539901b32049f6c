// Stand-in for the Unity engine (UnityEngine.dll), which can't be had here: the world of
// GameObjects and components, and the MonoBehaviour messages and coroutines the scripts rely on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object obj) => obj is not null && !obj.destroyed;

        /// <summary>
        /// The cast means only a GameObject can be destroyed here; passing a component throws,
        /// whereas Unity removes that component. DontDestroyOnLoad likewise accepts only a
        /// GameObject.
        /// </summary>
        public static void Destroy(Object obj) => Engine.toDestroy.Add((GameObject)obj);

        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;

        /// <summary>
        /// The rotation argument is ignored, and only the position is applied to the copy.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var copy = ((GameObject)original).Copy(original.name + "(Clone)");
            copy.transform.position = position;
            return copy;
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            var found = Engine.Active().SelectMany(obj => obj.components.Prepend<Object>(obj)).Where(type.IsInstanceOfType).ToArray();
            var typed = Array.CreateInstance(type, found.Length);
            Array.Copy(found, typed, found.Length);
            return (Object[])typed;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.world.Add(this);
        }

        public Transform transform { get; }
        internal bool activeSelf = true;
        internal bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type);

        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy)
                return default;
            return GetComponent<T>() ?? transform.children.Select(child => child.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
        }

        public static GameObject Find(string name) => Engine.Active().FirstOrDefault(obj => obj.name == name);

        internal GameObject Copy(string copyName)
        {
            var copy = new GameObject(copyName) { activeSelf = activeSelf };
            foreach (var component in components.Skip(1))
            {
                var clone = component.Clone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            copy.transform.position = transform.position;
            foreach (var child in transform.children.ToList())
                child.gameObject.Copy(child.gameObject.name).transform.parent = copy.transform;
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component Clone()
        {
            var clone = (Component)MemberwiseClone();
            if (clone is MonoBehaviour behaviour)
                behaviour.awoken = behaviour.started = false;
            return clone;
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform _parent;
        public Vector3 position;

        public Transform parent
        {
            get => _parent;
            set
            {
                _parent?.children.Remove(this);
                _parent = value;
                value?.children.Add(this);
            }
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public sealed class Coroutine { }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            var method = GetType().GetMethod(methodName, Engine.AnyInstance);
            var routine = (IEnumerator)method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
            Engine.Run(this, routine);
            return new Coroutine();
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.Run(this, Repeat(methodName, time, repeatRate));

        IEnumerator Repeat(string methodName, float time, float repeatRate)
        {
            yield return new WaitForSeconds(time);
            while (true)
            {
                Engine.Send(this, methodName);
                yield return new WaitForSeconds(repeatRate);
            }
        }
    }

    /// <summary>
    /// The engine's player loop: messages by name, coroutines, destruction and scene loading.
    /// </summary>
    static class Engine
    {
        internal const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        internal static readonly List<GameObject> world = new List<GameObject>();
        internal static readonly List<GameObject> toDestroy = new List<GameObject>();
        internal static int frame;
        internal static string levelToLoad;
        static readonly List<(MonoBehaviour owner, IEnumerator body, int since)> routines = new List<(MonoBehaviour, IEnumerator, int)>();

        internal static List<GameObject> Active() => world.Where(obj => obj.activeInHierarchy).ToList();

        static List<MonoBehaviour> Behaviours() => Active().SelectMany(obj => obj.components.OfType<MonoBehaviour>()).ToList();

        internal static object Send(MonoBehaviour target, string message)
        {
            try
            {
                // Only methods with no parameters are found. A handler written as Unity's
                // OnLevelWasLoaded(int level) is never called here.
                return target.GetType().GetMethod(message, AnyInstance, Type.EmptyTypes)?.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
                return null;
            }
        }

        internal static void Run(MonoBehaviour owner, IEnumerator body)
        {
            if (Step(body))
                routines.Add((owner, body, frame));
        }

        static bool Step(IEnumerator body)
        {
            try
            {
                return body.MoveNext();
            }
            catch (Exception e)
            {
                Debug.Log(e);
                return false;
            }
        }

        static void Resume(bool endOfFrame)
        {
            foreach (var routine in routines.ToList())
            {
                // A routine keeps running while its owner is disabled or inactive, and is dropped
                // only once the owner is destroyed. Unity stops coroutines when the owner's
                // GameObject is deactivated.
                bool ready = routine.body.Current switch
                {
                    WaitForEndOfFrame => endOfFrame,
                    _ when endOfFrame || routine.since == frame => false,
                    WaitForSeconds wait => Time.time >= wait.until,
                    WWW www => www.isDone,
                    _ => true,
                };
                if (routine.owner && !ready)
                    continue;
                routines.Remove(routine);
                if (routine.owner && Step(routine.body))
                    routines.Add((routine.owner, routine.body, frame));
            }
        }

        static void Remove(GameObject obj)
        {
            obj.destroyed = true;
            obj.components.ForEach(c => c.destroyed = true);
            world.Remove(obj);
            obj.transform.children.ForEach(child => Remove(child.gameObject));
        }

        static void AwakeAll()
        {
            foreach (var behaviour in Behaviours().Where(b => !b.awoken))
            {
                behaviour.awoken = true;
                Send(behaviour, "Awake");
            }
        }

        internal static void Frame(float seconds)
        {
            frame++;
            Time.time += seconds * Time.timeScale;
            Time.timeSinceLevelLoad += seconds * Time.timeScale;
            AwakeAll();
            foreach (var behaviour in Behaviours().Where(b => !b.started))
            {
                behaviour.started = true;
                if (Send(behaviour, "Start") is IEnumerator routine)
                    Run(behaviour, routine);
            }
            // The check tests only whether the behaviour has been destroyed, so disabled
            // behaviours still receive Start and Update, unlike in Unity.
            foreach (var behaviour in Behaviours().Where(b => b))
                Send(behaviour, "Update");
            Resume(false);
            Resume(true);
            toDestroy.ForEach(Remove);
            toDestroy.Clear();
            if (levelToLoad != null)
                Load();
        }

        static void Load()
        {
            world.Where(obj => obj.transform.parent == null && !obj.kept).ToList().ForEach(Remove);
            Application.loadedLevelName = levelToLoad;
            levelToLoad = null;
            Time.timeSinceLevelLoad = 0;
            Application.sceneBuilder(Application.loadedLevelName);
            AwakeAll();
            // OnLevelWasLoaded reaches every active behaviour, including the ones the scene
            // builder has just made, and is sent with no level index.
            foreach (var behaviour in Behaviours())
                Send(behaviour, "OnLevelWasLoaded");
        }
    }
}
