/*
 * Connects a Xamarin.Forms combo box element to the native Android combo box and keeps the two in
 * step. A drop-down renderer applies the bindings shared with the drop-down base, and this class
 * adds the combo-specific ones, some of them TwoWay: text, selection, items, colors and alignment.
 * Native selection, item-loading and completion events are passed back to the Forms element, and
 * item views built in Forms are converted to Android views. Finalization unhooks the handlers,
 * removes the bindings and disposes the Forms element.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Content;
using C1.Android.Core;
using C1.Xamarin.Forms.Core;
using C1.Xamarin.Forms.Core.Platform.Android;
using C1.Xamarin.Forms.Input;
using N = C1.Android.Input;
using BindingMode = C1.Android.Core.BindingMode;
using DelegateConverter = C1.Android.Core.DelegateConverter;
using TextAlignment = Xamarin.Forms.TextAlignment;
using Android.Util;
using Android.Views;

[assembly: global::Xamarin.Forms.ExportRenderer(typeof(C1.Xamarin.Forms.Input.C1ComboBox), typeof(C1.Xamarin.Forms.Input.Platform.Android.C1ComboBoxRenderer))]
namespace C1.Xamarin.Forms.Input.Platform.Android
{
    /// <summary>
    /// Renderer for the <see cref="C1ComboBox"/> class.
    /// </summary>
    public class C1ComboBoxRenderer : C1ViewRenderer<C1ComboBox, N.C1ComboBox>
    {
        /// <summary>
        /// Helper renderer that applies the drop-down-level bindings. It is created in
        /// CreateNativeElement, or lazily by the internal initializer if that runs first.
        /// </summary>
        private C1DropDownRenderer baseRenderer;
        /// <summary>
        /// Element captured by the internal initializer; OnCompleted reads this field rather than
        /// XElement.
        /// </summary>
        private C1ComboBox _XElement;
        /// <summary>
        /// Screen density read from the context's display metrics during initialization.
        /// </summary>
        private float density;

        /// <summary>
        /// Cache of native android views representing Items.
        /// </summary>
        protected Dictionary<string, global::Android.Views.View> androidViewCache = new Dictionary<string, global::Android.Views.View>();

        /// <summary>
        /// Initializes a new instance of the <see cref="C1ComboBoxRenderer"/> class.
        /// </summary>
        /// <param name="context">The context.</param>
		public C1ComboBoxRenderer(Context context) : base(context)
		{            
		}

        /// <summary>
        /// Creates the native element.
        /// </summary>
        /// <returns></returns>
        protected override N.C1ComboBox CreateNativeElement()
        {
            // Creating the helper here lets the internal initializer reuse it instead of building
            // its own.
            baseRenderer = new C1DropDownRenderer(Context);
            return new N.C1ComboBox(Context);
        }
        /// <summary>
        /// Initializes the native element.
        /// </summary>
        protected override void InitializeNativeElement()
        {
            // Passes this renderer's own element pair to the overload, which does all binding
            // setup.
            InitializeNativeElement(XElement, NElement);
            ((N.C1DropDown)NElement).WindowFocusChanged = true;
			// These handlers are attached only after the bindings and the index sync, so selection
			// changes during setup do not reach OnSelectedIndexChanged.
			NElement.SelectedIndexChanged += OnSelectedIndexChanged;
			NElement.ItemLoading += OnItemLoading;
        }

        /// <summary>
        /// Can be called with any Forms/native pair. It stores the Forms element in _XElement and
        /// creates the drop-down helper if none exists yet.
        /// </summary>
        internal void InitializeNativeElement(C1ComboBox XElement, N.C1ComboBox NElement)
        {
            _XElement = XElement;
            if(baseRenderer == null){
                baseRenderer = new C1DropDownRenderer(Context);
            }
            baseRenderer.InitializeNativeElement((C1DropDown)XElement, (N.C1DropDown)NElement);
			// Forms colors are converted to native colors on every push through the
			// DelegateConverter.
			NElement.SetBinding(N.C1ComboBox.SelectedBackgroundColorProperty, XElement, x => (object)x.SelectedBackgroundColor, converter: new DelegateConverter(value => XColor.ToNative((Color)value)));
            NElement.SetBinding(N.C1ComboBox.TextProperty, XElement, x => x.Text, mode: BindingMode.TwoWay);
            NElement.SetBinding(N.C1ComboBox.DisplayMemberPathProperty, XElement, x => x.DisplayMemberPath);

            // ItemsSource is bound to DataCollection only when that is non-null at this point.
            // Later ItemsSource changes are pushed by OnElementPropertyChanged.
            if (XElement.DataCollection != null)
            {
                NElement.SetBinding(N.C1ComboBox.ItemsSourceProperty, XElement, x => x.DataCollection);
            }
            NElement.SetBinding(N.C1ComboBox.AutoCompleteProperty, XElement, x => (object)x.AutoComplete);
            NElement.SetBinding(N.C1DropDown.IsEditableProperty, XElement, x => (object)x.IsEditable);
            NElement.SetBinding(N.C1ComboBox.PlaceholderProperty, XElement, x => x.Placeholder);
            NElement.SetBinding(N.C1ComboBox.TextColorProperty, XElement, x => x.TextColor, converter: new DelegateConverter(value => XColor.ToNative((Color)value)));
            NElement.SetBinding(N.C1ComboBox.TextAlignmentProperty, XElement, x => (object)x.TextAlignment, converter: new DelegateConverter(value => GetTextAlignment((TextAlignment)value)));

            NElement.SetBinding(N.C1ComboBox.SelectedItemProperty, XElement, x => (object)x.SelectedItem, mode: BindingMode.TwoWay);
            // If the native side already holds a selection that differs, it is copied to Forms
            // before the TwoWay index binding is made. Example: native index 2 and Forms index -1
            // gives a Forms index of 2. A native index of -1 is never copied.
            if (NElement.SelectedIndex != -1 && NElement.SelectedIndex != XElement.SelectedIndex)
            {
                XElement.SelectedIndex = NElement.SelectedIndex;
            }

            NElement.SetBinding(N.C1ComboBox.SelectedIndexProperty, XElement, x => (object)x.SelectedIndex, mode: BindingMode.TwoWay);
            NElement.SetBinding(N.C1ComboBox.SelectedValueProperty, XElement, x => x.SelectedValue, mode: BindingMode.TwoWay);
            NElement.SetBinding(N.C1ComboBox.SelectedValuePathProperty, XElement, x => x.SelectedValuePath);
            // The font is converted only when the Forms element has one set.
            if (XElement._textFont != null)
            {
                NElement._textFont = XFont.ToNative(XElement._textFont);
            }
            var metrics = Context.Resources.DisplayMetrics;
            density = metrics.Density;

            // Subscribed here rather than in the override, so completion is forwarded whichever
            // path initialized the pair.
            NElement.Completed += OnCompleted;
        }

        /// <summary>
        /// The font is re-converted on every property change. ItemsSource is assigned directly
        /// instead of through a binding.
        /// </summary>
        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (XElement != null && NElement != null)
            {
                if (XElement._textFont != null)
                {
                    NElement._textFont = XFont.ToNative(XElement._textFont);
                }
                // Matched by name string, so it must equal the property name raised by the Forms
                // element.
                if (e.PropertyName == "ItemsSource")
                    NElement.ItemsSource = XElement.ItemsSource;
                
            }
        }
        /// <summary>
        /// Finalizes the native element.
        /// </summary>
        protected override void FinalizeNativeElement()
        {
			// Handlers are removed first, so events raised while bindings are torn down are not
			// forwarded.
			NElement.SelectedIndexChanged -= OnSelectedIndexChanged;
			NElement.ItemLoading -= OnItemLoading;
            NElement.Completed -= OnCompleted;

            NElement.RemoveBinding(N.C1ComboBox.SelectedBackgroundColorProperty, XElement, x => (object)x.SelectedBackgroundColor);
            // Several removals below depend on the element's current value (non-null, or an index
            // other than -1) rather than on whether the binding was made.
            if (XElement.Text != null)
                NElement.RemoveBinding(N.C1ComboBox.TextProperty, XElement, x => x.Text);
            NElement.RemoveBinding(N.C1ComboBox.DisplayMemberPathProperty, XElement, x => x.DisplayMemberPath);
            if (XElement.DataCollection != null)
            {
                NElement.RemoveBinding(N.C1ComboBox.ItemsSourceProperty, XElement, x => x.DataCollection);
            }
            NElement.RemoveBinding(N.C1ComboBox.AutoCompleteProperty, XElement, x => (object)x.AutoComplete);
            NElement.RemoveBinding(N.C1DropDown.IsEditableProperty, XElement, x => (object)x.IsEditable);
            NElement.RemoveBinding(N.C1ComboBox.PlaceholderProperty, XElement, x => x.Placeholder);
            NElement.RemoveBinding(N.C1ComboBox.TextColorProperty, XElement, x => x.TextColor);
            NElement.RemoveBinding(N.C1ComboBox.TextAlignmentProperty, XElement, x => (object)x.TextAlignment);
            if (XElement.SelectedItem != null)
                NElement.RemoveBinding(N.C1ComboBox.SelectedItemProperty, XElement, x => (object)x.SelectedItem, mode: BindingMode.TwoWay);
            if (XElement.SelectedIndex != -1)
                NElement.RemoveBinding(N.C1ComboBox.SelectedIndexProperty, XElement, x => (object)x.SelectedIndex, mode: BindingMode.TwoWay);
            if (XElement.SelectedValue != null)
                NElement.RemoveBinding(N.C1ComboBox.SelectedValueProperty, XElement, x => x.SelectedValue, mode: BindingMode.TwoWay);
            if (XElement.SelectedValuePath != null)
                NElement.RemoveBinding(N.C1ComboBox.SelectedValuePathProperty, XElement, x => x.SelectedValuePath);

            // Runs last, after every binding to the Forms element has been removed.
            XElement.Dispose();
        }
        /// <summary>
        /// Handles the <see cref="E:SelectedIndexChanged" /> event.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnSelectedIndexChanged(object sender, EventArgs e)
        {
            // Copies index, item, value and value path from the sending native control, then
            // raises the Forms event. The handlers therefore see all four already updated.
            if (XElement != null)
            {
                XElement.SelectedIndex = ((N.C1ComboBox)sender).SelectedIndex;
                XElement.SelectedItem = ((N.C1ComboBox)sender).SelectedItem;
                XElement.SelectedValue = ((N.C1ComboBox)sender).SelectedValue;
                XElement.SelectedValuePath = ((N.C1ComboBox)sender).SelectedValuePath;
                XElement.OnSelectedIndexChanged(new EventArgs());
            }
        }

        /// <summary>
        /// Wraps the native completion value in the Forms event args. Nothing is raised when
        /// _XElement is null.
        /// </summary>
        public void OnCompleted(object sender, N.CompletedEventArgs e)
        {
            _XElement?.OnCompleted(new C1.Xamarin.Forms.Input.CompletedEventArgs(e.value));
        }

        private void OnItemLoading(object sender, N.ComboBoxItemLoadingEventArgs ne)
        {
            // Asks the Forms element for the item's view and converts it with this renderer. The
            // result is stored on the event args for the native control to display.
            var xi = XElement.GetItemView(ne.Item);
            global::Android.Views.View jit = null;
            jit = XView.ToNative(xi, this);
            ne.ItemView = jit;
        }

        /// <summary>
        /// Maps Forms alignment to Android gravity: Start to Left, Center to Center, End to Right.
        /// For example, End yields GravityFlags.Right.
        /// </summary>
        private GravityFlags GetTextAlignment(TextAlignment textAlignment)
        {
            switch (textAlignment)
            {
                case TextAlignment.Start:
                    return GravityFlags.Left;
                case TextAlignment.Center:
                    return GravityFlags.Center;
                case TextAlignment.End:
                    return GravityFlags.Right;
            }
            // Any value not matched above falls back to Left.
            return GravityFlags.Left;
        }
    }
}
