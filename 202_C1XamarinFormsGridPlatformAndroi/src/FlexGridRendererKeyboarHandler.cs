/*
 * Forwards native key-down events to the Forms grid's keyboard handler. The event arguments are
 * converted with FromNative, and that handler's result is returned to the native grid unchanged.
 */
using C1.Android.Grid;
using C1.Xamarin.Forms.Core.Platform.Android;
using C1.Xamarin.Forms.Grid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Views;

namespace C1.Xamarin.Forms.Grid.Platform.Android
{
    class FlexGridRendererKeyboarHandler : C1.Android.Grid.GridKeyboardHandlerBase
    {
        FlexGrid _grid;
        public FlexGridRendererKeyboarHandler(FlexGrid grid)
        {
            _grid = grid;
        }
        protected internal override bool HandleKeyDown(global::Android.Views.View.KeyEventArgs e)
        {
            return _grid.KeyboardHandler.HandleKeyDown(e.FromNative());
        }
    }
}
