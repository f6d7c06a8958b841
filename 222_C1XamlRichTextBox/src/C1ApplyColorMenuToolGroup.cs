using System;
using System.Linq;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using C1.Xaml;
using C1.Silverlight.RichTextBox.Resources;

namespace C1.Xaml.RichTextBox
{
	/// <summary>
	/// The group applies no color itself; its header shows the color of the selected item.
	/// </summary>
	public class C1ApplyColorMenuToolGroup : C1ApplyColorMenuTool
	{
		public C1ApplyColorMenuToolGroup()
		{
			DefaultStyleKey = typeof(C1ApplyColorMenuToolGroup);
		}

		/// <summary>
		/// Handles a click on the group; the group itself applies nothing.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="C1.Xaml.SourcedEventArgs"/> instance containing the event data.</param>
		protected override void OnClick(object sender, SourcedEventArgs e)
		{
		}

		/// <summary>
		/// Sets a background to the text range.
		/// </summary>
		/// <param name="range">Text range.</param>
		/// <param name="brush">Backgound value.</param>
		protected override void SetValue(C1.Xaml.RichTextBox.Documents.C1TextRange range, Brush brush)
		{
		}

		/// <summary>
		/// This member overrides <see cref="M:C1.Xaml.RichTextBox.C1FormattingMenuTool.OnSelectedIndexChanged" />.
		/// </summary>
		/// <param name="oldValue">The old value.</param>
		protected override void OnSelectedIndexChanged(int oldValue)
		{
			// The header is rebuilt whenever the chosen item changes.
			base.OnSelectedIndexChanged(oldValue);
			SetHeader();
		}

		/// <summary>
		/// This member overrides <see cref="M:C1.Xaml.RichTextBox.C1MenuTool.OnItemsChanged" />.
		/// </summary>
		/// <param name="e">The event data.</param>
		protected override void OnItemsChanged(object e)
		{
			base.OnItemsChanged(e);
			// The header is also rebuilt when items change, since the selected index may now point
			// at a different item.
			SetHeader();
		}

		/// <summary>
		/// Sets the header.
		/// </summary>
		private void SetHeader()
		{
			// An out-of-range index, or an item that is not a color tool with a color header,
			// leaves the current header unchanged.
			if (Items.Count <= 0 || SelectedIndex < 0 || SelectedIndex >= Items.Count) return;
			var selectedItem = Items[SelectedIndex] as C1ApplyColorMenuTool;
			if (selectedItem == null) return;
			var header = selectedItem.Header as C1ApplyColorMenuToolHeader;
			if (header == null) return;
			// The text comes from the group's ToolTip and the color from the selected item, so
			// ToolTip must be set before items are added.
			Header = new C1ApplyColorMenuToolHeader
			{
				Text = ToolTip.ToString(),
				Color = header.Color
			};
		}
	}
}
