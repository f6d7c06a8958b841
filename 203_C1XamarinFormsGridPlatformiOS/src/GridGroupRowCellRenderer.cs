/*
 * Connects the Xamarin.Forms group row cell to the native iOS group row cell. The assembly
 * attribute registers this renderer, CreateNativeElement builds a native cell,
 * InitializeNativeElement binds it to the Forms element, and FinalizeNativeElement removes the
 * same four bindings with the arguments they were set with.
 */
using C1.iOS.Core;
using C1.iOS.Grid;
using C1.Xamarin.Forms.Core.Platform.iOS;

[assembly: global::Xamarin.Forms.ExportRenderer(typeof(C1.Xamarin.Forms.Grid.GridGroupRowCell), typeof(C1.Xamarin.Forms.Grid.Platform.iOS.GridGroupRowCellRenderer))]
namespace C1.Xamarin.Forms.Grid.Platform.iOS
{
    public class GridGroupRowCellRenderer : C1ViewRenderer<GridGroupRowCell, C1.iOS.Grid.GridGroupRowCell>
    {
        protected override C1.iOS.Grid.GridGroupRowCell CreateNativeElement()
        {
            return new C1.iOS.Grid.GridGroupRowCell();
        }

        protected override void InitializeNativeElement()
        {
            NElement.SetBinding(C1.iOS.Grid.GridGroupRowCell.GroupTextProperty, XElement, x => x.GroupText);
            // The Forms color is cast from the bound object and converted with XColor.ToNative
            // before it reaches the native cell.
            NElement.SetBinding(C1.iOS.Grid.GridGroupRowCell.GroupTextColorProperty, XElement, x => x.GroupTextColor, new C1.iOS.Core.DelegateConverter(value => XColor.ToNative((global::Xamarin.Forms.Color)value, null)));
            NElement.SetBinding(C1.iOS.Grid.GridGroupRowCell.ExpandDownProperty, XElement, x => x.ExpandDown);

            // This is the only TwoWay binding, so a collapse or expand on the native cell is
            // written back to the Forms element's IsCollapsed.
            NElement.SetBinding(C1.iOS.Grid.GridGroupRowCell.IsCollapsedProperty, XElement, x => x.IsCollapsed, null, true, C1.iOS.Core.BindingMode.TwoWay);
        }

        protected override void FinalizeNativeElement()
        {
            NElement.RemoveBinding(C1.iOS.Grid.GridGroupRowCell.GroupTextProperty, XElement, x => x.GroupText);
            NElement.RemoveBinding(C1.iOS.Grid.GridGroupRowCell.GroupTextColorProperty, XElement, x => x.GroupTextColor, new C1.iOS.Core.DelegateConverter(value => XColor.ToNative((global::Xamarin.Forms.Color)value, null)));
            NElement.RemoveBinding(C1.iOS.Grid.GridGroupRowCell.ExpandDownProperty, XElement, x => x.ExpandDown);

            NElement.RemoveBinding(C1.iOS.Grid.GridGroupRowCell.IsCollapsedProperty, XElement, x => x.IsCollapsed, null, true, C1.iOS.Core.BindingMode.TwoWay);
        }
    }
}
