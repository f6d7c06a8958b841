/*
 * Forwards clicks on two template buttons to zoom calls on an attached viewer. The viewer comes
 * from a dependency property, so it can be bound, and the buttons are looked up by name when the
 * template is applied. A button missing from the template is skipped, and clicks do nothing while
 * no viewer is set.
 */
using System;
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Navigation;

namespace C1.Xaml.SsrsViewer
{
    /// <summary>
    /// The template should supply Button elements with these two names.
    /// </summary>
    [TemplatePart(Name = ZoomInElementName, Type = typeof(Button))]
    [TemplatePart(Name = ZoomOutElementName, Type = typeof(Button))]
    public class ZoomTool : Control
    {
        public static readonly DependencyProperty ViewerProperty =
            DependencyProperty.Register("Viewer", typeof(C1SsrsViewer),
          typeof(ZoomTool), new PropertyMetadata(null));

        public C1SsrsViewer Viewer
        {
            get { return (C1SsrsViewer)GetValue(ViewerProperty); }
            set { SetValue(ViewerProperty, value); }
        }
        internal const string ZoomInElementName = "buttonZoomIn";
        internal const string ZoomOutElementName = "buttonZoomOut";
        internal Button _btnZoomIn;
        internal Button _btnZoomOut;

        public ZoomTool()
        {
            // Links the control to the default style keyed on this type, and so to its template.
            this.DefaultStyleKey = typeof(ZoomTool);
        }

        protected override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            this._btnZoomIn = this.GetTemplateChild(ZoomInElementName) as Button;
            if (_btnZoomIn != null)
            {
                // The viewer is read at click time, so one assigned after the template is applied
                // still gets the zoom, which is awaited without blocking the UI thread.
                _btnZoomIn.Click += async (s, a) =>
                {
                    if (Viewer != null)
                    {
                        await Viewer.ZoomIn();
                    }
                };
            }

            this._btnZoomOut = this.GetTemplateChild(ZoomOutElementName) as Button;
            if (_btnZoomOut != null)
            {
                _btnZoomOut.Click += async (s, a) =>
                {
                    if (Viewer != null)
                    {
                        await Viewer.ZoomOut();
                    }
                };
            }
        }
    }
}
