// Joined into C1.WPF from 392_C1Xaml/src/DockExtensions.cs (namespace C1.Xaml, WinRT XAML types): no C1.WPF part
// holds it.
using System;
using System.Windows.Controls;

namespace C1.WPF
{
    /// <summary>
    /// Provides extension methods for <see cref="Dock"/>.
    /// </summary>
    public static class DockExtensions
    {
        /// <summary>
        /// Get an orientation for dock value.
        /// </summary>
        /// <param name="dock"><see cref="Dock"/> value to get orientation for.</param>
        /// <returns><see cref="Orientation.Horizontal"/> for <see cref="Dock.Left"/> and <see cref="Dock.Right"/> or <see cref="Orientation.Vertical"/>
        /// for <see cref="Dock.Top"/> and <see cref="Dock.Bottom"/>.</returns>
        /// <exception cref="ArgumentException">Argument is not a valid.</exception>
        public static Orientation GetOrientation(this Dock dock)
        {
            // Any value outside Left, Right, Top and Bottom throws an ArgumentException.
            switch (dock)
            {
                case Dock.Left:
                case Dock.Right:
                    return Orientation.Horizontal;
                case Dock.Top:
                case Dock.Bottom:
                    return Orientation.Vertical;
                default:
                    throw new ArgumentException();
            }
        }

        /// <summary>
        /// Get an opposite corner or side for dock value.
        /// </summary>
        /// <param name="dock">Dock value to get opposite for.</param>
        /// <returns>Corresponding <see cref="Dock"/> value.</returns>
        /// <exception cref="ArgumentException">Argument is not a valid.</exception>
        public static Dock GetOpposite(this Dock dock)
        {
            // Left and Right swap, and Top and Bottom swap. Any other value throws.
            switch (dock)
            {
                case Dock.Left:
                    return Dock.Right;
                case Dock.Top:
                    return Dock.Bottom;
                case Dock.Right:
                    return Dock.Left;
                case Dock.Bottom:
                    return Dock.Top;
                default:
                    throw new ArgumentException();
            }
        }
    }
}
