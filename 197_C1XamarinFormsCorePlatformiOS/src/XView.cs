/*
 * Turns a Xamarin.Forms visual element into a UIView that native C1 controls can host. A Label
 * becomes a C1Label. Other elements reuse an existing renderer or get a new one, and a few
 * built-in renderer types are wrapped so that the wrapper measures and lays out their element.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Platform.iOS;
using CoreGraphics;
using Foundation;
using UIKit;

namespace C1.Xamarin.Forms.Core.Platform.iOS
{
	#pragma warning disable CS0618
	/// <summary>
	/// Extended methods for the View.
	/// </summary>
	static class XView
	{
		/// <summary>
		/// A wrapper class for a renderer.
		/// </summary>
		internal class C1ViewRendererWrapper : UIView
		{
			private IVisualElementRenderer _renderer;
			private UIView _child;

			/// <summary>
			/// Keeps the renderer and its view, and adds the view as a subview. It then listens for
			/// size changes so that layout is redone once the element's size no longer matches this
			/// frame.
			/// </summary>
			public C1ViewRendererWrapper(IVisualElementRenderer renderer)
			{
				_renderer = renderer;
				_child = renderer as UIView;
				this.AddSubview(_child);

				_renderer.Element.SizeChanged += OnSizeChanged;
			}

			void OnSizeChanged(object sender, EventArgs e)
			{
				var element = sender as VisualElement;
				if (element.Width != this.Frame.Width || element.Height != this.Frame.Height)
					this.SetNeedsLayout();
			}

			public override CGSize IntrinsicContentSize
			{
				get
				{
					// Measures with unbounded width and height, so the intrinsic size is the
					// element's requested size.
					var size = _renderer.Element.Measure(double.PositiveInfinity, double.PositiveInfinity);
					return new CGSize(size.Request.Width, size.Request.Height);
				}
			}

			public override void LayoutSubviews()
			{
				// The element is laid out to this view's frame, and the child then fills the
				// wrapper starting at the origin.
				_renderer.Element.Layout(new global::Xamarin.Forms.Rectangle(this.Frame.X, this.Frame.Y, this.Frame.Width, this.Frame.Height));
				_child.Frame = new CGRect(0, 0, this.Frame.Width, this.Frame.Height);
			}
		}

		public static UIView ToNative(this VisualElement view, Element parent = null)
		{
			if (view == null)
				return null;

			if (view is Label)
				return XLabel.ToNative(view as Label);

			var renderer = global::Xamarin.Forms.Platform.iOS.Platform.GetRenderer(view);

			// When no renderer exists yet, the parent is set first and a new renderer is created.
			// For the default, entry, button and image renderers, matched by full type name, the
			// wrapper is returned and the renderer is not registered on the element.
			if (renderer is null)
			{
				if (parent != null)
					view.Parent = parent;

				renderer = global::Xamarin.Forms.Platform.iOS.Platform.CreateRenderer(view);
				var rendererType = renderer.GetType();

				if (rendererType.FullName == "Xamarin.Forms.Platform.iOS.Platform+DefaultRenderer" ||
						rendererType.FullName == "Xamarin.Forms.Platform.iOS.EntryRenderer" ||
						rendererType.FullName == "Xamarin.Forms.Platform.iOS.ButtonRenderer" ||
						rendererType.FullName == "Xamarin.Forms.Platform.iOS.ImageRenderer")
					return new C1ViewRendererWrapper(renderer);

				global::Xamarin.Forms.Platform.iOS.Platform.SetRenderer(view, renderer);

				if (renderer is UIView && view is global::Xamarin.Forms.View)
					(renderer as UIView).Hidden = false;
			}

			return renderer as UIView;
		}
	}
	#pragma warning restore CS0618
}
