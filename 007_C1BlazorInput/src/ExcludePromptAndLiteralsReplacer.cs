/*
 * Reduces masked text to the characters the user typed. It walks the mask box's visible,
 * non-separator segments and keeps only non-literal positions whose character differs from that
 * element's prompt.
 */
using System.Linq;
using System.Text;

namespace C1.Blazor.Input
{
    internal class ExcludePromptAndLiteralsReplacer : MaskReplacer
    {
        public ExcludePromptAndLiteralsReplacer(C1MaskedTextBox c1MaskedTextBox)
            : base(c1MaskedTextBox)
        {
        }

        public override string Replace(string input)
        {
            // Null or empty input gives an empty string, never null.
            if (string.IsNullOrEmpty(input))
            {
                return "";
            }

            StringBuilder sb = new StringBuilder();

            var visibleSegments = from segment in C1MaskedTextBox.Segments
                                  where !segment.IsSeparator && segment.Visible
                                  select segment;

            foreach (var segment in visibleSegments)
            {
                foreach (var element in segment.MaskingElements)
                {
                    if (!element.LiteralElement)
                    {
                        // The input is indexed by each element's global position, and positions
                        // past its end are skipped. For example, with prompt "_" and three
                        // non-literal elements at 0, 1 and 2, "1_3" yields "13".
                        if (input.Length > element.GlobalIndex && input[element.GlobalIndex].ToString() != element.Prompt)
                        {
                            char ch = input[element.GlobalIndex];
                            sb.Append(ch);
                        }
                    }
                }
            }

            return sb.ToString();
        }
    }
}
