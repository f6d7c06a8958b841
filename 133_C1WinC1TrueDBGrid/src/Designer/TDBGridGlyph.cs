/*
 * Adds design-time hover highlighting and click-to-open smart tags to the grid. The glyph has
 * empty bounds and paints directly on the adorner window, and its TDBGridBehavior forwards mouse
 * moves, leaves and downs here. Mouse moves track the split, column or group-by area under the
 * pointer, and each change invalidates the behavior service. Paint outlines that area, and a left
 * click swaps the designer's action list for the matching column, group-by or grid list. Hover
 * tracking applies only while the grid is the primary selection, and the adorner is enabled only
 * then.
 */
namespace C1.Win.C1TrueDBGrid.Designer
{
	using System;
	using System.ComponentModel.Design;
	using System.Windows.Forms.Design;
	using System.Windows.Forms.Design.Behavior;
	using C1.Win.C1TrueDBGrid;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Windows.Forms.VisualStyles;

	internal class TDBGridGlyph : Glyph, IDisposable
	{
		private C1TrueDBGrid _grid;
		/// <summary>
		/// -1 means no column is under the pointer.
		/// </summary>
		private int _hoverCol = -1;
		private Split _hoverSplit;
		private bool _hoverGroup;
		private BehaviorService _behaviorService;
		private IComponentChangeService _changeService;
		private ISelectionService _selectionService;
		private TDBGridDesigner _designer;
		private Adorner _gridAdorner;

		public TDBGridGlyph(BehaviorService behaviorService,
			IComponentChangeService changeService,
			ISelectionService selectionService,
			TDBGridDesigner designer, 
			Adorner adorner) : 
			base(null)
		{
			_behaviorService = behaviorService;
			_changeService = changeService;
			_selectionService = selectionService;
			_designer = designer;
			_gridAdorner = adorner;
			_grid = _designer.Component as C1TrueDBGrid;
			// These handlers are detached again in Dispose(true).
			_selectionService.SelectionChanged += new EventHandler(selectionService_SelectionChanged);
			_changeService.ComponentChanged += new ComponentChangedEventHandler(changeService_ComponentChanged);

			TDBGridBehavior behavior = new TDBGridBehavior(this);
			this.SetBehavior(behavior);
		}

		#region IDisposable Members
		public void Dispose()
		{
			this.Dispose(true);
		}

		public virtual void Dispose(bool disposing) 
		{
			if (disposing)
			{
				if (_selectionService != null)
					_selectionService.SelectionChanged -= new EventHandler(selectionService_SelectionChanged);
				if (_changeService != null)
					_changeService.ComponentChanged -= new ComponentChangedEventHandler(changeService_ComponentChanged);
			}
		} // Dispose

		#endregion
		#region Draw Support
		public override Rectangle Bounds
		{
			// Glyph is empty - it just draw itself on behaviorservice adorner window
			get { return Rectangle.Empty;}
		}

		public int HoverColumn
		{
			get 
			{ 
				// Columns can be removed while one is hovered; an index past the split's column
				// count reads as -1 instead.
				if (HoverSplit != null && _hoverCol >= HoverSplit.DisplayColumns.Count)
					_hoverCol = -1; 
				return _hoverCol;
			}
			// Redraws only when the value changes, so moves within one column cause no repaint.
			set 
			{
				// invalidate old and new columns
				if (_hoverCol != value)
				{
					_hoverCol = value;
					_behaviorService.Invalidate();
				}
			}
		}

		public Split HoverSplit
		{
			get { return _hoverSplit; } 
			set 
			{
				if (HoverSplit != value)
				{
					_hoverSplit = value;
					_behaviorService.Invalidate();
				}
			}
		}

		public bool HoverGroup
		{
			get { return _hoverGroup; } 
			set 
			{
				if (_hoverGroup != value)
				{
					_hoverGroup = value;
					_behaviorService.Invalidate();
				}
			}
		}

		/// <summary>
		/// pt arrives in adorner-window coordinates. It is converted to screen and then grid-client
		/// coordinates for the grid's query, and the result is converted back so GetHitTest can
		/// compare it with pt.
		/// </summary>
		private Rectangle GetHoverBounds(Point pt)
		{
			// Convert bounds to AdornerWindow relatives.
			pt = _behaviorService.AdornerWindowPointToScreen(pt);
			pt = _grid.PointToClient(pt);

			Rectangle bounds = _grid.GetHoverBounds(pt);
			bounds = _grid.RectangleToScreen(bounds);
			bounds.Location = _behaviorService.ScreenToAdornerWindow(bounds.Location);

			return bounds;
		}

		private Rectangle GetGroupByHoverBounds()
		{
			Rectangle bounds = _grid.GetGroupByHoverBounds();
			if (!bounds.IsEmpty)
			{
				bounds = _grid.RectangleToScreen(bounds);
				bounds.Location = _behaviorService.ScreenToAdornerWindow(bounds.Location);
			}

			return bounds;
		}

		private int HitTestColumn(Split split, Point p)
		{
			return _grid.HitTestColumn(split, p);
		}

		private Rectangle GetColumnRect(Split split, int col)
		{
			return _grid.GetColumnRect(split, col);
		}

		public void OnMouseMove(MouseButtons button, Point mouseLoc)
		{
			if (_selectionService.PrimarySelection != _grid)
			{
				HoverColumn = -1;
				HoverSplit = null;
				HoverGroup = false;
				return;
			}


			// Hover is updated only while no button is pressed, so a drag keeps the last
			// highlight.
			if (button == MouseButtons.None)
			{
				Point pt = _behaviorService.AdornerWindowPointToScreen(mouseLoc);
				pt = _grid.PointToClient(pt);

				// A negative index means the pointer lies outside every split; only the group-by
				// area can then be hovered.
				int idx = _grid.SplitContaining(pt.X,pt.Y);
				if (idx < 0)
				{
					HoverSplit = null;
					HoverColumn = -1;
					if (_grid.GroupByRectangle.Contains(pt)) 
					{ 
						HoverGroup = true;
					}
					else
					{
						HoverGroup = false;
					}
					return;
				}

				HoverGroup = false;
				HoverSplit = _grid.Splits[idx];
				HoverColumn = HitTestColumn(HoverSplit, pt);
			}
		}

		public void OnMouseLeave()
		{
			HoverColumn = -1;
			HoverSplit = null;
			HoverGroup = false;
		}

		public void OnMouseDown(MouseButtons button, Point mouseLoc)
		{
			if (button == MouseButtons.Left)
			{
				DesignerActionUIService actionUIService = _designer._designerActionUISvc;
				// Checked in priority order: group-by area first, then a column, then any other
				// point in a split, which opens the grid list.
				if (HoverGroup) 
				{
					actionUIService.HideUI(_grid);
					_designer.ActionLists.Clear();
					_designer.ActionLists.Add(new C1GroupbyActionList(_designer, _grid));
					actionUIService.ShowUI(_grid);
				}
				else if (HoverColumn > -1)
				{
					actionUIService.HideUI(_grid);
					C1DisplayColumn col = HoverSplit.DisplayColumns[HoverColumn];
					_designer.ActionLists.Clear();
					_designer.ActionLists.Add(new C1ColumnActionList(_designer, _grid, col));
					actionUIService.ShowUI(_grid);
				}
				else if (HoverSplit != null)
				{
					actionUIService.HideUI(_grid);
					_designer.ActionLists.Clear();
					_designer.ActionLists.Add(new C1TrueDBGridActionList(_designer, _grid));
					actionUIService.ShowUI(_grid);
				}
			}
		}

		public override void Paint(PaintEventArgs e)
		{
			// Paint fills the hovered area inflated by 1 px with a translucent highlight (alpha
			// 60). It then excludes the interior shrunk by 2 px, so the solid fill paints only a 2
			// px ring. For example, a 100x20 column becomes 102x22, with a 98x18 interior left
			// untouched.
			Rectangle bounds = Rectangle.Empty;
			if (HoverGroup)
			{
				bounds = _grid.GroupByRectangle;
			}
			else if (HoverColumn > -1 && HoverSplit != null)
			{
				bounds = GetColumnRect(HoverSplit, HoverColumn);
			}

			if (!bounds.IsEmpty)
			{
				bounds = _grid.RectangleToScreen(bounds);
				bounds.Location = _behaviorService.ScreenToAdornerWindow(bounds.Location);
				bounds.Inflate(1,1);

				using (Brush brush = new SolidBrush(Color.FromArgb(60, VisualStyleInformation.ControlHighlightHot)))
					e.Graphics.FillRectangle(brush, bounds);
				using (Brush brushHot = new SolidBrush(VisualStyleInformation.ControlHighlightHot))
				{
					bounds.Inflate(-2,-2);
					e.Graphics.ExcludeClip(bounds);
					bounds.Inflate(2,2);
					e.Graphics.FillRectangle(brushHot, bounds);
				}
			}
		}

		public override Cursor GetHitTest(Point pt) 
		{
			// A null cursor means the point does not hit this glyph, so other glyphs and default
			// handling take over.
			if (_selectionService.PrimarySelection != _grid)
				return null;

			if (Control.MouseButtons == MouseButtons.None)
			{
				if ((GetGroupByHoverBounds().Contains(pt)) || GetHoverBounds(pt).Contains(pt))
					return Cursors.Hand;
			}

			return null;
		} 

		private void selectionService_SelectionChanged(object sender, EventArgs e)
		{
			// The adorner draws only while the grid is the primary selection.
			this._gridAdorner.Enabled = (_selectionService.PrimarySelection == _grid);
		}

		private void changeService_ComponentChanged(object sender, ComponentChangedEventArgs e)
		{
			if (e.Component == _grid &&  e.Member != null)
			{
				string s = e.Member.Name;
				// Only size and location changes to the grid repaint the adorner.
				if (s == "Size" || s == "Height" || s == "Width" || s == "Location")
					_gridAdorner.Invalidate();
			}
		}
		#endregion
	}
}
