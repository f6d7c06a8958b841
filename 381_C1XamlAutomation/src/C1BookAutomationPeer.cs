/*
 * Exposes a book control to UI Automation as a Custom element whose children are the base children
 * followed by four corner zone peers. The zone peers are created once, on the first child query,
 * and are handed this peer. This peer's zone methods read FoldSize and Orientation from the owner
 * through dynamic binding and forward page turns to it.
 */
using System.Collections.Generic;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml.Automation
{
    public class C1BookAutomationPeer : FrameworkElementAutomationPeer
    {
        /// <summary>
        /// Dynamic, so FoldSize, Orientation and TurnPage are resolved at run time; a missing
        /// member throws only when called.
        /// </summary>
        dynamic _owner;

        internal Windows.Foundation.Rect GetZoneBoundingRectangle(string zone)
        {
            double foldSize = _owner.FoldSize;
            var windowsBoundingRectangle = base.GetBoundingRectangle();

            // With bounds X=0, Y=0, W=400, H=300 and fold 40, "BottomRight" gives X=360, Y=260,
            // W=40, H=40; "TopLeft" or any unrecognised zone keeps the top-left origin.
            if (zone == "BottomLeft")
            {  
                windowsBoundingRectangle.Y = windowsBoundingRectangle.Bottom - foldSize;
            }
            else if (zone == "TopRight")
            {
                windowsBoundingRectangle.X = windowsBoundingRectangle.Right - foldSize;
            }
            else if (zone == "BottomRight")
            {
                windowsBoundingRectangle.X = windowsBoundingRectangle.Right - foldSize;
                windowsBoundingRectangle.Y = windowsBoundingRectangle.Bottom - foldSize;
            }
            windowsBoundingRectangle.Width = foldSize;
            windowsBoundingRectangle.Height = foldSize;
            return windowsBoundingRectangle;
        }

        internal void TurnPage(string zone)
        {
            // Horizontal books turn forward from the right zones and vertical books from the
            // bottom zones; every other case passes false.
            bool next = (_owner.Orientation == Orientation.Horizontal
                         && (zone == "BottomRight" || zone == "TopRight"))
                        || (_owner.Orientation == Orientation.Vertical
                         && (zone == "BottomLeft" || zone == "BottomRight"));

            _owner.TurnPage(next);
        }

        public C1BookAutomationPeer(FrameworkElement owner) : base(owner) { _owner = owner; }

        private List<AutomationPeer> _zonePeers = new List<AutomationPeer>();

        protected override object GetPatternCore(PatternInterface patternInterface)
        {
            return base.GetPatternCore(patternInterface);
        }

        protected override IList<AutomationPeer> GetChildrenCore()
        {
            var children = base.GetChildrenCore();

            // Creation happens only while the list is empty, so later calls append the same peer
            // instances.
            if (_zonePeers.Count == 0)
            {
                CreateZonePeers();
            }
            foreach (var zonePeer in _zonePeers)
            {
                children.Add(zonePeer);
            }

            return children;
        }

        protected override AutomationControlType GetAutomationControlTypeCore()
        {
            return AutomationControlType.Custom;
        }

        protected override AutomationOrientation GetOrientationCore()
        {
            // Any orientation other than Horizontal reports Vertical.
            return _owner.Orientation == Orientation.Horizontal
                ? AutomationOrientation.Horizontal
                : AutomationOrientation.Vertical;
        }

        protected override string GetClassNameCore()
        {
            return Owner.GetType().Name;
        }

        void CreateZonePeers()
        {
            _zonePeers.Clear();
            _zonePeers.Add(new C1BookZoneAutomationPeer("TopLeft", this));
            _zonePeers.Add(new C1BookZoneAutomationPeer("BottomLeft", this));
            _zonePeers.Add(new C1BookZoneAutomationPeer("TopRight", this));
            _zonePeers.Add(new C1BookZoneAutomationPeer("BottomRight", this));
        }
    }
}
