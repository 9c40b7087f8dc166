/*
 * Shows a countdown label while the object is active: enabling resets the count to 10 and posts
 * UpdateLable to the shared Timer, each tick lowers the count by one, and disabling cancels the
 * posted timer.
 */
using UnityEngine;
using Qarth;
using UnityEngine.UI;

namespace SydaTia.Game
{
	public class ADBonusBtn : MonoBehaviour 
	{

        [SerializeField] private Text m_TimerLable;

        int m_TotalTime = 0;
        int m_TimerID = -1;
        private void OnEnable()
        {
            m_TotalTime = 10; 
            // No zero padding is applied, so 10 shows as "00 : 10" and 9 as "00 : 9".
            m_TimerLable.text = string.Format("00 : {0}", m_TotalTime);
            m_TimerID = TMonoSingleton<Timer>.S.Post2Really(UpdateLable, 1, m_TotalTime);
        }
        void UpdateLable(int v)
        {
            m_TotalTime--;
            m_TimerLable.text = string.Format("00 : {0}", m_TotalTime);

        }
        private void OnDisable()
        {
            // -1 marks that no timer is held, so nothing is cancelled in that case.
            if(m_TimerID!=-1) TMonoSingleton<Timer>.S.Cancel(m_TimerID);
            m_TimerID = -1;
        }
    }
	
}
