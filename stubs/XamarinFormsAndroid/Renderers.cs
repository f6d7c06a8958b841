// A plain stand-in for Xamarin.Forms.Platform.Android's renderer bases, their Android half (the shared half is
// stubs/XamarinFormsShared/Renderers.cs): the renderer is an Android view group made with a Context, hosting the
// native control made by its subclass as a child view; Platform makes a renderer with a Context; FileImageSourceHandler
// loads an image file. Called members only.
using Android.Content;
using NView = Android.Views.View;
using NViewGroup = Android.Views.ViewGroup;

namespace Xamarin.Forms.Platform.Android
{
    public abstract partial class ViewRenderer<TView, TNativeView> : NViewGroup, IVisualElementRenderer
        where TView : Xamarin.Forms.View where TNativeView : NView
    {
        protected ViewRenderer(Context context) : base(context)
        {
        }

        NView IVisualElementRenderer.View => this;

        void RemoveNative(TNativeView control) => RemoveView(control);

        void AddNative(TNativeView control) => AddView(control);

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                ReleaseElement();
            base.Dispose(disposing);
        }
    }

    public static partial class Platform
    {
        /// <summary>Makes the renderer registered for the element's type with the given context and gives it the element.</summary>
        public static IVisualElementRenderer CreateRendererWithContext(VisualElement element, Context context)
        {
            var renderer = MakeRenderer(element, context);
            renderer?.SetElement(element);
            return renderer;
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    /// <summary>Loads a file image source: the file's bytes decoded by the platform's bitmap factory.</summary>
    public sealed class FileImageSourceHandler
    {
        public async System.Threading.Tasks.Task<global::Android.Graphics.Bitmap> LoadImageAsync(ImageSource imagesource, Context context, System.Threading.CancellationToken cancelationToken = default(System.Threading.CancellationToken))
        {
            var file = (imagesource as FileImageSource)?.File;
            if (string.IsNullOrEmpty(file) || !System.IO.File.Exists(file))
                return null;
            using (var stream = System.IO.File.OpenRead(file))
                return await global::Android.Graphics.BitmapFactory.DecodeStreamAsync(stream);
        }
    }
}
