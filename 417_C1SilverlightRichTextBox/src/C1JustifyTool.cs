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
    /// Represents a C1ToggleButtonTool for justifying text.
	/// </summary>
	public class C1JustifyTool : C1ToggleButtonTool<C1TextAlignment?>
	{
		/// <summary>
        /// Initializes a new instance of the C1JustifyTool.
		/// </summary>
		public C1JustifyTool()
		{
			// set default style
			DefaultStyleKey = typeof(C1JustifyTool);

			// set tooltip
			this.SetToolTip(Silverlight.RichTextBox.Resources.C1_Silverlight_RichTextBox_Toolbar.Paragraph_Justify);
		}

        /// <summary>
        /// Sets the specified range value.
        /// </summary>
        /// <param name="range">The range.</param>
        /// <param name="value">The value.</param>
        protected override void SetValue(C1TextRange range, C1TextAlignment? value)
        {
            range.TextAlignment = value;
        }

        /// <summary>
        /// Gets the specified range value.
        /// </summary>
        /// <param name="range">The range.</param>
        /// <returns>Returns the value.</returns>
        protected override C1TextAlignment? GetValue(C1TextRange range)
        {
            return range.TextAlignment;
        }

        /// <summary>
        /// Gets the checked value.
        /// </summary>
        protected override C1TextAlignment? CheckedValue
        {
            get { return C1TextAlignment.Justify; }
        }

        /// <summary>
        /// Gets the un checked value.
        /// </summary>
        protected override C1TextAlignment? UnCheckedValue
        {
            get { return C1TextAlignment.Left; }
        }
	}
}
