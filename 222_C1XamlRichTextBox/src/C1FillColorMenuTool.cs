/*
 * Applies a fill brush from the colour tool to the selection, as either a run's inline background
 * or a block background. The constructor seeds Tag with a blue brush and shows the same brush in
 * the header. SetValue decides on each call whether the target is text or a whole cell.
 */
using System;
using System.Linq;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;
using Windows.UI;
using C1.Silverlight.RichTextBox;
using C1.Xaml.RichTextBox.Documents;

namespace C1.Xaml.RichTextBox
{
	/// <summary>
	/// Applies FillColor to the selected nodes.
	/// </summary>
	public class C1FillColorMenuTool : C1ApplyColorMenuTool
	{
		public C1FillColorMenuTool()
		{
			DefaultStyleKey = typeof(C1FillColorMenuTool);
			// The header's Color is read from Tag, so Tag must be set before the header is built.
			Tag = new SolidColorBrush(Colors.Blue);
			Header = new C1ApplyColorMenuToolHeader 
			{ 
				Text = C1.Silverlight.RichTextBox.Resources.C1_Silverlight_RichTextBox_Toolbar.Tools_FillColor_Header,
				Color = Tag as Brush,
			};
		}

		protected override void SetValue(C1TextRange range, Brush brush)
		{
            if (range.Start.Element is C1Run || range.End.Element is C1Run)
            {
                // Holds only when the start element has no previous sibling and the end element
                // has no next sibling, so the range spans its container from edge to edge.
                if (range.Start.Element.PreviousSibling == null && range.End.Element.NextSibling == null)
                {
                    // A selection reaching both edges of its only cell colours the whole cell; elsewhere the
                    // run's inline background is set.
                    if (range.Cells.Count() == 1)
                    {
                        // A collapsed range at offset 0 of the single cell makes BlockBackground
                        // apply to that cell rather than to the text inside it.
                        range = new C1TextRange(
                            new C1TextPointer(range.Cells.ToList()[0], 0), 
                            new C1TextPointer(range.Cells.ToList()[0], 0));                        
                        range.BlockBackground = brush;
                        return;
                    }
                }
                range.InlineBackground = brush;
            }
            else
                range.BlockBackground = brush;
		}
	}
}
