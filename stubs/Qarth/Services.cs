// Stand-in for the Qarth framework's services. The ad service, the analytics server and the sound
// device are not here: ads are shown at once (ready unless a test's own call says not), analytics
// and messages are printed, sounds do nothing, sprites are blank (art).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Qarth
{
    /// <summary>The texts of the project's language file, Resources/Config/Language.csv
    /// (key,text); an unknown key gives the key itself.</summary>
    public static class TDLanguageTable
    {
        private static Dictionary<string, string> s_Texts;

        public static string Get(string key)
        {
            s_Texts ??= File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "Config", "Language.csv"))
                .Where(l => l.Contains(',')).ToDictionary(l => l.Substring(0, l.IndexOf(',')), l => l.Substring(l.IndexOf(',') + 1));
            return s_Texts.TryGetValue(key, out string text) ? text : key;
        }
    }

    public class ResLoader
    {
        public Sprite FindSprite(string atlas, string name)
        {
            return new Sprite { name = name };
        }
    }

    public class FloatMessage
    {
        public void ShowMsg(string msg)
        {
            Console.WriteLine("[msg] " + msg);
        }
    }

    public class DataAnalysisMgr : TMonoSingleton<DataAnalysisMgr>
    {
        public void CustomEvent(string name, string value)
        {
            Console.WriteLine($"[analytics] {name} {value}");
        }
    }

    public class AudioMgr : TMonoSingleton<AudioMgr>
    {
        public void PlaySound(string name)
        {
        }

        public void PlaySoundShoot(string name)
        {
        }
    }

    public static class SoundButton
    {
        public static string defaultClickSound = "Click";
    }

    public class AdInterface
    {
        public bool isAdReady = true;
    }

    public class AdsMgr
    {
        private readonly Dictionary<string, AdInterface> m_Ads = new Dictionary<string, AdInterface>();

        public AdInterface GetAdInterface(string rewardID)
        {
            if (!m_Ads.TryGetValue(rewardID, out AdInterface ad))
                m_Ads[rewardID] = ad = new AdInterface();
            return ad;
        }
    }

    public class AdDisplayer
    {
        private Action<bool, bool, string> m_Callback;
        private string m_RewardID = "Reward0";

        public static AdDisplayer Builder()
        {
            return new AdDisplayer();
        }

        public AdDisplayer SetOnAdShowResultCallback(Action<bool, bool, string> callback)
        {
            m_Callback = callback;
            return this;
        }

        public AdDisplayer SetRewardID(string rewardID)
        {
            m_RewardID = rewardID;
            return this;
        }

        public AdDisplayer SetPlacementID(string placementID)
        {
            return this;
        }

        public AdDisplayer SetForceShow(bool force)
        {
            return this;
        }

        public void Show(string tag)
        {
            bool ready = TSingleton<AdsMgr>.S.GetAdInterface(m_RewardID).isAdReady;
            Console.WriteLine($"[ad] {tag}: {(ready ? "watched" : "not ready")}");
            m_Callback?.Invoke(ready, ready, m_RewardID);
        }
    }
}
