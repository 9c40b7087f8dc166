namespace SydaTia.Game
{
    public class MyAchievementLvData
    {
        public int lv;
        public int value;
        /// <summary>
        /// True while reaching the current level may still open the warning.
        /// </summary>
        public bool isShowWarn = true;
    }
}
