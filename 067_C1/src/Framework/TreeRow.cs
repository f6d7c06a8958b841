using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Linq;

namespace C1.Framework
{
    /// <summary>
    /// Represents a row in a <see cref="TreePanel"/>.
    /// </summary>
    public class TreeRow : BasePanel
    {
        private ExpandButtonElement _expandButton;
        private CheckBoxButtonElement _checkBox;

        /// <summary>
        /// Initializes a new instance of the <see cref="TreeRow"/> class.
        /// </summary>
        public TreeRow()
        {
            Rows = new TreeRowCollection(this);
            // Any change to child rows marks this row dirty so the panel rebuilds its flattened
            // list.
            Rows.CollectionChanged += (s, e) => SetDirty();

            //initialize ExpandButton
            _expandButton = GetExpandButtonElement();
            // Clicking the button toggles Checked, then shows or hides the whole subtree.
            _expandButton.Click += (s, e) => UpdateVisibleState();
            _checkBox = GetCheckBoxElement();
        }

        /// <summary>
        /// Gets the parent TreePanel.
        /// </summary>
        public TreePanel TreePanel
        {
            get
            {
                // Throws if the parent is not a TreePanel; rows are parented to the panel through
                // its rebuilt children list.
                return (TreePanel)Parent;
            }
        }

        /// <summary>
        /// Gets the parent row.
        /// </summary>
        public TreeRow ParentRow { get; internal set; }


        /// <summary>
        /// Gets the level of the row in the tree.
        /// </summary>
        public int Level
        {
            get
            {
                // Computed recursively on every access, so cost grows with depth.
                return (ParentRow != null)
                    ? ParentRow.Level + 1
                    : 0;
            }
        }

        /// <summary>
        /// Gets the ExpantButton of the row.
        /// </summary>
        public ExpandButtonElement ExpandButton
        {
            get { return _expandButton; }
        }

        /// <summary>
        /// Gets CheckBox of the row.
        /// </summary>
        public CheckBoxButtonElement CheckBox
        {
            get { return _checkBox; }
        }

        /// <summary>
        /// Gets or sets a value which indicates whether the row is expanded.
        /// </summary>
        public bool Expanded
        {
            get
            {
                // Inverted: an unchecked button means expanded, so a new row starts expanded.
                return !ExpandButton.Checked;
            }

            set
            {
                ExpandButton.Checked = !value;
            }
        }

        /// <summary>
        /// Gets a collection of child element.
        /// </summary>
        public TreeRowCollection Rows { get; }


        /// <summary>
        /// Returns this row and all descendants depth-first, the order the panel shows them.
        /// </summary>
        internal List<TreeRow> GetAllRows()
        {
            List<TreeRow> items = new List<TreeRow>();
            items.Add(this);
            foreach (var row in Rows)
            {
                items.AddRange(row.GetAllRows());
            }
            return items;
        }

        /// <summary>
        /// Renders this instance.
        /// </summary>
        public override void Render(Graphics g, Rectangle r)
        {
            // only render the item when it is in the window
            Rectangle rcClient = RenderStyle.Deflate(r);
            if (!g.IsVisible(rcClient))
            {
                return;
            }

            // backColor
            RenderContent(g, r);

            // config items position
            int count = Math.Min(TreePanel.Columns.Count, Children.Count); //111895
            for (int i = 0; i < count; i++)
            {
                Element cell = Children[i];
                if (cell != null && cell.Visible && TreePanel.Columns[i].Visible)
                {
                    // render cell only when it's in the client to improve the performance.
                    Rectangle rc = cell.Bounds;
                    rc.Offset(r.Location);
                    rc.Intersect(rcClient);
                    if (g.IsVisible(rc))
                    {
                        cell.Render(g, rc);
                    }
                }
            }
        }

        /// <summary>
        /// Determines if the point is over this Element and returns the result.
        /// </summary>
        /// <param name="pt">The point to test.</param>
        public override Element HitTest(Point pt)
        {
            if (!Visible)
            {
                return null;
            }

            // The buttons sit outside the row's children, so they are tested first or clicks on
            // them would not reach them.
            if (ExpandButton != null && ExpandButton.Visible)
            {
                Element hitElement = ExpandButton.HitTest(pt);
                if (hitElement != null)
                {
                    return hitElement;
                }
            }

            if (CheckBox != null && CheckBox.Visible)
            {
                Element hitElement = CheckBox.HitTest(pt);
                if (hitElement != null)
                {
                    return hitElement;
                }
            }

            return base.HitTest(pt);
        }

        /// <summary>
        /// Gets the ExpandButton instance. 
        /// </summary>
        /// <returns></returns>
        protected virtual ExpandButtonElement GetExpandButtonElement()
        {
            return new ExpandButtonElement();
        }

        /// <summary>
        /// Gets the CheckBox instance. 
        /// </summary>
        /// <returns></returns>
        protected virtual CheckBoxButtonElement GetCheckBoxElement()
        {
            return new CheckBoxButtonElement();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void FinalizeUI()
        {
            Style?.Dispose();
            Children.Clear();
            // The buttons are parented to the panel, so they are detached separately.
            _checkBox.SetParent(null);
            _expandButton.SetParent(null);
            base.FinalizeUI();
        }

        /// <summary>
        /// A row is visible only when its parent is visible and expanded; the rule is applied down
        /// the whole subtree.
        /// </summary>
        void UpdateVisibleState()
        {
            if (ParentRow != null)
            {
                if (ParentRow.Visible && ParentRow.Expanded)
                {
                    Visible = true;
                }
                else if (!ParentRow.Visible || !ParentRow.Expanded)
                {
                    Visible = false;
                }
            }

            foreach (TreeRow child in Rows)
            {
                child.UpdateVisibleState();
            }
        }
    }
}
