// The trigger position and column options that the combo box extender names (C1ComboBoxExtender: its TriggerPosition
// option, default Right, and its Columns list); stand in no part, written here from that caller. A column is written
// into the widget's "columns" option as {"name":...,"width":...}, as the wijcombobox reads it for multi-column items
// (C1ComboBoxItem.Cells).
using System.ComponentModel;

namespace C1.Web.Wijmo.Extenders.C1ComboBox
{
	/// <summary>The side of the combo box where its drop-down button stands.</summary>
	public enum TriggerPosition
	{
		Left,
		Right
	}

	/// <summary>A column of a multi-column combo box.</summary>
	public class C1ComboBoxColumn : Settings
	{
		/// <summary>The column's header text.</summary>
		[WidgetOption]
		[DefaultValue(null)]
		public string Name { get; set; }

		/// <summary>The column's width in pixels; 0 leaves it to the widget.</summary>
		[WidgetOption]
		[DefaultValue(0)]
		public int Width { get; set; }
	}
}
