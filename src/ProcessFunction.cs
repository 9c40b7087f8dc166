using System;
using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// A process run by the framework's Timer, once a frame: a value going from one number to
    /// another over a duration, a single call after a delay, or a call repeated until stopped.
    /// </summary>
    public class ProcessFunction
    {
        private int m_TimerId = -1;

        /// <summary>
        /// After delay, onUpdate gets the value going from from to to over duration, each frame;
        /// then onEnd.
        /// </summary>
        public ProcessFunction(float delay, float from, float to, float duration, Action<float> onUpdate, Action onEnd)
        {
            float start = Time.time + delay;
            m_TimerId = TMonoSingleton<Timer>.S.Post2Really((v) =>
            {
                if (Time.time < start)
                {
                    return;
                }
                float t = duration > 0 ? Math.Min(1f, (Time.time - start) / duration) : 1f;
                onUpdate(from + (to - from) * t);
                // onUpdate may have stopped this process, which drops onEnd.
                if (t >= 1f && m_TimerId != -1)
                {
                    StopUpdatef();
                    onEnd();
                }
            }, 0, int.MaxValue);
        }

        public ProcessFunction(float delay, Action onEnd)
        {
            m_TimerId = TMonoSingleton<Timer>.S.Post2Scale((v) =>
            {
                m_TimerId = -1;
                onEnd();
            }, delay);
        }

        public ProcessFunction(Action onUpdate, float interval)
        {
            m_TimerId = TMonoSingleton<Timer>.S.Post2Really((v) => onUpdate(), interval, int.MaxValue);
        }

        /// <summary>
        /// Stops a timed process without its onEnd.
        /// </summary>
        public void StopUpdatef()
        {
            TMonoSingleton<Timer>.S.Cancel(m_TimerId);
            m_TimerId = -1;
        }

        /// <summary>
        /// Stops a repeating process.
        /// </summary>
        public void StopKeepUpdate()
        {
            StopUpdatef();
        }
    }
}
