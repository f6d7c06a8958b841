/*
 * Connects the Xamarin.Forms C1TextBox and C1AutoComplete controls to their native Android
 * counterparts through renderers registered by the assembly attributes. Each renderer creates the
 * native control and binds Forms properties onto it, converting colors, thicknesses and corner
 * radii to native types. It then forwards native events back to the Forms element. Native
 * autocomplete and filtering events are held open with a deferral until the async Forms handlers
 * finish, and their results are copied back. FinalizeNativeElement detaches what
 * InitializeNativeElement attached.
 */
using System;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using A = Android;
using AC = Android.Content;
using AR = Android.Runtime;
using AV = Android.Views;
using AW = Android.Widget;
using AG = Android.Graphics;

using AIn = C1.Android.Input;
using C1.Android.Core;
using C1.Xamarin.Forms.Core.Platform.Android;
using C1.Xamarin.Forms.Core;

[assembly: global::Xamarin.Forms.ExportRenderer(typeof(C1.Xamarin.Forms.Input.C1TextBox), typeof(C1.Xamarin.Forms.Input.Platform.Android.C1TextBoxRenderer))]
[assembly: global::Xamarin.Forms.ExportRenderer(typeof(C1.Xamarin.Forms.Input.C1AutoComplete), typeof(C1.Xamarin.Forms.Input.Platform.Android.C1AutoCompleteRenderer))]
namespace C1.Xamarin.Forms.Input.Platform.Android
{
    public class GaldaZoRenderer
    {
        /// <summary>
        /// Only delegates to the core renderer's Init, so calling it runs the shared core setup.
        /// </summary>
        public static void Init()
        {
            C1.Xamarin.Forms.Core.Platform.Android.C1CoreRenderer.Init();
        }
    }

    public class C1TextBoxRenderer : C1ViewRenderer<C1TextBox, AIn.C1TextBox>
    {
        public C1TextBoxRenderer(global::Android.Content.Context context) : base(context) { }

        protected override C1.Android.Input.C1TextBox CreateNativeElement()
        {
            return new C1.Android.Input.C1TextBox(this.Context);
        }

        /// <summary>
        /// Bindings push Forms values onto native dependency properties; the lambdas unbox the
        /// Forms value and convert it, so each cast must match the bound property's type.
        /// </summary>
        protected override void InitializeNativeElement()
        {
            this.NElement.SetBinding<C1.Xamarin.Forms.Input.C1TextBox>(AIn.C1TextBox.BorderColorProperty, this.XElement, x => x.BorderColor, v => C1.Xamarin.Forms.Core.Platform.Android.XColor.ToNative((global::Xamarin.Forms.Color)v));
            this.NElement.SetBinding<C1.Xamarin.Forms.Input.C1TextBox>(AIn.C1TextBox.BorderThicknessProperty, this.XElement, x => x.BorderThickness, v => C1.Xamarin.Forms.Core.Platform.Android.XThickness.ToNative((global::Xamarin.Forms.Thickness)v));
            this.NElement.SetBinding<C1.Xamarin.Forms.Input.C1TextBox>(AIn.C1TextBox.BorderRadiusProperty, this.XElement, x => x.BorderRadius, v => C1.Xamarin.Forms.Core.Platform.Android.XCornerRadius.ToNative((global::Xamarin.Forms.CornerRadius)v));
            this.NElement.SetBinding<C1.Xamarin.Forms.Input.C1TextBox>(AIn.C1TextBox.PaddingProperty, this.XElement, x => x.Padding, v => C1.Xamarin.Forms.Core.Platform.Android.XThickness.ToNative((global::Xamarin.Forms.Thickness)v));
            this.NElement.SetBinding<C1.Xamarin.Forms.Input.C1TextBox>(AIn.C1TextBox.BorderThicknessProperty, this.XElement, x => x.BorderThickness, v => C1.Xamarin.Forms.Core.Platform.Android.XThickness.ToNative((global::Xamarin.Forms.Thickness)v));
            this.NElement.SetBinding<C1.Xamarin.Forms.Input.C1TextBox>(AIn.C1TextBox.DelayProperty, this.XElement, x => x.Delay);
            // Text and Placeholder are not bound, so they are copied once here and afterwards only
            // when OnXPropertyChanged sees a change.
            UpdateText();
            NElement.AutoComplete += OnAutoComplete;
            XElement.PropertyChanged += OnXPropertyChanged;
            UpdatePlaceholder();

        }

        /// <summary>
        /// Reacts only to the two unbound properties, matched by their string names; the bindings
        /// above cover every other property.
        /// </summary>
        private void OnXPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if(e.PropertyName == "Placeholder")
                UpdatePlaceholder();
            if(e.PropertyName == "Text")
                UpdateText();
        }

        /// <summary>
        /// Skips the write when the values already match, for example after OnAutoComplete has
        /// copied the native text into XElement.Text.
        /// </summary>
        private void UpdateText() {
            if(this.NElement.Text != this.XElement.Text)
                this.NElement.Text = this.XElement.Text;
        }

        private void UpdatePlaceholder()
        {
            NElement.Placeholder = XElement.Placeholder;
        }


        /// <summary>
        /// Detaches the two handlers added in InitializeNativeElement; the property bindings are
        /// left as they are.
        /// </summary>
        protected override void FinalizeNativeElement()
        {
            this.NElement.AutoComplete -= OnAutoComplete;
            XElement.PropertyChanged -= OnXPropertyChanged;
        }

        /// <summary>
        /// Native code waits on the deferral, so the async Forms handlers can run before the native
        /// control reads back Text and AutoComplete.
        /// </summary>
        private async void OnAutoComplete(object sender, C1.Android.Input.TextBoxAutoCompleteEventArgs ne)
        {

            var deferal = ne.GetDeferral();
            try
            {
                // The Forms element is given the typed text before its handlers run, so they see
                // the current value.
                this.XElement.Text = ne.Text;
                TextBoxAutoCompleteEventArgs xe = new TextBoxAutoCompleteEventArgs(ne.Text);
                this.XElement.OnAutoComplete(xe);
                await xe.WaitDeferralsAsync();
                ne.Text = xe.Text;
                ne.AutoComplete = xe.AutoComplete;
            }
            finally
            {
                // Runs even if a Forms handler throws, so the native control is never left
                // waiting.
                deferal.Complete();
            }
        }
    }


    /// <summary>
    /// Reuses a C1ComboBoxRenderer for the combo-box part of the setup and adds only the
    /// autocomplete-specific bindings and events.
    /// </summary>
    public class C1AutoCompleteRenderer : C1ViewRenderer<C1AutoComplete, AIn.C1AutoComplete>
    {
        public C1AutoCompleteRenderer(global::Android.Content.Context context) : base(context) { }
        /// <summary>
        /// Set in CreateNativeElement and read in InitializeNativeElement, so creation must come
        /// first.
        /// </summary>
        private C1ComboBoxRenderer baseRenderer;

        protected override C1.Android.Input.C1AutoComplete CreateNativeElement()
        {
            baseRenderer = new C1ComboBoxRenderer(this.Context);
            return new C1.Android.Input.C1AutoComplete(this.Context);
        }

        protected override void InitializeNativeElement()
        {
            // Applies the combo-box initialization to this renderer's elements before the
            // autocomplete bindings are added.
            baseRenderer.InitializeNativeElement(XElement, NElement);
            this.NElement.SetBinding<C1.Xamarin.Forms.Input.C1AutoComplete>(AIn.C1AutoComplete.MinLengthProperty, this.XElement, x => x.MinLength);
            this.NElement.SetBinding<C1.Xamarin.Forms.Input.C1AutoComplete>(AIn.C1AutoComplete.DelayProperty, this.XElement, x => x.Delay);
            this.NElement.SetBinding<C1.Xamarin.Forms.Input.C1AutoComplete>(AIn.C1AutoComplete.AutoCompleteModeProperty, this.XElement, x => x.AutoCompleteMode);
            this.NElement.SetBinding<C1.Xamarin.Forms.Input.C1AutoComplete>(AIn.C1AutoComplete.HighlightColorProperty, this.XElement, x => x.HighlightedColor, value => XColor.ToNative((global::Xamarin.Forms.Color)value));

            this.NElement.Filtering += NAutoComplete_Filtering;
            this.NElement.ItemLoading += OnItemLoading;
            this.NElement.SelectedIndexChanged += OnSelectedIndexChanged;
            this.NElement.WindowFocusChanged = true;
            // Lets the Forms element read the native control's current filter string on demand; it
            // is set to null again in FinalizeNativeElement.
            XElement.GetFilterStringAction = 
            () => (NElement.FilterString);
        }

        /// <summary>
        /// Undoes InitializeNativeElement: it removes the handlers and the four bindings and clears
        /// the filter-string delegate, then disposes the Forms element.
        /// </summary>
        protected override void FinalizeNativeElement()
        {
            this.NElement.Filtering -= NAutoComplete_Filtering;
            this.NElement.ItemLoading -= OnItemLoading;
            this.NElement.SelectedIndexChanged -= OnSelectedIndexChanged;
            NElement.RemoveBinding<C1AutoComplete>(C1.Android.Input.C1AutoComplete.MinLengthProperty, XElement, x => x.MinLength);
            NElement.RemoveBinding<C1AutoComplete>(AIn.C1AutoComplete.DelayProperty, XElement, x => x.Delay);
            NElement.RemoveBinding<C1AutoComplete>(AIn.C1AutoComplete.HighlightColorProperty, XElement, x => x.HighlightedColor);
            NElement.RemoveBinding<C1AutoComplete>(AIn.C1AutoComplete.AutoCompleteModeProperty, XElement, x => x.AutoCompleteMode);
            XElement.GetFilterStringAction = null;
            XElement.Dispose();
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (XElement != null && NElement != null)
            {
                // The font is converted again on every property change whenever one is set,
                // whichever property changed.
                if (XElement._textFont != null)
                    NElement._textFont = XFont.ToNative(XElement._textFont);
                var combo = sender as C1AutoComplete;
               // ItemsSource is not bound, so it is pushed to the native control by hand each time
               // it changes.
               if (e.PropertyName == "ItemsSource")
               {
                    NElement.ItemsSource = combo.ItemsSource;
               }
            }
        }

        /// <summary>
        /// For each item the native list loads, builds the Forms item view and converts it to a
        /// native view that the native control displays.
        /// </summary>
        private void OnItemLoading(object sender, C1.Android.Input.ComboBoxItemLoadingEventArgs ne)
        {
            global::Xamarin.Forms.View item = XElement.GetItemView(ne.Item);
            A.Views.View view = null;
            view = C1.Xamarin.Forms.Core.Platform.Android.XView.ToNative(item, this);
            ne.ItemView = view;
        }

        /// <summary>
        /// Uses the same deferral pattern as text-box autocomplete, but only Cancel is copied back;
        /// a changed filter string is not.
        /// </summary>
        private async void NAutoComplete_Filtering(object sender, C1.Android.Input.AutoCompleteFilteringEventArgs ne)
        {
            var deferal = ne.GetDeferral();
            try
            {
                var xe = new AutoCompleteFilteringEventArgs(ne.Cancel, ne.FilterString);
                this.XElement.OnFiltering(xe);
                await xe.WaitDeferralsAsync();
                ne.Cancel = xe.Cancel;
            }
            finally
            {
                deferal.Complete();
            }
        }

        /// <summary>
        /// Copies the native selection state into the Forms element before raising its event, so
        /// Forms handlers read the new SelectedIndex, SelectedItem, SelectedValue and
        /// SelectedValuePath.
        /// </summary>
        private void OnSelectedIndexChanged(object sender, EventArgs e)
        {
            if(XElement != null)
            {
                XElement.SelectedIndex = ((AIn.C1AutoComplete)sender).SelectedIndex;
                XElement.SelectedItem = ((AIn.C1AutoComplete)sender).SelectedItem;
                XElement.SelectedValue = ((AIn.C1AutoComplete)sender).SelectedValue;
                XElement.SelectedValuePath = ((AIn.C1AutoComplete)sender).SelectedValuePath;
                XElement.OnSelectedIndexChanged(new EventArgs());
            }

        }
    }
}
