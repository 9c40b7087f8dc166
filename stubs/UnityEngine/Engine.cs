// Stand-in for the Unity engine's player loop. Host side, not Unity API (used by example/ and
// tests/ only): run one frame of a given length, press the mouse or a key for the next frame, list
// the scene roots, and clear the whole scene.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> s_Roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static readonly List<GameObject> s_ToDestroy = new List<GameObject>();
        private static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();
        private static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        /// <summary>Raised by Clear, so that the framework's singletons start afresh.</summary>
        public static event Action Cleared;

        public static GameObject[] Roots => s_Roots.ToArray();

        public static void Tap()
        {
            Input.s_Mouse = true;
        }

        public static void Press(KeyCode key)
        {
            Input.s_Keys.Add(key);
        }

        /// <summary>Time advances by seconds; Start runs before a behaviour's first Update; then the
        /// objects destroyed during the frame go.</summary>
        public static void Frame(float seconds)
        {
            Time.deltaTime = seconds;
            Time.s_Time += seconds;
            MonoBehaviour[] behaviours = s_Behaviours.ToArray();
            foreach (MonoBehaviour b in behaviours.Where(Running).Where(b => !b.m_Started))
            {
                b.m_Started = true;
                Call(b, "Start");
            }
            foreach (MonoBehaviour b in behaviours.Where(b => b.m_Started && Running(b)))
                Call(b, "Update");
            Input.s_Mouse = false;
            Input.s_Keys.Clear();
            foreach (GameObject go in s_ToDestroy.ToArray())
                if (!go.m_Destroyed)
                    DestroyNow(go);
            s_ToDestroy.Clear();
        }

        public static void Clear()
        {
            foreach (GameObject go in s_Roots.ToArray())
                DestroyNow(go);
            s_ToDestroy.Clear();
            s_Behaviours.Clear();
            Time.s_Time = 0;
            Cleared?.Invoke();
        }

        private static bool Running(MonoBehaviour b)
        {
            return !b.m_Destroyed && b.gameObject.activeInHierarchy;
        }

        internal static void Enter(GameObject root)
        {
            GameObject[] tree = root.Tree().ToArray();
            foreach (GameObject go in tree)
                go.m_InScene = true;
            root.transform.Attach(null);
            s_Behaviours.AddRange(tree.SelectMany(go => go.m_Components).OfType<MonoBehaviour>());
            foreach (GameObject go in tree.Where(go => go.activeInHierarchy))
                foreach (MonoBehaviour b in go.m_Components.OfType<MonoBehaviour>().ToArray())
                    Enable(b);
        }

        internal static void Enable(MonoBehaviour b)
        {
            if (!b.m_Awoken)
            {
                b.m_Awoken = true;
                Call(b, "Awake");
            }
            Call(b, "OnEnable");
        }

        /// <summary>Runs a change to the hierarchy and calls OnEnable or OnDisable on each behaviour
        /// below root whose active-in-hierarchy state it turned.</summary>
        internal static void ChangeActive(GameObject root, Action change)
        {
            if (!root.m_InScene)
            {
                change();
                return;
            }
            MonoBehaviour[] behaviours = root.Tree().SelectMany(go => go.m_Components).OfType<MonoBehaviour>().ToArray();
            bool[] before = behaviours.Select(b => b.gameObject.activeInHierarchy).ToArray();
            change();
            for (int i = 0; i < behaviours.Length; i++)
            {
                bool after = behaviours[i].gameObject.activeInHierarchy;
                if (after != before[i] && !behaviours[i].m_Destroyed)
                {
                    if (after)
                        Enable(behaviours[i]);
                    else
                        Call(behaviours[i], "OnDisable");
                }
            }
        }

        private static void DestroyNow(GameObject go)
        {
            GameObject[] tree = go.Tree().ToArray();
            foreach (MonoBehaviour b in tree.Where(g => g.activeInHierarchy).SelectMany(g => g.m_Components).OfType<MonoBehaviour>())
                if (b.m_Awoken)
                    Call(b, "OnDisable");
            foreach (MonoBehaviour b in tree.SelectMany(g => g.m_Components).OfType<MonoBehaviour>())
            {
                if (b.m_Awoken)
                    Call(b, "OnDestroy");
                s_Behaviours.Remove(b);
                b.m_Destroyed = true;
            }
            go.transform.Detach();
            foreach (GameObject g in tree)
            {
                g.m_Destroyed = true;
                foreach (Component c in g.m_Components)
                    c.m_Destroyed = true;
            }
        }

        private static void Call(MonoBehaviour b, string name)
        {
            Type type = b.GetType();
            if (!s_Methods.TryGetValue((type, name), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                s_Methods[(type, name)] = method;
            }
            // A Start or Update declared as an IEnumerator only builds its iterator here, so its
            // body never runs, whereas Unity runs such a Start as a coroutine.
            method?.Invoke(b, null);
        }

        internal static T Find<T>() where T : MonoBehaviour
        {
            return s_Behaviours.OfType<T>().FirstOrDefault(b => !b.m_Destroyed);
        }

        /// <summary>The fields Unity would serialize: public or [SerializeField], of a value type, a
        /// string or an engine object.</summary>
        internal static FieldInfo[] SerializedFields(Type type)
        {
            if (!s_Fields.TryGetValue(type, out FieldInfo[] fields))
            {
                var list = new List<FieldInfo>();
                // Unlike Unity, this leaves out arrays, lists and [Serializable] class fields, and
                // it still includes a public field marked [NonSerialized].
                for (Type t = type; t != typeof(Component) && t != null; t = t.BaseType)
                    list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly
                            && (f.FieldType.IsValueType || f.FieldType == typeof(string) || typeof(Object).IsAssignableFrom(f.FieldType))));
                s_Fields[type] = fields = list.ToArray();
            }
            return fields;
        }
    }
}
