using C1.WPF.RichTextBox.Documents;
using System.Linq;
using System.Windows.Media;
using RR = C1.WPF.RichTextBox.Ribbon.Resources.Resources;

namespace C1.WPF.RichTextBox.Ribbon
{
    /// <summary>
    /// This tool allows you to set the background color of the paragraphs contained in the C1RichTextBox. 
    /// </summary>
    public class C1ParagraphColorTool : RichTextBoxColorTool
    {
        /// <summary>
        /// Constructor for C1ParagraphColorTool.
        /// </summary>
        public C1ParagraphColorTool()
        {
            this.DefaultStyleKey = typeof(C1ParagraphColorTool);
            this.UpdateLabel();
        }

        /// <summary>
        /// Updates the label of the tool.
        /// </summary>
        public override void UpdateLabel()
        {
            this.Label = RR.Paragraph_ParagraphColor;
            this.Description = RR.Paragraph_ParagraphColor;
        }

        /// <summary>
        /// Changes the paragraphs background color to specified Brush.
        /// </summary>
        /// <param name="range">Text range.</param>
        /// <param name="brush">Brush.</param>
        protected override void SetValue(C1TextRange range, Brush brush)
        {
            // If either end is in a run, the color normally goes on the selected text's inline
            // background.
            if (range.Start.Element is C1Run || range.End.Element is C1Run)
            {
                // Exception: if the start has no previous sibling and the end has no next sibling,
                // and the range spans exactly one table cell, the cell is colored instead.
                if(range.Start.Element.PreviousSibling == null && range.End.Element.NextSibling == null)
                {
                    if(range.Cells.Count() == 1)
                    {
                        // A collapsed range at offset 0 of that cell makes BlockBackground target
                        // the cell rather than the text.
                        range = new C1TextRange(new C1TextPointer(range.Cells.ToList()[0], 0), new C1TextPointer(range.Cells.ToList()[0], 0));
                        range.BlockBackground = brush;
                        return;
                    }
                }
                range.InlineBackground = brush;
            }
            else
            {
                // A selection that does not end in a run gets block backgrounds.
                range.BlockBackground = brush;
            }
        }
    }
}
