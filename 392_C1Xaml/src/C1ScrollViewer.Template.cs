// Written from its caller (in no part): the hook that C1ScrollViewer.OnApplyTemplate runs before it looks up the
// new template's parts (its generated half, which no part holds). The old ScrollViewer part stops updating the
// CanScroll flags: InitializeScrollViewerPart hooks LayoutUpdated on each template's part.
namespace C1.Xaml
{
    public partial class C1ScrollViewer
    {
        private void OnBeforeApplyTemplate()
        {
            if (_elementScrollViewer != null)
                _elementScrollViewer.LayoutUpdated -= _elementScrollViewer_LayoutUpdated;
        }
    }
}
