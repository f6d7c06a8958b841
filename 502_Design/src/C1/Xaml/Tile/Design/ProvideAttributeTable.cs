/*
 * Builds the designer metadata for the tile controls. It hides the abstract base from the toolbox,
 * passes the three concrete tiles to Main, and registers the default-value initializer and Click
 * as the default event. It then sorts properties into Property window categories or hides them.
 * The three attribute instances are created once and shared across several properties.
 */
using System.Linq.Expressions;
using Microsoft.Windows.Design.Features;
using Microsoft.Windows.Design.Metadata;

namespace C1.Xaml.Tile.Design
{
    /// <summary>
    /// Contains design-time metadata.(Do not delete)
    /// </summary>
    public class ProvideAttributeTable : ProvideAttributeTableBase
    {
        /// <summary>
        /// Method hook that adds attributes into the <see cref="AttributeTable"/> .
        /// </summary>
        protected override void AttributeTableHook()
        {
            // hide the abstract base control
            this.AddCustomAttributes<C1TileBase>(Microsoft.Windows.Design.ToolboxBrowsableAttribute.No);

            // Main is called once for each concrete tile type; C1TileBase itself is not passed.
            Main<C1Tile>();
            Main<C1SlideTile>();
            Main<C1FlipTile>();

            // Register our initializer for the base class.
            AddCustomAttributes<C1TileBase>(new FeatureAttribute(typeof(C1TileInitializer)));

            // Set default event
            AddCustomAttributes<C1TileBase>(new System.ComponentModel.DefaultEventAttribute("Click"));

            // This holds Browsable(false), so any property tagged with it is hidden from the
            // property grid.
            var browsableAtributte = new System.ComponentModel.BrowsableAttribute(false);
            var commonPropertiesAtributte = new System.ComponentModel.CategoryAttribute("Common Properties");
            var advancedEditorBrowsableAtributte = new System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced);

            // common props
            AddCustomAttributes<C1TileBase>(x => x.IsFrozen, commonPropertiesAtributte);
            // string editor
            AddCustomAttributes<C1TileBase>(x => x.Header, commonPropertiesAtributte);
            // StringConverter makes the grid treat Header as plain text that can be typed in
            // directly.
            AddCustomAttributes<C1TileBase>(x => x.Header, new System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.StringConverter)));
            AddCustomAttributes<C1TileBase>(x => x.HorizontalHeaderAlignment, System.ComponentModel.CategoryAttribute.Layout);
            AddCustomAttributes<C1TileBase>(x => x.VerticalHeaderAlignment, System.ComponentModel.CategoryAttribute.Layout);
            // Header font family and size get their own category, while stretch, style and weight
            // below are hidden.
            AddCustomAttributes<C1TileBase>(x => x.HeaderFontFamily, new System.ComponentModel.CategoryAttribute("Text (Header)"));
            AddCustomAttributes<C1TileBase>(x => x.HeaderFontSize, new System.ComponentModel.CategoryAttribute("Text (Header)"));
            AddCustomAttributes<C1TileBase>(x => x.HeaderFontStretch, browsableAtributte);
            AddCustomAttributes<C1TileBase>(x => x.HeaderFontStyle, browsableAtributte);
            AddCustomAttributes<C1TileBase>(x => x.HeaderFontWeight, browsableAtributte);


            // common props
            AddCustomAttributes<C1Tile>(x => x.BackContent, commonPropertiesAtributte);
            // BackContent gets the same plain-text editing as Header.
            AddCustomAttributes<C1Tile>(x => x.BackContent, new System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.StringConverter)));
            // Template
            AddCustomAttributes<C1Tile>(x => x.BackContentTemplate, commonPropertiesAtributte);
            AddCustomAttributes<C1Tile>(x => x.ContentSource, commonPropertiesAtributte);

            // SlideDirection is the only property categorised for C1SlideTile; C1FlipTile gets no
            // property attributes in this table.
            AddCustomAttributes<C1SlideTile>(x => x.SlideDirection, commonPropertiesAtributte);
        }
    }
}
