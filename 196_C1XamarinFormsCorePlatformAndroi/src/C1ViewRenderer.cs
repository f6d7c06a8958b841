using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

using NBrush = Android.Graphics.Color;
using NContext = Android.Content.Context;
using NView = Android.Views.View;

namespace C1.Xamarin.Forms.Core.Platform.Android
{
    /// <summary>
    /// A ViewRenderer for C1 controls.
    /// </summary>
    public abstract class C1ViewRenderer<X, N> : global::Xamarin.Forms.Platform.Android.ViewRenderer<X, N> where X : View where N : global::Android.Views.View
    {
        /// <summary>
        /// Runs once per closed generic type; it copies license settings to the native library, and
        /// Application.Current must already exist.
        /// </summary>
        static C1ViewRenderer()
        {
            C1.Android.Core.LicenseManager.Key = LicenseManager.Key;
            C1.Android.Core.LicenseManager.ValidProductCodes = LicenseManager.ValidProductCodes;
            C1.Android.Core.LicenseManager.AppNameOverrride = Application.Current.ToString();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1ViewRenderer{X, N}"/> class with the specified context.
        /// </summary>
        /// <param name="context">Context for this renderer</param>
        public C1ViewRenderer(global::Android.Content.Context context)
            : base(context)
        {
        }

        /// <summary>
        /// The Xamarin.Forms element rendered by this renderer.
        /// </summary>
        protected X XElement { get; private set; }

        /// <summary>
        /// The native element used by this renderer.
        /// </summary>
        protected N NElement { get; private set; }

        /// <summary>
        /// Creates a new native Android element instance.
        /// </summary>
        protected abstract N CreateNativeElement();

        /// <summary>
        /// Initializes the Android element created by <see cref="CreateNativeElement"/> for rendering.
        /// </summary>
        protected abstract void InitializeNativeElement();

        /// <summary>
        /// Called when the Xamarin.Forms element changes.
        /// </summary>
        /// <param name="e">The event arguments.</param>
        protected sealed override void OnElementChanged(ElementChangedEventArgs<X> e)
        {
            base.OnElementChanged(e);

            // Tears down the old pairing first so handlers attached to the previous element are
            // removed before a new one is set up.
            if (XElement != null && NElement != null)
            {
                FinalizeNativeElement();
                XElement = default(X);
                NElement = default(N);
            }
            if (e.NewElement != null)
            {
                XElement = e.NewElement;
                // The native view is created and initialized before SetNativeControl, so its first
                // layout already has its state and handlers.
                NElement = CreateNativeElement();
                InitializeNativeElement();
                SetNativeControl(NElement);
            }
        }

        /// <summary>
        /// Releases the resources used by this renderer and its native element.
        /// </summary>
        /// <param name="disposing">True when this is disposing, false when otherwise.</param>
        protected override void Dispose(bool disposing)
        {
            // Finalization runs only on explicit dispose, and only once, because both references
            // are cleared afterward.
            if (disposing && XElement != null && NElement != null)
            {
                FinalizeNativeElement();
                XElement = default(X);
                NElement = default(N);
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Finalizes the Xamarin.Forms element for rendering.
        /// </summary>
        protected virtual void FinalizeNativeElement()
        {
        }

        /// <summary>
        /// Size is decided entirely by the native element's own measure.
        /// </summary>
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            NElement.Measure(widthMeasureSpec, heightMeasureSpec);
            SetMeasuredDimension(NElement.MeasuredWidth, NElement.MeasuredHeight);
        }
    }
}
