/*
 * Renders the portable combo box as a UWP native combo box. CreateNativeElement makes the native
 * control and a drop-down renderer helper. InitializeNativeElement has the helper apply the shared
 * drop-down setup, then binds the combo-specific properties from the portable element to the
 * native one, several of them two-way. OnElementPropertyChanged pushes font, items source and
 * drop-down behavior changes that are not bound. Native selection changes and item-loading
 * requests flow back through event handlers, and the portable element supplies the item views,
 * which are converted to native elements.
 */
using System;
using System.Linq.Expressions;
using C1.Core;
using C1.UWP.Core;
using C1.Xamarin.Forms.Core.Platform.UWP;
using Windows.UI.Xaml;

namespace C1.Xamarin.Forms.Input.Platform.UWP
{
    /// <summary>
    /// Provides the native platform renderer for <see cref="C1ComboBox"/> portable control.
    /// </summary>
    public class C1ComboBoxRenderer : C1ViewRenderer<C1ComboBox, C1.UWP.Input.C1ComboBox>
    {

        /// <summary>
		/// This Field holds the object to ViewToRendererConverter, by its object methods can be used.
		/// </summary>
		internal global::Xamarin.Forms.Platform.UWP.ViewToRendererConverter ViewToRendererConverter = new global::Xamarin.Forms.Platform.UWP.ViewToRendererConverter();
        /// <summary>
        /// Helper that applies the shared drop-down bindings; it is created in CreateNativeElement
        /// or lazily in the internal overload, so the overload works even when CreateNativeElement
        /// has not run.
        /// </summary>
        C1DropDownRenderer baseRenderer;

        protected override C1.UWP.Input.C1ComboBox CreateNativeElement()
        {
            baseRenderer = new C1DropDownRenderer();
            return new C1.UWP.Input.C1ComboBox();
        }

        protected override void InitializeNativeElement()
        {
            // Bindings are set up first and the event handlers are attached afterwards.
            InitializeNativeElement(XElement, NElement);
           NElement.Loaded += OnLoaded;
            NElement.SelectedIndexChanged += OnSelectedIndexChanged;
            NElement.ItemLoading += OnItemLoading;
        }

        /// <summary>
        /// Shared setup for any portable/native pair; both arguments are dereferenced without null
        /// checks, so neither may be null.
        /// </summary>
        internal void InitializeNativeElement(C1ComboBox XElement, C1.UWP.Input.C1ComboBox NElement)
        {
            if(baseRenderer == null)
            {
                baseRenderer = new C1DropDownRenderer();
            }
            baseRenderer.InitializeNativeElement(XElement, NElement);
            NElement.SetBinding<C1ComboBox>(C1.UWP.Input.C1ComboBox.SelectedBackgroundColorProperty, XElement, x => x.SelectedBackgroundColor, new DelegateConverter(value => XColor.ToNative((global::Xamarin.Forms.Color)value)));
            ((FrameworkElement)NElement).SetBinding<C1ComboBox>(C1.UWP.Input.C1ComboBox.TextProperty, XElement, x => x.Text, mode: Windows.UI.Xaml.Data.BindingMode.TwoWay);
            NElement.SetBinding<C1ComboBox>(C1.UWP.Input.C1ComboBox.DisplayMemberPathProperty, XElement, x => x.DisplayMemberPath);
            // The items source is bound to CollectionView only when it exists at setup; later
            // ItemsSource changes are assigned directly in OnElementPropertyChanged.
            if (XElement.CollectionView != null)
                NElement.SetBinding<C1ComboBox>(C1.UWP.Input.C1ComboBox.ItemsSourceProperty, XElement, x => x.CollectionView);
            NElement.SetBinding<C1ComboBox>(C1.UWP.Input.C1ComboBox.AutoCompleteProperty, XElement, x => (object)x.AutoComplete);
            NElement.SetBinding<C1ComboBox>(C1.UWP.Input.C1ComboBox.IsEditableProperty, XElement, x => x.IsEditable);
            NElement.SetBinding<C1ComboBox>(C1.UWP.Input.C1ComboBox.PlaceholderProperty, XElement, x => x.Placeholder);
            // Text color goes through GetForegroundColor, so a Default color resolves to the theme
            // foreground instead of an undefined native brush.
            NElement.SetBinding<C1ComboBox>(C1.UWP.Input.C1ComboBox.TextColorProperty, XElement, x => x.TextColor, new DelegateConverter(value => GetForegroundColor((global::Xamarin.Forms.Color)value)));
            NElement.SetBinding<C1ComboBox>(C1.UWP.Input.C1ComboBox.SelectedBackgroundColorProperty, XElement, x => x.SelectedBackgroundColor, new DelegateConverter(value => XColor.ToNative((global::Xamarin.Forms.Color)value)));
            NElement.SetBinding<C1ComboBox>(C1.UWP.Input.C1ComboBox.TextAlignmentProperty, XElement, x => x.TextAlignment, new DelegateConverter(value => XTextAlignment.ToNative((global::Xamarin.Forms.TextAlignment)value)));
            NElement.SetBinding<C1ComboBox>(C1.UWP.Input.C1ComboBox.SelectedItemProperty, XElement, x => x.SelectedItem, mode: Windows.UI.Xaml.Data.BindingMode.TwoWay);
            // An existing native selection is copied to the portable element before the two-way
            // index binding is attached, so both sides agree first; -1 means no selection and
            // never overwrites the portable index. Example: native 2, portable -1 gives portable
            // 2.
            if (NElement.SelectedIndex != -1 && NElement.SelectedIndex != XElement.SelectedIndex)
                XElement.SelectedIndex = NElement.SelectedIndex;
            NElement.SetBinding<C1ComboBox>(C1.UWP.Input.C1ComboBox.SelectedIndexProperty, XElement, x => x.SelectedIndex, mode: Windows.UI.Xaml.Data.BindingMode.TwoWay);
            NElement.SetBinding<C1ComboBox>(C1.UWP.Input.C1ComboBox.SelectedValueProperty, XElement, x => x.SelectedValue, mode: Windows.UI.Xaml.Data.BindingMode.TwoWay);
            NElement.SetBinding<C1ComboBox>(C1.UWP.Input.C1ComboBox.SelectedValuePathProperty, XElement, x => x.SelectedValuePath);
            // The font is copied once rather than bound; OnElementPropertyChanged copies it again
            // on every property change.
            NElement._textFont = XFont.ToNative(XElement._textFont);
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (XElement != null && NElement != null)
            {
                // Copied on every property change, whatever its name, so font edits reach the
                // native control.
                NElement._textFont = XFont.ToNative(XElement._textFont);
                if (e.PropertyName == "ItemsSource")
                {
                    NElement.ItemsSource = XElement.ItemsSource;
                }
                else if(e.PropertyName == "DropDownBehavior")
                {
                    // Only Menu and Calendar are mapped; any other value leaves the native
                    // behavior unchanged.
                    if(XElement.DropDownBehavior == DropDownBehavior.Menu)
                    {
                        NElement.DropDownBehavior = C1.UWP.Input.DropDownBehavior.Menu;
                    }
                    else if (XElement.DropDownBehavior == DropDownBehavior.Calendar)
                    {
                        NElement.DropDownBehavior = C1.UWP.Input.DropDownBehavior.Calendar;
                    }

                }
            }
        }

        private void OnSelectedIndexChanged(object sender, EventArgs e)
        {
            if (XElement != null)
            {
                // The native sender is the source of truth; all four selection values are copied
                // before the portable event is raised, so its handlers see a consistent selection.
                XElement.SelectedIndex = ((C1.UWP.Input.C1ComboBox)sender).SelectedIndex;
                XElement.SelectedItem = ((C1.UWP.Input.C1ComboBox)sender).SelectedItem;
                XElement.SelectedValue = ((C1.UWP.Input.C1ComboBox)sender).SelectedValue;
                XElement.SelectedValuePath = ((C1.UWP.Input.C1ComboBox)sender).SelectedValuePath;
                XElement.OnSelectedIndexChanged(new EventArgs());
            }

        }

        private void OnItemLoading(object sender, C1.UWP.Input.ComboBoxItemLoadingEventArgs ne)
        {
            // The portable element supplies a view for each item; when it returns null, the native
            // item view is set to null.
            var view = XElement.GetItemView(ne.Item);
            FrameworkElement itemView = null;
            if (view != null)
            {
                view.BindingContext = ne.Item;
                // The view is measured without limits and laid out at its requested size before
                // conversion; a request of 120 by 40 gives the rectangle 0, 0, 120, 40.
                var size = view.Measure(double.PositiveInfinity, double.PositiveInfinity);
                view.Layout(new global::Xamarin.Forms.Rectangle(0d, 0d, size.Request.Width, size.Request.Height));


                itemView = ViewToRendererConverter.Convert(
                    view, typeof(global::Xamarin.Forms.Platform.UWP.IVisualElementRenderer),
                        null, System.Globalization.CultureInfo.CurrentCulture.ToString()) as FrameworkElement;

                // The item is set both as the portable binding context and as the native data
                // context, so bindings on either side resolve against it.
                itemView.DataContext = ne.Item;
            }

            ne.ItemView = itemView;
        }

        /// <summary>
        /// Resolves a brush in order: the given color if it is not Default, then the element's
        /// TextColor if it is not Default, then the theme foreground color.
        /// </summary>
        private Windows.UI.Xaml.Media.Brush GetForegroundColor(global::Xamarin.Forms.Color color)
        {
            if (color != global::Xamarin.Forms.Color.Default)
            {
                return XColor.ToNative(color);
            }
            if (XElement.TextColor != global::Xamarin.Forms.Color.Default)
            {
                return XColor.ToNative(XElement.TextColor);
            }
            return ColorEx.ThemeForegroundColor;
        }

        private void OnLoaded(object sender, Windows.UI.Xaml.RoutedEventArgs e)
        {
        }
    }
}
