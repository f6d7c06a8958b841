/*
 * Presents one node of a filter expression tree. SetValue picks the content by node type: a group
 * node shows the reused combination panel and a condition node shows the reused condition editor.
 * Adding from a group panel appends a new group or condition to that FilterGroup and expands the
 * tree. Deleting removes the node from its parent group; the root node cannot be removed, so its
 * children are cleared instead. Themes, glyph images and calendar settings come from the owning
 * FilterTreeView.
 */
using C1.DataFilter;
using C1.Framework;
using C1.Win.C1Themes;
using C1.Win.DataFilter.Model;
using C1.Win.DataFilter.Styles;
using C1.Win.TreeView;
using System;
using System.Drawing;

namespace C1.Win.DataFilter
{
    #region FilterNodePresenter

    internal class FilterNodePresenter : CustomContentPresenter
    {
        /// <summary>
        /// Both panels are created once per presenter and reused whenever the node value changes;
        /// SetValue only swaps which one is the Child.
        /// </summary>
        private readonly CombinationNodePanel _combinationPanel;
        private readonly FilterConditionEditor _operationPanel;

        public FilterNodePresenter()
        {
            _combinationPanel = new CombinationNodePanel();
            _combinationPanel.ItemAdded += _filterPanel_ConditionsCommand;
            _combinationPanel.ItemClosed += _filterPanel_DeleteCommand;

            _operationPanel = new FilterConditionEditor();
            _operationPanel.ItemClosed += _filterPanel_DeleteCommand;

            HitTestable = true;
            ShowFocusRectangle = false;
        }

        /// <summary>
        /// The combination panel reports which kind of node to add. The new node goes at the end of
        /// this group's Filters, and ExpandAll makes it visible.
        /// </summary>
        private void _filterPanel_ConditionsCommand(object sender, EventArgs e)
        {
            if (Node.GetValue() is FilterGroup filter)
            {
                FilterNode newFilter = null;
                switch(_combinationPanel.GetNewExpressionType())
                {
                    case NodeType.Combination:
                        newFilter = new FilterGroup();
                        break;
                    case NodeType.Operation:
                        newFilter = new FilterCondition();
                        break;
                }

                filter.Filters.Add(newFilter);
                Owner.ExpandAll();
            }
        }

        private void _filterPanel_DeleteCommand(object sender, EventArgs e)
        {
            var condition = Node.GetValue() as FilterNode;

            // A level-0 node is the root expression and has no parent collection, so deleting it
            // clears its children instead.
            if (Node.Level == 0)
            {
                (condition as FilterGroup)?.Filters.Clear();
            }
            else
            {
                var parentFilter = Node.ParentCollection.Parent.GetValue() as FilterGroup;
                parentFilter.Filters.Remove(condition);
            }
        }

        /// <summary>
        /// Assumes the presenter is owned by a FilterTreeView; the theme, image and calendar
        /// helpers below depend on that cast.
        /// </summary>
        public FilterTreeView FilterTree
        {
            get { return (FilterTreeView)Owner; }
        }

        public FilterEditorTheme EditorTheme
        {
            get { return FilterTree.GetTheme(); }
        }

        public Image GetImage(Glyphs glyph, Color backColor, Color borderColor, Color innerColor, GlyphSize glyphSize = GlyphSize.Small)
        {
            return FilterTree.GetImage(glyph, backColor, borderColor, innerColor, glyphSize);
        }

        public CalendarSettings GetCalendarSettings()
        {
            return FilterTree.GetCalendarSettings();
        }

        /// <summary>
        /// Drag handles are shown only when the tree enables both drag-drop settings. This check
        /// runs only while the presenter is dirty, but the base layout always runs.
        /// </summary>
        public override void Layout(Graphics graphics)
        {
            if (IsDirty)
            {
                if (Child is EditorItemPanel itemPanel)
                {
                    itemPanel.SetDragButtonVisible(FilterTree.EnableDragDrop && FilterTree.AllowDrop);
                }
            }

            base.Layout(graphics);
        }

        public override string ToolTipText => string.Empty;

        public override void SetFormat(string format)
        {
        }

        /// <summary>
        /// Both panels take their look from the tree's editor theme.
        /// </summary>
        public override void SetStyle(TreeNodeSellaRexs sellaRexs)
        {
            FilterEditorTheme theme = EditorTheme;

            _combinationPanel.ApplyTheme(theme);
            _operationPanel.ApplyTheme(theme);
        }

        /// <summary>
        /// The value must be a FilterNode; its NodeType chooses which panel becomes the Child and
        /// receives the node.
        /// </summary>
        public override void SetValue(object value)
        {
            var filter = (FilterNode)value;
            switch (filter.NodeType)
            {
                case NodeType.Combination:
                    var combination = (FilterGroup)filter;
                    Child = _combinationPanel;
                    _combinationPanel.SetFilterGroup(combination);
                    break;
                case NodeType.Operation:
                    var operation = (FilterCondition)filter;
                    Child = _operationPanel;
                    _operationPanel.SetCondition(operation);
                    break;
            }
        }
    }

    #endregion
}
