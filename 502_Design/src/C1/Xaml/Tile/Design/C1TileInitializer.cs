/*
 * Supplies design-time defaults for newly created tiles by switching on the attached
 * PointerDownAnimation property of C1TileService.
 */
using Microsoft.Windows.Design.Metadata;
using Microsoft.Windows.Design.Model;

namespace C1.Xaml.Tile.Design
{
    internal class C1TileInitializer : DefaultInitializer
    {
        public override void InitializeDefaults(ModelItem item, Microsoft.Windows.Design.EditingContext context)
        {
            // Addressed through C1TileService's type because the property is attached rather than
            // the tile's own.
            item.Properties[new PropertyIdentifier(typeof(C1TileService), "PointerDownAnimation")].SetValue(true);
            base.InitializeDefaults(item, context);
        }
    }
}
