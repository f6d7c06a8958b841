using Windows.Foundation;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Automation.Provider;

namespace C1.Xaml.Automation
{
    /// <summary>
    /// Defines the control pattern interfaces that the C1Book zone provides for automation.
    /// </summary>
    public class C1BookZoneAutomationPeer : C1AutomationPeer, IInvokeProvider
    {
        private readonly C1BookAutomationPeer _bookPeer;
        /// <summary>
        /// Must be one of the names the book peer tests, such as "TopLeft", or bounds and direction
        /// fall back to the defaults. It also forms this peer's name and class name.
        /// </summary>
        private readonly string _zone;

        /// <summary>
        /// Initializes a new instance of the C1BookZoneAutomationPeer class.
        /// </summary>
        /// <param name="zone"></param>
        /// <param name="bookPeer"></param>
        public C1BookZoneAutomationPeer(string zone, C1BookAutomationPeer bookPeer)
        {
            _bookPeer = bookPeer;
            _zone = zone;
        }

        /// <summary>
        /// Determines whether it represents content element.
        /// </summary>
        protected override bool IsContentElementCore()
        {
            return false;
        }

        /// <summary>
        /// Determines whether it represents control element.
        /// </summary>
        protected override bool IsControlElementCore()
        {
            return true;
        }

        /// <summary>
        /// Gets class name.
        /// </summary>
        protected override string GetClassNameCore()
        {
            // For example, zone "TopRight" gives "C1BookTopRight".
            return "C1Book" + _zone;
        }

        /// <summary>
        /// Gets name.
        /// </summary>
        protected override string GetNameCore()
        {
            return _zone;
        }

        /// <summary>
        /// Returns the control pattern that is associated with the specified PatternInterface.
        /// </summary>
        /// <param name="patternInterface"></param>
        /// <returns></returns>
        protected override object GetPatternCore(PatternInterface patternInterface)
        {
            // Only Invoke is served by this peer; other patterns defer to the base implementation.
            if (patternInterface == PatternInterface.Invoke)
                return this;
            else
                return base.GetPatternCore(patternInterface);
        }

        /// <summary>
        /// Gets a Windows.Foundation.Rect that represents the control display area, if it is visible.
        /// </summary>
        /// <returns></returns>
        protected override Rect GetBoundingRectangleCore()
        {
            // Recomputed on every query, so the bounds follow the current FoldSize and the book's
            // current position.
            return _bookPeer.GetZoneBoundingRectangle(_zone);
        }

        #region IInvokeProvider Members

        void IInvokeProvider.Invoke()
        {
            // The book peer decides direction from this zone and the book's orientation at the
            // moment of the call.
            _bookPeer.TurnPage(_zone);
        }

        #endregion
    }
}
