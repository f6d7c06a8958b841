/*
 * Registers a renderer that shows the Forms C1ComboBox through a native iOS C1ComboBox and keeps
 * the two in step. On initialization, a C1DropDownRenderer helper first binds the shared drop-down
 * properties. The combo-box properties are then bound, and the native SelectedIndexChanged and
 * ItemLoading events are subscribed. Native selection changes are copied back onto the Forms
 * element, and each list item is drawn from a Forms view converted to a native view. Finalization
 * removes the same bindings in reverse layering and then unsubscribes the events. The text font is
 * not bound, so it is copied over again on every Forms property change.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using C1.iOS.Core;
using C1.iOS.Input;
using C1.Xamarin.Forms.Core.Platform.iOS;
using CoreGraphics;
using Xamarin.Forms;
using Xamarin.Forms.Platform.iOS;
using BindingMode = C1.iOS.Core.BindingMode;

[assembly: global::Xamarin.Forms.ExportRenderer(typeof(C1.Xamarin.Forms.Input.C1ComboBox), typeof(C1.Xamarin.Forms.Input.Platform.iOS.C1ComboBoxRenderer))]
namespace C1.Xamarin.Forms.Input.Platform.iOS
{
    /// <summary>
    /// C1ComboBox的Native平台渲染器。
    /// </summary>
    public class C1ComboBoxRenderer: C1ViewRenderer<C1ComboBox, C1.iOS.Input.C1ComboBox>
    {
        /// <summary>
        /// Helper that handles the drop-down part of the bindings. It is created in
        /// CreateNativeElement, or lazily by the internal InitializeNativeElement when that
        /// overload is reached without it.
        /// </summary>
        private C1DropDownRenderer baseRenderer;
        /// <summary>
        /// 建立NativeElement。
        /// </summary>
        protected override C1.iOS.Input.C1ComboBox CreateNativeElement()
        {
            // The helper is created here, alongside the native control, so it exists before
            // InitializeNativeElement asks it to bind.
            baseRenderer = new C1DropDownRenderer();
            return new C1.iOS.Input.C1ComboBox();
        }

        /// <summary>
        /// 計算渲染器的SizeThatFits，返回NativeElement的大小。
        /// </summary>
        /// <param name="size">The size to fit into.</param>
        /// <returns>C1ComboBox's Native element's size.</returns>
        public override CGSize SizeThatFits(CGSize size)
        {
            // The requested size is ignored; the control reports whatever frame the native element
            // currently has.
            return NElement.Frame.Size;
        }

        /// <summary>
        /// 初始化NativeElement。
        /// </summary>
        protected override void InitializeNativeElement()
        {
            // Bindings are set up before the event handlers are attached, so any handler that
            // fires already sees a bound control.
            InitializeNativeElement(XElement, NElement);
            NElement.SelectedIndexChanged += OnSelectedIndexChanged;
            NElement.ItemLoading += OnItemLoading;
        }

        /// <summary>
        /// Binds every combo-box property of the native control to the Forms element, after the
        /// helper has bound the drop-down properties. FinalizeNativeElement with the same arguments
        /// undoes these bindings.
        /// </summary>
        internal void InitializeNativeElement(C1ComboBox XElement, C1.iOS.Input.C1ComboBox NElement)
        {
            // Guards the case where this overload is reached without CreateNativeElement having
            // run on this instance.
            if (baseRenderer == null)
                baseRenderer = new C1DropDownRenderer();
            baseRenderer.InitializeNativeElement(XElement, NElement);
            // Color values go through a DelegateConverter that casts to the Forms Color and
            // converts it with XColor.ToNative; TextColor below is handled the same way.
            NElement.SetBinding(C1.iOS.Input.C1ComboBox.SelectedBackgroundColorProperty, XElement, x => x.SelectedBackgroundColor, new DelegateConverter(value => XColor.ToNative((Color)value, null)), true, BindingMode.TwoWay);
            NElement.SetBinding(C1.iOS.Input.C1ComboBox.TextProperty, XElement, x => x.Text, null, true, BindingMode.OneWay);
            NElement.SetBinding(C1.iOS.Input.C1ComboBox.DisplayMemberPathProperty, XElement, x => x.DisplayMemberPath, null, true, BindingMode.TwoWay);
            // ItemsSource is bound to DataCollection only when one exists. Otherwise, the native
            // ItemsSource is assigned directly in OnElementPropertyChanged. FinalizeNativeElement
            // repeats this same check.
            if(XElement.DataCollection != null)
               NElement.SetBinding(C1.iOS.Input.C1ComboBox.ItemsSourceProperty, XElement, x => x.DataCollection, null, true, BindingMode.TwoWay);
            NElement.SetBinding(C1.iOS.Input.C1ComboBox.AutoCompleteProperty, XElement, x => x.AutoComplete, null, true, BindingMode.TwoWay);
            NElement.SetBinding(C1.iOS.Input.C1DropDown.IsEditableProperty, XElement, x => x.IsEditable, null, true, BindingMode.TwoWay);
            NElement.SetBinding(C1.iOS.Input.C1ComboBox.PlaceholderProperty, XElement, x => x.Placeholder, null, true, BindingMode.TwoWay);
            NElement.SetBinding(C1.iOS.Input.C1ComboBox.TextColorProperty, XElement, x => x.TextColor, new DelegateConverter(value => XColor.ToNative((Color)value, null)), true, BindingMode.TwoWay);
            NElement.SetBinding(C1.iOS.Input.C1ComboBox.TextAlignmentProperty, XElement, x => x.TextAlignment, new DelegateConverter(value => XTextAlignment.ToNative((TextAlignment)value)), true, BindingMode.TwoWay);
            NElement.SetBinding(C1.iOS.Input.C1ComboBox.SelectedItemProperty, XElement, x => x.SelectedItem, null, true, BindingMode.OneWay);
            // When the native control already has a selection (index not -1) that differs from the
            // Forms one, it is copied to the Forms element before SelectedIndex is bound. For
            // example, native 2 and Forms -1 leaves both at 2. A native -1 is never copied over.
            if (NElement.SelectedIndex != -1 && NElement.SelectedIndex != XElement.SelectedIndex)
            {
                XElement.SelectedIndex = NElement.SelectedIndex;
            }
            NElement.SetBinding(C1.iOS.Input.C1ComboBox.SelectedIndexProperty, XElement, x => x.SelectedIndex, null, true, BindingMode.OneWay);
            NElement.SetBinding(C1.iOS.Input.C1ComboBox.SelectedValueProperty, XElement, x => x.SelectedValue, null, true, BindingMode.OneWay);
            NElement.SetBinding(C1.iOS.Input.C1ComboBox.SelectedValuePathProperty, XElement, x => x.SelectedValuePath, null, true, BindingMode.TwoWay);
            // The font is set by direct assignment rather than through a binding.
            NElement._textFont = XFont.ToNative(XElement._textFont);
        }

        /// <summary>
        /// 當Element發生變化時調用此方法。
        /// </summary>
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (XElement != null && NElement != null)
            {
                // Runs for every property change of the Forms element, whatever its name, so font
                // changes reach the native control.
                NElement._textFont = XFont.ToNative(XElement._textFont);

                switch (e.PropertyName)
                {
                    // Only ItemsSource is copied by hand here; all other properties reach the
                    // native control through the bindings.
                    case "ItemsSource":
                        NElement.ItemsSource = XElement.ItemsSource;
                        break;
                }
            }
        }

        /// <summary>
        /// 釋放NativeElement。
        /// </summary>
        protected override void FinalizeNativeElement()
        {
            // Bindings are removed first and the event handlers detached afterwards, the reverse
            // of the order used in InitializeNativeElement.
            FinalizeNativeElement(XElement, NElement);
            NElement.SelectedIndexChanged -= OnSelectedIndexChanged;
            NElement.ItemLoading -= OnItemLoading;
        }

        /// <summary>
        /// Undoes InitializeNativeElement(XElement, NElement), the drop-down bindings last; the
        /// autocomplete renderer calls it for the combo-box part it sets up through it.
        /// </summary>
        internal void FinalizeNativeElement(C1ComboBox XElement, C1.iOS.Input.C1ComboBox NElement)
        {
            // Each RemoveBinding repeats the property, source, converter and mode given to
            // SetBinding, and the null check mirrors which bindings are expected to be
            // present.
            NElement.RemoveBinding(C1.iOS.Input.C1ComboBox.SelectedBackgroundColorProperty, XElement, x => x.SelectedBackgroundColor, new DelegateConverter(value => XColor.ToNative((Color)value, null)), true, BindingMode.TwoWay);
            NElement.RemoveBinding(C1.iOS.Input.C1ComboBox.TextProperty, XElement, x => x.Text, null, true, BindingMode.OneWay);
            NElement.RemoveBinding(C1.iOS.Input.C1ComboBox.DisplayMemberPathProperty, XElement, x => x.DisplayMemberPath, null, true, BindingMode.TwoWay);
            if (XElement.DataCollection != null)
                NElement.RemoveBinding(C1.iOS.Input.C1ComboBox.ItemsSourceProperty, XElement, x => x.DataCollection, null, true, BindingMode.TwoWay);
            NElement.RemoveBinding(C1.iOS.Input.C1ComboBox.AutoCompleteProperty, XElement, x => x.AutoComplete, null, true, BindingMode.TwoWay);
            NElement.RemoveBinding(C1.iOS.Input.C1DropDown.IsEditableProperty, XElement, x => x.IsEditable, null, true, BindingMode.TwoWay);
            NElement.RemoveBinding(C1.iOS.Input.C1ComboBox.PlaceholderProperty, XElement, x => x.Placeholder, null, true, BindingMode.TwoWay);
            NElement.RemoveBinding(C1.iOS.Input.C1ComboBox.TextColorProperty, XElement, x => x.TextColor, new DelegateConverter(value => XColor.ToNative((Color)value, null)), true, BindingMode.TwoWay);
            NElement.RemoveBinding(C1.iOS.Input.C1ComboBox.TextAlignmentProperty, XElement, x => x.TextAlignment, new DelegateConverter(value => XTextAlignment.ToNative((TextAlignment)value)), true, BindingMode.TwoWay);
            NElement.RemoveBinding(C1.iOS.Input.C1ComboBox.SelectedItemProperty, XElement, x => x.SelectedItem, null, true, BindingMode.OneWay);
            NElement.RemoveBinding(C1.iOS.Input.C1ComboBox.SelectedIndexProperty, XElement, x => x.SelectedIndex, null, true, BindingMode.OneWay);
            NElement.RemoveBinding(C1.iOS.Input.C1ComboBox.SelectedValueProperty, XElement, x => x.SelectedValue, null, true, BindingMode.OneWay);
            NElement.RemoveBinding(C1.iOS.Input.C1ComboBox.SelectedValuePathProperty, XElement, x => x.SelectedValuePath, null, true, BindingMode.TwoWay);
            // Null-conditional because no helper exists if neither CreateNativeElement nor the
            // internal InitializeNativeElement ran on this instance.
            baseRenderer?.FinalizeNativeElement(XElement, NElement);
        }

        /// <summary>
        /// Copies the native selection state onto the Forms element. The sender is cast to the
        /// native C1ComboBox each time. Nothing is done once the Forms element is gone.
        /// </summary>
        private void OnSelectedIndexChanged(object sender, EventArgs e)
        {
            if (XElement != null)
            {
                XElement.SelectedIndex = ((C1.iOS.Input.C1ComboBox)sender).SelectedIndex;
                XElement.SelectedItem = ((C1.iOS.Input.C1ComboBox)sender).SelectedItem;
                XElement.SelectedValue = ((C1.iOS.Input.C1ComboBox)sender).SelectedValue;
                XElement.SelectedValuePath = ((C1.iOS.Input.C1ComboBox)sender).SelectedValuePath;
                // The Forms event is raised only after index, item, value and value path are all
                // assigned, so its handlers read a consistent selection.
                XElement.OnSelectedIndexChanged(new EventArgs());
            }
        }
        /// <summary>
        /// Supplies the content of each native list item. The Forms element builds a view for the
        /// item, and that view is converted to a native one for display.
        /// </summary>
        private void OnItemLoading(object sender, C1.iOS.Input.ComboBoxItemLoadingEventArgs ne)
        {
            View v = XElement.GetItemView(ne.Item);
            UIKit.UIView nativeView = null;
            // XElement is passed to the conversion together with the item view.
            nativeView = v.ToNative(XElement);
            if (nativeView != null)
            {
                var itemView = ne.ItemView;
                // Any earlier content is removed first, so a reused item view shows only the
                // current item.
                itemView.ContentView.ClearChildren();
                itemView.ContentView.AddChild(nativeView);
                // The native view is placed at the origin with the item view's own size, filling
                // the cell. When ToNative returns null, the item view is left unchanged.
                nativeView.Frame = new CGRect(new CGPoint(), itemView.Frame.Size);
            }
        }
    }
}
