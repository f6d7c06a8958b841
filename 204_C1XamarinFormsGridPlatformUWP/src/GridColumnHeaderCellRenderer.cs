/*
 * Renders a Xamarin.Forms column header cell as a native UWP column header cell. Title, padding,
 * alignment, colors, sort state and outline border are bound from the Forms cell, with converters
 * turning Forms thickness, alignment and color values into native ones. Outline build and remove
 * requests from the Forms cell reach the native cell through delegates, and native outline taps
 * are wrapped and raised back on the Forms cell. The title font is not bound but copied by hand,
 * once at setup and again on each font property change, until finalization detaches the change
 * handler.
 */
using C1.Xamarin.Forms.Core.Platform.UWP;
using C1.UWP.Core;
using C1.UWP.Grid;
using WG = Windows.UI.Xaml;
using WC = Windows.UI.Xaml.Controls;
using WM = Windows.UI.Xaml.Media;
using XD = Xamarin.Forms.DependencyService;
using Windows.Foundation;

[assembly: global::Xamarin.Forms.ExportRenderer(typeof(C1.Xamarin.Forms.Grid.GridColumnHeaderCell), typeof(C1.Xamarin.Forms.Grid.Platform.UWP.GridColumnHeaderCellRenderer))]
namespace C1.Xamarin.Forms.Grid.Platform.UWP
{
    /// <summary>
    /// GridColumnHeaderCellRenderer
    /// </summary>
    public class GridColumnHeaderCellRenderer : C1ViewRenderer<GridColumnHeaderCell, C1.UWP.Grid.GridColumnHeaderCell>
    {
        protected override C1.UWP.Grid.GridColumnHeaderCell CreateNativeElement() 
        {
            return new C1.UWP.Grid.GridColumnHeaderCell();
        }

        protected override void InitializeNativeElement()
        {
            // The Forms cell calls these delegates to ask for outline markers; the Forms color is
            // converted to a native color before it is passed on.
            XElement.BuildOutlinesAction = (maxGroupLevel, color) => NElement.BuildOutlines(maxGroupLevel, color.ToNative());
            XElement.RemoveOutlinesAction = () => NElement.RemoveOutlines();
            // The font properties are not bound below, so later changes to them reach the native
            // cell only through this handler.
            XElement.PropertyChanged += OnPropertyChanged;
            // new binding
            NElement.SetBinding(C1.UWP.Grid.GridColumnHeaderCell.TitleProperty,
                                XElement,
                                x => x.Title);
            // The converter casts the bound value to a Forms Thickness; a value of any other type
            // would throw an InvalidCastException here.
            NElement.SetBinding(C1.UWP.Grid.GridColumnHeaderCell.TitlePaddingProperty,
                                XElement,
                                x => x.TitlePadding,
                                converter: new DelegateConverter((value) => ((global::Xamarin.Forms.Thickness)value).ToNative()));
            // Only the horizontal part of the layout alignment is mapped, through
            // ToNativeHorizontal.
            NElement.SetBinding(C1.UWP.Grid.GridColumnHeaderCell.TitleAlignmentProperty,
                                XElement,
                                x => x.TitleAlignment,
                                converter: new DelegateConverter((value) => ((global::Xamarin.Forms.LayoutAlignment)value).ToNativeHorizontal()));
            NElement.SetBinding(C1.UWP.Grid.GridColumnHeaderCell.TitleColorProperty,
                                XElement,
                                x => x.TitleColor,
                                converter: new DelegateConverter((value) => ((global::Xamarin.Forms.Color)value).ToNative()));
            NElement.SetBinding(C1.UWP.Grid.GridColumnHeaderCell.SortStateProperty,
                                XElement,
                                x => x.SortState);
            NElement.SetBinding(C1.UWP.Grid.GridColumnHeaderCell.SortColorProperty,
                                XElement,
                                x => x.SortColor,
                                converter: new DelegateConverter((value) => ((global::Xamarin.Forms.Color)value).ToNative()));

            NElement.SetBinding(C1.UWP.Grid.GridColumnHeaderCell.OutlineBorderColorProperty,
                                XElement,
                                x => x.OutlineBorderColor,
                                converter: new DelegateConverter((value) => ((global::Xamarin.Forms.Color)value).ToNative()));
            NElement.SetBinding(C1.UWP.Grid.GridColumnHeaderCell.OutlineBorderWidthProperty,
                                XElement,
                                x => x.OutlineBorderWidth);
            NElement.OutlineTapped += OnNativeOutlineTapped;
            // Pushes the current font once, because the handler only reacts to changes made after
            // this point.
            UpdateTitleFont();
        }
        protected override void FinalizeNativeElement()
        {
            // Detaches the handler added in InitializeNativeElement, so that later font changes no
            // longer reach this renderer.
            XElement.PropertyChanged -= OnPropertyChanged;
        }


        private void UpdateTitleFont()
        {
            // C1Font reads size, family and attributes through the lambdas. ToNative then gives a
            // native font whose four parts are copied one by one.
            var font = new C1.Xamarin.Forms.Core.C1Font(() => XElement.TitleFontSize, () => XElement.TitleFontFamily, () => XElement.TitleFontAttributes).ToNative();
            NElement.TitleFontSize = font.FontSize;
            // A null, empty or whitespace family becomes null, rather than a FontFamily built from
            // that string.
            NElement.TitleFontFamily = string.IsNullOrWhiteSpace(font.FontFamily) ? null : new WM.FontFamily(font.FontFamily);
            NElement.TitleFontWeight = font.FontWeight;
            NElement.TitleFontStyle = font.FontStyle;
        }

        private void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // A change to any one of the three font properties refreshes all four native font
            // values.
            if(e.PropertyName == nameof(XElement.TitleFontSize) ||
               e.PropertyName == nameof(XElement.TitleFontFamily) ||
               e.PropertyName == nameof(XElement.TitleFontAttributes))
            {
                UpdateTitleFont();
            }
        }

        private void OnNativeOutlineTapped(object sender, C1.UWP.Grid.GridOutlineEventArgs ne)
        {
            // Only the outline level is carried over into the Forms event arguments.
            GridOutlineEventArgs e = new GridOutlineEventArgs(ne.Level);
            XElement.OnOutlineTapped(e);
        }
    }
}
