using System.Linq;
using System.Windows.Media;
using C1.Silverlight.RichTextBox.Documents;
using C1.Silverlight.RichTextBox.Resources;

namespace C1.Silverlight.RichTextBox
{
    /// <summary>
    /// Sets the background color of either the selected text or the enclosing block, depending on
    /// what the selection covers.
    /// </summary>
    public class C1ParagraphColorTool : C1ColorTool
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public C1ParagraphColorTool()
            : base()
        {
            DefaultStyleKey = typeof(C1ParagraphColorTool);
            this.SetToolTip(C1_Silverlight_RichTextBox_Toolbar.Paragraph_ParagraphColor);
        }

        /// <summary>
        /// Sets the background of the range.
        /// </summary>
        /// <param name="range">Range on which the value is set.</param>
        /// <param name="brush">Value to be set.</param>
        protected override void SetValue(C1TextRange range, Brush brush)
        {
            // A selection that ends in a run is coloured inline, unless it covers an entire single
            // table cell.
            if (range.Start.Element is C1Run || range.End.Element is C1Run)
            {
                // The selection touches both the first and last element of its parent.
                if (range.Start.Element.PreviousSibling == null && range.End.Element.NextSibling == null)
                {
                    if (range.Cells.Count() == 1)
                    {
                        // A collapsed range at the start of the only cell makes BlockBackground
                        // colour that cell instead of the text.
                        range = new C1TextRange(new C1TextPointer(range.Cells.ToList()[0], 0), new C1TextPointer(range.Cells.ToList()[0], 0));
                        range.BlockBackground = brush;
                        return;
                    }
                }
                range.InlineBackground = brush;
            }
            else
            {
                // Selections made of blocks only get a block background.
                range.BlockBackground = brush;
            }
        }
    }
}
