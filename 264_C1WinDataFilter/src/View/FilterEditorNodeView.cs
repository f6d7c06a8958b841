#if !ASPNET
using System;
using System.Collections.Generic;
using C1.Win.DataFilter.Styles;
using System.Drawing;
using C1.Win.TreeView;
using C1.Win.DataFilter.Model;
using C1.Framework;
using C1.DataCollection;

namespace C1.Win.DataFilter.View
{
    class FilterEditorNodeView : CustomContentPresenter
    {
        public FilterTree Tree { get { return (FilterTree)Owner; } }
        public FilterEditorTheme Theme { get { return Tree.GetCurrentTheme(); } }



        private readonly CombinationNodeView _combinationView;
        private readonly OperationNodeView _operationView;

        #region [Constructors]

        public FilterEditorNodeView()
        {
            _combinationView = new CombinationNodeView();
            _combinationView.ItemClosed += Panel_ItemClosed;
            _combinationView.ItemAdded += Panel_ItemAdded;

            _operationView = new OperationNodeView();
            _operationView.ItemClosed += Panel_ItemClosed;

            HitTestable = true;
            ShowFocusRectangle = false;
        }

        #endregion

        void Panel_ItemAdded(object sender, EventArgs e)
        {
            CombinationFilterNodeModel model = Node.GetValue() as CombinationFilterNodeModel;

            if (model != null) 
            {
                FilterNodeModel item = null;
                switch (_combinationView.GetSelectedType()) 
                {
                    case NodeType.Combination:
                        item = new CombinationFilterNodeModel();
                        break;
                    case NodeType.Operation:
                        item = new OperationFilterNodeModel();
                        break;
                }

                model.Filters.Add(item);
                Owner.ExpandAll();
            }
        }
        void Panel_ItemClosed(object sender, EventArgs e)
        {
             FilterNodeModel model = Node.GetValue() as FilterNodeModel;

            if (Node.Level == 0)
            {
                (model as CombinationFilterNodeModel)?.Filters.Clear();
            }
            else
            {
                (Node.ParentCollection.Parent.GetValue() as CombinationFilterNodeModel).Filters.Remove(model as FilterNodeModel);
            }
        }

        public Image GetImage(Glyphs glyph, Color backColor, Color borderColor, Color innerColor, GlyphSize glyphSize = GlyphSize.Small)
        {
            return Tree.GetImage(glyph, backColor, borderColor, innerColor, glyphSize);
        }

        public C1.DataFilter.CalendarSettings GetCalendarSettings()
        {
            return Tree.GetCalendarSettings();
        }

        public override void Layout(Graphics g)
        {

            if (IsDirty)
            {
                NodeView nodeView = Child as NodeView;
                if (nodeView != null)
                {
                    nodeView.UpdateDragButtonState(Tree.EnableDragDrop && Tree.AllowDrop);
                }
            }

            base.Layout(g);
        }

        public override string ToolTipText
        {
            get
            {
                return String.Empty;
            }
        }

        public override void SetFormat(string format)
        {
        }

        public override void SetStyle(TreeNodeSellaRexs styles)
        {
            FilterEditorTheme theme = Theme;

            _combinationView.ApplyStyle(theme);
            _operationView.ApplyStyle(theme);
        }

        public override void SetValue(object value)
        {

            FilterNodeModel model = (FilterNodeModel)value;
            switch (model.NodeType) 
            {
                case NodeType.Combination:
                    CombinationFilterNodeModel comb = (CombinationFilterNodeModel)model;
                    Child = _combinationView;
                    _combinationView.SetModel(comb);
                    break;
                case NodeType.Operation:
                    OperationFilterNodeModel op = (OperationFilterNodeModel)model;
                    Child = _operationView;
                    _operationView.SetModel(op);
                    break;

            }

        }
    }
}
#endif
