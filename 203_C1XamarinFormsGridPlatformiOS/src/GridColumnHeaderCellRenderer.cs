/*
 * Connects the Xamarin.Forms grid column header cell to a native iOS header cell. Once the native
 * cell exists, the renderer does three things. It hands the forms element delegates that forward
 * outline build and remove requests to the native cell. It binds the title, padding, alignment,
 * color, sort state and outline border properties of the two cells. It relays native outline taps
 * back to the forms element as forms event args. The title font has no binding; it is rebuilt from
 * three forms font properties whenever any of them changes. Finalization removes the bindings it
 * lists and drops the property-change subscription.
 */
using C1.iOS.Core;
using C1.iOS.Grid;
using C1.Xamarin.Forms.Core.Platform.iOS;
using System.ComponentModel;
using Xamarin.Forms;
using IEX =  C1.iOS.Core.IDependencyObjectEx;
using BE =  System.Linq.Expressions.Expression;
using PE =  System.Linq.Expressions.ParameterExpression;

[assembly: global::Xamarin.Forms.ExportRenderer(typeof(C1.Xamarin.Forms.Grid.GridColumnHeaderCell), typeof(C1.Xamarin.Forms.Grid.Platform.iOS.GridColumnHeaderCellRenderer))]
namespace C1.Xamarin.Forms.Grid.Platform.iOS
{
    /// <summary>
    /// Handles rendering of the <see cref="GridColumnHeaderCell"/> element. 
    /// </summary>
    public  class GridColumnHeaderCellRenderer : C1ViewRenderer<GridColumnHeaderCell, global::C1.iOS.Grid.GridColumnHeaderCell>
    {
        protected override global::C1.iOS.Grid.GridColumnHeaderCell CreateNativeElement()
        {
            return new global::C1.iOS.Grid.GridColumnHeaderCell();
        }

        /// <summary>
        /// A native element is available at the moment, so you can initialize it now.
        /// </summary>
        protected override void InitializeNativeElement()
        {
            // The forms element keeps these delegates and invokes them; the first converts the
            // forms Color to a native color before passing the group level and color to the native
            // cell.
            XElement.BuildOutlinesAction = (maxGroupLevel, color) => 
            {
                NElement.BuildOutlines(maxGroupLevel, color.ToNative());
            };
            XElement.RemoveOutlinesAction = () =>
            {
                NElement.RemoveOutlines();
            };
            // This subscription exists because the title font has no binding of its own; without
            // it, font changes made after initialization would never reach the native cell.
            XElement.PropertyChanged += OnPropertyChanged;
            // bindings
            NElement.SetBinding<GridColumnHeaderCell>(global::C1.iOS.Grid.GridColumnHeaderCell.TitleProperty, XElement, x => x.Title);
            // Thickness, LayoutAlignment and Color are forms types, so these bindings pass a
            // DelegateConverter that casts the value and calls ToNative; Title, SortState and
            // OutlineBorderWidth are bound without a converter.
            NElement.SetBinding<GridColumnHeaderCell>(global::C1.iOS.Grid.GridColumnHeaderCell.TitlePaddingProperty, XElement, x => x.TitlePadding,
                converter: new DelegateConverter(value => ((Thickness)value).ToNative()));
            NElement.SetBinding<GridColumnHeaderCell>(global::C1.iOS.Grid.GridColumnHeaderCell.TitleAlignmentProperty, XElement, x => x.TitleAlignment,
                converter: new DelegateConverter(value => ((LayoutAlignment)value).ToNativeHorizontal()));
            NElement.SetBinding<GridColumnHeaderCell>(global::C1.iOS.Grid.GridColumnHeaderCell.TitleColorProperty, XElement, x => x.TitleColor,
                converter: new DelegateConverter(value => ((Color)value).ToNative()));
            NElement.SetBinding<GridColumnHeaderCell>(global::C1.iOS.Grid.GridColumnHeaderCell.SortStateProperty, XElement, x => x.SortState);
            NElement.SetBinding<GridColumnHeaderCell>(global::C1.iOS.Grid.GridColumnHeaderCell.SortColorProperty, XElement, x => x.SortColor,
                converter: new DelegateConverter(value => ((Color)value).ToNative()));
            NElement.SetBinding<GridColumnHeaderCell>(global::C1.iOS.Grid.GridColumnHeaderCell.OutlineBorderColorProperty, XElement, x => x.OutlineBorderColor,
                converter: new DelegateConverter(value => ((Color)value).ToNative()));
            NElement.SetBinding<GridColumnHeaderCell>(global::C1.iOS.Grid.GridColumnHeaderCell.OutlineBorderWidthProperty, XElement, x => x.OutlineBorderWidth);
            // Native outline taps are routed to OnNativeOutlineTapped, which re-raises them on the
            // forms element.
            NElement.OutlineTapped += OnNativeOutlineTapped;

            // Sets the font once from the current values, since OnPropertyChanged only reacts to
            // later changes.
            UpdateTitleFont();
        }

        /// <summary>
        /// Any actions required to clean up the native element (unsubscribe from events, remove bindings, etc).
        /// </summary>
        protected override void FinalizeNativeElement()
        {
            // Each removal repeats the target property, source, path and converter that were used
            // in the matching SetBinding call.
            NElement.RemoveBinding<GridColumnHeaderCell>(global::C1.iOS.Grid.GridColumnHeaderCell.TitleProperty, XElement, x => x.Title);
            NElement.RemoveBinding<GridColumnHeaderCell>(global::C1.iOS.Grid.GridColumnHeaderCell.TitleAlignmentProperty, XElement, x => x.TitleAlignment,
                converter: new DelegateConverter(value => ((LayoutAlignment)value).ToNativeHorizontal()));
            NElement.RemoveBinding<GridColumnHeaderCell>(global::C1.iOS.Grid.GridColumnHeaderCell.TitleColorProperty, XElement, x => x.TitleColor,
                converter: new DelegateConverter(value => ((Color)value).ToNative()));
            NElement.RemoveBinding<GridColumnHeaderCell>(global::C1.iOS.Grid.GridColumnHeaderCell.SortStateProperty, XElement, x => x.SortState);
            NElement.RemoveBinding<GridColumnHeaderCell>(global::C1.iOS.Grid.GridColumnHeaderCell.SortColorProperty, XElement, x => x.SortColor,
                converter: new DelegateConverter(value => ((Color)value).ToNative()));
            NElement.RemoveBinding<GridColumnHeaderCell>(global::C1.iOS.Grid.GridColumnHeaderCell.OutlineBorderColorProperty, XElement, x => x.OutlineBorderColor,
                converter: new DelegateConverter(value => ((Color)value).ToNative()));
            NElement.RemoveBinding<GridColumnHeaderCell>(global::C1.iOS.Grid.GridColumnHeaderCell.OutlineBorderWidthProperty, XElement, x => x.OutlineBorderWidth);
            // After this, changes to the title font properties no longer update the native cell.
            XElement.PropertyChanged -= OnPropertyChanged;
        }

        private void UpdateTitleFont()
        {
            // The C1Font is built from getters over the size, family and attributes, so all three
            // are read together; a change to any single one rebuilds and reassigns the whole font.
            var xfont = Core.Platform.iOS.XFont.ToNative(new Core.C1Font(() => XElement.TitleFontSize, () => XElement.TitleFontFamily, () => XElement.TitleFontAttributes));
            NElement.TitleFont = xfont.GetUIFont();
        }

        void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Compares against the bindable properties' names, so only the three font properties
            // trigger a rebuild; all other properties are kept in sync by the bindings.
            if (e.PropertyName == GridColumnHeaderCell.TitleFontSizeProperty.PropertyName || e.PropertyName == GridColumnHeaderCell.TitleFontFamilyProperty.PropertyName || e.PropertyName == GridColumnHeaderCell.TitleFontAttributesProperty.PropertyName)
            {
                UpdateTitleFont();
            }
        }

        private void OnNativeOutlineTapped(object sender, global::C1.iOS.Grid.GridOutlineEventArgs ne)
        {
            // Only the outline level is copied from the native args into a forms
            // GridOutlineEventArgs; OnOutlineTapped then raises it so forms subscribers see the
            // tap.
            var e = new GridOutlineEventArgs(ne.Level);
            XElement.OnOutlineTapped(e);
        }
    }
}
