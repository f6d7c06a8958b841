/*
 * Connects a cross-platform Xamarin.Forms drop-down element to an Android native drop-down, and is
 * registered for it through the ExportRenderer attribute. CreateNativeElement builds the native
 * control, and InitializeNativeElement then binds most element properties onto it. Only
 * IsDropDownOpen is bound both ways. A few optional properties are bound only when set, and
 * background colors are copied over as a fallback. The native open/close events and header taps
 * are routed back: open-state events reach the Forms element, and taps reach the native control.
 * FinalizeNativeElement unhooks those events, disposes the element and removes the bindings,
 * checking the same conditions again as they stand at that point.
 */
using C1.Android.Core;
using C1.Xamarin.Forms.Core;
using C1.Xamarin.Forms.Core.Platform.Android;
using System.ComponentModel;
using System.Linq.Expressions;
using Xamarin.Forms;
using XColor = C1.Xamarin.Forms.Core.Platform.Android.XColor;
using XFlowDirection = C1.Xamarin.Forms.Core.Platform.Android.XFlowDirection;
using XThickness = C1.Xamarin.Forms.Core.Platform.Android.XThickness;
using ThemeEx = C1.Xamarin.Forms.Core.ThemeEx;
using FlowDirection = Xamarin.Forms.FlowDirection;

[assembly: global::Xamarin.Forms.ExportRenderer(typeof(C1.Xamarin.Forms.Input.C1DropDown), typeof(C1.Xamarin.Forms.Input.Platform.Android.C1DropDownRenderer))]
namespace C1.Xamarin.Forms.Input.Platform.Android
{
    /// <summary>
    /// Renderer class for <see cref="C1DropDown"/>.
    /// </summary>
    public class C1DropDownRenderer : C1ViewRenderer<C1DropDown, global::C1.Android.Input.C1DropDown>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="C1DropDownRenderer" /> class.
		/// </summary>
		/// <param name="context">The context.</param>
		public C1DropDownRenderer(global::Android.Content.Context context)
			: base(context)
		{
		}
        #region Interop

        #region XAML to Native

        /// <summary>
        /// Create the native element.
        /// </summary>
        /// <returns>C1.Android.Input.C1DropDown</returns>
        protected override global::C1.Android.Input.C1DropDown CreateNativeElement()
        {
            // The native control is created with the renderer's Android Context, which is also
            // what later flow-direction conversions read through NElement.Context.
            return new global::C1.Android.Input.C1DropDown(Context);
        }

        /// <summary>
        /// Takes both elements as parameters rather than reading the renderer's properties. The
        /// parameterless override calls it with XElement and NElement, so every binding below is
        /// made between that pair.
        /// </summary>
        internal void InitializeNativeElement(C1DropDown XElement, global::C1.Android.Input.C1DropDown NElement)
        {
            // The drop-down content is optional. With no content, neither the content binding nor
            // the content-size bindings are made.
            if (XElement.DropDown != null)
            {
                // The content's flow direction is copied from the element once, here, before the
                // content is converted. It is not bound, so later changes to the element's
                // FlowDirection do not reach the content through this line.
                XElement.DropDown.FlowDirection = XElement.FlowDirection;
                // The Forms View is converted to a native view through XView.ToNative, with this
                // renderer passed as the second argument.
                NElement.SetBinding(global::C1.Android.Input.C1DropDown.DropDownProperty, XElement, x => x.DropDown, value => XView.ToNative((View)value, this));
                // The content's requested size is used only when the drop-down is not full screen.
                // That means the mode is not FullScreen, and either the mode is not Default or
                // ShowFullScreen is false. Example: DropDownMode Default with ShowFullScreen true
                // gives false || false, so the whole block is skipped.
                if (XElement.DropDownMode != DropDownMode.FullScreen && (XElement.DropDownMode != DropDownMode.Default || !XElement.ShowFullScreen))
                {
                    // Both requests must be positive. A view with only WidthRequest 200 set, and
                    // HeightRequest at -1, binds neither size.
                    if (XElement.DropDown.WidthRequest > 0 && XElement.DropDown.HeightRequest > 0)
                    {
                        NElement.SetBinding(global::C1.Android.Input.C1DropDown.DropDownWidthProperty, XElement, x => x.DropDown.WidthRequest);
                        NElement.SetBinding(global::C1.Android.Input.C1DropDown.DropDownHeightProperty, XElement, x => x.DropDown.HeightRequest);
                    }
                }
            }
            // A Transparent ButtonColor is treated as unset. No binding is made, so the native
            // control keeps its own button color.
            if (XElement.ButtonColor != Color.Transparent)
                NElement.SetBinding(global::C1.Android.Input.C1DropDown.ButtonColorProperty, XElement, x => x.ButtonColor, value => XColor.ToNative((Color)value, null));
            // Color properties go through XColor.ToNative with a null second argument. The numeric
            // and boolean properties below are bound without a converter.
            NElement.SetBinding(global::C1.Android.Input.C1DropDown.ButtonBackgroundColorProperty, XElement, x => x.ButtonBackgroundColor, value => XColor.ToNative((Color)value, null));
            NElement.SetBinding(global::C1.Android.Input.C1DropDown.HeaderBackgroundColorProperty, XElement, x => x.HeaderBackgroundColor, value => XColor.ToNative((Color)value, null));
            NElement.SetBinding(global::C1.Android.Input.C1DropDown.EditableHeaderBackgroundColorProperty, XElement, x => x.EditableHeaderBackgroundColor, value => XColor.ToNative((Color)value, null));
            NElement.SetBinding(global::C1.Android.Input.C1DropDown.DropDownBorderWidthProperty, XElement, x => x.DropDownBorderWidth);
            NElement.SetBinding(global::C1.Android.Input.C1DropDown.HeaderBorderWidthProperty, XElement, x => x.HeaderBorderWidth);
            NElement.SetBinding(global::C1.Android.Input.C1DropDown.CloseButtonTextColorProperty, XElement, x => x.CloseButtonTextColor, value => XColor.ToNative((Color)value, null));
            NElement.SetBinding(global::C1.Android.Input.C1DropDown.CloseButtonBackgroundColorProperty, XElement, x => x.CloseButtonBackgroundColor, value => XColor.ToNative((Color)value, null));
            NElement.SetBinding(global::C1.Android.Input.C1DropDown.DropDownBackgroundColorProperty, XElement, x => x.DropDownBackgroundColor, value => XColor.ToNative((Color)value, null));
            // Flow direction conversion needs the native control's Context, which the lambda
            // captures.
            NElement.SetBinding(global::C1.Android.Input.C1DropDown.FlowDirectionProperty, XElement, x => x.FlowDirection, value => XFlowDirection.ToNative((FlowDirection)value, NElement.Context));
            NElement.SetBinding(global::C1.Android.Input.C1DropDown.IsEnabledProperty, XElement, x => x.IsEnabled);
            NElement.SetBinding(global::C1.Android.Input.C1DropDown.AutoCloseProperty, XElement, x => x.AutoClose);
            NElement.SetBinding(global::C1.Android.Input.C1DropDown.DropDownBehaviorProperty, XElement, x => x.DropDownBehavior);
            NElement.SetBinding(global::C1.Android.Input.C1DropDown.DropDownBorderColorProperty, XElement, x => x.DropDownBorderColor, value => XColor.ToNative((Color)value, null));
            NElement.SetBinding(global::C1.Android.Input.C1DropDown.HeaderBorderColorProperty, XElement, x => x.HeaderBorderColor, value => XColor.ToNative((Color)value, null));
            NElement.SetBinding(global::C1.Android.Input.C1DropDown.IsAnimatedProperty, XElement, x => x.IsAnimated);
            // This is the only TwoWay binding. Opening or closing on the native side writes back
            // into the element's IsDropDownOpen, and setting it on the element opens or closes the
            // native drop-down.
            NElement.SetBinding(global::C1.Android.Input.C1DropDown.IsDropDownOpenProperty, XElement, x => x.IsDropDownOpen, mode: global::C1.Android.Core.BindingMode.TwoWay);
            NElement.SetBinding(global::C1.Android.Input.C1DropDown.ShowButtonProperty, XElement, x => x.ShowButton);
            NElement.SetBinding(global::C1.Android.Input.C1DropDown.DropDownModeProperty, XElement, x => x.DropDownMode);
            NElement.SetBinding(global::C1.Android.Input.C1DropDown.IsEditableProperty, XElement, x => x.IsEditable);
            NElement.SetBinding(global::C1.Android.Input.C1DropDown.ShowHeaderProperty, XElement, x => x.ShowHeader);
            NElement.SetBinding(global::C1.Android.Input.C1DropDown.ShowEditableHeaderProperty, XElement, x => x.ShowEditableHeader);
            NElement.SetBinding(global::C1.Android.Input.C1DropDown.ShowCloseButtonProperty, XElement, x => x.ShowCloseButton);
            NElement.SetBinding(global::C1.Android.Input.C1DropDown.ShowClearButtonProperty, XElement, x => x.ShowClearButton);
            // NaN means the size was never set, so the native control keeps its own width. The
            // same NaN test guards the height, MaxDropDownHeight and MinDropDownHeight below.
            if (!double.IsNaN(XElement.DropDownWidth))
                NElement.SetBinding(global::C1.Android.Input.C1DropDown.DropDownWidthProperty, XElement, x => x.DropDownWidth);
            if (!double.IsNaN(XElement.DropDownHeight))
                NElement.SetBinding(global::C1.Android.Input.C1DropDown.DropDownHeightProperty, XElement, x => x.DropDownHeight);
            // As with the drop-down content, the header's flow direction is copied once before it
            // is converted and bound.
            if (XElement.Header != null)
            {
                XElement.Header.FlowDirection = XElement.FlowDirection;
                NElement.SetBinding(global::C1.Android.Input.C1DropDown.HeaderProperty, XElement, x => x.Header, value => XView.ToNative((View)value, this));
            }
            // The editable header is bound without copying the flow direction.
            if (XElement.EditableHeader != null)
                NElement.SetBinding(global::C1.Android.Input.C1DropDown.EditableHeaderProperty, XElement, x => x.EditableHeader, value => XView.ToNative((View)value, this));
            if (!double.IsNaN(XElement.MaxDropDownHeight))
                NElement.SetBinding(global::C1.Android.Input.C1DropDown.MaxDropDownHeightProperty, XElement, x => x.MaxDropDownHeight);
            if (!double.IsNaN(XElement.MinDropDownHeight))
                NElement.SetBinding(global::C1.Android.Input.C1DropDown.MinDropDownHeightProperty, XElement, x => x.MinDropDownHeight);
            // When the element has its own BackgroundColor, it fills in any section background
            // that is Default or equal to ThemeEx.BackgroundColor. Example: BackgroundColor red
            // with HeaderBackgroundColor left at Default gives the native header red. These are
            // plain assignments made after the color bindings above, so they replace the values
            // those bindings set at this moment.
            if (XElement.BackgroundColor != Color.Default)
            {
                if (XElement.HeaderBackgroundColor == Color.Default || XElement.HeaderBackgroundColor == ThemeEx.BackgroundColor)
                    NElement.HeaderBackgroundColor = XElement.BackgroundColor.ToNative().Value;
                if (XElement.DropDownBackgroundColor == Color.Default || XElement.DropDownBackgroundColor == ThemeEx.BackgroundColor)
                    NElement.DropDownBackgroundColor = XElement.BackgroundColor.ToNative().Value;
                if (XElement.EditableHeaderBackgroundColor == Color.Default || XElement.EditableHeaderBackgroundColor == ThemeEx.BackgroundColor)
                    NElement.EditableHeaderBackgroundColor = XElement.BackgroundColor.ToNative().Value;
            }

            // Both handlers are removed in FinalizeNativeElement, which stops native events from
            // reaching the element once it is torn down.
            NElement.DropDownOpenChanging += OnDropDownOpenChanging;
            NElement.DropDownOpenChanged += OnDropDownOpenChanged;
            // The native header is only present when a header was converted and bound above.
            if(NElement != null && NElement.Header != null)
            {
                // The tap hookup applies only when the native header is a
                // C1MaskedTextFieldRenderer. The helper is attached to that renderer's inner
                // Control, not to the renderer itself.
                if(NElement.Header as C1MaskedTextFieldRenderer is C1MaskedTextFieldRenderer)
                {
                    var handler = new global::C1.Android.Core.C1TapHelper(((C1MaskedTextFieldRenderer)NElement.Header).Control, true, false, true);
                    handler.Tapped += TapHelper_Tapped;
                }
            }
        }
        /// <summary>
        /// Passes the tap straight to the native drop-down's own TapHelper_Tapped with the original
        /// sender and arguments. This lets taps on the masked text field header act like taps on
        /// the drop-down.
        /// </summary>
        private void TapHelper_Tapped(object sender, global::C1.Android.Core.C1TappedEventArgs e)
        {
            NElement.TapHelper_Tapped(sender, e);
        }
        /// <summary>
        /// Initializes the native element.
        /// </summary>
        protected override void InitializeNativeElement()
        {
            // All bindings and event hookups are made first. WindowFocusChanged is set on the
            // native control only after they are in place.
            InitializeNativeElement(XElement, NElement);
            NElement.WindowFocusChanged = true;
        }

        #endregion XAML to Native

        #region Property Changed

        /// <summary>
        /// This method is called when the XElement.PropertyChanged event occurs.
        /// " Update Native" properties here. Data binding properties are updated automatically
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">PropertyChangedEventArgs</param>
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (XElement != null && NElement != null)
            {
                switch (e.PropertyName)
                {
                }
            }
        }

        #endregion Property Changed
        #region Native to XAML

        /// <summary>
        /// Finalizes the native element.
        /// </summary>
        protected override void FinalizeNativeElement()
        {
            // The handlers are detached before the element is disposed. This is the counterpart of
            // the subscriptions in InitializeNativeElement.
            NElement.DropDownOpenChanging -= OnDropDownOpenChanging;
            NElement.DropDownOpenChanged -= OnDropDownOpenChanged;
            // Dispose runs before the bindings are removed. The conditions below are therefore
            // read from the element after disposal.
            XElement.Dispose();
            // This mirrors the Transparent test used when binding. The condition is evaluated on
            // the current ButtonColor, not on the value seen at initialization.
            if (XElement.ButtonColor != Color.Transparent)
                NElement.RemoveBinding(global::C1.Android.Input.C1DropDown.ButtonColorProperty, XElement, x => x.ButtonColor);
            NElement.RemoveBinding(global::C1.Android.Input.C1DropDown.ButtonBackgroundColorProperty, XElement, x => x.ButtonBackgroundColor);
            NElement.RemoveBinding(global::C1.Android.Input.C1DropDown.HeaderBackgroundColorProperty, XElement, x => x.HeaderBackgroundColor);
            NElement.RemoveBinding(global::C1.Android.Input.C1DropDown.EditableHeaderBackgroundColorProperty, XElement, x => x.EditableHeaderBackgroundColor);
            NElement.RemoveBinding(global::C1.Android.Input.C1DropDown.DropDownBorderWidthProperty, XElement, x => x.DropDownBorderWidth);
            NElement.RemoveBinding(global::C1.Android.Input.C1DropDown.HeaderBorderWidthProperty, XElement, x => x.HeaderBorderWidth);
            NElement.RemoveBinding(global::C1.Android.Input.C1DropDown.CloseButtonTextColorProperty, XElement, x => x.CloseButtonTextColor);
            NElement.RemoveBinding(global::C1.Android.Input.C1DropDown.CloseButtonBackgroundColorProperty, XElement, x => x.CloseButtonBackgroundColor);
            NElement.RemoveBinding(global::C1.Android.Input.C1DropDown.DropDownBackgroundColorProperty, XElement, x => x.DropDownBackgroundColor);
            NElement.RemoveBinding(global::C1.Android.Input.C1DropDown.FlowDirectionProperty, XElement, x => x.FlowDirection);
            NElement.RemoveBinding(global::C1.Android.Input.C1DropDown.IsEnabledProperty, XElement, x => x.IsEnabled);
            NElement.RemoveBinding(global::C1.Android.Input.C1DropDown.AutoCloseProperty, XElement, x => x.AutoClose);
            NElement.RemoveBinding(global::C1.Android.Input.C1DropDown.DropDownBehaviorProperty, XElement, x => x.DropDownBehavior);
            NElement.RemoveBinding(global::C1.Android.Input.C1DropDown.DropDownBorderColorProperty, XElement, x => x.DropDownBorderColor);
            NElement.RemoveBinding(global::C1.Android.Input.C1DropDown.HeaderBorderColorProperty, XElement, x => x.HeaderBorderColor);
            NElement.RemoveBinding(global::C1.Android.Input.C1DropDown.IsAnimatedProperty, XElement, x => x.IsAnimated);
            // TwoWay is passed again here, matching the mode the binding was created with.
            NElement.RemoveBinding(global::C1.Android.Input.C1DropDown.IsDropDownOpenProperty, XElement, x => x.IsDropDownOpen, global::C1.Android.Core.BindingMode.TwoWay);
            NElement.RemoveBinding(global::C1.Android.Input.C1DropDown.ShowButtonProperty, XElement, x => x.ShowButton);
            NElement.RemoveBinding(global::C1.Android.Input.C1DropDown.DropDownModeProperty, XElement, x => x.DropDownMode);
            NElement.RemoveBinding(global::C1.Android.Input.C1DropDown.IsEditableProperty, XElement, x => x.IsEditable);
            NElement.RemoveBinding(global::C1.Android.Input.C1DropDown.ShowHeaderProperty, XElement, x => x.ShowHeader);
            NElement.RemoveBinding(global::C1.Android.Input.C1DropDown.ShowEditableHeaderProperty, XElement, x => x.ShowEditableHeader);
            NElement.RemoveBinding(global::C1.Android.Input.C1DropDown.ShowCloseButtonProperty, XElement, x => x.ShowCloseButton);
            NElement.RemoveBinding(global::C1.Android.Input.C1DropDown.ShowClearButtonProperty, XElement, x => x.ShowClearButton);
            // These NaN checks mirror the ones in InitializeNativeElement. A size that was set at
            // initialization but is NaN now is not matched here.
            if (!double.IsNaN(XElement.DropDownWidth))
                NElement.RemoveBinding(global::C1.Android.Input.C1DropDown.DropDownWidthProperty, XElement, x => x.DropDownWidth);
            if (!double.IsNaN(XElement.DropDownHeight))
                NElement.RemoveBinding(global::C1.Android.Input.C1DropDown.DropDownHeightProperty, XElement, x => x.DropDownHeight);
            // The drop-down content and its size bindings are removed under the same nested
            // full-screen and positive-size tests used when they were added.
            if (XElement.DropDown != null)
            {
                NElement.RemoveBinding(global::C1.Android.Input.C1DropDown.DropDownProperty, XElement, x => x.DropDown);
                if (XElement.DropDownMode != DropDownMode.FullScreen && (XElement.DropDownMode != DropDownMode.Default || !XElement.ShowFullScreen))
                {
                    if (XElement.DropDown.WidthRequest > 0 && XElement.DropDown.HeightRequest > 0)
                    {
                        // These are the WidthRequest and HeightRequest bindings on the content.
                        // They are separate from the DropDownWidth and DropDownHeight bindings
                        // removed above, although both pairs target the same native properties.
                        NElement.RemoveBinding(global::C1.Android.Input.C1DropDown.DropDownWidthProperty, XElement, x => x.DropDown.WidthRequest);
                        NElement.RemoveBinding(global::C1.Android.Input.C1DropDown.DropDownHeightProperty, XElement, x => x.DropDown.HeightRequest);
                    }
                }
            }
            // The header and editable header bindings are removed only when the element still
            // holds those views.
            if (XElement.Header != null)
                NElement.RemoveBinding(global::C1.Android.Input.C1DropDown.HeaderProperty, XElement, x => x.Header);
            if (XElement.EditableHeader != null)
                NElement.RemoveBinding(global::C1.Android.Input.C1DropDown.EditableHeaderProperty, XElement, x => x.EditableHeader);
            if (!double.IsNaN(XElement.MaxDropDownHeight))
                NElement.RemoveBinding(global::C1.Android.Input.C1DropDown.MaxDropDownHeightProperty, XElement, x => x.MaxDropDownHeight);
            if (!double.IsNaN(XElement.MinDropDownHeight))
                NElement.RemoveBinding(global::C1.Android.Input.C1DropDown.MinDropDownHeightProperty, XElement, x => x.MinDropDownHeight);
        }
        /// <summary>
        /// Raises the element's own changing notification with fresh Forms event args. Nothing from
        /// the native event arguments is copied into them. The null check covers an event arriving
        /// when the renderer has no element.
        /// </summary>
        private void OnDropDownOpenChanging(object sender, global::C1.Android.Input.DropDownOpenChangingEventArgs e)
        {
            if (XElement != null)
                XElement.OnDropDownOpenChanging(new DropDownOpenChangingEventArgs());
        }
        /// <summary>
        /// This mirrors the changing handler: the element gets a new, empty
        /// DropDownOpenChangedEventArgs whenever the native open state has changed.
        /// </summary>
        private void OnDropDownOpenChanged(object sender, global::C1.Android.Input.DropDownOpenChangedEventArgs e)
        {
            if (XElement != null)
                XElement.OnDropDownOpenChanged(new DropDownOpenChangedEventArgs());
        }
        #endregion Native to XAML

        #endregion Interop
    }
}
