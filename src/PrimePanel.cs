using Qarth;

namespace SydaTia.Game
{
    /// <summary>
    /// Shown during a boss round.
    /// </summary>
    public class PrimePanel : AbstractPanel
    {
    }
}
