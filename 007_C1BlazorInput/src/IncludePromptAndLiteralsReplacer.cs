/*
 * Rebuilds masked text position by position. It keeps every character under a masking element of a
 * visible, non-separator segment, including literals and unfilled prompts.
 */
using System.Linq;
using System.Text;

namespace C1.Blazor.Input
{
    internal class IncludePromptAndLiteralsReplacer : MaskReplacer
    {
        public IncludePromptAndLiteralsReplacer(C1MaskedTextBox c1MaskedTextBox)
            : base(c1MaskedTextBox)
        {
        }

        public override string Replace(string input)
        {
            // Null or empty input yields an empty string.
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
                    // Positions beyond the input's length are skipped rather than padded, so a
                    // short input gives a shorter result.
                    if (input.Length > element.GlobalIndex)
                    {
                        char ch = input[element.GlobalIndex];
                        sb.Append(ch);
                    }
                }
            }

            return sb.ToString();
        }
    }
}
