/*
 * Connects a Xamarin.Forms C1AutoComplete to the native iOS control. CreateNativeElement builds
 * the native control together with a C1ComboBoxRenderer that handles the shared combo-box setup.
 * InitializeNativeElement then binds the autocomplete-specific properties, subscribes to native
 * filtering, item loading and selection events, and lets the Forms element read the native filter
 * string. FinalizeNativeElement undoes each step, finishing with the combo-box renderer. Selection
 * changes flow from native to Forms, and native filtering waits for the Forms handlers before
 * taking their cancel decision.
 */
using System;
using System.ComponentModel;

using Xamarin.Forms;
using Xamarin.Forms.Platform.iOS;

using NInput = C1.iOS.Input;
using XInput = C1.Xamarin.Forms.Input;
using XInputApi = C1.Xamarin.Forms.Input;
using C1.Xamarin.Forms.Core.Platform.iOS;
using UIKit;
using C1.iOS.Core;

[assembly: global::Xamarin.Forms.ExportRenderer(typeof(C1.Xamarin.Forms.Input.C1AutoComplete), typeof(C1.Xamarin.Forms.Input.Platform.iOS.C1AutoCompleteRenderer))]
namespace C1.Xamarin.Forms.Input.Platform.iOS
{
    /// <summary>
    /// Provides native rendering for <see cref="XInput.C1AutoComplete"/>.
    /// </summary>
    public class C1AutoCompleteRenderer : C1ViewRenderer<XInput.C1AutoComplete, NInput.C1AutoComplete>
    {
        /// <summary>
        /// Created in CreateNativeElement, so it exists before InitializeNativeElement and
        /// FinalizeNativeElement use it.
        /// </summary>
        private C1ComboBoxRenderer baseRenderer;

        /// <inheritdoc />
        protected override NInput.C1AutoComplete CreateNativeElement()
        {
            baseRenderer = new C1ComboBoxRenderer();
            return new NInput.C1AutoComplete();
        }

        /// <inheritdoc />
        public override CoreGraphics.CGSize SizeThatFits(CoreGraphics.CGSize size)
        {
            // Ignores the offered size and reports the native frame's current size.
            return NElement.Frame.Size;
        }

        /// <inheritdoc />
        protected override void InitializeNativeElement()
        {
            baseRenderer.InitializeNativeElement(XElement, NElement);

            NElement.SetBinding(NInput.C1AutoComplete.MinLengthProperty, XElement, x => x.MinLength);
            NElement.SetBinding(NInput.C1AutoComplete.DelayProperty, XElement, x => x.Delay);
            // Forms colors pass through a converter to become native colors before reaching the
            // native property.
            NElement.SetBinding(NInput.C1AutoComplete.HighlightedColorProperty, XElement, x => x.HighlightedColor,
                converter: new DelegateConverter(value => XColor.ToNative((Color)value)));

            NElement.Filtering += NAutoComplete_Filtering;
            NElement.ItemLoading += OnItemLoading;
            NElement.SelectedIndexChanged += OnSelectedIndexChanged;
            // The filter string is read from the native control on each call, not copied once;
            // FinalizeNativeElement clears this delegate.
            XElement.GetFilterStringAction = () => NElement.FilterString;
        }

        /// <inheritdoc />
        protected override void FinalizeNativeElement()
        {
            NElement.RemoveBinding(NInput.C1AutoComplete.MinLengthProperty, XElement, x => x.MinLength);
            NElement.RemoveBinding(NInput.C1AutoComplete.DelayProperty, XElement, x => x.Delay);
            NElement.RemoveBinding(NInput.C1AutoComplete.HighlightedColorProperty, XElement, x => x.HighlightedColor,
                converter: new DelegateConverter(value => XColor.ToNative((Color)value)));

            NElement.Filtering -= NAutoComplete_Filtering;
            NElement.ItemLoading -= OnItemLoading;
            NElement.SelectedIndexChanged -= OnSelectedIndexChanged;
            XElement.GetFilterStringAction = null;

            // The combo-box settings applied by the shared renderer are removed last, reversing
            // InitializeNativeElement.
            baseRenderer.FinalizeNativeElement(XElement, NElement);
        }

        /// <inheritdoc />
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (XElement != null && NElement != null)
            {
                // The font is copied on every property change, not only font changes; the null
                // check skips changes that arrive when either element is missing.
                NElement._textFont = ((C1ComboBox)XElement)._textFont.ToNative();
            }

            var autoComplete = sender as C1AutoComplete;
            switch (e.PropertyName)
            {
                case "ItemsSource":
                    NElement.ItemsSource = autoComplete.ItemsSource;
                    break;
            }
        }

        #region event handlers

        private void OnItemLoading(object sender, NInput.ComboBoxItemLoadingEventArgs ne)
        {
            var itemView = XElement.GetItemView(ne.Item);
            UIView view = null;

            // The Forms item view becomes a native view that replaces the cell's content; when
            // conversion yields null, the cell keeps its old content.
            view = itemView.ToNative(XElement);

            if (view != null)
            {
                var cell = ne.ItemView;
                cell.ContentView.ClearChildren();
                cell.ContentView.AddChild(view);
                // CGPoint() is the origin, so the view fills the whole cell.
                view.Frame = new CoreGraphics.CGRect(new CoreGraphics.CGPoint(), cell.Frame.Size);
            }
        }

        private async void NAutoComplete_Filtering(object sender, NInput.AutoCompleteFilteringEventArgs ne)
        {
            // The deferral is taken before the first await so the native control waits for the
            // asynchronous work; the finally block completes it even when a handler throws.
            var deferal = ne.GetDeferral();

            try
            {
                // The Forms arguments start from the native Cancel flag and filter string.
                var xe = new XInput.AutoCompleteFilteringEventArgs(ne.Cancel, ne.FilterString);
                XElement.OnFiltering(xe);

                await xe.WaitDeferralsAsync();

                // Copied only after every Forms deferral finishes, so a handler that sets Cancel
                // asynchronously still cancels native filtering.
                ne.Cancel = xe.Cancel;
            }
            finally
            {
                deferal.Complete();
            }
        }

        private void OnSelectedIndexChanged(object sender, EventArgs e)
        {
            // All four selection values are copied before the event is raised, so Forms
            // subscribers read the updated selection.
            if (XElement != null)
            {
                ((C1ComboBox)XElement).SelectedIndex = ((NInput.C1ComboBox)(NInput.C1AutoComplete)sender).SelectedIndex;
                ((C1ComboBox)XElement).SelectedItem = ((NInput.C1ComboBox)(NInput.C1AutoComplete)sender).SelectedItem;
                ((C1ComboBox)XElement).SelectedValue = ((NInput.C1ComboBox)(NInput.C1AutoComplete)sender).SelectedValue;
                ((C1ComboBox)XElement).SelectedValuePath = ((NInput.C1ComboBox)(NInput.C1AutoComplete)sender).SelectedValuePath;

                ((C1ComboBox)XElement).OnSelectedIndexChanged(new EventArgs());
            }
        }

        #endregion
    }
}
