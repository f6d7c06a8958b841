/*
 * Builds a diagram node as a WinForms user control: a title label over a borderless grid, wrapped
 * in a panel whose outer edge acts as a resize handle. Each grid row carries its NodeItem in a
 * hidden column, and each NodeItem keeps a link back to its row, so lookups work in both
 * directions. AddItem and RemoveItemAt keep that two-way link in step. BoundNodeVisual fills the
 * grid from an abstract item list and sends clicks, drags and check changes to its DiagramBase
 * host. C1ViewNodeVisual takes a C1DataView from the host's view set, looked up by the search
 * text, and shows one row per view column.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.C1DataExtender;

internal class NodeVisualBase: UserControl
{
	/// <summary>
	/// Each member is a distinct bit, so column sets combine with OR; for example, Checked | Name
	/// is 0x0005.
	/// </summary>
	[Flags]
	protected internal enum NodeColumn
	{
		Checked = 0x0001,
		Icon = 0x0002,
		Name = 0x0004,
		Designing = 0x0008,
	}

	private const string ColumnCheckedKey = "ColumnChecked";
	private const string ColumnIconKey = "ColumnIcon";
	private const string ColumnNameKey = "ColumnName";
	private const string DesigningObjectKey = "DesigningObject";
	private const int ResizeBorderWidth = 10;

	/// <summary>
	/// Set while the check box edit is being committed, so that a nested dirty-state event during
	/// the commit is ignored.
	/// </summary>
	private bool checkedChanging = false;
	private readonly System.Drawing.Color normalBackColor;
	private readonly System.Drawing.Color normalForeColor;
	private readonly System.Drawing.Color activeBackColor;
	private readonly System.Drawing.Color activeForeColor;
	/// <summary>
	/// While above zero, SelectionChanged does not report the selection as an item activation; this
	/// stops selection changes made by code from echoing back to the host.
	/// </summary>
	private int updateCount = 0;

	private System.ComponentModel.IContainer components = null;
	private Label titleLabel;
	private DataGridView columnsGridView;
	private DataGridViewCheckBoxColumn columnChecked;
	private DataGridViewImageColumn columnIcon;
	private DataGridViewTextBoxColumn columnName;
	private DataGridViewTextBoxColumn columnDesigningObject;
	private TableLayoutPanel borderPanel;
	private Panel contentPanel;

	public NodeVisualBase()
	{
		this.InitializeComponent();
		this.BackColor = SystemColors.Control;

		// Must run after InitializeComponent, since the normal colours are read from the label as
		// the designer set them.
		this.normalBackColor = this.titleLabel.BackColor;
		this.normalForeColor = this.titleLabel.ForeColor;
		this.activeBackColor = SystemColors.Highlight;
		this.activeForeColor = SystemColors.HighlightText;
	}

	/// <summary>
	/// Finds the grid column by the key GetColumnName gives for the flag, then reads that cell of
	/// the item's row; gives null for a null item or one not yet added.
	/// </summary>
	internal object GetCellValue(NodeItem item, NodeColumn column)
	{
		if (item == null || item.GetGridRow() == null)
			return null;

		DataGridViewColumn gridColumn= this.columnsGridView.Columns[this.GetColumnName(column)];
		if (gridColumn != null)
			return item.GetGridRow().Cells[gridColumn.Index].Value;
		return null;
	}
	internal void SetCellValue(NodeItem item, NodeColumn column, object value)
	{
		if (item == null || item.GetGridRow() == null)
			return;

		DataGridViewColumn gridColumn= this.columnsGridView.Columns[this.GetColumnName(column)];
		if (gridColumn != null)
			item.GetGridRow().Cells[gridColumn.Index].Value = value;
	}

	/// <summary>
	/// Copies the item's text, checked state, image and font into its row; it does nothing until
	/// AddItem has attached a row, so items may change before they are added.
	/// </summary>
	internal void RefreshRow(NodeItem item)
	{
		if (item == null || item.GetGridRow() == null)
			return;

		this.SetCellValue(item, NodeColumn.Name, item.GetText());
		this.SetCellValue(item, NodeColumn.Checked, item.Checked);
		this.SetCellValue(item, NodeColumn.Icon, item.GetImage());

		item.GetGridRow().Cells[this.GetColumnName(NodeColumn.Name)].Style.Font= item.GetFont();
	}

	/// <summary>
	/// Raising updateCount makes the selection changes below skip SelectionChanged's activation
	/// call, so the host is not told again about an activation it started.
	/// </summary>
	internal void ApplyActiveState(NodeItem item, bool active)
	{
		this.updateCount++;
		try
		{
			if (active)
			{
				this.titleLabel.BackColor = this.GetActiveBackColor();
				this.titleLabel.ForeColor = this.GetActiveForeColor();

				int index= this.IndexOfItem(item);
				if (index != -1)
					this.columnsGridView.Rows[index].Selected = true;
				else
					this.columnsGridView.ClearSelection();

				this.BringToFront();
			}
			else
			{
				this.columnsGridView.ClearSelection();
				this.titleLabel.BackColor = this.GetNormalBackColor();
				this.titleLabel.ForeColor = this.GetNormalForeColor();
			}
		}
		finally
		{			
			this.updateCount--;
		}
	}

	/// <summary>
	/// Tests every flag, the hidden object column included, and ORs in the ones whose grid column
	/// is visible.
	/// </summary>
	protected NodeColumn GetVisibleColumns()
	{
		NodeColumn result = 0;
		foreach (NodeColumn column in Enum.GetValues(typeof(NodeColumn)))
		{
			DataGridViewColumn gridColumn = this.columnsGridView.Columns[this.GetColumnName(column)];
			if (gridColumn.Visible)			
				result |= column;			
		}
		return result;
	}
	
	/// <summary>
	/// Designing is skipped, so the column holding the item objects stays hidden whatever mask is
	/// passed. For example, passing Name shows the name column and hides the check and icon
	/// columns.
	/// </summary>
	protected void SetVisibleColumns(NodeColumn columns)
	{
		foreach (NodeColumn column in Enum.GetValues(typeof(NodeColumn)))
		{
			if(column == NodeColumn.Designing)
				continue;
			DataGridViewColumn gridColumn = this.columnsGridView.Columns[this.GetColumnName(column)];
			gridColumn.Visible = ((column & columns) == 0) ? false : true;
		}
	}

	protected virtual void OnCheckedChanged(NodeItem item, bool value)
	{
	}

	internal virtual void OnMoveStarted(DragTracker tracker)
	{
	}
	internal virtual void OnResizeStarted(LinkDragger dragger)
	{
	}

	protected virtual void OnContextMenuRequested(Point location)
	{
	}

	public int GetRowCount()
	{
		return this.columnsGridView.Rows.Count;
	}

	public NodeItem GetItemAt(int index)
	{
		DataGridViewRow row= this.columnsGridView.Rows[index];
		return row.Cells["DesigningObject"].Value as NodeItem;
	}

	/// <summary>
	/// An item can sit in only one row: one that already has a row is rejected. The new row stores
	/// the item in the hidden column, which GetItemAt reads back.
	/// </summary>
	public void AddItem(NodeItem item)
	{
		if (item == null)
			return;
		if (item.GetGridRow() != null)
			throw new ArgumentException();

		DataGridViewRow row= this.columnsGridView.Rows[this.columnsGridView.Rows.Add()];
		row.Cells["DesigningObject"].Value = item;
		item.SetGridRow(row);
		this.RefreshRow(item);
	}
	/// <summary>
	/// Clears the item's row link and the cell before removing the row, so the item has no dangling
	/// row and can be added again later.
	/// </summary>
	public void RemoveItemAt(int index)
	{
		DataGridViewRow row= this.columnsGridView.Rows[index];

		NodeItem item = row.Cells["DesigningObject"].Value as NodeItem;
		if (item != null)
			item.SetGridRow(null);

		row.Cells["DesigningObject"].Value = null;
		this.columnsGridView.Rows.RemoveAt(index);
	}

	public void RemoveItem(NodeItem item)
	{
		int index= this.IndexOfItem(item);
		if (index != -1)
			this.RemoveItemAt(index);
	}

	public void RemoveAllItems()
	{
		// Walks backwards so that each removal leaves the indices still to be removed unchanged.
		for (int index= this.GetRowCount()-1; index >= 0; index--)		
			this.RemoveItemAt(index);		
	}

	public int IndexOfItem(NodeItem item)
	{
		if (item == null || item.GetGridRow() == null)
			return -1;
		return this.columnsGridView.Rows.IndexOf(item.GetGridRow());
	}

	/// <summary>
	/// Linear scan that returns the first row whose item matches the value by reference, or -1.
	/// </summary>
	public int FindItemIndex(object value)
	{
		if (value == null)
			return -1;
		
		for (int index= 0; index < this.GetRowCount(); index++)
			if (this.GetItemAt(index) != null && this.GetItemAt(index).MatchesValue(value))
				return index;
		return -1;
	}

	protected void SetTitle(string title)
	{
		this.titleLabel.Text= title;
	}

	protected virtual void OnItemActivated(NodeItem item)
	{
	}

	private Color GetNormalBackColor()
	{
		return this.normalBackColor;
	}
	private Color GetNormalForeColor()
	{
		return this.normalForeColor;
	}
	private Color GetActiveBackColor()
	{
		return this.activeBackColor;
	}
	private Color GetActiveForeColor()
	{
		return this.activeForeColor;
	}

	internal System.Drawing.Font GetGridFont()
	{
		return this.columnsGridView.Font;
	}

	private string GetColumnName(NodeColumn column)
	{
		switch (column)
		{
		case NodeColumn.Checked:	return ColumnCheckedKey;
		case NodeColumn.Icon:	return ColumnIconKey;
		case NodeColumn.Name:	return ColumnNameKey;
		case NodeColumn.Designing:	return DesigningObjectKey;
		default:	return "";
		}
	}

	/// <summary>
	/// Splits the panel into quadrants and measures distance to the nearest vertical and horizontal
	/// edge. In a 164x124 panel, (5,60) gives dx=5 and dy=60, so the side edge is nearer and dy
	/// exceeds 10: Left. (3,4) is within 10 on both axes: TopLeft. (80,60) is nearer the top and dx
	/// exceeds 10, so it falls through to Top.
	/// </summary>
	private ResizeZone HitTest(Point location)
	{
		Control panel = borderPanel;
		int halfWidth= panel.Width/2;
		int halfHeight= panel.Height/2;
		bool left = (location.X < halfWidth);
		bool top = (location.Y < halfHeight);
		int distanceX = (left) ? location.X : (panel.Width - location.X);
		int distanceY = (top) ? location.Y : (panel.Height - location.Y);
		bool nearSide = (distanceX < distanceY);
		bool horizontal = nearSide || !(distanceX > ResizeBorderWidth);
		bool vertical = !nearSide || !(distanceY > ResizeBorderWidth);
		if (vertical)
		{
			if (horizontal)
			{
				if (left)
				{
					if (top)
						return ResizeZone.TopLeft;
				}
				if (!left)
				{
					if (top)
						return ResizeZone.TopRight;
				}
				if (left && !top)
					return ResizeZone.BottomLeft;
				return ResizeZone.BottomRight;
			}
		}
		if (!vertical)
		{
			if (horizontal)
			{				
				if (!left)
					return ResizeZone.Right;
				return ResizeZone.Left;
			}
		}
		if (!top)
			return ResizeZone.Bottom;
		return ResizeZone.Top;
	}
	private static Cursor GetResizeCursor(ResizeZone zone)
	{
		switch (zone)
		{
		case ResizeZone.Left:
		case ResizeZone.Right:	return Cursors.SizeWE;
		case ResizeZone.Bottom:
		case ResizeZone.Top:	return Cursors.SizeNS;
		case ResizeZone.TopLeft:
		case ResizeZone.BottomRight:	return Cursors.SizeNWSE;
		case ResizeZone.TopRight:
		case ResizeZone.BottomLeft:	return Cursors.SizeNESW;
		}
		return Cursors.Default;
	}

	/// <summary>
	/// CommitEdit pushes the new check box value into the cell at once, so the value read next is
	/// the toggled state and not the old one. A non-bool value counts as unchecked.
	/// </summary>
	private void columnsGridView_CurrentCellDirtyStateChanged(object sender, EventArgs e)
	{
		DataGridViewCell cell= this.columnsGridView.CurrentCell;
		if (cell.OwningColumn.Name == ColumnCheckedKey)
		{
			if (!this.checkedChanging)
			{
				this.checkedChanging = true;
				try
				{
					this.columnsGridView.CommitEdit(DataGridViewDataErrorContexts.Commit);

					NodeItem item= cell.OwningRow.Cells[DesigningObjectKey].Value as NodeItem;
					if (item != null)
					{
						object value= cell.Value;
						bool isChecked= (value is bool) ? (bool) value : false;
						this.OnCheckedChanged(item, isChecked);
					}
				}
				finally
				{
					this.checkedChanging= false;
				}
			}
		}
	}

	/// <summary>
	/// Activating with null selects the node's own source. The point is turned from label to
	/// control coordinates, and the label's mouse capture is released before the drag tracker is
	/// handed over.
	/// </summary>
	private void titleLabel_MouseDown(object sender, MouseEventArgs e)
	{
		this.OnItemActivated(null);
		
		if (e.Button == MouseButtons.Left && e.Clicks == 1)
		{
			Point location= this.PointToClient(this.titleLabel.PointToScreen(e.Location));
			DragTracker tracker= new DragTracker(this, location);
			this.titleLabel.Capture = false;
			this.OnMoveStarted(tracker);
		}
	}
	/// <summary>
	/// With MultiSelect off and full-row selection, at most one row is selected; no selection
	/// activates null, which selects the node's source.
	/// </summary>
	private void columnsGridView_SelectionChanged(object sender, EventArgs e)
	{
		if (this.updateCount > 0)
			return;
		this.updateCount++;
		try
		{
			DataGridViewRow row = null;
			if (this.columnsGridView.SelectedRows.Count > 0)
				row = this.columnsGridView.SelectedRows[0];

			NodeItem item= null;
			if (row != null)
				item = row.Cells[DesigningObjectKey].Value as NodeItem;

			this.OnItemActivated(item);
		}
		finally
		{
			this.updateCount--;
		}
	}

	/// <summary>
	/// A single right click on the title asks for a context menu at the click point, in this
	/// control's coordinates.
	/// </summary>
	private void titleLabel_MouseUp(object sender, MouseEventArgs e)
	{
		if (e.Button == MouseButtons.Right && e.Clicks == 1)
		{
			Point location= this.PointToClient(this.titleLabel.PointToScreen(e.Location));
			this.OnContextMenuRequested(location);
		}
	}

	/// <summary>
	/// A single left click on the border picks a resize zone from the hit test and passes a
	/// LinkDragger built with the matching cursor to OnResizeStarted.
	/// </summary>
	private void borderPanel_MouseDown(object sender, MouseEventArgs e)
	{
		this.OnItemActivated(null);
		
		if (e.Button == MouseButtons.Left && e.Clicks == 1)
		{
			ResizeZone zone= this.HitTest(e.Location);
			if (zone != ResizeZone.None)
			{
				LinkDragger dragger= new LinkDragger(this, zone, NodeVisualBase.GetResizeCursor(zone));
				this.borderPanel.Capture = false;
				this.OnResizeStarted(dragger);
			}
		}
	}

	private void borderPanel_MouseLeave(object sender, EventArgs e)
	{
		this.borderPanel.Cursor = Cursors.Default;
	}
	/// <summary>
	/// Updates the cursor on every move, so it shows the resize direction for the zone under the
	/// pointer.
	/// </summary>
	private void borderPanel_MouseMove(object sender, MouseEventArgs e)
	{
		this.borderPanel.Cursor = NodeVisualBase.GetResizeCursor(this.HitTest(e.Location));
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && (this.components != null))
			this.components.Dispose();
		base.Dispose(disposing);
	}

	/// <summary>
	/// The name column fills the remaining width and is read-only, so the only user edit is the
	/// check box column. Column headers and row headers are hidden. The DesigningObject column is
	/// hidden and holds the NodeItem for each row.
	/// </summary>
	private void InitializeComponent()
	{
		this.titleLabel = new System.Windows.Forms.Label();
		this.columnsGridView = new System.Windows.Forms.DataGridView();
		this.columnChecked = new System.Windows.Forms.DataGridViewCheckBoxColumn();
		this.columnIcon = new System.Windows.Forms.DataGridViewImageColumn();
		this.columnName = new System.Windows.Forms.DataGridViewTextBoxColumn();
		this.columnDesigningObject = new System.Windows.Forms.DataGridViewTextBoxColumn();
		this.borderPanel = new System.Windows.Forms.TableLayoutPanel();
		this.contentPanel = new System.Windows.Forms.Panel();
		((System.ComponentModel.ISupportInitialize)(this.columnsGridView)).BeginInit();
		this.borderPanel.SuspendLayout();
		this.contentPanel.SuspendLayout();
		this.SuspendLayout();
		// 
		// titleLabel
		// 
		this.titleLabel.BackColor = System.Drawing.SystemColors.ControlDark;
		this.titleLabel.Dock = System.Windows.Forms.DockStyle.Top;
		this.titleLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		this.titleLabel.ForeColor = System.Drawing.SystemColors.ControlLightLight;
		this.titleLabel.Location = new System.Drawing.Point(0, 0);
		this.titleLabel.Name = "titleLabel";
		this.titleLabel.Size = new System.Drawing.Size(156, 22);
		this.titleLabel.TabIndex = 0;
		this.titleLabel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.titleLabel_MouseDown);
		this.titleLabel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.titleLabel_MouseUp);
		// 
		// columnsGridView
		// 
		this.columnsGridView.AllowUserToAddRows = false;
		this.columnsGridView.AllowUserToDeleteRows = false;
		this.columnsGridView.AllowUserToResizeColumns = false;
		this.columnsGridView.AllowUserToResizeRows = false;
		this.columnsGridView.BackgroundColor = System.Drawing.SystemColors.Window;
		this.columnsGridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
		this.columnsGridView.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
		this.columnsGridView.ColumnHeadersVisible = false;
		this.columnsGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.columnChecked,
			this.columnIcon,
			this.columnName,
			this.columnDesigningObject});
		this.columnsGridView.Dock = System.Windows.Forms.DockStyle.Fill;
		this.columnsGridView.Location = new System.Drawing.Point(0, 22);
		this.columnsGridView.MultiSelect = false;
		this.columnsGridView.Name = "columnsGridView";
		this.columnsGridView.RowHeadersVisible = false;
		this.columnsGridView.RowTemplate.Height = 18;
		this.columnsGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
		this.columnsGridView.Size = new System.Drawing.Size(156, 94);
		this.columnsGridView.TabIndex = 1;
		this.columnsGridView.Text = "dataGridView1";
		this.columnsGridView.CurrentCellDirtyStateChanged += new System.EventHandler(this.columnsGridView_CurrentCellDirtyStateChanged);
		this.columnsGridView.SelectionChanged += new System.EventHandler(this.columnsGridView_SelectionChanged);
		// 
		// columnChecked
		// 
		this.columnChecked.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
		this.columnChecked.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
		this.columnChecked.HeaderText = "ColumnChecked";
		this.columnChecked.Name = "ColumnChecked";
		this.columnChecked.Width = 20;
		// 
		// columnIcon
		// 
		this.columnIcon.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
		this.columnIcon.HeaderText = "ColumnIcon";
		this.columnIcon.Name = "ColumnIcon";
		this.columnIcon.Width = 20;
		// 
		// columnName
		// 
		this.columnName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
		this.columnName.HeaderText = "ColumnName";
		this.columnName.Name = "ColumnName";
		this.columnName.ReadOnly = true;
		// 
		// columnDesigningObject
		// 
		this.columnDesigningObject.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
		this.columnDesigningObject.HeaderText = "DesigningObject";
		this.columnDesigningObject.Name = "DesigningObject";
		this.columnDesigningObject.Visible = false;
		// 
		// borderPanel
		// 
		this.borderPanel.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.OutsetDouble;
		this.borderPanel.ColumnCount = 1;
		this.borderPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
		this.borderPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
		this.borderPanel.Controls.Add(this.contentPanel, 0, 0);
		this.borderPanel.Dock = System.Windows.Forms.DockStyle.Fill;
		this.borderPanel.Location = new System.Drawing.Point(0, 0);
		this.borderPanel.Margin = new System.Windows.Forms.Padding(0);
		this.borderPanel.Name = "borderPanel";
		this.borderPanel.RowCount = 1;
		this.borderPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
		this.borderPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
		this.borderPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
		this.borderPanel.Size = new System.Drawing.Size(164, 124);
		this.borderPanel.TabIndex = 2;
		this.borderPanel.MouseLeave += new System.EventHandler(this.borderPanel_MouseLeave);
		this.borderPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.borderPanel_MouseDown);
		this.borderPanel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.borderPanel_MouseMove);
		// 
		// contentPanel
		// 
		this.contentPanel.Controls.Add(this.columnsGridView);
		this.contentPanel.Controls.Add(this.titleLabel);
		this.contentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
		this.contentPanel.Location = new System.Drawing.Point(4, 4);
		this.contentPanel.Margin = new System.Windows.Forms.Padding(1);
		this.contentPanel.Name = "panel1";
		this.contentPanel.Size = new System.Drawing.Size(156, 116);
		this.contentPanel.TabIndex = 2;
		// 
		// NodeVisualBase
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.Controls.Add(this.borderPanel);
		this.Margin = new System.Windows.Forms.Padding(1);
		this.Name = "DiagramNodeVisualBase";
		this.Size = new System.Drawing.Size(164, 124);
		((System.ComponentModel.ISupportInitialize)(this.columnsGridView)).EndInit();
		this.borderPanel.ResumeLayout(false);
		this.contentPanel.ResumeLayout(false);
		this.ResumeLayout(false);
	}
}

/// <summary>
/// Connects the grid to a data source and a DiagramBase host. Subclasses supply the items, the
/// title and how to clear the cached source, and the host receives drags, selections and menu
/// requests.
/// </summary>
internal abstract class BoundNodeVisual: NodeVisualBase
{
	private readonly DiagramBase diagram;
	private string searchText = "";

	protected internal BoundNodeVisual(DiagramBase diagram)
	{
		if (diagram == null)
			throw new ArgumentNullException();
		this.diagram = diagram;

		// Shows only the key column the subclass names; this calls the subclass override before
		// the subclass constructor body has run.
		this.SetVisibleColumns(this.GetKeyColumn());
	}

	public string GetSearchText()
	{
		return this.searchText;
	}
	/// <summary>
	/// Stores the result of StringHelper.b and reloads only when it differs from the current value,
	/// so setting the same text twice does no work.
	/// </summary>
	public void SetSearchText(string text)
	{
		string normalized = StringHelper.b(text);
		if (this.searchText != normalized)
		{
			this.searchText = normalized;
			this.Refresh();
		}
	}

	/// <summary>
	/// Hides Control.Refresh, so it runs only when called through a BoundNodeVisual-typed
	/// reference. It drops the cached source first so ReloadItems fetches it again.
	/// </summary>
	public new void Refresh()
	{
		this.ClearSource();
		this.ReloadItems();
	}

	protected internal DiagramBase GetDiagramHost()
	{
		return this.diagram;
	}

	internal abstract object GetSource();
	protected abstract string GetSourceName();
	protected abstract NodeVisualBase.NodeColumn GetKeyColumn();

	protected internal abstract bool MatchesSource(object source);
	protected abstract void ClearSource();

	protected override void OnCheckedChanged(NodeItem item, bool value)
	{
		this.ApplyItemState(item, value);
	}
	protected abstract void ApplyItemState(NodeItem item, bool value);

	internal override void OnMoveStarted(DragTracker tracker)
	{
		this.GetDiagramHost().BeginNodeDrag(tracker);
	}
	internal override void OnResizeStarted(LinkDragger dragger)
	{
		this.GetDiagramHost().BeginLinkDrag(dragger);
	}

	protected override void OnLocationChanged(EventArgs e)
	{
		base.OnLocationChanged(e);

		if (this.GetDiagramHost() != null)
			this.GetDiagramHost().OnNodeHidden(this);
	}
	protected override void OnSizeChanged(EventArgs e)
	{
		base.OnSizeChanged(e);
		
		if (this.GetDiagramHost() != null)
			this.GetDiagramHost().OnNodeDetached(this);
	}

	/// <summary>
	/// A null item comes from a click on the title, the border or an empty selection, and it
	/// selects the node's source object; otherwise the row item's value is selected.
	/// </summary>
	protected override void OnItemActivated(NodeItem item)
	{
		object selected = null;
		if (item == null)
			selected = this.GetSource();
		else
			selected = item.GetValue();

		this.GetDiagramHost().SelectAndNotify(selected);
	}

	/// <summary>
	/// Turns the point from this control's coordinates to screen coordinates, then into the host's
	/// diagram panel coordinates.
	/// </summary>
	protected override void OnContextMenuRequested(Point location)
	{
		this.GetDiagramHost().ShowContextMenu(this.GetDiagramHost().GetDiagramPanel().PointToClient(this.PointToScreen(location)));
	}

	public void ReloadItems()
	{
		this.SetTitle(this.GetSourceName());
		this.PopulateItems();
	}

	/// <summary>
	/// Rebuilds every row: all old rows and item links are removed first, then one item is created
	/// and added for each source.
	/// </summary>
	private void PopulateItems()
	{
		this.RemoveAllItems();

		IList sources= this.GetItems();
		foreach (object source in sources)
		{
			NodeItem item= this.CreateItem(source);
			this.AddItem(item);
		}
	}

	protected abstract IList GetItems();

	protected abstract NodeItem CreateItem(object source);
}


internal class C1ViewNodeVisual: BoundNodeVisual
{

	/// <summary>
	/// Cached result of the lookup by search text; ClearSource resets it so the next GetView looks
	/// it up again.
	/// </summary>
	private C1DataView view;

	internal C1ViewNodeVisual(DataViewSetEditor editor) : base(editor)
	{
	}

	internal new DataViewSetEditor GetDiagramHost()
	{
		return base.GetDiagramHost() as DataViewSetEditor;
	}

	/// <summary>
	/// Looks up the view by the current search text on first use after a clear, then keeps
	/// returning the cached result.
	/// </summary>
	public C1DataView GetView()
	{
		if (this.view == null)
			this.view = this.GetDiagramHost().GetViewSet().Views[this.GetSearchText()];
		return this.view;
	}

	internal override object GetSource()
	{
		return this.GetView();
	}
	protected override string GetSourceName()
	{
		return this.GetSearchText();
	}
	protected override NodeVisualBase.NodeColumn GetKeyColumn()
	{
		return NodeVisualBase.NodeColumn.Name;
	}

	protected internal override bool MatchesSource(object source)
	{
		return (object) this.GetView() == source;
	}

	protected override void ClearSource()
	{
		this.view = null;
	}

	protected override void ApplyItemState(NodeItem item, bool value)
	{
	}

	protected override IList GetItems()
	{
		// Copies the view's columns into an ArrayList, or returns an empty array when no view is
		// found, so the node then shows no rows.
		return (this.GetView() != null) ? (IList) (new ArrayList(this.GetView().Columns)) : (new object[0]);
	}

	/// <summary>
	/// Sets the display text before the cell is added; the row refresh this triggers does nothing
	/// until AddItem attaches a row.
	/// </summary>
	protected override NodeItem CreateItem(object source)
	{
		ColumnCell cell= new ColumnCell(this);

		if (source is C1ViewColumn)
			cell.SetDisplayText(((C1ViewColumn) source).ColumnName);

		return cell;
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && (this.components != null))
			this.components.Dispose();
		base.Dispose(disposing);
	}
	private void InitializeComponent()
	{
		this.components = new System.ComponentModel.Container();
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
	}

	private System.ComponentModel.IContainer components;
}

/// <summary>
/// Row model for one grid line. Its owner supplies the visual, and gridRow is set only by AddItem
/// and cleared by RemoveItemAt.
/// </summary>
internal abstract class NodeItem
{
	public const string WildcardValue = "*";

	private readonly BoundNodeVisual owner;
	private DataGridViewRow gridRow;
	private string displayText = "";

	protected NodeItem(BoundNodeVisual owner)
	{
		if (owner == null)
			throw new ArgumentNullException();
		this.owner = owner;
	}

	public virtual string GetDisplayText()
	{
		return this.displayText;
	}
	/// <summary>
	/// The result of StringHelper.b is stored, and the owner's row refreshed, only when it differs
	/// from the current text.
	/// </summary>
	public virtual void SetDisplayText(string text)
	{
		string normalized = StringHelper.b(text);
		if (this.displayText != normalized)
		{
			this.displayText = normalized;
			this.Refresh();
		}
	}

	public virtual void Refresh()
	{
		((NodeVisualBase) this.GetOwner()).RefreshRow(this);
	}

	/// <summary>
	/// Uses object reference equality, so two separately boxed but equal values do not match.
	/// </summary>
	internal bool MatchesValue(object value)
	{
		return value != null && value == this.GetValue();
	}

	internal BoundNodeVisual GetOwner()
	{
		return this.owner;
	}

	public abstract bool Checked
	{
		get;
	}
	public abstract Image GetImage();
	public abstract string GetText();
	public abstract Font GetFont();
	public abstract object GetValue();

	internal DataGridViewRow GetGridRow()
	{
		return this.gridRow;
	}
	internal void SetGridRow(DataGridViewRow row)
	{
		this.gridRow = row;
	}
}
