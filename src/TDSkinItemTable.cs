/*
 * Loads TDSkinItem rows through TDTable from the TDSkinItem.csv config file.
 */
namespace SydaTia.Game
{
    public class TDSkinItemTable : TDTable<TDSkinItem>
    {
    }
}
