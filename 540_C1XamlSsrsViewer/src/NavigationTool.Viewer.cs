// The half of NavigationTool (a partial class, NavigationTool.cs) that the part lacks: the instance OnViewerChanged the
// Viewer property's callback calls. Written from the half that exists: the buttons follow the viewer's page on its
// layout passes (Viewer_LayoutUpdated).
using Windows.UI.Xaml;

namespace C1.Xaml.SsrsViewer
{
    public partial class NavigationTool
    {
        private void OnViewerChanged(DependencyPropertyChangedEventArgs e)
        {
            var oldViewer = e.OldValue as C1SsrsViewer;
            if (oldViewer != null)
                oldViewer.LayoutUpdated -= Viewer_LayoutUpdated;
            var newViewer = e.NewValue as C1SsrsViewer;
            if (newViewer != null)
                newViewer.LayoutUpdated += Viewer_LayoutUpdated;
            Update();
        }
    }
}
