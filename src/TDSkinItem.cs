/*
 * Row class for TDSkinItemTable with two string columns; a cell cannot contain a comma.
 */
namespace SydaTia.Game
{
    public class TDSkinItem
    {
        public string name;
        public string icon;
    }
}
