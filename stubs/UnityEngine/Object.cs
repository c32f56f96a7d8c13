// Stand-in for Unity (UnityEngine): objects, components and the object tree, with the messages that
// Unity sends them. Nothing is rendered; only what src/ and host/ call is here.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>
        /// Only a null reference gives false here; Unity also gives false for an object that has
        /// been destroyed.
        /// </summary>
        public static implicit operator bool(Object o)
        {
            return !ReferenceEquals(o, null);
        }

        /// <summary>Deep-copies a GameObject tree into the loaded scene, named "name(Clone)".</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            EngineLoop.held++;
            GameObject copy;
            try
            {
                // Only a GameObject can be cloned in this stub, because any other Object fails
                // this cast; Unity also clones a component by cloning its GameObject and returning
                // the copy's component.
                copy = Copy((GameObject)(Object)original, null);
            }
            finally
            {
                EngineLoop.held--;
            }
            copy.name = original.name + "(Clone)";
            EngineLoop.Refresh(copy);
            return (T)(Object)copy;
        }

        static GameObject Copy(GameObject from, Transform parent)
        {
            GameObject go = new GameObject(from.name) { tag = from.tag, activeSelf = from.activeSelf };
            Transform t = go.transform, f = from.transform;
            t.SetParent(parent, false);
            t.localPosition = f.localPosition;
            t.localRotation = f.localRotation;
            t.localScale = f.localScale;
            ((RectTransform)t).anchoredPosition = ((RectTransform)f).anchoredPosition;
            foreach (Component c in from.components)
            {
                if (c is Transform) continue;
                Component n = go.AddComponent(c.GetType());
                // Only public instance fields are copied, by plain assignment, so private
                // serialized fields are lost and references into the cloned tree still point at
                // the original; Unity copies serialized fields and remaps such references to the
                // clone.
                foreach (FieldInfo field in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                    field.SetValue(n, field.GetValue(c));
                if (c is Behaviour b) ((Behaviour)n).enabled = b.enabled;
            }
            foreach (Transform child in f.children)
                Copy(child.gameObject, t);
            return go;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly bool inScene;

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            this.inScene = inScene;
            // Every GameObject gets a RectTransform in this stub, and Copy relies on that; in
            // Unity a new GameObject gets a plain Transform.
            transform = new RectTransform { gameObject = this };
            components.Add(transform);
            if (inScene) EngineLoop.objects.Add(this);
        }

        /// <summary>
        /// Any string is accepted as a tag here; Unity throws when the tag is not defined.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public Transform transform { get; }
        public bool activeSelf { get; internal set; } = true;

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            activeSelf = value;
            EngineLoop.Refresh(this);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T found) return found;
            return default(T);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        internal Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            EngineLoop.Sync(c);
            return c;
        }
    }

    public class Component : Object
    {
        internal bool awoke, enabledSent, started;

        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                EngineLoop.Sync(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(System.Collections.IEnumerator routine)
        {
            return EngineLoop.Start(this, routine);
        }

        public void StopAllCoroutines()
        {
            EngineLoop.routines.RemoveAll(r => r.owner == this);
        }

        public void Invoke(string methodName, float time)
        {
            EngineLoop.invokes.Add(new EngineLoop.Invocation { owner = this, method = methodName, at = EngineLoop.time + time });
        }
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value); }
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
            }
            EngineLoop.Refresh(gameObject);
        }

        /// <summary>A path of child names below this one ("a/b/c"), inactive ones included.</summary>
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                t = t.children.Find(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
            set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        Vector3 TransformPoint(Vector3 p)
        {
            Vector3 q = localPosition + localRotation * Vector3.Scale(localScale, p);
            return parentTransform == null ? q : parentTransform.TransformPoint(q);
        }

        Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 q = parentTransform == null ? p : parentTransform.InverseTransformPoint(p);
            q = Quaternion.Inverse(localRotation) * (q - localPosition);
            return new Vector3(q.x / localScale.x, q.y / localScale.y, q.z / localScale.z);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
    }

    public class HideInInspector : Attribute { }
}
