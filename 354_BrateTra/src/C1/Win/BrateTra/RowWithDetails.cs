using System;

namespace C1.Win.BrateTra
{
    /// <summary>
    /// A row that owns a <see cref="C1.Win.BrateTra.DetailRow"/> displaying its details.
    /// </summary>
    public class RowWithDetails : Row
    {
        #region ** fields

        private DetailRow _detailRow;

        #endregion ** fields

        /// <summary>
        /// Creates a new instance of the <see cref="RowWithDetails"/> class.
        /// </summary>
        /// <param name="owner">The <see cref="C1.Win.BrateTra.RowCollection"/> that will contain new row.</param>
        internal RowWithDetails(RowCollection owner)
            : base(owner)
        {
            // Rows with details start collapsed, matching the detail row that starts hidden.
            SetFlag(RowFlag.Collapsed, true);
        }
        /// <summary>
        /// Gets <see cref="C1.Win.BrateTra.DetailRow"/> object that is linked with this instance.
        /// </summary>
        public DetailRow DetailRow 
        { 
            get 
            { 
                return _detailRow;
            } 
            internal set 
            {
                if (_detailRow == value)
                    return;
                _detailRow = value;
                if(_detailRow == null)
                    return;

                // Setting the detail also sets its Parent back to this row; the equality check
                // ends the mutual recursion.
                _detailRow.Parent = this;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether a row's details are collapsed.
        /// </summary>
        public bool Collapsed
        {
            get
            {
                // Collapsed reads the flag directly, but setting it goes through the expand or
                // collapse logic and events.
                return (GetFlag(RowFlag.Collapsed) == true);
            }
            set
            {
                // this is more relevant in MasterDetail ctx
                if (value)
                    DoCollapse();
                else
                    DoExpand();
            }
        }

        // expands row and shows detail
        private void DoExpand()
        {
            RowCollection rows = Owner as RowCollection;
            if (rows == null)
                return;

            int index = Index;
            if (rows.Fixed > index || index >= rows.Count)
                return;

            DetailRow detailRow = _detailRow;
            if (_detailRow == null)
                return;

            BrateTra grid = rows.Grid as BrateTra;
            if (grid == null)
                return;

            RowColEventArgs e = new RowColEventArgs(index, -1);
            // Expanding raises the same BeforeCollapse and AfterCollapse events as collapsing;
            // handlers tell the two apart by the row's Collapsed state.
            grid.OnBeforeCollapse(e);
            if (e.Cancel)
                return;

            grid.BeginUpdate();
            SetFlag(RowFlag.Collapsed, false);
            // DetailsShown is true while this row is hidden, so a hidden parent row gets no detail
            // control.
            if (!DetailsShown)
            {
                detailRow.SetFlag(RowFlag.Hidden, false);
                detailRow.ShowDetailControl();
            }
            grid.EndUpdate();

            grid.OnAfterCollapse(e);
        }

        // contracts row and hides detail
        private void DoCollapse()
        {
            RowCollection rows = Owner as RowCollection;
            if (rows == null)
                return;

            int index = Index;
            if (rows.Fixed > index || index >= rows.Count)
                return;

            DetailRow detailRow = _detailRow;
            if (_detailRow == null)
                return;

            BrateTra grid = rows.Grid as BrateTra;
            if (grid == null)
                return;

            RowColEventArgs e = new RowColEventArgs(index, -1);
            grid.OnBeforeCollapse(e);
            if (e.Cancel)
                return;

            grid.BeginUpdate();
            SetFlag(RowFlag.Collapsed, true);
            detailRow.SetFlag(RowFlag.Hidden, true);
            detailRow.DisposeDetailControl();
            // Unlike DoExpand, AfterCollapse is raised here before EndUpdate.
            grid.OnAfterCollapse(e);
            grid.EndUpdate();
        }

        // it is detail visibility that is important and not whether it is collapsed
        internal bool DetailsShown
        {
            get
            {
                // This returns the hidden flag of this row itself, so it is true when the row is
                // hidden, not when details are visible.
                return (GetFlag(RowFlag.Hidden) == true);
            }
            set
            {
                if (value)
                    Uncollapse();
                else
                    Collapse();
            }
        }

        // set visibility for detail object
        private void Collapse()
        {
            RowCollection rows = Owner as RowCollection;
            if (rows == null)
                return;

            int index = Index;
            if (rows.Fixed > index || index >= rows.Count)
                return;

            // Collapse makes this row visible and, if it is expanded, shows its detail again.
            SetFlag(RowFlag.Hidden, false);
            DetailRow detailRow = _detailRow;
            if (detailRow == null)
                return;

            if (Collapsed)
                return;

            detailRow.SetFlag(RowFlag.Hidden, false);
            detailRow.ShowDetailControl();
        }

        // set visibility for detail object
        private void Uncollapse()
        {
            RowCollection rows = Owner as RowCollection;
            if (rows == null)
                return;

            int index = Index;
            if (rows.Fixed > index || index >= rows.Count)
                return;

            // Uncollapse hides this row and, if it was expanded, hides and disposes its detail
            // while the Collapsed flag is kept.
            SetFlag(RowFlag.Hidden, true);
            DetailRow detailRow = _detailRow;
            if (detailRow == null)
                return;

            if (Collapsed)
                return;

            detailRow.SetFlag(RowFlag.Hidden, true);
            detailRow.DisposeDetailControl();
        }
    }
}
