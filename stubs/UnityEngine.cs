// Stand-in for Unity's engine (UnityEngine, UnityEngine.SceneManagement and UnityEngine.UI), which
// runs only inside Unity. It holds only the members that the game's scripts and the example host
// call: objects live in one scene list, nothing is drawn, and the host sets each frame's time and
// input and calls the scripts' Start and Update, as Unity's player loop would.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Base of the engine's objects.
    /// </summary>
    public class Object
    {
        /// <summary>
        /// Clones a game object with its components and children.
        /// </summary>
        public static GameObject Instantiate(GameObject original)
        {
            GameObject copy = new GameObject(original.name);
            copy.tag = original.tag;
            copy.SetActive(original.activeSelf);
            copy.transform.position = original.transform.position;
            copy.transform.eulerAngles = original.transform.eulerAngles;
            foreach (Component component in original.components.Where(c => c != original.transform))
            {
                copy.Add(component.Copy());
            }
            foreach (Transform child in original.transform.children)
            {
                Instantiate(child.gameObject).transform.SetParent(copy.transform);
            }
            return copy;
        }
    }

    /// <summary>
    /// An object of the scene, with its components.
    /// </summary>
    public class GameObject : Object
    {
        // The objects of the current scene; SceneManager.CreateScene starts a new list.
        internal static List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        private bool active = true;

        public string name;
        public string tag = "Untagged";
        public readonly Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            scene.Add(this);
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            active = value;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            return (T)Add(new T());
        }

        internal Component Add(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            // As in Unity, a behaviour wakes as soon as it is added.
            Send(component, "Awake");
            return component;
        }

        /// <summary>
        /// Calls the named method, public or not, on each component that has it.
        /// </summary>
        public void SendMessage(string methodName)
        {
            foreach (Component component in components.ToArray())
            {
                Send(component, methodName);
            }
        }

        private static void Send(Component component, string methodName)
        {
            MethodInfo method = component.GetType().GetMethod(methodName,
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            method?.Invoke(component, null);
        }

        /// <summary>
        /// Finds an active object of the scene by name.
        /// </summary>
        public static GameObject Find(string name)
        {
            return scene.FirstOrDefault(g => g.activeInHierarchy && g.name == name);
        }
    }

    /// <summary>
    /// A part of a game object.
    /// </summary>
    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public string name
        {
            get { return gameObject.name; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal Component Copy()
        {
            return (Component)MemberwiseClone();
        }
    }

    /// <summary>
    /// Base of the game's scripts.
    /// </summary>
    public class MonoBehaviour : Component
    {
    }

    /// <summary>
    /// Where an object stands, how it is turned, and its place in the hierarchy.
    /// </summary>
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 position;
        public Vector3 eulerAngles;

        public Transform parent { get; private set; }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform newParent)
        {
            parent = newParent;
            newParent.children.Add(this);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            eulerAngles += new Vector3(xAngle, yAngle, zAngle);
        }
    }

    /// <summary>
    /// An image; there is no art here, so it holds nothing.
    /// </summary>
    public class Sprite : Object
    {
    }

    /// <summary>
    /// Shows a sprite.
    /// </summary>
    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    /// <summary>
    /// A point or a direction in the world.
    /// </summary>
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }
    }

    /// <summary>
    /// The keys that the scripts read.
    /// </summary>
    public enum KeyCode
    {
        None,
        Escape
    }

    /// <summary>
    /// This frame's input, which the host sets for one frame.
    /// </summary>
    public static class Input
    {
        public static KeyCode keyDown;
        public static int mouseButtonDown = -1;
        public static Vector3 mousePosition;

        public static bool GetKeyDown(KeyCode key)
        {
            return key == keyDown;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == mouseButtonDown;
        }
    }

    /// <summary>
    /// This frame's length in seconds, which the host sets.
    /// </summary>
    public static class Time
    {
        public static float deltaTime;
    }

    /// <summary>
    /// A ray from a point.
    /// </summary>
    public struct Ray
    {
        public Vector3 origin;
    }

    /// <summary>
    /// What a ray hit.
    /// </summary>
    public struct RaycastHit
    {
        public Transform transform;
    }

    /// <summary>
    /// The camera, which maps a screen point to the world unchanged.
    /// </summary>
    public class Camera
    {
        public static Camera main { get; } = new Camera();

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray { origin = position };
        }
    }

    /// <summary>
    /// A plain hit test in place of physics.
    /// </summary>
    public static class Physics
    {
        /// <summary>
        /// Hits the nearest (lowest z) active object whose position is within half a unit of the
        /// ray's point on x and y.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            GameObject nearest = GameObject.scene
                .Where(g => g.activeInHierarchy && Math.Abs(g.transform.position.x - ray.origin.x) <= 0.5f
                    && Math.Abs(g.transform.position.y - ray.origin.y) <= 0.5f)
                .OrderBy(g => g.transform.position.z).FirstOrDefault();
            hit = new RaycastHit { transform = nearest?.transform };
            return nearest != null;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Records the scene asked for, for the host to read, and starts new scenes.
    /// </summary>
    public static class SceneManager
    {
        public static string sceneRequested;

        public static void LoadScene(string sceneName)
        {
            sceneRequested = sceneName;
        }

        public static void LoadSceneAsync(string sceneName)
        {
            sceneRequested = sceneName;
        }

        /// <summary>
        /// Starts a new, empty scene: the objects of the last one are forgotten.
        /// </summary>
        public static void CreateScene(string sceneName)
        {
            GameObject.scene = new List<GameObject>();
            sceneRequested = null;
        }
    }
}

namespace UnityEngine.UI
{
    /// <summary>
    /// A UI text.
    /// </summary>
    public class Text : Component
    {
        public string text;
    }
}
