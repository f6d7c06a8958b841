/*
 * Fluent configuration for a DashboardLayout control. The Attach methods ask
 * DashboardLayout.GetLayout for a layout object of the requested type, using the control and its
 * Helper, and pass it to the matching layout builder so the caller's callback can set up groups
 * and tiles. The other setters each write one control property and return this builder for
 * chaining. Client event setters store the given string as is; nothing here checks it.
 */
namespace C1.Web.Mvc.Fluent
{
    public class DashboardLayoutBuilder : ControlBuilder<DashboardLayout, DashboardLayoutBuilder>
    {
        public DashboardLayoutBuilder AttachFlowLayout(System.Action<FlowLayoutBuilder> builder)
        {
            // The same pattern repeats in all four Attach methods: only the generic argument to
            // GetLayout and the builder type change. The callback runs at once, before this method
            // returns.
            builder(new FlowLayoutBuilder(DashboardLayout.GetLayout<FlowLayout>(Object, Object.Helper)));
            return this;
        }
        public DashboardLayoutBuilder AttachSplitLayout(System.Action<SplitLayoutBuilder> builder)
        {
            builder(new SplitLayoutBuilder(DashboardLayout.GetLayout<SplitLayout>(Object, Object.Helper)));
            return this;
        }
        public DashboardLayoutBuilder AttachAutoGridLayout(System.Action<AutoGridLayoutBuilder> builder)
        {
            builder(new AutoGridLayoutBuilder(DashboardLayout.GetLayout<AutoGridLayout>(Object, Object.Helper)));
            return this;
        }
        public DashboardLayoutBuilder AttachManualGridLayout(System.Action<ManualGridLayoutBuilder> builder)
        {
            builder(new ManualGridLayoutBuilder(DashboardLayout.GetLayout<ManualGridLayout>(Object, Object.Helper)));
            return this;
        }

        /// <summary>
        /// The wrapped control is kept by the base ControlBuilder and reached through Object in
        /// every setter.
        /// </summary>
        public DashboardLayoutBuilder(DashboardLayout component) : base(component) { }

        public DashboardLayoutBuilder OnClientFormatTile(string value)
        {
            Object.OnClientFormatTile = value;
            return this;
        }

        public DashboardLayoutBuilder OnClientTileActivated(string value)
        {
            Object.OnClientTileActivated = value;
            return this;
        }

        public DashboardLayoutBuilder OnClientTileSizeChanged(string value)
        {
            Object.OnClientTileSizeChanged = value;
            return this;
        }

        /// <summary>
        /// LayoutId is stored as a plain string; this builder does not compare it with any attached
        /// layout.
        /// </summary>
        public DashboardLayoutBuilder LayoutId(string value)
        {
            Object.LayoutId = value;
            return this;
        }

        /// <summary>
        /// The Allow flags are separate properties, and each is set only when its own setter is
        /// called.
        /// </summary>
        public DashboardLayoutBuilder AllowDrag(bool value)
        {
            Object.AllowDrag = value;
            return this;
        }

        public DashboardLayoutBuilder AllowResize(bool value)
        {
            Object.AllowResize = value;
            return this;
        }

        public DashboardLayoutBuilder AllowMaximize(bool value)
        {
            Object.AllowMaximize = value;
            return this;
        }

        public DashboardLayoutBuilder AllowHide(bool value)
        {
            Object.AllowHide = value;
            return this;
        }

        public DashboardLayoutBuilder AllowShowAll(bool value)
        {
            Object.AllowShowAll = value;
            return this;
        }

        public DashboardLayoutBuilder OnClientLayoutChanged(string value)
        {
            Object.OnClientLayoutChanged = value;
            return this;
        }

    }
}
