// Stand-in for the Unity engine's Object, GameObject and Component family: a scene of objects with
// components, Unity's destroyed-equals-null, deep-copy Instantiate and end-of-frame Destroy.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool m_Destroyed;

        public virtual string name { get; set; }

        public static bool operator ==(Object a, Object b)
        {
            return Alive(a) ? ReferenceEquals(a, b) : !Alive(b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return Alive(o);
        }

        public override bool Equals(object o)
        {
            return ReferenceEquals(this, o);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        private static bool Alive(Object o)
        {
            return o is not null && !o.m_Destroyed;
        }

        public static Object Instantiate(Object original)
        {
            // Only a GameObject is accepted here; Unity also clones from a component and returns
            // the copy's matching component.
            GameObject copy = ((GameObject)original).Copy();
            Engine.Enter(copy);
            return copy;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        public static void Destroy(Object obj)
        {
            // A component passed here is ignored, whereas Unity removes that component from its
            // GameObject.
            if (obj is GameObject go && !go.m_Destroyed)
                Engine.s_ToDestroy.Add(go);
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        internal bool m_Active = true;
        internal bool m_InScene;
        internal readonly List<Component> m_Components = new List<Component>();

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = new Transform();
            transform.m_GameObject = this;
            m_Components.Add(transform);
            m_InScene = inScene;
            if (inScene)
                Engine.s_Roots.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf => m_Active;
        public bool activeInHierarchy => m_Active && (transform.m_Parent is null || transform.m_Parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (m_Active != value)
                Engine.ChangeActive(this, () => m_Active = value);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        internal Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.m_GameObject = this;
            m_Components.Add(c);
            if (m_InScene && c is MonoBehaviour mb)
            {
                Engine.s_Behaviours.Add(mb);
                if (activeInHierarchy)
                    Engine.Enable(mb);
            }
            return c;
        }

        public T GetComponent<T>()
        {
            return m_Components.OfType<T>().FirstOrDefault();
        }

        public T GetComponentInChildren<T>()
        {
            // Inactive objects in the tree are searched here too, whereas Unity's
            // GetComponentInChildren without arguments skips inactive ones.
            return Tree().SelectMany(go => go.m_Components).OfType<T>().FirstOrDefault();
        }

        internal IEnumerable<GameObject> Tree()
        {
            yield return this;
            foreach (Transform child in transform.m_Children.ToArray())
                foreach (GameObject go in child.gameObject.Tree())
                    yield return go;
        }

        public static GameObject Find(string name)
        {
            return Engine.s_Roots.SelectMany(r => r.Tree()).FirstOrDefault(go => go.name == name && go.activeInHierarchy);
        }

        internal GameObject Copy()
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(null, map);
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
            {
                foreach (var field in Engine.SerializedFields(pair.Key.GetType()))
                {
                    object value = field.GetValue(pair.Key);
                    if (value is Object o && map.TryGetValue(o, out Object mapped))
                        value = mapped;
                    field.SetValue(pair.Value, value);
                }
            }
            return copy;
        }

        private GameObject CopyTree(Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(name, false) { tag = tag, layer = layer, m_Active = m_Active };
            map[this] = go;
            map[transform] = go.transform;
            go.transform.localPosition = transform.localPosition;
            go.transform.localRotation = transform.localRotation;
            go.transform.localScale = transform.localScale;
            go.transform.Attach(parent);
            foreach (Component c in m_Components.Where(c => !(c is Transform)))
            {
                Component copy = (Component)Activator.CreateInstance(c.GetType());
                copy.m_GameObject = go;
                go.m_Components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in transform.m_Children)
                child.gameObject.CopyTree(go.transform, map);
            return go;
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject.transform;
        public string tag => m_GameObject.tag;

        public override string name
        {
            get { return m_GameObject.name; }
            set { m_GameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return m_GameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return m_GameObject.GetComponentInChildren<T>();
        }
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_Started;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }
}
