using System;
using System.Windows;
using System.Windows.Input;

namespace C1.WPF.Core
{
    /// <summary>
    /// Provides support for mouse hover gesture.
    /// </summary>
    public class C1HoverHelper
    {
        /// <summary>
        /// Holds the target only while subscribed; cleared by FinalizeHover so a second finalize
        /// call does nothing.
        /// </summary>
        private FrameworkElement _element;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1HoverHelper"/> class.
        /// </summary>
        /// <param name="element"></param>
        public C1HoverHelper(FrameworkElement element)
        {
            _element = element;
            // Subscribes at construction, so a null element throws here rather than later.
            InitializeHover();
        }

        /// <summary>
        /// Finalizes the helper
        /// </summary>
        public void FinalizeHelper()
        {
            FinalizeHover();
        }

        /// <summary>
        /// Occurs when mouse is entered into the target element.
        /// </summary>
        public event EventHandler<GaldaZoEventArgs> PointerEntered;
        /// <summary>
        /// Occurs when mouse is moved into the target element.
        /// </summary>
        public event EventHandler<GaldaZoEventArgs> PointerMoved;
        /// <summary>
        /// Occurs when mouse is exited from the target element.
        /// </summary>
        public event EventHandler<GaldaZoEventArgs> PointerExited;

        private void InitializeHover()
        {
            _element.MouseEnter += OnMouseEnter;
            _element.MouseMove += OnMouseMove;
            _element.MouseLeave += OnMouseLeave;
        }

        private void FinalizeHover()
        {
            // Guards repeated finalize calls, since the element is nulled after unsubscribing.
            if (_element == null)
            {
                return;
            }

            _element.MouseEnter -= OnMouseEnter;
            _element.MouseMove -= OnMouseMove;
            _element.MouseLeave -= OnMouseLeave;
            // Dropping the reference lets the element be collected and marks the helper as
            // finalized.
            _element = null;
        }

        private void OnMouseEnter(object sender, InputEventArgs e)
        {
            // The sender passed on is the tracked element, not the WPF sender, so handlers see the
            // same source for all three events.
            PointerEntered?.Invoke(_element, new GaldaZoEventArgs(_element, (RoutedEventArgs)e));
        }

        private void OnMouseMove(object sender, InputEventArgs e)
        {
            PointerMoved?.Invoke(_element, new GaldaZoEventArgs(_element, (RoutedEventArgs)e));
        }

        private void OnMouseLeave(object sender, InputEventArgs e)
        {
            PointerExited?.Invoke(_element, new GaldaZoEventArgs(_element, (RoutedEventArgs)e));
        }
    }
}
