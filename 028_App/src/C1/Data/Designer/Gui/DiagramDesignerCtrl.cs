/*
 * Edits either a diagram of table views and view relations or a database schema of tables and
 * relations, on a scrollable design panel with a property grid below it. Assigning SchemaObject
 * picks the mode, and RefreshEntities then builds one DiagramEntityCtrl child for each table or
 * view. The links between entities are not controls: DrawScheme paints them straight onto the
 * panel. Mouse, keyboard and menu handlers all go through SelectObject, which keeps the shared
 * SelectedObjects list, the property grid and the entity controls in step and repaints only the
 * affected regions. Copy, cut, paste and drag-drop go through the schema designer's table
 * clipboard, and the group-undo helpers bracket paste, drop, delete and add-tables so new
 * composite table fields get unique names.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using C1.Data.SchemaObjects;
using C1.Data.Design;
using C1.Data.Designer.Common;

using C1.Util.Localization;

namespace C1.Data.Designer.Gui
{
	/// <summary>
	/// Runs in one of two modes chosen by bDiagramMode. In diagram mode it works on dgTheDiagram's
	/// TableViews and ViewRelations; in schema mode it works on dgSchemaObject's Tables and
	/// Relations. Positions held in DesignInfo are unscrolled panel coordinates, and control
	/// positions add designPanel.AutoScrollPosition to them.
	/// </summary>
	public class DiagramDesignerCtrl : SchemaItemDesignerBaseCtrl
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ContextMenu mnuEntityContext;
		private System.Windows.Forms.MenuItem menuCopy;
		private System.Windows.Forms.MenuItem menuPasteAction;
		private System.Windows.Forms.MenuItem menuClearDiagram;
		private System.Windows.Forms.MenuItem menuCut;
		private System.Windows.Forms.Button btnAddTables;
		private System.Windows.Forms.ContextMenu mnuDiagramContext;
		private System.Windows.Forms.MenuItem menuCopyKeys;
		private System.Windows.Forms.MenuItem menuClearAll;
		private System.Windows.Forms.MenuItem menuPasteKeys;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuCopyReferences;
		private System.Windows.Forms.ToolBar toolBarAligns;
		private System.Windows.Forms.ToolBarButton btnPointerButton;
		private System.Windows.Forms.ToolBarButton btnTableButton;
		private System.Windows.Forms.ToolBarButton menuRelationButton;
		private System.Windows.Forms.Splitter splitterMain;
		/// <summary>
		/// Hosts only DiagramEntityCtrl children, because FindByEntity casts every child to that
		/// type. It is also the surface that relation links are painted on.
		/// </summary>
		internal System.Windows.Forms.UserControl designPanel;
		internal ObjectInspectorCtrl propertyGrid;
		private System.Windows.Forms.ContextMenu menuAction;
		private System.Windows.Forms.MenuItem menuRemoveKeys;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.Panel panelContainer;
		private System.Windows.Forms.MenuItem menuCutKeys;
		private System.Windows.Forms.MenuItem miInverse;
		/// <summary>
		/// After the SchemaObject setter receives a diagram or a schema, only one of these two
		/// fields is non-null, and bDiagramMode tells which one is in use.
		/// </summary>
		private SchemaObjects.Diagram dgTheDiagram;
		private SchemaObjects.Schema dgSchemaObject;
		/// <summary>
		/// Holds the last hit-test result from MouseDown. menuSelectEntity_Click indexes into it by
		/// menu item position, so its order must match the popup built from it.
		/// </summary>
		private System.Collections.ArrayList relationsAtPointColl;
		/// <summary>
		/// The live multi-selection. It can mix views, tables, relations and fields; the property
		/// grid shows the object passed most recently to SelectObject.
		/// </summary>
		ArrayList selectedObjects = new ArrayList();
		bool bDiagramMode = true;
		/// <summary>
		/// Exposed through StartingEntity. While it is non-null, ConnectingEntities reports that a
		/// relation is being drawn; MouseUp on the panel clears it.
		/// </summary>
		private object objStartingEntity;
		/// <summary>
		/// The current toolbox mode (Pointer, Table or Relation). OnToolBarButtonClick sets it, and
		/// Load resets it to Pointer.
		/// </summary>
		private DiagramToolboxSelection dgselSelectionType;
		private bool bComplexDataSetMode = false;
		private ComplexEntityDesignerCtrl ctrlComplexEntityDesigner = null;
		/// <summary>
		/// The panel point of the last right click on empty space, read later by the paste menu
		/// items. The default 10,10 is the same point that PasteAtOrigin and Paste(bool) use.
		/// </summary>
		private int contextMenuX = 10;
		private int contextMenuY = 10;
		/// <summary>
		/// A snapshot of the composite table's fields taken by BeginGroupUndo. EndGroupUndo
		/// compares against it to find the fields added during the bracketed operation.
		/// </summary>
		private System.Collections.ArrayList alRefreshGroupUndoEntities = new System.Collections.ArrayList();

		public DiagramDesignerCtrl()
		{
			InitializeComponent();
			// The three context menus are passed in explicitly because they are not children in
			// the control tree. InitializeComponent must run first, since it creates them.
			ResourceLocalizer.LocalizeControlTree(this, this.components, new object[] { this.mnuEntityContext, this.mnuDiagramContext, this.menuAction });

			// Double buffering cuts flicker from the frequent partial repaints done through
			// CreateGraphics.
			SetStyle(System.Windows.Forms.ControlStyles.DoubleBuffer, true);
			AllowPreview = false;
		}

		/// <summary>
		/// Освобождение ресурсов, занятых приложением
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Требуемый метод для поддержки конструктора. Не допускается изменение содержимого этого метода с помощью кода при помощи редактора кода.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.menuClearDiagram = new System.Windows.Forms.MenuItem();
			this.menuCopy = new System.Windows.Forms.MenuItem();
			this.menuClearAll = new System.Windows.Forms.MenuItem();
			this.btnPointerButton = new System.Windows.Forms.ToolBarButton();
			this.menuRemoveKeys = new System.Windows.Forms.MenuItem();
			this.menuPasteAction = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuRelationButton = new System.Windows.Forms.ToolBarButton();
			this.btnTableButton = new System.Windows.Forms.ToolBarButton();
			this.propertyGrid = new ObjectInspectorCtrl();
			this.btnAddTables = new System.Windows.Forms.Button();
			this.miInverse = new System.Windows.Forms.MenuItem();
			this.menuAction = new System.Windows.Forms.ContextMenu();
			this.menuCopyReferences = new System.Windows.Forms.MenuItem();
			this.designPanel = new System.Windows.Forms.UserControl();
			this.menuCutKeys = new System.Windows.Forms.MenuItem();
			this.menuPasteKeys = new System.Windows.Forms.MenuItem();
			this.menuCopyKeys = new System.Windows.Forms.MenuItem();
			this.splitterMain = new System.Windows.Forms.Splitter();
			this.toolBarAligns = new System.Windows.Forms.ToolBar();
			this.mnuEntityContext = new System.Windows.Forms.ContextMenu();
			this.menuCut = new System.Windows.Forms.MenuItem();
			this.mnuDiagramContext = new System.Windows.Forms.ContextMenu();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.panelContainer = new System.Windows.Forms.Panel();
			this.panelContainer.SuspendLayout();
			this.SuspendLayout();
			// 
			// menuClearDiagram
			// 
			this.menuClearDiagram.Index = 3;
			this.menuClearDiagram.Text = "Clear diagram";
			this.menuClearDiagram.Click += new System.EventHandler(this.ClearDiagram);
			// 
			// menuCopy
			// 
			this.menuCopy.Index = 1;
			this.menuCopy.Shortcut = System.Windows.Forms.Shortcut.CtrlC;
			this.menuCopy.Text = "Cop&y";
			this.menuCopy.Click += new System.EventHandler(this.OnCopyMenuClick);
			// 
			// menuClearAll
			// 
			this.menuClearAll.Index = 3;
			this.menuClearAll.Text = "Clear all tables";
			this.menuClearAll.Click += new System.EventHandler(this.menuClearAll_Click);
			// 
			// btnPointerButton
			// 
			this.btnPointerButton.ImageIndex = 29;
			this.btnPointerButton.Pushed = true;
			this.btnPointerButton.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.btnPointerButton.Text = "Pointer";
			this.btnPointerButton.ToolTipText = "Selection mode";
			// 
			// menuRemoveKeys
			// 
			this.menuRemoveKeys.Index = 3;
			this.menuRemoveKeys.Text = "Remove";
			this.menuRemoveKeys.Click += new System.EventHandler(this.menuRemove_Click);
			// 
			// menuPasteAction
			// 
			this.menuPasteAction.Index = 2;
			this.menuPasteAction.Shortcut = System.Windows.Forms.Shortcut.CtrlV;
			this.menuPasteAction.Text = "&Paste";
			this.menuPasteAction.Click += new System.EventHandler(this.menuPasteAction_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 1;
			this.menuItem1.Text = "-";
			// 
			// menuRelationButton
			// 
			this.menuRelationButton.ImageIndex = 12;
			this.menuRelationButton.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.menuRelationButton.Text = "Relation";
			this.menuRelationButton.ToolTipText = "Insert new relation between two tables";
			// 
			// btnTableButton
			// 
			this.btnTableButton.ImageIndex = 24;
			this.btnTableButton.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.btnTableButton.Text = "Table";
			this.btnTableButton.ToolTipText = "Insert new table";
			// 
			// propertyGrid
			// 
			this.propertyGrid.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.propertyGrid.Location = new System.Drawing.Point(0, 136);
			this.propertyGrid.Name = "pgdProps";
			this.propertyGrid.SelectedObject = null;
			this.propertyGrid.Size = new System.Drawing.Size(360, 192);
			this.propertyGrid.TabIndex = 2;
			this.propertyGrid.TheDiagram = null;
			this.propertyGrid.KeyDown += new System.Windows.Forms.KeyEventHandler(this.pgdProps_KeyDown);
			this.propertyGrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.grdProps_PropertyValueChanged);
			// 
			// btnAddTables
			// 
			this.btnAddTables.Location = new System.Drawing.Point(248, 8);
			this.btnAddTables.Name = "button1";
			this.btnAddTables.Size = new System.Drawing.Size(96, 23);
			this.btnAddTables.TabIndex = 5;
			this.btnAddTables.Text = "Add tables...";
			this.btnAddTables.Click += new System.EventHandler(this.btnAddTables_Click);
			// 
			// miInverse
			// 
			this.miInverse.Index = 2;
			this.miInverse.Text = "Invert";
			this.miInverse.Click += new System.EventHandler(this.miInverse_Click);
			// 
			// menuAction
			// 
			this.menuAction.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					   this.menuCopyReferences,
																					   this.menuItem1,
																					   this.miInverse,
																					   this.menuRemoveKeys});
			this.menuAction.Popup += new System.EventHandler(this.menuAction_Popup);
			// 
			// menuCopyReferences
			// 
			this.menuCopyReferences.DefaultItem = true;
			this.menuCopyReferences.Index = 0;
			this.menuCopyReferences.Text = "Edit";
			this.menuCopyReferences.Click += new System.EventHandler(this.menuCopyReferences_Click);
			// 
			// designPanel
			// 
			this.designPanel.AllowDrop = true;
			this.designPanel.AutoScroll = true;
			this.designPanel.BackColor = System.Drawing.SystemColors.Window;
			this.designPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.designPanel.Name = "panelDesigner";
			this.designPanel.Size = new System.Drawing.Size(356, 92);
			this.designPanel.TabIndex = 0;
			this.designPanel.DragEnter += new System.Windows.Forms.DragEventHandler(this.Designer_DragEnter);
			this.designPanel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panelDesigner_MouseUp);
			this.designPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.panelDesigner_Paint);
			this.designPanel.DragDrop += new System.Windows.Forms.DragEventHandler(this.Designer_DragDrop);
			this.designPanel.KeyDown += new System.Windows.Forms.KeyEventHandler(this.panelDesigner_KeyDown);
			this.designPanel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panelDesigner_MouseMove);
			this.designPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panelDesigner_MouseDown);
			// 
			// menuCutKeys
			// 
			this.menuCutKeys.Index = 0;
			this.menuCutKeys.Text = "Cu&t";
			this.menuCutKeys.Click += new System.EventHandler(this.menuCutKeys_Click);
			// 
			// menuPasteKeys
			// 
			this.menuPasteKeys.Index = 2;
			this.menuPasteKeys.Shortcut = System.Windows.Forms.Shortcut.CtrlV;
			this.menuPasteKeys.Text = "&Paste";
			this.menuPasteKeys.Click += new System.EventHandler(this.menuPasteKeys_Click);
			// 
			// menuCopyKeys
			// 
			this.menuCopyKeys.Index = 1;
			this.menuCopyKeys.Shortcut = System.Windows.Forms.Shortcut.CtrlC;
			this.menuCopyKeys.Text = "Cop&y";
			this.menuCopyKeys.Click += new System.EventHandler(this.menuCopyKeys_Click);
			// 
			// splitterMain
			// 
			this.splitterMain.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.splitterMain.Location = new System.Drawing.Point(0, 133);
			this.splitterMain.Name = "splitter1";
			this.splitterMain.Size = new System.Drawing.Size(360, 3);
			this.splitterMain.TabIndex = 3;
			this.splitterMain.TabStop = false;
			this.splitterMain.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitterMain_SplitterMoved);
			// 
			// toolBarAligns
			// 
			this.toolBarAligns.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.toolBarAligns.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																							 this.btnPointerButton,
																							 this.btnTableButton,
																							 this.menuRelationButton});
			this.toolBarAligns.ButtonSize = new System.Drawing.Size(100, 22);
			this.toolBarAligns.Cursor = System.Windows.Forms.Cursors.Arrow;
			this.toolBarAligns.Divider = false;
			this.toolBarAligns.DropDownArrows = true;
			this.toolBarAligns.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.toolBarAligns.Name = "toolBar1";
			this.toolBarAligns.ShowToolTips = true;
			this.toolBarAligns.Size = new System.Drawing.Size(360, 23);
			this.toolBarAligns.TabIndex = 0;
			this.toolBarAligns.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.OnToolBarButtonClick);
			// 
			// mnuEntityContext
			// 
			this.mnuEntityContext.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							 this.menuCut,
																							 this.menuCopy,
																							 this.menuPasteAction,
																							 this.menuClearDiagram});
			this.mnuEntityContext.Popup += new System.EventHandler(this.mnuEntityContext_Popup);
			// 
			// menuCut
			// 
			this.menuCut.Index = 0;
			this.menuCut.Shortcut = System.Windows.Forms.Shortcut.CtrlX;
			this.menuCut.Text = "Cu&t";
			this.menuCut.Click += new System.EventHandler(this.OnCutMenuClick);
			// 
			// mnuDiagramContext
			// 
			this.mnuDiagramContext.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							  this.menuCutKeys,
																							  this.menuCopyKeys,
																							  this.menuPasteKeys,
																							  this.menuClearAll});
			this.mnuDiagramContext.Popup += new System.EventHandler(this.mnuDiagramContext_Popup);
			// 
			// panelContainer
			// 
			this.panelContainer.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panelContainer.Controls.AddRange(new System.Windows.Forms.Control[] {
																						 this.designPanel});
			this.panelContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelContainer.Location = new System.Drawing.Point(0, 37);
			this.panelContainer.Name = "panel1";
			this.panelContainer.Size = new System.Drawing.Size(360, 96);
			this.panelContainer.TabIndex = 6;
			// 
			// DiagramDesignerCtrl
			// 
			this.AllowDrop = true;
			this.panelDesign.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.panelContainer,
																		  this.btnAddTables,
																		  this.splitterMain,
																		  this.propertyGrid,
																		  this.toolBarAligns});
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "DiagramDesignerCtrl";
			this.Size = new System.Drawing.Size(360, 328);
			this.DragEnter += new System.Windows.Forms.DragEventHandler(this.Designer_DragEnter);
			this.Resize += new System.EventHandler(this.DiagramDesigner_Resize);
			this.Load += new System.EventHandler(this.DiagramDesigner_Load);
			this.DragDrop += new System.Windows.Forms.DragEventHandler(this.Designer_DragDrop);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DiagramDesigner_KeyDown);
			this.panelContainer.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Assigning a Diagram shows the property grid bound to it, the Add tables button and the
		/// Invert item. Assigning a Schema hides the grid and the splitter, shows the Edit item,
		/// and tints the panel with the Info colour. Any other non-null value throws. Null only
		/// clears the selection and keeps the previous mode and object fields.
		/// </summary>
		public override object SchemaObject
		{
			set
			{
				base.SchemaObject = value;
				// Clears the previous object's selection first so nothing stale survives into the
				// new mode.
				SelectedObjects.Clear();
                this.propertyGrid.SelectedObject = null;
				if (value is C1.Data.SchemaObjects.Diagram)
				{
					bDiagramMode = true;
					dgTheDiagram = (SchemaObjects.Diagram)value;
					dgSchemaObject = null;

					btnAddTables.Visible = true;
					menuCopyReferences.Visible = false;
					menuItem1.Visible = false;
					miInverse.Visible = true;
					designPanel.BackColor = SystemColors.Window;
					propertyGrid.TheDiagram = dgTheDiagram;

					// Property-grid selection changes come back through OnSelectedValueChanged
					// into SelectObject, so the panel follows the grid.
					propertyGrid.SelectedValueChanged += new System.EventHandler(this.OnSelectedValueChanged);
					RefreshObjectInfo();
					return;
				}
				else if (value is C1.Data.SchemaObjects.Schema)
				{
					bDiagramMode = false;
					dgSchemaObject = (SchemaObjects.Schema)value;
					dgTheDiagram = null;

					// A zero height plus hiding lets the docked design area take the space the
					// grid would use.
					propertyGrid.Height = 0;
					propertyGrid.Visible = false;
					splitterMain.Visible = false;
					btnAddTables.Visible = false;
					menuCopyReferences.Visible = true;
					menuItem1.Visible = true;
					miInverse.Visible = false;
					
					designPanel.BackColor = SystemColors.Info;

					RefreshObjectInfo();
					return;
				}
				else if (value != null)
					throw new Exception("Diagram designer can be used to edit diagrams or schema only");
			}
			get
			{
				return base.SchemaObject;
			}
		}

		/// <summary>
		/// Returns null in schema mode even if a caller has changed DiagramMode directly.
		/// </summary>
		public SchemaObjects.Diagram DiagramObject
		{
			get
			{
				if (bDiagramMode)
					return dgTheDiagram;
				return null;
			}
		}

		/// <summary>
		/// With captionOnly set, only the base class caption refresh runs. Otherwise the entity
		/// controls are rebuilt, unless diagram mode has no diagram yet.
		/// </summary>
		public override void RefreshObjectInfo(bool captionOnly)
		{
			base.RefreshObjectInfo (captionOnly);

			if (!captionOnly)
			{
				if (dgTheDiagram == null && bDiagramMode)
					return;

				RefreshEntities();
			}
		}

		/// <summary>
		/// The setter simulates a toolbar click. value.Index picks the button, so it must follow
		/// the button order in toolBarAligns: Pointer, Table, Relation.
		/// </summary>
		internal DiagramToolboxSelection ToolBoxSelection
		{
			set
			{
				ToolBarButtonClickEventArgs e = new ToolBarButtonClickEventArgs(toolBarAligns.Buttons[value.Index]);

				OnToolBarButtonClick(toolBarAligns, e);
			}
			get
			{
				return dgselSelectionType;
			}
		}

		/// <summary>
		/// Acts like a radio group, with exactly one button left pushed. Any button other than
		/// Table or Relation, including Pointer, falls to Pointer mode. Only Table mode swaps in
		/// the main form's entity cursor.
		/// </summary>
		internal void OnToolBarButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			if (e.Button.Equals(btnTableButton))
			{
				dgselSelectionType = DiagramToolboxSelection.Table;

				btnPointerButton.Pushed = false;
				btnTableButton.Pushed = true;
				menuRelationButton.Pushed = false;
				designPanel.Cursor = MainForm.Instance.EntityCursor;
			}
			else if (e.Button.Equals(menuRelationButton))
			{
				dgselSelectionType = DiagramToolboxSelection.Relation;

				btnPointerButton.Pushed = false;
				btnTableButton.Pushed = false;
				menuRelationButton.Pushed = true;
				designPanel.Cursor = Cursors.Default;
			}
			else
			{
				dgselSelectionType = DiagramToolboxSelection.Pointer;

				btnPointerButton.Pushed = true;
				btnTableButton.Pushed = false;
				menuRelationButton.Pushed = false;
				designPanel.Cursor = Cursors.Default;
			}
		}

		private void panelDesigner_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (dgselSelectionType == DiagramToolboxSelection.Pointer)
			{
				// Subtracting AutoScrollPosition, which is zero or negative, turns the click into
				// diagram coordinates. For example, after scrolling 100 pixels right,
				// AutoScrollPosition.X is -100, so a click at X 30 tests X 130.
				relationsAtPointColl = GetRelationshipsAt(e.X - designPanel.AutoScrollPosition.X, e.Y - designPanel.AutoScrollPosition.Y);
				// For a single hit: a right click on the already selected relation only opens the
				// action menu, and a left click on it returns early so the multi-selection is
				// kept. Otherwise the relation is selected, and a right click then opens the menu.
				if (relationsAtPointColl.Count == 1)
				{
					if (relationsAtPointColl.IndexOf(propertyGrid.SelectedObject) > -1 && MouseButtons == MouseButtons.Right)
						menuAction.Show(designPanel,new System.Drawing.Point(e.X, e.Y));
					else
					{
						if (relationsAtPointColl.IndexOf(propertyGrid.SelectedObject) > -1 && MouseButtons == MouseButtons.Left)
							return;

						SelectObject(relationsAtPointColl[0]);

						if (e.Button == MouseButtons.Right)
							menuAction.Show(designPanel,new System.Drawing.Point(e.X, e.Y));
					}
				}
				else if (relationsAtPointColl.Count > 1)
				{
					if (relationsAtPointColl.IndexOf(propertyGrid.SelectedObject) > -1 && MouseButtons == MouseButtons.Right)
						menuAction.Show(designPanel,new System.Drawing.Point(e.X, e.Y));
					else
					{
						ContextMenu menu = new ContextMenu();
				
						for (int i = 0; i < relationsAtPointColl.Count; i++)
						{
							if (bDiagramMode)
							{
								ViewRelation rel = (ViewRelation) relationsAtPointColl[i];
								menu.MenuItems.Add(rel.Name, new System.EventHandler(this.menuSelectEntity_Click));
							}
							else
							{
								SchemaObjects.Relation rel = (SchemaObjects.Relation) relationsAtPointColl[i];
								menu.MenuItems.Add(rel.Name, new System.EventHandler(this.menuSelectEntity_Click));
							}
						}
						menu.Show(this, new System.Drawing.Point(e.X, e.Y));
					}
				}
				else
				{
					// With no relation under the cursor, a right click stores the point for later
					// paste enablement and pasting, then opens the entity menu in diagram mode or
					// the key menu in schema mode. The menu point comes from the current cursor
					// position converted to panel coordinates.
					if (e.Button == MouseButtons.Right)
					{
						contextMenuX = e.X;
						contextMenuY = e.Y;

						System.Drawing.Point pt = designPanel.PointToClient(new System.Drawing.Point(Control.MousePosition.X,Control.MousePosition.Y));
						if (bDiagramMode)
							mnuEntityContext.Show(designPanel, pt);
						else
							mnuDiagramContext.Show(designPanel, pt);
					}
				}
			}

			// Table mode inserts one item at the click point, then switches back to Pointer, so
			// each press of the toolbox button adds exactly one view or table.
			if (dgselSelectionType == DiagramToolboxSelection.Table)
			{
				if (bDiagramMode)
				{
					// The name is made unique among the existing views with the
					// TableViewPrefix-based prefix, so repeated inserts never collide.
					string name = SchemaObjects.Schema.GetUniqueName(dgTheDiagram.TableViews, Consts.TableViewPrefix + "_", Consts.TableViewPrefix);
					TableView entNew;
					// Composite table definitions need the CompositeDefView subtype; other
					// diagrams get a plain TableView.
					if (dgTheDiagram is SchemaObjects.CompositeTableDef)
						entNew = new CompositeDefView();
					else
						entNew = new TableView();

					// Stored positions are unscrolled, matching how RefreshEntities later adds the
					// scroll offset back.
					entNew.DesignInfo.Left	= e.X - designPanel.AutoScrollPosition.X;
					entNew.DesignInfo.Top	= e.Y - designPanel.AutoScrollPosition.Y;
					entNew.Name = name;
					entNew.SetDiagram(dgTheDiagram);

					dgTheDiagram.TableViews.Add(entNew);
					SelectObject(entNew);

					MainForm.SchemaDesigner.UpdateDataSetDefNode(dgTheDiagram as DataSetDef);
				}
				else
				{
					string name = SchemaObjects.Schema.GetUniqueName(dgSchemaObject.Tables, Consts.TableViewPrefix + "_", Consts.TableViewPrefix);

					// The add is wrapped in SetUpdating(true) and SetUpdating(false) on the schema
					// designer. Only afterwards is the table's tree node refreshed through
					// RefreshTableNode.
					MainForm.SchemaDesigner.SetUpdating(true);
					SchemaObjects.Table entNew = new SchemaObjects.DbTable();

					entNew.DesignInfo.Left	= e.X - designPanel.AutoScrollPosition.X;
					entNew.DesignInfo.Top	= e.Y - designPanel.AutoScrollPosition.Y;
					entNew.Name = name;
					entNew.OwnerSchema = dgSchemaObject;

					dgSchemaObject.Tables.Add(entNew);
					MainForm.SchemaDesigner.SetUpdating(false);

					SelectObject(entNew);

					MainForm.SchemaDesigner.RefreshTableNode(entNew);
				}

				ToolBoxSelection = DiagramToolboxSelection.Pointer;
			}
		}

		/// <summary>
		/// Maps the clicked item's index back to relationsAtPointColl. The count check covers the
		/// list being replaced by a later mouse down before the item is clicked.
		/// </summary>
		private void menuSelectEntity_Click(object sender, System.EventArgs e)
		{
			if (relationsAtPointColl != null && relationsAtPointColl.Count > 0)
			{
				System.Windows.Forms.MenuItem mi = (System.Windows.Forms.MenuItem) sender;
				int numb = mi.Index;
				if (relationsAtPointColl.Count > numb)
					SelectObject(relationsAtPointColl[numb]);
			}
		}

		/// <summary>
		/// Sizes the panel from the splitter. For example, a splitter at Top 133 and 360 wide gives
		/// a panel 131 high and 359 wide. SplitterMoved repeats the same calculation.
		/// </summary>
		private void DiagramDesigner_Resize(object sender, System.EventArgs e)
		{
			designPanel.Height = splitterMain.Top - 2;
			designPanel.Width = splitterMain.Width - 1;
		}

		private void splitterMain_SplitterMoved(object sender, System.Windows.Forms.SplitterEventArgs e)
		{
			designPanel.Height = splitterMain.Top - 2;
			designPanel.Width = splitterMain.Width - 1;
		}

		/// <summary>
		/// Ends any relation connection started through StartingEntity, whatever the panel is
		/// released over.
		/// </summary>
		private void panelDesigner_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (objStartingEntity != null)
			{
				objStartingEntity = null;
			}
		}
		
		/// <summary>
		/// Returns the live list, not a copy, and callers here change it in place.
		/// </summary>
		internal System.Collections.ArrayList SelectedObjects
		{
			get { return selectedObjects; }
		}

		public object StartingEntity
		{
			get { return objStartingEntity; }
			set { objStartingEntity = value; }
		}

		public bool ConnectingEntities
		{
			get { return objStartingEntity != null; }
		}

		public bool DroppingEntity
		{
			get { return dgselSelectionType == DiagramToolboxSelection.Table; }
		}

		public bool DroppingRelation
		{
			get { return dgselSelectionType == DiagramToolboxSelection.Relation; }
		}

		/// <summary>
		/// Rebuilds every entity control from the model, then restores a selection. The previous
		/// selection is kept if it, or the owner of a selected field, is still present. Otherwise
		/// the first DbTable, or the first view, is selected.
		/// </summary>
		public void RefreshEntities()
		{
			// Captured before the controls are disposed, because the selection must be reapplied
			// to the new controls.
			object selected = propertyGrid.SelectedObject;
			// Walks backwards because disposing a child control removes it from Controls, which
			// shifts the later indices.
			for (int i = designPanel.Controls.Count - 1; i >= 0; i--)
				designPanel.Controls[i].Dispose();
			designPanel.Controls.Clear();

			if (dgTheDiagram == null && bDiagramMode)
				return;
			
			if (dgSchemaObject == null && !bDiagramMode)
				return;

			if (dgSchemaObject != null && !bDiagramMode)
			{
				for (int i = 0; i < dgSchemaObject.Tables.Count; i++)
				{
					// In schema mode only DbTable entries get a control; other table kinds stay
					// off the diagram.
					if (dgSchemaObject.Tables[i] is DbTable)
					{
						DiagramEntityCtrl ctrl = new DiagramEntityCtrl();
						// Kept hidden while it is parented and positioned, so it appears once at
						// its final bounds.
						ctrl.Visible = false;
						ctrl.Parent = designPanel;
						ctrl.Designer = this;
						// Adds the scroll offset to map stored coordinates onto the scrolled
						// panel. For example, a stored Left of 200 with the panel scrolled 50
						// gives 200 + (-50) = 150.
						ctrl.Left = dgSchemaObject.Tables[i].DesignInfo.Left + designPanel.AutoScrollPosition.X;
						ctrl.Width = dgSchemaObject.Tables[i].DesignInfo.Width;
						ctrl.Top = dgSchemaObject.Tables[i].DesignInfo.Top + designPanel.AutoScrollPosition.Y;
						ctrl.Height = dgSchemaObject.Tables[i].DesignInfo.Height;
						ctrl.Entity = dgSchemaObject.Tables[i];
						ctrl.Visible = true;
					}
				}
				bool selectable = false;
				if (selected is SchemaObjects.Table)
				{
					if (dgSchemaObject.Tables.IndexOf((SchemaObjects.Table)selected) > -1)
						selectable = true;
				}
				else
				{
					if (selected is TableField)
					{
						TableField fld = (TableField) selected;
						SchemaObjects.Table table = fld.Table;
						if (dgSchemaObject.Tables.IndexOf(table) > -1)
							selectable = true;
					}				
				}
				if (selectable)
				{
					SelectObject(selected);
				}
				else
				{
					if (dgSchemaObject.Tables.Count > 0)
					{
						for (int i = 0; i < dgSchemaObject.Tables.Count; i++)
						{
							if (dgSchemaObject.Tables[i] is DbTable)
							{
								SelectObject(dgSchemaObject.Tables[i]);
								break;
							}
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < dgTheDiagram.TableViews.Count; i++)
				{
					DiagramEntityCtrl ctrl = new DiagramEntityCtrl();
					ctrl.Visible = false;
					ctrl.Parent = designPanel;
					ctrl.Designer = this;
					ctrl.Left = dgTheDiagram.TableViews[i].DesignInfo.Left + designPanel.AutoScrollPosition.X;
					ctrl.Width = dgTheDiagram.TableViews[i].DesignInfo.Width;
					ctrl.Top = dgTheDiagram.TableViews[i].DesignInfo.Top + designPanel.AutoScrollPosition.Y;
					ctrl.Height = dgTheDiagram.TableViews[i].DesignInfo.Height;
					ctrl.Entity = dgTheDiagram.TableViews[i];
					ctrl.Visible = true;
				}
				bool selectable = false;
				if (selected is TableView)
				{
					if (dgTheDiagram.TableViews.IndexOf((TableView)selected) > -1)
						selectable = true;
				}
				else
				{
					if (selected is TableViewField)
					{
						TableViewField fld = (TableViewField) selected;
						TableView view = fld.TableView;
						if (dgTheDiagram.TableViews.IndexOf(view) > -1)
							selectable = true;
					}
				}
				if (selectable)
				{
					SelectObject(selected);
				}
				else
				{
					if (dgTheDiagram.TableViews.Count > 0)
						SelectObject(dgTheDiagram.TableViews[0]);
				}
			}

			// An empty panel drops the selection, except for a DataSetDef diagram, whose selection
			// is left as is.
			if (designPanel.Controls.Count == 0)
			{
				if (!bDiagramMode || !(dgTheDiagram is DataSetDef))
				{
					propertyGrid.SelectedObject = null;
					SelectedObjects.Clear();
				}
			}

			// In schema mode the cast yields null, and that is passed on unchanged.
			MainForm.SchemaDesigner.UpdateDataSetDefNode(dgTheDiagram as DataSetDef);

			designPanel.Refresh();
		}

		/// <summary>
		/// In schema mode this builds a SimpleRelation named uniquely within the schema's Relations
		/// and updates its tree node. In diagram mode it builds a view relation between the two
		/// views and, when possible, binds it to the schema relation linking their tables. The new
		/// relation is then selected.
		/// </summary>
		public void CreateRelationship(DiagramEntityCtrl fromCtrl, DiagramEntityCtrl toCtrl)
		{
			object objNewRel = null;
			if (!bDiagramMode)
			{
				MainForm.SchemaDesigner.SetUpdating(true);
				string name = SchemaObjects.Schema.GetUniqueName(dgSchemaObject.Relations, Consts.RelationPrefix + "_", Consts.RelationPrefix);
				
				SchemaObjects.Relation relNew = new SimpleRelation(dgSchemaObject);
				relNew.Name = name;
				relNew.Parent = (SchemaObjects.Table)fromCtrl.Entity;
				relNew.Child = (SchemaObjects.Table)toCtrl.Entity;

				objNewRel = relNew;
				MainForm.SchemaDesigner.SetUpdating(false);
				MainForm.SchemaDesigner.UpdateRelationNode(relNew);
			}
			else
			{
				SchemaObjects.Schema.GetUniqueName(dgTheDiagram.ViewRelations, Consts.ViewRelationPrefix + "_", Consts.ViewRelationPrefix);
				
				ViewRelation relNew;
				// Composite table definitions need the CompositeDefRelation subtype; other
				// diagrams get a plain ViewRelation.
				if (dgTheDiagram is CompositeTableDef)
					relNew = new CompositeDefRelation(dgTheDiagram, null);
				else
					relNew = new ViewRelation(dgTheDiagram, null);

				relNew.Parent = (TableView)fromCtrl.Entity;
				relNew.Child = (TableView)toCtrl.Entity;

				// Counts schema relations joining the two underlying tables in either direction.
				// With exactly one, for example a single relation between tables A and B, the view
				// relation takes a name based on it and binds to it. With none, or with two or
				// more, it keeps a generic name and stays unbound.
				int cnt = 0;
				SchemaObjects.Relation rel1 = null;
				for (int i = 0; i < MainForm.SchemaInfo.Relations.Count; i++)
				{
					if ((MainForm.SchemaInfo.Relations[i].Parent == relNew.Parent.Table && MainForm.SchemaInfo.Relations[i].Child == relNew.Child.Table) || 
						(MainForm.SchemaInfo.Relations[i].Child == relNew.Parent.Table && MainForm.SchemaInfo.Relations[i].Parent == relNew.Child.Table))
					{
						rel1 = MainForm.SchemaInfo.Relations[i];
						cnt++;
					}
				}
				if (cnt == 1)
				{
					relNew.Name = SchemaObjects.Schema.GetUniqueName(dgTheDiagram.ViewRelations, rel1.Name + "_", rel1.Name);
					relNew.Relation = rel1;
				}
				else
				{
					relNew.Name = SchemaObjects.Schema.GetUniqueName(dgTheDiagram.ViewRelations, Consts.ViewRelationPrefix + "_", Consts.ViewRelationPrefix);
				}
				
				objNewRel = relNew;
			}
			SelectObject(objNewRel);
		}

		/// <summary>
		/// A linear scan by Equals that returns null when no control shows the entity.
		/// </summary>
		public DiagramEntityCtrl FindByEntity(object entity)
		{
			for (int i = 0; i < designPanel.Controls.Count; i++)
			{
				DiagramEntityCtrl ctrl = (DiagramEntityCtrl)designPanel.Controls[i];
				if (ctrl.Entity.Equals(entity))
					return ctrl;
			}
			return null;
		}

		/// <summary>
		/// The entity controls draw themselves, so the Paint handler only has to draw the links.
		/// </summary>
		private void panelDesigner_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			DrawScheme(null, e.Graphics);
		}

		private void DrawScheme(Region region, Graphics graphics)
		{
			DrawScheme(region, graphics, null);
		}

		/// <summary>
		/// Draws only while this designer's object is the one selected in the main form. That
		/// object can be the diagram, the schema, or the composite table that owns a
		/// CompositeTableDef. When a region is given, drawing is clipped to it and the region is
		/// cleared first. Links touching exceptObject are skipped.
		/// </summary>
		private void DrawScheme(Region region, Graphics graphics, object exceptObject)
		{
			object selObject = null;
			if (MainForm.Instance != null)
				selObject = MainForm.Instance.SelectedSchemaObject;
			bool bbb = selObject == dgTheDiagram || selObject == dgSchemaObject;

			if (dgTheDiagram is CompositeTableDef && ((CompositeTableDef)dgTheDiagram).CompositeTable == selObject)
				bbb = true;

			if (!bbb)
				return;

			if (dgTheDiagram == null && bDiagramMode)
				return;

			if (region != null)
				graphics.Clip = region;

			if (region != null)
				graphics.FillRegion(new SolidBrush(designPanel.BackColor), region);

			if (!bDiagramMode)
			{
				//draw links for tables of schema
				for (int i = 0; i < dgSchemaObject.Tables.Count; i++)
				{
					if (dgSchemaObject.Tables[i] != exceptObject)
					{
						// Starting j at i + 1 visits each unordered pair once. Both directions are
						// then counted inside the same pass.
						for (int j = i + 1; j < dgSchemaObject.Tables.Count; j++)
						{
							if (dgSchemaObject.Tables[j] != exceptObject)
							{
								if (dgSchemaObject.Tables[i] != dgSchemaObject.Tables[j] && dgSchemaObject.Tables[i] is DbTable && dgSchemaObject.Tables[j] is DbTable)
								{
									int cntReg = 0;
									int cntDirect = 0;

									ArrayList relColl = new ArrayList();
									for (int k = 0; k < dgSchemaObject.Relations.Count; k++)
									{
										// A relation from i to j counts as direct, and one from j
										// to i as reverse; every matching relation is kept for the
										// selection and cardinality checks.
										if (dgSchemaObject.Relations[k].Parent == dgSchemaObject.Tables[i] && dgSchemaObject.Relations[k].Child == dgSchemaObject.Tables[j])
										{
											cntDirect ++;
											relColl.Add(dgSchemaObject.Relations[k]);
										}
										if (dgSchemaObject.Relations[k].Child == dgSchemaObject.Tables[i] && dgSchemaObject.Relations[k].Parent == dgSchemaObject.Tables[j])
										{
											cntReg ++;
											relColl.Add(dgSchemaObject.Relations[k]);
										}
									}
									bool bSel = false;
									for (int k = 0; k < relColl.Count; k++)
									{
										if (SelectedObjects.IndexOf(relColl[k]) > -1)
										{
											bSel = true;
											break;
										}
									}
									
									bool bParentOne = false;
									bool bChildOne = false;

									// By default the first relation of the pair is used, but a
									// selected relation overrides it. Cardinality markers appear
									// only when the pair has exactly one relation or exactly one
									// of its relations is selected. Two relations with none
									// selected draw no markers.
									int selectedCnt = 0;				
									object selObj = null;
									if (relColl.Count > 0)
									{
										selObj = relColl[0];
									}
									for (int ii= 0; ii < SelectedObjects.Count; ii++)
									{
										if (relColl.IndexOf(SelectedObjects[ii]) > -1)
										{
											selectedCnt ++;
											selObj = SelectedObjects[ii];
										}
									}

									bool drawSelectedParentArrow = false;
									bool drawSelectedChildArrow = false;

									if (relColl.Count == 1 || selectedCnt == 1)
									{
										SchemaObjects.Relation rel = (SchemaObjects.Relation) selObj;
										if (rel.Parent != null && rel.Child != null)
										{
											// When the chosen relation's parent is table i,
											// OneToMany sets bParentOne and ManyToOne sets
											// bChildOne. When the parent is table j, the mapping
											// is reversed. The selected arrow flag follows the
											// same side.
											if (rel.Parent == dgSchemaObject.Tables[i])
											{
												if (rel.Cardinality == SchemaObjects.RelationCardinalityEnum.OneToMany)
													bParentOne = true;
												if (rel.Cardinality == SchemaObjects.RelationCardinalityEnum.ManyToOne)
													bChildOne = true;

												if (bSel)
													drawSelectedChildArrow = true;
											}

											if (rel.Parent == dgSchemaObject.Tables[j])
											{
												if (rel.Cardinality == SchemaObjects.RelationCardinalityEnum.ManyToOne)
													bParentOne = true;
												if (rel.Cardinality == SchemaObjects.RelationCardinalityEnum.OneToMany)
													bChildOne = true;

												if (bSel)
													drawSelectedParentArrow = true;
											}
										}
									}

									// cntReg goes in as fromArrows and cntDirect as toArrows. The
									// two one-flags go into the toIsMany and fromIsMany slots in
									// that order.
									PaintEntityLink(graphics, dgSchemaObject.Tables[i], dgSchemaObject.Tables[j], cntReg, cntDirect, drawSelectedParentArrow, drawSelectedChildArrow, bChildOne, bParentOne);
								}
							}
						}
					}
				}
			}
			else
			{
				//draw links for table views
				for (int i = 0; i < dgTheDiagram.TableViews.Count; i++)
				{
					if (dgTheDiagram.TableViews[i] != exceptObject)
					{
						for (int j = i + 1; j < dgTheDiagram.TableViews.Count; j++)
						{
							if (dgTheDiagram.TableViews[j] != exceptObject)
							{
								if (dgTheDiagram.TableViews[i] != dgTheDiagram.TableViews[j])
								{
									int cntReg = 0;
									int cntDirect = 0;

									ArrayList relColl = new ArrayList();
									for (int k = 0; k < dgTheDiagram.ViewRelations.Count; k++)
									{
										if (dgTheDiagram.ViewRelations[k].Parent == dgTheDiagram.TableViews[i] && dgTheDiagram.ViewRelations[k].Child == dgTheDiagram.TableViews[j])
										{
											cntDirect ++;
											relColl.Add(dgTheDiagram.ViewRelations[k]);
										}
										if (dgTheDiagram.ViewRelations[k].Child == dgTheDiagram.TableViews[i] && dgTheDiagram.ViewRelations[k].Parent == dgTheDiagram.TableViews[j])
										{
											cntReg ++;
											relColl.Add(dgTheDiagram.ViewRelations[k]);
										}
									}
									bool bSel = false;
									for (int k = 0; k < relColl.Count; k++)
									{
										if (SelectedObjects.IndexOf(relColl[k]) > -1)
										{
											bSel = true;
											break;
										}
									}

									bool bParentOne = false;
									bool bChildOne = false;

									int selectedCnt = 0;				
									object selObj = null;
									if (relColl.Count > 0)
									{
										selObj = relColl[0];
									}
									for (int ii= 0; ii < SelectedObjects.Count; ii++)
									{
										if (relColl.IndexOf(SelectedObjects[ii]) > -1)
										{
											selectedCnt ++;
											selObj = SelectedObjects[ii];
										}
									}

									bool drawSelectedParentArrow = false;
									bool drawSelectedChildArrow = false;

									if (selectedCnt == 1 || relColl.Count == 1)
									{
										ViewRelation rel = (ViewRelation) selObj;
										if (rel.Parent != null && rel.Child != null)
										{
											if (rel.Parent == dgTheDiagram.TableViews[i])
											{
												// A view relation adds cardinality markers only once
												// it is bound to a schema relation; the selected
												// arrow does not depend on that.
												if (rel.Relation != null)
												{
													if (rel.Cardinality == SchemaObjects.RelationCardinalityEnum.OneToMany)
														bParentOne = true;
													if (rel.Cardinality == SchemaObjects.RelationCardinalityEnum.ManyToOne)
														bChildOne = true;
												}

												if (bSel)
													drawSelectedChildArrow = true;
											}

											if (rel.Parent == dgTheDiagram.TableViews[j])
											{
												if (rel.Relation != null)
												{
													if (rel.Cardinality == SchemaObjects.RelationCardinalityEnum.ManyToOne)
														bParentOne = true;
													if (rel.Cardinality == SchemaObjects.RelationCardinalityEnum.OneToMany)
														bChildOne = true;
												}
												if (bSel)
													drawSelectedParentArrow = true;

											}
										}
									}
										
									PaintEntityLink(graphics, dgTheDiagram.TableViews[i], dgTheDiagram.TableViews[j], cntReg, cntDirect, drawSelectedParentArrow, drawSelectedChildArrow, bChildOne, bParentOne);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Leaves the ref values untouched when either end is missing, so callers start them at
		/// zero.
		/// </summary>
		public void GetRelationshipPosition(ViewRelation rel, ref int fromX, ref int fromY, ref int toX, ref int toY)
		{
			if (rel.Parent != null && rel.Child != null)
			{
				GetEntityLinkPosition(rel.Parent, rel.Child, ref fromX, ref fromY, ref toX, ref toY);
			}
		}
		public void GetRelationshipPosition(SchemaObjects.Relation rel, ref int fromX, ref int fromY, ref int toX, ref int toY)
		{
			if (rel.Parent != null && rel.Child != null)
			{
				GetEntityLinkPosition(rel.Parent, rel.Child, ref fromX, ref fromY, ref toX, ref toY);
			}
		}

		public void GetEntityLinkPosition(object entity1, object entity2, ref int fromX, ref int fromY, ref int toX, ref int toY)
		{
			GetEntityLinkPosition(entity1, entity2, ref fromX, ref fromY, ref toX, ref toY, true);
		}

		/// <summary>
		/// Connects the facing sides of two boxes. If box 1 spans Left 10 to Right 110 with Top 20
		/// and Height 60, and box 2 starts at Left 200 with Top 50 and Height 40, the link runs
		/// from (110, 50) to (200, 70). Boxes that are stacked vertically use their horizontal
		/// centres instead. Overlapping boxes fall back to their top-left corners. A mix of a view
		/// and a table leaves the values untouched.
		/// </summary>
		public void GetEntityLinkPosition(object entity1, object entity2, ref int fromX, ref int fromY, ref int toX, ref int toY, bool adjustScrollPosition)
		{
			DesignTimeInfo di1 = null;
			DesignTimeInfo di2 = null;
			if (entity1 is TableView && entity2 is TableView)
			{
				di1 = ((TableView)entity1).DesignInfo;
				di2 = ((TableView)entity2).DesignInfo;
			}
			if (entity1 is SchemaObjects.Table && entity2 is SchemaObjects.Table)
			{
				di1 = ((SchemaObjects.Table)entity1).DesignInfo;
				di2 = ((SchemaObjects.Table)entity2).DesignInfo;
			}

			if (di1 == null || di2 == null)
				return;
					
			if (di1.Right < di2.Left)
			{
				fromX = di1.Right;
				toX = di2.Left;

				fromY = di1.Top + di1.Height / 2;
				toY = di2.Top + di2.Height / 2;
			}
			else if (di1.Left > di2.Right)
			{
				fromX = di1.Left;
				toX = di2.Right;

				fromY = di1.Top + di1.Height / 2;
				toY = di2.Top + di2.Height / 2;
			}
			else if (di1.Top > di2.Bottom)
			{
				fromX = di1.Left + di1.Width / 2;
				toX = di2.Left + di2.Width / 2;

				fromY = di1.Top;		
				toY = di2.Bottom;
			}
			else if (di1.Bottom < di2.Top)
			{
				fromX = di1.Left + di1.Width / 2;
				toX = di2.Left + di2.Width / 2;

				fromY = di1.Bottom;			
				toY = di2.Top;	
			}
			else
			{
				fromX = di1.Left;
				toX = di2.Left;

				fromY = di1.Top;			
				toY = di2.Top;	
			}

			// Converts to panel client coordinates. Hit testing passes through this step and then
			// subtracts the offset again.
			if (adjustScrollPosition)
			{
				fromX = fromX + designPanel.AutoScrollPosition.X;
				toX = toX + designPanel.AutoScrollPosition.X;
				fromY = fromY + designPanel.AutoScrollPosition.Y;
				toY = toY + designPanel.AutoScrollPosition.Y;
			}
		}

		/// <summary>
		/// fromArrows counts relations drawn toward the from end and toArrows those toward the to
		/// end. A count label appears only above one, so three relations show "3" and a single one
		/// shows nothing. Unselected directions use the thin grey pen, and selected ones are drawn
		/// after them with the 2-pixel caption-colour pen so they paint on top. Selection adds end
		/// markers, and the many flags add the infinity icon at either end.
		/// </summary>
		public void PaintEntityLink(System.Drawing.Graphics graphics, object entity1, object entity2,
						int fromArrows, int toArrows, bool fromSelected, bool toSelected, bool toIsMany, bool fromIsMany)
		{
			bool drawToSel = toArrows > 0;
			bool drawFrom = fromArrows > 0;

			int fromX = 0;
			int fromY = 0;
			int toX = 0;
			int toY = 0;

			GetEntityLinkPosition(entity1, entity2, ref fromX, ref fromY, ref toX, ref toY);

			System.Drawing.Pen penSel = new Pen(SystemColors.ActiveCaption, 2);
			System.Drawing.Pen penNoSel = new Pen(SystemColors.GrayText);

			string fromStr = "";
			if (fromArrows > 1)
				fromStr = fromArrows.ToString(CultureInfo.InvariantCulture);
			string toStr = "";
			if (toArrows > 1)
				toStr = toArrows.ToString(CultureInfo.InvariantCulture);

			if (!fromSelected)
			{
				if (drawFrom)							
					GraphicsServices.DrawLabeledArrow(graphics, penNoSel, toX , toY, fromX , fromY, 14, 4, fromStr, ArrowPosition.Middle);
			}
			if (!toSelected)
			{
				if (drawToSel)
					GraphicsServices.DrawLabeledArrow(graphics, penNoSel, fromX , fromY, toX , toY, 14, 4, toStr, ArrowPosition.Middle);
			}
			else
			{
				if (drawToSel)
					GraphicsServices.DrawLabeledArrow(graphics, penSel, fromX , fromY, toX , toY, 14, 4, toStr, ArrowPosition.Middle);
			}
			if (fromSelected)
			{
				if (drawFrom)							
					GraphicsServices.DrawLabeledArrow(graphics, penSel, toX , toY, fromX , fromY, 14, 4, fromStr, ArrowPosition.Middle);
			}
			if (fromSelected || toSelected)
			{
				GraphicsServices.DrawLineMarkers(graphics, toX , toY, fromX , fromY, Brushes.White, Pens.Black, 6);
			}
			if (fromIsMany)				
			{
				GraphicsServices.DrawArrowIcon(graphics,	fromX, fromY, toX, toY, MainForm.Instance.InfinityIcon, ArrowPosition.Begin);
			}
			if (toIsMany)
			{
				GraphicsServices.DrawArrowIcon(graphics,	fromX, fromY, toX, toY, MainForm.Instance.InfinityIcon, ArrowPosition.End);
			}
		}

		/// <summary>
		/// x and y are unscrolled diagram coordinates. Every relation whose line passes near the
		/// point is returned, in collection order, in a new list.
		/// </summary>
		public ArrayList GetRelationshipsAt(int x, int y)
		{
			ArrayList relCollector = new ArrayList();
			if (bDiagramMode)
			{
				for (int i = 0; i < dgTheDiagram.ViewRelations.Count; i++)
				{
					if (GetPointIsUnderRelationship(dgTheDiagram.ViewRelations[i], x , y))
					{
						relCollector.Add(dgTheDiagram.ViewRelations[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < dgSchemaObject.Relations.Count; i++)
				{
					if (GetPointIsUnderRelationship(dgSchemaObject.Relations[i], x, y))
					{
						relCollector.Add(dgSchemaObject.Relations[i]);
					}
				}
			}

			return relCollector;
		}

		/// <summary>
		/// Both the endpoints and the point are put in unscrolled space before testing. A hit needs
		/// a distance to the line under 5 pixels and the point inside the segment's bounding box
		/// grown by 5 on each side. For a link from (0,0) to (100,0), the point (50,3) hits, while
		/// (110,0) fails the box test because 110 exceeds 105.
		/// </summary>
		public bool GetPointIsUnderRelationship(object rel, int x, int y)
		{
			int fromX = 0;
			int fromY= 0;
			int toX = 0;
			int toY = 0;

			if (rel is ViewRelation)
				GetRelationshipPosition((ViewRelation)rel, ref fromX, ref fromY, ref toX, ref toY);
			else
				GetRelationshipPosition((SchemaObjects.Relation)rel, ref fromX, ref fromY, ref toX, ref toY);

			fromX -= designPanel.AutoScrollPosition.X;
			toX -= designPanel.AutoScrollPosition.X;
			fromY -= designPanel.AutoScrollPosition.Y;
			toY -= designPanel.AutoScrollPosition.Y;

			int lineDistance =
				GraphicsServices.GetDistanceToLine(new Point(fromX, fromY), new Point(toX, toY), new Point(x, y));
			
			bool bStandardInRange = false;

			int deltaLength = 5;

			if (x <= Math.Max(fromX, toX) + deltaLength && x >= Math.Min(fromX, toX) - deltaLength &&
				y <= Math.Max(fromY, toY) + deltaLength && y >= Math.Min(fromY, toY) - deltaLength)
				bStandardInRange = true;

			if (lineDistance < 5)
			{
				if (bStandardInRange)
					return true;
			}

			return false;
		}

		/// <summary>
		/// Toolbar images come from the main form when it exists. The panel is sized once, and the
		/// control starts in Pointer mode.
		/// </summary>
		private void DiagramDesigner_Load(object sender, System.EventArgs e)
		{
			if (MainForm.Instance != null)
				toolBarAligns.ImageList = MainForm.Instance.tabImages;
			DiagramDesigner_Resize(sender,e);

			dgselSelectionType = DiagramToolboxSelection.Pointer;
		}

		private void menuRemove_Click(object sender, System.EventArgs e)
		{
			Delete();
		}

		/// <summary>
		/// Sets only the flag, not the object fields; the SchemaObject setter keeps the two in
		/// agreement.
		/// </summary>
		public bool DiagramMode
		{
			set {bDiagramMode = value;}
			get {return bDiagramMode;}
		}

		public bool ComplexEntityMode
		{
			set { bComplexDataSetMode = value; }
			get { return bComplexDataSetMode; }
		}

		public ComplexEntityDesignerCtrl ComplexEntityDesigner
		{
			get { return ctrlComplexEntityDesigner; }
			set { ctrlComplexEntityDesigner = value; }
		}

		public void RefreshDiagramEntity(TableView de)
		{
			RefreshDiagramEntity(de, false);
		}

		/// <summary>
		/// Creates a control for a view of this diagram that has none yet, selects the view and
		/// returns, skipping the tree update. An existing control is moved and resized from
		/// DesignInfo, and its field list is rebuilt unless designTimeOnly is set. Unless
		/// designTimeOnly is set, the tree node is then renamed, or the whole DataSetDef node is
		/// rebuilt when no node is found.
		/// </summary>
		public void RefreshDiagramEntity(TableView de, bool designTimeOnly)
		{
			DiagramEntityCtrl ctrl = FindByEntity(de);
			if (ctrl == null && de.Diagram == dgTheDiagram)
			{
				ctrl = new DiagramEntityCtrl();

				ctrl.Left = de.DesignInfo.Left + designPanel.AutoScrollPosition.X;
				ctrl.Top = de.DesignInfo.Top + designPanel.AutoScrollPosition.Y;
				ctrl.Height = de.DesignInfo.Height;
				ctrl.Width = de.DesignInfo.Width;
				
				ctrl.Parent = designPanel;
				ctrl.Designer = this;
				ctrl.Entity = de;

				SelectObject(de);
				return;
			}
			else if (ctrl != null)
			{
				ctrl.Left = de.DesignInfo.Left + designPanel.AutoScrollPosition.X;
				ctrl.Top = de.DesignInfo.Top + designPanel.AutoScrollPosition.Y;
				ctrl.Height = de.DesignInfo.Height;
				ctrl.Width = de.DesignInfo.Width;
				if (designTimeOnly == false)
					ctrl.RefreshFieldsList();
			}
			
			if (!designTimeOnly)
			{
				TreeNode nod = ComCtrlServices.FindTreeNodeByTag(MainForm.SchemaDesigner.DataSetDefTree(), de);
				if (nod != null)
				{
					nod.Text = de.Name;
				}
				else
					MainForm.SchemaDesigner.UpdateDataSetDefNode(de.Diagram as DataSetDef);
			}
		}

		public void RefreshEntity(SchemaObjects.Table e)
		{
			RefreshEntity(e, false);
		}

		/// <summary>
		/// The schema-table counterpart of RefreshDiagramEntity. It builds a missing control only
		/// for tables of the current schema and does not touch the tree.
		/// </summary>
		public void RefreshEntity(SchemaObjects.Table e, bool designTimeOnly)
		{
			DiagramEntityCtrl ctrl = FindByEntity(e);
			if (ctrl == null && e.Schema == dgSchemaObject)
			{
				ctrl = new DiagramEntityCtrl();

				ctrl.Left = e.DesignInfo.Left + designPanel.AutoScrollPosition.X;
				ctrl.Top = e.DesignInfo.Top + designPanel.AutoScrollPosition.Y;
				ctrl.Height = e.DesignInfo.Height;
				ctrl.Width = e.DesignInfo.Width;
				
				ctrl.Parent = designPanel;
				ctrl.Designer = this;
				ctrl.Entity = e;

				SelectObject(e);
			}
			else if (ctrl != null)
			{
				ctrl.Left = e.DesignInfo.Left + designPanel.AutoScrollPosition.X;
				ctrl.Top = e.DesignInfo.Top + designPanel.AutoScrollPosition.Y;
				ctrl.Height = e.DesignInfo.Height;
				ctrl.Width = e.DesignInfo.Width;
				if (designTimeOnly == false)
					ctrl.RefreshFieldsList();
			}
		}

		/// <summary>
		/// Finds the entity control that shows the field and refreshes its list with that field
		/// selected. A composite field is shown through its linked view field; one with no such
		/// link refreshes nothing. Any other field type is treated as a TableField.
		/// </summary>
		internal void RefreshFieldOwner(SchemaObjects.Field field)
		{
			SchemaObjects.Field selectedField = null;
			DiagramEntityCtrl ctrlDiagramEntity = null;
			if (field is TableViewField)
			{
				ctrlDiagramEntity = FindByEntity(((TableViewField)field).TableView);
				selectedField = field;
			}
			else if (field is CompositeTableField)
			{
				CompositeTableField ctf = (CompositeTableField)field;
				if (ctf.TableViewField != null)
				{
					ctrlDiagramEntity = FindByEntity(ctf.TableViewField.TableView);
					selectedField = ctf.TableViewField;
				}
			}
			else
			{
				ctrlDiagramEntity = FindByEntity(((TableField)field).Table);
				selectedField = field;
			}
			if (ctrlDiagramEntity != null)
				ctrlDiagramEntity.RefreshFieldsList(selectedField);
		}

		private void panelDesigner_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// In Relation mode, moving with no button pressed restores the default cursor.
			if (DroppingRelation && e.Button == MouseButtons.None)
				designPanel.Cursor = Cursors.Default;

			ArrayList objColl = GetRelationshipsAt(e.X - designPanel.AutoScrollPosition.X, e.Y - designPanel.AutoScrollPosition.Y);
			string strTooltipText = "";
			// An empty hit list clears the tooltip, so one from an earlier hover does not stay on
			// screen.
			if (objColl.Count == 0)
			{
				this.toolTip.SetToolTip (this.designPanel, "") ;
				return;
			}
			else if (objColl.Count > 1)
			{
				// With several relations under the cursor, the tip gives their count and a hint to
				// pick one from the context menu. If the grid's selection is among them, it adds a
				// note that the selection takes priority.
				strTooltipText = string.Format(CultureInfo.CurrentUICulture, bDiagramMode ?Consts.ToolTipViewRelationsHere : Consts.ToolTipRelationsHere, objColl.Count) + "\n\r" + Consts.ToolTipSelectFromContextMenu;
				if (objColl.IndexOf(propertyGrid.SelectedObject) > -1)
					strTooltipText += "\n\r" + Consts.ToolTipRelationPriority + "\n\r";
			}

			// The details shown are for the selected relation when it is under the cursor,
			// otherwise for the only one present. With several hits and none selected, only the
			// count text is shown.
			object selObject = null;
			if (objColl.IndexOf(propertyGrid.SelectedObject) > -1)
				selObject = propertyGrid.SelectedObject;
			else if (objColl.Count == 1)
				selObject = objColl[0];

			if (selObject != null)
			{
				if (bDiagramMode)
				{
					ViewRelation vRel = (ViewRelation)selObject;
					string relType = vRel is CompositeDefRelation ? Consts.CompositeRelationPrefix : Consts.ViewRelationPrefix;
					strTooltipText += relType + ": " + vRel.Name + "\n\r"
						+ string.Format(CultureInfo.CurrentUICulture, Consts.ParentAttributeOwnerString, vRel.Parent) + "\n\r"
						+ string.Format(CultureInfo.CurrentUICulture, Consts.ChildAttributeOwnerString, vRel.Child);
				}
				else
				{
					SchemaObjects.Relation rel = (SchemaObjects.Relation)selObject;
					strTooltipText += Consts.RelationPrefix + ": " + rel.Name + "\n\r"
						+ string.Format(CultureInfo.CurrentUICulture, Consts.ParentAttributeTableString, rel.Parent) + "\n\r"
						+ string.Format(CultureInfo.CurrentUICulture, Consts.ChildAttributeTableString, rel.Child);
				}
			}
			this.toolTip.SetToolTip (this.designPanel, strTooltipText) ;
		}

		internal void OnCopyMenuClick(object sender, System.EventArgs e)
		{
			CopySelection();
		}

		/// <summary>
		/// The group-undo bracket lets pasted composite fields be renamed to unique names
		/// afterwards.
		/// </summary>
		private void menuPasteAction_Click(object sender, System.EventArgs e)
		{
			BeginGroupUndo();

			PasteAtLastClick(contextMenuX, contextMenuY);

			EndGroupUndo();
		}

		/// <summary>
		/// Does nothing in schema mode. In diagram mode it empties both the views and the view
		/// relations, then rebuilds the panel.
		/// </summary>
		private void ClearDiagram(object sender, System.EventArgs e)
		{
			if (!bDiagramMode)
				return;
			
			dgTheDiagram.TableViews.Clear();
			dgTheDiagram.ViewRelations.Clear();

			RefreshEntities();
		}

		/// <summary>
		/// CanPasteAt uses the stored right-click point, so enablement reflects whether an entity
		/// control is under that point.
		/// </summary>
		private void mnuEntityContext_Popup(object sender, System.EventArgs e)
		{
			menuCopy.Enabled = CanCopy;
			menuCut.Enabled = CanCut;
			menuPasteAction.Enabled = CanPasteAt(contextMenuX, contextMenuY);
		}

		private void mnuDiagramContext_Popup(object sender, System.EventArgs e)
		{
			menuCopyKeys.Enabled = CanCopy;
			menuPasteKeys.Enabled = CanPaste;
			menuCutKeys.Enabled = CanCut;
		}

		/// <summary>
		/// Blocked when nothing is selected, or when IsCaptionFieldFocused reports that a protected
		/// view field is selected.
		/// </summary>
		internal bool CanDelete
		{
			get
			{
				bool isTableFieldFocused = IsCaptionFieldFocused();
				return SelectedObjects.Count > 0 && !isTableFieldFocused;
			}
		}

		/// <summary>
		/// Asks for confirmation for one or for many items. It then warns separately only about the
		/// grid's current object: a DbTable in use, or a TableField that is referenced. Declining
		/// any prompt leaves everything unchanged.
		/// </summary>
		public void Delete()
		{
			if(!CanDelete)
				return;
			if (SelectedObjects.Count == 0)
				return;

			bool bOK = true;

			object selObj;
			DialogResult res;
			DialogResult res1;

			if (SelectedObjects.Count == 1)
				bOK = MainForm.ConfirmDeleteItem(string.Format(CultureInfo.CurrentUICulture, Consts.DeleteConfirmationSingular, SelectedObjects[0].GetType().ToString(), SelectedObjects[0].ToString()));
			else
				bOK = MainForm.ConfirmDeleteItem(string.Format(CultureInfo.CurrentUICulture, Consts.DeleteConfirmationPlural, SelectedObjects.Count.ToString(CultureInfo.CurrentUICulture)));

			if (!bOK)
				return;

			selObj = propertyGrid.SelectedObject;
			
			if (selObj is SchemaObjects.DbTable)
			{
				if (C1DataSchemaManager.IsObjectInUse(selObj))
				{
					res = System.Windows.Forms.MessageBox.Show(string.Format(CultureInfo.CurrentUICulture, Consts.DeleteTableRelationWarning, selObj), Consts.Messages, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
					if (res == DialogResult.No)
						return;
				}
			}
			else if (selObj is TableField)
			{
				if (C1DataSchemaManager.IsFieldReferenced((TableField)selObj, true))
				{
					res1 = System.Windows.Forms.MessageBox.Show(string.Format(CultureInfo.CurrentUICulture, Consts.DeleteFieldRelationWarning, selObj), Consts.Messages, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
					if (res1 == DialogResult.No)
						return;
				}
			}
				
			//remove selected entities with forward enumeration
			BeginGroupUndo ();

			// Regions are gathered before removal, because GetObjectRegion needs each entity's
			// control or each relation's ends while they still exist.
			Region reg = null;
			object objForParentSelection = null;
			if (selObj is TableField)
				objForParentSelection = ((TableField)selObj).Table;
			if (selObj is TableViewField)
				objForParentSelection = ((TableViewField)selObj).TableView;

			for(int i = 0; i < SelectedObjects.Count; i ++)
			{
				Region curreg = GetObjectRegion(SelectedObjects[i]);
				if (reg != null && curreg != null)
					reg.Union(curreg);
				else if (curreg != null)
					reg = curreg;

				if (SelectedObjects[i] is TableView)
				{
					TableView view = (TableView)SelectedObjects[i];
					int index = dgTheDiagram.TableViews.IndexOf(view);
					if(index > -1)
						dgTheDiagram.TableViews.RemoveAt(index);
				}
				else if(SelectedObjects[i] is ViewRelation)
				{
					int iInd = dgTheDiagram.ViewRelations.IndexOf((ViewRelation)SelectedObjects[i]);
					if(iInd > -1)
						dgTheDiagram.ViewRelations.RemoveAt(iInd);
				}
				else if(SelectedObjects[i] is SchemaObjects.Table)
				{
					// For a schema table, the regions of the relations attached to it are added
					// too, so the lines drawn to it are cleared in the repaint.
					for (int j = 0; j < dgSchemaObject.Relations.Count; j++)
					{
						if (dgSchemaObject.Relations[j].Parent == SelectedObjects[i] || dgSchemaObject.Relations[j].Child == SelectedObjects[i])
						{
							Region curreg1 = GetObjectRegion(dgSchemaObject.Relations[j]);
							if (reg != null && curreg1 != null)
								reg.Union(curreg1);
							else if (curreg1 != null)
								reg = curreg1;
						}
					}
					int iInd = dgSchemaObject.Tables.IndexOf((SchemaObjects.Table)SelectedObjects[i]);
					if(iInd > -1)
						dgSchemaObject.Tables.RemoveAt(iInd);
				}
				else if(SelectedObjects[i] is SchemaObjects.Relation)
				{
					int iInd = dgSchemaObject.Relations.IndexOf((SchemaObjects.Relation)SelectedObjects[i]);
					if(iInd > -1)
						dgSchemaObject.Relations.RemoveAt(iInd);
				}
				else if(SelectedObjects[i] is TableField)
				{
					SchemaObjects.Table table = ((TableField)SelectedObjects[i]).Table;
					if(table != null)
					{
						int iInd = table.Fields.IndexOf((TableField)SelectedObjects[i]);
						if(iInd > -1)
							table.Fields.RemoveAt(iInd);
					}
				}
				else if(SelectedObjects[i] is TableViewField)
				{
					TableView view = ((TableViewField)SelectedObjects[i]).TableView;
					if(view != null)
					{
						int iInd = view.Fields.IndexOf((TableViewField)SelectedObjects[i]);
						if(iInd > -1)
							view.Fields.RemoveAt(iInd);
					}
				}
			}
			// After the removal loop, the cleared selection lets the region redraw show no
			// highlight.
			SelectedObjects.Clear();
			if (reg != null)
				DrawScheme(reg, designPanel.CreateGraphics());

			// Picks the next selection. If the deleted item was a field, the owner's first field
			// is chosen, or the owner itself when it has no fields left. If the owner is gone or
			// nothing was found, the first view or first DbTable is chosen.
			if (objForParentSelection is SchemaObjects.Table)
			{
				if (dgSchemaObject.Tables.IndexOf((SchemaObjects.Table)objForParentSelection) < 0)
				{
					objForParentSelection = null;
				}
				else if (((SchemaObjects.Table)objForParentSelection).Fields.Count > 0)
					objForParentSelection = ((SchemaObjects.Table)objForParentSelection).Fields[0];
			}
			else if (objForParentSelection is TableView)
			{
				if (dgTheDiagram.TableViews.IndexOf((TableView)objForParentSelection) < 0)
				{
					objForParentSelection = null;
				}
				else if (((TableView)objForParentSelection).Fields.Count > 0)
					objForParentSelection = ((TableView)objForParentSelection).Fields[0];
			}

			if (objForParentSelection == null)
			{
				if (dgTheDiagram != null)
				{
					if (dgTheDiagram.TableViews.Count > 0)
						objForParentSelection = dgTheDiagram.TableViews[0];
				}
				else if (dgSchemaObject != null && dgSchemaObject.Tables.Count > 0)
				{
					for (int i = 0; i < dgSchemaObject.Tables.Count; i++)
					{
						if (dgSchemaObject.Tables[i] is DbTable)
						{
							objForParentSelection = dgSchemaObject.Tables[i];
							break;
						}
					}
				}
			}
			
			// Closes the undo group before selecting, so the renamed composite fields and the
			// refreshed tree node are in place first.
			EndGroupUndo();

			SelectObject(objForParentSelection);
		}

		private void DiagramDesigner_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
		}

		private void pgdProps_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
		}

		private void panelDesigner_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// The Delete key on the panel follows the same confirmation path as the menu item.
			if (e.KeyCode == Keys.Delete)
			{
				Delete();
			}
		}


		internal void OnCutMenuClick(object sender, System.EventArgs e)
		{
			CutSelection();
		}

		/// <summary>
		/// The dialog is modal, so the group undo covers everything it adds. In schema mode the
		/// dialog gets no diagram.
		/// </summary>
		private void btnAddTables_Click(object sender, System.EventArgs e)
		{
			BeginGroupUndo ();

			AddEntitiesForm frm = new AddEntitiesForm();
			if (bDiagramMode)
				frm.TheDiagram = dgTheDiagram;
			frm.ShowDialog();

			EndGroupUndo();
		}

		/// <summary>
		/// Refuses when a protected view field is selected; otherwise follows CanCopy.
		/// </summary>
		internal bool CanCut
		{
			get
			{
				if (IsCaptionFieldFocused() && SelectedObjects.Count > 0)
					return false;

				return CanCopy;
			}
		}

		/// <summary>
		/// Copies first, then deletes. If the delete confirmation is declined, the copy stays on
		/// the clipboard and the items remain.
		/// </summary>
		internal void CutSelection()
		{
			if (!CanCut)
				return;
			CopySelection();
			Delete();
		}

		
		internal bool CanCopy
		{
			get { return Copy(true); }
		}
		internal void CopySelection()
		{
			if (!CanCopy)
				return;
			Copy(false);
		}

		/// <summary>
		/// One method both tests and performs, so the check and the copy agree. In diagram mode
		/// selected fields take priority over views and relations, and relations alone do not
		/// enable copying. In schema mode fields take priority over tables. When performing, it
		/// always returns false.
		/// </summary>
		private bool Copy(bool checkOnly)
		{
			if (bDiagramMode)
			{
				ArrayList viewColl = new ArrayList();
				ArrayList relColl = new ArrayList();
				ArrayList fieldColl = new ArrayList();
				for (int i = 0; i < SelectedObjects.Count; i++)
				{
					if (SelectedObjects[i] is TableView)
						viewColl.Add(SelectedObjects[i]);
					else if (SelectedObjects[i] is ViewRelation)
						relColl.Add(SelectedObjects[i]);
					else if (SelectedObjects[i] is TableViewField)
						fieldColl.Add(SelectedObjects[i]);
				}
				if (fieldColl.Count > 0)
				{
					if (checkOnly)
						return true;
					MainForm.SchemaDesigner.TableClipboard().CopyDiagramEntityFields(fieldColl);
				}
				else
				{
					if (checkOnly && viewColl.Count > 0)
						return true;
					if (!checkOnly)
						MainForm.SchemaDesigner.TableClipboard().CopyDiagramElements(viewColl, relColl);
				}
			}
			else
			{
				ArrayList tabColl = new ArrayList();
				ArrayList fieldColl = new ArrayList();

				for (int i = 0; i < SelectedObjects.Count; i++)
				{
					if (SelectedObjects[i] is SchemaObjects.Table)
						tabColl.Add(SelectedObjects[i]);
					if (SelectedObjects[i] is TableField)
						fieldColl.Add(SelectedObjects[i]);
				}
				if (checkOnly)
				{
					if (tabColl.Count > 0 || fieldColl.Count > 0)
						return true;
				}
				else
				{
					if (fieldColl.Count > 0)
						MainForm.SchemaDesigner.TableClipboard().CopyEntityFields(fieldColl);
					else if (tabColl.Count > 0)
						MainForm.SchemaDesigner.TableClipboard().CopyEntities(tabColl);
				}
			}
			return false;
		}

		/// <summary>
		/// Tests at the default point 10,10, where usually no entity control sits.
		/// </summary>
		internal bool CanPaste
		{
			get { return Paste(true); }
		}

		internal bool CanPasteAt(int x, int y)
		{
			return Paste(true, x, y);
		}

		internal void PasteAtLastClick(int x, int y)
		{
			if (!CanPaste)
				return;
			Paste(false, x, y);
		}

		internal void PasteAtOrigin()
		{
			if (!CanPaste)
				return;
			Paste(false, 10, 10);
		}
		
		private bool Paste(bool checkOnly)
		{
			return Paste(checkOnly, 10, 10);
		}
		
		/// <summary>
		/// On empty panel space at (x, y), the paste goes into the diagram, which is null in schema
		/// mode. Over any control, the target follows the grid selection rather than the control
		/// under the point. It tries the selected view (or the owner of a selected view field),
		/// then the selected table (or the owner of a selected field), and finally the whole
		/// SchemaObject. Each step is tried only until one accepts.
		/// </summary>
		private bool Paste(bool checkOnly, int x, int y)
		{
			Control childControl = designPanel.GetChildAtPoint(new Point(x, y));
			if (childControl == null)
				return MainForm.SchemaDesigner.TableClipboard().Paste(MainForm.SchemaInfo, dgTheDiagram, x, y, checkOnly);

			TableView tblView = null;
			SchemaObjects.Table tbl = null;
			if (propertyGrid.SelectedObject is TableViewField)
			{
				TableViewField fld = (TableViewField)propertyGrid.SelectedObject;
				tblView = fld.TableView;
			}
			else if (propertyGrid.SelectedObject is TableView)
				tblView = (TableView)propertyGrid.SelectedObject;
			if (tblView != null)
			{
				bool bRet = MainForm.SchemaDesigner.TableClipboard().Paste(MainForm.SchemaInfo, tblView, x, y, checkOnly);
				if (bRet)
					return true;
			}

			if (propertyGrid.SelectedObject is TableField)
			{
				TableField fld = (TableField)propertyGrid.SelectedObject;
				tbl = fld.Table;
			}
			else if (propertyGrid.SelectedObject is SchemaObjects.Table)
				tbl = (SchemaObjects.Table)propertyGrid.SelectedObject;
			if (tbl != null)
			{
				bool bRet = MainForm.SchemaDesigner.TableClipboard().Paste(MainForm.SchemaInfo, tbl, x, y, checkOnly);
				if (bRet)
					return true;
			}
			return MainForm.SchemaDesigner.TableClipboard().Paste(MainForm.SchemaInfo, SchemaObject, x, y, checkOnly);
		}

		private void menuCopyKeys_Click(object sender, System.EventArgs e)
		{
			CopySelection();
		}

		private void menuCutKeys_Click(object sender, System.EventArgs e)
		{
			CutSelection();
		}

		/// <summary>
		/// Always pastes into the main schema at the last right-click point, inside SetUpdating
		/// calls.
		/// </summary>
		private void menuPasteKeys_Click(object sender, System.EventArgs e)
		{
			MainForm.SchemaDesigner.SetUpdating(true);
			MainForm.SchemaDesigner.TableClipboard().Paste(MainForm.SchemaInfo, MainForm.SchemaInfo, contextMenuX, contextMenuY);
			MainForm.SchemaDesigner.SetUpdating(false);
		}

		/// <summary>
		/// Records the composite table's fields before an operation, so EndGroupUndo can tell which
		/// ones the operation added.
		/// </summary>
		private void BeginGroupUndo()
		{
			alRefreshGroupUndoEntities.Clear();
			if (dgTheDiagram is CompositeTableDef)
			{
				CompositeTable baseTable = ((CompositeTableDef)dgTheDiagram).CompositeTable;
				for (int i = 0; i < baseTable.Fields.Count; i++)
				{
					alRefreshGroupUndoEntities.Add(baseTable.Fields[i]);
				}
			}
		}

		/// <summary>
		/// Renames the added composite fields, clears the snapshot and rebuilds the DataSetDef tree
		/// node. It runs even when the diagram is not composite.
		/// </summary>
		private void EndGroupUndo()
		{
			if (dgTheDiagram is CompositeTableDef)
			{
				CompositeTable baseTable = ((CompositeTableDef)dgTheDiagram).CompositeTable;
				DropHangingFields(baseTable, alRefreshGroupUndoEntities);
			}
			alRefreshGroupUndoEntities.Clear();
			MainForm.SchemaDesigner.UpdateDataSetDefNode(dgTheDiagram as DataSetDef);
		}

		/// <summary>
		/// For each field missing from the snapshot that is linked to a view field, it takes a name
		/// unique among the table's fields, built from the view field's name with "_" as the suffix
		/// prefix. The field itself is excluded from the clash check, so a field whose name is
		/// already unique keeps it. Every added field is treated as a CompositeTableField.
		/// </summary>
		private void DropHangingFields(C1.Data.SchemaObjects.CompositeTable baseTable, System.Collections.ArrayList alOldFields)
		{
			for (int i = 0; i < baseTable.Fields.Count; i++)
			{
				if (alOldFields.IndexOf(baseTable.Fields[i]) <= -1)
				{
					CompositeTableField fld = (CompositeTableField)baseTable.Fields[i];
					if (fld.TableViewField != null)
					{
						string baseName = fld.TableViewField.Name;
						string newBaseName = C1.Data.SchemaObjects.Schema.GetUniqueName(baseTable.Fields, baseName + "_", baseName, fld);
						if (newBaseName != fld.Name)
							fld.Name = newBaseName;
					}
				}
			}
		}

		/// <summary>
		/// Detaches and disposes the entity's control and drops the entity from the selection. If
		/// the selection becomes empty, the first view or DbTable is selected; otherwise the grid
		/// moves to the first remaining item when it showed the entity. The tree node is removed
		/// even when no control was found.
		/// </summary>
		internal void RemoveEntity(object tabView)
		{
			DiagramEntityCtrl ctrl = FindByEntity(tabView);
			if (ctrl != null)
			{
				ctrl.Parent = null;
				ctrl.Dispose();

				int ind = SelectedObjects.IndexOf(tabView);
				if (ind > -1)
					SelectedObjects.Remove(tabView);
				if (SelectedObjects.Count == 0)
				{
					if (bDiagramMode)
					{
						if (dgTheDiagram.TableViews.Count > 0)
							SelectObject(dgTheDiagram.TableViews[0]);
					}
					else if (dgSchemaObject.Tables.Count > 0)
					{
						for (int i = 0; i < dgSchemaObject.Tables.Count; i++)
						{
							if (dgSchemaObject.Tables[i] is DbTable)
							{
								SelectObject(dgSchemaObject.Tables[i]);
								break;
							}
						}
					}
				}
				else if (propertyGrid.SelectedObject == tabView)
					propertyGrid.SelectedObject = SelectedObjects[0];
			}
			TreeNode nod = ComCtrlServices.FindTreeNodeByTag(MainForm.SchemaDesigner.DataSetDefTree(), tabView);
			if (nod != null)
				nod.Remove();
		}

		/// <summary>
		/// Redraws only the links inside the object's region. A null region, as for fields, redraws
		/// them unclipped.
		/// </summary>
		internal void RepaintObject(object dr)
		{
			Region reg = GetObjectRegion(dr);
			DrawScheme(reg, designPanel.CreateGraphics());
		}

		public void RefreshRelation(object dr)
		{
			Region reg = GetObjectRegion(dr);
			DrawScheme(reg, designPanel.CreateGraphics());
		}

		/// <summary>
		/// Schema mode refuses drops. Diagram mode shows a copy effect only when a check-only paste
		/// into the diagram succeeds.
		/// </summary>
		private void Designer_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			if (!bDiagramMode)
			{
				e.Effect = DragDropEffects.None;
				return;
			}
			else
			{
				if (bDiagramMode && MainForm.SchemaDesigner.TableClipboard().Paste(MainForm.SchemaInfo, dgTheDiagram, e.X, e.Y, true))
				{
					e.Effect = DragDropEffects.Copy;
				}
				else
					e.Effect = DragDropEffects.None;
			}
		}

		private void Designer_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			System.Drawing.Point pt;

			// Drag coordinates are in screen space and must become panel client coordinates before
			// pasting.
			pt = designPanel.PointToClient(new System.Drawing.Point(e.X,e.Y));

			// Schema-mode drops paste into the main schema without the group-undo bracket.
			if (!bDiagramMode)
			{
				MainForm.SchemaDesigner.TableClipboard().Paste(MainForm.SchemaInfo, MainForm.SchemaInfo, pt.X, pt.Y);
				return;
			}

			BeginGroupUndo();

			MainForm.SchemaDesigner.TableClipboard().Paste(MainForm.SchemaInfo, dgTheDiagram, pt.X, pt.Y);

			EndGroupUndo();
		}

		/// <summary>
		/// Restarts the scan after every removal, because RemoveAt shifts the indices. The loop
		/// ends after a full pass finds no DbTable, so every DbTable is removed and other table
		/// kinds remain.
		/// </summary>
		private void menuClearAll_Click(object sender, System.EventArgs e)
		{
			bool removed = true;
			while(removed)
			{
				removed = false;
				for(int i = 0; i < MainForm.SchemaInfo.Tables.Count; i++)
				{
					if (MainForm.SchemaInfo.Tables[i] is DbTable)
					{
						removed = true;
						MainForm.SchemaInfo.Tables.RemoveAt(i);
						break;
					}
				}
			}
			RefreshEntities();
		}

		/// <summary>
		/// The menu item captioned Edit opens the default editor, and only for a selected schema
		/// relation.
		/// </summary>
		private void menuCopyReferences_Click(object sender, System.EventArgs e)
		{
			if (propertyGrid.SelectedObject is SchemaObjects.Relation)
				MainForm.SchemaDesigner.OpenDefaultEditor(propertyGrid.SelectedObject);
		}

		/// <summary>
		/// Tables and views are skipped because their controls repaint themselves.
		/// </summary>
		public void RepaintRelation(object obj)
		{
			if (!(obj is SchemaObjects.Table) && !(obj is TableView))
				DrawScheme(GetObjectRegion(obj), designPanel.CreateGraphics());
		}
		
		/// <summary>
		/// Returns null for null, for lists, for fields, and for an entity with no control. An
		/// entity gives its control's bounds. A relation gives the box around its ends padded by 20
		/// pixels; for example, ends at (110,50) and (200,70) give the rectangle (90, 30, 130, 60).
		/// Anything else is treated as a ViewRelation.
		/// </summary>
		public Region GetObjectRegion(object obj)
		{
			if (obj == null)				
				return null;

			if (obj is System.Collections.ArrayList)
				return null;
			
			if (obj is TableViewField || obj is TableField)
				return null;

			if (obj is TableView || obj is SchemaObjects.Table)
			{
				DiagramEntityCtrl ctrl = FindByEntity(obj);
				if (ctrl != null)
					return (new Region(ctrl.Bounds));
				return null;
			}

			int fromX = 0; int fromY = 0; int toX = 0; int toY = 0;
			if (obj is SchemaObjects.Relation)
			{
				SchemaObjects.Relation rel = (SchemaObjects.Relation)obj;

				GetRelationshipPosition(rel, ref fromX, ref fromY, ref toX, ref toY);
			}
			else
			{
				ViewRelation rel = (ViewRelation)obj;

				GetRelationshipPosition(rel, ref fromX, ref fromY, ref toX, ref toY);
			}

			int leftc = fromX > toX ? toX : fromX;
			int topc = fromY > toY ? toY : fromY;

			int width = Math.Abs(toX - fromX);
			int height = Math.Abs(toY - fromY);

			Region reg = new Region (new Rectangle(leftc - 20, topc - 20, width + 40, height + 40));

			return reg;
		}

		/// <summary>
		/// Forwards the event's sender to SelectObject as the new selection.
		/// </summary>
		internal void OnSelectedValueChanged(object sender, System.EventArgs e)
		{
			SelectObject(sender);
		}

		/// <summary>
		/// Clears the old and new regions, works out the new selection, deactivates the controls
		/// that lose it and activates the new owner. It then sets the grid, redraws links in the
		/// cleared area, and refreshes every affected control, including the ends of any relations
		/// that lose or gain selection. Drawing uses CreateGraphics, so it happens immediately
		/// rather than in a Paint pass.
		/// </summary>
		internal void SelectObject(object entity)
		{
			MainForm.Instance.DescriptionCtrl.SelectedObject = entity;

			System.Drawing.Graphics g = designPanel.CreateGraphics();
			Region regOld = null;

			for (int i = 0; i < SelectedObjects.Count; i++)
			{
				Region curreg = GetObjectRegion(SelectedObjects[i]);
				if (regOld != null && curreg != null)
					regOld.Union(curreg);
				else if (curreg != null)
					regOld = curreg;
			}
			Region regNew = GetObjectRegion(entity);
			if (regOld != null && regNew != null)
				regOld.Union(regNew);
			else
				regOld = regNew;

			if (regOld != null)
				g.FillRegion(new SolidBrush(designPanel.BackColor), regOld);

			ArrayList refreshColl = new ArrayList();
			ArrayList collOld = new ArrayList();
			for (int i = 0; i < SelectedObjects.Count; i++)
				collOld.Add(SelectedObjects[i]);

			// A field, or a list that starts with a field, resolves to its owning table or view.
			// Deactivation uses this to avoid dimming the control that keeps the selection.
			object selEnt = entity;
			if (entity is TableField)
				selEnt = ((TableField)entity).Table;
			else if (entity is TableViewField)
				selEnt = ((TableViewField)entity).TableView;
			else if (entity is System.Collections.ArrayList)
			{
				System.Collections.ArrayList ent = (System.Collections.ArrayList)entity;
				if (ent.Count > 0)
				{
					if (ent[0] is TableField)
					{
						selEnt = ((TableField)ent[0]).Table;
					}
					else if (ent[0] is TableViewField)
					{
						selEnt = ((TableViewField)ent[0]).TableView;
					}
				}
			}
			// Only Ctrl held on its own adds to the selection. With Ctrl+Shift, ModifierKeys no
			// longer equals Keys.Control, so the selection is replaced.
			if (Control.ModifierKeys != Keys.Control)
			{
				SelectedObjects.Clear();
			}
			for (int i = 0; i < collOld.Count; i++)
			{
				object oldObject = null;
				if (collOld[i] is TableField)
					oldObject = ((TableField)collOld[i]).Table;
				else if (collOld[i] is TableViewField)
					oldObject = ((TableViewField)collOld[i]).TableView;
				else
					oldObject = collOld[i];

				if (oldObject is SchemaObjects.Table || oldObject is TableView)
				{
					if (refreshColl.IndexOf(oldObject) == -1)
						refreshColl.Add(oldObject);
				}
				DiagramEntityCtrl ctrl = FindByEntity(oldObject);
				if (ctrl != null && oldObject != selEnt)
				{
					if (ctrl.Activated)
						ctrl.DeactivateElement();
					if (refreshColl.IndexOf(oldObject) == -1)
						refreshColl.Add(oldObject);
				}
				if (collOld[i] is ViewRelation)
				{
					ViewRelation rel = (ViewRelation)collOld[i];
					if (refreshColl.IndexOf(rel.Parent) == -1)
						refreshColl.Add(rel.Parent);
					if (refreshColl.IndexOf(rel.Child) == -1)
						refreshColl.Add(rel.Child);
				}
				if (collOld[i] is SimpleRelation)
				{
					SimpleRelation rel = (SimpleRelation)collOld[i];
					if (refreshColl.IndexOf(rel.Parent) == -1)
						refreshColl.Add(rel.Parent);
					if (refreshColl.IndexOf(rel.Child) == -1)
						refreshColl.Add(rel.Child);
				}

			}

			// A list adds each member that is not already present, and a single object is added
			// only once, so repeated clicks create no duplicates.
			if (entity is System.Collections.ArrayList)
			{
				System.Collections.ArrayList arr = (System.Collections.ArrayList)entity;
				for (int i = 0; i < arr.Count; i++)
				{
					if (SelectedObjects.IndexOf(arr[i]) < 0)
						SelectedObjects.Add(arr[i]);
				}
			}
			else
			{
				if (SelectedObjects.IndexOf(entity) < 0)
					SelectedObjects.Add(entity);
			}

			if (entity is SchemaObjects.Table || entity is TableView)
			{
				DiagramEntityCtrl ctrl = FindByEntity(entity);
				if (ctrl != null)
				{
					if (!ctrl.Activated)
						ctrl.ActivateElement();
				}				
			}

			// The field's owner must have a control on the panel, because the lookup result is
			// used without a null check.
			if (entity is TableField)
			{
				TableField fld = (TableField)entity;
				DiagramEntityCtrl ctrl = FindByEntity(fld.Table);
				ctrl.SelectField(fld);
			}
			else if (entity is TableViewField)
			{
				TableViewField fld = (TableViewField)entity;
				DiagramEntityCtrl ctrl = FindByEntity(fld.TableView);
				ctrl.SelectField(fld);
			}

			this.propertyGrid.SelectedObject = entity;
			DrawScheme(regOld, g);

			for (int i = 0; i < refreshColl.Count; i++)
			{
				DiagramEntityCtrl ctrl = FindByEntity(refreshColl[i]);
				if (ctrl != null)
					ctrl.Refresh();
			}

			// Refreshes only the list controls of the selected relation's ends not already
			// refreshed above, so their field highlighting matches the new relation.
			if (propertyGrid.SelectedObject is SimpleRelation)
			{
				SimpleRelation rel = (SimpleRelation)propertyGrid.SelectedObject;
				if (refreshColl.IndexOf(rel.Parent) == -1)
				{
					DiagramEntityCtrl ctrl = FindByEntity(rel.Parent);
					if (ctrl != null)
						ctrl.ListControl.Refresh();
				}
				if (refreshColl.IndexOf(rel.Child) == -1)
				{
					DiagramEntityCtrl ctrl = FindByEntity(rel.Child);
					if (ctrl != null)
						ctrl.ListControl.Refresh();
				}
			}
			else if (propertyGrid.SelectedObject is ViewRelation)
			{
				ViewRelation rel = (ViewRelation)propertyGrid.SelectedObject;
				if (refreshColl.IndexOf(rel.Parent) == -1)
				{
					DiagramEntityCtrl ctrl = FindByEntity(rel.Parent);
					if (ctrl != null)
						ctrl.ListControl.Refresh();
				}
				if (refreshColl.IndexOf(rel.Child) == -1)
				{
					DiagramEntityCtrl ctrl = FindByEntity(rel.Child);
					if (ctrl != null)
						ctrl.ListControl.Refresh();
				}
			}
		}
		
		/// <summary>
		/// Extends the given region with a band around every link touching the entity. Tables use
		/// the main schema's relations and views use their own diagram's relations. The result is
		/// then redrawn.
		/// </summary>
		internal void RepaintEntityRegions(object entity, Region regOld)
		{
			System.Drawing.Graphics g = designPanel.CreateGraphics();
			Region reg = regOld;
			
			if (entity is SchemaObjects.Table)
			{
				SchemaObjects.Table tab = (SchemaObjects.Table)entity;
				for (int i = 0; i < MainForm.SchemaInfo.Relations.Count; i++)
				{
					SchemaObjects.Relation rel = MainForm.SchemaInfo.Relations[i];
					if (rel.Parent == tab || rel.Child == tab)
					{
						System.Drawing.Drawing2D.GraphicsPath path = BuildLinkPath(rel.Parent, rel.Child);
						if (reg == null)
							reg = new Region(path);
						else
							reg.Union(new Region(path));
					}
				}
			}
			if (entity is TableView)
			{
				TableView view = (TableView)entity;
				Diagram dg = view.Diagram;
				for (int i = 0; i < dg.ViewRelations.Count; i++)
				{
					ViewRelation rel = dg.ViewRelations[i];
					if (rel.Parent == view || rel.Child == view)
					{
						System.Drawing.Drawing2D.GraphicsPath path = BuildLinkPath(rel.Parent, rel.Child);
						if (reg == null)
							reg = new Region(path);
						else
							reg.Union(new Region(path));
					}
				}
			}
			DrawScheme(reg, g);
		}

		/// <summary>
		/// Builds a polygon roughly 50 pixels either side of the link, closing into a point beyond
		/// each end. Mostly vertical links, where the X spread is less than the Y spread, are
		/// widened sideways; the others are widened up and down.
		/// </summary>
		internal System.Drawing.Drawing2D.GraphicsPath BuildLinkPath(object entity1, object entity2)
		{
			int	fromX = 0; int fromY = 0; int toX = 0; int toY = 0;
			int delta = 50;

			GetEntityLinkPosition(entity1, entity2, ref fromX, ref fromY, ref toX, ref toY);

			System.Drawing.Drawing2D.GraphicsPath oPath = new System.Drawing.Drawing2D.GraphicsPath();
			if (Math.Abs(toX - fromX) < Math.Abs(toY - fromY))
			{
				oPath.AddLine(fromX - delta, fromY, toX - delta, toY);
				if (toY >= fromY)
				{
					oPath.AddLine(toX - delta, toY, toX, toY + delta);
					oPath.AddLine(toX, toY + delta, toX + delta, toY);
				}
				else
				{
					oPath.AddLine(toX - delta, toY, toX, toY - delta);
					oPath.AddLine(toX, toY - delta, toX + delta, toY);
				}
				oPath.AddLine(toX + delta, toY, fromX + delta, fromY);
				if (toY >= fromY)
				{
					oPath.AddLine(fromX + delta, fromY, fromX, fromY - delta);
					oPath.AddLine(fromX, fromY - delta, fromX - delta, fromY);
				}
				else
				{
					oPath.AddLine(fromX + delta, fromY, fromX, fromY + delta);
					oPath.AddLine(fromX, fromY + delta, fromX + delta, fromY);
				}
			}
			else
			{
				oPath.AddLine(fromX, fromY - delta, toX, toY - delta);
				if (toX >= fromX)
				{
					oPath.AddLine(toX, toY - delta, toX + delta, toY);
					oPath.AddLine(toX + delta, toY, toX, toY + delta);
				}
				else
				{
					oPath.AddLine(toX, toY - delta, toX - delta, toY);
					oPath.AddLine(toX - delta, toY, toX, toY + delta);
				}
				oPath.AddLine(toX, toY + delta, fromX, fromY + delta);
				if (toX >= fromX)
				{
					oPath.AddLine(fromX, fromY + delta, fromX - delta, fromY);
					oPath.AddLine(fromX - delta, fromY, fromX, fromY - delta);
				}
				else
				{
					oPath.AddLine(fromX, fromY + delta, fromX + delta, fromY);
					oPath.AddLine(fromX + delta, fromY, fromX, fromY + delta);
				}
			}
			return oPath;
		}

		/// <summary>
		/// The entity must have a control on the panel. Its bounds are combined with the bands of
		/// every link touching it.
		/// </summary>
		internal Region GetEntityRegionWithLinks(object pt)
		{
			DiagramEntityCtrl entCtrl = FindByEntity(pt);
			Region reg = new Region(new Rectangle(entCtrl.Left, entCtrl.Top, entCtrl.Width, entCtrl.Height));
			if (pt is SchemaObjects.Table)
			{
				SchemaObjects.Table tab = (SchemaObjects.Table)pt;
				for (int i = 0; i < MainForm.SchemaInfo.Relations.Count; i++)
				{
					SchemaObjects.Relation rel = MainForm.SchemaInfo.Relations[i];
					if (rel.Parent == tab || rel.Child == tab)
					{
						System.Drawing.Drawing2D.GraphicsPath path = BuildLinkPath(rel.Parent, rel.Child);
						if (reg == null)
							reg = new Region(path);
						else
							reg.Union(new Region(path));
					}
				}
			}
			if (pt is TableView)
			{
				TableView tab = (TableView)pt;
				for (int i = 0; i < tab.Diagram.ViewRelations.Count; i++)
				{
					ViewRelation rel = tab.Diagram.ViewRelations[i];
					if (rel.Parent == tab || rel.Child == tab)
					{
						System.Drawing.Drawing2D.GraphicsPath path = BuildLinkPath(rel.Parent, rel.Child);
						if (reg == null)
							reg = new Region(path);
						else
							reg.Union(new Region(path));
					}
				}
			}
			return reg;
		}

		/// <summary>
		/// Swaps the relation's ends unless GetRowsEvent is set, refreshes both end controls' field
		/// lists, and repaints the relation's region. If no view relation is selected, the whole
		/// panel is redrawn instead.
		/// </summary>
		private void miInverse_Click(object sender, System.EventArgs e)
		{
			Region reg = null;
			if (propertyGrid.SelectedObject is ViewRelation)
			{
				ViewRelation vr = (ViewRelation)propertyGrid.SelectedObject;
				if (vr.GetRowsEvent)
					return;
				Inverse(vr);
				DiagramEntityCtrl ent = FindByEntity(vr.Parent);
				if (ent != null)
					ent.RefreshFieldsList();
				ent = FindByEntity(vr.Child);
				if (ent != null)
					ent.RefreshFieldsList();
				reg = GetObjectRegion(vr);
				propertyGrid.SelectedObject = vr;
			}
			if (reg != null)
				DrawScheme(reg, designPanel.CreateGraphics());
			else
				designPanel.Refresh();
		}

		private void Inverse(ViewRelation vr)
		{
			TableView tmp = vr.Child;
			vr.Child = vr.Parent;
			vr.Parent = tmp;
		}

		/// <summary>
		/// Takes the first view found in the selection, directly or through one of its fields, and
		/// counts how many of its fields share each underlying TableField. It returns true when a
		/// selected view field is the only one mapping its base field and passes
		/// IsFreePrimaryKeyField. Two view fields on the same base field give a count of 2 and
		/// never qualify.
		/// </summary>
		private bool IsCaptionFieldFocused()
		{
			TableView tv = null;
			for (int i = 0; i < SelectedObjects.Count; i++)
			{
				if (SelectedObjects[i] is TableViewField)
				{
					tv = ((TableViewField)SelectedObjects[i]).TableView;
					break;
				}
				if (SelectedObjects[i] is TableView)
				{
					tv = (TableView)SelectedObjects[i];
					break;
				}
			}
			if (tv == null)
				return false;
			ArrayList arBaseFieldNames = new ArrayList();
			ArrayList arRepeatCounters = new ArrayList();
			for (int i = 0; i < tv.Fields.Count; i++)
			{
				TableViewField tsf = tv.Fields[i];
				if (arBaseFieldNames.IndexOf(tsf.TableField) == -1)
				{
					arBaseFieldNames.Add(tsf.TableField);
					arRepeatCounters.Add(1);
				}
				else
				{
					int _iIndex = arBaseFieldNames.IndexOf(tsf.TableField);
					arRepeatCounters[_iIndex] = ((int)arRepeatCounters[_iIndex]) + 1;
				}
			}
			bool _bValidCompositeEnityFieldSelected = false;
			for (int i = 0; i < SelectedObjects.Count; i++)
			{
				if (SelectedObjects[i] is TableViewField)
				{
					TableViewField _tsfIRecSpec = ((TableViewField)SelectedObjects[i]);
					TableField tfBase = _tsfIRecSpec.TableField;
					int iIndex = arBaseFieldNames.IndexOf(tfBase);
					if (iIndex > -1)
					{
						if ((int)arRepeatCounters[iIndex] == 1 && C1DataSchemaManager.IsFreePrimaryKeyField(_tsfIRecSpec))
						{
							_bValidCompositeEnityFieldSelected = true;
							break;
						}
					}
				}
			}
			return _bValidCompositeEnityFieldSelected;
		}

		/// <summary>
		/// A Description change reassigns the description pane when it shows the same object, which
		/// makes it redisplay. A Name change makes the name unique against the collection that owns
		/// the object, using the old value. That is the main schema's tables or relations, or the
		/// owning diagram's views or view relations.
		/// </summary>
		private void grdProps_PropertyValueChanged(object sender, System.Windows.Forms.PropertyValueChangedEventArgs e)
		{
			if (e.ChangedItem.PropertyDescriptor.Name == "Description")
			{
				if (MainForm.Instance.DescriptionCtrl.SelectedObject == this.propertyGrid.SelectedObject)
					MainForm.Instance.DescriptionCtrl.SelectedObject = this.propertyGrid.SelectedObject;
			}
			else if (e.ChangedItem.PropertyDescriptor.Name == "Name")
			{
				if (propertyGrid.SelectedObject is SchemaObjects.Table)
				{
					MainForm.SchemaDesigner.EnsureUniqueName(propertyGrid.SelectedObject, MainForm.SchemaInfo.Tables, e.OldValue);
				}
				if (propertyGrid.SelectedObject is SchemaObjects.Relation)
				{
					MainForm.SchemaDesigner.EnsureUniqueName(propertyGrid.SelectedObject, MainForm.SchemaInfo.Relations, e.OldValue);
				}
				else if (propertyGrid.SelectedObject is SchemaObjects.TableView)
				{
					SchemaObjects.TableView view = (SchemaObjects.TableView)propertyGrid.SelectedObject;
					SchemaObjects.Diagram diag = view.Diagram;

					MainForm.SchemaDesigner.EnsureUniqueName(view, diag.TableViews, e.OldValue);
				}
				else if (propertyGrid.SelectedObject is SchemaObjects.ViewRelation)
				{
					SchemaObjects.ViewRelation drel = (SchemaObjects.ViewRelation)propertyGrid.SelectedObject;
					SchemaObjects.Diagram diag = drel.Diagram;

					MainForm.SchemaDesigner.EnsureUniqueName(drel, diag.ViewRelations, e.OldValue);
				}
			}
		}

		/// <summary>
		/// Applies the same GetRowsEvent test as miInverse_Click, so Invert is enabled only when it
		/// would act.
		/// </summary>
		private void menuAction_Popup(object sender, System.EventArgs e)
		{
			miInverse.Enabled = propertyGrid.SelectedObject is ViewRelation && !((ViewRelation)propertyGrid.SelectedObject).GetRowsEvent;
		}
	}
}
