/*
 * Fills the Visual Studio designer's attribute table for the grid controls in one overridden hook.
 * It attaches the BrateTraInitializer and ColorSchemeMenuProvider features to BrateTra. It sorts
 * the public properties of BrateTra, RowCol and Column into Properties-window categories: the
 * stock Behavior, Layout, Data and Appearance, plus a custom "Brushes" category. It hides some
 * properties with BrowsableAttribute.No. Each AddCustomAttributes call attaches one attribute to
 * one member.
 */
using System.ComponentModel;
using System.Resources;


using Microsoft.Windows.Design.Features;
using Microsoft.Windows.Design.Model;
using Microsoft.Windows.Design.Metadata;

namespace C1.Xaml.FlexGrid.Design
{
	/// <summary>
	/// Provides an attribute table for the assembly containing the Out-Of-Box Experience design-time instructions for the Visual Studio designer.
	/// </summary>
	public class ProvideAttributeTable : ProvideAttributeTableBase
	{	
		/// <summary>
		/// Used to add attributes to controls, members or events.
		/// <para>To add attributes to a control, properties or events, use the AddCustomAttributes method and pass in the control you wish to target and the attributes:</para>
		/// <example>
		/// <code>
		/// AddCustomAttributes&lt;MyControl&gt;(new CategoryAttribute("MyCategory"));
		/// AddCustomAttributes&lt;MyControl&gt;(x => x.FirstName, new DisplayNameAttribute("First Name"));
		/// </code>
		/// </example>
		/// </summary>
		protected override void AttributeTableHook()
		{
			Main<BrateTra>();
			Main<C1FlexComboBox>();
			

			NoBrowsable <GridPanel>();

			// The initializer resets layout defaults when the grid is dropped on a surface, and
			// the menu provider adds the colour scheme context menu. Both are attached only to
			// BrateTra.
			AddCustomAttributes<BrateTra>(new FeatureAttribute(typeof(BrateTraInitializer )));
			// The designer finds feature providers through FeatureAttribute and creates them from
			// the type given. Removing either line turns that feature off for BrateTra.
			AddCustomAttributes<BrateTra>(new FeatureAttribute(typeof(ColorSchemeMenuProvider)));

			// Each category instance is stored once and reused for many properties. The Properties
			// window groups together the properties whose category text is the same.
			var behavior = CategoryAttribute.Behavior;
			var layout = CategoryAttribute.Layout;
			var data = CategoryAttribute.Data;
			var appearance = CategoryAttribute.Appearance;
			// This category is built from a literal, so its text must stay identical everywhere it
			// is used for brush properties to land in one group.
			var brushes = new CategoryAttribute("Brushes");
			
			// The lambda only selects which property gets the attribute; it is never run against a
			// real instance.
			AddCustomAttributes<BrateTra>(x => x.AllowDragging, behavior);
			AddCustomAttributes<BrateTra>(x => x.AllowResizing, behavior);
			AddCustomAttributes<BrateTra>(x => x.ClipboardCopyMode, behavior);

			AddCustomAttributes<BrateTra>(x => x.KeyActionEnter, behavior);
			AddCustomAttributes<BrateTra>(x => x.KeyActionTab, behavior);

			AddCustomAttributes<BrateTra>(x => x.AllowMerging, behavior);
            // Most of the brush property names here are also the keys that ColorSchemeMenuProvider
            // writes by string. Renaming one of these properties means changing both places.
            AddCustomAttributes<BrateTra>(x => x.AlternatingRowBackground, brushes);
			AddCustomAttributes<BrateTra>(x => x.AutoGenerateColumns, behavior);
			AddCustomAttributes<BrateTra>(x => x.Background, brushes);
			AddCustomAttributes<BrateTra>(x => x.CellFactory, layout);
			AddCustomAttributes<BrateTra>(x => x.ColumnHeaderBackground, brushes);
            AddCustomAttributes<BrateTra>(x => x.ColumnHeaderSelectedBackground, brushes);
			AddCustomAttributes<BrateTra>(x => x.Columns, layout);
            AddCustomAttributes<BrateTra>(x => x.CursorBackground, brushes);
            AddCustomAttributes<BrateTra>(x => x.EditorBackground, brushes);
            AddCustomAttributes<BrateTra>(x => x.GridLinesBrush, brushes);
            AddCustomAttributes<BrateTra>(x => x.GridLinesVisibility, appearance);
			AddCustomAttributes<BrateTra>(x => x.GroupRowBackground, brushes);
			AddCustomAttributes<BrateTra>(x => x.HeaderGridLinesBrush, brushes);
			AddCustomAttributes<BrateTra>(x => x.HeadersVisibility, layout);
			AddCustomAttributes<BrateTra>(x => x.HorizontalScrollBarVisibility, layout);
			AddCustomAttributes<BrateTra>(x => x.ItemsSource, data);
			AddCustomAttributes<BrateTra>(x => x.KeepCurrentVisible, behavior);
			AddCustomAttributes<BrateTra>(x => x.Marquee, appearance);
			AddCustomAttributes<BrateTra>(x => x.MaxColumnWidth, behavior);
			AddCustomAttributes<BrateTra>(x => x.MaxRowHeight, behavior);
			AddCustomAttributes<BrateTra>(x => x.MinColumnWidth, behavior);
			AddCustomAttributes<BrateTra>(x => x.MinRowHeight, behavior);
            AddCustomAttributes<BrateTra>(x => x.RowBackground, brushes);
            AddCustomAttributes<BrateTra>(x => x.RowHeaderBackground, brushes);
            AddCustomAttributes<BrateTra>(x => x.RowHeaderSelectedBackground, brushes);
            AddCustomAttributes<BrateTra>(x => x.Rows, layout);
			// BrowsableAttribute.No hides the property from the Properties window only; it can
			// still be set in XAML or in code.
			AddCustomAttributes<BrateTra>(x => x.ScrollPosition, BrowsableAttribute.No);
			AddCustomAttributes<BrateTra>(x => x.Selection, BrowsableAttribute.No);
            AddCustomAttributes<BrateTra>(x => x.SelectionBackground, brushes);
            AddCustomAttributes<BrateTra>(x => x.SelectionMode, behavior);

			AddCustomAttributes<BrateTra>(x => x.GroupRowPosition, behavior);
			AddCustomAttributes<BrateTra>(x => x.ShowMarquee, behavior);
            AddCustomAttributes<BrateTra>(x => x.TopLeftCellBackground, brushes);
            AddCustomAttributes<BrateTra>(x => x.TreeIndent, layout);
			AddCustomAttributes<BrateTra>(x => x.VerticalScrollBarVisibility, layout);

			// FontWeight and HeaderFontWeight are hidden on BrateTra here and on RowCol further
			// down.
			AddCustomAttributes<BrateTra>(x => x.FontWeight, BrowsableAttribute.No);
			AddCustomAttributes<BrateTra>(x => x.HeaderFontWeight, BrowsableAttribute.No);

			// RowCol members get their categories separately from BrateTra, even where the
			// property names are the same, and they reuse the same category instances.
			AddCustomAttributes<RowCol>(x => x.AllowDragging, behavior);
			AddCustomAttributes<RowCol>(x => x.AllowResizing, behavior);
			AddCustomAttributes<RowCol>(x => x.AllowMerging, behavior);
			AddCustomAttributes<RowCol>(x => x.Background, brushes);
			AddCustomAttributes<RowCol>(x => x.FontFamily, appearance);
			AddCustomAttributes<RowCol>(x => x.FontSize, appearance);
			AddCustomAttributes<RowCol>(x => x.FontStyle, appearance);
			AddCustomAttributes<RowCol>(x => x.Foreground, brushes);
			AddCustomAttributes<RowCol>(x => x.HeaderBackground, brushes);
			AddCustomAttributes<RowCol>(x => x.HeaderFontFamily, appearance);
			AddCustomAttributes<RowCol>(x => x.HeaderFontSize, appearance);
			AddCustomAttributes<RowCol>(x => x.HeaderFontStyle, appearance);
			AddCustomAttributes<RowCol>(x => x.HeaderForeground, brushes);
			AddCustomAttributes<RowCol>(x => x.HeaderHorizontalAlignment, layout);
			AddCustomAttributes<RowCol>(x => x.FontWeight, BrowsableAttribute.No);
			AddCustomAttributes<RowCol>(x => x.HeaderFontWeight, BrowsableAttribute.No);
			AddCustomAttributes<RowCol>(x => x.HeaderVerticalAlignment, layout);
			AddCustomAttributes<RowCol>(x => x.HorizontalAlignment, layout);
			AddCustomAttributes<RowCol>(x => x.IsReadOnly, behavior);
			AddCustomAttributes<RowCol>(x => x.Selected, BrowsableAttribute.No);
			AddCustomAttributes<RowCol>(x => x.VerticalAlignment, layout);
			AddCustomAttributes<RowCol>(x => x.Visible, appearance);

			AddCustomAttributes<Column>(x => x.CellEditingTemplate, layout);
            AddCustomAttributes<Column>(x => x.AllowSorting, behavior);
            AddCustomAttributes<Column>(x => x.AutoGenerated, BrowsableAttribute.No);
			AddCustomAttributes<Column>(x => x.Binding, data);
			AddCustomAttributes<Column>(x => x.CellTemplate, layout);
			AddCustomAttributes<Column>(x => x.ColumnName, data);
			AddCustomAttributes<Column>(x => x.Header, data);
			AddCustomAttributes<Column>(x => x.PropertyInfo, BrowsableAttribute.No);
			AddCustomAttributes<Column>(x => x.ValueConverter, data);
            
        }
        
	}
}
