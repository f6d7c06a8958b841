using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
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
	/// Represents a C1ColorTool for changing the font color.
	/// </summary>
	public class C1FontColorTool : C1ColorTool
    {
        /// <summary>
        /// Initializes a new instance of the C1FontColorTool.
        /// </summary>
		public C1FontColorTool() : base()
		{
			// set default style
			DefaultStyleKey = typeof(C1FontColorTool);

			// set tooltip
			this.SetToolTip(Silverlight.RichTextBox.Resources.C1_Silverlight_RichTextBox_Toolbar.Font_FontColor);
		}

        /// <summary>
        /// Sets the color of the specified text range.
        /// </summary>
        /// <param name="range">The text range.</param>
        /// <param name="brush">The brush.</param>
        protected override void SetValue(C1TextRange range, Brush brush)
        {
            range.Foreground = brush;
        }
	}
}
