/*
 * Connects a Xamarin.Forms auto-complete control to its native UWP counterpart. Creating the
 * native element also creates a combo box renderer. InitializeNativeElement then uses that
 * renderer to wire the shared combo box behavior before it adds the auto-complete bindings and
 * event handlers. Forms property changes push the item source, font and drop-down behavior to the
 * native control. Native selection changes and filtering requests are copied or forwarded back to
 * the Forms element. While filtering, the native deferral is held until the Forms handlers finish.
 */
using System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Media;
using C1.Core;
using C1.Xamarin.Forms.Core.Platform.UWP;
using C1.UWP.Input;
using Binding = Windows.UI.Xaml.Data.Binding;
using BindingMode = Windows.UI.Xaml.Data.BindingMode;
using Xamarin.Forms.Platform.UWP;
using C1.UWP.Core;

namespace C1.Xamarin.Forms.Input.Platform.UWP
{
    /// <summary>
    /// Class defines a renderer whose function is to create and draw the native view
    /// </summary>
    public class C1AutoCompleteRenderer : C1ViewRenderer<C1AutoComplete, C1.UWP.Input.C1AutoComplete>
    {
        /// <summary>
        /// Assigned in CreateNativeElement and used in InitializeNativeElement, so creation must
        /// run first or this field is null.
        /// </summary>
        private C1ComboBoxRenderer baseRenderer;

        /// <summary>
        /// Creates a new native control
        /// </summary>
        /// <returns>The native control</returns>
        protected override C1.UWP.Input.C1AutoComplete CreateNativeElement()
        {
            baseRenderer = new C1ComboBoxRenderer();
            return new C1.UWP.Input.C1AutoComplete();
        }

        /// <summary>
        /// Defines about new control properties and events registration in this method
        /// </summary>
        protected override void InitializeNativeElement()
        {
            // Reuses the combo box wiring by casting both elements to their combo box base types.
            baseRenderer.InitializeNativeElement((C1ComboBox)XElement, (C1.UWP.Input.C1ComboBox)NElement);

            NElement.SetBinding(C1.UWP.Input.C1AutoComplete.MinLengthProperty, XElement, x => x.MinLength);
            NElement.SetBinding(C1.UWP.Input.C1AutoComplete.DelayProperty, XElement, x => x.Delay);
            // The converter turns the Forms color into a native brush through
            // GetHighlightBackground, passing the element's current HighlightedColor as the
            // fallback.
            NElement.SetBinding(C1.UWP.Input.C1AutoComplete.HighlightedColorProperty, XElement, x => x.HighlightedColor,
                new DelegateConverter(color => GetHighlightBackground((global::Xamarin.Forms.Color)color, XElement.HighlightedColor)));

            NElement.AutoComplete = false;
            NElement.Loaded += OnLoaded;
            
            NElement.Filtering += NAutoComplete_Filtering;
            NElement.ItemLoading += OnItemLoading;
            NElement.SelectedIndexChanged += OnSelectedIndexChanged;
            // Lets the Forms element read the native control's current filter string whenever it
            // asks.
            XElement.GetFilterStringAction = () => NElement.FilterString;
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (XElement != null && NElement != null)
            {
                // The font is copied on every property change, not only font changes, as long as
                // both elements exist.
                NElement._textFont = ((C1ComboBox)XElement)._textFont.ToNative();
            }
            C1AutoComplete x = sender as C1AutoComplete;
            switch (e.PropertyName)
            {
                case nameof(C1AutoComplete.ItemsSource):
                    NElement.ItemsSource = ((C1ComboBox)x).ItemsSource;
                    break;

                // Only Click and Focus are mapped, and any other value leaves the native drop-down
                // behavior as it was.
                case nameof(C1DropDown.DropDownBehavior):
                    if (((C1DropDown)XElement).DropDownBehavior == DropDownBehavior.Click)
                    {
                        NElement.DropDownBehavior = C1.UWP.Input.DropDownBehavior.Click;
                    }
                    else if (((C1DropDown)XElement).DropDownBehavior == DropDownBehavior.Focus)
                    {
                        NElement.DropDownBehavior = C1.UWP.Input.DropDownBehavior.Focus;
                    }
                    break;
            }
        }

        private void OnItemLoading(object sender, C1.UWP.Input.ComboBoxItemLoadingEventArgs e)
        {
            // Builds each drop-down item from the Forms item view and hands its native rendering
            // to the native control.
            global::Xamarin.Forms.View item = ((C1ComboBox)XElement).GetItemView(e.Item);
            FrameworkElement fe = null;
            fe = item.ToNative(XElement);
            e.ItemView = fe;
        }

        private async void NAutoComplete_Filtering(object sender, C1.UWP.Input.AutoCompleteFilteringEventArgs e)
        {
            // The deferral keeps native filtering waiting across the await, and the finally block
            // completes it even if a handler throws, so the native control is never left waiting.
            var deferral = e.GetDeferral();
            try
            {
                // Copies the cancel flag and filter string into Forms event args so Forms handlers
                // can cancel, and the result is written back only after their deferrals finish.
                AutoCompleteFilteringEventArgs then = new AutoCompleteFilteringEventArgs(e.Cancel, e.FilterString);
                XElement.OnFiltering(then);
                await then.WaitDeferralsAsync();
                e.Cancel = then.Cancel;
            }
            finally
            {
                deferral.Complete();
            }
        }

        /// <summary>
        /// Copies the selection state from the native sender into the Forms element, then raises
        /// the Forms event so handlers see all four values already updated.
        /// </summary>
        private void OnSelectedIndexChanged(object sender, EventArgs e)
        {
            if(XElement != null)
            {
                ((C1ComboBox)XElement).SelectedIndex = ((C1.UWP.Input.C1ComboBox)sender).SelectedIndex;
                ((C1ComboBox)XElement).SelectedItem = ((C1.UWP.Input.C1ComboBox)sender).SelectedItem;
                ((C1ComboBox)XElement).SelectedValue = ((C1.UWP.Input.C1ComboBox)sender).SelectedValue;
                ((C1ComboBox)XElement).SelectedValuePath = ((C1.UWP.Input.C1ComboBox)sender).SelectedValuePath;
                ((C1ComboBox)XElement).OnSelectedIndexChanged(new EventArgs());
            }
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Falls back in order to the given color, then the original color, then the theme
        /// background; for example, if both are Color.Default the theme background is returned.
        /// </summary>
        private Brush GetHighlightBackground(global::Xamarin.Forms.Color color, global::Xamarin.Forms.Color originColor)
        {
            if (color != global::Xamarin.Forms.Color.Default)
                return color.ToNative();
            if (originColor != global::Xamarin.Forms.Color.Default)
                return originColor.ToNative();
            return ColorEx.ThemeBackgroundColor;
        }
    }
}
