/*
 * Holds one unlock flag; GameData keeps a list of three, all starting locked.
 */
namespace SydaTia.Game
{
    public class AttributeData
    {
        public bool isUnlock;

        public void SetIsUnlock()
        {
            isUnlock = true;
        }
    }
}
