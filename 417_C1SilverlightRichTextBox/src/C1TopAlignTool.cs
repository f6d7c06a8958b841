using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;


#if SILVERLIGHT
using C1.Silverlight.FlexGrid;
using C1.Silverlight.RichTextBox;
using C1.Silverlight.RichTextBox.Commands;
using C1.Silverlight.RichTextBox.Documents;
using C1.Silverlight; 
using C1.Silverlight.Toolbar;
using C1.Silverlight.Toolbar.Extended;
namespace C1.Silverlight.RichTextBox
#else
namespace C1.WPF.RichTextBox
#endif
{
	/// <summary>
	/// Represents the C1TopAlignTool
	/// </summary>
	public class C1TopAlignTool : C1ToggleButtonTool<C1VerticalAlignment?>
	{
		/// <summary>
        /// Initializes a new instance of the C1TopAlignTool.
		/// </summary>
		public C1TopAlignTool()
			: base()
		{
			// set default style
			DefaultStyleKey = typeof(C1TopAlignTool);

			// set tooltip
			this.SetToolTip(Silverlight.RichTextBox.Resources.C1_Silverlight_RichTextBox_Toolbar.Tools_TopAlign);
		}

		/// <summary>
		/// Updates this tool.
		/// </summary>
		public override void Update()
		{
			base.Update();

			IsEnabled = RichTextBox != null && RichTextBox.Selection.EditRanges.Any(r => r.Cells.Any()) && RichTextBox.IsEnabled && !RichTextBox.IsReadOnly;
		}

		/// <summary>
        /// Sets the specified text range value
		/// </summary>
        /// <param name="range">The text range.</param>
        /// <param name="value">The value.</param>
        protected override void SetValue(C1TextRange range, C1VerticalAlignment? value)
		{
			range.VerticalAlignment = value;
		}

		/// <summary>
		/// Gets the value for the given range.
		/// </summary>
        /// <param name="range">The text range.</param>
        /// <returns>Returns the value.</returns>
		protected override C1VerticalAlignment? GetValue(C1TextRange range)
		{
			return range.VerticalAlignment;
		}

		/// <summary>
		/// Gets the checked value.
		/// </summary>
		protected override C1VerticalAlignment? CheckedValue
		{
			get { return C1VerticalAlignment.Top; }
		}

		/// <summary>
		/// Gets the un checked value.
		/// </summary>
		protected override C1VerticalAlignment? UnCheckedValue
		{
			get { return C1VerticalAlignment.Baseline; }
		}
	}
}
