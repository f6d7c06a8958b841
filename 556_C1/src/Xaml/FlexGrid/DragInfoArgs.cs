/*
 * Holds a hit-test result, a pointer and a drag source as one unit; all three are set once in the
 * constructor and exposed through read-only properties.
 */
using Windows.UI.Xaml.Input;

namespace C1.Xaml.FlexGrid
{
    // Used internally as a container for storing drag information
    internal class DragInfoArgs
    {
        HitTestInfo _info;
        Pointer _pointer;
        object _dragSource;

        public DragInfoArgs(HitTestInfo info, Pointer pointer, object dragSource)
        {
            _info = info;
            _pointer = pointer;
            _dragSource = dragSource;
        }

        public HitTestInfo HitTestInfo => _info;

        public Pointer Pointer => _pointer;

        public object DragSource => _dragSource;
    }
}
