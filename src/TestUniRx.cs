/*
 * Component that only declares private state: a UniRx observable of longs, a key event and a print
 * callback with their delegate types, an array and a float, and has no methods.
 */
using System;
using UnityEngine;
using UniRx;
using Qarth;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace SydaTia.Game
{
    public class TestUniRx : MonoBehaviour
    {
        UniRx.IObservable<long> m_Observable;

        private event KeyEvent keyEvent;
        private delegate bool KeyEvent(KeyCode key);
        private PrintFunc printFunc;
        private delegate void PrintFunc(long args);

        private Array keycodeArray;

        private float timeSinceStart;
    }
}
