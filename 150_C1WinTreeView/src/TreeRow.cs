/*
 * A row element of the tree panel. Its children are its cells, one per column, and it may own an
 * expand button built from a node. Its indent comes from Level through OffsetLevel, and the panel
 * uses it for both layout and button placement. Rendering paints the visible cells, and hit
 * testing tries the button before the cells.
 */
using System;
using System.Drawing;

using C1.Framework;

namespace C1.Win.TreeView
{
    internal class TreeRow : BasePanel
    {
        private int _index;
        /// <summary>
        /// Exists only for rows built from a node. Visible is taken from HasChildren and Checked
        /// from Expanded, both set in the constructor.
        /// </summary>
        private ExpandButtonElement _expandButton;

        #region Ctor

        public TreeRow()
        {
        }

        public TreeRow(C1TreeNode node)
        {
            _expandButton = new ExpandButtonElement(node, this);
            _expandButton.Visible = node.HasChildren;
            _expandButton.Checked = node.Expanded;
        }

        #endregion

        #region Public

        public ExpandButtonElement ExpandButton
        {
            get { return _expandButton; }
        }

        public TreePanel Tree
        {
            get 
            { 
                return (TreePanel)Parent;
            }
        }

        /// <summary>
        /// Cached position in the parent's children. When the cache is out of range or points to
        /// another row, every sibling's _index is renumbered in one pass. The cache starts at 0.
        /// </summary>
        public int Index
        {
            get
            {
                ElementList rows = Parent.Children;
                if (_index < 0 || _index >= rows.Count || rows[_index] != this)
                {
                    int i = 0;
                    foreach (TreeRow row in rows)
                    {
                        row._index = i++;
                    }
                }
                return _index;
            }
        }

        /// <summary>
        /// The base level is -1, which makes OffsetLevel 0.
        /// </summary>
        public virtual int Level
        {
            get
            {
                return -1;
            }
        }

        /// <summary>
        /// panelSize is not used. Only X changes, to the indent; Y is kept.
        /// </summary>
        public void UpdateBounds(Size panelSize)
        {
            Location = new Point(OffsetLevel(), this.Location.Y);
        }

        public int OffsetLevel()
        {
            if (Tree != null)
            {
                // Level 2 with LevelWidth 17 gives 3 * 17 = 51. A row without a panel gets 0.
                return Tree.LevelWidth * (Level + 1);
            }
            return 0;
        }

        public override void Render(Graphics g, Rectangle r)
        {
            Rectangle rcClip = RenderStyle.Deflate(r);
            if (!g.IsVisible(rcClip))
            {
                return;
            }

            RenderContent(g, r);

            // Iterates up to the smaller of the column and cell counts, so an extra cell or column
            // is never read.
            for (int i = Math.Min(Tree.Columns.Count, Children.Count), j = 0; j < i; ++j)
            {
                Element e = Children[j];
                if (e != null && e.Visible && Tree.Columns[j].Visible)
                {
                    Rectangle rc = e.Bounds;
                    rc.Offset(r.Location);
                    rc.Intersect(rcClip);
                    if (g.IsVisible(rc))
                    {
                        e.Render(g, rc);
                    }
                }
            }
        }

        public override Element HitTest(Point pt)
        {
            if (!Visible)
            {
                return null;
            }

            // The button is tested first, so a point on it returns the button rather than a cell.
            if (ExpandButton != null)
            {
                Element e = ExpandButton.HitTest(pt);
                if (e != null)
                {
                    return e;
                }
            }
            return base.HitTest(pt);
        }

        #endregion
    }
}
