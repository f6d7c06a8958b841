/*
 * Shows a tree of C1CubeField items built from DataSource, drawing a check box and caption for
 * each leaf itself and leaving parent nodes to default drawing. Check states are not kept in
 * TreeNode.Checked but in a dictionary keyed by each node's Tag, which stores only Checked and
 * Indeterminate entries. Space on a selected leaf, or a left click inside its check box, toggles
 * it through SetItemChecked, which updates the dictionary and repaints just that box. Parent nodes
 * get an icon by dimension type, and folder icons switch between closed and open as nodes expand
 * and collapse.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using System.ComponentModel;

namespace C1.Win.Olap
{
    internal class C1TreeView : System.Windows.Forms.TreeView
    {
        public C1TreeView()
        {
            // Text is centered vertically in the row and kept on one line.
            _fmt = new StringFormat();
            _fmt.LineAlignment = StringAlignment.Center;
            _fmt.FormatFlags |= StringFormatFlags.NoWrap;

            // Every instance shares the one static image list.
            ImageList = _imageList;

            // OwnerDrawText hands the text part of each node to OnDrawNode.
            DrawMode = TreeViewDrawMode.OwnerDrawText;

            AfterExpand += TreeViewAfterExpand;
            AfterCollapse += TreeViewAfterCollapse;
        }

        public IList DataSource
        {
            get { return _dataSource; }
            set
            {
                // A null list clears the tree; a non-null list adds its nodes to the existing
                // collection without clearing it first.
                _dataSource = value;
                if (_dataSource == null)
                {
                    Nodes.Clear();
                    return;
                }
                CreateNodes(Nodes, _dataSource);
            }
        }

        internal static ImageList InitImageList()
        {
            // The order fixes the indexes used elsewhere: 0 dimension, 1 values, 2 KPI, 3 closed
            // folder, 4 open folder, 5 filter. The images come from the C1OlapPanel resources.
            var list = new ImageList();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(C1OlapPanel));
            list.Images.Add((Image)resources.GetObject("_schCubedim.Image"));
            list.Images.Add((Image)resources.GetObject("_values.Image"));
            list.Images.Add((Image)resources.GetObject("_schKpi.Image"));
            list.Images.Add((Image)resources.GetObject("_schFolderClosed.Image"));
            list.Images.Add((Image)resources.GetObject("_schFolderOpen.Image"));
            list.Images.Add((Image)resources.GetObject("_filter.Image"));
            return list;
        }

        static readonly ImageList _imageList = InitImageList();
        const int CHECKBOX_MARGIN = 3;
        /// <summary>
        /// An image index past the six images in the list, given to leaves and to parents whose
        /// type has no icon.
        /// </summary>
        const int NOIMAGE = 99;
        StringFormat _fmt;
        IList _dataSource;

        private void CreateNodes(TreeNodeCollection nodes, IList dataSource)
        {
            // Recurses into SubFields, so the nodes mirror the field hierarchy at any depth.
            for (int i = 0; i < dataSource.Count; i++)
            {
                // A node is added for every entry, and nodes[n] is the one added for
                // dataSource[i]. Entries that are not C1CubeField remain blank nodes.
                int n = nodes.Add(new TreeNode());
                if (dataSource[i] is C1.Olap.C1CubeField)
                {
                    if((dataSource[i] as C1.Olap.C1CubeField).SubFields.Count > 0)
                        CreateNodes(nodes[n].Nodes, (dataSource[i] as C1.Olap.C1CubeField).SubFields);
                    // The field itself becomes the Tag, which is also the key for its check state.
                    nodes[n].Tag = dataSource[i] as C1.Olap.C1CubeField;
                    nodes[n].Text = (dataSource[i] as C1.Olap.C1CubeField).Caption;
                    // Only nodes that received children get a type icon; leaves get NOIMAGE and
                    // have a check box drawn by OnDrawNode instead.
                    if (nodes[n].Nodes.Count > 0)
                    {   
                        switch ((dataSource[i] as C1.Olap.C1CubeField).DimensionType)
                        {
                            case C1.Olap.DimensionType.Dimension:
                                nodes[n].ImageIndex = nodes[n].SelectedImageIndex = 0;
                                break;
                            case C1.Olap.DimensionType.Measure:
                                nodes[n].ImageIndex = nodes[n].SelectedImageIndex = 1;
                                break;
                            case C1.Olap.DimensionType.Kpi:
                                nodes[n].ImageIndex = nodes[n].SelectedImageIndex = 2;
                                break;
                            case C1.Olap.DimensionType.Folder:
                                nodes[n].ImageIndex = nodes[n].SelectedImageIndex = 3;
                                break;
                            default:
                                nodes[n].ImageIndex = nodes[n].SelectedImageIndex = NOIMAGE;
                                break;
                         }
                    }else
                        nodes[n].ImageIndex = nodes[n].SelectedImageIndex = NOIMAGE;
                }
            }
        }

        public void SetItemChecked(TreeNode node, bool check)
        {
            SetItemCheckState(node, check ? CheckState.Checked : CheckState.Unchecked);
        }

        public void SetItemCheckState(TreeNode node, CheckState state)
        {
            // The state is stored against the node's Tag, so nodes sharing a Tag share one state.
            SetObjectCheckState(node.Tag, state);

            // Only the box area with margins is invalidated, which covers the glyph drawn in
            // OnDrawNode.
            Rectangle rc = this.GetCheckBoxRectangle(node.Bounds, true);
            this.Invalidate(rc);
        }

        protected virtual CheckState GetObjectCheckState(object item)
        {
            // Created on first use. A Tag with no entry reads as Unchecked.
            if (_checkStates == null)
                _checkStates = new Dictionary<object, CheckState>();
            CheckState state = CheckState.Unchecked;
            _checkStates.TryGetValue(item, out state);
            return state;
        }

        protected virtual void SetObjectCheckState(object item, CheckState state)
        {
            if (_checkStates == null)
                _checkStates = new Dictionary<object, CheckState>();
            // Unchecked entries are removed rather than stored.
            if (state != CheckState.Unchecked)
                _checkStates[item] = state;
            else if (_checkStates.ContainsKey(item))
                _checkStates.Remove(item);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Base is not called; a node becomes selected only when the point lies in its text
            // bounds widened to the left by the check-box width.
            var node = GetNodeAt(e.X, e.Y);
            if (node == null) return;
            var rcText = node.Bounds;
            var rcBox = GetCheckBoxRectangle(node.Bounds, true);
            rcText.X -= rcBox.Width;
            rcText.Width += rcBox.Width;
            if (rcText.Contains(e.X, e.Y))
            {
                SelectedNode = node;
            }
        }
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            // Only leaves toggle; an Indeterminate leaf becomes Checked, since only Checked counts
            // as checked here.
            if (e.KeyChar == ' ' && SelectedNode != null && SelectedNode.Nodes.Count == 0)
            {
                bool check = GetObjectCheckState(SelectedNode.Tag) == CheckState.Checked;
                SetItemChecked(SelectedNode, !check);
            }
        }

        protected override void OnDrawNode(DrawTreeNodeEventArgs e)
        {
            // Parents keep the default drawing.
            if (e.Node.Nodes.Count > 0)
            {
                e.DrawDefault = true;
                return;
            }
            string text = e.Node.Text;
            C1.Olap.C1CubeField item = e.Node.Tag as C1.Olap.C1CubeField;
            CheckState cs = item != null ? GetObjectCheckState(item) : CheckState.Unchecked;
            Rectangle rcBox = GetCheckBoxRectangle(e.Node.Bounds, true);

            // draw node
            DrawCheckBox(e.Graphics, rcBox, cs);
            Rectangle rcText = e.Node.Bounds;
            // The box starts 20 pixels left of the node bounds and is 19 wide with the 13-pixel
            // fallback glyph, so the text starts at bounds.X + 1. Its width runs to the control's
            // width, and NoWrap keeps it on one line.
            rcText.X += rcBox.Width - 18;
            rcText.Width = Width;
            if ((e.State & TreeNodeStates.Selected) != 0)
            {
                e.Graphics.DrawString(text, Font, Brushes.White, rcText, _fmt);
            }
            else
            {
                e.Graphics.DrawString(text, Font, Brushes.Black, rcText, _fmt);
            }
            // An active filter on the field adds the filter icon near the control's right edge, at
            // the top of the row.
            if (item != null && item.Filter.IsActive)
            {
                Point point = new Point();
                point.X = Width - _imageList.Images[5].Width - 20;
                point.Y = e.Node.Bounds.Y;
                e.Graphics.DrawImage(_imageList.Images[5], point);
            }
        }

        protected override void OnNodeMouseClick(TreeNodeMouseClickEventArgs e)
        {
            if (e.Button == MouseButtons.Left && e.Node.Nodes.Count == 0)
            {
                var clientPoint = new Point(e.X, e.Y);
                // The hit test uses the box without margins, so clicks in the margin do not
                // toggle; OnMouseDown still uses the wider box for selection.
                if (GetCheckBoxRectangle(e.Node.Bounds, false).Contains(clientPoint))
                {
                    SetItemChecked(e.Node, GetObjectCheckState(e.Node.Tag) != CheckState.Checked);
                }
            }
        }

        public void TreeViewAfterExpand(object sender, TreeViewEventArgs e)
        {
            // Only folder icons swap; other nodes keep theirs. The whole control is repainted
            // after expansion.
            if(e.Node.ImageIndex == 3)
            {
                e.Node.ImageIndex = 4;
                e.Node.SelectedImageIndex = 4;
            }
            this.Invalidate();
        }
        public void TreeViewAfterCollapse(object sender, TreeViewEventArgs e)
        {
            if (e.Node.ImageIndex == 4)
            {
                e.Node.ImageIndex = 3;
                e.Node.SelectedImageIndex = 3;
            }
        }

        #region Paint CheckBox

        static Size _chkSize = Size.Empty;
        Dictionary<object, CheckState> _checkStates;

        private static Size GetCheckSize ()
        {
            // Measured once and cached in a static field for all instances, using a throwaway 1x1
            // bitmap as the Graphics source; without visual styles a 13x13 size is assumed.
            if (_chkSize.IsEmpty)
            {
                if (Application.RenderWithVisualStyles)
                {
                    using (var bmp = new Bitmap(1, 1))
                    {
                        using (var gfx = Graphics.FromImage(bmp))
                        {
                            _chkSize = CheckBoxRenderer.GetGlyphSize(gfx, System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal);
                        }
                    }
                }
                else
                    _chkSize = new Size(13, 13);
            }
            return _chkSize;
        }

        private static void DrawCheckBox(Graphics g, Rectangle rc, CheckState cs)
        {
            var state = cs == CheckState.Checked ? System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal
                : (cs == CheckState.Unchecked) ? System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal
                : System.Windows.Forms.VisualStyles.CheckBoxState.MixedNormal;

            if (Application.RenderWithVisualStyles)
            {
                // Centers the glyph in the margin-inflated rectangle: a 19-pixel box and a
                // 13-pixel glyph give an offset of 3. This reads _chkSize, so GetCheckSize must
                // have run first, as GetCheckBoxRectangle does in OnDrawNode.
                rc.Offset((rc.Width - _chkSize.Width) / 2, (rc.Height - _chkSize.Height) / 2);
                CheckBoxRenderer.DrawCheckBox(g, rc.Location, state);
            }
            else
            {
                // Without visual styles an Indeterminate state is drawn as Inactive, over the
                // whole rectangle passed in.
                ButtonState buttonState = ButtonState.Normal;
                if (cs == CheckState.Checked)
                {
                    buttonState = ButtonState.Checked;
                }
                if (cs == CheckState.Indeterminate)
                {
                    buttonState = ButtonState.Inactive;
                }
                ControlPaint.DrawCheckBox(g, rc, buttonState);
            }
        }

        private Rectangle GetCheckBoxRectangle(Rectangle bounds, bool includeMargins)
        {
            Rectangle rc = new Rectangle(Point.Empty, GetCheckSize());
            // Inflate adds the margin to every side, so a 13x13 glyph becomes 19x19. X is then
            // fixed 20 pixels left of the node and Y centers the box: a bounds height of 16 gives
            // Y = bounds.Y - 1.
            rc.Inflate(CHECKBOX_MARGIN, CHECKBOX_MARGIN);
            rc.X = bounds.X - 20;
            rc.Y = bounds.Y + (bounds.Height - rc.Height) / 2;

            // Shrinking again moves X and Y inward by 3, leaving the bare glyph area at bounds.X -
            // 17.
            if (!includeMargins)
                rc.Inflate(-CHECKBOX_MARGIN, -CHECKBOX_MARGIN);

            return rc;
        }

        #endregion
    }
}
