/*
 * Presents a Xamarin.Forms C1DropDown on UWP as a native C1DropDown control. The renderer creates
 * the native control and binds most forms properties onto native dependency properties, using
 * converters that map colors, layout options, views and sizes. Some of those bindings are created
 * only when the forms value passes a check at initialization time. A change to DropDownBehavior is
 * also copied over by hand, and native open/close events are forwarded back to the forms element.
 * Once the native control has loaded, the header, the editable header and the drop-down content
 * are adjusted to match the forms settings.
 */
using C1.Xamarin.Forms.Core.Platform.UWP;
using Xamarin.Forms;
using Xamarin.Forms.Platform.UWP;
using Rectangle = Xamarin.Forms.Rectangle;
using VisualElement = Xamarin.Forms.VisualElement;
using View = Xamarin.Forms.View;
using Thickness = Windows.UI.Xaml.Thickness;
using FormsColorEx = C1.Xamarin.Forms.Core.ColorEx;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;
using NativeC1DropDown = C1.UWP.Input.C1DropDown;
using C1.UWP.Core;
using C1.UWP.Input;
using System.Linq.Expressions;
using System.ComponentModel;

namespace C1.Xamarin.Forms.Input.Platform.UWP
{
    /// <summary>
    /// Pairs the forms C1DropDown (XElement) with the native C1DropDown (NElement) through the
    /// C1ViewRenderer base, which calls CreateNativeElement and then InitializeNativeElement.
    /// </summary>
    public class C1DropDownRenderer : C1ViewRenderer<C1DropDown, NativeC1DropDown>
    {
        protected override NativeC1DropDown CreateNativeElement()
        {
            return new NativeC1DropDown();
        }

        /// <summary>
        /// Binds each forms property to its native counterpart. The width and height converters
        /// turn a negative request into NaN so the native control sizes itself: WidthRequest -1
        /// gives NaN, and 120 stays 120. IsDropDownOpen is bound two-way, so opening or closing the
        /// native control writes back to the forms property.
        /// </summary>
        internal void InitializeNativeElement(C1DropDown XElement, NativeC1DropDown NElement)
        {
            (NElement).SetBinding(FrameworkElement.WidthProperty, XElement, x => ((VisualElement)x).WidthRequest, converter: new DelegateConverter(value => (double)value >= 0 ? value : double.NaN));
            (NElement).SetBinding(FrameworkElement.HeightProperty, XElement, x => ((VisualElement)x).HeightRequest, converter: new DelegateConverter(value => (double)value >= 0 ? value : double.NaN));
            (NElement).SetBinding(FrameworkElement.HorizontalAlignmentProperty, XElement, x => ((View)x).HorizontalOptions, converter: new DelegateConverter(value => ((LayoutOptions)value).ToNativeHorizontal()));
            (NElement).SetBinding(FrameworkElement.VerticalAlignmentProperty, XElement, x => ((View)x).VerticalOptions, converter: new DelegateConverter(value => ((LayoutOptions)value).ToNativeVertical()));
            (NElement).SetBinding(NativeC1DropDown.HeaderBackgroundProperty, XElement, x => x.HeaderBackgroundColor, converter: new DelegateConverter(value => ((Color)value).ToNative()));
            (NElement).SetBinding(NativeC1DropDown.EditableHeaderBackgroundProperty, XElement, x => x.EditableHeaderBackgroundColor, converter: new DelegateConverter(value => ((Color)value).ToNative()));
            (NElement).SetBinding(NativeC1DropDown.DropDownBorderWidthProperty, XElement, x => x.DropDownBorderWidth, converter: new DelegateConverter(w => new Thickness(GetDropwDownBorderWidth((double)w))));
            (NElement).SetBinding(Control.BackgroundProperty, XElement, x => ((VisualElement)x).BackgroundColor, converter: new DelegateConverter(value => GetBackgroundColor((Color)value)));
            // The drop-down, button-background and button colors are bound only if, when this
            // method runs, they are neither Default nor Transparent. Otherwise no binding exists
            // and the native control keeps its own brushes.
            if (XElement.DropDownBackgroundColor != Color.Default && XElement.DropDownBackgroundColor != Color.Transparent)
                (NElement).SetBinding(NativeC1DropDown.DropDownBackgroundProperty, XElement, x => x.DropDownBackgroundColor, converter: new DelegateConverter(value => ((Color)value).ToNative()));
            if (XElement.ButtonBackgroundColor != Color.Default && XElement.ButtonBackgroundColor != Color.Transparent)
                (NElement).SetBinding(NativeC1DropDown.ButtonBackgroundProperty, XElement, x => x.ButtonBackgroundColor, converter: new DelegateConverter(value => ((Color)value).ToNative()));
            if (XElement.ButtonColor != Color.Default && XElement.ButtonColor != Color.Transparent)
                (NElement).SetBinding(NativeC1DropDown.ButtonForegroundProperty, XElement, x => x.ButtonColor, converter: new DelegateConverter(value => ((Color)value).ToNative()));
            // A null DropDown is not bound. When one is present, the converter turns the forms
            // View into a native element for ContentProperty.
            if (XElement.DropDown != null)
                (NElement).SetBinding(ContentControl.ContentProperty, XElement, x => x.DropDown, converter: new DelegateConverter(value => ((View)value).ToNative()));
            // HeaderBorderWidth is bound only when it is not 1. Through the converter, a NaN width
            // becomes a uniform Thickness of 0.
            if (XElement.HeaderBorderWidth != 1)
                (NElement).SetBinding(NativeC1DropDown.HeaderBorderWidthProperty, XElement, x => x.HeaderBorderWidth, converter: new DelegateConverter(w => new Thickness(GetHeaderBorderWidth((double)w))));
            (NElement).SetBinding(Control.IsEnabledProperty, XElement, x => x.IsEnabled);
            (NElement).SetBinding(NativeC1DropDown.AutoCloseProperty, XElement, x => x.AutoClose);
            (NElement).SetBinding(NativeC1DropDown.DropDownBehaviorProperty, XElement, x => x.DropDownBehavior);
            (NElement).SetBinding(NativeC1DropDown.DropDownBorderColorProperty, XElement, x => x.DropDownBorderColor, converter: new DelegateConverter(value => ((Color)value).ToNative()));
            (NElement).SetBinding(NativeC1DropDown.HeaderBorderColorProperty, XElement, x => x.HeaderBorderColor, converter: new DelegateConverter(value => ((Color)value).ToNative()));
            (NElement).SetBinding(NativeC1DropDown.IsAnimatedProperty, XElement, x => x.IsAnimated);
            (NElement).SetBinding(NativeC1DropDown.IsDropDownOpenProperty, XElement, x => x.IsDropDownOpen, null, true, Windows.UI.Xaml.Data.BindingMode.TwoWay);
            (NElement).SetBinding(NativeC1DropDown.ShowButtonProperty, XElement, x => x.ShowButton);
            (NElement).SetBinding(NativeC1DropDown.DropDownModeProperty, XElement, x => x.DropDownMode);
            (NElement).SetBinding(NativeC1DropDown.IsEditableProperty, XElement, x => x.IsEditable);
            (NElement).SetBinding(NativeC1DropDown.ShowHeaderProperty, XElement, x => x.ShowHeader);
            (NElement).SetBinding(NativeC1DropDown.ShowEditableHeaderProperty, XElement, x => x.ShowEditableHeader);
            (NElement).SetBinding(NativeC1DropDown.ShowCloseButtonProperty, XElement, x => x.ShowCloseButton);
            // DropDownWidth and DropDownHeight are bound only when they are not NaN, so NaN leaves
            // the native defaults in effect. The same check is repeated in UpdateContent for the
            // content's size requests.
            if (!double.IsNaN(XElement.DropDownWidth))
                (NElement).SetBinding(NativeC1DropDown.DropDownWidthProperty, XElement, x => x.DropDownWidth);
            if (!double.IsNaN(XElement.DropDownHeight))
                (NElement).SetBinding(NativeC1DropDown.DropDownHeightProperty, XElement, x => x.DropDownHeight);
            // Header and EditableHeader views are converted to native elements only when set; a
            // null view creates no binding.
            if (XElement.Header != null)
                (NElement).SetBinding(NativeC1DropDown.HeaderProperty, XElement, x => x.Header, converter: new DelegateConverter(value => ((View)value).ToNative()));
            if (XElement.EditableHeader != null)
                (NElement).SetBinding(NativeC1DropDown.EditableHeaderProperty, XElement, x => x.EditableHeader, converter: new DelegateConverter(value => ((View)value).ToNative()));
            if (!double.IsNaN(XElement.MaxDropDownHeight))
                (NElement).SetBinding(NativeC1DropDown.MaxDropDownHeightProperty, XElement, x => x.MaxDropDownHeight);
            if (!double.IsNaN(XElement.MinDropDownHeight))
                (NElement).SetBinding(NativeC1DropDown.MinDropDownHeightProperty, XElement, x => x.MinDropDownHeight);

            // When the forms BackgroundColor is set, it is assigned once (not bound) to each
            // header, drop-down and editable-header background that is still Default or the theme
            // background. For example, with BackgroundColor red and HeaderBackgroundColor Default,
            // the native HeaderBackground becomes a red brush, while an explicit blue header color
            // is left to its binding.
            if (XElement.BackgroundColor != Color.Default)
            {
                if (XElement.HeaderBackgroundColor == Color.Default || XElement.HeaderBackgroundColor == FormsColorEx.ThemeBackgroundColor)
                    NElement.HeaderBackground = XElement.BackgroundColor.ToNative();

                if (XElement.DropDownBackgroundColor == Color.Default || XElement.DropDownBackgroundColor == FormsColorEx.ThemeBackgroundColor)
                    NElement.DropDownBackground = XElement.BackgroundColor.ToNative();

                if (XElement.EditableHeaderBackgroundColor == Color.Default || XElement.EditableHeaderBackgroundColor == FormsColorEx.ThemeBackgroundColor)
                    NElement.EditableHeaderBackground = XElement.BackgroundColor.ToNative();
            }

            // Loaded triggers the header and content adjustments that need the native parts to
            // exist. The two DropDownOpen handlers relay open-state events to the forms element.
            NElement.Loaded += OnLoaded;
            NElement.DropDownOpenChanging += OnDropDownOpenChanging;
            NElement.DropDownOpenChanged += OnDropDownOpenChanged;
        }

        protected override void InitializeNativeElement()
        {
            InitializeNativeElement(XElement, NElement);
        }

        /// <summary>
        /// DropDownBehavior is copied by hand from the forms enum to the native enum. Values other
        /// than Click and Hover leave the native setting unchanged.
        /// </summary>
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            // Property changes can arrive before the elements exist, so both are checked first.
            if (XElement != null && NElement != null)
            {
                switch (e.PropertyName)
                {
                    case nameof(XElement.DropDownBehavior):
                        {
                            if (XElement.DropDownBehavior == DropDownBehavior.Click)
                                NElement.DropDownBehavior = C1.UWP.Input.DropDownBehavior.Click;
                            else if (XElement.DropDownBehavior == DropDownBehavior.Hover)
                                NElement.DropDownBehavior = C1.UWP.Input.DropDownBehavior.Hover;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Raises the forms event with new, empty args. Nothing from the native args is passed
        /// along.
        /// </summary>
        private void OnDropDownOpenChanging(object sender, C1.UWP.Input.DropDownOpenChangingEventArgs e)
        {
            if ((XElement) != null)
                XElement.OnDropDownOpenChanging(new DropDownOpenChangingEventArgs());
        }

        /// <summary>
        /// Same relay as OnDropDownOpenChanging, for the completed open-state change.
        /// </summary>
        private void OnDropDownOpenChanged(object sender, C1.UWP.Input.DropDownOpenChangedEventArgs e)
        {
            if ((XElement) != null)
                XElement.OnDropDownOpenChanged(new DropDownOpenChangedEventArgs());
        }

        /// <summary>
        /// Runs once the native control is in the visual tree. The three updates read NElement's
        /// Header, EditableHeader and Content, which are set by the bindings above.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (NElement != null)
            {
                UpdateHeader();
                UpdateEditableHeader();
                UpdateContent();
            }
        }

        /// <summary>
        /// Maps Color.Default to the native theme background brush, so an unset forms background
        /// still shows the theme color rather than no brush.
        /// </summary>
        private Brush GetBackgroundColor(Color color)
        {
            return color == Color.Default ? ColorEx.ThemeBackgroundColor : color.ToNative();
        }

        /// <summary>
        /// Applies the forms header's VerticalOptions and HorizontalOptions to the native header
        /// element. This needs both headers to be non-null.
        /// </summary>
        private void UpdateHeader()
        {
            if (NElement.Header != null && XElement.Header != null)
            {
                (NElement.Header).VerticalAlignment = XElement.Header.VerticalOptions.ToNativeVertical();
                (NElement.Header).HorizontalAlignment = XElement.Header.HorizontalOptions.ToNativeHorizontal();
            }

            // When the header is rendered by C1MaskedTextFieldRenderer, the inner control's border
            // is set to zero thickness.
            if (NElement.Header != null && NElement.Header is C1MaskedTextFieldRenderer)
            {
                (((C1MaskedTextFieldRenderer)NElement.Header).Control)
                    .BorderThickness = new Thickness(0);
            }
        }

        /// <summary>
        /// Copies EditableHeaderBackground onto the editable header's own background.
        /// </summary>
        private void UpdateEditableHeader()
        {
            // This only applies in Combo mode, or in ComboFullScreen mode when ShowFullScreen is
            // true. In other modes the editable header is left untouched.
            if (NElement.EditableHeader != null && (NElement.DropDownMode == C1.UWP.Input.DropDownMode.Combo || (NElement.DropDownMode == C1.UWP.Input.DropDownMode.ComboFullScreen && NElement.ShowFullScreen)))
            {
                if (NElement.EditableHeader is Control)
                    ((Control)NElement.EditableHeader).Background = NElement.EditableHeaderBackground;
                // For a C1MaskedTextFieldRenderer, the background also goes to its inner Control,
                // since the renderer's own Background may not cover the text field.
                if (NElement.EditableHeader != null && NElement.EditableHeader is C1MaskedTextFieldRenderer)
                    (((C1MaskedTextFieldRenderer)NElement.EditableHeader).Control)
                        .Background = NElement.EditableHeaderBackground;
            }
        }

        /// <summary>
        /// Pushes DropDownWidth and DropDownHeight into the forms element behind the content's
        /// renderer. The forms layout then requests that size for the drop-down content.
        /// </summary>
        private void UpdateContent()
        {
            if (NElement.Content != null && NElement.Content is IVisualElementRenderer)
            {
                var renderer = NElement.Content as IVisualElementRenderer;
                // Content that is not an IVisualElementRenderer, or a renderer without an Element,
                // is skipped.
                if (renderer != null && renderer.Element != null)
                {
                    // A NaN width or height leaves the forms element's existing request unchanged.
                    if (!double.IsNaN(XElement.DropDownWidth))
                    {
                        renderer.Element.WidthRequest = XElement.DropDownWidth;
                    }
                    if (!double.IsNaN(XElement.DropDownHeight))
                    {
                        renderer.Element.HeightRequest = XElement.DropDownHeight;
                    }
                }
            }
        }

        /// <summary>
        /// Used by the DropDownBorderWidth converter, where NaN means a 1-unit border. For example,
        /// NaN gives Thickness(1) and 2.5 gives Thickness(2.5) on all sides.
        /// </summary>
        private double GetDropwDownBorderWidth(double width)
        {
            return double.IsNaN(width) ? 1 : width;
        }

        /// <summary>
        /// Used by the HeaderBorderWidth converter, where NaN means no border at all.
        /// </summary>
        private double GetHeaderBorderWidth(double width)
        {
            return double.IsNaN(width) ? 0 : width;
        }
    }
}
