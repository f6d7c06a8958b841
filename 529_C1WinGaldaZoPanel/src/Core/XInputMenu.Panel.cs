namespace C1.Win.GaldaZoPanel
{
    // The menu element's member its popup form reads, written from that caller.
    internal partial class XInputMenu
    {
        /// <summary>True when clicking an item leaves the menu open (a menu of check items).</summary>
        internal bool NoHideOnItemClick { get; set; }
    }
}
