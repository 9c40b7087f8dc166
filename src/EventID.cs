/*
 * Event ids sent through the framework's EventSystem, as ints or as the enum itself.
 */
namespace SydaTia.Game
{
    public enum EventID
    {
        OnCoinsAdd,
        OnFireAutoUnlock,
        OnFireManualUnlock,
        OnAddGroundLv,
        OnSkinLvlRefresh,
        OnUsingMowerRefresh,
    }
}
