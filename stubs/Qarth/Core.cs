// Stand-in for the Qarth framework's core: singletons, the event system, the timer, the log and
// the one save-data object (nothing is saved to disk: no line of the game asks for it).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Qarth
{
    public class TSingleton<T> where T : class, new()
    {
        private static T s_Instance;

        static TSingleton()
        {
            Engine.Cleared += () => s_Instance = null;
        }

        public static T S => s_Instance ??= new T();
    }

    public class TMonoSingleton<T> : MonoBehaviour where T : TMonoSingleton<T>
    {
        private static T s_Instance;

        public static T S
        {
            get
            {
                if (s_Instance == null)
                    s_Instance = Engine.Find<T>() ?? new GameObject(typeof(T).Name).AddComponent<T>();
                return s_Instance;
            }
        }
    }

    public static class DataClassHandler<T> where T : new()
    {
        private static T s_Data;

        static DataClassHandler()
        {
            Engine.Cleared += () => s_Data = default;
        }

        public static T data => s_Data ??= new T();
    }

    public delegate void OnEvent(int key, params object[] param);

    public class EventSystem
    {
        private readonly Dictionary<int, List<OnEvent>> m_Handlers = new Dictionary<int, List<OnEvent>>();

        public void Register(int key, OnEvent handler)
        {
            if (!m_Handlers.TryGetValue(key, out List<OnEvent> list))
                m_Handlers[key] = list = new List<OnEvent>();
            list.Add(handler);
        }

        public void UnRegister(int key, OnEvent handler)
        {
            if (m_Handlers.TryGetValue(key, out List<OnEvent> list))
                list.Remove(handler);
        }

        public void Send(int key, params object[] param)
        {
            if (m_Handlers.TryGetValue(key, out List<OnEvent> list))
                foreach (OnEvent handler in list.ToArray())
                    handler(key, param);
        }

        public void Register<T>(T key, OnEvent handler) where T : Enum => Register(Convert.ToInt32(key), handler);
        public void UnRegister<T>(T key, OnEvent handler) where T : Enum => UnRegister(Convert.ToInt32(key), handler);
        public void Send<T>(T key, params object[] param) where T : Enum => Send(Convert.ToInt32(key), param);
    }

    /// <summary>Calls back count times, one interval apart, at most once a frame. One clock here:
    /// there is no time scale, so Post2Scale and Post2Really are alike.</summary>
    public class Timer : TMonoSingleton<Timer>
    {
        private class Entry
        {
            public Action<int> callback;
            public float interval;
            public float next;
            public int count;
        }

        private readonly Dictionary<int, Entry> m_Entries = new Dictionary<int, Entry>();
        private int m_LastId;

        public int Post2Really(Action<int> callback, float interval, int count)
        {
            m_Entries[++m_LastId] = new Entry { callback = callback, interval = interval, next = Time.time + interval, count = count };
            return m_LastId;
        }

        public int Post2Scale(Action<int> callback, float delay, int count = 1)
        {
            return Post2Really(callback, delay, count);
        }

        public void Cancel(int id)
        {
            m_Entries.Remove(id);
        }

        private void Update()
        {
            foreach (int id in m_Entries.Keys.ToArray())
            {
                if (!m_Entries.TryGetValue(id, out Entry e) || Time.time < e.next)
                    continue;
                e.next = Time.time + e.interval;
                if (--e.count <= 0)
                    m_Entries.Remove(id);
                e.callback(e.count);
            }
        }
    }

    public static class Log
    {
        public static void e(object msg)
        {
            Console.WriteLine("[log] " + msg);
        }
    }
}
