// Written from its caller (CursorExtensions, which attaches one to an element whose Cursor is set, updates it when
// the cursor changes and detaches it when the cursor is cleared): no part holds it.
using Windows.UI.Core;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Input;

namespace C1.Xaml
{
    /// <summary>
    /// Shows an element's attached cursor while the pointer is over it, and the cursor it replaced after.
    /// </summary>
    internal class C1CursorHelper
    {
        FrameworkElement _element;
        CoreCursor _previous;
        bool _over;

        /// <summary>Follows the pointer entering and leaving an element.</summary>
        public void Attach(FrameworkElement element)
        {
            Detach();
            _element = element;
            _element.PointerEntered += OnPointerEntered;
            _element.PointerExited += OnPointerExited;
        }

        /// <summary>Stops following the element and gives back the cursor it replaced.</summary>
        public void Detach()
        {
            if (_element == null)
            {
                return;
            }
            _element.PointerEntered -= OnPointerEntered;
            _element.PointerExited -= OnPointerExited;
            Restore();
            _element = null;
        }

        /// <summary>Shows the element's new cursor if the pointer is over it.</summary>
        public void UpdateCursor()
        {
            if (_over && _element != null)
            {
                SetWindowCursor(CursorExtensions.GetCursor(_element));
            }
        }

        void OnPointerEntered(object sender, PointerRoutedEventArgs e)
        {
            var window = Window.Current == null ? null : Window.Current.CoreWindow;
            if (window == null)
            {
                return;
            }
            _previous = window.PointerCursor;
            _over = true;
            UpdateCursor();
        }

        void OnPointerExited(object sender, PointerRoutedEventArgs e)
        {
            Restore();
        }

        void Restore()
        {
            if (_over)
            {
                _over = false;
                SetWindowCursor(_previous);
            }
        }

        static void SetWindowCursor(CoreCursor cursor)
        {
            var window = Window.Current == null ? null : Window.Current.CoreWindow;
            if (window != null)
            {
                window.PointerCursor = cursor;
            }
        }
    }
}
