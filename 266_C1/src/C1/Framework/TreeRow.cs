namespace C1.Framework
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using System.Drawing;


    #region TreeRow class

    /// <summary>
    /// Represents a row in a <see cref="TreePanel"/>.
    /// </summary>
	public class TreeRow : BasePanel
	{
        private ExpandButtonElement _e;
        private CheckBoxButtonElement _c;

        /// <summary>
        /// Initializes a new instance of the <see cref="TreeRow"/> class.
        /// </summary>
        public TreeRow()
		{            
            // Child rows are kept in their own collection rather than in Children, which holds the
            // cells; any change to it marks the row dirty so the next layout sees it.
            this.Rows = new TreeRowCollection(this);
            this.Rows.CollectionChanged += (s, e) => { this.SetDirty(); }; 
            _e = GetExpandButtonElement();
            // Clicking the expand button re-evaluates visibility for this row's whole subtree, not
            // just its direct children.
            _e.Click += (s, e) => ShowHideRow();
            _c = GetCheckBoxElement();
        }

        /// <summary>
        /// Gets the <see cref="TreePanel"/>.
        /// </summary>
        public TreePanel TreePanel
        {
            get
            {
                // The cast throws if the row is parented to anything other than a TreePanel, and
                // the result is null before the row is added.
                return (TreePanel)Parent;
            }
        }

        /// <summary>
        /// Gets the parent tree row.
        /// </summary>
        public TreeRow ParentRow 
        { 
            get; 
            internal set; 
        }

        /// <summary>
        /// Gets the depth of the row.
        /// </summary>
        public int Level
        {
            get
            {
                // Depth is recomputed through the ParentRow chain on every call, so a root row is
                // 0 and its grandchild is 2.
                return ParentRow != null ? ParentRow.Level + 1 : 0;
            }
        }

        /// <summary>
        /// Gets the row's expand button.
        /// </summary>
        public ExpandButtonElement ExpandButton
        {
            get
            {
                return _e;
            }
        }

        /// <summary>
        /// Gets the row's check box.
        /// </summary>
        public CheckBoxButtonElement CheckBox
        {
            get
            {
                return _c;
            }
        }

        /// <summary>
        /// Determines whether the child rows are expanded or collapsed.
        /// </summary>
        public bool Expanded
        {
            get
            {
                // The button's Checked state is inverted: an unchecked button means expanded, so a
                // new row starts expanded.
                return !ExpandButton.Checked;
            }
            set
            {
                ExpandButton.Checked = !value;
            }
        }

        /// <summary>
        /// Gets <see cref="TreeRowCollection"/> that represents collection of child rows.
        /// </summary>
        public TreeRowCollection Rows 
        { 
            get; 
        }

        /// <summary>
        /// Returns this row followed by all descendants in depth-first pre-order, whether or not
        /// they are visible.
        /// </summary>
        internal List<TreeRow> CollectRows()
        {
            List<TreeRow> rows = new List<TreeRow>();
            rows.Add(this);
            foreach (TreeRow child in this.Rows)
            {
                rows.AddRange(child.CollectRows());
            }
            return rows;
        }

        /// <summary>
        /// Draws <see cref="TreeRow"/>.
        /// </summary>
        /// <param name="g">
        /// The <see cref="Graphics"/> used to paint <see cref="Element"/>. 
        /// </param>
        /// <param name="r">
        /// The bounding rectangle, relative to <paramref name="g"/>, to render into.
        /// </param>
        public override void Render(Graphics g, Rectangle r)
        {
            var inner = this.RenderStyle.Deflate(r);
            // A row whose inner area falls outside the clip region is skipped whole, cells
            // included.
            if (!g.IsVisible(inner))
            {
                return;
            }
            RenderContent(g, r);         
          
            // Cells are paired with columns by index, so cells beyond the column count are never
            // drawn.
            var count = System.Math.Min(this.TreePanel.Columns.Count, this.Children.Count);
            for (var i = 0; i < count; i++)
            {
                var child = this.Children[i];
                if (child == null || !child.Visible || !TreePanel.Columns[i].Visible)
                {
                    continue;
                }
                var bounds = child.Bounds;
                // Child bounds are relative to the row, so they are moved to the render origin and
                // then clipped to the inner area.
                bounds.Offset(r.Location);
                bounds.Intersect(inner);
                if (!g.IsVisible(bounds))
                {
                    continue;
                }
                child.Render(g, bounds);
            }
        }

        /// <summary>
        /// Gets the cell at the given position.
        /// </summary>
        /// <param name="pt">
        /// The position to test.
        /// </param>
        /// <returns>
        /// The cell at the specified point.
        /// </returns>
        public override Element HitTest(Point pt)
        {
            if (!this.Visible)
            {
                return null;
            }

            // The expand button and check box are tested before the cells, so they win where they
            // overlap a cell.
            if (ExpandButton != null && ExpandButton.Visible)
            {
                Element element = ExpandButton.HitTest(pt);
                if (element != null)
                {
                    return element;
                }
            }

            if (CheckBox != null && CheckBox.Visible)
            {
                Element cb = CheckBox.HitTest(pt);
                if (cb != null)
                {
                    return cb;
                }
            }

            return base.HitTest(pt);
        }

        /// <summary>
        /// Gets an instance of the <see cref="Element"/> class that represents the row's expand button.
        /// </summary>
        /// <returns>The <see cref="Element"/> instance.</returns>
        protected virtual ExpandButtonElement GetExpandButtonElement()
        {
            return new ExpandButtonElement();
        }

        /// <summary>
        /// Gets an instance of the <see cref="Element"/> class that represents the row's check box.
        /// </summary>
        /// <returns>The <see cref="Element"/> instance.</returns>
        protected virtual CheckBoxButtonElement GetCheckBoxElement()
        {
            return new CheckBoxButtonElement();
        }

        /// <summary>
        /// Release unmanaged resources.
        /// </summary>
        protected override void FinalizeUI()
        {
            this.Style?.Dispose();
            this.Children.Clear();

            // The button and check box are detached explicitly because they may not be in
            // Children, which was cleared above.
            _c.SetParent(null); 
            _e.SetParent(null); 
            base.FinalizeUI();
        }
  
        private void ShowHideRow()
        {
            // A root row is never hidden here; only rows below it follow their parent's state.
            if (ParentRow != null)
            {
                // A row shows only if its parent is both visible and expanded, so collapsing any
                // ancestor hides the whole branch.
                if (ParentRow.Visible && ParentRow.Expanded)
                {
                    this.Visible = true;
                }
                else if (!ParentRow.Visible || !ParentRow.Expanded)
                {
                    this.Visible = false;
                }
            }

            // The recursion runs after this row's own Visible is set, because children read it
            // through ParentRow.
            foreach (TreeRow child in this.Rows)
            {
                child.ShowHideRow();
            }
        }
	}
	#endregion
}
