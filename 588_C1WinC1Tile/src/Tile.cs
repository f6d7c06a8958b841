using System.Windows.Forms;
using System.Drawing.Design;
using System.Xml.Serialization;
using C1.Win.C1Tile.Design;


namespace C1.Win.C1Tile
{
    /// <summary>
    /// Represents the method that will handle the <see cref="TileControl.ItemClick"/>, <see cref="TileControl.ItemDoubleClick"/>, <see cref="TileGroup.GroupClick"/>, <see cref="TileGroup.GroupDoubleClick"/> events.
    /// </summary>
    public delegate void TileEventHandler(object sender, TileEventArgs e);
}
