using C1.Xaml.RichTextBox.Documents;
using System;
using System.Linq;
using C1.Silverlight.RichTextBox.Resources;

namespace C1.Xaml.RichTextBox
{
	/// <summary>
	/// A togglable toolbar tool that allows user to specify the right alignment of the text.
	/// </summary>
	public class C1RightAlignMenuTool : C1ToggleMenuTool
	{
		C1TextAlignment? _effectiveValue;
		/// <summary>
		/// Creates a new instance of C1RightAlignMenuTool.
		/// </summary>
		public C1RightAlignMenuTool() : base()
		{
			this.DefaultStyleKey = typeof(C1RightAlignMenuTool);
			this.IsAlignTool = true;
		}
		/// <summary>
		/// Performs the tool's action.
		/// </summary>
		/// <param name="range">The range to apply the tool's action.</param>
		protected override void SetValue(C1TextRange range)
		{
			this.SetEffectiveValue();
			C1RightAlignAction.SetTextAlignment(range, _effectiveValue);
		}
		/// <summary>
		/// Determines tool's effective value.
		/// </summary>
		protected override void SetEffectiveValue()
		{
			_effectiveValue = (this.IsChecked)
				? C1TextAlignment.Left
				: C1TextAlignment.Right;
		}
		/// <summary>
		/// Updates the status of the tool.
		/// </summary>
		public override void Update()
		{
			if (this.RichTextBox != null)
			{
				C1Table table = this.RichTextBox.Selection.Table;

				if (table != null && table.IsSelected && IsAlignTool)
				{
					IsChecked = C1TextAlignment.Right.Equals(this.RichTextBox.Selection.Table.TableAlignment);
				}
				else
				{
					IsChecked = this.RichTextBox.EditRanges.All(r => C1TextAlignment.Right.Equals(r.TextAlignment));
				}
			}
		}
	}
}
