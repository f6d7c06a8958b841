using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

using C1.Util.Licensing;
using C1.Olap;
using C1.Win.Olap.Localization;

namespace C1.Win.Olap
{
	/// <summary>
	/// The C1OlapPanel control provides a user interface for interactively transforming a regular data table or dataset into
	/// an Online Analytic Processing (Olap) table.
	/// </summary>
	[ComplexBindingProperties("DataSource", "DataMember")]
	[LicenseProvider()]
	[
	DefaultProperty("DataSource"),
	ToolboxItem(true),
	ToolboxBitmap(typeof(C1OlapPanel), "C1OlapPanel.png"), 
	Designer(typeof(C1.Win.Olap.Design.C1OlapPanelDesigner)),
	C1Description("C1OlapPanel", "Provides a user interface for interactively transforming regular data tables into Olap pivot tables.")
	]
	public partial class C1OlapPanel : C1BasePanel, ISupportInitialize
	{
		//-----------------
		// fields
		//-----------------
		C1OlapEngine _OlapEngine;
		/// <summary>
		/// Bound source as given by the caller; the engine gets only the resolved list, or null
		/// while initializing.
		/// </summary>
		object _dataSource;
		string _dataMember;
		/// <summary>
		/// Nesting depth of BeginInit calls; binding is resolved only when this falls back to zero
		/// or below.
		/// </summary>
		int _initializing;
		/// <summary>
		/// Control a drag started from, set only for the span of DoDragDrop, so drag-enter can tell
		/// a copy from a move.
		/// </summary>
		Control _dragSource;
		/// <summary>
		/// Last view definition reported, so ViewDefinitionChanged fires only when the text
		/// actually differs.
		/// </summary>
		string _viewDefinition;
		/// <summary>
		/// Last drag cursor shown by drag-enter; its handle is destroyed once a newer one replaces it.
		/// </summary>
		Cursor _dragCursor;


		#region ** Dialogs support

		/// <summary>
		/// Shows the control's About Box.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ShowAboutBox()
		{
			ProviderInfo.ShowAboutBox(this);
		}

		#endregion

		//-----------------
		// ctor
		//-----------------
		/// <summary>
		/// Initializes a new instance of the C1OlapPanel control.
		/// </summary>
		public C1OlapPanel()
		{
			// Validation runs before any child control or engine is built.
			C1.Util.Licensing.ProviderInfo.Validate(typeof(C1OlapPanel), this);

			RadInitializeComponent();
			_dataMember = string.Empty;
			_OlapEngine = new C1.Olap.C1OlapEngine();
			// The engine is created before the panels are bound, since each panel binds to one of
			// its field lists.
			_OlapEngine.Updating += new EventHandler(OnOlapEngineUpdating);
			_OlapEngine.Updated += new EventHandler(OnOlapEngineUpdated);
			_OlapEngine.LoadedFields += new EventHandler(OnOlapEngineLoadedFields);

			// initialize Olap panels
			this._fields.SetDataSource(_OlapEngine.Fields);
			this.radPanelRowFields.SetDataSource(_OlapEngine.RowFields);
			this.radPanelColumnFields.SetDataSource(_OlapEngine.ColumnFields);
			this._valueFields.SetDataSource(_OlapEngine.ValueFields);
			this.radPanelFilterFields.SetDataSource(_OlapEngine.FilterFields);
			// The available-fields list and the four area lists share the same drag, drop and
			// Delete-key handlers.
			foreach (FieldListPanel rp in new FieldListPanel[] {
				this._fields, 
				this.radPanelFilterFields, 
				this.radPanelRowFields, 
				this.radPanelColumnFields, 
				this._valueFields
			})
			{
				FieldCheckListBox obp = rp.GetFieldListBox();
				obp.AddDragStartedHandler(new MouseEventHandler(OnListBoxMouseDown));
				obp.DragEnter += new DragEventHandler(OnListBoxDragEnter);
				obp.DragDrop += new DragEventHandler(OnListBoxDragDrop);
				obp.DragLeave += new EventHandler(OnListBoxDragLeave);
				obp.KeyDown += new KeyEventHandler(OnFieldsListKeyDown);
			}


			// The cube tree starts drags through ItemDrag rather than mouse-down, but drops onto
			// it use the same handlers as the lists.
			_cubeFields.GetTreeView().ItemDrag += new ItemDragEventHandler(OnCubeListItemDrag);
			_cubeFields.GetTreeView().DragEnter += new DragEventHandler(OnListBoxDragEnter);
			_cubeFields.GetTreeView().DragDrop += new DragEventHandler(OnListBoxDragDrop);
			_cubeFields.GetTreeView().DragLeave += new EventHandler(OnListBoxDragLeave);
			_cubeFields.GetTreeView().KeyDown += new KeyEventHandler(OnFieldsListKeyDown);


			this.GiveFeedback += new GiveFeedbackEventHandler(OnGiveFeedback);

			_OlapEngine.UpdateProgressChanged += new EventHandler<ProgressChangedEventArgs>(OnUpdateProgressChanged);
			// Second Updated handler, paired with the progress handler, turns the control back on
			// after it was disabled during an update.
			_OlapEngine.Updated += new EventHandler(OnUpdateOlapEngineUpdated);
		}
		void ISupportInitialize.BeginInit()
		{
			// Engine updates are held for the whole designer initialization, so property setters
			// do not each trigger a rebuild.
			_initializing++;
			this.OlapEngine.BeginUpdate();
		}
		void ISupportInitialize.EndInit()
		{
			_initializing--;
			// Binding waits for the outermost EndInit, because BindingContext can only resolve the
			// data member once both DataSource and DataMember are set.
			if (_initializing <= 0)
			{
				SetDataSource(this.DataSource, this.DataMember);
			}
			// EndUpdate runs after the source is bound, so the engine rebuilds once with the final
			// source.
			this.OlapEngine.EndUpdate();
		}


		//-----------------
		// api
		//-----------------

		// * data to be analyzed

		/// <summary>
		/// Gets or sets the object that contains the data to be analyzed.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[AttributeProvider(typeof(IListSource))]
		[C1Description("C1OlapPanel.DataSource", "Gets or sets the object that contains the data to be analyzed.")]
		[TypeConverter("System.Windows.Forms.Design.DataSourceConverter, System.Design")]
		[DefaultValue(null)]
		public object DataSource
		{
			get 
			{ 
				return _dataSource; 
			}
			set
			{
				// Clearing the source also clears the member, so a stale member is never carried
				// over to a new source.
				SetDataSource(value, value == null ? string.Empty : _dataMember);
			}
		}
		/// <summary>
		/// Gets or sets the specific list in a DataSource object to be analyzed.
		/// </summary>
		[C1Description("C1OlapPanel.DataMember", "Gets or sets the specific list in a DataSource object to be analyzed.")]
		[DefaultValue("")]
		[Editor("System.Windows.Forms.Design.DataMemberListEditor, System.Design", typeof(System.Drawing.Design.UITypeEditor))]
		public string DataMember
		{
			get
			{
				return _dataMember;
			}
			set
			{
				SetDataSource(_dataSource, value);
			}
		}
		void SetDataSource(object value, string dataMember)
		{
			// Change is measured before assignment; setting the same pair again rebinds the engine
			// but raises no DataSourceChanged.
			bool fChanged = _dataSource != value || _dataMember != dataMember;
			_dataSource = value;
			_dataMember = dataMember;
			// While initializing, or with a null source, the engine is handed null instead of a
			// partly configured list.
			if (value != null && _initializing <= 0)
			{
				BindingMemberInfo bmi = new BindingMemberInfo(dataMember);
				// The cast assumes the binding resolves to a CurrencyManager; cm.List is what the
				// engine analyzes, not the raw source.
				CurrencyManager cm = this.BindingContext[value, bmi.BindingMember] as CurrencyManager;
				_OlapEngine.DataSource = cm.List;
			}
			else
			{
				_OlapEngine.DataSource = null;
			}
			if (fChanged)
			{
				OnDataSourceChanged(EventArgs.Empty);
			}
		}

		// * analysis definition

		/// <summary>
		/// Gets or sets the view definition, expressed as an Xml string.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public string ViewDefinition
		{
			get { return OlapEngine.ViewDefinition; }
			set { OlapEngine.ViewDefinition = value; }
		}
		/// <summary>
		/// Gets or sets the type of total rows to include in the output table.
		/// </summary>
		[C1Description("C1OlapPanel.ShowTotalsRows", "Gets or sets the type of total rows to include in the output table.")]
		[DefaultValue(ShowTotals.GrandTotals)]
		public ShowTotals ShowTotalsRows
		{
			get { return OlapEngine.ShowTotalsRows; }
			set { OlapEngine.ShowTotalsRows = value; }
		}
		/// <summary>
		/// Gets or sets the type of total columns to include in the output table.
		/// </summary>
		[DefaultValue(ShowTotals.GrandTotals)]
		[C1Description("C1OlapPanel.ShowTotalsColumns", "Gets or sets the type of total columns to include in the output table.")]
		public ShowTotals ShowTotalsColumns
		{
			get { return OlapEngine.ShowTotalsColumns; }
			set { OlapEngine.ShowTotalsColumns = value; }
		}
		/// <summary>
		/// Gets or sets a value indicating whether the output table should include total rows.
		/// </summary>
		/// <remarks>
		/// Obsolete; please use the <see cref="ShowTotalsRows"/> property instead.
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Obsolete("Please use ShowTotalsRows instead")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ShowTotalsRow
		{
			get { return OlapEngine.ShowTotalsRow; }
			set { OlapEngine.ShowTotalsRow = value; }
		}
		/// <summary>
		/// Gets or sets a value indicating whether the output table should include total columns.
		/// </summary>
		/// <remarks>
		/// Obsolete; please use the <see cref="ShowTotalsColumns"/> property instead.
		/// </remarks>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Obsolete("Please use ShowTotalsColumns instead")]
		[Browsable(false)]
		public bool ShowTotalsColumn
		{
			get { return OlapEngine.ShowTotalsColumn; }
			set { OlapEngine.ShowTotalsColumn = value; }
		}
		/// <summary>
		/// Gets or sets a value indicating whether the output table should display zeros or empty cells.
		/// </summary>
		[DefaultValue(true)]
		[C1Description("C1OlapPanel.ShowZeros", "Whether to display zero values or leave the cells empty.")]
		public bool ShowZeros
		{
			get { return OlapEngine.ShowZeros; }
			set { OlapEngine.ShowZeros = value; }
		}

		// * associated objects

		/// <summary>
		/// Gets the output table.
		/// </summary>
		[Browsable(false)]
		public DataTable OlapTable
		{
			get { return OlapEngine.OlapTable; }
		}
		/// <summary>
		/// Gets the Olap default view.
		/// </summary>
		[Browsable(false)]
		public IBindingList OlapDefaultView
		{
			get { return OlapEngine.OlapDefaultView; }
		}
		/// <summary>
		/// Gets the <see cref="C1OlapEngine"/> that is associated with this control.
		/// </summary>
		[Browsable(false)]
		public C1OlapEngine OlapEngine
		{
			get { return _OlapEngine; }
		}

		// events

		/// <summary>
		/// Occurs before the output table is updated.
		/// </summary>
		[C1Description("C1OlapPanel.Updating", "Occurs before the output table is updated")]
		public event EventHandler Updating;
		/// <summary>
		/// Raises the <see cref="Updating"/> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnUpdating(EventArgs e)
		{
			Invalidate();
			// Runs before the cancel check, so a cancelled update still repaints and still reports
			// a changed view definition.
			this.OnViewDefinitionChanged(e);

			// A cancelled async update does not raise Updating to subscribers.
			if (e is System.ComponentModel.AsyncCompletedEventArgs &&
				(e as System.ComponentModel.AsyncCompletedEventArgs).Cancelled)
				return;

			if (Updating != null) Updating(this, e);
		}

		/// <summary>
		/// Occurs after the output table has been updated.
		/// </summary>
		[C1Description("C1OlapPanel.Updated", "Occurs after the output table has been updated")]
		public event EventHandler Updated;
		/// <summary>
		/// Raises the <see cref="Updated"/> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnUpdated(EventArgs e)
		{
			// Cancelled async updates are not reported as completed.
			if (e is System.ComponentModel.AsyncCompletedEventArgs &&
				(e as System.ComponentModel.AsyncCompletedEventArgs).Cancelled)
				return;

			if (Updated != null) Updated(this, e);
		}

		/// <summary>
		/// Occurs after the fields have been loaded.
		/// </summary>
		[C1Description("C1OlapPanel.OnLoadedFields", "Occurs after the fields have been loaded")]
		public event EventHandler LoadedFields;
		/// <summary>
		/// Raises the <see cref="LoadedFields"/> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnLoadedFields(EventArgs e)
		{
			if (LoadedFields != null) LoadedFields(this, e);
		}

		/// <summary>
		/// Occurs when the value of the ViewDefinition property changes.
		/// </summary>
		[C1Description("C1OlapPanel.ViewDefinitionChanged", "Occurs when the value of the ViewDefinition property changes.")]
		public event EventHandler ViewDefinitionChanged;
		/// <summary>
		/// Raises the <see cref="ViewDefinitionChanged"/> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnViewDefinitionChanged(EventArgs e)
		{
			// call this method only when the view changes
			string curView = ViewDefinition;
			// Plain string comparison; equal XML text means no event even if the engine was
			// rebuilt.
			if (curView != _viewDefinition)
			{
				_viewDefinition = curView;
				if (ViewDefinitionChanged!=null) ViewDefinitionChanged(this, e);
			}
		}
		/// <summary>
		/// Occurs when the value of the DataSource property changes.
		/// </summary>
		public event EventHandler DataSourceChanged;
		/// <summary>
		/// Raises the <see cref="DataSourceChanged"/> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnDataSourceChanged(EventArgs e)
		{
			if (DataSourceChanged != null) DataSourceChanged(this, e);
		}

		//-----------------
		// event handlers
		//-----------------

		void OnSplitter1SplitterMoved(object sender, SplitterEventArgs e)
		{
			if (this.radSplitContainer1.Focused)
				_fields.Focus();
		}
		void OnFieldsListKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Delete)
			{
				FieldCheckListBox box = sender as FieldCheckListBox;
				// Delete removes the selected field from the list bound to that box; for the cube
				// tree the sender is not a FieldCheckListBox, so nothing happens.
				C1OlapField item = box != null ? box.SelectedItem as C1OlapField : null;
				if (item != null)
				{
					(box.DataSource as C1OlapFieldList).Remove(item);
				}
			}
		}
		void OnListBoxMouseDown(object sender, MouseEventArgs e)
		{
			FieldCheckListBox box = sender as FieldCheckListBox;
			// Assumes the drag starts on a FieldCheckListBox with a selected C1OlapField; a null
			// item would still be passed to DoDragDrop.
			C1OlapField item = box.SelectedItem as C1OlapField;
			_dragSource = box;
			// DoDragDrop blocks until the drop ends, so _dragSource is set exactly for the length
			// of the drag.
			DragDropEffects dde = this.DoDragDrop(item, DragDropEffects.All);
			_dragSource = null;
			// After any accepted drop from the available-fields list, it is repainted so its check
			// marks reflect the moved field.
			if (dde != 0 && box == _fields.GetFieldListBox())
			{
				box.Invalidate();
			}
		}
		void OnCubeListItemDrag(object sender, ItemDragEventArgs e)
		{
			// only drag leaf nodes
			if ((e.Item as TreeNode).Nodes.Count > 0) return;
			// dragging from the cube list
			FieldTreeView box = sender as FieldTreeView;
			// The field travels as the drag data, and the tree is recorded as the source so
			// targets treat the drop as a copy.
			C1OlapField item = (e.Item as TreeNode).Tag as C1OlapField;
			_dragSource = box;
			DragDropEffects dde = this.DoDragDrop(item, DragDropEffects.All);
			_dragSource = null;
			if (dde != 0 && box == _cubeFields.GetTreeView())
			{
				box.Invalidate();
			}
		}
		void OnListBoxDragEnter(object sender, DragEventArgs e)
		{
			FieldCheckListBox box = sender as FieldCheckListBox;
			C1OlapField fld = e.Data.GetData(typeof(C1OlapField)) as C1OlapField;
			// Cube fields may be packaged as ComputedField, so that type is tried when the plain
			// field type is absent.
			if (fld==null && OlapEngine.HasCube)
			{
				fld = e.Data.GetData(typeof(ComputedField)) as ComputedField;
			}
			// Defaults to no drop, so unknown data or an area that already holds the field shows
			// the No cursor.
			e.Effect = DragDropEffects.None;
			if (fld != null)
			{
				// copy, not move, if dragging from the fields list or the cube list
				if (box != null)
				{
					// Dragging from the available-fields list or the cube tree adds a field, so it
					// is a copy, refused if the target already holds it; between areas it is a
					// move.
					if (_dragSource == _fields.GetFieldListBox() || _dragSource == _cubeFields.GetTreeView())
					{
						if (!box.Items.Contains(fld))
							e.Effect = DragDropEffects.Copy;
					}
					else
					{
						e.Effect = DragDropEffects.Move;
					}
					// For cubes, areas accept only compatible kinds (dimensions vs measures), and
					// AllowDrop decides which.
					if (OlapEngine.HasCube && !AllowDrop(fld, box))
					{
						System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.No;
						return;
					}
				}
				// The custom cursor needs the box, so when the target is not a FieldCheckListBox,
				// box is null here.
				Cursor prev = _dragCursor;
				_dragCursor = GetDragCursor(box, fld, e.Effect);
				System.Windows.Forms.Cursor.Current = _dragCursor;
				if (prev != null && prev != System.Windows.Forms.Cursors.No)
					DestroyCursor(prev.Handle);
			}
		}
		void OnListBoxDragDrop(object sender, DragEventArgs e)
		{
			C1OlapField data = e.Data.GetData(typeof(C1OlapField)) as C1OlapField;
			if (data == null && OlapEngine.HasCube)
			{
				data = e.Data.GetData(typeof(ComputedField)) as ComputedField;
			}
			// Checked before the null test; AllowDrop tolerates a null item because the type test
			// on it is false.
			if (OlapEngine.HasCube && !AllowDrop(data, sender as FieldCheckListBox))
			{
				return;
			}
			if (data != null)
			{
				FieldCheckListBox box = sender as FieldCheckListBox;
				// Insertion point comes from the pointer position in the target box.
				int index = box.DropIndex();
				// The remove-and-insert pair below runs inside one engine update, so the pivot is
				// rebuilt once.
				OlapEngine.BeginUpdate();

				// if fields does not contain fld do remove and insert
				C1OlapFieldList fields = box.DataSource as C1OlapFieldList;
				// Dropping back on the available-fields list deactivates the field instead of
				// inserting it, which takes it out of its area.
				if (box == _fields.GetFieldListBox())
				{
					// set as inactive if dropping in the Fields box.
					data.IsActive = false;
				}
				else
				{
					// get existing item index
					int i = fields.IndexOf(data);					
					// item does not exist in this olap panel
					if (i < 0)
					{
						// Inserting into a new area list, per the move effect in drag-enter, is
						// expected to take the field out of its old area.
						fields.Insert(index, data);
					}
					else if (i != index)
					{
						// Example: moving from 1 to drop index 4 in a five-item list; removing
						// item 1 shifts later items up, so it is reinserted at 3.
						if (i < index)
						{
							// compensate for the field being removed first
							index--;
						}
						// item exist in this olap panel
						fields.RemoveAt(i);
						fields.Insert(index, data);
					}
				}
				// ensure the dragged field is selected in its new position
				if (box.Items.Contains(data))
				{
					// Selection follows the field so keyboard Delete and the context menu target
					// it.
					box.SelectedItem = data;
				}
				// Every BeginUpdate here is matched before leaving the block; an exception in
				// between would leave updates held.
				OlapEngine.EndUpdate();
			}
		}
		void OnListBoxContextMenuStripOpening(object sender, CancelEventArgs e)
		{
			Control ctrl = contextMenuStrip1.SourceControl;
			if (ctrl != null)
			{
				bool useContextMenu = false;
				C1OlapFieldList fields = null;
				int index = -1;
				if (ctrl is FieldCheckListBox)
				{
					FieldCheckListBox box = ctrl as FieldCheckListBox;
					index = box.ItemIndexAtCursor();
					if (index > -1)
					{
						// set item index under pointer so that context menu action targets the same item
						box.SelectedIndex = index;
						C1OlapField fld = box.SelectedItem as C1OlapField;
						fields = fld.ParentList;
						// Reordering is offered only inside an area with at least two fields,
						// never in the available-fields list.
						useContextMenu = box != _fields.GetFieldListBox() && fields.Count > 1;
						// Up and To Beginning hide at the top, Down and To End at the bottom, so
						// inserts never go out of range.
						_cmdMoveUp.Visible = useContextMenu && index > 0;
						_cmdMoveDown.Visible = useContextMenu && index < fields.Count - 1;
						_cmdMoveToBeginning.Visible = useContextMenu && index > 0;
						_cmdMoveToEnd.Visible = useContextMenu && index < fields.Count - 1;
						_cmdTopSeparator.Visible = useContextMenu;
						// Each Move To command is hidden for the area the field is already in.
						_cmdMoveToRow.Visible = fields == null || !(fields == this.OlapEngine.RowFields);
						_cmdMoveToColumn.Visible = fields == null || !(fields == this.OlapEngine.ColumnFields);
						_cmdMoveToValue.Visible = fields == null || !(fields == this.OlapEngine.ValueFields);
						_cmdMoveToFilter.Visible = fields == null || !(fields == this.OlapEngine.FilterFields);
						_cmdRemoveField.Visible = fields != null;
						// Move To commands stay visible but are disabled where a cube field kind
						// would be refused.
						_cmdMoveToRow.Enabled = AllowDrop(fld, this.radPanelRowFields);
						_cmdMoveToColumn.Enabled = AllowDrop(fld, this.radPanelColumnFields);
						_cmdMoveToValue.Enabled = AllowDrop(fld, _valueFields);
						_cmdMoveToFilter.Enabled = AllowDrop(fld, this.radPanelFilterFields);
						return;
					}
				}
				else if (ctrl is FieldTreeView)
				{
					FieldTreeView box = ctrl as FieldTreeView;
					// Only leaf nodes hold a field, so the menu opens only for those.
					if (box.SelectedNode != null && box.SelectedNode.Nodes.Count == 0)
					{
						C1OlapField fld = box.SelectedNode.Tag as C1OlapField;
						index = box.SelectedNode.Index;
						fields = fld.ParentList;
						// The cube tree itself never offers reordering.
						useContextMenu = box != _cubeFields.GetTreeView() && fields.Count > 1;
						_cmdMoveUp.Visible = useContextMenu && index > 0;
						_cmdMoveDown.Visible = useContextMenu && index < fields.Count - 1;
						_cmdMoveToBeginning.Visible = useContextMenu && index > 0;
						_cmdMoveToEnd.Visible = useContextMenu && index < fields.Count - 1;
						_cmdTopSeparator.Visible = useContextMenu;
						_cmdMoveToRow.Visible = fields == null || !(fields == this.OlapEngine.RowFields);
						_cmdMoveToColumn.Visible = fields == null || !(fields == this.OlapEngine.ColumnFields);
						_cmdMoveToValue.Visible = fields == null || !(fields == this.OlapEngine.ValueFields);
						_cmdMoveToFilter.Visible = fields == null || !(fields == this.OlapEngine.FilterFields);
						_cmdRemoveField.Visible = fields != null;
						_cmdMoveToRow.Enabled = AllowDrop(fld, this.radPanelRowFields);
						_cmdMoveToColumn.Enabled = AllowDrop(fld, this.radPanelColumnFields);
						_cmdMoveToValue.Enabled = AllowDrop(fld, _valueFields);
						_cmdMoveToFilter.Enabled = AllowDrop(fld, this.radPanelFilterFields);
						return;
					}
				}
			}
			// No field under the pointer: the menu is cancelled rather than shown empty.
			e.Cancel = true;
		}
		void OnListBoxContextMenuClick(object sender, ToolStripItemClickedEventArgs e)
		{
			Control ctrl = contextMenuStrip1.SourceControl;
			if (ctrl != null)
			{
				C1OlapField item = null;
				// All menu actions share one engine update, so the pivot is rebuilt once after the
				// click.
				OlapEngine.BeginUpdate(); 
				if (ctrl is FieldCheckListBox)
				{
					item = (ctrl as FieldCheckListBox).SelectedItem as C1OlapField;
				}
				else
				{
					item = (ctrl as FieldTreeView).SelectedNode.Tag as C1OlapField;
				}
				C1OlapFieldList fields = item.ParentList;
				// move up
				if (e.ClickedItem == _cmdMoveUp)
				{
					int index = fields.IndexOf(item);
					fields.Remove(item);
					// Index is read before removal; Opening hides Up at index 0, so index - 1 is
					// never negative.
					fields.Insert(index - 1, item);
				}
				// move down
				if (e.ClickedItem == _cmdMoveDown)
				{
					int index = fields.IndexOf(item);
					fields.Remove(item);
					// Opening hides Down on the last item, so index + 1 stays within Count after
					// removal.
					fields.Insert(index + 1, item);
				}
				// move to beginning
				if (e.ClickedItem == _cmdMoveToBeginning)
				{
					int index = fields.IndexOf(item);
					fields.Remove(item);
					fields.Insert(0, item);
				}
				// move to end
				if (e.ClickedItem == _cmdMoveToEnd)
				{
					int index = fields.IndexOf(item);
					fields.Remove(item);
					// Count is read after removal, so this appends to the end.
					fields.Insert(fields.Count, item);
				}
				// move to rows
				if (e.ClickedItem == _cmdMoveToRow)
				{
					(OlapEngine.RowFields as Collection<C1OlapField>).Add(item);
				}
				// move to columns
				else if (e.ClickedItem == _cmdMoveToColumn)
				{
					(OlapEngine.ColumnFields as Collection<C1OlapField>).Add(item);
				}
				// move to values
				else if (e.ClickedItem == _cmdMoveToValue)
				{
					(OlapEngine.ValueFields as Collection<C1OlapField>).Add(item);
				}
				// move to filters
				else if (e.ClickedItem == _cmdMoveToFilter)
				{
					(OlapEngine.FilterFields as Collection<C1OlapField>).Add(item);
				}
				// delete item
				else if (e.ClickedItem == _cmdRemoveField)
				{
					item.ParentList.Remove(item);
				}
				// show field settings dialog
				else if (e.ClickedItem == _cmdFieldSettings)
				{
					// Modal dialog, run while engine updates are held; changes are applied on the
					// EndUpdate below.
					new C1OlapFieldDialog(item) { Font = this.Font }.ShowDialog();
				}
				OlapEngine.EndUpdate(); 

				// Repainted and reselected after the engine update, so the field keeps its
				// selection in the new order.
				ctrl.Invalidate();
				// set index as necessary
				if (ctrl is FieldCheckListBox && (ctrl as FieldCheckListBox).Items.Contains(item))
				{
					(ctrl as FieldCheckListBox).SelectedItem = item;
				}
			}
		}
		bool AllowDrop(C1OlapField item, Control ctrl)
		{
			// The box is mapped to its owning panel, because the kind checks below test the panel
			// Name.
			if (ctrl is FieldCheckListBox && OlapEngine.HasCube)
			{
				if (ctrl == this.radPanelRowFields.GetFieldListBox())
					return AllowDrop(item, this.radPanelRowFields);

				if (ctrl == this.radPanelColumnFields.GetFieldListBox())
					return AllowDrop(item, this.radPanelColumnFields);

				if (ctrl == this._valueFields.GetFieldListBox())
					return AllowDrop(item, this._valueFields);

				if (ctrl == this.radPanelFilterFields.GetFieldListBox())
					return AllowDrop(item, this.radPanelFilterFields);
			}

			// Only cube ComputedFields are restricted; plain table fields may go to any area.
			if (item is ComputedField)
			{
				/// filters, rows and column can accept dimension only
				if (ctrl.Name == "_filter" || ctrl.Name == "_rows" || ctrl.Name == "_columns")
				{
					if ((item as ComputedField).GetDimensionType() == DimensionType.Measure ||
						(item as ComputedField).GetDimensionType() == DimensionType.Kpi)
						return false;
				}
				/// Values can accept Measures only
				if (ctrl.Name == "_values")
				{
					if ((item as ComputedField).GetDimensionType() == DimensionType.Hierarchy ||
						(item as ComputedField).GetDimensionType() == DimensionType.Dimension)
						return false;
				}
			}
			return true;
		}
		void OnOlapEngineUpdating(object sender, EventArgs e)
		{
			// All lists are repainted before subscribers hear of the update, so they show the
			// engine's current fields.
			foreach (FieldListPanel rp in new FieldListPanel[] {
				this._fields, 
				this.radPanelFilterFields, 
				this.radPanelRowFields, 
				this.radPanelColumnFields, 
				this._valueFields
			})
			{				
				rp.GetFieldListBox().Invalidate();
			}
			if (OlapEngine.HasCube)
			{
				_cubeFields.GetTreeView().Invalidate();
			}
			OnUpdating(e);
		}
		void OnOlapEngineUpdated(object sender, EventArgs e)
		{
			OnUpdated(e);
		}

		void OnOlapEngineLoadedFields(object sender, EventArgs e)
		{
			OnLoadedFields(e);
		}
		/// <summary>
		/// Connects to an XMLA data source, and displays the related Cube.
		/// </summary>
		/// <param name="cubeName">The Cube to display from the XMLA data source.</param>
		/// <param name="connectionString">The connection string to the XMLA data source.</param>
		public void ConnectCube(string cubeName, string connectionString)
		{
			// Cube mode swaps the flat list for the tree; the list is unbound so it stops tracking
			// engine fields.
			this._fields.Visible = false;
			this._fields.SetDataSource(null);
			OlapEngine.ConnectCube(cubeName, connectionString);
			// The tree is cleared first so items from an earlier cube are not kept.
			this._cubeFields.SetItems(null);
			this._cubeFields.SetItems(_OlapEngine.Fields);
			this._cubeFields.Visible = true;
			OnDataSourceChanged(EventArgs.Empty);
		}
		void OnListBoxDragLeave(object sender, EventArgs e)
		{
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.No;
		}
		void OnGiveFeedback(object sender, GiveFeedbackEventArgs e)
		{
			// Custom cursors from GetDragCursor replace the system drag cursors.
			e.UseDefaultCursors = false;
		}
		Cursor GetDragCursor(FieldCheckListBox page, C1OlapField fld, DragDropEffects dde)
		{
			if (dde == DragDropEffects.None)
			{
				return System.Windows.Forms.Cursors.No;
			}
			// Bitmap holds the field name, the arrow, and the area icon below it, so its size is
			// the sum of all three.
			Size textSize = Size.Empty;
			using (Graphics g = this.CreateGraphics())
			{
				textSize = Size.Ceiling(g.MeasureString(fld.Name, this.Font));
			}
			Cursor c = System.Windows.Forms.Cursors.Arrow;
			Size cursorSize = c.Size;
			// The icon shows which area is targeted; with none set, the delete image is used.
			Image deleteImage = (page.Parent as FieldListPanel).GetIconImage();
			if (deleteImage ==null)
				deleteImage = Properties.Resources.delete;
			int width = textSize.Width + deleteImage.Size.Width + cursorSize.Width;
			int height = textSize.Height + deleteImage.Size.Height + cursorSize.Height;
			using (Bitmap bmp = new Bitmap(width, height))
			{
				using (Graphics g = System.Drawing.Graphics.FromImage(bmp))
				{
					g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
					g.DrawString(fld.Name, this.Font, Brushes.Black, 0, 0);
					// Hotspot sits at the bottom center of the text, with the arrow drawn so its
					// own hotspot falls on that point.
					Point hs = new Point(textSize.Width / 2, textSize.Height);
					Rectangle rc = new Rectangle(hs.X - c.HotSpot.X, hs.Y - c.HotSpot.Y, cursorSize.Width, cursorSize.Height);
					c.Draw(g, rc);
					if (deleteImage != null)
						g.DrawImage(deleteImage, hs.X + cursorSize.Width / 2, hs.Y + 5);
					return CreateCursor(bmp, hs);
				}
			}
		}

		private static Cursor CreateCursor(Bitmap bmp, Point hotSpot)
		{
			CursorIconInfo tmp = new CursorIconInfo();
			// The bitmap becomes an icon handle; its info is copied so the hotspot can be changed
			// and a cursor built.
			IntPtr hIcon = bmp.GetHicon();
			GetIconInfo(hIcon, ref tmp);
			DestroyIcon(hIcon);
			tmp.HotspotX = hotSpot.X;
			tmp.HotspotY = hotSpot.Y;
			// IsIcon false makes CreateIconIndirect treat the hotspot fields as a cursor hotspot.
			tmp.IsIcon = false;
			IntPtr hCursor = CreateIconIndirect(ref tmp);
			DeleteObject(tmp.MaskHandle);
			DeleteObject(tmp.ColorHandle);
			return new Cursor(hCursor);
		}

		[System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "DestroyIcon")]
		private static extern bool DestroyIcon(IntPtr hIcon);
		[System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "DestroyCursor")]
		private static extern bool DestroyCursor(IntPtr hCursor);
		[System.Runtime.InteropServices.DllImport("gdi32.dll", EntryPoint = "DeleteObject")]
		private static extern bool DeleteObject(IntPtr hObject);

		[System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "CreateIconIndirect")]
		private static extern IntPtr CreateIconIndirect(ref CursorIconInfo icon);
		[System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "GetIconInfo")]
		private static extern bool GetIconInfo(IntPtr hIcon, ref CursorIconInfo pIconInfo);


		/// <summary>
		/// Field order and types follow the Win32 ICONINFO layout used by the two calls above.
		/// </summary>
		private struct CursorIconInfo
		{
			public bool IsIcon;
			public int HotspotX;
			public int HotspotY;
			public IntPtr MaskHandle;
			public IntPtr ColorHandle;
		}
		void OnSplitter1SplitterMoved_Engine(object sender, EventArgs e)
		{			
			// Checking Defer Updates holds engine updates; unchecking releases them and rebuilds
			// the pivot once.
			if (_chkDeferUpdates.Checked)
			{
				this.OlapEngine.BeginUpdate();
			}
			else
			{
				this.OlapEngine.EndUpdate();
			}
		}
		void OnUpdateProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			// Input is blocked while an update is in progress; the Updated handler turns it back
			// on.
			this.Enabled = false;
		}
		void OnUpdateOlapEngineUpdated(object sender, EventArgs e)
		{
			this.Enabled = true;
		}
	}
}
