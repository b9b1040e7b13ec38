// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement). It is not the
// engine: it holds only the members that the game's scripts call, and Engine, which plays the engine's part
// for the start and the tests (the objects of the loaded scenes, the frame loop, a new play session).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Stand-in only, no Unity API: what the engine keeps and runs between the scripts' calls.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<IEnumerator> coroutines = new List<IEnumerator>();

        /// <summary>
        /// Runs one frame: every coroutine that waits goes on to its next yield.
        /// </summary>
        public static void NextFrame()
        {
            IEnumerator[] waiting = coroutines.ToArray();
            coroutines.Clear();
            foreach (IEnumerator routine in waiting)
            {
                if (routine.MoveNext())
                {
                    coroutines.Add(routine);
                }
            }
        }

        /// <summary>
        /// Starts a new play session: no objects, scenes or coroutines, and the static fields of the game and
        /// of these stand-ins back at their defaults, as the engine's domain reload leaves them.
        /// </summary>
        public static void Reset()
        {
            objects.Clear();
            coroutines.Clear();
            SceneManagement.SceneManager.loadedScenes.Clear();
            Assembly stubs = typeof(Engine).Assembly;
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (assembly != stubs && !assembly.GetReferencedAssemblies().Any(a => a.Name == stubs.GetName().Name))
                {
                    continue;
                }
                foreach (Type type in assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    {
                        if (!field.IsInitOnly && !field.IsLiteral)
                        {
                            field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
                        }
                    }
                }
            }
        }

        internal static void Call(Component component, string methodName)
        {
            MethodInfo method = component.GetType().GetMethod(methodName,
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            method?.Invoke(component, null);
        }
    }

    public class Object
    {
        public string name;

        public static implicit operator bool(Object o) => o != null;

        /// <summary>
        /// The first component of type T on an active GameObject.
        /// </summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            return Engine.objects.Where(o => o.activeSelf).SelectMany(o => o.components).OfType<T>().FirstOrDefault();
        }

        public override string ToString() => name + " (" + GetType().FullName + ")";
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public readonly Transform transform;
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public void SetActive(bool value) => activeSelf = value;

        /// <summary>
        /// Adds the component with its public strings empty, as the engine's serializer gives them, then calls
        /// its Awake.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            foreach (FieldInfo field in typeof(T).GetFields().Where(f => f.FieldType == typeof(string) && !f.IsStatic))
            {
                field.SetValue(component, field.GetValue(component) ?? "");
            }
            components.Add(component);
            Engine.Call(component, "Awake");
            return component;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Calls the method of that name, public or not, on every component of this object.
        /// </summary>
        public void SendMessage(string methodName)
        {
            foreach (Component component in components.ToArray())
            {
                Engine.Call(component, methodName);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) => Debug.Log(message);

        /// <summary>
        /// Runs the routine to its first yield now; Engine.NextFrame resumes it.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                Engine.coroutines.Add(routine);
            }
        }
    }

    public class Transform : Component, IEnumerable
    {
        readonly List<Transform> children = new List<Transform>();
        public Vector3 localEulerAngles;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public void SetParent(Transform parent) => parent.children.Add(this);

        public IEnumerator GetEnumerator() => children.GetEnumerator();
    }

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

    public class Animator : Behaviour { }

    public class Sprite : Object { }

    public struct JointAngleLimits2D
    {
        public float min, max;
    }

    public class HingeJoint2D : Behaviour
    {
        public JointAngleLimits2D limits;
    }

    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
    }

    public class HeaderAttribute : Attribute
    {
        public readonly string header;

        public HeaderAttribute(string header)
        {
            this.header = header;
        }
    }

    public class AndroidJavaProxy
    {
        public readonly string javaInterfaceName;

        public AndroidJavaProxy(string javaInterfaceName)
        {
            this.javaInterfaceName = javaInterfaceName;
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        /// <summary>
        /// Stand-in only: the names of the loaded scenes, in the order they were loaded.
        /// </summary>
        public static readonly List<string> loadedScenes = new List<string>();

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                loadedScenes.Clear();
            }
            loadedScenes.Add(sceneName);
        }

        public static bool UnloadScene(string sceneName) => loadedScenes.Remove(sceneName);
    }
}
