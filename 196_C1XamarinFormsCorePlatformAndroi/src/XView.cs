/*
 * Turns a Forms visual element into an Android view that can be embedded inside native controls.
 * Null gives null, and a Label becomes a plain TextView built by XLabel. Any other element reuses
 * its existing renderer, or gets a new one created with the parent's context. A new Layout
 * renderer is wrapped in a ViewGroup that links Android's measure and layout passes to Forms
 * Measure and Layout, converting between pixels and dips.
 */
using System;
using C1.Android.Core;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using NView = Android.Views.View;
using NViewGroup = Android.Views.ViewGroup;
using NContext = Android.Content.Context;
using NMeasureSpecMode = Android.Views.MeasureSpecMode;

namespace C1.Xamarin.Forms.Core.Platform.Android
{
    internal static class XView
    {
        public static NView ToNative(this VisualElement view, IVisualElementRenderer parent)
        {
            if (view == null)
            {
                return null;
            }
            // Labels never get a Forms renderer; a fresh TextView is built on each call.
            if (view is Label)
            {
                return XLabel.ToNative(view as Label, parent);
            }
            // An element that already has a renderer reuses it, and no parent is assigned in that
            // case.
            var renderer = global::Xamarin.Forms.Platform.Android.Platform.GetRenderer(view);
            if (renderer == null)
            {
                if (parent != null)
                {
                    // Sets the parent before creating the renderer so the view gets the parent's
                    // context; without a parent the application context is used below.
                    view.Parent = parent.Element;
                }
                renderer = global::Xamarin.Forms.Platform.Android.Platform.CreateRendererWithContext(view, parent?.View?.Context ?? global::Android.App.Application.Context);
                if (view is Layout)
                {
                    // The wrapper is returned before SetRenderer, so only non-layout renderers are
                    // registered on the element.
                    return new C1ViewRendererWrapper(renderer);
                }
                global::Xamarin.Forms.Platform.Android.Platform.SetRenderer(view, renderer);
            }
            return renderer as NView;
        }

        /// <summary>
        /// This ViewGroup hosts one renderer view and converts Android's measure and layout passes
        /// into Forms calls in dips.
        /// </summary>
        class C1ViewRendererWrapper : NViewGroup
        {
            IVisualElementRenderer _renderer;
            NView _child;
            public C1ViewRendererWrapper(IVisualElementRenderer renderer)
                :base((renderer as NView).Context)
            {
                _renderer = renderer;
                _child = renderer as NView;
                this.AddView(_child);
                // When the Forms element changes size independently, the wrapper checks whether it
                // needs a new layout pass.
                _renderer.Element.SizeChanged += OnSizeChanged;
            }

            void OnSizeChanged(object sender, EventArgs e)
            {
                var visualElement = sender as VisualElement;
                // The wrapper's Width and Height are in pixels, so they are converted to dips
                // before being compared with the Forms size.
                var width = _child.Context.ConvertPixelsToDips(Width);
                var height = _child.Context.ConvertPixelsToDips(Height);
                if(visualElement.Width != width 
                    || visualElement.Height != height)
                {
                    // Any mismatch between the Forms size and the wrapper size triggers a new
                    // layout pass, which calls OnLayout and lays the element out again at the
                    // wrapper's size.
                    RequestLayout();
                }
            }

            protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
            {
                base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
                var width = widthMeasureSpec.DoubleFromMeasureSpec();
                var height = heightMeasureSpec.DoubleFromMeasureSpec();
                var widthInDips = Context.ConvertPixelsToDips((float)width);
                var heightInDips = Context.ConvertPixelsToDips((float)height);
                // The element is measured in dips with the available size, and its margins are
                // included in the result.
                var requestSize = _renderer.Element.Measure(widthInDips, heightInDips, MeasureFlags.IncludeMargins);
                // The request is rounded up before converting, so fractional dips are never cut
                // off.
                var requestWidth = _child.Context.ConvertDipsToPixels((float)Math.Ceiling(requestSize.Request.Width));
                var requestHeight = _child.Context.ConvertDipsToPixels((float)Math.Ceiling(requestSize.Request.Height));
                // An Exactly spec keeps its given size; otherwise the smaller of available and
                // requested is used. For example, with AtMost 500 px and a 320 px request, the
                // result is 320 px.
                var measure = new global::Xamarin.Forms.Size(MeasureSpec.GetMode(widthMeasureSpec) == NMeasureSpecMode.Exactly ? width : Math.Min(width, requestWidth), MeasureSpec.GetMode(heightMeasureSpec) == NMeasureSpecMode.Exactly ? height : Math.Min(height, requestHeight));
                SetMeasuredDimension((int)measure.Width, (int)measure.Height);
            }

            protected override void OnLayout(bool changed, int l, int t, int r, int b)
            {
                // The Forms element is laid out at the origin at the wrapper's size in dips, and
                // the native child is then given the same area in pixels.
                var measureWidthInDips = _child.Context.ConvertPixelsToDips(r - l);
                var measureHeightInDips = _child.Context.ConvertPixelsToDips(b - t);
                _renderer.Element.Layout(new global::Xamarin.Forms.Rectangle(0, 0, measureWidthInDips, measureHeightInDips));
                _child.Layout(0, 0, r - l, b - t);
            }
        }
    }
}
