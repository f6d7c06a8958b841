/*
 * Provides design-time support for the list control and a modal editor for its style collection.
 * The glyph listens for selection and component-change events, keeps its bounds in adorner-window
 * coordinates, and paints a dashed border around whatever rectangle its behavior currently reports
 * as focused. The behavior hit-tests each mouse move against the grid's splits and column headers,
 * and records the focused rectangle, object and type. A left click then swaps the designer's
 * action lists to match that target. The style editor opens a form that snapshots every style when
 * it is built, so Cancel or a close without OK can remove added styles and restore the rest.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;

using System.Runtime.CompilerServices;
namespace C1.Win.C1List.Design
{
	#region GridGlyphBase

	/// <summary>
	/// Holds the designer services shared by the list's glyphs. The constructor subscribes to
	/// selection and change events, and Dispose unsubscribes from them. Subclasses supply
	/// ComputeBounds, which both event handlers call.
	/// </summary>
	internal abstract class C1ListGlyphBase : Glyph, IDisposable
	{
		protected BehaviorService _behaviorService;
		protected IComponentChangeService _changeService;
		protected ISelectionService _selectionService;
		protected IDesigner _designer;
		protected Rectangle _boundsValue;
		protected Rectangle _hitBoundsValue;
		protected Cursor _hitTestCursor = Cursors.Hand;
		protected Adorner _gridAdorner;
		protected C1List _grid;
		/// <summary>
		/// Ensures the unsubscription in Dispose(bool) runs at most once.
		/// </summary>
		protected internal bool disposed = false;

		/// <summary>
		/// _grid is null when the designer's component is not a C1List. The glyph stays subscribed
		/// to both services until it is disposed.
		/// </summary>
		public C1ListGlyphBase(BehaviorService behaviorService, IComponentChangeService changeService, ISelectionService selectionService, IDesigner relatedDesigner, Adorner adorner, C1ListBehavior behavior) : base(behavior)
		{
			_behaviorService = behaviorService;
			_changeService = changeService;
			_selectionService = selectionService;
			_designer = relatedDesigner;
			_gridAdorner = adorner;
			_grid = _designer.Component as C1List;

			_selectionService.SelectionChanged += new EventHandler(selectionService_SelectionChanged);
			_changeService.ComponentChanged += new ComponentChangedEventHandler(changeService_ComponentChanged);
		}

		#region IDisposable implementation
		public void Dispose()
		{
			Dispose(true);
		}
		/// <summary>
		/// Removing a newly built delegate detaches the one added in the constructor, because
		/// delegate equality compares target and method.
		/// </summary>
		public virtual void Dispose(bool disposing)
		{
			if (!disposed)
			{
				if (disposing)
				{
					if (_selectionService != null)
						_selectionService.SelectionChanged -= new EventHandler(selectionService_SelectionChanged);
					if (_changeService != null)
						_changeService.ComponentChanged -= new ComponentChangedEventHandler(changeService_ComponentChanged);
				}
				disposed = true;
			}
		}
		#endregion

		#region Glyph overrides
		public override Rectangle Bounds
		{
			get { return _boundsValue; }
		}
		/// <summary>
		/// Draws nothing unless the behavior is a C1ListBehavior with a non-empty FocusedRect. That
		/// rectangle is in grid client coordinates, so it is converted to screen coordinates and
		/// then to adorner-window coordinates. Inflating (x,y,w,h) gives (x-1,y-1,w+2,h+2), which
		/// sets the 2-pixel dashed border just outside the target.
		/// </summary>
		public override void Paint(PaintEventArgs e)
		{
			C1ListBehavior gridDesignerBehavior = this.Behavior as C1ListBehavior;
			if (gridDesignerBehavior != null)
			{
				if (gridDesignerBehavior.FocusedRect.IsEmpty)
					return;

				Rectangle rect = gridDesignerBehavior.FocusedRect;

				rect = _grid.RectangleToScreen(rect);
				rect = new Rectangle(_behaviorService.ScreenToAdornerWindow(rect.Location), rect.Size);
				rect.Inflate(1,1);

				ControlPaint.DrawBorder(
					e.Graphics, 
					rect,
					SystemColors.ControlText,
					2,
					ButtonBorderStyle.Dashed,
					SystemColors.ControlText,
					2,
					ButtonBorderStyle.Dashed,
					SystemColors.ControlText,
					2,
					ButtonBorderStyle.Dashed,
					SystemColors.ControlText,
					2,
					ButtonBorderStyle.Dashed);
			}
		}
		/// <summary>
		/// Returning null means the glyph does not claim the point, so the behavior receives mouse
		/// events only inside _hitBoundsValue.
		/// </summary>
		public override Cursor GetHitTest(Point p)
		{
			if (_hitBoundsValue.Contains(p))
				return _hitTestCursor;

			return null;
		}
		#endregion
		#region Grid events
		/// <summary>
		/// Bounds are recomputed before the adorner is re-enabled, because the grid may have moved
		/// or resized while another component was selected.
		/// </summary>
		private void selectionService_SelectionChanged(object sender, EventArgs e)
		{
			if (_selectionService.PrimarySelection == _grid)
			{
				ComputeBounds();
				_gridAdorner.Enabled = true;
			}
			else {
				_gridAdorner.Enabled = false;
			}
		}
		/// <summary>
		/// Changes that carry no member, and members not in this list, leave the bounds untouched.
		/// </summary>
		private void changeService_ComponentChanged(object sender, ComponentChangedEventArgs e)
		{
			if (e.Component == _grid && e.Member != null)
			{ 
				if (e.Member.Name == "Size" ||
					e.Member.Name == "Height" ||
					e.Member.Name == "Width" ||
					e.Member.Name == "Location" ||
					e.Member.Name == "FilterBar" ||
					e.Member.Name == "DataView")
				{
					ComputeBounds();
					_gridAdorner.Invalidate();
				}
			}
		}
		#endregion

		//abstract
		protected abstract void ComputeBounds();

	}

	#endregion

	#region GridGlyph
	/// <summary>
	/// Glyph covering one view's header area. It builds its own C1ListBehavior and computes its
	/// bounds at once, so hit testing works before any event arrives.
	/// </summary>
	internal class C1ListSplitGlyph : C1ListGlyphBase
	{
		C1.Win.C1List.ListBase.View _view;

		public C1ListSplitGlyph(C1.Win.C1List.ListBase.View view, BehaviorService behaviorService, IComponentChangeService changeService, ISelectionService selectionService, IDesigner relatedDesigner, Adorner adorner) : base(behaviorService, changeService, selectionService, relatedDesigner, adorner, new C1ListBehavior(relatedDesigner))
		{
			_view = view;
			ComputeBounds();
		}
		/// <summary>
		/// The header rectangle is extended by two item heights and clipped to the client area. For
		/// example, header (0,0,200,18) with ItemHeight 16 becomes height 50, which clipping to a
		/// 200x40 client area reduces to 40. Hit bounds equal the painted bounds.
		/// </summary>
		protected override void ComputeBounds()
		{
			Rectangle r = _view.m_headerRect;
			r.Height = r.Height + _grid.ItemHeight * 2;
			
			r.Intersect(_grid.ClientRectangle);

			// Convert rectangle to screen coordinate, then back to "our" client coordinate
			r = _grid.RectangleToScreen(r);
			Point loc = _behaviorService.ScreenToAdornerWindow(r.Location);

			_boundsValue = new Rectangle(loc, r.Size);
			_hitBoundsValue = _boundsValue;
		}
	}
	#endregion

	#region C1ListBehavior
	/// <summary>
	/// Manages the design-time mouse behavior of the list control.
	/// </summary>
	internal class C1ListBehavior : Behavior
	{
		/// <summary>
		/// _designer and _grid come from casts, and the mouse handlers dereference both without
		/// checking for null.
		/// </summary>
		C1ListDesigner _designer;
		C1List _grid;

		object _focusedObj;
		private System.Drawing.Rectangle _focusedRect = Rectangle.Empty;
		/// <summary>
		/// _prevFocused is the rectangle from the previous move, so the adorner is repainted only
		/// when the focus actually changes.
		/// </summary>
		private System.Drawing.Rectangle _prevFocused = Rectangle.Empty;
		FocusedType _focusedType;

		internal C1ListBehavior(IDesigner relatedDesigner)
		{
			_designer = relatedDesigner as C1ListDesigner;
			_grid = relatedDesigner.Component as Control as C1List;
		}

		#region Mouse Events

		/// <summary>
		/// Acts only on the left button when DataView is not MultipleLines, and only when the
		/// action UI service exists. It relies on FocusedType and FocusedObject set by the last
		/// OnMouseMove. Caption shows the column action list for the hovered column, and GridArea
		/// shows the list-wide action list.
		/// </summary>
		public override bool OnMouseDown(Glyph g, MouseButtons button, Point mouseLoc)
		{
			if (button == MouseButtons.Left && _grid.DataView != DataViewEnum.MultipleLines)
			{
				
				Point screenLoc = _designer._behaviorSvc.AdornerWindowPointToScreen(mouseLoc);
				screenLoc = _grid.PointToClient(screenLoc);
                DesignerActionUIService actionUIService = _designer._designerActionUISvc;
				if (actionUIService != null)
				{
					actionUIService.HideUI(_grid);
					_designer.ActionLists.Clear();

					switch(this.FocusedType)
					{
						case  FocusedType.Caption :
							_designer.ActionLists.Add(new C1ColumnActionList(_designer, _grid, (C1DisplayColumn)this.FocusedObject));
							break;
						case  FocusedType.GridArea :
							_designer.ActionLists.Add(new C1ListActionList(_designer, _grid));
							break;
					}
					actionUIService.ShowUI(_grid);
				}
			}
			return base.OnMouseDown(g, button, mouseLoc);
		}

		/// <summary>
		/// Clearing both rectangles makes the next move inside the grid differ from _prevFocused,
		/// which forces a repaint.
		/// </summary>
		public override bool OnMouseLeave(Glyph g)
		{
			_prevFocused = _focusedRect = Rectangle.Empty;
			_designer._adorner.Invalidate();
			return base.OnMouseLeave(g);
		}

		/// <summary>
		/// A hit on a data cell or on a column header both select that column. clickedCell is tried
		/// first, and only if it fails is col reassigned from PointInColHeader, where a negative
		/// value means a miss. The result is the column heading extended by two item heights and
		/// clipped to the split's client rectangle; otherwise it is Empty.
		/// </summary>
		internal Rectangle HitTestColumn(Split split, Point p, out int col)
			// hittest column headings and cells for clicks
		{
			int row = -1;
			col = -1;
			Rectangle r = Rectangle.Empty;
			r = split.ClientRect;

			if (split.clickedCell(p, out row, out col) || ((col = split.PointInColHeader(p)) >= 0))
			{
				_focusedObj = split.m_columns[col];
				_focusedType = FocusedType.Caption;
				Rectangle rr = split.getColumnHeadingRect(col);
				rr.Height = rr.Height + _grid.ItemHeight * 2;
				r.Intersect(rr);
				return r;
			}
			return Rectangle.Empty;
		}
		/// <summary>
		/// A column hit yields Caption with the column's rectangle. Any other point in the split
		/// yields GridArea with an empty rectangle, so no border is painted for the general grid
		/// area.
		/// </summary>
		private Rectangle GetFocusedObject(Split split, Point p)
		{
			int col = -1;
			Rectangle rect = Rectangle.Empty;

			rect = split.ClientRect;
			if (split.m_horzSB.Visible)
				rect.Height -= split.m_horzSB.Height;	// don't count horz sb as being in there...

			// hittest columns
			Rectangle r = HitTestColumn(split, p, out col);
			if (!r.IsEmpty)
			{
				rect = r;
				_focusedObj = split.m_columns[col];
				_focusedType = FocusedType.Caption;
			}
			else
			{
				rect = Rectangle.Empty;
				_focusedType = FocusedType.GridArea;
			}
			return rect;
		}

		/// <summary>
		/// _focusedRect is reset first, so a point outside every split leaves nothing focused. In
		/// MultipleLines mode the move is consumed and no focus is tracked. Over a split, the
		/// handler also makes that split the grid's current SplitIndex and returns true.
		/// </summary>
		public override bool OnMouseMove(Glyph g, MouseButtons button, Point mouseLoc)
		{
			_focusedRect = Rectangle.Empty;

			if (_grid.DataView == DataViewEnum.MultipleLines)
				return true;

			Point screenLoc = _designer._behaviorSvc.AdornerWindowPointToScreen(mouseLoc);

			screenLoc = _grid.PointToClient(screenLoc);
			int splitIndex = _grid.SplitContaining(screenLoc.X, screenLoc.Y);
			if (splitIndex > -1)
			{
				_focusedRect = GetFocusedObject(_grid.Splits[splitIndex], screenLoc);
				if (_focusedRect != _prevFocused)
					_designer._adorner.Invalidate();
				_prevFocused = _focusedRect;

				_grid.SplitIndex = splitIndex;
				return true;
			}
			return base.OnMouseMove(g, button, mouseLoc);
		}
		#endregion

		#region members
		/// <summary>
		/// Read by the glyph's Paint and by OnMouseDown.
		/// </summary>
		public System.Drawing.Rectangle FocusedRect
		{
			get { return _focusedRect; }
		}
		public object FocusedObject
		{
			get { return _focusedObj; }
		}
		public FocusedType FocusedType
		{
			get { return _focusedType;}
		}
		#endregion


	}
	#endregion

	#region GridStyleEditor

	internal class GridStyleEditor : System.Drawing.Design.UITypeEditor
	{
		public GridStyleEditor()
		{
		}

		/// <summary>
		/// Modal editing is offered only when there is an instance to edit.
		/// </summary>
		public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(
			System.ComponentModel.ITypeDescriptorContext context)
		{
			if (context != null && context.Instance != null)
			{
				return System.Drawing.Design.UITypeEditorEditStyle.Modal;
			}
			else
			{
				return base.GetEditStyle(context);
			}
		}

		/// <summary>
		/// Returns the value unchanged when context, instance, provider, editor service or a
		/// GridStyleCollection is missing. Otherwise the collection is edited in place and the same
		/// instance is returned. OnComponentChanged is raised only on OK.
		/// </summary>
		public override object EditValue(
			System.ComponentModel.ITypeDescriptorContext context,
			IServiceProvider provider,
			object value)
		{
			// return if context 
			// or wich to type of propertydescriptor.
			if (context == null || context.Instance == null || provider == null)
				return value;
			IWindowsFormsEditorService svc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

			if (svc == null)
				return value;
			GridStyleCollection ss = value as GridStyleCollection;
			if (ss == null)
				return value;

			GridStyleEditorForm f = new GridStyleEditorForm(ss);
			if (svc.ShowDialog(f) == DialogResult.OK)
				context.OnComponentChanged();

			return ss;
		}
	}

	#endregion

	#region GridStyleEditorForm
	// ===================================
	// Grid Style Editor
	// ===================================
	internal class GridStyleEditorForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Records which image was captured for a style. Background takes priority, so when both
		/// images are set only the background image is snapshotted.
		/// </summary>
		private enum StyleImageEnum
		{
			None,
			Background,
			Foreground
		}
		/// <summary>
		/// Snapshot of one style taken when the form is built, and replayed by the Cancel path.
		/// </summary>
		private struct KeepStyle
		{
			internal System.Drawing.Image m_img;
			internal Style m_style;
			internal String m_sName;
			internal String m_sBody;
			internal StyleImageEnum m_StyleImage;
		}

		#region Controls
		private System.Windows.Forms.PropertyGrid ppg;
		private System.Windows.Forms.Panel panel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.ToolBar tb;
		private System.Windows.Forms.GroupBox gBox;
		private System.Windows.Forms.Label lblStyleName;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Number of non-built-in styles shown. It enables Clear and sets the starting suffix for
		/// new style names.
		/// </summary>
		private int m_nCustomCount = 0;
		private Style m_styleCurrent = null;
		private KeepStyle[] m_aKeepStyles = null;
		private GridStyleCollection m_styles = null;
		private System.Windows.Forms.ImageList itb;
		private System.Windows.Forms.ToolBarButton tbCategorized;
		private System.Windows.Forms.ToolBarButton tbHelp;
		private System.Windows.Forms.ToolBarButton tbSep;
		private System.Windows.Forms.ToolBarButton tbAdd;
		private System.Windows.Forms.ToolBarButton tbClear;
		private System.Windows.Forms.ToolBarButton tbDelete;
		private System.Windows.Forms.Label lblTextSample;
		private System.Windows.Forms.ListView lvStyles;
		private string m_stylesUndo = string.Empty;
		/// <summary>
		/// Set once the Cancel restoration has run, so OnClosing does not run it again.
		/// </summary>
		private bool m_restored = false;
		#endregion

		/// <summary>
		/// Names of the custom styles that existed when the dialog opened. Custom styles not found
		/// here were added during this session. Add throws if two styles share a name.
		/// </summary>
		private Hashtable _userCreatedStyles = new Hashtable();

		/// <summary>
		/// Snapshot entries are stored at each style's IndexOf position, so the array order matches
		/// the collection order. The body string is built from the style's base style through the
		/// owner's style context.
		/// </summary>
		public GridStyleEditorForm(GridStyleCollection styles)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			C1.Win.Localization.StringsManager.LocalizeControl(typeof(C1.Win.C1List.Localization.DesignStrings), this, typeof(GridStyleEditorForm));
			m_styles = styles;

			ContextWrapper cw = new ContextWrapper(styles._owner._styleContext);

			m_aKeepStyles = new KeepStyle[styles.Count];
			foreach (Style s in styles)
			{
				if (!s._isBuiltIn)
				{
					_userCreatedStyles.Add(s.Name, s);
				}

				int index = m_styles.IndexOf(s);
				m_aKeepStyles[index].m_style = s;
				m_aKeepStyles[index].m_sName = s.Name;
				m_aKeepStyles[index].m_sBody = cw.buildString(s._baseStyle);
				m_aKeepStyles[index].m_StyleImage = StyleImageEnum.None;

				if (s.BackgroundImage != null)
				{
					m_aKeepStyles[index].m_StyleImage = StyleImageEnum.Background;
					m_aKeepStyles[index].m_img = s.BackgroundImage;
				}
				else if (s.ForegroundImage != null)
				{
					m_aKeepStyles[index].m_StyleImage = StyleImageEnum.Foreground;
					m_aKeepStyles[index].m_img = s.ForegroundImage;
				}

			}

		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}
		/// <summary>
		/// Runs on every close, including one from the title bar. btnClose_Click calls Close
		/// itself, and m_restored stops the restoration from being applied twice.
		/// </summary>
		protected override void OnClosing(CancelEventArgs e)
		{
			// closing without OK restores the styles the same way Cancel does
			if (DialogResult != DialogResult.OK && !m_restored)
				btnClose_Click(btnCancel, EventArgs.Empty);
			base.OnClosing(e);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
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
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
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
			this.panel.Controls.Add(this.btnOK);
			this.panel.Controls.Add(this.btnCancel);
			this.panel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel.Location = new System.Drawing.Point(0, 373);
			this.panel.Name = "panel";
			this.panel.Size = new System.Drawing.Size(534, 32);
			this.panel.TabIndex = 0;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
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
			this.Controls.Add(this.lblTextSample);
			this.Controls.Add(this.lvStyles);
			this.Controls.Add(this.tb);
			this.Controls.Add(this.lblStyleName);
			this.Controls.Add(this.ppg);
			this.Controls.Add(this.gBox);
			this.Controls.Add(this.panel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "GridStyleEditorForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "C1List Style Editor";
			this.Load += new System.EventHandler(this.GridStyleEditorForm_Load);
			this.panel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		// ================================================================
		// Event Handlers
		private void GridStyleEditorForm_Load(object sender, System.EventArgs e)
		{
			// Built-in styles get image 0 and custom styles get image 3. The collection must hold
			// at least one style, because item 0 is selected and becomes the current style.
			m_nCustomCount = 0;
			lvStyles.Items.Clear();
			for (int ii = 0; ii < m_styles.Count; ii++)
			{
				int iImg = 0;
				Style s = m_styles[ii];
				if (!s._isBuiltIn)
				{
					iImg = 3;
					m_nCustomCount++;
				}
				ListViewItem lvi = new ListViewItem(s.Name, iImg);
				lvStyles.Items.Add(lvi);
			}
			lvStyles.Items[0].Selected = true;
			
			m_styleCurrent = m_styles[0];
			EnabledButtons();
		}

		/// <summary>
		/// The list index is used directly as a collection index. Adding and removing in both
		/// places, in the same order, keeps the two aligned.
		/// </summary>
		private void lvStyles_SelChange(System.Object sender, System.EventArgs e)
		{
			m_styleCurrent = null;
			if (lvStyles.SelectedItems.Count == 1)
			{
				int ii = lvStyles.SelectedItems[0].Index;
				m_styleCurrent = m_styles[ii];
			}
			UpdateSelection();
			EnabledButtons();
		}

		/// <summary>
		/// Delete needs a selected custom style. Clear needs any custom style at all.
		/// </summary>
		private void EnabledButtons()
		{
			bool bEnable = true;
			bEnable = (m_styleCurrent != null && !m_styleCurrent._isBuiltIn);
			tbDelete.Enabled = bEnable;
			bEnable = (m_nCustomCount > 0);
			tbClear.Enabled = bEnable;
		}
		private void UpdateSelection()
		{
			ppg.SelectedObject = m_styleCurrent;						// set the propertygrid to the selected object
			lblStyleName.Text = (m_styleCurrent != null) ? m_styleCurrent.Name : "";

			if (m_styleCurrent != null)
			{
				int ii = m_styles.IndexOf(m_styleCurrent);

				lblTextSample.Invalidate();
			}
		}

		// ToolBar button handler
		private void toolBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// Property-grid and button state are refreshed after every toolbar action, because
			// Add, Delete and Clear can change the current style or the custom count.
			HandleButton(e.Button);
			UpdateSelection();
			EnabledButtons();
			ppg.Refresh();
		}

		/// <summary>
		/// Add copies the current style and names it from the localized custom-style text plus a
		/// number. With two custom styles it tries suffix 3 first; if Add throws, it tries 4, and
		/// so on. The new style is not selected.
		/// </summary>
		private void HandleButton(ToolBarButton btn)
		{
			if (btn == tbCategorized)
			{
				ppg.PropertySort = (btn.Pushed) ? PropertySort.Categorized : PropertySort.Alphabetical;
			}
			else if (btn == tbHelp)
			{
				ppg.HelpVisible = btn.Pushed;
			}
			else if (btn == tbAdd)
			{
				int ii = m_nCustomCount;
				Style s = new Style(m_styleCurrent);
				while (true)
				{
					try
					{ // if it already exists then get another #
						s.Name = (C1.Win.C1List.Localization.DesignStrings.CustomStyle + " " + (++ii).ToString());
						m_styles.Add(s);
					}
					catch { continue; }
					break;
				}

				ListViewItem lvi = new ListViewItem(s.Name, 3);
				lvStyles.Items.Add(lvi);
				m_nCustomCount++;
			}
			else if (btn == tbDelete)
			{
				ClearStyle(m_styleCurrent);
			}
			else if (btn == tbClear)
			{
				ClearStyle(null);
			}
		}

        /// <summary>
        /// Walks from the end and stops at the first built-in style, so it depends on custom styles
        /// following the built-in ones. Only styles absent from _userCreatedStyles are removed.
        /// </summary>
        private void ClearNewStyles()
        {
            for (int ii = m_styles.Count - 1; ii >= 0; ii--)
            {
                Style s = m_styles[ii];
                if (s._isBuiltIn)
                {
                    break;
                }

                if (!_userCreatedStyles.Contains(s.Name))
                {
                    this.ClearStyle(s);
                }
            }
        }

		/// <summary>
		/// A null argument removes every custom style. Iterating backward keeps the indexes still
		/// to visit valid after each RemoveAt. When the typed RemoveAt throws, the base
		/// CollectionBase.RemoveAt is used instead. The list item at the same index goes too, and
		/// the item before it is selected.
		/// </summary>
		private void ClearStyle(Style style)
		{
			for (int ii = m_styles.Count - 1; ii >= 0; ii--)
			{
				Style s = m_styles[ii];
				if (s._isBuiltIn)
                {
					break;
                }

				if (style == null || s == style)
				{
					m_nCustomCount--;
					try
					{
						m_styles.RemoveAt(ii);						// remove from list
					}
					catch { ((System.Collections.CollectionBase)m_styles).RemoveAt(ii); } // remove from backup list

					if (lvStyles != null)
                    {
						lvStyles.Items.RemoveAt(ii);				// remove from table
						lvStyles.Items[ii - 1].Selected = true;
					}

					if (style == m_styleCurrent)
                    {
						m_styleCurrent = m_styles[ii - 1];
					}
				}
			}
		}

		// Main Window Buttons
		private void btnClose_Click(object sender, System.EventArgs e)
		{
			// did user press cancel button or the close title box?
			if (sender == btnCancel)
			{
				// Cancel path. It first drops styles added in this session. Then, for each
				// snapshot, it re-adds styles deleted by the user, resets built-ins, reapplies the
				// saved body and image, and repaints the owner frame. The owner is taken from the
				// first style.
				DialogResult = DialogResult.Cancel;
				m_restored = true;
                this.ClearNewStyles();

				C1.Win.C1List.ListBase.Frame _frame = m_styles[0]._owner;
				Style enStyle;
                ContextWrapper ctx = new ContextWrapper(_frame._styleContext);

				foreach (KeepStyle ks in m_aKeepStyles)
				{
					// A null lookup by the saved name means the style was deleted during the
					// session.
					enStyle = m_styles[ks.m_sName];
					if (enStyle == null)
					{								// deleted by user, so put it back
						enStyle = ks.m_style;
						enStyle.Name = ks.m_sName;
						m_styles.Add(enStyle);
						ctx.m_ctx.AddStyle(ks.m_sName);
					}

					if (enStyle._isBuiltIn) // if it's a built in, we have to alter the original values
					{
						enStyle.Reset();
					}

                    // The body is reapplied after Reset, so a built-in style ends up with exactly
                    // its saved values.
                    ctx.populateStyle(ks.m_sName, ks.m_sBody);
					if (ks.m_StyleImage != StyleImageEnum.None)
					{
						if (ks.m_StyleImage == StyleImageEnum.Background)
							enStyle.BackgroundImage = ks.m_img;
						else if (ks.m_StyleImage == StyleImageEnum.Foreground)
							enStyle.ForegroundImage = ks.m_img;
					}
				}
				_frame.Invalidate(true);
			}
			else
			{
				// OK keeps every edit as it stands. EditValue then reports the change.
				DialogResult = DialogResult.OK;
			}
			Close();
		}

		// Draw Preview with current style
		private void lblTextSample_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			if (m_styleCurrent != null)
			{
				// Draws the preview text with the current style, clipped to the area being
				// repainted.
				m_styleCurrent.Draw(e.Graphics, e.ClipRectangle, "ABCYXZ abcxyz");
			}
		}

		/// <summary>
		/// A rename made through the property grid is copied to the label and to the list item at
		/// the same collection index. Every other change only repaints the preview.
		/// </summary>
		private void ppg_PropertyValueChanged(object s, System.Windows.Forms.PropertyValueChangedEventArgs e)
		{
			if (m_styleCurrent != null)
			{
				if (m_styleCurrent.Name != lblStyleName.Text)
				{
					lblStyleName.Text = m_styleCurrent.Name;
					int ii = m_styles.IndexOf(m_styleCurrent);
					lvStyles.Items[ii].Text = m_styleCurrent.Name;
				}
				lblTextSample.Invalidate();
			}
		}
	}
	#endregion
}
