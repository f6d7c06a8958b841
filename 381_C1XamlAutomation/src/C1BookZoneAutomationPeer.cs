#if WPF
using System.Windows;
using System.Windows.Controls;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
#else
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Shapes;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Automation.Provider;
#endif

namespace C1.Xaml.Automation
{
    /// <summary>
    /// Exposes <see cref="C1Book"/> accessibility page navigation zones, which 
    /// are also called Leaf Zone Regions, to UI Automation.
    /// </summary>
    public class C1BookZoneAutomationPeer : C1AutomationPeer, IInvokeProvider
    {
        private readonly C1BookAutomationPeer _bookPeer;
        private readonly string _zone;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1BookZoneAutomationPeer"/> class.
        /// </summary>
        /// <param name="zone">On WinRT: The string type to represent the unique identifier of the zone</param>
        /// <param name="bookPeer">On WinRT: C1BookAutomationPeer to associate with this C1BookZoneAutomationPeer </param>
        public C1BookZoneAutomationPeer(string zone, C1BookAutomationPeer bookPeer)
        {
            _bookPeer = bookPeer;
            _zone = zone;
        }
        /// <summary>
        /// Gets a value indicating whether the element is considered 
        /// a UI Automation content element.
        /// </summary>
        protected override bool IsContentElementCore()
        {
            return false;
        }

        /// <summary>
        /// Gets a value indicating whether the element is considered 
        /// a UI Automation control element.
        /// </summary>
        protected override bool IsControlElementCore()
        {
            return true;
        }

        /// <summary>
        /// Returns the string that identifies the class name for this element.
        /// </summary>
        /// <returns>The class name for the element, as returned by the 
        /// object of type <see cref="C1BookZoneAutomationPeer"/></returns>
        protected override string GetClassNameCore()
        {
            return "C1Book" + _zone;
        }

        /// <summary>
        /// Gets the name of the automation peer.
        /// </summary>
        /// <returns>A string representing the localized name of the automation peer.</returns>
        protected override string GetNameCore()
        {
            return _zone;
        }

        /// <summary>
        /// Gets an object that supports the specific control pattern for the control.
        /// </summary>
        /// <param name="patternInterface">An enumeration value specifying the control pattern.</param>
        /// <returns>A <see cref="IInvokeProvider"/> interface that can be used to perform the 
        /// Invoke control pattern for the control.</returns>
        protected override object GetPatternCore(PatternInterface patternInterface)
        {
            if (patternInterface == PatternInterface.Invoke)
            {
                return this;
            }

            return base.GetPatternCore(patternInterface);
        }
        /// <summary>
        /// Get a Rect containing the coordinates of this element.
        /// </summary>
        /// <returns>A Rect</returns>
        protected override Rect GetBoundingRectangleCore()
        {
            return _bookPeer.GetZoneBoundingRectangle(_zone);
        }

        /// <summary>
        /// Presses the <see cref="C1BookZoneAutomationPeer"/> control.
        /// </summary>
        void IInvokeProvider.Invoke()
        {
            _bookPeer.TurnPage(_zone);
        }
    }
}
