// Written from its caller (the presenter's constructor in BaseRichTextPresenter.uwp.cs): the generated half of the
// presenter, which stands in no part, sets the custom default values of the presenter's properties. Its only property
// (Source) keeps the default of its registration (null), so there is none to set.
namespace C1.Xaml.RichTextBox
{
    public partial class C1RichTextPresenter
    {
        private void SetCustomDefaultValues()
        {
        }
    }
}
