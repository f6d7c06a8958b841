// A plain stand-in for Xamarin.Forms.Platform.iOS's renderer bases, their UIKit half (the shared half is
// stubs/XamarinFormsShared/Renderers.cs): the renderer is a UIKit view hosting the native control as a subview.
// Called members only.
using UIKit;

namespace Xamarin.Forms.Platform.iOS
{
    public partial class ViewRenderer<TView, TNativeView> : UIView, IVisualElementRenderer
        where TView : View where TNativeView : UIView
    {
        public UIView NativeView => this;

        void RemoveNative(TNativeView control) => control.RemoveFromSuperview();

        void AddNative(TNativeView control) => AddSubview(control);

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                ReleaseElement();
            base.Dispose(disposing);
        }
    }

    public static partial class Platform
    {
        /// <summary>No renderer stands for an element type that none is registered for.</summary>
        static IVisualElementRenderer DefaultRenderer(VisualElement element) => null;
    }
}
