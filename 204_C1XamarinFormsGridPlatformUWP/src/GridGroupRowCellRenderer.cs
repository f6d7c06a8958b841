/*
 * Renders a Xamarin.Forms group row cell as a native UWP group row cell. Group text, text color
 * and expand direction are bound from the Forms cell, and the collapsed state is bound two way. No
 * event handlers are attached, so finalization has nothing to undo.
 */
using C1.Xamarin.Forms.Core.Platform.UWP;
using C1.UWP.Core;
using C1.UWP.Grid;
using WG = Windows.UI.Xaml;
using WC = Windows.UI.Xaml.Controls;
using WM = Windows.UI.Xaml.Media;
using XD = Xamarin.Forms.DependencyService;
using Windows.Foundation;

[assembly: global::Xamarin.Forms.ExportRenderer(typeof(C1.Xamarin.Forms.Grid.GridGroupRowCell), typeof(C1.Xamarin.Forms.Grid.Platform.UWP.GridGroupRowCellRenderer))]
namespace C1.Xamarin.Forms.Grid.Platform.UWP
{
    /// <summary>
    /// GridGroupRowCellRenderer
    /// </summary>
    public class GridGroupRowCellRenderer : C1ViewRenderer<GridGroupRowCell, C1.UWP.Grid.GridGroupRowCell>
    {
        protected override C1.UWP.Grid.GridGroupRowCell CreateNativeElement() => new C1.UWP.Grid.GridGroupRowCell();

        protected override void InitializeNativeElement()
        {
            // new binding
            NElement.SetBinding(C1.UWP.Grid.GridGroupRowCell.GroupTextProperty,
                                XElement,
                                x => x.GroupText);
            NElement.SetBinding(C1.UWP.Grid.GridGroupRowCell.GroupTextColorProperty,
                                XElement,
                                x => x.GroupTextColor,
                                converter: new DelegateConverter((value) => ((global::Xamarin.Forms.Color)value).ToNative()));
            NElement.SetBinding(C1.UWP.Grid.GridGroupRowCell.ExpandDownProperty,
                                XElement,
                                x => x.ExpandDown);
            // TwoWay lets a collapse or expand made on the native cell write IsCollapsed back to
            // the Forms cell. The other bindings use the default mode.
            NElement.SetBinding(C1.UWP.Grid.GridGroupRowCell.IsCollapsedProperty,
                                XElement,
                                x => x.IsCollapsed,
                                mode: Windows.UI.Xaml.Data.BindingMode.TwoWay);
        }

        /// <summary>
        /// Left empty because initialization subscribes to no events.
        /// </summary>
        protected override void FinalizeNativeElement()
        {
        }
    }
}
