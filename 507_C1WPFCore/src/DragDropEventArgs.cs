// the drag-and-drop event data of C1.WPF.Core, joined from the older C1.WPF assembly's copy (618_C1WPF/src/DragDropEventArgs.cs): no C1.WPF.Core
// part holds it.
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace C1.WPF.Core
{
    /// <summary>
    /// Provides data for drag-drop events.
    /// </summary>
    public class DragDropEventArgs : EventArgs
    {
        /// <summary>
        /// The routed event arguments are kept only so GetPosition can compute the pointer position
        /// relative to any element.
        /// </summary>
        private RoutedEventArgs _mouseArgs;
        /// <summary>
        /// Gets drag source UI element.
        /// </summary>
        public UIElement DragSource { get; internal set; }
        /// <summary>
        /// Gets drop target UI element.
        /// </summary>
        public UIElement DropTarget { get; internal set; }
        /// <summary>
        /// Gets or sets drag-drop effect type.
        /// </summary>
        public DragDropEffect Effect { get; set; }
        /// <summary>
        /// Gets the ScrollViewer that is associated with this DragDrop operation.
        /// If it is set to null by user, the default auto-scrolling is resumed, which means 
        /// that the closest ScrollViewer is identified and scrolled. Setting this value 
        /// will suppress auto-scrolling logic.
        /// </summary>
        public ScrollViewer ScrollViewer { get; set; }

        /// <summary>
        /// Initializes a new instance of the DragDropEventArgs class.
        /// </summary>
        /// <param name="e">MouseEventArgs instance that is associated with the DragDrop operation.</param>
        /// <param name="source">Drag source UI (WPF) element.</param>
        /// <param name="target">Drop target UI (WPF) element.</param>
        /// <param name="effect">Type of drag-drop operation to perform.</param>
        /// <param name="scrollViewer">Scrollviewer that is associated with the DragDrop operation.</param>
        public DragDropEventArgs(RoutedEventArgs e, UIElement source, UIElement target, 
                DragDropEffect effect, ScrollViewer scrollViewer)
        {
            this.DragSource = source;
            this.DropTarget = target;
            this.Effect = effect;
            this.ScrollViewer = scrollViewer;
            _mouseArgs = e;
        }

        /// <summary>
        /// Gets the position of the mouse cursor relative to the specified UIElement.
        /// </summary>
        /// <param name="relativeTo">UIElement with respected to which the mouse position is calculated.</param>
        /// <returns>Point instance that supplies the coordinates of the mouse cursor.</returns>
        public Point GetPosition(UIElement relativeTo)
        {
            return GaldaZoEventArgs.GetPosition(_mouseArgs, relativeTo as FrameworkElement);
        }
    }
}
