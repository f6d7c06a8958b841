using System;
using System.Collections.Generic;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Automation.Provider;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml.Automation
{
    /// <summary>
    /// Defines the control pattern interfaces that the C1Book provides for automation.
    /// </summary>
    public class C1BookAutomationPeer : FrameworkElementAutomationPeer
    {
        /// <summary>
        /// Held as dynamic so FoldSize, Orientation and TurnPage are resolved at run time. An owner
        /// without these members throws only when they are first used, not at compile time.
        /// </summary>
        dynamic _owner;
        List<AutomationPeer> _zonePeers = new List<AutomationPeer>();

        /// <summary>
        /// Initializes new instance of <see cref="C1BookAutomationPeer"/> class.
        /// </summary>
        /// <param name="owner"></param>
        public C1BookAutomationPeer(FrameworkElement owner)
            : base(owner)
        {
            _owner = owner;
        }

        /// <summary>
        /// Each zone is a square of side FoldSize in one corner of the book's bounds. For example,
        /// bounds (0,0,400,300) with FoldSize 50 give BottomRight (350,250,50,50). TopLeft, and any
        /// unrecognised name, keep the original origin.
        /// </summary>
        internal Rect GetZoneBoundingRectangle(String zone)
        {
            double cntsize = _owner.FoldSize;
            Rect boundingRect = base.GetBoundingRectangle();
            if (zone == "BottomLeft") boundingRect.Y = boundingRect.Bottom - cntsize;
            if (zone == "TopRight") boundingRect.X = boundingRect.Right - cntsize;
            if (zone == "BottomRight")
            {
                boundingRect.X = boundingRect.Right - cntsize;
                boundingRect.Y = boundingRect.Bottom - cntsize;
            }
            // Width and Height must be set after X and Y, because Right and Bottom above are read
            // from the full-size rectangle.
            boundingRect.Width = cntsize;
            boundingRect.Height = cntsize;
            return boundingRect;
        }

        internal void TurnPage(String zone)
        {
            // Forward means the trailing corners: the right ones when horizontal, the bottom ones
            // when vertical. Every other zone, including an unrecognised name, turns back.
            bool forward = (_owner.Orientation == Orientation.Horizontal && (zone == "BottomRight" || zone == "TopRight")) ||
                (_owner.Orientation == Orientation.Vertical && (zone == "BottomLeft" || zone == "BottomRight"));

            _owner.TurnPage(forward);
        }

        /// <summary>
        /// Returns the control pattern that is associated with the specified PatternInterface.
        /// </summary>
        /// <param name="patternInterface"></param>
        /// <returns></returns>
        protected override object GetPatternCore(PatternInterface patternInterface)
        {
            return base.GetPatternCore(patternInterface);
        }

        /// <summary>
        /// Returns the book's children followed by its four zone peers.
        /// </summary>
        /// <returns></returns>
        protected override IList<AutomationPeer> GetChildrenCore()
        {
            var childs = base.GetChildrenCore();
            if (_zonePeers.Count == 0)
                CreateZonePeers();
            foreach (var peer in _zonePeers)
                childs.Add(peer);
            return childs;
        }

        /// <summary>
        /// Gets name of <see cref="AutomationControlType"/>
        /// </summary>
        /// <returns></returns>
        protected override AutomationControlType GetAutomationControlTypeCore()
        {
            return AutomationControlType.Custom;
        }

        /// <summary>
        /// Gets the orientation of the control.
        /// </summary>
        /// <returns></returns>
        protected override AutomationOrientation GetOrientationCore()
        {
            // Any orientation other than Horizontal is reported as Vertical.
            return _owner.Orientation == Orientation.Horizontal ? AutomationOrientation.Horizontal : AutomationOrientation.Vertical;
        }

        /// <summary>
        /// Gets class name of the control.
        /// </summary>
        /// <returns>Name of class.</returns>
        protected override string GetClassNameCore()
        {
            return Owner.GetType().Name;
        }

        private void CreateZonePeers()
        {
            // Clearing first keeps the list at exactly four peers if this runs again.
            _zonePeers.Clear();
            _zonePeers.Add(new C1BookZoneAutomationPeer("TopLeft", this));
            _zonePeers.Add(new C1BookZoneAutomationPeer("BottomLeft", this));
            _zonePeers.Add(new C1BookZoneAutomationPeer("TopRight", this));
            _zonePeers.Add(new C1BookZoneAutomationPeer("BottomRight", this));
        }
    }
}
