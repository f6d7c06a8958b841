/*
 * Forwards native iOS key commands, converted with FromNative, to the Forms grid's keyboard
 * handler and returns whether that handler handled the key.
 */
using C1.iOS.Grid;
using C1.Xamarin.Forms.Core.Platform.iOS;
using UIKit;

namespace C1.Xamarin.Forms.Grid.Platform.iOS
{
    internal class FlexGridRendererKeyboarHandler : C1.iOS.Grid.GridKeyboardHandlerBase
    {
        private FlexGrid _grid;

        public FlexGridRendererKeyboarHandler(FlexGrid grid)
        {
            this._grid = grid;
        }

        protected internal override bool HandleKeyDown(UIKeyCommand e)
        {
            return _grid.KeyboardHandler.HandleKeyDown(e.FromNative());
        }
    }
}
