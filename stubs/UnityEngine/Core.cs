// Stand-in for the objects and components of the Unity engine that the scripts in src/ use,
// written from their calls; it is not Unity's code. Every object has a RectTransform as its
// transform, and positions are kept as set, in screen pixels.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public static void print(object message) => Console.WriteLine(message);
    }

    public sealed class GameObject : Object
    {
        readonly List<Component> components = new List<Component>();
        internal bool destroyed;

        public GameObject(string name)
        {
            this.name = name;
            transform = new RectTransform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public Transform transform { get; }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t)
                    return t;
            return default;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            if (c is MonoBehaviour b)
                Engine.Add(b);
            return c;
        }

        /// <summary>The first live object whose name is the path's last part and whose parents
        /// carry the parts before it.</summary>
        public static GameObject Find(string path)
        {
            string[] names = path.Split('/');
            foreach (GameObject o in Engine.objects)
            {
                Transform t = o.transform;
                int i = names.Length - 1;
                while (i >= 0 && t != null && t.name == names[i])
                {
                    t = t.parent;
                    i--;
                }
                if (i < 0)
                    return o;
            }
            return null;
        }
    }

    public class Transform : Component
    {
        readonly List<Transform> children = new List<Transform>();
        /// <summary>
        /// Position is kept per object in this stub, so moving a parent leaves its children where
        /// they are, unlike Unity, where children follow their parent.
        /// </summary>
        public Vector3 position { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Transform parent { get; private set; }
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform p)
        {
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
    }

    public class Sprite : Object { }

    public class Camera : Behaviour { }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Once played, isPlaying stays true in this stub; Unity's turns false when the clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public class Animator : Behaviour
    {
        public float speed { get; set; } = 1;
        /// <summary>Host: the state this animator last played.</summary>
        public string state { get; private set; }
        public void Play(string stateName) => state = stateName;
        /// <summary>
        /// The layer and normalizedTime arguments are ignored in this stub; Unity starts the state
        /// on that layer at that time.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime) => state = stateName;
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
    }
}
