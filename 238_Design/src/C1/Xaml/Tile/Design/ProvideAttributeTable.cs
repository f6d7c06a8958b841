/*
 * Builds the design-time metadata for the tile controls. The base tile type is hidden from the
 * toolbox, and each of the three tile types is passed to Main. New tiles get C1TileInitializer as
 * their initializer, and Click becomes their default event. Header and back-content properties are
 * grouped into Property Grid categories, and several header font settings are hidden.
 */
using C1.Xaml;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Linq.Expressions;

namespace C1.Xaml.Tile.Design
{
    /// <summary>
    /// Provides attribute-based metadata for C1Tile.
    /// </summary>
    public class ProvideAttributeTable : ProvideAttributeTableBase
    {
        /// <summary>
        /// Add custom PropertyDescriptors using the 
        /// <see cref="ProvideAttributeTableBase.AddCustomAttributes&lt;TComponent&gt;"/> method.
        /// </summary>
        protected override void AttributeTableHook()
        {

            // Only C1TileBase is marked here; C1Tile, C1SlideTile and C1FlipTile are then each
            // given to Main.
            AddCustomAttributes<C1TileBase>(Microsoft.Windows.Design.ToolboxBrowsableAttribute.No);
            Main<C1Tile>();
            Main<C1SlideTile>();
            Main<C1FlipTile>();

            // Links new tiles to C1TileInitializer, which sets PointerDownAnimation to true.
            AddDefaultInitializer<C1TileBase, C1TileInitializer>();

            // Double-clicking a tile in the designer creates a Click handler.
            AddCustomAttributes<C1TileBase>(new DefaultEventAttribute("Click"));            

            #region C1HeaderedContentControl
            // One instance of each attribute is shared by every property that uses it below.
            var BrowsableAttributeNo = new BrowsableAttribute(false);
            var CategoryAttributeCommonProperties = new CategoryAttribute("Common Properties");
            
            AddCustomAttributes<C1TileBase>(x => x.IsFrozen, CategoryAttributeCommonProperties);
            AddCustomAttributes<C1TileBase>(x => x.Header, CategoryAttributeCommonProperties);
            // Header gets two separate calls, one for its category and one so that it can be typed
            // as plain text.
            AddCustomAttributes<C1TileBase>(x => x.Header, new TypeConverterAttribute(typeof(StringConverter)));
            AddCustomAttributes<C1TileBase>(x => x.HorizontalHeaderAlignment, CategoryAttribute.Layout);
            AddCustomAttributes<C1TileBase>(x => x.VerticalHeaderAlignment, CategoryAttribute.Layout);
            AddCustomAttributes<C1TileBase>(x => x.HeaderFontFamily, new CategoryAttribute("Text (Header)"));
            AddCustomAttributes<C1TileBase>(x => x.HeaderFontSize, new CategoryAttribute("Text (Header)"));
            // Only family and size stay visible under "Text (Header)"; stretch, style and weight
            // are hidden.
            AddCustomAttributes<C1TileBase>(x => x.HeaderFontStretch, BrowsableAttributeNo);
            AddCustomAttributes<C1TileBase>(x => x.HeaderFontStyle, BrowsableAttributeNo);
            AddCustomAttributes<C1TileBase>(x => x.HeaderFontWeight, BrowsableAttributeNo);
            #endregion

            AddCustomAttributes<C1Tile>(x => x.BackContent, CategoryAttributeCommonProperties);
            AddCustomAttributes<C1Tile>(x => x.BackContent, new TypeConverterAttribute(typeof(StringConverter)));
            AddCustomAttributes<C1Tile>(x => x.BackContentTemplate, CategoryAttributeCommonProperties);
            AddCustomAttributes<C1Tile>(x => x.ContentSource, CategoryAttributeCommonProperties);

            AddCustomAttributes<C1SlideTile>(x => x.SlideDirection, CategoryAttributeCommonProperties);
        }
    }
}
