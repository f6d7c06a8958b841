/*
 * Provides design-time support for a C1List control. Glyphs on a designer adorner track each
 * split's header area. A behavior hit-tests the mouse against splits and columns, outlines the
 * column under the pointer with a dashed border and swaps the smart-tag action list on a left
 * click. A modal UITypeEditor opens a form for editing the grid's style collection. Behavior state
 * (FocusedRect, FocusedObject, FocusedType) is written in OnMouseMove and read by the glyph's
 * Paint and by OnMouseDown, so a click acts on whatever the last mouse move found. The style form
 * snapshots every style when it opens, and Cancel, or closing without OK, removes styles added in
 * the session and rebuilds the snapshotted ones.
 */
using System;
using System.Collections;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Win.C1List;
using System.Drawing.Design;
using System.Windows.Forms.Design.Behavior;

namespace C1.Win.C1List.Design
{

	#region Private Utility Classes

	#region NestedGlyphs
	/// <summary>
	/// Base for the grid's designer glyphs: holds the designer services and keeps the adorner
	/// enabled only while the grid is the primary selection, recomputing bounds when the grid's
	/// layout changes.
	/// </summary>
	internal abstract class C1ListGlyphBase : Glyph, IDisposable
	{
		#region fields/constructor/destructor ...............................
		//
		protected internal bool disposed = false;
		// adorner graphic bounds
		protected Rectangle _boundsValue = new Rectangle();
		// hitable bounds, can be extended than visual bounds
		protected Rectangle _hitBoundsValue = new Rectangle();
		// cursor when the mouse is over the glyph
		protected Cursor _hitTestCursor = Cursors.Hand;
		// behavior service and change service
		protected BehaviorService _behaviorService;
		protected IComponentChangeService _changeService;
		protected ISelectionService _selectionService;
		protected IDesigner _designer;
		// grid extender/adorner
		protected Adorner _gridAdorner;
		// reference to Grid owning the groups
		protected C1List _grid;

		/// <summary>
		/// Subscribes to selection and change notifications; Dispose must run to remove these
		/// handlers. _grid is null if the designer's component is not a C1List.
		/// </summary>
		public C1ListGlyphBase(BehaviorService behaviorService, IComponentChangeService changeService, ISelectionService selectionService,
			IDesigner relatedDesigner, Adorner adorner, C1ListBehavior behavior): base(behavior)
		{
			// set services
			_behaviorService = behaviorService;
			_changeService = changeService;
			_selectionService = selectionService;
			_designer = relatedDesigner;
			_gridAdorner = adorner;
			_grid = _designer.Component as C1List;
			// hook selection/change services to update adorner position and set/reset visible
			_selectionService.SelectionChanged += new EventHandler(selectionService_SelectionChanged);
			_changeService.ComponentChanged += new ComponentChangedEventHandler(changeService_ComponentChanged);
			
		}

		// IDisposable
		public void Dispose()
		{
			Dispose(true);
		}

		// IDisposable
		public virtual void Dispose(bool disposing)
		{
			// The disposed flag makes repeated calls harmless. Unsubscribing with a new delegate
			// works because delegate equality compares target and method.
			if(!disposed)
			{
				if (disposing)
				{
					if (_selectionService != null)
					{
						_selectionService.SelectionChanged -= new EventHandler(selectionService_SelectionChanged);
					}
					if (_changeService != null)
					{
						_changeService.ComponentChanged -= new ComponentChangedEventHandler(changeService_ComponentChanged);
					}
				}
				disposed = true;
			}
		}
		#endregion

		#region properties .................................
		//
		public override Rectangle Bounds
		{
			get {return _boundsValue;}
		}
		#endregion

		#region ** nested implementation
		
		// painting glyphs, making border appear dashed on mouse over
		public override void Paint(PaintEventArgs e)
		{
			// Paint only draws something when the glyph's behavior is a C1ListBehavior whose last
			// mouse move found a column.
			C1ListBehavior behavior = Behavior as C1ListBehavior;
			if(behavior != null)
			{
				// if not found field under mouse: comlumn caption or grid data area
				if(behavior.FocusedRect.IsEmpty)
						return;
				// localize rectangle
				Rectangle rect = behavior.FocusedRect;
				// FocusedRect is in grid client coordinates; it is converted to screen and then
				// adorner-window coordinates, and inflated by one pixel so the 2-pixel dashed
				// border surrounds the column instead of covering its edge.
				rect = _grid.RectangleToScreen(rect);
				rect = new Rectangle(_behaviorService.ScreenToAdornerWindow(rect.Location), rect.Size);
				rect.Inflate(1,1);

				ControlPaint.DrawBorder(e.Graphics, rect, SystemColors.ControlText, 2, ButtonBorderStyle.Dashed,
					SystemColors.ControlText, 2, ButtonBorderStyle.Dashed, SystemColors.ControlText, 2, ButtonBorderStyle.Dashed,
						SystemColors.ControlText, 2, ButtonBorderStyle.Dashed);
			}
		}

		// compute nested group bounds
		protected abstract void ComputeBounds();

		/// <summary>
		/// return cursor if mouse is over a nested group
		/// </summary>
		/// <param name="p"> mouse coords in designer window coords</param>
		/// <returns>cursor for the mouse position</returns>
		public override Cursor GetHitTest(Point p)
		{
			// p and _hitBoundsValue are both in adorner-window coordinates; returning null tells
			// the behavior service this glyph is not hit.
			bool hit = _hitBoundsValue.Contains(p);
			if(hit)
				return _hitTestCursor;
			return null;
		}


		/// <summary>
		/// notification for gridAdorner show/hide
		/// </summary>
		private void selectionService_SelectionChanged(object sender, EventArgs e)
		{
			// Bounds are recomputed on every selection of the grid, because the grid may have
			// moved or resized while another component was selected.
			if(object.ReferenceEquals(_selectionService.PrimarySelection, _grid))
			{
				// compute nested group bounds
				ComputeBounds();
				// enable grid adorner
				_gridAdorner.Enabled = true;
			}
			else
			{
				// disable grid adorner
				_gridAdorner.Enabled = false;
			}
		}

		/// <summary>
		/// notification for nested group bounds computing
		/// </summary>
		private void changeService_ComponentChanged(object sender, ComponentChangedEventArgs e)
		{
			// Only changes to the grid itself are acted on, and only for members that can move or
			// resize the split headers.
			if(object.ReferenceEquals(e.Component, _grid) && e.Member != null)
			{
				if(e.Member.Name == "Size" || e.Member.Name == "Height" || e.Member.Name == "Width"
					|| e.Member.Name == "Location" || e.Member.Name == "FilterBar"
					|| e.Member.Name == "DataView")
				{
					// comput nested group bounds
					ComputeBounds();
					// invalidate grid adorner
					_gridAdorner.Invalidate();
				}
			}
		}
		#endregion
	}

	#region SplitGlyph

	/// <summary>
	/// Glyph for one split view, covering the view's header rectangle plus two item heights,
	/// clipped to the grid's client area.
	/// </summary>
	internal class C1ListSplitGlyph : C1ListGlyphBase
	{
		#region fields/constructor
		// the view that displays the group 
		private ListBase.View _view;

		public C1ListSplitGlyph(ListBase.View view, BehaviorService behaviorService, IComponentChangeService changeService, ISelectionService selectionService,
			IDesigner relatedDesigner, Adorner adorner): base(behaviorService, changeService, selectionService, relatedDesigner, adorner, new C1ListBehavior(relatedDesigner))
		{
			_view = view;
			// _view is assigned first because ComputeBounds reads it.
			ComputeBounds();
		}
		#endregion

		#region implementation
		// compute nested group bounds
		protected override void ComputeBounds()
		{
			// localize point
			Rectangle r = _view.m_headerRect;
			// Example: a header 20 pixels high and ItemHeight 16 give 20 + 32 = 52 pixels before
			// the clip to the client rectangle.
			r.Height += _grid.ItemHeight * 2;
			r.Intersect(_grid.ClientRectangle);

			r = _grid.RectangleToScreen(r);
			Point pt = _behaviorService.ScreenToAdornerWindow(r.Location);
			_boundsValue = new Rectangle(pt, r.Size);
			// Hit area equals the visual area for this glyph.
			_hitBoundsValue = _boundsValue;
		}
		#endregion
	}

	#endregion

	#endregion

	#endregion

	#region Behavior
	// grid behavior
	internal class C1ListBehavior : System.Windows.Forms.Design.Behavior.Behavior
	{
		/// <summary>
		/// Designer services and the adorner are reached through this field, so the related
		/// designer is expected to be a C1ListDesigner.
		/// </summary>
		private C1ListDesigner _designer;
		private C1.Win.C1List.C1List _grid;

		// object type under mouse
		private object _focusedObj = null;
		/// <summary>
		/// Starts as GridArea so a click before any mouse move shows the grid-level action list.
		/// </summary>
		private FocusedType _focusedType = FocusedType.GridArea;
		// current focused rectangle
		private Rectangle _focusedRect = Rectangle.Empty;
		// previous focused rectangle
		private Rectangle _prevFocused = Rectangle.Empty;

		internal C1ListBehavior(IDesigner relatedDesigner)
		{
			_designer = relatedDesigner as C1ListDesigner;
			_grid = relatedDesigner.Component as C1.Win.C1List.C1List;
		}

		#region methods .................................
		/// <summary>
		/// Rebuilds the smart-tag panel from the FocusedType recorded by the last OnMouseMove;
		/// virtual-mode grids and buttons other than left are left alone.
		/// </summary>
		public override bool OnMouseDown(Glyph g, System.Windows.Forms.MouseButtons button, System.Drawing.Point mouseLoc)
		{
			// localize point in the grid window
			if(button == MouseButtons.Left && _grid.DataView != DataViewEnum.VirtualMode)
			{
				Point pt = _designer._behaviorSvc.AdornerWindowPointToScreen(mouseLoc);
				pt = _grid.PointToClient(pt);

				DesignerActionUIService actionSvc = _designer._designerActionUISvc;
				if(actionSvc != null)
				{
					// The panel is hidden while its action lists are replaced, then shown again
					// with the new list.
					actionSvc.HideUI(_grid);
					_designer.ActionLists.Clear();
					// create related action list
					switch (this.FocusedType)
					{
						case FocusedType.GridArea:
							_designer.ActionLists.Add(new C1ListActionList(_designer, _grid));
							break;
						case FocusedType.Caption:
							// FocusedObject is an entry of split.m_columns set during hit testing,
							// which is why the cast to C1DisplayColumn is expected to hold.
							_designer.ActionLists.Add(new C1ColumnActionList(_designer, _grid, (C1DisplayColumn)this.FocusedObject));
							break;
					}
					actionSvc.ShowUI(_grid);
				}
			}
			return base.OnMouseDown (g, button, mouseLoc);
		}

		public override bool OnMouseLeave(Glyph g)
		{
			// clear rectangle od focused field and update adorner, that condition to reset border
			_prevFocused = _focusedRect = Rectangle.Empty;
			_designer._adorner.Invalidate();
			return base.OnMouseLeave (g);
		}

		/// <summary>
		/// Returns the column area under p as the split client rectangle intersected with the
		/// column heading extended by two item heights, or Rectangle.Empty; on a hit it also
		/// records the column as the focused caption.
		/// </summary>
		internal Rectangle HitTestColumn(Split split, Point p, out int col)
		{
			int row = -1;
			col = -1;
			Rectangle r = Rectangle.Empty;

			r = split.ClientRect;


			// if column heading or cell
			if(split.clickedCell(p, out row, out col) || (col = split.PointInColHeader(p)) >= 0)
			{
				_focusedObj = split.m_columns[col];
				_focusedType = FocusedType.Caption;
				
				Rectangle hdr = split.getColumnHeadingRect(col);
				hdr.Height += _grid.ItemHeight * 2;
				r.Intersect(hdr);
				return r;
			}
			return Rectangle.Empty;
		}

		/// <summary>
		/// Maps a point in a split to the rectangle to outline, setting FocusedType to Caption on a
		/// column hit and to GridArea otherwise.
		/// </summary>
		private Rectangle GetFocusedObject(Split split, Point p)
		{
			int col = -1;
			Rectangle r = Rectangle.Empty;
			r = split.ClientRect;
			// test for horizontal scrolllbar
			if(split.m_horzSB.Visible)
				r.Height -= split.m_horzSB.Height;

			
			// hit test in a column
			Rectangle colRect = HitTestColumn(split, p, out col);
			if(!colRect.IsEmpty)
			{
				r = colRect;
				_focusedObj = split.m_columns[col];
				_focusedType = FocusedType.Caption;
			}
			else
			{
				r = Rectangle.Empty;
				_focusedType = FocusedType.GridArea;
			}
			return r;
		}

		/// <summary>
		/// Clearing the rectangle first means that in virtual mode, or outside any split, Paint
		/// draws no border.
		/// </summary>
		public override bool OnMouseMove(Glyph g, System.Windows.Forms.MouseButtons button, Point mouseLoc)
		{
			// clear rectangle of focused field
			_focusedRect = Rectangle.Empty;
			// don't do anything if groups aren't displayed
			if(_grid.DataView == DataViewEnum.VirtualMode)
				return true;

			// get mouse coords in Designer Window coords
			Point pt = _designer._behaviorSvc.AdornerWindowPointToScreen(mouseLoc);
			// translate into grid coords
			pt = _grid.PointToClient(pt);
			
			// select the group the mouse is over
			int index = _grid.SplitContaining(pt.X, pt.Y);
			// SplitContaining gives -1 when the point is in no split, and the base behavior then
			// handles the move.
			if (index > -1)
			{
				_focusedRect = GetFocusedObject(_grid.Splits[index], pt);

				// Only a change of rectangle invalidates the adorner, so moving within one column
				// does not repaint.
				if(_focusedRect != _prevFocused)
				{
						// avoid blinking, update border only when needed
						_designer._adorner.Invalidate();
				}
				_prevFocused = _focusedRect;
				// The hovered split becomes the grid's current split, and returning true marks the
				// move as handled.
				_grid.SplitIndex = index;
				return true;
			}
			return base.OnMouseMove (g, button, mouseLoc);
		}
		#endregion

		#region Properties ......................
		public Rectangle FocusedRect
		{
			get{ return _focusedRect;}
		}

		public object FocusedObject
		{
			get{ return _focusedObj;}
		}

		public FocusedType FocusedType
		{
			get{ return _focusedType;}
		}
		#endregion


	}
	#endregion

	#region GridStyleEditor
	//
	// Class implementing an editor for GridStyle collections.
	//

	internal class GridStyleEditor : UITypeEditor
	{
		/// <summary>
		/// Modal editor that edits a GridStyleCollection in place through GridStyleEditorForm.
		/// </summary>
		public GridStyleEditor()
		{
		}
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			// Without a context instance the base edit style is used, so no dialog button is
			// offered.
			if (context == null || context.Instance == null)
				return base.GetEditStyle (context);
			return UITypeEditorEditStyle.Modal;
		}
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// Any missing context, provider, editor service or collection returns the value
			// unchanged without showing the form.
			if (context == null || context.Instance == null || provider == null)
				return value;
			IWindowsFormsEditorService svc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			if (svc == null)	return value;

			GridStyleCollection od = value as GridStyleCollection;
			if (od == null)	return value;

			GridStyleEditorForm gse = new GridStyleEditorForm(od);
			DialogResult res = svc.ShowDialog(gse);
			if (res == DialogResult.OK) {
				// Only OK raises the change notification; on Cancel the form has already restored
				// the styles itself.
				context.OnComponentChanged ();
			}
			// The same collection instance is returned, since the form changes it directly.
			return od;
		}
	}
	#endregion

	#region GridStyleEditorForm
	//
	//Implementation of a form that can manage a collection 
	//of grid styles

	internal class GridStyleEditorForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Panel panel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.ToolBar tb;
		private System.Windows.Forms.GroupBox gBox;
		private System.Windows.Forms.Label lblStyleName;
		private int m_nCustomCount;
		private C1.Win.C1List.Style m_styleCurrent;

		/// <summary>
		/// Snapshot of one style taken when the form opens: the object, its name, its base style
		/// serialized as text and at most one image.
		/// </summary>
		private struct KeepStyle {
			internal System.Drawing.Image m_img;
			internal C1.Win.C1List.Style m_style;
			internal string m_sName;
			internal string m_sBody;
			internal StyleImageEnum m_StyleImage;
		}

		private enum StyleImageEnum {
			None,
			Background,
			Foreground
		}

		/// <summary>
		/// Indexed in the same order as the style collection.
		/// </summary>
		private KeepStyle[] m_aKeepStyles;
		private string m_stylesUndo = String.Empty;
		private bool m_restored = false;
		private C1.Win.C1List.GridStyleCollection m_styles;
		private System.Windows.Forms.ImageList itb;
		private System.Windows.Forms.ToolBarButton tbCategorized;
		private System.Windows.Forms.ToolBarButton tbHelp;
		private System.Windows.Forms.ToolBarButton tbSep;
		private System.Windows.Forms.ToolBarButton tbAdd;
		private System.Windows.Forms.ToolBarButton tbClear;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.PropertyGrid ppg;
		private System.Windows.Forms.ToolBarButton tbDelete;
		
		/// <summary>
		/// Names of the custom styles that already existed when the form opened; Cancel removes any
		/// custom style not listed here.
		/// </summary>
		private System.Collections.Hashtable _userCreatedStyles = new System.Collections.Hashtable();
		private System.Windows.Forms.Label lblTextSample;
		private System.Windows.Forms.ListView lvStyles;

		public GridStyleEditorForm(C1.Win.C1List.GridStyleCollection styles)
		{
			InitializeComponent();
			C1.Util.Localization.C1Localizer.LocalizeForm(this, components);
			
			m_styles = styles;
			// The wrapper serializes each style's base style into the text that Cancel later feeds
			// back to populateStyle.
			ContextWrapper cw = new ContextWrapper(styles._owner._styleContext);

			m_aKeepStyles = new KeepStyle[styles.Count];
			foreach(C1.Win.C1List.Style style in styles)
			{
				if(style._isBuiltIn == false)
					_userCreatedStyles.Add(style.Name, style);

				// IndexOf places each snapshot at the style's collection position.
				int index = m_styles.IndexOf(style);
				m_aKeepStyles[index].m_style = style;
				m_aKeepStyles[index].m_sName = style.Name;
				m_aKeepStyles[index].m_sBody = cw.buildString(style._baseStyle);
				m_aKeepStyles[index].m_StyleImage = StyleImageEnum.None;
				// When both images are set, only the background image is recorded.
				if (style.BackgroundImage != null)
				{
					m_aKeepStyles[index].m_StyleImage = StyleImageEnum.Background;
					m_aKeepStyles[index].m_img = style.BackgroundImage;
				}
				else if (style.ForegroundImage != null)
				{
					m_aKeepStyles[index].m_StyleImage = StyleImageEnum.Foreground;
					m_aKeepStyles[index].m_img = style.ForegroundImage;
				}
			}
		}
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}
		/// <summary>
		/// m_restored stops a second restore, because the Cancel path itself calls Close and comes
		/// back through here.
		/// </summary>
		protected override void OnClosing(CancelEventArgs e)
		{
			// closing without OK restores the styles the same way Cancel does
			if (DialogResult != DialogResult.OK && !m_restored)
				btnClose_Click(btnCancel, EventArgs.Empty);
			base.OnClosing(e);
		}
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(GridStyleEditorForm));
			this.gBox = new System.Windows.Forms.GroupBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.tb = new System.Windows.Forms.ToolBar();
			this.lblStyleName = new System.Windows.Forms.Label();
			this.ppg = new System.Windows.Forms.PropertyGrid();
			this.panel = new System.Windows.Forms.Panel();
			this.tbCategorized = new System.Windows.Forms.ToolBarButton();
			this.tbHelp = new System.Windows.Forms.ToolBarButton();
			this.tbSep = new System.Windows.Forms.ToolBarButton();
			this.tbAdd = new System.Windows.Forms.ToolBarButton();
			this.tbDelete = new System.Windows.Forms.ToolBarButton();
			this.tbClear = new System.Windows.Forms.ToolBarButton();
			this.itb = new System.Windows.Forms.ImageList(this.components);
			this.lvStyles = new System.Windows.Forms.ListView();
			this.lblTextSample = new System.Windows.Forms.Label();
			this.panel.SuspendLayout();
			this.SuspendLayout();
			// 
			// gBox
			// 
			this.gBox.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.gBox.Location = new System.Drawing.Point(0, 371);
			this.gBox.Name = "gBox";
			this.gBox.Size = new System.Drawing.Size(534, 2);
			this.gBox.TabIndex = 1;
			this.gBox.TabStop = false;
			// 
			// btnOK
			// 
			this.btnOK.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btnOK.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.btnOK.Location = new System.Drawing.Point(321, 4);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(97, 24);
			this.btnOK.TabIndex = 0;
			this.btnOK.Text = "&OK";
			this.btnOK.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// lblStyleName
			// 
			this.lblStyleName.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.lblStyleName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
			this.lblStyleName.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.lblStyleName.Location = new System.Drawing.Point(236, 32);
			this.lblStyleName.Name = "lblStyleName";
			this.lblStyleName.Size = new System.Drawing.Size(292, 19);
			this.lblStyleName.TabIndex = 7;
			this.lblStyleName.Text = "Current Style";
			// 
			// ppg
			// 
			this.ppg.CommandsVisibleIfAvailable = true;
			this.ppg.LargeButtons = false;
			this.ppg.LineColor = System.Drawing.SystemColors.ScrollBar;
			this.ppg.Location = new System.Drawing.Point(224, 52);
			this.ppg.Name = "ppg";
			this.ppg.PropertySort = System.Windows.Forms.PropertySort.Alphabetical;
			this.ppg.Size = new System.Drawing.Size(308, 312);
			this.ppg.TabIndex = 6;
			this.ppg.Text = "PropertyGrid";
			this.ppg.ToolbarVisible = false;
			this.ppg.ViewBackColor = System.Drawing.SystemColors.Window;
			this.ppg.ViewForeColor = System.Drawing.SystemColors.WindowText;
			this.ppg.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.ppg_PropertyValueChanged);
			// 
			// panel
			// 
			this.panel.Controls.AddRange(new System.Windows.Forms.Control[] {
																this.btnOK,
																this.btnCancel});
			this.panel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel.Location = new System.Drawing.Point(0, 373);
			this.panel.Name = "panel";
			this.panel.Size = new System.Drawing.Size(534, 32);
			this.panel.TabIndex = 0;
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btnCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.btnCancel.Location = new System.Drawing.Point(424, 4);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(98, 24);
			this.btnCancel.TabIndex = 0;
			this.btnCancel.Text = "&Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// tb
			// 
			this.tb.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.tb.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																  this.tbCategorized,
																  this.tbHelp,
																  this.tbSep,
																  this.tbAdd,
																  this.tbDelete,
																  this.tbClear});
			this.tb.ButtonSize = new System.Drawing.Size(22, 22);
			this.tb.DropDownArrows = true;
			this.tb.ImageList = this.itb;
			this.tb.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.tb.Name = "tb";
			this.tb.ShowToolTips = true;
			this.tb.Size = new System.Drawing.Size(534, 25);
			this.tb.TabIndex = 8;
			this.tb.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar_ButtonClick);
			// 
			// tbCategorized
			// 
			this.tbCategorized.ImageIndex = 1;
			this.tbCategorized.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.tbCategorized.ToolTipText = "Properties by category";
			// 
			// tbHelp
			// 
			this.tbHelp.ImageIndex = 5;
			this.tbHelp.Pushed = true;
			this.tbHelp.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.tbHelp.ToolTipText = "Help show";
			// 
			// tbSep
			// 
			this.tbSep.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// tbAdd
			// 
			this.tbAdd.ImageIndex = 3;
			this.tbAdd.ToolTipText = "Add custom style";
			// 
			// tbDelete
			// 
			this.tbDelete.ImageIndex = 4;
			this.tbDelete.ToolTipText = "Delete custom style";
			// 
			// tbClear
			// 
			this.tbClear.ImageIndex = 2;
			this.tbClear.ToolTipText = "Clear all custom styles";
			// 
			// itb
			// 
			this.itb.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.itb.ImageSize = new System.Drawing.Size(16, 16);
			this.itb.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("itb.ImageStream")));
			this.itb.TransparentColor = System.Drawing.Color.Silver;
			// 
			// lvStyles
			// 
			this.lvStyles.Activation = System.Windows.Forms.ItemActivation.OneClick;
			this.lvStyles.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
			this.lvStyles.FullRowSelect = true;
			this.lvStyles.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.lvStyles.LabelEdit = true;
			this.lvStyles.Location = new System.Drawing.Point(0, 28);
			this.lvStyles.MultiSelect = false;
			this.lvStyles.Name = "lvStyles";
			this.lvStyles.Size = new System.Drawing.Size(220, 284);
			this.lvStyles.SmallImageList = this.itb;
			this.lvStyles.StateImageList = this.itb;
			this.lvStyles.TabIndex = 9;
			this.lvStyles.View = System.Windows.Forms.View.List;
			this.lvStyles.SelectedIndexChanged += new System.EventHandler(this.lvStyles_SelChange);
			// 
			// lblTextSample
			// 
			this.lblTextSample.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblTextSample.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.lblTextSample.Location = new System.Drawing.Point(4, 316);
			this.lblTextSample.Name = "lblTextSample";
			this.lblTextSample.Size = new System.Drawing.Size(216, 48);
			this.lblTextSample.TabIndex = 13;
			this.lblTextSample.Paint += new System.Windows.Forms.PaintEventHandler(this.lblTextSample_Paint);
			// 
			// GridStyleEditorForm
			// 
			this.ClientSize = new System.Drawing.Size(534, 405);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.lblTextSample,
																		  this.lvStyles,
																		  this.tb,
																		  this.lblStyleName,
																		  this.ppg,
																		  this.gBox,
																		  this.panel});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "GridStyleEditorForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "C1List Style Editor";
			this.Load += new System.EventHandler(this.GridStyleEditorForm_Load);
			this.panel.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		// context is alive, so fill our lists, select 1st one
		private void GridStyleEditorForm_Load(object sender, System.EventArgs e)
		{
			// Fills the list view in collection order so row indices match style indices; custom
			// styles use image 3 and are counted.
			m_nCustomCount = 0;
			lvStyles.Items.Clear();
			for(int i=0; i<m_styles.Count; i++)
			{
				int imgIdx = 0;
				C1.Win.C1List.Style ts = m_styles[i];
				if(ts._isBuiltIn == false)
				{
					imgIdx = 3;
					m_nCustomCount++;
				}
				ListViewItem lvi = new ListViewItem(ts.Name, imgIdx);
				lvStyles.Items.Add(lvi);
			}

			lvStyles.Items[0].Selected = true;
			// we always have at least one style
			m_styleCurrent = m_styles[0];
			EnabledButtons();
		}

		private void lvStyles_SelChange(object sender, EventArgs e)
		{
			// No selection leaves m_styleCurrent null, which clears the property grid and disables
			// Delete.
			m_styleCurrent = null;
			if(lvStyles.SelectedItems.Count == 1)
			{
				int index = lvStyles.SelectedItems[0].Index;
				m_styleCurrent = m_styles[index];
			}
			UpdateSelection();
			EnabledButtons();
		}

		private void EnabledButtons()
		{
			// Delete needs a selected custom style; Clear needs at least one custom style to
			// exist.
			bool custom = (m_styleCurrent != null && m_styleCurrent._isBuiltIn == false);
			tbDelete.Enabled = custom;
			custom = (m_nCustomCount > 0);
			tbClear.Enabled = custom;
		}

		private void UpdateSelection()
		{
			ppg.SelectedObject = m_styleCurrent;
			lblStyleName.Text = (m_styleCurrent != null) ? m_styleCurrent.Name : "";
			if(m_styleCurrent != null)
			{
				int index = m_styles.IndexOf(m_styleCurrent);
				lblTextSample.Invalidate();
			}
		}

		private void toolBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// The button is handled first, then the display is refreshed from whatever style is
			// now current.
			HandleButton(e.Button);
			UpdateSelection();
			EnabledButtons();
			ppg.Refresh();
		}

		// toolBar proper buttons
		private void HandleButton(ToolBarButton btn)
		{
			// Both buttons are toggles, so their Pushed state after the click drives the property
			// grid.
			if (btn == tbCategorized)
				ppg.PropertySort = (btn.Pushed == false) ? PropertySort.Alphabetical : PropertySort.Categorized;
			else if (btn == tbHelp)
				ppg.HelpVisible = btn.Pushed;
			else if (btn == tbAdd)
			{
				// Example: with two custom styles the first name tried is suffix 3; if Add throws,
				// the suffix rises to 4 and so on until Add succeeds.
				int ix = m_nCustomCount;
				// The new style is constructed from the current style.
				C1.Win.C1List.Style newstyle = new C1.Win.C1List.Style(m_styleCurrent);
				while (true)
				{
					try 
					{
						newstyle.Name = C1.Util.Localization.C1Localizer.GetString("Custom Style") + " " + (++ix).ToString();
						m_styles.Add(newstyle);
					}
					catch {continue;}	// may the name already exists
					break;
				}

				ListViewItem lvi = new ListViewItem(newstyle.Name, 3);
				lvStyles.Items.Add(lvi);
				// The new style is appended as the last list row, matching its position after Add.
				m_nCustomCount++;
			}
			else if (btn == tbDelete) 
				ClearStyle(m_styleCurrent);
			else if (btn == tbClear) 
				ClearStyle(null);
		}

		// clear new styles, created during attempt to edit resources
		private void ClearNewStyles()
		{
			// because built-in styles are stored in fix { from c.., to ]++ }
			for (int i = m_styles.Count - 1; i >= 0; i--) {
				// Walks backward from the end and stops at the first built-in style.
				C1.Win.C1List.Style style = m_styles[i];
				if (style._isBuiltIn)	return;

				if (_userCreatedStyles.Contains(style.Name) == false) 
				{
					// it's new 
					ClearStyle(style);
				}
			}
		}

		/// <summary>
		/// Removes one custom style, or every custom style when style is null, keeping the list
		/// view rows and m_nCustomCount in step with the collection.
		/// </summary>
		private void ClearStyle(C1.Win.C1List.Style style)
		{
			// if null, clear all custom styles
			// because built-in styles are stored in fix { from c.., to ]++ }
			for(int i=m_styles.Count-1; i>=0; i--)
			{
				C1.Win.C1List.Style st = m_styles[i];
				if(st._isBuiltIn) return;

				if(style == null || st == style)
				{
					// The count is decremented before removal, so it drops even if both RemoveAt
					// attempts throw.
					m_nCustomCount--;
					try
					{
						m_styles.RemoveAt(i);
					}
					catch
					{
						((System.Collections.CollectionBase)m_styles).RemoveAt(i);  // read-only override
					}
					if(lvStyles != null)
					{
						// List view rows share collection indices, so the same index is removed
						// and the row above it is selected.
						lvStyles.Items.RemoveAt(i);
						lvStyles.Items[i-1].Selected = true;
					}
					
					if(style == m_styleCurrent)
					{
						// When the removed style was current, the style now just above it becomes
						// current.
						m_styleCurrent = m_styles[i-1];
					}
				}
			}
		}

		//
		private void btnClose_Click(object sender, System.EventArgs e)
		{
			// Cancel first removes styles added in the session, then restores each snapshot by
			// name.
			if ( sender == btnCancel ) {	// CANCEL
				DialogResult = DialogResult.Cancel;
				m_restored = true;
				ClearNewStyles();

				// The owning frame is taken from the first style and supplies the style context
				// used to restore bodies.
				C1.Win.C1List.ListBase.Frame g = m_styles[0]._owner;
				ContextWrapper cw = new ContextWrapper(g._styleContext);

				foreach (KeepStyle sc in m_aKeepStyles) 
				{
					// A snapshotted style missing by name was deleted during the session, so the
					// original object is re-added under its saved name and registered in the
					// context.
					Style s2 = m_styles[sc.m_sName];
					if(s2 == null)
					{
						s2 = sc.m_style;
						s2.Name = sc.m_sName;
						m_styles.Add(s2);
						cw.m_ctx.AddStyle(sc.m_sName);
					}
					if(s2._isBuiltIn)
					{
						// Built-in styles are reset before their saved body is applied again.
						s2.Reset();
					}

					// Reapplies the serialized body recorded when the form opened.
					cw.populateStyle(sc.m_sName, sc.m_sBody);

					if (sc.m_StyleImage != StyleImageEnum.None) 
					{
						if (sc.m_StyleImage == StyleImageEnum.Background)
							s2.BackgroundImage = sc.m_img;
						else if (sc.m_StyleImage == StyleImageEnum.Foreground)
							s2.ForegroundImage = sc.m_img;
					}
				}

				// must refresh sample, if already created
				g.Invalidate(true);
			}
			else	// OK
			{
				// OK keeps every edit made in the session as it is.
				DialogResult = DialogResult.OK;
				// the caller does OnComponentChanged ()
			}
			Close();
		}

		private void lblTextSample_Paint( object sender, System.Windows.Forms.PaintEventArgs e )
		{
			if(m_styleCurrent != null)
			{
				// Draws fixed sample text in the current style, clipped to the area being
				// repainted.
				m_styleCurrent.Draw(e.Graphics, e.ClipRectangle, "ABCYXZ abcxyz");
			}
		}

		private void ppg_PropertyValueChanged(object s, System.Windows.Forms.PropertyValueChangedEventArgs e)
		{
			if(m_styleCurrent != null)
			{
				// A rename in the property grid shows up as a name that differs from the label,
				// and the list view row at the style's index is renamed to match.
				if(m_styleCurrent.Name != lblStyleName.Text)
				{
					lblStyleName.Text = m_styleCurrent.Name;
					int index = m_styles.IndexOf(m_styleCurrent);
					lvStyles.Items[index].Text = m_styleCurrent.Name;
				}
				lblTextSample.Invalidate();
			}
		}
	}
	#endregion

	#region Enums

	// for C1ListBehavior.FocusedObject
	internal enum FocusedType
	{
		/// <summary>
		/// Mouse is over the grid but not over a column.
		/// </summary>
		GridArea,
		/// <summary>
		/// Mouse is over a column heading or cell; FocusedObject then holds the column.
		/// </summary>
		Caption
	}

	#endregion
}
