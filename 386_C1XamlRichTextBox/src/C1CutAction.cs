// Written from its caller (the cut menu tool), as the paste action beside it: this part's cut action stands in no part.
namespace C1.Xaml.RichTextBox
{
    internal class C1CutAction
    {
        internal static void Do(C1RichTextBox rtb)
        {
            if (rtb != null && !rtb.IsReadOnly)
            {
                rtb.ClipboardCut();
            }
        }
    }
}
