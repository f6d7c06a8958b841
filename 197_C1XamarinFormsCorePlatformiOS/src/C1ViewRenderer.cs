using Xamarin.Forms;
using Xamarin.Forms.Platform.iOS;
using UIKit;

namespace C1.Xamarin.Forms.Core.Platform.iOS
{
	/// <summary>
	/// A Renderer class for the C1 classes.
	/// </summary>
	public abstract class C1ViewRenderer<X, N> : ViewRenderer<X, N> 
		where X : global::Xamarin.Forms.View
		where N : UIView    
    {
		/// <summary>
		/// Runs once per closed generic type; it requires Application.Current to exist before the
		/// first renderer of that type.
		/// </summary>
		static C1ViewRenderer()
		{
			C1.iOS.Core.LicenseManager.Key = LicenseManager.Key;
			C1.iOS.Core.LicenseManager.ValidProductCodes = LicenseManager.ValidProductCodes;
			C1.iOS.Core.LicenseManager.AppNameOverrride = global::Xamarin.Forms.Application.Current.ToString();
		}

		/// <summary>
		/// Creates a native Xamarin.Forms or C1 element.
		/// </summary>
		/// <returns>A Xamarin.Forms or C1 element.</returns>
		protected abstract N CreateNativeElement();

		/// <summary>
		/// Initializes the element.
		/// </summary>
		protected abstract void InitializeNativeElement();

		/// <summary>
		/// Gets a Xamarin.Forms element.
		/// </summary>
		protected X XElement { get; private set; }

		/// <summary>
		/// Gets the native element.
		/// </summary>
		protected N NElement { get; private set; }

		/// <summary>
		/// Called when a Xamarin.Forms element changes.
		/// </summary>
		/// <param name="e">The arguments for the <see cref="ElementChangedEventArgs"/> change.</param>
		protected sealed override void OnElementChanged(ElementChangedEventArgs<X> e)
		{
			// Base handling runs first; then any previous element is finalized before the new one
			// is created.
			base.OnElementChanged(e);

			if (XElement != null && NElement != null)
			{
				FinalizeNativeElement();

				XElement = default(X);
				NElement = default(N);
			}

			// Order matters: the native element must exist and be bound before it becomes the
			// native control.
			if (e.NewElement != null)
			{
				XElement = e.NewElement;
				NElement = CreateNativeElement();
				InitializeNativeElement();
				SetNativeControl(NElement);
			}
		}

		/// <summary>
		/// Releases the unmanaged resources used by the native element and optionally disposes of the managed resources.
		/// </summary>
		/// <param name="disposing">If <see langword="true" />, the managed resources should be disposed of; otherwise, <see langword="false" />.</param>
		protected override void Dispose(bool disposing)
		{
			// FinalizeNativeElement may run twice, here and on an element change, so overrides
			// should tolerate that.
			if (disposing)
				FinalizeNativeElement();

			base.Dispose(disposing);
		}

		/// <summary>
		/// Finalizes the native element.
		/// </summary>
		protected virtual void FinalizeNativeElement()
		{
		}

		/// <summary>
		/// Calculates the most appropriate size for the native element.
		/// </summary>
		/// <param name="size">Size used to lay out the element.</param>
		/// <returns>The SizeThatFits for the native element.</returns>
		public override CoreGraphics.CGSize SizeThatFits(CoreGraphics.CGSize size)
		{
			// Ignores the proposed size and returns the native intrinsic size, passed through
			// ToSafeSize.
			return C1.iOS.Core.CGSizeEx.ToSafeSize(NElement.IntrinsicContentSize);
		}

		/// <summary>
		/// Gets the intrinsic content size of the native element.
		/// </summary>
		public override CoreGraphics.CGSize IntrinsicContentSize
		{
            get
            {
				return C1.iOS.Core.CGSizeEx.ToSafeSize(NElement.IntrinsicContentSize);
			}
		}

		/// <summary>
		/// Lays out the subviews immediately.
		/// </summary>
		public override void LayoutSubviews()
		{
			base.LayoutSubviews();
			// Positions the native element at the renderer's origin, filling its size.
			NElement.Frame = new CoreGraphics.CGRect(new CoreGraphics.CGPoint(), this.Frame.Size);
		}
	}
}
