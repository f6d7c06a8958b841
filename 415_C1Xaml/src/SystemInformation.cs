using Windows.UI;
using Windows.Foundation;
using System.Diagnostics.CodeAnalysis;
using Utils = System.Diagnostics.Debug;

namespace C1.Xaml
{
    /// <summary>
    /// Fixed defaults rather than values read from the system at run time. Units differ by member:
    /// the scroll bar sizes and DoubleClickDistance are pixels, the delays are milliseconds, and
    /// SmoothScrollStep is pixels per millisecond. For example, 0.15 px/ms over a 200 ms animation
    /// moves 30 pixels.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    internal class SystemInformation
    {
        /// <summary>
        /// From msdn:        
        /// Specifies the width, in pixels, of the standard vertical scroll bar. 
        /// The result is a standard Windows original equipment manufacturer (OEM) value 
        /// with dependencies on display resolution.
        /// </summary>
        public const int VerticalScrollBarWidth = 18;

        /// <summary>
        /// From msdn:
        /// Specifies the height, in pixels, of the standard horizontal scroll bar. 
        /// The result is a standard Windows original equipment manufacturer (OEM) value 
        /// with dependencies on display resolution. The standard value may be changed in 
        /// the Display Properties dialog box of the Control Panel.
        /// </summary>
        public const int HorizontalScrollBarHeight = 18;

        /// <summary>
        /// Default color of a link that does not appear in its highlighted state.
        /// </summary>
        public static readonly Color LinkColor = Colors.Blue;

        /// <summary>
        /// Default color of a link that appears in its visited state.
        /// </summary>
        public static readonly Color VisitedLinkColor = Colors.Purple;

        /// <summary>
        /// Default step for smooth scroll animation, pixels/milliseconds
        /// </summary>
        public const double SmoothScrollStep = 0.15;

        /// <summary>
        /// Default step for double click gesture in milliseconds
        /// </summary>
        public const int DoubleClickTime = 400;

        /// <summary>
        /// Default step for double click area in pixels
        /// </summary>
        public const double DoubleClickDistance = 4;

        /// <summary>
        /// Default status bar autosearch reset step
        /// </summary>
        public const int AutoSearchResetDelay = 400;
    }
}
