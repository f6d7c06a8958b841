using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;


#if SILVERLIGHT
#region Ref 
using C1.Silverlight.FlexGrid;
using C1.Silverlight.RichTextBox;
using C1.Silverlight.RichTextBox.Commands;
using C1.Silverlight.RichTextBox.Documents;
using C1.Silverlight;
using C1.Silverlight.Toolbar;
using C1.Silverlight.Toolbar.Extended;
#endregion

namespace C1.Silverlight.RichTextBox
#else
namespace C1.WPF.RichTextBox
#endif
{
    /// <summary>
    /// Represents the C1CenterAlignTool
    /// </summary>
	public class C1CenterAlignTool : C1ToggleButtonTool<C1TextAlignment?>
    {
        /// <summary>
        /// Initializes a new instance of the C1CenterAlignTool
        /// </summary>
		public C1CenterAlignTool()
			: base()
		{
			// set default style
			DefaultStyleKey = typeof(C1CenterAlignTool);

			// set tooltip
			this.SetToolTip(Silverlight.RichTextBox.Resources.C1_Silverlight_RichTextBox_Toolbar.Paragraph_AlignTextCenter);
		}

        /// <summary>
        /// Sets the text alignment for the specified range.
        /// </summary>
        /// <param name="range">The text range.</param>
        /// <param name="value">The alignment.</param>
        protected override void SetValue(C1TextRange range, C1TextAlignment? value)
        {
            range.TextAlignment = value;
        }

        /// <summary>
        /// Gets the text alignment for the specified range.
        /// </summary>
        /// <param name="range">The text range.</param>
        /// <returns>Returns the alignment.</returns>
        protected override C1TextAlignment? GetValue(C1TextRange range)
        {
            return range.TextAlignment;
        }

        /// <summary>
        /// Gets the checked alignment.
        /// </summary>
        protected override C1TextAlignment? CheckedValue
        {
            get { return C1TextAlignment.Center; }
        }

        /// <summary>
        /// Gets the un checked alignment.
        /// </summary>
        protected override C1TextAlignment? UnCheckedValue
        {
            get { return C1TextAlignment.Left; }
        }
	}
}
