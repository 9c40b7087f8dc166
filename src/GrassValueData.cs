/*
 * Save-data record of the grass value level, which starts at 1 and rises one at a time.
 */
namespace SydaTia.Game
{
    public class GrassValueData
    {
        public int GrassValueLv = 1;

        public void AddGrassValueLv()
        {
            GrassValueLv++;
        }
    }
}
