/*
 * Draws a highlight over one column of the designed grid in the designer's adorner window and
 * tracks which column that is. Mouse handling goes to a bx built around this glyph, which calls
 * HandleMouseDown, ShowColumnActions and ClearSelectedColumn. The constructor subscribes to
 * selection and component-change events, and Dispose must run to remove those handlers. The
 * adorner is enabled only while the grid is the primary selection, and the selected index is
 * cleared whenever another component is selected.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using System.Windows.Forms.VisualStyles;
using C1.Win.BrateTra;
using System.ComponentModel.Design;

internal class ColumnHighlightBehavior : System.Windows.Forms.Design.Behavior.Glyph, System.IDisposable
{
	private C1.Win.BrateTra.BrateTraBase grid;

	private BehaviorService behaviorService;
	private IComponentChangeService changeService;
	private ISelectionService selectionService;
	private C1.Win.BrateTra.Design.GridDesigner designer;
	private System.Windows.Forms.Design.Behavior.Adorner adorner;
	/// <summary>
	/// The value -1 means no column is selected, and Paint draws nothing while it holds.
	/// </summary>
	private int selectedColumn = -1;

	public ColumnHighlightBehavior(BehaviorService behaviorService, IComponentChangeService changeService, ISelectionService selectionService, C1.Win.BrateTra.Design.GridDesigner designer, System.Windows.Forms.Design.Behavior.Adorner adorner)
		: base (null)
	{
		this.behaviorService = behaviorService;
		this.changeService = changeService;
		this.selectionService = selectionService;
		this.designer = designer;
		this.adorner = adorner;
		// If the component is not a BrateTraBase, grid stays null, the SelectedColumnIndex setter
		// ignores every value and Paint returns early.
		grid = this.designer.Component as BrateTraBase;
		this.selectionService.SelectionChanged += new EventHandler(this.OnSelectionChanged);
		this.changeService.ComponentChanged += new ComponentChangedEventHandler(this.OnComponentChanged);
		// The base constructor gets null because the behavior needs a reference to this instance,
		// which only exists once construction has begun.
		base.SetBehavior(new bx(this));
	}
	
	public void Dispose()
	{
		this.Dispose(true);
	}
	
	public virtual void Dispose(bool disposing)
	{
		if (disposing)
		{
			if (this.selectionService != null)
			{
				// Removing works with a new delegate because delegates compare equal by target and
				// method.
				this.selectionService.SelectionChanged -= new EventHandler(this.OnSelectionChanged);
			}
			if (this.changeService != null)
			{
				this.changeService.ComponentChanged -= new ComponentChangedEventHandler(this.OnComponentChanged);
			}
		}
	}

	public int SelectedColumnIndex
	{
		get
		{
			// A stale index is reset when columns are removed: index 5 with 4 columns becomes -1.
			if (this.grid != null && selectedColumn >= this.grid.Cols.Count)
			{
				selectedColumn = -1;
			}
			return selectedColumn;
		}
		set
		{
			if (this.grid != null && selectedColumn != value)
			{
				// Clearing the column is always allowed, but choosing one is refused unless the
				// designer has a change service.
				if (value > -1 && !this.designer.HasChangeService())
					return;
				selectedColumn = value;
				// The change only shows after Paint runs, so the adorner windows are invalidated
				// here.
				this.behaviorService.Invalidate();
			}
		}
	}
	
	public void HandleMouseDown(MouseButtons buttons, System.Drawing.Point mousePos)
	{
		// With invalidate false, UpdateSelectedColumn changes the column only when buttons is
		// None.
		this.UpdateSelectedColumn(buttons, false);
	}

	public void ClearSelectedColumn()
	{
		this.SelectedColumnIndex = -1;
	}

	public void ShowColumnActions(MouseButtons button, System.Drawing.Point mouseLoc)
	{
		if (button != MouseButtons.Left)
			return;
		if (this.SelectedColumnIndex < 0 || !this.designer.HasChangeService())
			return;
		System.ComponentModel.Design.DesignerActionUIService uiService = this.designer.ActionUIService;
		if (uiService == null)
			return;
		// The panel is hidden, its lists are replaced by a single list for the chosen column, and
		// it is shown again so the new list is displayed.
		uiService.HideUI(this.grid);
		this.designer.ActionLists.Clear();
		Column s = grid.Cols[this.SelectedColumnIndex];
		this.designer.ActionLists.Add(new C1.Win.BrateTra.Design.GridDesigner.ColumnActionList(this.designer, s));
		uiService.ShowUI(this.grid);
	}

	public override System.Drawing.Rectangle Bounds
	{
		get 
		{
			// Empty bounds mean painting and hit testing do not depend on this rectangle, and
			// GetHitTest decides the cursor from p.
			return Rectangle.Empty;
		}
	}

	public override void Paint(PaintEventArgs pe)
	{
		if (this.behaviorService == null || pe.Graphics == null || SelectedColumnIndex < 0)
			return;

		if (this.grid == null || this.grid.Rows.Count <= 0 || this.grid.Cols.Count <= 0)
			return;

		// The cell in row 0 is stretched to 32000 pixels tall and clipped to the client area,
		// which gives the column's visible strip. It is then mapped to screen and then to
		// adorner-window coordinates.
		Rectangle r = grid.GetCellRect(0, SelectedColumnIndex, false);
		r.Height = 32000;
		r.Intersect(grid.ClientRectangle);
		r = grid.RectangleToScreen(r);
		r.Location = this.behaviorService.ScreenToAdornerWindow(r.Location);

		// An alpha of 60 gives a translucent fill over the column.
		using (Brush b = new SolidBrush(Color.FromArgb(60, VisualStyleInformation.ControlHighlightHot)))
		{
			pe.Graphics.FillRectangle(b, r);
		}
		
		using (Brush b = new SolidBrush(VisualStyleInformation.ControlHighlightHot))
		{
			// Shrinking by 2, excluding that inner area from the clip and then restoring the size
			// leaves only a 2-pixel solid border painted.
			r.Inflate(-2, -2);
			pe.Graphics.ExcludeClip(r);
			r.Inflate(2, 2);
			pe.Graphics.FillRectangle(b, r);
		}
	}

	public override Cursor GetHitTest(System.Drawing.Point p)
	{
		// A cursor is only offered when the grid is the primary selection and no mouse button is
		// held.
		if (selectionService.PrimarySelection != grid || Control.MouseButtons != MouseButtons.None)
		{
			return null;
		}
		
		// HitTest takes no point here, so the hit type comes from the grid itself, while p is used
		// only for the first-row check.
		HitTestInfo ht = grid.HitTest();

		if (ht.Type != HitTestTypeEnum.RowFreeze) 
			if (this.GetFirstRowBounds().Contains(p))
				return Cursors.Hand;

		if (ht.Type == HitTestTypeEnum.ColumnHeader)
		{
			// show the default 'down-arrow' cursor (otherwise glyphs will show the cross).
			return Cursors.Default;
		}
		
		// show the default cursor (otherwise glyphs will show the cross).
		return null;
	}

	private Rectangle GetFirstRowBounds()
	{
		if (grid.Rows.Count <= 0) 
			return Rectangle.Empty;
		
		Rectangle r = grid.ClientRectangle;

		if (grid.Rows.Count > grid.Rows.Fixed && grid.Cols.Count > 0)
		{
			// The band spans the full client width at the first non-fixed row. If there is no such
			// row or no columns, it is instead a default-height strip just below the last row.
			Rectangle r1 = grid.GetCellRect(grid.Rows.Fixed, 0);
			r.Y = r1.Y;
			r.Height = r1.Height;
		}
		else
		{
			r.Y = grid.GetCellRect(grid.Rows.Count-1, 0).Bottom;
			r.Height = grid.Rows.DefaultSize;
		}
		
		// The offset puts the band in adorner-window coordinates, the same space as p in
		// GetHitTest.
		System.Drawing.Point offset = behaviorService.ControlToAdornerWindow(grid);
		r.Offset(offset);

		return r;
	}
	
	private void OnSelectionChanged(object sender, EventArgs e)
	{
		adorner.Enabled = selectionService.PrimarySelection == grid;
	}

	private void OnComponentChanged(object sender, ComponentChangedEventArgs ccea)
	{
		if (ccea.Component != grid || ccea.Member == null) 
			return;

		string s = ccea.Member.Name;
		// Only size and position changes move the highlight, so only those member names trigger a
		// repaint.
		if (s == "Size" || s == "Height" || s == "Width" || s == "Location")
		{
			adorner.Invalidate();
		}
	}

	private void UpdateSelectedColumn(MouseButtons buttons, bool invalidate)
	{
		if (selectionService.PrimarySelection != grid)
		{
			SelectedColumnIndex = -1;
			return;
		}

		if (buttons == MouseButtons.None || invalidate)
			SelectedColumnIndex = grid.HitTest().Column;
	}
}
