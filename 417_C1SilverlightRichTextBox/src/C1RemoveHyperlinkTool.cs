using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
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
    /// Represents a C1ButtonTool use to remove hyperlinks.
    /// </summary>
	public class C1RemoveHyperlinkTool : C1ButtonTool
    {
        /// <summary>
        /// Initializes a new instance of the C1RemoveHyperlinkTool.
        /// </summary>
		public C1RemoveHyperlinkTool()
			: base()
		{
			// set default style
			DefaultStyleKey = typeof(C1RemoveHyperlinkTool);

			// set tooltip
			this.SetToolTip(Silverlight.RichTextBox.Resources.C1_Silverlight_RichTextBox_Toolbar.Insert_RemoveHyperlink);
		}

        /// <summary>
        /// Removes the Hyperlink for the specified range.
        /// </summary>
        /// <param name="range">The text range.</param>
        protected override void Do(C1TextRange range)
        {
            foreach (var subRange in range.EditRanges)
            {
                subRange.RemoveHyperlinks();
            }
        }
	}
}
