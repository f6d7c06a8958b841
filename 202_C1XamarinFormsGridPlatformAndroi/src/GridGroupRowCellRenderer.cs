/*
 * Shows a Xamarin.Forms grid group-row cell on Android by creating the native group-row cell and
 * keeping it in step with the Forms element. When the native element is initialized, the renderer
 * binds the group text, text color, expand direction, collapsed state and both icon templates, and
 * subscribes to the Forms element's property changes. Finalization removes that subscription and
 * the text, color, expand-direction and collapsed bindings. Font settings are not bound. Instead,
 * all three font properties are read together and pushed as one native size and typeface whenever
 * any of them changes.
 */
using Android.Content;
using C1.Android.Core;
using C1.Xamarin.Forms.Core.Platform.Android;
using System;
using System.ComponentModel;
[assembly: global::Xamarin.Forms.ExportRenderer(typeof(C1.Xamarin.Forms.Grid.GridGroupRowCell), typeof(C1.Xamarin.Forms.Grid.Platform.Android.GridGroupRowCellRenderer))]
namespace C1.Xamarin.Forms.Grid.Platform.Android
{
    public class GridGroupRowCellRenderer : C1ViewRenderer<GridGroupRowCell, C1.Android.Grid.GridGroupRowCell>
    {
        public GridGroupRowCellRenderer(Context context)
            : base(context)
        {
        }
        /// <summary>
        /// Builds the native view from the renderer's Android context. No bindings or fonts are set
        /// here; InitializeNativeElement does that afterwards.
        /// </summary>
        protected override C1.Android.Grid.GridGroupRowCell CreateNativeElement()
        {
            return new C1.Android.Grid.GridGroupRowCell(this.Context);
        }

        protected override void InitializeNativeElement()
        {
            XElement.PropertyChanged += OnPropertyChanged;
            NElement.SetBinding(C1.Android.Grid.GridGroupRowCell.GroupTextProperty, XElement, x => x.GroupText, valueConverter: null);
            // Each update converts the Forms Color into a native color. The cast means the bound
            // value must be a Forms Color.
            NElement.SetBinding(C1.Android.Grid.GridGroupRowCell.GroupTextColorProperty, XElement, x => x.GroupTextColor, valueConverter: new DelegateConverter(value => ((global::Xamarin.Forms.Color)value).ToNative()));
            NElement.SetBinding(C1.Android.Grid.GridGroupRowCell.ExpandDownProperty, XElement, x => x.ExpandDown, valueConverter: null);
            // OneWayToSource makes the native cell the source of IsCollapsed. Collapsing or
            // expanding in the native view updates the Forms element, and Forms changes are not
            // pushed back.
            NElement.SetBinding(C1.Android.Grid.GridGroupRowCell.IsCollapsedProperty, XElement, x => x.IsCollapsed, mode: C1.Android.Core.BindingMode.OneWayToSource, valueConverter: null);
            NElement.SetBinding(C1.Android.Grid.GridGroupRowCell.GroupExpandedIconTemplateProperty, XElement, x => x.GroupExpandedIconTemplate, valueConverter: new DelegateConverter(value => ((C1.Xamarin.Forms.Core.C1IconTemplate)value).ToNative()));
            NElement.SetBinding(C1.Android.Grid.GridGroupRowCell.GroupCollapsedIconTemplateProperty, XElement, x => x.GroupCollapsedIconTemplate, valueConverter: new DelegateConverter(value => ((C1.Xamarin.Forms.Core.C1IconTemplate)value).ToNative()));
            // Applies the font once at start-up, because later font updates arrive only through
            // OnPropertyChanged.
            UpdateTitleFont();
        }
        protected override void FinalizeNativeElement()
        {
            // Unsubscribing first keeps later font changes from reaching a native view that is
            // being torn down.
            XElement.PropertyChanged -= OnPropertyChanged;
            NElement.RemoveBinding(C1.Android.Grid.GridGroupRowCell.GroupTextProperty, XElement, x => x.GroupText);
            NElement.RemoveBinding(C1.Android.Grid.GridGroupRowCell.GroupTextColorProperty, XElement, x => x.GroupTextColor);
            NElement.RemoveBinding(C1.Android.Grid.GridGroupRowCell.ExpandDownProperty, XElement, x => x.ExpandDown);
            // The mode is given again, the same as when this binding was set.
            NElement.RemoveBinding(C1.Android.Grid.GridGroupRowCell.IsCollapsedProperty, XElement, x => x.IsCollapsed, mode: C1.Android.Core.BindingMode.OneWayToSource);
        }
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Property names are matched as literal strings. A change to any one of the three font
            // properties triggers a full recompute of size and typeface.
            if (e.PropertyName == "GroupFontSize" || e.PropertyName == "GroupFontFamily" || e.PropertyName == "GroupFontAttributes")
            {
                UpdateTitleFont();
            }
        }
        private void UpdateTitleFont()
        {
            // Combines the three current font values into one font and converts it to native form.
            // For example, changing only GroupFontSize still rebuilds the typeface from the
            // unchanged family and attributes.
            var font = new C1.Xamarin.Forms.Core.C1Font(() => XElement.GroupFontSize, () => XElement.GroupFontFamily, () => XElement.GroupFontAttributes).ToNative();
            // The native text size is a Single, so the font size is narrowed here.
            NElement.GroupTextSize = (Single)font.FontSize;
            NElement.GroupTypeface = font.Typeface;
        }
    }
}
