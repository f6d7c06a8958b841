using C1.WPF.Core;
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Documents;

namespace C1.WPF.Core
{
    // list of inline runs built from text spans with optional color and font
    internal class FormattedString : List<System.Windows.Documents.Inline>
    {
        // add text to the string, optionally overriding the color and/or font
        public void AddSpan(string text, System.Windows.Media.Brush foreground = null, C1Font font = null)
        {
            // The text is assigned as given; a null text yields an empty run.
            var run = new System.Windows.Documents.Run
            {
                Text = text
            };

            if (foreground != null)
            {
                run.Foreground = foreground;
            }

            // we set inline properties because setting the C1Font causes issues with textblocks
            // as these always inherit the parent's textblock styling.
            if (font != null)
            {
                // A blank family name is skipped, so the run keeps the family inherited from its
                // parent.
                if (!string.IsNullOrWhiteSpace(font.FontFamily))
                    run.FontFamily = new FontFamily(font.FontFamily);
                // NaN marks an unset size; leaving FontSize unset keeps the inherited size.
                if (!double.IsNaN(font.FontSize))
                    run.FontSize = font.FontSize;
                // Weight and style are always written when a font is given, so they override what
                // the run would inherit.
                run.FontWeight = font.FontWeight;
                run.FontStyle = font.FontStyle;
            }

            this.Add(run);
        }
    }
}
