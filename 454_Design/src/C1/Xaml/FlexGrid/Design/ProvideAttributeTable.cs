/*
 * Registers design-time metadata for the grid controls with the designer's attribute table and
 * supplies a creation-time initializer for BrateTra. AttributeTableHook first registers the
 * control types through base helpers and then attaches two feature attributes. It then gives each
 * listed property of BrateTra, RowCol and Column a property-browser category, or hides it with
 * BrowsableAttribute.No. The five category locals are shared by all these calls, so each must be
 * assigned before its first use. BrateTraInitializer runs when the designer creates a new BrateTra
 * and clears layout values from the new element.
 */
using System.ComponentModel;
using Microsoft.Windows.Design.Features;
using Microsoft.Windows.Design.Metadata;
using Microsoft.Windows.Design.Model;

namespace C1.Xaml.FlexGrid.Design
{
	// define the attribute table for registrating design time metadata.
	public class ProvideAttributeTable : ProvideAttributeTableBase
	{
		/// <summary>
		/// Each property registration passes its name through nameof, so renaming a property on
		/// BrateTra, RowCol or Column fails the build here instead of leaving a stale string entry.
		/// </summary>
		protected override void AttributeTableHook()
		{
			Main<BrateTra>();
			Main<C1FlexComboBox>();
			// GridPanel goes through NoBrowsable rather than Main and gets no property categories
			// further down.
			NoBrowsable<GridPanel>();
			// Both features are attached to BrateTra only; C1FlexComboBox gets neither the
			// initializer nor the color scheme menu.
			AddCustomAttributes(typeof(BrateTra), new FeatureAttribute(typeof(BrateTraInitializer)));
			AddCustomAttributes(typeof(BrateTra), new FeatureAttribute(typeof(ColorSchemeMenuProvider)));
			// The built-in categories come from CategoryAttribute's static instances. Only brushes
			// is created by name, so its browser heading is exactly the literal text given where
			// it is assigned.
			CategoryAttribute behavior, layout, data, appearance, brushes;
			// behavior
			behavior = CategoryAttribute.Behavior;
			// appearance is assigned here even though its first use comes later at
			// GridLinesVisibility, because definite assignment requires every local to be set
			// before any line that passes it.
			appearance = CategoryAttribute.Appearance;
			AddCustomAttributes(typeof(BrateTra), nameof(BrateTra.AllowDragging), behavior);
			AddCustomAttributes(typeof(BrateTra), nameof(BrateTra.AllowResizing), behavior);
			AddCustomAttributes(typeof(BrateTra), nameof(BrateTra.ClipboardCopyMode), behavior);
			AddCustomAttributes(typeof(BrateTra), nameof(BrateTra.KeyActionEnter), behavior);
			AddCustomAttributes(typeof(BrateTra), nameof(BrateTra.KeyActionTab), behavior);
			AddCustomAttributes(typeof(BrateTra), nameof(BrateTra.AllowMerging), behavior);
			// brushes
			brushes = new CategoryAttribute("Brushes");
			AddCustomAttributes(typeof(BrateTra), nameof(BrateTra.AlternatingRowBackground), brushes);
			// The category applied is the variable passed, not the nearest heading comment.
			// AutoGenerateColumns here lands in Behavior, and further down ColumnHeaderBackground
			// lands in Brushes and KeepCurrentVisible in Behavior.
			AddCustomAttributes(typeof(BrateTra), nameof(BrateTra.AutoGenerateColumns), behavior);
			AddCustomAttributes(typeof(BrateTra), nameof(BrateTra.Background), brushes);
			AddCustomAttributes(typeof(BrateTra), nameof(BrateTra.BottomRightCellBackground), brushes);
			// layout
			layout = CategoryAttribute.Layout;
			AddCustomAttributes(typeof(BrateTra), nameof(BrateTra.CellFactory), layout);
			AddCustomAttributes(typeof(BrateTra), nameof(BrateTra.ColumnHeaderBackground), brushes);
			AddCustomAttributes(typeof(BrateTra), nameof(BrateTra.ColumnHeaderSelectedBackground), brushes);
			AddCustomAttributes(typeof(BrateTra), nameof(BrateTra.Columns), layout);
			AddCustomAttributes(typeof(BrateTra), nameof(BrateTra.CursorBackground), brushes);
			AddCustomAttributes(typeof(BrateTra), nameof(BrateTra.EditorBackground), brushes);
			AddCustomAttributes(typeof(BrateTra), nameof(BrateTra.GridLinesBrush), brushes);
			AddCustomAttributes(typeof(BrateTra), nameof(BrateTra.GridLinesVisibility), appearance);
			AddCustomAttributes(typeof(BrateTra), nameof(BrateTra.GroupRowBackground), brushes);
			AddCustomAttributes(typeof(BrateTra), nameof(BrateTra.HeaderGridLinesBrush), brushes);
			AddCustomAttributes(typeof(BrateTra), nameof(BrateTra.HeadersVisibility), layout);
			AddCustomAttributes(typeof(BrateTra), nameof(BrateTra.HorizontalScrollBarVisibility), layout);
			// data
			data = CategoryAttribute.Data;
			AddCustomAttributes(typeof(BrateTra), nameof(BrateTra.ItemsSource), data);
			AddCustomAttributes(typeof(BrateTra), nameof(BrateTra.KeepCurrentVisible), behavior);
			AddCustomAttributes(typeof(BrateTra), nameof(BrateTra.Marquee), appearance);
			AddCustomAttributes(typeof(BrateTra), nameof(BrateTra.MaxColumnWidth), behavior);
			AddCustomAttributes(typeof(BrateTra), nameof(BrateTra.MaxRowHeight), behavior);
			AddCustomAttributes(typeof(BrateTra), nameof(BrateTra.MinColumnWidth), behavior);
			AddCustomAttributes(typeof(BrateTra), nameof(BrateTra.MinRowHeight), behavior);
			AddCustomAttributes(typeof(BrateTra), nameof(BrateTra.RowBackground), brushes);
			AddCustomAttributes(typeof(BrateTra), nameof(BrateTra.RowHeaderBackground), brushes);
			AddCustomAttributes(typeof(BrateTra), nameof(BrateTra.RowHeaderSelectedBackground), brushes);
			AddCustomAttributes(typeof(BrateTra), nameof(BrateTra.Rows), layout);
			// BrowsableAttribute.No takes the place of a category for ScrollPosition and
			// Selection, so these are hidden from the property browser rather than grouped.
			AddCustomAttributes(typeof(BrateTra), nameof(BrateTra.ScrollPosition), BrowsableAttribute.No);
			AddCustomAttributes(typeof(BrateTra), nameof(BrateTra.Selection), BrowsableAttribute.No);
			AddCustomAttributes(typeof(BrateTra), nameof(BrateTra.SelectionBackground), brushes);
			AddCustomAttributes(typeof(BrateTra), nameof(BrateTra.SelectionMode), behavior);
			AddCustomAttributes(typeof(BrateTra), nameof(BrateTra.GroupRowPosition), behavior);
			AddCustomAttributes(typeof(BrateTra), nameof(BrateTra.ShowMarquee), behavior);
			AddCustomAttributes(typeof(BrateTra), nameof(BrateTra.TopLeftCellBackground), brushes);
			AddCustomAttributes(typeof(BrateTra), nameof(BrateTra.TreeIndent), layout);
			AddCustomAttributes(typeof(BrateTra), nameof(BrateTra.VerticalScrollBarVisibility), layout);
			// Both font weights are hidden on the grid, and likewise on RowCol below, while
			// RowCol's other font properties stay visible under Appearance.
			AddCustomAttributes(typeof(BrateTra), nameof(BrateTra.FontWeight), BrowsableAttribute.No);
			AddCustomAttributes(typeof(BrateTra), nameof(BrateTra.HeaderFontWeight), BrowsableAttribute.No);
			// RowCol
			AddCustomAttributes(typeof(RowCol), nameof(RowCol.AllowDragging), behavior);
			AddCustomAttributes(typeof(RowCol), nameof(RowCol.AllowResizing), behavior);
			AddCustomAttributes(typeof(RowCol), nameof(RowCol.AllowMerging), behavior);
			AddCustomAttributes(typeof(RowCol), nameof(RowCol.Background), brushes);
			AddCustomAttributes(typeof(RowCol), nameof(RowCol.FontFamily), appearance);
			AddCustomAttributes(typeof(RowCol), nameof(RowCol.FontSize), appearance);
			AddCustomAttributes(typeof(RowCol), nameof(RowCol.FontStyle), appearance);
			AddCustomAttributes(typeof(RowCol), nameof(RowCol.Foreground), brushes);
			AddCustomAttributes(typeof(RowCol), nameof(RowCol.HeaderBackground), brushes);
			AddCustomAttributes(typeof(RowCol), nameof(RowCol.HeaderFontFamily), appearance);
			AddCustomAttributes(typeof(RowCol), nameof(RowCol.HeaderFontSize), appearance);
			AddCustomAttributes(typeof(RowCol), nameof(RowCol.HeaderFontStyle), appearance);
			AddCustomAttributes(typeof(RowCol), nameof(RowCol.HeaderForeground), brushes);
			AddCustomAttributes(typeof(RowCol), nameof(RowCol.HeaderHorizontalAlignment), layout);
			AddCustomAttributes(typeof(RowCol), nameof(RowCol.FontWeight), BrowsableAttribute.No);
			AddCustomAttributes(typeof(RowCol), nameof(RowCol.HeaderFontWeight), BrowsableAttribute.No);
			AddCustomAttributes(typeof(RowCol), nameof(RowCol.HeaderVerticalAlignment), layout);
			AddCustomAttributes(typeof(RowCol), nameof(RowCol.HorizontalAlignment), layout);
			AddCustomAttributes(typeof(RowCol), nameof(RowCol.IsReadOnly), behavior);
			AddCustomAttributes(typeof(RowCol), nameof(RowCol.Selected), BrowsableAttribute.No);
			AddCustomAttributes(typeof(RowCol), nameof(RowCol.VerticalAlignment), layout);
			AddCustomAttributes(typeof(RowCol), nameof(RowCol.Visible), appearance);
			// Column
			AddCustomAttributes(typeof(Column), nameof(Column.CellEditingTemplate), layout);
			AddCustomAttributes(typeof(Column), nameof(Column.AllowSorting), behavior);
			AddCustomAttributes(typeof(Column), nameof(Column.AutoGenerated), BrowsableAttribute.No);
			AddCustomAttributes(typeof(Column), nameof(Column.Binding), data);
			AddCustomAttributes(typeof(Column), nameof(Column.CellTemplate), layout);
			AddCustomAttributes(typeof(Column), nameof(Column.ColumnName), data);
			AddCustomAttributes(typeof(Column), nameof(Column.Header), data);
			AddCustomAttributes(typeof(Column), nameof(Column.PropertyInfo), BrowsableAttribute.No);
			AddCustomAttributes(typeof(Column), nameof(Column.ValueConverter), data);
		}
	}
	// Define the buil-in initializer
	class BrateTraInitializer : DefaultInitializer
	{
		/// <summary>
		/// Called for a newly created item. The base defaults are applied first so that the three
		/// clears afterwards remove any Margin or alignment values they set, which leaves those
		/// properties unset in the markup.
		/// </summary>
		public override void InitializeDefaults(ModelItem item)
		{
			base.InitializeDefaults(item);
			// These property names are plain strings, unlike the nameof calls above, so renaming
			// one of these properties is not caught at compile time.
			item.Properties["Margin"].ClearValue();
			item.Properties["HorizontalAlignment"].ClearValue();
			item.Properties["VerticalAlignment"].ClearValue();
		}
	}
}
