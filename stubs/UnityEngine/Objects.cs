// Stand-in for the Unity engine's object model (Object, GameObject, Component, Transform, MonoBehaviour):
// objects live in the Engine's one world; a destroyed object compares equal to null, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        internal readonly int id = ++lastId;
        internal bool destroyed;
        public string name;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed, bNull = ReferenceEquals(b, null) || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static T Instantiate<T>(T original) where T : Object
        {
            // Unity clones any Object; this stub only rebuilds a GameObject through its build
            // delegate, so passing a component or any other Object fails here.
            return (original as GameObject).build() as T;
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            Engine.destroys.Add(Tuple.Create(obj, Time.time + t));
        }

        /// <summary>
        /// Unity also accepts a component and keeps its game object; this stub casts to GameObject,
        /// so a component throws an InvalidCastException.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).dontDestroyOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.objects.Where(o => !o.destroyed).SelectMany(o => o.components).OfType<T>().ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Func<GameObject> build;
        internal bool dontDestroyOnLoad;
        public string tag = "Untagged";
        public readonly Transform transform;

        public GameObject(string name = "GameObject") : this(name, true)
        {
        }

        internal GameObject(string name, bool inWorld)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            if (inWorld)
                Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour)
                Engine.starting.Add((MonoBehaviour)(object)component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T GetComponentInChildren<T>()
        {
            var found = GetComponent<T>();
            foreach (Transform child in transform)
                if (found == null)
                    found = child.gameObject.GetComponentInChildren<T>();
            return found;
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return FindGameObjectsWithTag(tag).FirstOrDefault();
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // An undefined tag gives an empty array here, unlike Unity, which throws for tags not
            // defined in the tag manager.
            return Engine.objects.Where(o => !o.destroyed && o.tag == tag).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public bool CompareTag(string tag) { return gameObject.CompareTag(tag); }
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time)
        {
            InvokeRepeating(methodName, time, 0f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, due = Time.time + time, rate = repeatRate });
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float due;
        internal bool done;

        internal void Step()
        {
            done = !routine.MoveNext();
            // Only WaitForSeconds delays the next step; any other yielded value, including another
            // Coroutine, counts as no wait, whereas Unity waits for a yielded coroutine to finish.
            var wait = routine.Current as WaitForSeconds;
            due = Time.time + (wait == null ? 0f : wait.seconds);
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                var worldPosition = position;
                var worldRotation = rotation;
                if (parentTransform != null)
                    parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null)
                    value.children.Add(this);
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        public Vector3 lossyScale
        {
            get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * Vector3.Scale(parentTransform.lossyScale, localPosition); }
            set
            {
                if (parentTransform == null)
                {
                    localPosition = value;
                    return;
                }
                var s = parentTransform.lossyScale;
                localPosition = Vector3.Scale(Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position), new Vector3(1f / s.x, 1f / s.y, 1f / s.z));
            }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public IEnumerator GetEnumerator()
        {
            return children.ToList().GetEnumerator();
        }
    }
}
