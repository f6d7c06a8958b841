#if !ASPNET
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using C1.Win.TreeView;
using C1.Win.DataFilter.Model;
using C1.Win.DataFilter.Styles;
using System.Data;
using System.Drawing;
using C1.Framework;
using C1.DataCollection;

namespace C1.Win.DataFilter.View
{
    internal class FilterTree : C1TreeView
    {
        private readonly C1TreeColumn _column;

        private readonly FilterEditorModel _filterEditorModel;
        private readonly FilterEditorThemeProvider _themeProvider;

        private BindingList<FilterNodeModel> _bindingList;

        private readonly ImageWorkerService _glyphs;
        private readonly C1.DataFilter.CalendarSettings _calendarSettings;

        public event EventHandler<CustomEditorEventArgs> CustomEditorInitializing;
        protected void OnCustomEditorInitializing(CustomEditorEventArgs e)
        {
            if (CustomEditorInitializing != null)
            {
                CustomEditorInitializing(this, e);
            }
        }
        internal void RaiseCustomEditorInitializing(CustomEditorEventArgs e)
        {
            OnCustomEditorInitializing(e);
        }


        #region [Constructors]
        public FilterTree(FilterEditorModel filterEditorModel, FilterEditorThemeProvider provider) : base("c1v01w5bCq8W3wqMkwrbCrsOBJ8OOWMO6w7U=")
        {
            _calendarSettings = new C1.DataFilter.CalendarSettings();
            _filterEditorModel = filterEditorModel;
            _themeProvider = provider;
            _glyphs = new ImageWorkerService();

            AllowEditing = false;
            ShowColumnHeaders = false;
            ExtendLastColumn = true;

            Styles.ExpandButtonStyle = ExpandButtonStyle.None;
            Styles.ShowLines = false;
            Styles.Border = 0;

            Styles.Default.BackColor = Color.Transparent;
            Styles.Hot.BackColor = Color.Transparent;
            Styles.Selected.BackColor = Color.Transparent;
            Styles.HotSelected.BackColor = Color.Transparent;
            Styles.UnfocusedSelected.BackColor = Color.Transparent;

            if (Columns.Count == 0)
            {
                _column = Columns.Add("Column1");
            }
            else
            {
                _column = Columns[0];
            }
            
            _column.CustomContentPresenter = new FilterEditorNodeView();
            _column.AutoWidth = true;


            UpdateBinding();
        }
        #endregion


        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                _glyphs?.Dispose();
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            
            if (!AllowDrop) return;

            Element ee = HitTest(e.Location);
            if (ee is ButtonElement && ee.IsPressed)
            {
                if (ee.Style?.Name == "DragButton")
                {
                    C1TreeNode node = ((FilterEditorNodeView)ee.GetParentOfType(typeof(FilterEditorNodeView))).Node;
                    DoDragDrop(node, DragDropEffects.Move);
                }
            }
        }

        protected override void OnDragEnter(DragEventArgs drgevent)
        {
            base.OnDragEnter(drgevent);
            drgevent.Effect = DragDropEffects.None;

            C1TreeNode draggedNode = drgevent.Data.GetData(typeof(C1TreeNode)) as C1TreeNode;
            if (draggedNode != null)
            {
                FilterNodeModel m = draggedNode.GetValue() as FilterNodeModel;
                if (m != null)
                {
                    if (m.NodeType == NodeType.Combination || m.NodeType == NodeType.Operation)
                    {
                        drgevent.Effect = DragDropEffects.Move;
                    }
                }
            }
        }

        protected override void OnDragOver(DragEventArgs drgevent)
        {
            base.OnDragOver(drgevent);
            drgevent.Effect = DragDropEffects.None;
            C1TreeNode draggedNode = drgevent.Data.GetData(typeof(C1TreeNode)) as C1TreeNode;
            Point dropAbsPosition = new Point(drgevent.X, drgevent.Y);

            Point dropPoint = PointToClient(dropAbsPosition);

            dropPoint.Offset(-ScrollPosition.X, -ScrollPosition.Y);

            var elem = HitTest(dropPoint);

            if (elem != null && draggedNode != null)
            {
                FilterEditorNodeView targetNodeView = elem as FilterEditorNodeView;

                if (targetNodeView == null)
                {
                    targetNodeView = elem.GetParentOfType(typeof(FilterEditorNodeView)) as FilterEditorNodeView;
                }

                if (targetNodeView != null)
                {
                    C1TreeNode targetNode = targetNodeView.Node;
                    
                    FilterNodeModel targetModel = targetNodeView.Node.GetValue() as FilterNodeModel;
                    if (targetModel != null && !targetNode.IsParent(draggedNode))
                    {
                        if (targetModel.NodeType == NodeType.Operation || targetModel.NodeType == NodeType.Combination)
                        {
                            drgevent.Effect = DragDropEffects.Move;
                        }
                    }
                }
            }
        }

        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            base.OnDragDrop(drgevent);
            C1TreeNode draggedNode = drgevent.Data.GetData(typeof(C1TreeNode)) as C1TreeNode;
            DragDropPosition pos = (DragDropPosition)drgevent.Data.GetData(typeof(DragDropPosition));
            Point dropAbsPosition = new Point(drgevent.X, drgevent.Y);

            Point dropPoint = PointToClient(dropAbsPosition);

            dropPoint.Offset(-ScrollPosition.X, -ScrollPosition.Y);

            var elem = HitTest(dropPoint);

            if (elem != null && draggedNode != null)
            {
                FilterNodeModel draggedModel = draggedNode.GetValue() as FilterNodeModel;
                FilterEditorNodeView targetNodeView = elem as FilterEditorNodeView;
                if (targetNodeView == null)
                {
                    targetNodeView = elem.GetParentOfType(typeof(FilterEditorNodeView)) as FilterEditorNodeView;
                }

                if (targetNodeView != null && !targetNodeView.Node.IsParent(draggedNode) && targetNodeView.Node != draggedNode && draggedModel != null) 
                {
                    FilterNodeModel targetModel = targetNodeView.Node.GetValue() as FilterNodeModel;
                    
                    if (targetModel != null)
                    {
                        if (pos != DragDropPosition.None)
                        {
                            BeginUpdate();

                            CombinationFilterNodeModel oldParent = draggedNode.ParentCollection.Parent.GetValue() as CombinationFilterNodeModel;
                            oldParent.Filters.Remove(draggedModel);
                            if (targetModel.NodeType == NodeType.Combination)
                            {

                                if (pos == DragDropPosition.After || targetNodeView.Node.Level == 0)
                                {
                                    (targetModel as CombinationFilterNodeModel).Filters.Add(draggedModel);
                                }
                                else
                                {
                                    CombinationFilterNodeModel parent = targetNodeView.Node.ParentCollection.Parent.GetValue() as CombinationFilterNodeModel;
                                    if (pos == DragDropPosition.Before)
                                    {
                                        int index = parent.Filters.IndexOf(targetModel);
                                        parent.Filters.Insert(index + 1, draggedModel);
                                    }
                                    if (pos == DragDropPosition.Inside)
                                    {
                                        int index = parent.Filters.IndexOf(targetModel);
                                        parent.Filters.Insert(index, draggedModel);
                                    }
                                }
                            }
                            else
                            {
                                CombinationFilterNodeModel parent = targetNodeView.Node.ParentCollection.Parent.GetValue() as CombinationFilterNodeModel;
                                if (pos == DragDropPosition.Before || pos == DragDropPosition.After && targetModel.NodeType == NodeType.Operation)
                                {
                                    int index = parent.Filters.IndexOf(targetModel);

                                    parent.Filters.Insert(index + 1, draggedModel);
                                }
                                if (pos == DragDropPosition.Inside)
                                {
                                    int index = parent.Filters.IndexOf(targetModel);
                                    parent.Filters.Insert(index, draggedModel);
                                }
                            }
                            
                            (BindingInfo.DataSource as BindingList<FilterNodeModel>).ResetBindings();
                            ExpandAll();
                            EndUpdate();
                        }
                    }
                }
            }
        }


        public void UpdateBinding()
        {
            BindingInfo.KeyField = String.Empty;
            BindingInfo.DataMember = "[Filters]";

            _bindingList = new BindingList<FilterNodeModel>()
            {
                _filterEditorModel.Filter as FilterNodeModel
            };

            BindingInfo.DataSource = _bindingList;

            ExpandAll();
        }

        public IEnumerable<PropertyItem> GetPropertyList()
        {
            return _filterEditorModel.GetPropertyList();
        }

        public FilterEditorTheme GetCurrentTheme()
        {
            return _themeProvider.CurrentTheme as FilterEditorTheme;
        }

        public void ResetBinding()
        {
            _bindingList?.ResetBindings();
            ExpandAll();
        }

        public void ApplyStyle()
        {
            FilterEditorTheme theme = GetCurrentTheme();

            Styles.ShowLines = theme.Common.ShowLines;
            Styles.LinesColor = theme.Common.LinesColor;
            Styles.LinesStyle = theme.Common.LinesStyle;
            Styles.LinesWidth = theme.Common.LinesWidth;
            Styles.Font = Font;
            
            Element?.SetDirty();
            Invalidate();
        }

        public Image GetImage(Glyphs glyph, Color backColor, Color borderColor, Color innerColor, GlyphSize glyphSize)
        {
            return _glyphs.GetImage(glyph, backColor, borderColor, innerColor, glyphSize);
        }

        public C1.DataFilter.CalendarSettings GetCalendarSettings()
        {
            return _calendarSettings;
        }
    }
}
#endif
