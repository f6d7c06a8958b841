using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

namespace C1.Win.C1TrueDBGrid.Designer
{
	/// <summary>
	/// Base Glyph for the C1TrueDBGrid designer.
	/// Paints a dashed border around the focused area of the grid
	/// and keeps its bounds in sync with the grid.
	/// </summary>
	internal abstract class TDBGridBaseGlyph : Glyph, IDisposable
	{

		#region Fields (10)

		/// <summary>
		/// True when object is disposed, false otherwise.
		/// </summary>
		protected internal bool _disposed = false;
		/// <summary>
		/// The bounds of the glyph.
		/// </summary>
		protected Rectangle _bounds;
		/// <summary>
		/// the area where the mouse is working.
		/// </summary>
		protected Rectangle _hitArea;
		/// <summary>
		/// Behaviour Service object.
		/// </summary>
		protected BehaviorService _behaviorService;
		/// <summary>
		/// ComponetChanged Service object.
		/// </summary>
		protected IComponentChangeService _changeService;
		/// <summary>
		/// Selection service object.
		/// </summary>
		protected ISelectionService _selectionService;
		/// <summary>
		/// Component designer object.
		/// </summary>
		protected IDesigner _designer;
		/// <summary>
		/// Adorner object
		/// </summary>
		protected Adorner _adorner;
		/// <summary>
		/// The C1TrueDBGrid object.
		/// </summary>
		protected C1TrueDBGrid _tdbGrid;
		/// <summary>
		/// Cursor shown over the hit area.
		/// </summary>
		protected Cursor _hand = Cursors.Hand;

		#endregion Fields

		#region Constructors (1)

		/// <summary>
		/// The TDBGridBaseGlyph constructor:
		/// Attachs a delegate SelectionChanged to the SelectionService event SelectionChanged.
		/// Attachs a delegate ComponentChanged to the ComponentService event ComponentChanged.
		/// </summary>
		/// <param name="behaviorService">behavior service</param>
		/// <param name="changeService">component change service</param>
		/// <param name="selectionService">selection service</param>
		/// <param name="designer">component designer</param>
		/// <param name="adorner">adorner</param>
		/// <param name="behavior">behavior</param>
		public TDBGridBaseGlyph(BehaviorService behaviorService, 
			IComponentChangeService changeService, 
			ISelectionService selectionService, 
			IDesigner designer, 
			Adorner adorner, 
			TDBGridBehavior behavior) : base(behavior)
		{
			_behaviorService = behaviorService;
			_changeService = changeService;
			_selectionService = selectionService;
			_designer = designer;
			_adorner = adorner;
			_tdbGrid = _designer.Component as C1TrueDBGrid;
	
			// These subscriptions stay until Dispose, which is the only place they are removed.
			_selectionService.SelectionChanged += new EventHandler(SelectionChangedEventHandler);
			_changeService.ComponentChanged += new ComponentChangedEventHandler(ComponentChangedEventHandler);
		}

		#endregion Constructors

		#region Destructors (1)

		/// <summary>
		/// Dispose Method.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
		}

		#endregion Destructors

		#region Methods (7)

		/// <summary>
		/// Dispose Method.
		/// </summary>
		/// <param name="disposing">True when the method is implicit called, else false.</param>
		public virtual void Dispose(bool disposing)
		{
			if (!_disposed)
			{
				if (disposing)
				{
					if(_selectionService!=null)
						_selectionService.SelectionChanged -= new EventHandler(SelectionChangedEventHandler);
					if(_changeService!=null)
						_changeService.ComponentChanged -= new ComponentChangedEventHandler(ComponentChangedEventHandler);
				}
				// This is set even when disposing is false, so any later call does nothing.
				_disposed=true;
			}
		}
		/// <summary>
		/// Implementations must set both _bounds and _hitArea in adorner window coordinates; they
		/// run on construction, on selection of the grid and on the size, location and filter bar
		/// changes handled below.
		/// </summary>
		protected abstract void UpdateBounds();

		/// <summary>
		/// Return the adorner window screen coordinates
		/// </summary>
		public override Rectangle Bounds
		{
			get{return _bounds;}
		}
		/// <summary>
		/// Draw the Glyph
		/// </summary>
		/// <param name="pe">Paint event information</param>		
		public override void Paint(PaintEventArgs pe)
		{
			if(Behavior is TDBGridBehavior)
			{
				TDBGridBehavior behavior = (TDBGridBehavior)Behavior;
				// With no focused area there is nothing to outline.
				if(behavior.FocusedRect.IsEmpty)
					return;
				// check if selected component has to paint focus
				if(this._selectionService != null) 
				{
					object component = this._selectionService.PrimarySelection;				
					if(!component.Equals(this._tdbGrid))
						return;
				}

				Rectangle rect = behavior.FocusedRect;
				rect = _tdbGrid.RectangleToScreen(rect);
				// FocusedRect is in grid client coordinates, but glyphs paint in adorner window
				// coordinates, so it goes through screen coordinates first.
				rect = new Rectangle(_behaviorService.ScreenToAdornerWindow(rect.Location),rect.Size);
				// This grows the rectangle by one pixel on each side so the 2-pixel dashed border
				// straddles the focused area's edge. For example, 10,10,100x20 becomes 9,9,102x22.
				rect.Inflate(1, 1);
				ControlPaint.DrawBorder(pe.Graphics, rect, SystemColors.ControlText, 2, ButtonBorderStyle.Dashed, SystemColors.ControlText, 2, ButtonBorderStyle.Dashed, SystemColors.ControlText, 2, ButtonBorderStyle.Dashed, SystemColors.ControlText, 2, ButtonBorderStyle.Dashed);
			}
		}
		/// <summary>
		/// Controls the mouse input.
		/// </summary>
		/// <param name="p">Mouse Point</param>
		/// <returns>
		/// A Cursor object if mouse is over the hitArea and the component is selected,
		/// otherwise it return null.
		/// </returns>
		public override Cursor GetHitTest(Point p)
		{
			if(this._selectionService!=null)
			{
				object component = this._selectionService.PrimarySelection;
				if(component.Equals(this._tdbGrid) && _hitArea.Contains(p))
					return _hand;
			}
			return null;
		}
		/// <summary>
		/// Enables the adorner when the grid is the primary selection.
		/// </summary>
		private void SelectionChangedEventHandler(object sender, EventArgs e)
		{
			// Bounds are refreshed before enabling so the adorner never shows positions from an
			// earlier layout.
			if(Object.ReferenceEquals(this._selectionService.PrimarySelection,this._tdbGrid))
			{
				UpdateBounds();
				_adorner.Enabled = true;
			}
			else
				_adorner.Enabled = false;
		}
		/// <summary>
		/// Updates the bounds when the size, location or filter bar of the grid changes.
		/// </summary>
		private void ComponentChangedEventHandler(object senders, ComponentChangedEventArgs ce)
		{
			if(Object.ReferenceEquals(ce.Component,this._tdbGrid))
			{
				if(ce.Member!=null)
				{
				    // Only these members move or resize the covered areas; other property changes
				    // keep the current bounds.
				    if(ce.Member.Name == "Size" || ce.Member.Name == "Height" || ce.Member.Name == "Width"|| (ce.Member.Name == "Location" || ce.Member.Name == "FilterBar"))
				    {
						UpdateBounds();
						// This repaints the adorner at the new bounds.
						_adorner.Invalidate();
				    }
				}
			}
		}

		#endregion Methods

	}

	/// <summary>
	/// Glyph covering the header and data area of a split of the grid.
	/// </summary>
	internal class TDBGridSplitGlyph : TDBGridBaseGlyph
	{

		#region Fields (1)

		C1.Win.C1TrueDBGrid.BaseGrid.View _view;

		#endregion Fields

		#region Constructors (1)

		/// <summary>
		/// The TDBGridSplitGlyph constructor.
		/// </summary>
		/// <param name="view">View</param>
		/// <param name="behaviorService">behavior service</param>
		/// <param name="changeService">component change service</param>
		/// <param name="selectionService">selection service</param>
		/// <param name="designer">component designer</param>
		/// <param name="adorner">adorner</param>
		public TDBGridSplitGlyph(C1.Win.C1TrueDBGrid.BaseGrid.View view, BehaviorService behaviorService, IComponentChangeService changeService, ISelectionService selectionService, IDesigner designer, Adorner adorner) : base(behaviorService, changeService, selectionService, designer, adorner, new TDBGridBehavior(designer, selectionService))
		{
			_view = view;
			// UpdateBounds reads _view, so _view must be assigned first.
			UpdateBounds();
		}

		#endregion Constructors

		#region Methods (1)

		protected override void UpdateBounds()
		{
			Rectangle rect = _view.gridViewHeaderBounds;
			// Frozen columns are included only when FrozenIndex is above -1.
			if(_view.FrozenIndex>-1)
				rect = Rectangle.Union(rect, _view.frozenGridCellArea);
			int rowsToDraw;
			// The add-new row needs one more row of space. For example, with a RowHeight of 20 and
			// AllowAddNew on, 60 is added to the height.
			rowsToDraw = (this._tdbGrid.AllowAddNew)? 3 : 2;
			// add space for col header, filterbar, vscrollbar
								
			if(this._tdbGrid.DataView == DataViewEnum.Inverted || this._tdbGrid.DataView == DataViewEnum.Form)
			{
				// In Inverted and Form views rows run horizontally, so the extra rows widen the
				// glyph and the height is the effective cell height. For example, a first row of
				// 18 with two rows to draw adds 36 to the width.
				int maxRowHeight = ((Split)_view).RowHiDots(0); 
				rect.Width = rect.Width + maxRowHeight * rowsToDraw; 
				rect.Height = ((Split)_view).effectiveGridCellHeight;
			}
			else
			{
				rect.Height = rect.Height + this._tdbGrid.RowHeight * rowsToDraw;
				if(this._tdbGrid.FilterBar)
					rect.Height = rect.Height + ((Split)_view).filterbarArea.Height;
			}
			rect = this._tdbGrid.RectangleToScreen(rect);
			Point pArea = this._behaviorService.ScreenToAdornerWindow(rect.Location);
			_bounds = new Rectangle(pArea,rect.Size);
			// The hand cursor shows anywhere the glyph covers.
			_hitArea = _bounds;
		}

		#endregion Methods

	}
	/// <summary>
	/// Glyph covering the group by area of the grid.
	/// </summary>
	internal class TDBGridGroupByGlyph : TDBGridBaseGlyph
	{
		#region Constructors (1)

		public TDBGridGroupByGlyph(BehaviorService behaviorService, IComponentChangeService changeService, ISelectionService selectionService, IDesigner designer, Adorner adorner) : base(behaviorService, changeService, selectionService, designer, adorner, new TDBGridBehavior(designer, selectionService))
		{
			UpdateBounds();
		}

		#endregion Constructors

		#region Methods (1)

		protected override void UpdateBounds()
		{
			// GroupByRectangle is in grid client coordinates and is converted the same way as the
			// split area.
			Rectangle rect = this._tdbGrid.GroupByRectangle;
			rect = this._tdbGrid.RectangleToScreen(rect);
			Point pArea = this._behaviorService.ScreenToAdornerWindow(rect.Location);
			_bounds = new Rectangle(pArea,rect.Size);
			_hitArea = _bounds;
		}

		#endregion Methods

	}
}
