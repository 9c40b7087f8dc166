namespace SydaTia.Game
{
    /// <summary>
    /// Tap power by level: the same columns as the auto power table.
    /// </summary>
    public class TDManualStrength : TDAutoStrength
    {
    }
}
