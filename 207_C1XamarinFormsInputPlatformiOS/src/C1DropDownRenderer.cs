/*
 * Connects a Xamarin.Forms drop-down element to a native iOS drop-down view. On initialization the
 * renderer binds most element properties onto the matching native properties, converting Forms
 * views and colors to native ones on the way. It then copies the element's background color into
 * any sub-area left at a default color, and subscribes to the native open/close events so they can
 * be raised again on the Forms element. OnElementPropertyChanged copies width, height and
 * visibility, which have no binding. FinalizeNativeElement repeats each conditional SetBinding as
 * a RemoveBinding with the same arguments and detaches the handlers, so both methods must keep
 * their tests and arguments in step.
 */
using System.ComponentModel;
using CoreGraphics;
using C1.iOS.Core;
using C1.Xamarin.Forms.Core;
using C1.Xamarin.Forms.Core.Platform.iOS;
using Xamarin.Forms.Platform.iOS;
using XForms = Xamarin.Forms;
using NControl = C1.iOS.Input.C1DropDown;
using ThemeEx = C1.Xamarin.Forms.Core.ThemeEx;

[assembly: global::Xamarin.Forms.ExportRenderer(typeof(C1.Xamarin.Forms.Input.C1DropDown), typeof(C1.Xamarin.Forms.Input.Platform.iOS.C1DropDownRenderer))]
namespace C1.Xamarin.Forms.Input.Platform.iOS
{
	/// <summary>
	/// Renderer for displaying <see cref="C1DropDown"/> control on the iOS platform.
	/// </summary>
	public class C1DropDownRenderer : C1ViewRenderer<C1.Xamarin.Forms.Input.C1DropDown, NControl>
	{
		/// <summary>
		/// Creates native <see cref="C1DropDown"/> control.
		/// </summary>
		/// <returns>Native control.</returns>
		protected override NControl CreateNativeElement()
		{
			// Returns a bare native control; all bindings and event hookups are added afterwards
			// by InitializeNativeElement.
			return new NControl();
		}

		/// <summary>
		/// Calculates and returns native view size.
		/// </summary>
		/// <param name="size">The CGSize used to measure native view.</param>
		/// <returns>The size CGSize with native view sizes.</returns>
		public override CGSize SizeThatFits(CGSize size)
		{
			// Ignores the offered size and reports the native view's current frame size, so
			// measuring never asks the native control to compute a size; a frame of 0×0 yields
			// 0×0.
			return NElement.Frame.Size;
		}

		/// <summary>
		/// Takes the element and native control as parameters instead of reading the renderer's
		/// properties, so a caller can apply this setup to a pair it supplies; the open/close
		/// handlers attached at the end still report through this renderer's own XElement.
		/// </summary>
		internal void InitializeNativeElement(C1DropDown XElement, NControl NElement)
		{
			if (XElement.DropDown != null)
			{
				// The converter turns the Forms drop-down view into a native view before it
				// reaches the native DropDown property.
				NElement.SetBinding(C1.iOS.Input.C1DropDown.DropDownProperty, XElement, x => x.DropDown, new DelegateConverter(value => ((XForms.View)value).ToNative()), true); 

				// The drop-down content's own size requests are bound only when it will not be
				// shown full screen and both requests are positive. For example, mode Default with
				// ShowFullScreen true skips this, and WidthRequest 200 with HeightRequest -1 (the
				// Forms default when unset) skips both bindings.
				if (XElement.DropDownMode != DropDownMode.FullScreen
					&& (XElement.DropDownMode != DropDownMode.Default || !XElement.ShowFullScreen)
					&& XElement.DropDown.WidthRequest > 0 && XElement.DropDown.HeightRequest > 0)
				{
					NElement.SetBinding(C1.iOS.Input.C1DropDown.DropDownWidthProperty, XElement, x => x.DropDown.WidthRequest, null, true);
					NElement.SetBinding(C1.iOS.Input.C1DropDown.DropDownHeightProperty, XElement, x => x.DropDown.HeightRequest, null, true);
				}
			}

			// A Transparent button color is not bound, so the native control keeps its own button
			// color in that case.
			if (XElement.ButtonColor != XForms.Color.Transparent)
				NElement.SetBinding(C1.iOS.Input.C1DropDown.ButtonColorProperty, XElement, x => x.ButtonColor, new DelegateConverter(value => ((XForms.Color)value).ToNative()), true);
			NElement.SetBinding(C1.iOS.Input.C1DropDown.ButtonBackgroundColorProperty, XElement, x => x.ButtonBackgroundColor, new DelegateConverter(value => ((XForms.Color)value).ToNative()), true);

			NElement.SetBinding(C1.iOS.Input.C1DropDown.HeaderBackgroundColorProperty, XElement, x => x.HeaderBackgroundColor, new DelegateConverter(value => ((XForms.Color)value).ToNative()), true);
			NElement.SetBinding(C1.iOS.Input.C1DropDown.EditableHeaderBackgroundColorProperty, XElement, x => x.EditableHeaderBackgroundColor, new DelegateConverter(value => ((XForms.Color)value).ToNative()), true);

			NElement.SetBinding(C1.iOS.Input.C1DropDown.DropDownBorderWidthProperty, XElement, x => x.DropDownBorderWidth, null, true);
			NElement.SetBinding(C1.iOS.Input.C1DropDown.HeaderBorderWidthProperty, XElement, x => x.HeaderBorderWidth, null, true);

			NElement.IsXF = true;

			// As with ButtonColor, a Transparent drop-down background is not bound.
			if (XElement.DropDownBackgroundColor != XForms.Color.Transparent)
				NElement.SetBinding(C1.iOS.Input.C1DropDown.DropDownBackgroundColorProperty, XElement, x => x.DropDownBackgroundColor, new DelegateConverter(value => ((XForms.Color)value).ToNative()), true);

			NElement.SetBinding(C1.iOS.Input.C1DropDown.IsEnabledProperty, XElement, x => x.IsEnabled, null, true);
			NElement.SetBinding(C1.iOS.Input.C1DropDown.AutoCloseProperty, XElement, x => x.AutoClose, null, true);
			NElement.SetBinding(C1.iOS.Input.C1DropDown.DropDownBehaviorProperty, XElement, x => x.DropDownBehavior, null, true);
			NElement.SetBinding(C1.iOS.Input.C1DropDown.DropDownBorderColorProperty, XElement, x => x.DropDownBorderColor, new DelegateConverter(value => ((XForms.Color)value).ToNative()), true);
			NElement.SetBinding(C1.iOS.Input.C1DropDown.HeaderBorderColorProperty, XElement, x => x.HeaderBorderColor, new DelegateConverter(value => ((XForms.Color)value).ToNative()), true);
			NElement.SetBinding(C1.iOS.Input.C1DropDown.IsAnimatedProperty, XElement, x => x.IsAnimated, null, true);
			// This is the only binding here made TwoWay, so opening or closing the native
			// drop-down also updates the element's IsDropDownOpen.
			NElement.SetBinding(C1.iOS.Input.C1DropDown.IsDropDownOpenProperty, XElement, x => x.IsDropDownOpen, null, true, BindingMode.TwoWay);
			NElement.SetBinding(C1.iOS.Input.C1DropDown.ShowButtonProperty, XElement, x => x.ShowButton, null, true);
			NElement.SetBinding(C1.iOS.Input.C1DropDown.DropDownModeProperty, XElement, x => x.DropDownMode, null, true);
			NElement.SetBinding(C1.iOS.Input.C1DropDown.IsEditableProperty, XElement, x => x.IsEditable, null, true);
			NElement.SetBinding(C1.iOS.Input.C1DropDown.ShowHeaderProperty, XElement, x => x.ShowHeader, null, true);
			NElement.SetBinding(C1.iOS.Input.C1DropDown.ShowEditableHeaderProperty, XElement, x => x.ShowEditableHeader, null, true);
			NElement.SetBinding(C1.iOS.Input.C1DropDown.ShowCloseButtonProperty, XElement, x => x.ShowCloseButton, null, true);
			// NaN marks an explicit size as unset; the binding is then skipped, and
			// OnElementPropertyChanged may later fill the native width from the element's Width.
			// This can be a second binding for DropDownWidthProperty if the content-size binding
			// above was also made.
			if (!double.IsNaN(XElement.DropDownWidth))
				NElement.SetBinding(C1.iOS.Input.C1DropDown.DropDownWidthProperty, XElement, x => x.DropDownWidth, null, true);
			if (!double.IsNaN(XElement.DropDownHeight))
				NElement.SetBinding(C1.iOS.Input.C1DropDown.DropDownHeightProperty, XElement, x => x.DropDownHeight, null, true);
			// Header views are bound only when present, converted to native views like the
			// drop-down content.
			if (XElement.Header != null)
				NElement.SetBinding(C1.iOS.Input.C1DropDown.HeaderProperty, XElement, x => x.Header, new DelegateConverter(value => ((XForms.View)value).ToNative()), true);
			if (XElement.EditableHeader != null)
				NElement.SetBinding(C1.iOS.Input.C1DropDown.EditableHeaderProperty, XElement, x => x.EditableHeader, new DelegateConverter(value => ((XForms.View)value).ToNative()), true);
			// NaN limits are not bound, leaving the native control's own minimum and maximum
			// heights in place.
			if (!double.IsNaN(XElement.MaxDropDownHeight))
				NElement.SetBinding(C1.iOS.Input.C1DropDown.MaxDropDownHeightProperty, XElement, x => x.MaxDropDownHeight, null, true);
			if (!double.IsNaN(XElement.MinDropDownHeight))
				NElement.SetBinding(C1.iOS.Input.C1DropDown.MinDropDownHeightProperty, XElement, x => x.MinDropDownHeight, null, true);

			// These direct assignments run after the bindings, so they override the bound header,
			// drop-down and editable-header colors. They apply only where that color is Default or
			// equals the theme background. Example: BackgroundColor red with HeaderBackgroundColor
			// equal to ThemeEx.BackgroundColor gives a red header. They are one-time copies; a
			// later BackgroundColor change is not reapplied here.
			if (XElement.BackgroundColor != XForms.Color.Default)
			{
				if (XElement.HeaderBackgroundColor == XForms.Color.Default || XElement.HeaderBackgroundColor == ThemeEx.BackgroundColor)
					NElement.HeaderBackgroundColor = XElement.BackgroundColor.ToNative();

				if (XElement.DropDownBackgroundColor == XForms.Color.Default || XElement.DropDownBackgroundColor == ThemeEx.BackgroundColor)
					NElement.DropDownBackgroundColor = XElement.BackgroundColor.ToNative();

				if (XElement.EditableHeaderBackgroundColor == XForms.Color.Default || XElement.EditableHeaderBackgroundColor == ThemeEx.BackgroundColor)
					NElement.EditableHeaderBackgroundColor = XElement.BackgroundColor.ToNative();
			}

			// FinalizeNativeElement removes these same two handlers; without that, native events
			// would keep reaching this renderer.
			NElement.DropDownOpenChanging += OnDropDownOpenChanging;
			NElement.DropDownOpenChanged += OnDropDownOpenChanged;
		}

		/// <summary>
		/// Method called during initialization of control.
		/// </summary>
		protected override void InitializeNativeElement()
		{
			// Runs the shared setup with this renderer's own element and native control.
			InitializeNativeElement(XElement, NElement);
		}
		
		/// <summary>
		///  Method is used to handle Element on property changed event.
		/// </summary>
		/// <param name="sender">Element raising event.</param>
		/// <param name="e">Event arguments.</param>
		protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// The base handler runs first; the cases below only add native updates for properties
			// that have no binding.
			base.OnElementPropertyChanged(sender, e);

			// Property changes can arrive while either side is absent, so nothing is copied then.
			if (XElement != null && NElement != null)
			{
				switch (e.PropertyName)
				{
					case nameof(XForms.View.Width):
						// The element's width fills the native drop-down width only while that
						// width is still NaN. Once assigned, it is no longer NaN, so later changes
						// are ignored: Width 300 then 250 leaves the native width at 300.
						if (double.IsNaN(NElement.DropDownWidth) && !double.IsNaN(XElement.Width))
							NElement.DropDownWidth = XElement.Width;
						break;
					case nameof(XForms.View.Height):
						// Same rule for height: only a still-unset native drop-down height takes
						// the element's height.
						if (double.IsNaN(NElement.DropDownHeight) && !double.IsNaN(XElement.Height))
							NElement.DropDownHeight = XElement.Height;
						break;
					case nameof(XForms.View.IsVisible):
						// Visibility is mapped by hiding the native view rather than removing it.
						NElement.Hidden = !XElement.IsVisible;
						break;
				}
			}
		}

		/// <summary>
		/// Method called during dispose of control.
		/// </summary>
		protected override void FinalizeNativeElement()
		{
			// Undoes the setup with this renderer's own element and native control.
			FinalizeNativeElement(XElement, NElement);
		}

		/// <summary>
		/// Undoes InitializeNativeElement(XElement, NElement); the combo box and autocomplete
		/// renderers call it for the drop-down part they set up through it.
		/// </summary>
		internal void FinalizeNativeElement(C1DropDown XElement, NControl NElement)
		{
			// The conditions are evaluated against the element's current values, so a binding is
			// removed only if its test still passes now.
			if (XElement.DropDown != null)
			{
				NElement.RemoveBinding(C1.iOS.Input.C1DropDown.DropDownProperty, XElement, x => x.DropDown, new DelegateConverter(value => ((XForms.View)value).ToNative()), true);

				if (XElement.DropDownMode != DropDownMode.FullScreen
					&& (XElement.DropDownMode != DropDownMode.Default || !XElement.ShowFullScreen)
					&& XElement.DropDown.WidthRequest > 0 && XElement.DropDown.HeightRequest > 0)
				{
					// These calls mirror the content-size bindings, using the same source paths so
					// they match the earlier SetBinding calls.
					NElement.RemoveBinding(C1.iOS.Input.C1DropDown.DropDownWidthProperty, XElement, x => x.DropDown.WidthRequest, null, true);
					NElement.RemoveBinding(C1.iOS.Input.C1DropDown.DropDownHeightProperty, XElement, x => x.DropDown.HeightRequest, null, true);
				}
			}

			// The Transparent test is repeated so a button color that was never bound is not
			// removed.
			if (XElement.ButtonColor != XForms.Color.Transparent)
				NElement.RemoveBinding(C1.iOS.Input.C1DropDown.ButtonColorProperty, XElement, x => x.ButtonColor, new DelegateConverter(value => ((XForms.Color)value).ToNative()), true);
			NElement.RemoveBinding(C1.iOS.Input.C1DropDown.ButtonBackgroundColorProperty, XElement, x => x.ButtonBackgroundColor, new DelegateConverter(value => ((XForms.Color)value).ToNative()), true);

			NElement.RemoveBinding(C1.iOS.Input.C1DropDown.HeaderBackgroundColorProperty, XElement, x => x.HeaderBackgroundColor, new DelegateConverter(value => ((XForms.Color)value).ToNative()), true);
			NElement.RemoveBinding(C1.iOS.Input.C1DropDown.EditableHeaderBackgroundColorProperty, XElement, x => x.EditableHeaderBackgroundColor, new DelegateConverter(value => ((XForms.Color)value).ToNative()), true);

			NElement.RemoveBinding(C1.iOS.Input.C1DropDown.DropDownBorderWidthProperty, XElement, x => x.DropDownBorderWidth, null, true);
			NElement.RemoveBinding(C1.iOS.Input.C1DropDown.HeaderBorderWidthProperty, XElement, x => x.HeaderBorderWidth, null, true);

			if (XElement.DropDownBackgroundColor != XForms.Color.Transparent)
				NElement.RemoveBinding(C1.iOS.Input.C1DropDown.DropDownBackgroundColorProperty, XElement, x => x.DropDownBackgroundColor, new DelegateConverter(value => ((XForms.Color)value).ToNative()), true);

			NElement.RemoveBinding(C1.iOS.Input.C1DropDown.IsEnabledProperty, XElement, x => x.IsEnabled, null, true);
			NElement.RemoveBinding(C1.iOS.Input.C1DropDown.AutoCloseProperty, XElement, x => x.AutoClose, null, true);
			NElement.RemoveBinding(C1.iOS.Input.C1DropDown.DropDownBehaviorProperty, XElement, x => x.DropDownBehavior, null, true);
			NElement.RemoveBinding(C1.iOS.Input.C1DropDown.DropDownBorderColorProperty, XElement, x => x.DropDownBorderColor, new DelegateConverter(value => ((XForms.Color)value).ToNative()), true);
			NElement.RemoveBinding(C1.iOS.Input.C1DropDown.HeaderBorderColorProperty, XElement, x => x.HeaderBorderColor, new DelegateConverter(value => ((XForms.Color)value).ToNative()), true);
			NElement.RemoveBinding(C1.iOS.Input.C1DropDown.IsAnimatedProperty, XElement, x => x.IsAnimated, null, true);
			// The mode must be given as TwoWay again to match the IsDropDownOpen binding made
			// during setup.
			NElement.RemoveBinding(C1.iOS.Input.C1DropDown.IsDropDownOpenProperty, XElement, x => x.IsDropDownOpen, null, true, BindingMode.TwoWay);
			NElement.RemoveBinding(C1.iOS.Input.C1DropDown.ShowButtonProperty, XElement, x => x.ShowButton, null, true);
			NElement.RemoveBinding(C1.iOS.Input.C1DropDown.DropDownModeProperty, XElement, x => x.DropDownMode, null, true);
			NElement.RemoveBinding(C1.iOS.Input.C1DropDown.IsEditableProperty, XElement, x => x.IsEditable, null, true);
			NElement.RemoveBinding(C1.iOS.Input.C1DropDown.ShowHeaderProperty, XElement, x => x.ShowHeader, null, true);
			NElement.RemoveBinding(C1.iOS.Input.C1DropDown.ShowEditableHeaderProperty, XElement, x => x.ShowEditableHeader, null, true);
			NElement.RemoveBinding(C1.iOS.Input.C1DropDown.ShowCloseButtonProperty, XElement, x => x.ShowCloseButton, null, true);
			// The NaN tests are repeated so only size and height limits that were bound get
			// removed.
			if (!double.IsNaN(XElement.DropDownWidth))
				NElement.RemoveBinding(C1.iOS.Input.C1DropDown.DropDownWidthProperty, XElement, x => x.DropDownWidth, null, true);
			if (!double.IsNaN(XElement.DropDownHeight))
				NElement.RemoveBinding(C1.iOS.Input.C1DropDown.DropDownHeightProperty, XElement, x => x.DropDownHeight, null, true);
			if (XElement.Header != null)
				NElement.RemoveBinding(C1.iOS.Input.C1DropDown.HeaderProperty, XElement, x => x.Header, new DelegateConverter(value => ((XForms.View)value).ToNative()), true);
			if (XElement.EditableHeader != null)
				NElement.RemoveBinding(C1.iOS.Input.C1DropDown.EditableHeaderProperty, XElement, x => x.EditableHeader, new DelegateConverter(value => ((XForms.View)value).ToNative()), true);
			if (!double.IsNaN(XElement.MaxDropDownHeight))
				NElement.RemoveBinding(C1.iOS.Input.C1DropDown.MaxDropDownHeightProperty, XElement, x => x.MaxDropDownHeight, null, true);
			if (!double.IsNaN(XElement.MinDropDownHeight))
				NElement.RemoveBinding(C1.iOS.Input.C1DropDown.MinDropDownHeightProperty, XElement, x => x.MinDropDownHeight, null, true);

			// Detaching both handlers stops native open/close events from reaching the element
			// after finalization.
			NElement.DropDownOpenChanging -= OnDropDownOpenChanging;
			NElement.DropDownOpenChanged -= OnDropDownOpenChanged;
		}

		/// <summary>
		/// The native event arguments are not passed on; the element gets a new Forms arguments
		/// object each time. The null check covers events that arrive while no element is attached.
		/// </summary>
		private void OnDropDownOpenChanging(object sender, C1.iOS.Input.DropDownOpenChangingEventArgs e)
		{
			if (XElement != null)
			{
				XElement.OnDropDownOpenChanging(new DropDownOpenChangingEventArgs());
			}
		}

		/// <summary>
		/// Forwards the completed open/close change to the element the same way, with fresh Forms
		/// arguments and the same null check.
		/// </summary>
		private void OnDropDownOpenChanged(object sender, C1.iOS.Input.DropDownOpenChangedEventArgs e)
		{
			if (XElement != null)
			{
				XElement.OnDropDownOpenChanged(new DropDownOpenChangedEventArgs());
			}
		}
	}
}
