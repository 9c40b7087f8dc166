namespace SydaTia.Game
{
    /// <summary>
    /// Panel ids; each opens the placeholder Resources/UI/&lt;id&gt;.json.
    /// </summary>
    public enum UIID
    {
        GamingPanel,
        Floor2CreatPanel,
        BoxShowPanel,
        PrimePanel,
        AchievementPanel,
        AchievementWarnPanel,
        GamingSkinPanel,
        LoginPanel,
        PlatformPanel,
    }
}
