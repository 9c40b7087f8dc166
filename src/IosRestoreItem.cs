/*
 * Button row whose restore press only writes "OnClickRestore" to the log through Log.e.
 */
using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.UI;
using Qarth;
using DG.Tweening;

namespace SydaTia.Game
{
    public class IosRestoreItem : MonoBehaviour
    {
        public Button m_RestoreBtn;
        void Start()
        {
            m_RestoreBtn.onClick.AddListener(OnClickRestore);
        }

        void OnClickRestore()
        {
            Log.e("OnClickRestore");
        }
    }
}
