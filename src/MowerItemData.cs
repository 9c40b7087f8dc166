/*
 * One mower's unlock flag; MowerData keeps one per mower table row.
 */
namespace SydaTia.Game
{
    public class MowerItemData
    {
        public bool unlock;
    }
}
