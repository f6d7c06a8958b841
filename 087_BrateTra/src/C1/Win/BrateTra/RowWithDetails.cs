using System;

namespace C1.Win.BrateTra
{
	/// <summary>
	/// Represents a <see cref="Row"/> with an associated <see cref="DetailRow"/> that can be hidden.
	/// </summary>
	public class RowWithDetails : Row
	{
		DetailRow _detail;

		internal RowWithDetails(RowCollection rows)
			: base(rows)
		{
			// New rows start collapsed, so the detail row stays hidden until Expand succeeds.
			SetState(RowStateFlags.Collapsed, true);
		}

		/// <summary>
		/// Gets or sets the associated <see cref="DetailRow"/>.
		/// </summary>
		public DetailRow DetailRow
		{
			get
			{
				return this._detail;
			}
			internal set
			{
				// Reference comparison, so reassigning the same detail row does nothing. Assigning
				// null clears the link without touching the old detail row's Parent.
				if ((object)this._detail == (object)value) return;
				this._detail = value;
				if (this._detail == null) return;
				this._detail.Parent = this;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the detail row of
		/// this row is currently collapsed or expanded.
		/// </summary>
		public bool Collapsed
		{
			get
			{
				return (UARState & RowStateFlags.Collapsed) != 0;
			}
			set
			{
				if (value) Collapse();
				else Expand();
			}
		}
		void Expand()
		{
			RowCollection r = _row as RowCollection;
			if (r == null) return;
			int index = this.Index;
			// Only scrollable rows inside the collection qualify. Fixed rows and stale indexes are
			// ignored silently.
			if (r.Fixed > index || index >= r.Count) return;

			DetailRow dr = this._detail;
			if (this._detail == null) return;

			BrateTra g = r.Grid as BrateTra;
			if (g == null) return;

			// Fire "BeforeCollapse" event
			RowColEventArgs e = new RowColEventArgs(index, -1);
			g.OnBeforeCollapse(e);
			// A cancelled event leaves every flag and the detail row unchanged.
			if (e.Cancel) return;

			// Batching the flag and detail-row changes keeps the grid from repainting between
			// them.
			g.BeginUpdate();

			// Remove collapsed flag
			this.SetState(RowStateFlags.Collapsed, false);

			// Show detail row
			if (!this.DetailVisible)
			{
				dr.SetState(RowStateFlags.VisibleNode, false);
				dr.RenewSettings();
			}

			g.EndUpdate();

			// Fire "AfterCollapse" event
			g.OnAfterCollapse(e);
		}
		void Collapse()
		{
			RowCollection r = _row as RowCollection;
			if (r == null) return;
			int index = this.Index;
			if (r.Fixed > index || index >= r.Count) return;

			DetailRow dr = this._detail;
			if (this._detail == null) return;

			BrateTra g = r.Grid as BrateTra;
			if (g == null) return;

			// Fire "BeforeCollapse" event
			RowColEventArgs e = new RowColEventArgs(index, -1);
			g.OnBeforeCollapse(e);
			// A cancelled event leaves every flag and the detail row unchanged.
			if (e.Cancel) return;

			g.BeginUpdate();

			// Add collapsed flag
			this.SetState(RowStateFlags.Collapsed, true);

			// Hide detail row
			dr.SetState(RowStateFlags.VisibleNode, true);
			dr.Hide();

			// Fire "AfterCollapse" event
			g.OnAfterCollapse(e);

			g.EndUpdate();
		}

		internal bool DetailVisible
		{
			get
			{
				return (UARState & RowStateFlags.VisibleNode) != 0;
			}
			set
			{
				if (value) ShowDetails();
				else HideDetails();
			}
		}
		void HideDetails()
		{
			RowCollection r = _row as RowCollection;
			if (r == null) return;
			int index = this.Index;
			if (r.Fixed > index || index >= r.Count) return;

			// This row's flag is recorded before the early returns, so the choice persists while
			// collapsed or without a detail row. Expand later reads it through DetailVisible.
			this.SetState(RowStateFlags.VisibleNode, false);
			DetailRow dr = _detail;
			if (dr == null) return;

			// The detail row itself changes only while expanded.
			if (this.Collapsed) return;

			// Show detail row
			dr.SetState(RowStateFlags.VisibleNode, false);
			dr.RenewSettings();
		}
		void ShowDetails()
		{
			RowCollection r = _row as RowCollection;
			if (r == null) return;
			int index = this.Index;
			if (r.Fixed > index || index >= r.Count) return;

			// This row's flag is recorded before the early returns, so the choice persists while
			// collapsed or without a detail row.
			this.SetState(RowStateFlags.VisibleNode, true);
			DetailRow dr = _detail;
			if (dr == null) return;

			// The detail row itself changes only while expanded.
			if (this.Collapsed) return;

			// Hide detail row
			dr.SetState(RowStateFlags.VisibleNode, true);
			dr.Hide();
		}
	}
}
