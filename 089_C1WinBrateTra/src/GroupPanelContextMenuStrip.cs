// Written from its caller (BrateTraGroupPanel.InitializeComponent) and the panel members it is the user's way to:
// the group panel's context menu. Over a group it removes the group and expands or collapses its level; anywhere it
// expands or collapses all groups and clears the grouping.
namespace C1.Win.BrateTra
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    internal class GroupPanelContextMenuStrip : ContextMenuStrip
    {
        private readonly BrateTraGroupPanel _panel;
        private readonly ToolStripMenuItem _removeGroup, _expandLevel, _collapseLevel, _fullExpand, _fullCollapse, _clearGrouping;
        private int _groupIndex = -1;

        public GroupPanelContextMenuStrip(BrateTraGroupPanel panel)
        {
            _panel = panel;
            _removeGroup = Add(GroupPanelRuntimeStrings.ContextMenu.RemoveGroup, (s, e) => _panel.RemoveGroupAt(_groupIndex));
            _expandLevel = Add(GroupPanelRuntimeStrings.ContextMenu.ExpandLevel, (s, e) => _panel.ExpandLevel(_groupIndex));
            _collapseLevel = Add(GroupPanelRuntimeStrings.ContextMenu.CollapseLevel, (s, e) => _panel.CollapseLevel(_groupIndex));
            Items.Add(new ToolStripSeparator());
            _fullExpand = Add(GroupPanelRuntimeStrings.ContextMenu.FullExpand, (s, e) => _panel.FullExpand());
            _fullCollapse = Add(GroupPanelRuntimeStrings.ContextMenu.FullCollapse, (s, e) => _panel.FullCollapse());
            _clearGrouping = Add(GroupPanelRuntimeStrings.ContextMenu.ClearGrouping, (s, e) => ClearGrouping());
        }

        /// <summary>Enables the items for the group under the mouse (-1: none).</summary>
        internal void UpdateItems(int groupIndex)
        {
            _groupIndex = groupIndex;
            bool hasGroups = _panel.GetFlexGridGroupDescriptionsList().Count > 0;
            _removeGroup.Enabled = _expandLevel.Enabled = _collapseLevel.Enabled = groupIndex >= 0;
            _fullExpand.Enabled = _fullCollapse.Enabled = _clearGrouping.Enabled = hasGroups;
        }

        protected override void OnOpening(CancelEventArgs e)
        {
            UpdateItems(_panel.GetIndexOfCurrentGroup());
            base.OnOpening(e);
        }

        private void ClearGrouping()
        {
            for (int n = _panel.GetFlexGridGroupDescriptionsList().Count; n > 0; n--)
                _panel.RemoveGroupAt(0);
        }

        private ToolStripMenuItem Add(string text, EventHandler click)
        {
            var item = new ToolStripMenuItem(text, null, click);
            Items.Add(item);
            return item;
        }
    }
}
