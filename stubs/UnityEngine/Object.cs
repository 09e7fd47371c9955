// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour,
// MonoBehaviour and Transform. It keeps the hierarchy, copies it on Instantiate, destroys at the end
// of the frame and sends messages by reflection; PlayerLoop runs the frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class Object
    {
        public string name = "";
        internal bool m_Destroyed;
        internal float m_DestroyAt = -1;

        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.m_Destroyed, bn = b is null || b.m_Destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object o) => o is Object u ? this == u : o is null && this == null;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        public static T Instantiate<T>(T original) where T : Object => Copy(original);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = Copy(original);
            Transform t = TransformOf(copy);
            t.position = position;
            t.rotation = rotation;
            return copy;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            T copy = Instantiate(original, position, rotation);
            TransformOf(copy).parent = parent;
            return copy;
        }

        static Transform TransformOf(Object o) => o is GameObject g ? g.transform : ((Component)o).transform;

        // Copies the whole hierarchy with its components; references inside it point at the copies.
        static T Copy<T>(T original) where T : Object
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = TransformOf(original).gameObject;
            GameObject copy = CopyObject(root, map, null);
            foreach (var pair in map.ToList())
                if (pair.Value is Component c) Remap(c, map);
            copy.m_Template = false;
            copy.name += "(Clone)";
            return (T)map[original];
        }

        static GameObject CopyObject(GameObject src, Dictionary<object, object> map, Transform parent)
        {
            // MemberwiseClone copies every field, private and unserialized ones too. Remap then
            // swaps only references that point into the copied hierarchy and clones arrays, so
            // lists and other objects stay shared with the original. Unity copies serialized
            // fields, list contents included, and leaves other fields at their defaults.
            var go = (GameObject)src.MemberwiseClone();
            go.m_Components = new List<Component>();
            map[src] = go;
            foreach (Component c in src.m_Components)
            {
                var cc = (Component)c.MemberwiseClone();
                cc.gameObject = go;
                if (cc is MonoBehaviour mb) mb.m_Started = false;
                go.m_Components.Add(cc);
                map[c] = cc;
            }
            Transform t = go.transform;
            t.m_Parent = parent;
            t.m_Children = new List<Transform>();
            parent?.m_Children.Add(t);
            GameObject.s_All.Add(go);
            foreach (Transform child in src.transform.m_Children)
                CopyObject(child.gameObject, map, t);
            return go;
        }

        static void Remap(Component c, Dictionary<object, object> map)
        {
            for (Type type = c.GetType(); type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(c);
                    if (v is Array a)
                    {
                        var na = (Array)a.Clone();
                        for (int i = 0; i < na.Length; i++)
                            if (na.GetValue(i) is object e && map.TryGetValue(e, out object m)) na.SetValue(m, i);
                        f.SetValue(c, na);
                    }
                    else if (v != null && !f.FieldType.IsValueType && map.TryGetValue(v, out object m))
                        f.SetValue(c, m);
                }
        }

        public static void Destroy(Object obj) => Destroy(obj, 0f);

        public static void Destroy(Object obj, float t)
        {
            if (obj == null) return;
            float at = Time.time + t;
            if (obj.m_DestroyAt < 0 || at < obj.m_DestroyAt) obj.m_DestroyAt = at;
            PlayerLoop.s_Doomed.Add(obj);
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> s_All = new List<GameObject>();
        internal List<Component> m_Components = new List<Component>();
        internal bool m_Template;
        bool m_Active = true;
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            var t = new Transform { gameObject = this };
            m_Components.Add(t);
            s_All.Add(this);
        }

        public Transform transform => (Transform)m_Components[0];
        public bool activeSelf => m_Active;
        public bool activeInHierarchy => m_Active && (transform.m_Parent == null || transform.m_Parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Only the flag changes here; Unity also sends OnEnable or OnDisable to the object's
        /// scripts.
        /// </summary>
        public void SetActive(bool value) => m_Active = value;
        // A prefab template lives outside the scene: it gets no messages and Find does not see it.
        internal bool inScene => !m_Destroyed && !transform.root.gameObject.m_Template;

        /// <summary>
        /// No Awake or OnEnable runs here, while Unity calls them during AddComponent on an active
        /// object.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            m_Components.Add(c);
            return c;
        }

        public T GetComponent<T>() => m_Components.OfType<T>().FirstOrDefault(c => !((Object)(object)c).m_Destroyed);
        public T[] GetComponents<T>() => m_Components.OfType<T>().Where(c => !((Object)(object)c).m_Destroyed).ToArray();

        /// <summary>
        /// Only an exact name matches here, whereas Unity's GameObject.Find also accepts a
        /// hierarchy path split by '/'.
        /// </summary>
        public static GameObject Find(string name) =>
            s_All.FirstOrDefault(g => g.name == name && g.inScene && g.activeInHierarchy);

        public void SendMessage(string methodName, object value = null) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (var mb in GetComponents<MonoBehaviour>())
                received |= mb.Call(methodName, value);
            // Unity reports a missing receiver as an error; this stub writes it with Debug.Log.
            if (!received && options == SendMessageOptions.RequireReceiver) Debug.Log($"SendMessage {methodName} has no receiver on {name}");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Started;
        static readonly Dictionary<(Type, string), MethodInfo[]> s_Methods = new Dictionary<(Type, string), MethodInfo[]>();

        public void Invoke(string methodName, float time) => PlayerLoop.s_Invokes.Add((this, methodName, Time.time + time));

        // Calls the named method by reflection, as the engine calls its messages; true if it has one.
        internal bool Call(string methodName, object value = null)
        {
            var key = (GetType(), methodName);
            if (!s_Methods.TryGetValue(key, out MethodInfo[] methods))
            {
                var found = new List<MethodInfo>();
                for (Type t = GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    found.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == methodName && m.GetParameters().Length <= 1));
                s_Methods[key] = methods = found.ToArray();
            }
            MethodInfo method = methods.FirstOrDefault(m => m.GetParameters().Length == (value == null ? 0 : 1)) ?? methods.FirstOrDefault();
            if (method == null) return false;
            Type wanted = method.GetParameters().FirstOrDefault()?.ParameterType;
            object[] args = wanted == null ? null
                : new[] { value == null || wanted.IsInstanceOfType(value) ? value : Convert.ChangeType(value, wanted) };
            try { method.Invoke(this, args); }
            catch (TargetInvocationException e) { Debug.Log("Exception: " + e.InnerException); }
            return true;
        }
    }

    public class Transform : Component
    {
        internal Transform m_Parent;
        internal List<Transform> m_Children = new List<Transform>();
        public Vector3 localPosition;
        Quaternion m_LocalRotation = Quaternion.identity;

        public Transform root => m_Parent == null ? this : m_Parent.root;
        public int childCount => m_Children.Count;
        public Transform GetChild(int index) => m_Children[index];

        public Transform parent
        {
            get => m_Parent;
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                m_Parent?.m_Children.Remove(this);
                m_Parent = value;
                value?.m_Children.Add(this);
                position = p;
                rotation = r;
            }
        }

        public Vector3 position
        {
            get => m_Parent == null ? localPosition : m_Parent.TransformPoint(localPosition);
            set => localPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation;
            set => m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
        }

        Vector3 TransformPoint(Vector3 p) => position + rotation * p;

        Vector3 InverseTransformPoint(Vector3 p) => Quaternion.Inverse(rotation) * (p - position);

        public void Rotate(float x, float y, float z) => m_LocalRotation = m_LocalRotation * Quaternion.Euler(x, y, z);

        // A child by name, or by a path of names split by '/'.
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.m_Children.FirstOrDefault(c => c.gameObject.name == part && !c.m_Destroyed);
                if (t == null) return null;
            }
            return t;
        }
    }
}
