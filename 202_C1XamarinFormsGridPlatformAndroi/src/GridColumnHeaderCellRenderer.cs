/*
 * Connects a Xamarin.Forms grid column header cell to a native Android header cell. The renderer
 * creates the native cell, and initialization then wires outline delegates, property bindings with
 * value converters, an outline-tap handler and the title font. Finalization undoes the same
 * subscriptions and bindings. Title font is not bound; it is rebuilt from three Forms properties
 * whenever any of them changes. Native outline taps are turned into Forms events on the same
 * element.
 */
using System.ComponentModel;

using Android.Content;
using Android.Graphics;

using AView = Android.Views.View;
using AViewGroup = Android.Views.ViewGroup;
using AFont = Android.Graphics.Typeface;
using C1.Android.Grid;
using C1.Xamarin.Forms.Core.Platform.Android;

using XView = Xamarin.Forms.View;
using XViewGroup = Xamarin.Forms.Layout<Xamarin.Forms.View>;
using XContent = Xamarin.Forms.ContentView;
using XFont = Xamarin.Forms.Font;

[assembly: global::Xamarin.Forms.ExportRenderer(typeof(C1.Xamarin.Forms.Grid.GridColumnHeaderCell), typeof(C1.Xamarin.Forms.Grid.Platform.Android.GridColumnHeaderCellRenderer))]
namespace C1.Xamarin.Forms.Grid.Platform.Android
{
    /// <summary>
    /// Renders GridColumnHeaderCell on Android. Here XElement is the Forms cell and NElement is the
    /// native cell.
    /// </summary>
    public class GridColumnHeaderCellRenderer : C1ViewRenderer<GridColumnHeaderCell, C1.Android.Grid.GridColumnHeaderCell>
    {

        public GridColumnHeaderCellRenderer(Context context)
            : base(context)
        {
        }

        /// <summary>
        /// Builds the native header cell with the renderer's Android context. It holds no settings
        /// yet; InitializeNativeElement supplies them.
        /// </summary>
        protected override C1.Android.Grid.GridColumnHeaderCell CreateNativeElement()
        {
            var nColumnHeader = new C1.Android.Grid.GridColumnHeaderCell(Context);
            return nColumnHeader;
        }

        /// <summary>
        /// Runs once both elements exist, because every step reads or writes both XElement and
        /// NElement.
        /// </summary>
        protected override void InitializeNativeElement()
        {

            // Lets the Forms cell build or remove outlines without referring to the native type.
            // The Forms color is converted to an Android color on each call.
            XElement.BuildOutlinesAction = (maxGroupLevel, color) => NElement.BuildOutlines(maxGroupLevel, color.ToNative());
            XElement.RemoveOutlinesAction = () => NElement.RemoveOutlines();
            XElement.PropertyChanged += OnPropertyChanged;

            // Each binding links one native property to the matching Forms property. Properties
            // whose types differ between platforms go through a convertFrom delegate.
            NElement.SetBinding(C1.Android.Grid.GridColumnHeaderCell.TitleProperty, XElement, x => x.Title);
            // Thickness conversion takes the native view's context, so the padding is converted
            // using that view's settings.
            NElement.SetBinding(C1.Android.Grid.GridColumnHeaderCell.TitlePaddingProperty, XElement, x => x.TitlePadding,
                convertFrom: value => ((global::Xamarin.Forms.Thickness)value).ToNative(NElement.Context));
            NElement.SetBinding(C1.Android.Grid.GridColumnHeaderCell.TitleAlignmentProperty, XElement, x => x.TitleAlignment,
                convertFrom: value => ((global::Xamarin.Forms.LayoutAlignment)value).ToNativeHorizontal());
            NElement.SetBinding(C1.Android.Grid.GridColumnHeaderCell.TitleColorProperty, XElement, x => x.TitleColor,
                convertFrom: value => ((global::Xamarin.Forms.Color)value).ToNative());
            NElement.SetBinding(C1.Android.Grid.GridColumnHeaderCell.SortStateProperty, XElement, x => x.SortState);
            NElement.SetBinding(C1.Android.Grid.GridColumnHeaderCell.SortColorProperty, XElement, x => x.SortColor,
                convertFrom: value => ((global::Xamarin.Forms.Color)value).ToNative());
            NElement.SetBinding(C1.Android.Grid.GridColumnHeaderCell.OutlineBorderColorProperty, XElement, x => x.OutlineBorderColor,
                convertFrom: value => ((global::Xamarin.Forms.Color)value).ToNative());
            NElement.SetBinding(C1.Android.Grid.GridColumnHeaderCell.OutlineBorderWidthProperty, XElement, x => x.OutlineBorderWidth);
            NElement.SetBinding(C1.Android.Grid.GridColumnHeaderCell.SortAscendingIconTemplateProperty, XElement, x => x.SortAscendingIconTemplate,
                convertFrom: value => ((C1.Xamarin.Forms.Core.C1IconTemplate)value).ToNative());
            NElement.SetBinding(C1.Android.Grid.GridColumnHeaderCell.SortDescendingIconTemplateProperty, XElement, x => x.SortDescendingIconTemplate,
                convertFrom: value => ((C1.Xamarin.Forms.Core.C1IconTemplate)value).ToNative());
            NElement.SetBinding(C1.Android.Grid.GridColumnHeaderCell.SortIconPositionProperty, XElement, x => x.SortIconPosition);

            // Forwards native outline taps back to the Forms element through
            // OnNativeOutlineTapped.
            NElement.OutlineTapped += OnNativeOutlineTapped;

            // Applies the starting font. The PropertyChanged handler fires only on later changes,
            // so without this call the initial title font would never reach the native cell.
            UpdateTitleFont();
        }

        /// <summary>
        /// Mirrors InitializeNativeElement. It detaches both event handlers and removes the same
        /// eleven bindings, so the Forms element no longer drives this native cell.
        /// </summary>
        protected override void FinalizeNativeElement()
        {
            NElement.OutlineTapped -= OnNativeOutlineTapped;
            XElement.PropertyChanged -= OnPropertyChanged;

            NElement.RemoveBinding(C1.Android.Grid.GridColumnHeaderCell.TitleProperty, XElement, x => x.Title);
            NElement.RemoveBinding(C1.Android.Grid.GridColumnHeaderCell.TitlePaddingProperty, XElement, x => x.TitlePadding);
            NElement.RemoveBinding(C1.Android.Grid.GridColumnHeaderCell.TitleAlignmentProperty, XElement, x => x.TitleAlignment);
            NElement.RemoveBinding(C1.Android.Grid.GridColumnHeaderCell.TitleColorProperty, XElement, x => x.TitleColor);
            NElement.RemoveBinding(C1.Android.Grid.GridColumnHeaderCell.SortStateProperty, XElement, x => x.SortState);
            NElement.RemoveBinding(C1.Android.Grid.GridColumnHeaderCell.SortColorProperty, XElement, x => x.SortColor);
            NElement.RemoveBinding(C1.Android.Grid.GridColumnHeaderCell.OutlineBorderColorProperty, XElement, x => x.OutlineBorderColor);
            NElement.RemoveBinding(C1.Android.Grid.GridColumnHeaderCell.OutlineBorderWidthProperty, XElement, x => x.OutlineBorderWidth);
            NElement.RemoveBinding(C1.Android.Grid.GridColumnHeaderCell.SortAscendingIconTemplateProperty, XElement, x => x.SortAscendingIconTemplate);
            NElement.RemoveBinding(C1.Android.Grid.GridColumnHeaderCell.SortDescendingIconTemplateProperty, XElement, x => x.SortDescendingIconTemplate);
            NElement.RemoveBinding(C1.Android.Grid.GridColumnHeaderCell.SortIconPositionProperty, XElement, x => x.SortIconPosition);

            // The base class finalizes last, after this renderer's own links are gone.
            base.FinalizeNativeElement();
        }

        /// <summary>
        /// Combines size, family and attributes into one font, then copies its size and typeface
        /// onto the native title.
        /// </summary>
        private void UpdateTitleFont()
        {
            // The lambdas read the Forms element's current values when ToNative builds the native
            // font.
            var font = new C1.Xamarin.Forms.Core.C1Font(
                () => XElement.TitleFontSize,
                () => XElement.TitleFontFamily,
                () => XElement.TitleFontAttributes).ToNative();
            // The native text size is a float, so the font size is cast down.
            NElement.TitleTextSize = (float)font.FontSize;
            NElement.TitleTypeface = font.Typeface;
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the three title-font properties trigger a rebuild. All other property changes
            // reach the native cell through the bindings, so they are ignored here.
            if (e.PropertyName == nameof(GridColumnHeaderCell.TitleFontSize) ||
                            e.PropertyName == nameof(GridColumnHeaderCell.TitleFontFamily) ||
                            e.PropertyName == nameof(GridColumnHeaderCell.TitleFontAttributes))
                UpdateTitleFont();
        }

        private void OnNativeOutlineTapped(object sender, C1.Android.Grid.GridOutlineEventArgs ne)
        {
            // Copies only the outline level from the native event into a new Forms event and
            // raises it on the Forms cell.
            GridOutlineEventArgs e = new GridOutlineEventArgs(ne.Level);
            XElement.OnOutlineTapped(e);
        }
    }
}
