/*
 * Renders the toggle button as a native toggle button. The checked state is bound two-way, and the
 * texts and color are bound one way. Content views and image sources are copied once at
 * initialization when they are non-null, and again whenever PropertyChanged names them. Images
 * load asynchronously. Each load remembers the source it started from and applies its bitmap only
 * if that source is still current, so an older load that finishes late cannot overwrite a newer
 * one.
 */
using C1.Android.Core;
using System.ComponentModel;
using Xamarin.Forms.Platform.Android;

using NBindingMode = C1.Android.Core.BindingMode;
using NContext = Android.Content.Context;
using NDelegateConverter = C1.Android.Core.DelegateConverter;
using NThemeEx = C1.Android.Core.ThemeEx;
using NToggleButton = C1.Android.Core.C1ToggleButton;
using NView = Android.Views.View;
using NBitmap = Android.Graphics.Bitmap;

[assembly: global::Xamarin.Forms.ExportRenderer(typeof(C1.Xamarin.Forms.Core.C1ToggleButton), typeof(C1.Xamarin.Forms.Core.Platform.Android.C1ToggleButtonRenderer))]
namespace C1.Xamarin.Forms.Core.Platform.Android
{
    public class C1ToggleButtonRenderer : C1ViewRenderer<C1ToggleButton, NToggleButton>
    {
        public C1ToggleButtonRenderer(NContext context)
            : base(context)
        {
        }

        protected override NToggleButton CreateNativeElement()
        {
            return new NToggleButton(Context);
        }

        protected override void InitializeNativeElement()
        {
            // TwoWay lets a user tap on the native button flow back to the Forms IsChecked.
            NElement.SetBinding(NToggleButton.IsCheckedProperty, XElement, x => x.IsChecked, mode: NBindingMode.TwoWay);
            NElement.SetBinding(NToggleButton.CheckedTextProperty, XElement, x => x.CheckedText);
            NElement.SetBinding(NToggleButton.UncheckedTextProperty, XElement, x => x.UncheckedText);
            // Unlike XColor.ToNative, which would give null here, Color.Default is replaced by the
            // native theme's foreground color.
            NElement.SetBinding(NToggleButton.ColorProperty, XElement, x => x.Color, converter: new NDelegateConverter(value => (global::Xamarin.Forms.Color)value == global::Xamarin.Forms.Color.Default ? NThemeEx.ForegroundColor : XColor.ToNative((global::Xamarin.Forms.Color)value)));
            // Content views are turned into native views through XView.ToNative, with this
            // renderer as the parent that supplies the context.
            if (XElement.CheckedContent != null)
            {
                NElement.CheckedContent = XElement.CheckedContent.ToNative(this);
            }
            if (XElement.UncheckedContent != null)
            {
                NElement.UncheckedContent = XElement.UncheckedContent.ToNative(this);
            }
            if (XElement.CheckedImageSource != null)
            {
                SetCheckedImageSource();
            }
            if (XElement.UncheckedImageSource != null)
            {
                SetUncheckedImageSource();
            }
            // The handler is attached after the initial values are set, so those assignments raise
            // no duplicate updates here.
            XElement.PropertyChanged += OnXElementPropertyChanged;
        }

        protected override void FinalizeNativeElement()
        {
            XElement.PropertyChanged -= OnXElementPropertyChanged;
        }

        private async void SetUncheckedImageSource()
        {
            var source = XElement.UncheckedImageSource;
            // The await yields, so by the time it resumes the renderer may have been detached or
            // the source may have been replaced.
            var image = await XImage.ToNative(source);
            // OnElementChanged and Dispose reset both elements to null, so a load that finishes
            // after detaching is dropped.
            if (NElement != null && XElement != null && XElement.UncheckedImageSource == source)
            {
                NElement.UncheckedImageSource = image;
            }
        }

        private async void SetCheckedImageSource()
        {
            var source = XElement.CheckedImageSource;
            var image = await XImage.ToNative(source);
            if (NElement != null && XElement != null && XElement.CheckedImageSource == source)
            {
                NElement.CheckedImageSource = image;
            }
        }

        /// <summary>
        /// Image changes go through the async void set methods, unguarded, so a null source clears
        /// the image: the load finishes after the handler returns, and an exception while loading
        /// is not seen by the caller.
        /// </summary>
        private void OnXElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(C1ToggleButton.CheckedImageSource))
            {
                SetCheckedImageSource();
            }
            if (e.PropertyName == nameof(C1ToggleButton.UncheckedImageSource))
            {
                SetUncheckedImageSource();
            }
            if (e.PropertyName == nameof(C1ToggleButton.CheckedContent))
            {
                // A null CheckedContent clears the native content, because XView.ToNative returns
                // null for a null view.
                NElement.CheckedContent = XElement.CheckedContent.ToNative(this);
            }
            if (e.PropertyName == nameof(C1ToggleButton.UncheckedContent))
            {
                NElement.UncheckedContent = XElement.UncheckedContent.ToNative(this);
            }
        }
    }
}
