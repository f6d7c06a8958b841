// Written from its callers (the FlexGrid's row and cell peers derive from it and read its grid and panel): no part
// holds it. The grid and panel are typed dynamic (their peers found through the element peers), as the derived peers take them, since this assembly is loaded by
// the grid through reflection.
using Windows.UI.Xaml.Automation.Peers;

namespace C1.Xaml.Automation
{
    /// <summary>
    /// The base of the peers of a FlexGrid's parts (rows and cells) that are no elements of their own.
    /// </summary>
    public abstract class BrateTraPartAutomationPeer : AutomationPeer
    {
        /// <summary>Creates the peer of a part of a grid's panel.</summary>
        protected BrateTraPartAutomationPeer(object grid, object panel)
        {
            Grid = grid;
            Panel = panel;
        }

        /// <summary>Gets the grid the part belongs to.</summary>
        public dynamic Grid { get; private set; }

        /// <summary>Gets the grid panel the part lies in.</summary>
        public dynamic Panel { get; private set; }

        /// <summary>Gets the peer of the grid.</summary>
        internal BrateTraAutomationPeer GridPeer
        {
            get { return FrameworkElementAutomationPeer.CreatePeerForElement((Windows.UI.Xaml.UIElement)Grid) as BrateTraAutomationPeer; }
        }

        /// <summary>Gets the peer of the panel.</summary>
        internal BrateTraPanelAutomationPeer PanelPeer
        {
            get { return FrameworkElementAutomationPeer.CreatePeerForElement((Windows.UI.Xaml.UIElement)Panel) as BrateTraPanelAutomationPeer; }
        }
    }
}
