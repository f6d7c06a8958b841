/*
 * Marks each new tile at design time by setting the PointerDownAnimation property owned by
 * C1TileService to true, before the base initializer applies its defaults.
 */
using C1.Xaml;
using Microsoft.Windows.Design.Model;
using Microsoft.Windows.Design.Metadata;


namespace C1.Xaml.Tile.Design
{
    class C1TileInitializer : DefaultInitializer
    {
        public override void InitializeDefaults(ModelItem item,
            Microsoft.Windows.Design.EditingContext context)
        {
            // PointerDownAnimation is looked up through C1TileService, not through the tile's own
            // type.
            ModelProperty pointerDownAnimation = item.Properties[new PropertyIdentifier(typeof(C1TileService), "PointerDownAnimation")];
            pointerDownAnimation.SetValue(true);

            base.InitializeDefaults(item, context);
        }
    }
}
