using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// The start: the scene holds one object with this component.
    /// </summary>
    public class GameplayMgr : TMonoSingleton<GameplayMgr>
    {
        public ResLoader MainLoader = new ResLoader();

        private void Start()
        {
            TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.GamingPanel);
            TMonoSingleton<GameCtrl>.S.InitMgr();
        }
    }
}
