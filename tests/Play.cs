/*
 * Test harness that each test class inherits. It gives the tests a game running on a fixed random
 * seed with captured console output. Time moves only through Wait, Tap and Click, each of which
 * steps Engine by whole frames of 1/30 s. UI lookups walk the whole tree under UIManager's
 * transform and match objects by the end of their path. Tests run one at a time because console
 * redirection and the singletons are process-wide.
 */
using System;
using System.IO;
using System.Linq;
using Qarth;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Starts the game as the host does (a scene with one GameplayMgr) and plays it frame by frame.
    /// </summary>
    public abstract class Play : IDisposable
    {
        /// <summary>
        /// Collects everything written to the console during a test, for Output.
        /// </summary>
        private readonly StringWriter m_Output = new StringWriter();
        /// <summary>
        /// The console writer in place before the test, restored in Dispose.
        /// </summary>
        private readonly TextWriter m_Console = Console.Out;

        protected Play()
        {
            Engine.Clear();
            // A fixed seed makes random choices repeat on every run.
            UnityEngine.Random.InitState(7);
            Console.SetOut(m_Output);
        }

        public void Dispose()
        {
            Console.SetOut(m_Console);
            Engine.Clear();
        }

        protected static GameData Data => DataClassHandler<GameData>.data;
        protected static GameCtrl Ctrl => TMonoSingleton<GameCtrl>.S;
        protected static int Grass => Ctrl.GrassRoot.transform.childCount;
        protected static BigInteger Coins => PlayerInfoMgr.playerCoins;
        protected string Output => m_Output.ToString();

        /// <summary>
        /// The save data may be set up before the game starts.
        /// </summary>
        protected void Start()
        {
            // Adding the component in the constructor-less way the host does. The three frames of
            // Wait(0.1f) let its startup run before the test acts.
            new GameObject("GameplayMgr").AddComponent<GameplayMgr>();
            Wait(0.1f);
        }

        protected static void Wait(float seconds)
        {
            // The time is rounded to 30 frames a second, e.g. 0.1 s gives 3 frames and 3.1 s gives
            // 93. Times under 1/60 s give no frame at all.
            for (int i = (int)Math.Round(seconds * 30); i > 0; i--)
                Engine.Frame(1 / 30f);
        }

        protected static void Tap()
        {
            // One frame registers the tap, then six more (0.2 s) let its effects play out.
            Engine.Tap();
            Engine.Frame(1 / 30f);
            Wait(0.2f);
        }

        /// <summary>
        /// Mission 1 moves on when its grass is cut; then the mower prompt opens.
        /// </summary>
        protected static void ClearFirstField()
        {
            // The field is read only once. The loop ends when that object has no children or has
            // been destroyed, even if a new field replaces it.
            GameObject field = Ctrl.GrassRoot;
            while (field != null && field.transform.childCount > 0)
                Tap();
            Wait(1.1f);
        }

        protected static void TakeMower()
        {
            ClearFirstField();
            Click("m_Floor2Check");
        }

        protected static T Panel<T>(UIID id) where T : AbstractPanel
        {
            return TMonoSingleton<UIMgr>.S.FindPanel(id) as T;
        }

        /// <summary>
        /// The object under the UI root whose path ends with path, e.g. "m_FireManualItem/UpgradeBtn".
        /// </summary>
        protected static GameObject Find(string path, int n = 0)
        {
            Transform ui = TMonoSingleton<UIMgr>.S.transform;
            // A leading slash is added to both sides, so a match must cover whole names: "Cell/x"
            // doesn't match "MyCell/x". Matches come in depth-first order, and First throws if
            // fewer than n+1 exist.
            return All(ui).Where(t => ("/" + PathOf(t)).EndsWith("/" + path)).Skip(n).First().gameObject;
        }

        protected static string Text(string path, int n = 0) => Find(path, n).GetComponent<Text>().text;
        protected static bool Shown(string path, int n = 0) => Find(path, n).activeInHierarchy;
        /// <summary>
        /// The check is short-circuited, so a hidden object that has no Button returns false
        /// instead of throwing.
        /// </summary>
        protected static bool Enabled(string path, int n = 0) => Shown(path, n) && Find(path, n).GetComponent<Button>().interactable;

        protected static void Click(string path, int n = 0)
        {
            // Pressing a hidden or non-interactable button fails the test instead of calling
            // handlers that a player couldn't reach.
            Assert.True(Enabled(path, n), path + " can't be pressed");
            Find(path, n).GetComponent<Button>().onClick.Invoke();
            // One frame lets the handlers' effects show before the next assertion.
            Engine.Frame(1 / 30f);
        }

        private static System.Collections.Generic.IEnumerable<Transform> All(Transform t)
        {
            // Pre-order walk: each parent comes before its children, and children come in sibling
            // order.
            yield return t;
            for (int i = 0; i < t.childCount; i++)
                foreach (Transform c in All(t.GetChild(i)))
                    yield return c;
        }

        private static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
    }
}
