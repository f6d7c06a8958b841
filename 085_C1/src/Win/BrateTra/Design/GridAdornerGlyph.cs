using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using System.Windows.Forms.VisualStyles;

namespace C1.Win.BrateTra.Design
{
	// ui management
	internal class GridAdornerGlyph : System.Windows.Forms.Design.Behavior.Glyph, IDisposable
	{
		// data
		private BrateTraBase _grid;
		private BehaviorService _svcBehavior;
		private IComponentChangeService _svcChange;
		private ISelectionService _svcSelect;
		private GridDesigner _designer;
		private System.Windows.Forms.Design.Behavior.Adorner _adorner;
		/// <summary>
		/// Holds the hot column index despite its name; -1 means no column is highlighted.
		/// </summary>
		private int _highlightRow = -1;

		// ** ctor, detach

		public GridAdornerGlyph(BehaviorService behaviorSvc, IComponentChangeService componentChangeSvc, ISelectionService selectionSvc, GridDesigner designer, System.Windows.Forms.Design.Behavior.Adorner adorner)
			: base(null)
        {
			_svcBehavior = behaviorSvc;
			_svcChange = componentChangeSvc;
			_svcSelect = selectionSvc;
			_designer = designer;
			_adorner = adorner;

			// grid
			_grid = _designer.Component as BrateTraBase;

			// hook up selection change events, allows glyph visibility
			// when there are other adorners and the glyphs are mixed
			_svcSelect.SelectionChanged += new EventHandler(_selectionChangeHandler);

			// hook up change notifictation
			// allows live updates when the grid is resized or moved
			_svcChange.ComponentChanged += new ComponentChangedEventHandler(_componentChangedHandler);

			// prepare glyph and behavior
			Behavior behavior = new GridGlyphBehavior(this);
			this.SetBehavior(behavior);
		}

		public void Dispose()
		{
			Detach(true);
		}

		/// <summary>
		/// Handlers are removed with new delegate instances, which works because delegates compare
		/// by target and method.
		/// </summary>
		public virtual void Detach(bool dispose)
		{
			if (dispose)
			{
				if (_svcSelect != null)
					_svcSelect.SelectionChanged -= new EventHandler(_selectionChangeHandler);
				if (_svcChange != null)
					_svcChange.ComponentChanged -= new ComponentChangedEventHandler(_componentChangedHandler);
			}
		}

		public override Rectangle Bounds
		{
			get
			{
				// return empty, the whole grid will be considered for hit testing
				return Rectangle.Empty;
			}
		}

		// currently designer-selected column index, -1 when none selected
		public int HotColumn
		{
			get
			{
				// Columns may have been removed since the index was stored, so an out-of-range
				// index resets to -1.
				if (_highlightRow >= _grid.Cols.Count)
					_highlightRow = -1;
				return _highlightRow;
			}
			set
			{
				if (_highlightRow != value)
				{
					// only highlight a column when the designer allows changes
					if (value > -1 && !_designer.OnChanging())
						return;

					_highlightRow = value;
					// Repaints the adorner so the old highlight is erased and the new one drawn.
					_svcBehavior.Invalidate();
				}
			}
		}

		public void HandleMouseMove(MouseButtons buttons, Point mousePos)
		{
			// only show highight when selected
			if (_svcSelect.PrimarySelection != _grid)
			{
				this.HotColumn = -1;
				return;
			}

			// only hightlight col when no buttons are pressed,
			// this is the case when mouse hovers over:
			if (buttons == MouseButtons.None)
			{
				// No buttons held means plain hovering; drags and clicks keep the current
				// highlight.
				this.HotColumn = _grid.HitTest().Column;
			}
		}

		public void ClearHotColumn()
		{
			this.HotColumn = -1;
		}

		public void HandleMouseDown(MouseButtons buttons, Point mousePos)
		{
			// only process left mouse button
			if (buttons == MouseButtons.Left)
			{
				// display smart tags when clicking on column

				// no index, no smart tags...					
				if (HotColumn < 0 || !_designer.OnChanging())
					return;

				DesignerActionUIService svcUI = _designer._designerActionUISvc;
				if (svcUI != null)
				{
					// get the designer and refresh its smart tags
					svcUI.HideUI(_grid);
					_designer.ActionLists.Clear();
					Column col = _grid.Cols[HotColumn];
					_designer.ActionLists.Add(new ColumnActionList(_designer, col));
					svcUI.ShowUI(_grid);
				}
			}
		}

		// glyph paint (to support editor settings)
		public override void Paint(PaintEventArgs pe)
		{
			// we must hava a BehaviorService
			// and the grid must be visible and have rows
			if (_svcBehavior == null || _grid.Rows.Count <= 0 || this.HotColumn < 0)
				return;

			// let's get the client rectangle of the whole grid
			Rectangle r = _grid.GetClipRectangle(0, this.HotColumn, true);
			// The height is inflated past any grid so the next intersect trims it to what is
			// actually visible.
			r.Height = 32000; // include fixed/non-visible rows
			r.Intersect(_grid.ClientRectangle); // clip to visible rows and columns!
			r = _grid.RectangleToScreen(r);
			r.Location = _svcBehavior.ScreenToAdornerWindow(r.Location);

			// paint border
			using (Brush fillBrush = new SolidBrush(Color.FromArgb(60, VisualStyleInformation.ControlHighlightHot)))
			{
				// A translucent fill (alpha 60 of 255) tints the column while cells stay readable.
				pe.Graphics.FillRectangle(fillBrush, r);
			}

			// paint frame
			using (Brush fillBrush = new SolidBrush(VisualStyleInformation.ControlHighlightHot))
			{
				r.Inflate(-2, -2);
				// Clipping out the inner rectangle leaves only a 2-pixel frame from the opaque
				// fill.
				pe.Graphics.ExcludeClip(r);
				r.Inflate(+2, +2);
				pe.Graphics.FillRectangle(fillBrush, r);
			}
		}

		private Rectangle GetSmartTagRectangle()
		{
			// no rectangle when no rows are defined
			if (_grid.Rows.Count <= 0)
				return Rectangle.Empty;

			// use width of grid, but height of fixed row header (or default)
			Rectangle r = _grid.ClientRectangle;

			// do not apply scrolling changes of fixed rows or columns
			if (_grid.Rows.Count > _grid.Rows.Fixed && _grid.Cols.Count > 0)
			{
				Rectangle r2 = _grid.GetCellRect(_grid.Rows.Fixed, 0);
				r.Y = r2.Y;
				r.Height = r2.Height;
			}
			else
			{
				// get bottom of last non-visible row and use default row size
				r.Y = _grid.GetCellRect(_grid.Rows.Count - 1, 0).Bottom;
				r.Height = _grid.Rows.DefaultSize;
			}

			// convert to adorner window coordinates
			Point p = _svcBehavior.ControlToAdornerWindow(_grid);
			r.Offset(p);

			// return rectangle
			return r;
		}

		public override Cursor GetHitTest(Point p)
		{
			// only valid when primary selection, and no mouse buttons are pressed
			if (_svcSelect.PrimarySelection == _grid && Control.MouseButtons == MouseButtons.None)
			{
				// get hit test result
				var ht = _grid.HitTest();

				// always allow normal cursor and behavior processing
				// when over row freeze bars
				if (ht.Type != HitTestTypeEnum.RowFreeze)
				{
					// handle hits in smart tag area
					if (this.GetSmartTagRectangle().Contains(p))
						return Cursors.Hand;
				}

				// use the default cursor when the mouse is over a column header
				if (ht.Type == HitTestTypeEnum.ColumnHeader)
					return Cursors.Default;
			}

			// default when not over grid or fixed row headers, or not visible
			return null;
		}

		// event handlers

		private void _selectionChangeHandler(object sender, EventArgs e)
		{
			// Reference comparison matches the exact grid instance, not an equal object.
			_adorner.Enabled = object.ReferenceEquals(_svcSelect.PrimarySelection, _grid);
		}

		void _componentChangedHandler(object sender, ComponentChangedEventArgs e)
		{
			// see if the changed component is our grid
			if (object.ReferenceEquals(e.Component, _grid) && e.Member != null)
			{
				// see if it is any of the names we care for
				switch (e.Member.Name)
				{
					case "Size":
					case "Height":
					case "Width":
					case "Location":
						// invalidate
						_adorner.Invalidate();
						break;
				}
			}
		}
	}

	// behavior: proxy handles clicks in the col header
	internal class GridGlyphBehavior : Behavior
	{
		// the glyph this behavior is functioning in behalf of
		private GridAdornerGlyph _gi;

		// construction

		internal GridGlyphBehavior(GridAdornerGlyph gi)
		{
			// store args
			_gi = gi;
		}

		// base handlers

		public override bool OnMouseLeave(Glyph g)
		{
			_gi.ClearHotColumn();
			return base.OnMouseLeave(g);
		}

		public override bool OnMouseMove(Glyph g, MouseButtons button, Point mouseLoc)
		{
			_gi.HandleMouseMove(button, mouseLoc);
			return base.OnMouseMove(g, button, mouseLoc);
		}

		public override bool OnMouseDown(Glyph g, MouseButtons button, Point mouseLoc)
		{
			_gi.HandleMouseDown(button, mouseLoc);
			return base.OnMouseDown(g, button, mouseLoc);
		}
	}
}
