/*
 * Returns the input unchanged, so every prompt and literal character stays in the text.
 */
namespace C1.Blazor.Input
{
    internal class EmptyMaskReplacer : MaskReplacer
    {
        public EmptyMaskReplacer(C1MaskedTextBox c1MaskedTextBox)
            : base(c1MaskedTextBox)
        {
        }

        public override string Replace(string input)
        {
            return input;
        }
    }
}
