/*
 * Provides design-time support for the grid control. A glyph highlights the column under the mouse
 * on the selected grid. A left click on that column replaces the designer's action lists with one
 * column action list and shows the smart-tag panel. A type converter serializes a style collection
 * as a constructor call that takes its string form. A modal type editor opens a style editor form
 * that edits the collection in place. The form takes a string snapshot of the collection when it
 * is built and restores it on any close other than OK. The glyph subscribes to service events in
 * its constructor and must be disposed to unsubscribe.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Data;
using System.Reflection;
using System.Drawing.Drawing2D;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using Design = System.ComponentModel.Design;	// avoid clash with class named 'Behavior'
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using C1.Win.BrateTra;

namespace C1.Win.BrateTra.Design
{
	/// <summary>
	/// <b>GridGlyph</b> is a <see cref="System.Windows.Forms.Design.Behavior.Glyph"/>
	/// that can be used in the root adorner of a <see cref="BrateTra"/> designer
	/// to provide visual feedback for the current hover column in Windows Forms Designer.
	/// </summary>
	/// <remarks>
	/// <b>GridGlyph</b> class implements <i>IDisposable</i> interface, do not forget to 
	/// call <see cref="IDisposable.Dispose"/> when the designer is being disposed.
	/// </remarks>
	internal class GridGlyph : Glyph, IDisposable
	{
		private BrateTraBase _flex;
		private BehaviorService _behaviorService;
		private IComponentChangeService _changeService;
		private ISelectionService _selectionService;
		private GridDesigner _designer;
		private Adorner _gridAdorner;
		/// <summary>
		/// -1 means no column is hovered; Paint, OnMouseDown and GetHitTest's band logic all depend
		/// on this value.
		/// </summary>
		private int _hoverCol = -1;

		public GridGlyph(BehaviorService behaviorService, IComponentChangeService changeService, ISelectionService selectionService, GridDesigner designer, Adorner adorner)
			: base(null)
		{
			_behaviorService = behaviorService;
			_changeService = changeService;
			_selectionService = selectionService;
			_designer = designer;
			_gridAdorner = adorner;
			// When the component is not a BrateTraBase this stays null and the HoverColumn setter
			// ignores every assignment.
			_flex = _designer.Component as BrateTraBase;

			_selectionService.SelectionChanged += SelectionService_SelectionChanged;
			_changeService.ComponentChanged += ChangeService_ComponentChanged;

			SetBehavior(new GridBehavior(this));
		}

		# region IDisposable interface
		public void Dispose()
		{
			Dispose(true);
		}

		/// <summary>
		/// Handlers are detached only when disposing is true; each service is checked for null
		/// first.
		/// </summary>
		public virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (_selectionService != null)
					_selectionService.SelectionChanged -= SelectionService_SelectionChanged;
				if (_changeService != null)
					_changeService.ComponentChanged -= ChangeService_ComponentChanged;
			}
		}
		# endregion

		public int HoverColumn
		{
			get
			{
				// Clamps a stale index after columns were removed, so callers never index past
				// Cols; e.g. _hoverCol 5 with 5 columns becomes -1.
				if (_flex != null && _hoverCol >= _flex.Cols.Count)
					_hoverCol = -1;
				return _hoverCol;
			}
			set
			{
				if (_flex != null && _hoverCol != value)
				{
					// Hovering a real column first asks the designer's OnChanging; if it refuses,
					// the old value stays. Clearing to -1 skips that check. Invalidate makes Paint
					// draw or erase the highlight.
					if (value > -1 && !_designer.OnChanging())
						return;
					_hoverCol = value;
					_behaviorService.Invalidate();
				}
			}
		}

		public void OnMouseMove(MouseButtons button, System.Drawing.Point mouseLoc)
		{
			// force is false, so the hover column only follows the mouse while no button is held.
			this.CheckHoverColumn(button, false);
		}

		public void OnMouseLeave()
		{
			HoverColumn = -1;
		}

		public void OnMouseDown(MouseButtons button, System.Drawing.Point mouseLoc)
		{
			if (button != MouseButtons.Left)
				return;
			// Needs a hovered column and the designer's OnChanging approval before the action
			// panel is touched.
			if (HoverColumn < 0 || !_designer.OnChanging())
				return;
			DesignerActionUIService dsvc = _designer.ActionUIService;
			if (dsvc == null)
				return;

			// The panel is hidden before the lists are swapped, so ShowUI rebuilds it from the
			// single column action list.
			dsvc.HideUI(_flex);

			_designer.ActionLists.Clear();
			Column col = _flex.Cols[HoverColumn];
			_designer.ActionLists.Add(new GridDesigner.ColumnActionList(_designer, col));

			dsvc.ShowUI(_flex);
		}

		public override System.Drawing.Rectangle Bounds
		{
			get
			{
				// An empty rectangle; this glyph decides cursor and clicks in GetHitTest instead
				// of through its bounds.
				return Rectangle.Empty;
			}
		}

		public override void Paint(PaintEventArgs e)
		{
			if (_behaviorService == null || e.Graphics == null || HoverColumn < 0)
				return;
			if (_flex == null || _flex.Rows.Count <= 0 || _flex.Cols.Count <= 0)
				return;

			// Row 0's cell for the hovered column is stretched to 32000 pixels and clipped to the
			// client area, giving a full-height column strip. It is then mapped control to screen
			// to adorner-window coordinates.
			Rectangle r = _flex.GetCellRect(0, HoverColumn, false);
			r.Height = 32000;
			r.Intersect(_flex.ClientRectangle);
			r = _flex.RectangleToScreen(r);
			r.Location = _behaviorService.ScreenToAdornerWindow(r.Location);

			// Alpha 60 gives a translucent fill. The second brush then draws a 2-pixel opaque
			// frame: shrink by 2, exclude the inner area from the clip, restore the size and fill.
			using (SolidBrush sb = new SolidBrush(Color.FromArgb(60, System.Windows.Forms.VisualStyles.VisualStyleInformation.ControlHighlightHot)))
				e.Graphics.FillRectangle(sb, r);
			using (SolidBrush sb2 = new SolidBrush(System.Windows.Forms.VisualStyles.VisualStyleInformation.ControlHighlightHot))
			{
				r.Inflate(-2, -2);
				e.Graphics.ExcludeClip(r);
				r.Inflate(2, 2);
				e.Graphics.FillRectangle(sb2, r);
			}
		}

		public override Cursor GetHitTest(System.Drawing.Point pt)
		{
			// Only the primary-selected grid, with no mouse button down, gets a cursor from this
			// glyph; null leaves the point to others.
			if (_selectionService.PrimarySelection != _flex || Control.MouseButtons != MouseButtons.None)
				return null;

			HitTestTypeEnum htType = _flex.HitTest().Type;
			// A hand appears over the hover band unless the hit test reports RowFreeze; the column
			// header gets the default cursor.
			if (htType != HitTestTypeEnum.RowFreeze && this.GetHoverBounds().Contains(pt))
				return Cursors.Hand;
			else if (htType == HitTestTypeEnum.ColumnHeader)
				return Cursors.Default;

			return null;
		}

		private void SelectionService_SelectionChanged(object sender, EventArgs e)
		{
			// The adorner is only enabled while this grid is the primary selection.
			_gridAdorner.Enabled = (_selectionService.PrimarySelection == _flex);
		}

		private void ChangeService_ComponentChanged(object sender, ComponentChangedEventArgs e)
		{
			if (e.Component != _flex || e.Member == null)
				return;
			string propName = e.Member.Name;

			// Only these layout members move or resize the grid, so only they repaint the adorner.
			if (propName == "Size" || propName == "Height" || propName == "Width" || propName == "Location")
				_gridAdorner.Invalidate();
		}

		/// <summary>
		/// Returns a band across the client width. With scrollable rows and at least one column, it
		/// covers the first scrollable row. Otherwise it is one default-height strip just below the
		/// last row; e.g. 1 row, 1 fixed, starts at row 0's bottom. The band is offset into adorner
		/// coordinates.
		/// </summary>
		private Rectangle GetHoverBounds()
		{
			if (_flex.Rows.Count <= 0)
				return Rectangle.Empty;

			Rectangle r = _flex.ClientRectangle;
			if (_flex.Rows.Count > _flex.Rows.Fixed && _flex.Cols.Count > 0)
			{
				Rectangle r2 = _flex.GetCellRect(_flex.Rows.Fixed, 0);
				r.Y = r2.Y;
				r.Height = r2.Height;
			}
			else
			{
				r.Y = this._flex.GetCellRect(_flex.Rows.Count - 1, 0).Bottom;
				r.Height = _flex.Rows.DefaultSize;
			}
			Point pt = _behaviorService.ControlToAdornerWindow(_flex);
			r.Offset(pt);
			return r;			
		}

		private void CheckHoverColumn(MouseButtons button, bool force)
		{
			if (_selectionService.PrimarySelection != _flex)
			{
				HoverColumn = -1;
				return;
			}

			// Outside the selected grid the hover is cleared; otherwise the hit-tested column,
			// possibly -1, becomes the hover column.
			if (button == MouseButtons.None || force)
				HoverColumn = _flex.HitTest().Column;		
		}
	}

	[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class GridStyleConverter : System.ComponentModel.ExpandableObjectConverter
	{
		/// <summary>
		/// InstanceDescriptor support lets code serialization write the collection as a constructor
		/// call.
		/// </summary>
		public override bool CanConvertTo(System.ComponentModel.ITypeDescriptorContext context, Type dstType)
		{
			if (dstType == typeof(InstanceDescriptor))
				return true;
			return base.CanConvertTo(context, dstType);
		}

		public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, CultureInfo culture, object value, Type dstType)
		{
			if (dstType == null)
				throw new ArgumentNullException("dstType");

			if (dstType == typeof(InstanceDescriptor))
			{
				Type[] types = new Type[] { typeof(string) };
				// The descriptor targets the SellaRexCollection constructor that takes a single
				// string.
				ConstructorInfo cInfo = typeof(SellaRexCollection).GetConstructor(types);
				
				SellaRexCollection cs = value as SellaRexCollection;				
				// A value that is not a SellaRexCollection serializes as the constructor with an
				// empty string.
				if (cs == null)
					return new InstanceDescriptor(cInfo, new object[] { string.Empty });
				return new InstanceDescriptor(cInfo, new object[] { cs.BuildString(false) });
			}

			return base.ConvertTo(context, culture, value, dstType);
		}
	}

	internal class GridStyleEditor : System.Drawing.Design.UITypeEditor
	{
		public GridStyleEditor()
			: base()
		{
		}

		public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
		{
			// The modal dialog is offered only when an instance context exists.
			if (context != null && context.Instance != null)
				return System.Drawing.Design.UITypeEditorEditStyle.Modal;
			return base.GetEditStyle(context);
		}
		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (context == null || context.Instance == null || provider == null)
				return value;

			IWindowsFormsEditorService edSvc = (IWindowsFormsEditorService)
				provider.GetService(typeof(IWindowsFormsEditorService));
			if (edSvc == null)
				return value;

			// The collection is edited in place and the same reference is returned. So the
			// designer learns of an OK only through the changing/changed notifications below,
			// raised in that order.
			SellaRexCollection csCopy = value as SellaRexCollection;
			if (csCopy == null)
				return value;

			using (GridStyleEditorForm f = new GridStyleEditorForm(csCopy))
			{
				if (edSvc.ShowDialog(f) == DialogResult.OK)
				{
					context.OnComponentChanging();
					context.OnComponentChanged();
				}
			}
			
			return value;
		}
	}

	[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class GridStyleEditorForm : System.Windows.Forms.Form
	{
		private Panel _panel;
		private GroupBox _gBox;
		private Button _btnOK;
		private Button _btnCancel;
		private Button _btnAutoFormat;
		/// <summary>
		/// Edited directly by every handler; not a copy.
		/// </summary>
		private SellaRexCollection _styles;
		/// <summary>
		/// Styles added in this session, removed again when the dialog closes without OK.
		/// </summary>
		private List<SellaRex> _justAdded;
		private SellaRex _currentStyle;
		/// <summary>
		/// Styles at indexes below this count cannot be renamed or removed in this form.
		/// </summary>
		private int _builtInCount;
		private SplitContainer splitContainer1;
		private TableLayoutPanel tableLayoutPanel1;
		private Button _btnClear;
		private Button _btnAdd;
		private Button _btnRemove;
		private BrateTra _fgStyleList;
        private PropertyGrid _propGrid;
        private Label _lblStyleName;
		/// <summary>
		/// Snapshot string; set to null after a restore so it is applied at most once.
		/// </summary>
		private string _undoInfo;

		public GridStyleEditorForm()
		{
			InitializeComponent();
			C1.Win.Localization.StringsManager.LocalizeControl(typeof(DesignStrings), this, typeof(GridStyleEditorForm));
		}

		public GridStyleEditorForm(SellaRexCollection styles)
			: this()
		{
			_styles = styles;
			_justAdded = new List<SellaRex>();
			// Taken before any edit, so cancel returns to the state the dialog opened with.
			_undoInfo = styles.BuildString(true);
			this.FormClosing += new FormClosingEventHandler(this.GridStyleEditorForm_FormClosing);
		}

		private void GridStyleEditorForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Closing without OK, for example with the window close box, restores the snapshot.
			if (DialogResult != System.Windows.Forms.DialogResult.OK && _undoInfo != null)
			{
				// Styles added in the session are removed before the snapshot is parsed back into
				// the collection.
				for (int i = 0; i < _justAdded.Count; i++)
					_styles.Remove(_justAdded[i]);
				_styles.ParseString(_undoInfo);
				_undoInfo = null;
			}
		}

		protected override void Dispose(bool disposing)
		{
			 base.Dispose(disposing);
		}

		#region InitializeComponent
		// Required by the Windows Form Designer
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GridStyleEditorForm));
            this._gBox = new System.Windows.Forms.GroupBox();
            this._btnOK = new System.Windows.Forms.Button();
            this._panel = new System.Windows.Forms.Panel();
            this._btnAutoFormat = new System.Windows.Forms.Button();
            this._btnCancel = new System.Windows.Forms.Button();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this._btnClear = new System.Windows.Forms.Button();
            this._btnAdd = new System.Windows.Forms.Button();
            this._btnRemove = new System.Windows.Forms.Button();
            this._fgStyleList = new C1.Win.BrateTra.BrateTra();
            this._propGrid = new System.Windows.Forms.PropertyGrid();
            this._lblStyleName = new System.Windows.Forms.Label();
            this._panel.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._fgStyleList)).BeginInit();
            this.SuspendLayout();
            // 
            // _gBox
            // 
            this._gBox.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._gBox.Location = new System.Drawing.Point(0, 360);
            this._gBox.Name = "_gBox";
            this._gBox.Size = new System.Drawing.Size(591, 3);
            this._gBox.TabIndex = 1;
            this._gBox.TabStop = false;
            // 
            // _btnOK
            // 
            this._btnOK.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this._btnOK.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._btnOK.Location = new System.Drawing.Point(351, 5);
            this._btnOK.Name = "_btnOK";
            this._btnOK.Size = new System.Drawing.Size(111, 32);
            this._btnOK.TabIndex = 0;
            this._btnOK.Text = "&OK";
            this._btnOK.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // _panel
            // 
            this._panel.Controls.Add(this._btnAutoFormat);
            this._panel.Controls.Add(this._btnOK);
            this._panel.Controls.Add(this._btnCancel);
            this._panel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._panel.Location = new System.Drawing.Point(0, 363);
            this._panel.Name = "_panel";
            this._panel.Size = new System.Drawing.Size(591, 41);
            this._panel.TabIndex = 0;
            // 
            // _btnAutoFormat
            // 
            this._btnAutoFormat.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._btnAutoFormat.Location = new System.Drawing.Point(10, 5);
            this._btnAutoFormat.Name = "_btnAutoFormat";
            this._btnAutoFormat.Size = new System.Drawing.Size(148, 32);
            this._btnAutoFormat.TabIndex = 1;
            this._btnAutoFormat.Text = "AutoFormat...";
            this._btnAutoFormat.Click += new System.EventHandler(this.btnAutoFormat_Click);
            // 
            // _btnCancel
            // 
            this._btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this._btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._btnCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._btnCancel.Location = new System.Drawing.Point(471, 5);
            this._btnCancel.Name = "_btnCancel";
            this._btnCancel.Size = new System.Drawing.Size(111, 32);
            this._btnCancel.TabIndex = 0;
            this._btnCancel.Text = "&Cancel";
            this._btnCancel.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this._fgStyleList);
            this.splitContainer1.Panel1.Controls.Add(this.tableLayoutPanel1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this._propGrid);
            this.splitContainer1.Panel2.Controls.Add(this._lblStyleName);
            this.splitContainer1.Size = new System.Drawing.Size(591, 360);
            this.splitContainer1.SplitterDistance = 280;
            this.splitContainer1.TabIndex = 0;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.Controls.Add(this._btnClear, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this._btnAdd, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this._btnRemove, 1, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 326);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(280, 34);
            this.tableLayoutPanel1.TabIndex = 10;
            // 
            // _btnClear
            // 
            this._btnClear.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._btnClear.Location = new System.Drawing.Point(189, 3);
            this._btnClear.Name = "_btnClear";
            this._btnClear.Size = new System.Drawing.Size(88, 28);
            this._btnClear.TabIndex = 11;
            this._btnClear.Text = "Clear";
            this._btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // _btnAdd
            // 
            this._btnAdd.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._btnAdd.Location = new System.Drawing.Point(3, 3);
            this._btnAdd.Name = "_btnAdd";
            this._btnAdd.Size = new System.Drawing.Size(87, 28);
            this._btnAdd.TabIndex = 12;
            this._btnAdd.Text = "Add";
            this._btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // _btnRemove
            // 
            this._btnRemove.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._btnRemove.Location = new System.Drawing.Point(96, 3);
            this._btnRemove.Name = "_btnRemove";
            this._btnRemove.Size = new System.Drawing.Size(87, 28);
            this._btnRemove.TabIndex = 10;
            this._btnRemove.Text = "Remove";
            this._btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // _fgStyleList
            // 
            this._fgStyleList.BorderStyle = C1.Win.BrateTra.Util.BaseControls.BorderStyleEnum.Light3D;
            this._fgStyleList.ColumnInfo = "1,0,0,0,0,105,Columns:";
            this._fgStyleList.Dock = System.Windows.Forms.DockStyle.Fill;
            this._fgStyleList.ExtendLastCol = true;
            this._fgStyleList.FocusRect = C1.Win.BrateTra.FocusRectEnum.None;
            this._fgStyleList.Location = new System.Drawing.Point(0, 0);
            this._fgStyleList.Name = "_fgStyleList";
            this._fgStyleList.Rows.Count = 0;
            this._fgStyleList.Rows.Fixed = 0;
            this._fgStyleList.SelectionMode = C1.Win.BrateTra.SelectionModeEnum.Cell;
            this._fgStyleList.Size = new System.Drawing.Size(280, 326);
            this._fgStyleList.StyleInfo = resources.GetString("_fgStyleList.StyleInfo");
            this._fgStyleList.TabIndex = 9;
            this._fgStyleList.Tree.Column = 0;
            this._fgStyleList.Tree.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            this._fgStyleList.Tree.Style = C1.Win.BrateTra.TreeStyleFlags.Symbols;
            this._fgStyleList.BeforeSelChange += new C1.Win.BrateTra.RangeEventHandler(this.fgStyleList_BeforeSelChange);
            this._fgStyleList.SelChange += new System.EventHandler(this.fgStyleList_SelChange);
            this._fgStyleList.StartEdit += new C1.Win.BrateTra.RowColEventHandler(this.fgStyleList_StartEdit);
            this._fgStyleList.AfterEdit += new C1.Win.BrateTra.RowColEventHandler(this.fgStyleList_AfterEdit);
            // 
            // _propGrid
            // 
            this._propGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._propGrid.LineColor = System.Drawing.SystemColors.ScrollBar;
            this._propGrid.Location = new System.Drawing.Point(0, 32);
            this._propGrid.Name = "_propGrid";
            this._propGrid.PropertySort = System.Windows.Forms.PropertySort.Alphabetical;
            this._propGrid.Size = new System.Drawing.Size(307, 328);
            this._propGrid.TabIndex = 8;
            this._propGrid.ToolbarVisible = false;
            this._propGrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this._propGrid_PropertyValueChanged);
            // 
            // _lblStyleName
            // 
            this._lblStyleName.Dock = System.Windows.Forms.DockStyle.Top;
            this._lblStyleName.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._lblStyleName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this._lblStyleName.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._lblStyleName.Location = new System.Drawing.Point(0, 0);
            this._lblStyleName.Name = "_lblStyleName";
            this._lblStyleName.Size = new System.Drawing.Size(307, 32);
            this._lblStyleName.TabIndex = 9;
            this._lblStyleName.Text = "Current Style";
            this._lblStyleName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._lblStyleName.Paint += new System.Windows.Forms.PaintEventHandler(this._lblStyleName_Paint);
            // 
            // GridStyleEditorForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
            this.CancelButton = this._btnCancel;
            this.ClientSize = new System.Drawing.Size(591, 404);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this._gBox);
            this.Controls.Add(this._panel);
            this.Name = "GridStyleEditorForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "BrateTra Style Editor";
            this.Load += new System.EventHandler(this.GridStyleEditorForm_Load);
            this._panel.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._fgStyleList)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

        /// <summary>
        /// Also rebuilds the list after Clear, which is why Rows.Count is reset to 0 first. Each
        /// style gets one row holding it in UserData, then two header node rows are inserted.
        /// </summary>
        private void GridStyleEditorForm_Load(object sender, System.EventArgs e)
        {
			_fgStyleList.Cols[0].TextAlign = TextAlignEnum.LeftCenter;
			_builtInCount = 23;
			_fgStyleList.Rows.Count = 0;
			_fgStyleList.Rows.Count = _styles.Count;

			for (int i = 0; i < _styles.Count; i++)
			{
				_fgStyleList[i, 0] = _styles[i].Name;
				_fgStyleList.Rows[i].UserData = _styles[i];
			}

			// add tree nodes
			RowCollection rownv = _fgStyleList.Rows;
			// After row 0 is inserted, style index _builtInCount sits at row _builtInCount + 1.
			// Inserting there puts the custom header before it; with 23, styles 0..22 occupy rows
			// 1..23, the header row 24 and style 23 row 25.
			int j = this._builtInCount + 1;
			rownv.Insert(0);
			rownv.Insert(j);
			rownv[0].IsNode = rownv[j].IsNode = true;
			rownv[0].Style = rownv[j].Style = this._fgStyleList.Styles.Fixed;
			// Header rows are 6 pixels taller than the default row height when one is set.
			if (rownv.DefaultSize > 0)
				rownv[0].HeightDisplay = rownv[j].HeightDisplay = rownv.DefaultSize + 6;

			this._fgStyleList[j, 0] = DesignStrings.CustomStyles;
			this._fgStyleList[0, 0] = DesignStrings.BuiltInStyles;

			this._fgStyleList.Row = 1;
		}

        /// <summary>
        /// _currentStyle is cleared first; a header row pushes the selection one row up instead of
        /// showing a style.
        /// </summary>
        private void fgStyleList_SelChange(object sender, System.EventArgs e)
        {
			_currentStyle = null;
			int row = _fgStyleList.Row;
			if(row < 0)
				return;

			if (_fgStyleList.Rows[row].IsNode)
			{
				_fgStyleList.Row = row - 1;
				return;
			}

			_currentStyle = _fgStyleList.Rows[row].UserData as SellaRex;
			CurrentStyleChanged();
        }

		/// <summary>
		/// Scrolls the target cell into view and cancels any move onto a header row, so SelChange's
		/// node branch is a fallback.
		/// </summary>
		private void fgStyleList_BeforeSelChange(object sender, RangeEventArgs e)
		{
			if (e.NewRange.r1 > -1)
			{
				_fgStyleList.ShowCell(e.NewRange.r1, e.NewRange.c1);
				if (_fgStyleList.Rows[e.NewRange.r1].IsNode)
					e.Cancel = true;
			}
		}
		
		private void CurrentStyleChanged()
		{
			_lblStyleName.Text = (_currentStyle != null)? _currentStyle.Name : string.Empty;
			_propGrid.SelectedObject = _currentStyle;
			if (_currentStyle == null)
			{
				_btnRemove.Enabled = false;
				return;
			}

			int i = _styles.IndexOf(_currentStyle);
			// Remove is enabled only for styles at or past the built-in count.
			_btnRemove.Enabled = (i >= this._builtInCount);
		}

		private void fgStyleList_StartEdit(object sender, RowColEventArgs e)
		{
			SellaRex cs = this._fgStyleList.Rows[e.Row].UserData as SellaRex;
			// Header rows, which have no style in UserData, and built-in styles cannot be renamed.
			if (cs == null || this._styles.IndexOf(cs) < this._builtInCount)
				e.Cancel = true;
		}

		private void fgStyleList_AfterEdit(object sender, RowColEventArgs e)
		{
			SellaRex cs = this._fgStyleList.Rows[e.Row].UserData as SellaRex;
			if (cs == null)
				return;

			string prevName = cs.Name;
			try
			{
				// A rejected name makes the setter throw; the user is told and the cell reverts to
				// the previous name.
				cs.Name = this._fgStyleList.GetDataDisplay(e.Row, e.Col);
			}
			catch 
			{
				MessageBox.Show(DesignStrings.Messages.InvalidName);
				this._fgStyleList[e.Row, e.Col] = prevName;
			}
		}

		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			// Create a new style with a unique name.
			string uniqueName = null;
			// Tries CustomStyle1 to CustomStyle999 and takes the first free name; e.g. with 1 and
			// 2 taken, CustomStyle3. If all are taken, nothing is added.
			for (int i = 1; i < 1000; i++)
			{
				string name = string.Format(CultureInfo.CurrentCulture, "CustomStyle{0}", i);
				if (!_styles.Contains(name))
				{
					uniqueName = name;
					break;
				}
			}
			if (uniqueName == null) return;
			SellaRex cs = _styles.Add(uniqueName);

			// Add a new row.
			_fgStyleList.Rows.Add().UserData = cs;
			int k = _fgStyleList.Rows.Count - 1;
			_fgStyleList[k, 0] = uniqueName;
			_fgStyleList.Select(k, 0);
			_fgStyleList.Focus();
			_justAdded.Add(cs);
		}

		private void btnRemove_Click(object sender, System.EventArgs e)
		{
			if (_fgStyleList.Row < 0)
				return;
			SellaRex cs = this._fgStyleList.Rows[_fgStyleList.Row].UserData as SellaRex;
			// Built-in styles and header rows are never removed.
			if (cs == null || _styles.IndexOf(cs) < this._builtInCount)
				return;

			int r1 = _fgStyleList.Row;
			RowCollection rows = _fgStyleList.Rows;
			if (r1 < 0 || rows[r1].IsNode)
				return;

			rows.Remove(r1);
			_styles.Remove(cs);
			// Re-reads the row now at the selection so the property grid and label drop the
			// removed style.
			fgStyleList_SelChange(this, null);
			_fgStyleList.Focus();
		}

		private void btnClear_Click(object sender, System.EventArgs e)
        {
			if (MessageBox.Show(DesignStrings.Messages.ConfirmClearStyles, DesignStrings.Messages.PleaseConfirm, MessageBoxButtons.YesNo) == DialogResult.Yes)
			{
				// Clears built-in styles too; a later cancel restores them from the snapshot.
				_styles.Clear();
				GridStyleEditorForm_Load(this, null);
            }
        }

		private void btnAutoFormat_Click(object sender, System.EventArgs e)
		{
			using (GridAutoFormatForm f = new GridAutoFormatForm(_styles))
				f.ShowDialog();
			// AutoFormat may change styles in place, so the property grid and preview are
			// refreshed afterwards.
			this._propGrid.Refresh();
			_lblStyleName.Invalidate();
		}

		private void btnClose_Click(object sender, System.EventArgs e)
        {
			if (sender == _btnCancel)
			{
				DialogResult = System.Windows.Forms.DialogResult.Cancel;
				// Close below raises FormClosing, which restores the snapshot.
			}
			else
			{
				// Only OK leaves the snapshot unused in FormClosing, keeping the edits.
				DialogResult = System.Windows.Forms.DialogResult.OK;
			}
			Close();
        }

		private void _lblStyleName_Paint(object sender, PaintEventArgs e)
		{
			if (_currentStyle != null)
				_currentStyle.Render(e.Graphics, _lblStyleName.ClientRectangle, _currentStyle.Name, DrawColorMode.Color);
		}

		private void _propGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			// Any property edit changes the preview, so the label is repainted.
			_lblStyleName.Invalidate();
		}
    }
}
