/*
 * Draws one table or table view as a movable, resizable box on a schema diagram, with a caption
 * and a list of its fields, and relays user actions on it to the owning DiagramDesignerCtrl.
 * Setting Entity chooses the context menu and which of two field lists is shown, then fills that
 * list. Mouse handlers on the caption drag the box, or draw a relationship to another box, while
 * handlers on the box border resize it. The current cursor shape selects between these modes. In
 * composite-table mode, checking fields adds or removes matching fields in the composite table
 * being edited.
 */
namespace C1.Data.Designer.Gui
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Drawing.Printing;
	using System.Drawing.Text;
	using System.Windows.Forms;

	using C1.Util.Localization;
	using C1.Data.Designer.Common;
	using C1.Data.SchemaObjects;
	using System.Globalization;

	public class DiagramEntityCtrl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// treeContextMenu serves TableView entities and tablesViewContextMenu serves Table
		/// entities; the Entity setter switches between them.
		/// </summary>
		private System.Windows.Forms.ContextMenu treeContextMenu;
		private System.Windows.Forms.MenuItem mnuEdit1;
		private System.Windows.Forms.MenuItem mnuNavigate1;
		private System.Windows.Forms.MenuItem mnuRetrieveFields;
		private System.Windows.Forms.MenuItem mnuDelete1;
		private System.Windows.Forms.MenuItem mnuSeparator2;
		private System.Windows.Forms.MenuItem mnuCut1;
		private System.Windows.Forms.MenuItem mnuCopy1;
		private System.Windows.Forms.MenuItem mnuPaste1;
		private System.Windows.Forms.ContextMenu tablesViewContextMenu;
		private System.Windows.Forms.MenuItem mnuEdit;
		private System.Windows.Forms.MenuItem mnuSeparator01;
		private System.Windows.Forms.MenuItem mnuCopy;
		private System.Windows.Forms.MenuItem mnuDelete;
		internal System.Windows.Forms.Label captionLabel;
		private System.Windows.Forms.ToolTip EntityToolTip;
		private System.Windows.Forms.Panel listPanel;
		private System.Windows.Forms.ListBox listFields;
		private CheckedListBox2 listFields2;
		private System.Windows.Forms.MenuItem mnuCut;
		private System.Windows.Forms.MenuItem mnuPaste;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// The Table or TableView shown by this box; other members cast it to one of these two
		/// types.
		/// </summary>
		object entity;
		private DiagramDesignerCtrl designerCtrl;
		/// <summary>
		/// True between a caption mouse-down and mouse-up, while the box is being dragged.
		/// </summary>
		private bool mouseDown;
		/// <summary>
		/// Reentrancy guard set while the field lists are rebuilt, so that programmatic check
		/// changes do not edit the composite table.
		/// </summary>
		private bool disableRefresh;
		/// <summary>
		/// True while a border resize is in progress, from a mouse-down with a resize cursor until
		/// mouse-up.
		/// </summary>
		private bool parentLeft;
		
		/// <summary>
		/// Point within the caption where the drag began; each move is measured from it.
		/// </summary>
		private int initX;
		private int initY;

		/// <summary>
		/// Last mouse position, in this control's coordinates, seen during a resize.
		/// </summary>
		int SEX;
		int SEY;

		/// <summary>
		/// During a drag near the panel edges, only every second move event is applied.
		/// </summary>
		private int mouseCounter;

		private bool complex_entity_mode;
		/// <summary>
		/// Which edges a resize moves: true moves the right or bottom edge, false moves the left or
		/// top edge.
		/// </summary>
		private bool bgrowDown = true;

		/// <summary>
		/// Full caption text before truncation, kept so the label can be shortened again when it
		/// resizes.
		/// </summary>
		private string tooltip = "";

		#region b_init_form
		public DiagramEntityCtrl() {
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// The context menus are not in the Controls collection, so they are passed in
			// explicitly to be localized too.
			ResourceLocalizer.LocalizeControlTree(this, components,
				new object[] { treeContextMenu, tablesViewContextMenu });

			mouseDown = false;
			parentLeft = false;
			complex_entity_mode = false;
			// Double buffering avoids flicker while the box is redrawn during drags and resizes.
			this.SetStyle(ControlStyles.DoubleBuffer, true);
			this.BackColor = SystemColors.Control;
		}
		#endregion b_init_form

		#region b_disp
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null && components is IDisposable)
				{
					((IDisposable)components).Dispose();
				}
			}

			base.Dispose(disposing);
		}
		#endregion b_disp

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.mnuRetrieveFields = new System.Windows.Forms.MenuItem();
			this.tablesViewContextMenu = new System.Windows.Forms.ContextMenu();
			this.mnuEdit = new System.Windows.Forms.MenuItem();
			this.mnuSeparator01 = new System.Windows.Forms.MenuItem();
			this.mnuCut = new System.Windows.Forms.MenuItem();
			this.mnuCopy = new System.Windows.Forms.MenuItem();
			this.mnuPaste = new System.Windows.Forms.MenuItem();
			this.mnuDelete = new System.Windows.Forms.MenuItem();
			this.mnuPaste1 = new System.Windows.Forms.MenuItem();
			this.treeContextMenu = new System.Windows.Forms.ContextMenu();
			this.mnuEdit1 = new System.Windows.Forms.MenuItem();
			this.mnuNavigate1 = new System.Windows.Forms.MenuItem();
			this.mnuSeparator2 = new System.Windows.Forms.MenuItem();
			this.mnuCut1 = new System.Windows.Forms.MenuItem();
			this.mnuCopy1 = new System.Windows.Forms.MenuItem();
			this.mnuDelete1 = new System.Windows.Forms.MenuItem();
			this.captionLabel = new System.Windows.Forms.Label();
			this.EntityToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.listPanel = new System.Windows.Forms.Panel();
			this.listFields2 = new C1.Data.Designer.Common.CheckedListBox2();
			this.listFields = new System.Windows.Forms.ListBox();
			this.listPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// mnuRetrieveFields
			// 
			this.mnuRetrieveFields.Index = 2;
			this.mnuRetrieveFields.Text = "Retrieve fields";
			this.mnuRetrieveFields.Click += new System.EventHandler(this.OnRetrieveFieldsClick);
			// 
			// tablesViewContextMenu
			// 
			this.tablesViewContextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {this.mnuEdit,
                                                                                                 this.mnuSeparator01,
                                                                                                 this.mnuCut,
                                                                                                 this.mnuCopy,
                                                                                                 this.mnuPaste,
                                                                                                 this.mnuDelete});
			this.tablesViewContextMenu.Popup += new System.EventHandler(this.OnTablesViewContextMenu_Popup);
			// 
			// mnuEdit
			// 
			this.mnuEdit.DefaultItem = true;
			this.mnuEdit.Index = 0;
			this.mnuEdit.Text = "Edit";
			this.mnuEdit.Click += new System.EventHandler(this.OnTableCtrlEdit_Click);
			// 
			// mnuSeparator01
			// 
			this.mnuSeparator01.Index = 1;
			this.mnuSeparator01.Text = "-";
			// 
			// mnuCut
			// 
			this.mnuCut.Index = 2;
			this.mnuCut.Shortcut = System.Windows.Forms.Shortcut.CtrlX;
			this.mnuCut.Text = "Cu&t";
			this.mnuCut.Click += new System.EventHandler(OnTableCtrlCut_Click);
			// 
			// mnuCopy
			// 
			this.mnuCopy.Index = 3;
			this.mnuCopy.Shortcut = System.Windows.Forms.Shortcut.CtrlC;
			this.mnuCopy.Text = "Cop&y";
			this.mnuCopy.Click += new System.EventHandler(this.OnTableCtrlCopy_Click);
			// 
			// mnuPaste
			// 
			this.mnuPaste.Index = 4;
			this.mnuPaste.Shortcut = System.Windows.Forms.Shortcut.CtrlV;
			this.mnuPaste.Text = "&Paste";
			this.mnuPaste.Click += new System.EventHandler(this.OnTableCtrlPaste_Click);
			// 
			// mnuDelete
			// 
			this.mnuDelete.Index = 5;
			this.mnuDelete.Shortcut = System.Windows.Forms.Shortcut.Del;
			this.mnuDelete.Text = "&Delete";
			this.mnuDelete.Click += new System.EventHandler(this.OnTableCtrlDelete_Click);
			//
			// mnuPaste1
			//
			this.mnuPaste1.Index = 6;
			this.mnuPaste1.Shortcut = System.Windows.Forms.Shortcut.CtrlV;
			this.mnuPaste1.Text = "&Paste";
			this.mnuPaste1.Click += new System.EventHandler(this.OnTablesViewCtrlPaste_Click);
			// 
			// treeContextMenu
			// 
			this.treeContextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {this.mnuEdit1,
                                                                                            this.mnuNavigate1,
                                                                                            this.mnuRetrieveFields,
                                                                                            this.mnuSeparator2,
                                                                                            this.mnuCut1,
                                                                                            this.mnuCopy1,
                                                                                            this.mnuPaste1,
                                                                                            this.mnuDelete1});
			this.treeContextMenu.Popup += new System.EventHandler(this.OnTreeContextMenu_Popup);
			// 
			// mnuEdit1
			// 
			this.mnuEdit1.Index = 0;
			this.mnuEdit1.Text = "Fields...";
			this.mnuEdit1.Click += new System.EventHandler(this.mnuEdit1_Click);
			// 
			// mnuNavigate1
			// 
			this.mnuNavigate1.Index = 1;
			this.mnuNavigate1.Text = "-";
			// 
			// mnuSeparator2
			// 
			this.mnuSeparator2.Index = 3;
			this.mnuSeparator2.Text = "-";
			// 
			// mnuCut1
			// 
			this.mnuCut1.Index = 4;
			this.mnuCut1.Shortcut = System.Windows.Forms.Shortcut.CtrlX;
			this.mnuCut1.Text = "Cu&t";
			this.mnuCut1.Click += new System.EventHandler(this.OnTablesViewCtrlCut_Click);
			// 
			// mnuCopy1
			// 
			this.mnuCopy1.Index = 5;
			this.mnuCopy1.Shortcut = System.Windows.Forms.Shortcut.CtrlC;
			this.mnuCopy1.Text = "Cop&y";
			this.mnuCopy1.Click += new System.EventHandler(this.OnTablesCtrlCopy_Click);
			// 
			// mnuDelete1
			// 
			this.mnuDelete1.Index = 7;
			this.mnuDelete1.Shortcut = System.Windows.Forms.Shortcut.Del;
			this.mnuDelete1.Text = "&Delete";
			this.mnuDelete1.Click += new System.EventHandler(this.OnTablesViewCtrlDelete_Click);
			// 
			// captionLabel
			// 
			this.captionLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.captionLabel.Location = new System.Drawing.Point(6, 6);
			this.captionLabel.Name = "label1";
			this.captionLabel.Size = new System.Drawing.Size(124, 13);
			this.captionLabel.TabIndex = 2;
			this.captionLabel.Text = "label_1";
			this.captionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.captionLabel.Resize += new System.EventHandler(this.OnCaption_Resize);
			this.captionLabel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnTableCaption_MouseUp);
			this.captionLabel.DoubleClick += new System.EventHandler(this.OnTableView_DoubleClick);
			this.captionLabel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnTableCaption_MouseMove);
			this.captionLabel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnTableCaption_MouseDown);
			// 
			// listPanel
			// 
			this.listPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.listPanel.Controls.AddRange(new System.Windows.Forms.Control[] {this.listFields2,
																	this.listFields});
			this.listPanel.Location = new System.Drawing.Point(6, 24);
			this.listPanel.Name = "panel1";
			this.listPanel.Size = new System.Drawing.Size(123, 41);
			this.listPanel.TabIndex = 3;
			// 
			// listFields2
			// 
			this.listFields2.CheckOnClick = true;
			this.listFields2.IntegralHeight = false;
			this.listFields2.Location = new System.Drawing.Point(56, 8);
			this.listFields2.Name = "listFields2";
			this.listFields2.Size = new System.Drawing.Size(56, 24);
			this.listFields2.TabIndex = 1;
			this.listFields2.OnItemDraw2 += new C1.Data.Designer.Common.CheckedListBox2.DrawItemEventHandler(this.listFields2_OnItemDraw2);
			this.listFields2.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.OnListFields_DrawItem);
			this.listFields2.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.OnCheckedListFields_ItemCheck);
			// 
			// listFields
			// 
			this.listFields.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.listFields.IntegralHeight = false;
			this.listFields.ItemHeight = 16;
			this.listFields.Location = new System.Drawing.Point(8, 8);
			this.listFields.Name = "listFields";
			this.listFields.Size = new System.Drawing.Size(32, 24);
			this.listFields.TabIndex = 0;
			this.listFields.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnFieldsListCtrl_KeyDown);
			this.listFields.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.OnListFields_DrawItem);
			this.listFields.SelectedIndexChanged += new System.EventHandler(this.OnListField_SelectedIndexChanged);
			// 
			// DiagramEntityCtrl
			// 
			this.ContextMenu = this.treeContextMenu;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {this.listPanel,
																	  this.captionLabel});
			this.Name = "DiagramEntityCtrl";
			this.Size = new System.Drawing.Size(136, 72);
			this.Resize += new System.EventHandler(this.OnResize);
			this.Enter += new System.EventHandler(this.OnTableCtrl_Enter);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnDiagramEntityCtrl_MouseUp);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.OnDiagramEntityCtrl_Paint);
			this.DoubleClick += new System.EventHandler(this.OnTableView_DoubleClick);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnDiagramEntityCtrl_MouseMove);
			this.MouseLeave += new System.EventHandler(this.OnDiagramEntityCtrl_MouseLeave);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnDiagramEntityCtrl_MouseDown);
			this.listPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion Windows Form Designer generated code

		#region b_proper
		/// <summary>
		/// The entity must be a TableView or a Table; any other value fails the cast in the else
		/// branch.
		/// </summary>
		public DesignTimeInfo DesignInfo
		{
			get{	
				if(entity is TableView)
					return ((TableView)entity).DesignInfo;
				else return ((Table)entity).DesignInfo;
			}
		}

		public object Entity
		{
			get {return entity;}	
			// For a TableView inside a CompositeTableDef, ComplexEntityMode is set before
			// RefreshFieldsList so the checked list is the one filled, and the edit, navigate,
			// retrieve and separator items are hidden. In that mode the refresh reads
			// designerCtrl.ComplexEntityDesigner, so Designer must be assigned before Entity.
			set
			{
				entity = value;
				if(value is TableView)
				{
					ContextMenu = treeContextMenu;
					captionLabel.ContextMenu = treeContextMenu;
					
					this.listFields.ContextMenu = this.treeContextMenu;
					this.ComplexEntityMode = ((TableView)value).Diagram is CompositeTableDef;

					this.mnuEdit1.Visible = !this.ComplexEntityMode;
					this.mnuNavigate1.Visible = !this.ComplexEntityMode;
					this.mnuRetrieveFields.Visible = !this.ComplexEntityMode;
					this.mnuSeparator2.Visible = !this.ComplexEntityMode;
				}
				else
				{
					ContextMenu = tablesViewContextMenu;
					captionLabel.ContextMenu = tablesViewContextMenu;

					this.listFields.ContextMenu = this.tablesViewContextMenu;
					this.ComplexEntityMode = false;
				}
				RefreshFieldsList();
				this.SetCaptionText();
			}
		}

		/// <summary>
		/// Activation is stored only as BackColor, which the Activated property reads back. Every
		/// other entity box on the design panel is therefore deactivated first, so at most one is
		/// active.
		/// </summary>
		public void ActivateElement() 
		{
			foreach(Control ctrl in designerCtrl.designPanel.Controls) 
				if(ctrl is DiagramEntityCtrl && ctrl != this)
					((DiagramEntityCtrl)ctrl).DeactivateElement();
			
			this.BackColor = SystemColors.ActiveCaption;
			captionLabel.ForeColor = SystemColors.ActiveCaptionText;

			this.Focus();
			this.BringToFront();
		}

		public void DeactivateElement() 
		{
			this.BackColor = SystemColors.Control;
			captionLabel.ForeColor = SystemColors.ControlText;

			this.SendToBack();
		}

		public DiagramDesignerCtrl Designer
		{
			set{designerCtrl = value;}
			get{return designerCtrl;}
		}
		#endregion b_proper

		#region b_event_handlers
		/// <summary>
		/// The cursor, as set by the mouse-move hit test, decides the action. The default cursor
		/// selects the entity, unless the property grid already shows it. Any of the four resize
		/// cursors starts a resize, recording the start point. The parentLeft check stops a second
		/// press from restarting a resize that is already running.
		/// </summary>
		private void OnDiagramEntityCtrl_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(Cursor == Cursors.Default)
			{
				if(designerCtrl.propertyGrid.SelectedObject != entity)
					designerCtrl.SelectObject(Entity);
				else return;
			}
			else if(Cursor == Cursors.SizeWE && !parentLeft)
			{
				parentLeft = true;
				SEX = e.X;
				SEY = e.Y;
			}
			else if(Cursor == Cursors.SizeNS && !parentLeft)
			{
				parentLeft = true;
				SEX = e.X;
				SEY = e.Y;
			}
			else if(Cursor == Cursors.SizeNWSE && !parentLeft)
			{
				parentLeft = true;
				SEX = e.X;
				SEY = e.Y;
			}
			else if(Cursor == Cursors.SizeNESW && !parentLeft)
			{
				parentLeft = true;
				SEX = e.X;
				SEY = e.Y;
			}
		}

		/// <summary>
		/// In relation-drawing mode a press only records this entity as the relation's start.
		/// Otherwise it selects the entity and begins a drag with the counter reset to 2.
		/// </summary>
		private void OnTableCaption_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(Designer.DroppingRelation) 
			{
				Designer.StartingEntity = entity;
				return;
			}
			OnDiagramEntityCtrl_MouseDown(sender, e);
			mouseDown = true;
			mouseCounter = 2;
			initX = e.X;
			initY = e.Y;
		}

		private void OnTableCaption_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// A relation is being drawn. The caption-relative point is offset by this box's Left
			// and Top to hit-test the design panel's children. The cursor shows whether releasing
			// here would link to another box.
			if(designerCtrl.StartingEntity != null) 
			{
				Point pt = new Point(e.X, e.Y);
				pt.X += Left;
				pt.Y += Top;
				Control ctrl = designerCtrl.designPanel.GetChildAtPoint(pt);
				if(ctrl is DiagramEntityCtrl) 
				{
					if(ctrl != this)
						designerCtrl.designPanel.Cursor = 
							MainForm.Instance.RelationCursor;
					else 
						designerCtrl.designPanel.Cursor =
							MainForm.Instance.RelationIgnoreCursor;
				}
				else
				{
					designerCtrl.designPanel.Cursor = 
						MainForm.Instance.RelationIgnoreCursor;
				}
				return;
			}
			if(mouseDown) 
			{
				Rectangle MainAreaRectangle = designerCtrl.designPanel.ClientRectangle;
				
				// When the box is not strictly inside the panel, the counter goes 2 to 1 (skip),
				// then 1 to 0 (apply), so only every second move takes effect.
				if(!((Left > 0) && (Left + Width < MainAreaRectangle.Width) &&
					(Top > 0) && (Top + Height < MainAreaRectangle.Height))) {
					mouseCounter--;
					if(mouseCounter != 0)
						return;
				}

				mouseCounter = 2;

				Point locate = PointToScreen(new Point(e.X, e.Y));
				Point MainLocate = designerCtrl.designPanel.PointToClient(locate);
				// Moves that would put the cursor left of or above the panel's client area are
				// ignored.
				if(MainLocate.X < 0 || MainLocate.Y < 0)
					return;

				// The region taken before DesignInfo changes covers the old position and its
				// links, so the repaint below clears both old and new areas.
				Region reg = designerCtrl.GetEntityRegionWithLinks(this.entity);

				Point lastPt = new Point(initX, initY);
				Point nextPt = new Point(e.X, e.Y);
				if((initX == e.X) && (initY == e.Y))
					return;

				// AutoScrollPosition is negative when scrolled, so subtracting it stores
				// unscrolled coordinates. For example, with Left 100, initX 10, e.X 25 and scroll
				// X -50, the stored left is 100 + 15 + 50 = 165. The control's own Left is not set
				// here.
				if(e.X < 0) 
				{
					DesignInfo.Left = this.Left + e.X - designerCtrl.designPanel.AutoScrollPosition.X;
				}
				else this.DesignInfo.Left = this.Left + (nextPt.X - lastPt.X) - designerCtrl.designPanel.AutoScrollPosition.X;
				
				if(e.Y < 0) 
				{
					this.DesignInfo.Top = this.Top + e.Y - designerCtrl.designPanel.AutoScrollPosition.Y;
				}
				else this.DesignInfo.Top = this.Top + (nextPt.Y - lastPt.Y) - designerCtrl.designPanel.AutoScrollPosition.Y;

				designerCtrl.RepaintEntityRegions(entity, reg);

				return;
			}
			if(Designer.DroppingRelation) {
				designerCtrl.designPanel.Cursor = MainForm.Instance.RelationCursor;
			}
		}

		private void OnTableCaption_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Releasing over a different entity box creates the relationship and returns the
			// toolbox to the pointer. Every release clears the relation start and the drag and
			// resize flags.
			if(designerCtrl.StartingEntity != null) 
			{
				Point pt = new Point(e.X, e.Y);
				pt.X += Left;
				pt.Y += Top;
				Control ctrl = designerCtrl.designPanel.GetChildAtPoint(pt);
				if((ctrl is DiagramEntityCtrl) && (ctrl != this))
				{
					designerCtrl.CreateRelationship(this, (DiagramEntityCtrl)ctrl);
					designerCtrl.ToolBoxSelection = DiagramToolboxSelection.Pointer;
				}
				designerCtrl.designPanel.Cursor = Cursors.Default;
			}
			designerCtrl.StartingEntity = null;
			mouseDown = false;
			parentLeft = false;
		}

		private void OnTablesViewCtrlDelete_Click(object sender, System.EventArgs e)
		{
			designerCtrl.Delete();
		}
		
		private void mnuEdit1_Click(object sender, System.EventArgs e)
		{
			DiagramFieldCollectionEditor dfe = new DiagramFieldCollectionEditor(typeof(TableViewField));
			dfe.ManualEdit(entity, ((TableView)entity).Fields);
		}

		internal void OnRetrieveFieldsClick(object sender, EventArgs e)
		{
			MainForm.SchemaDesigner.RetrieveTableViewFields((TableView)entity);
		}

		internal void SelectField(object field)
		{
			this.listFields.SelectedItem = field;
		}


		/// <summary>
		/// Updates the list entry for a single field. The field is replaced or appended when the
		/// entity still owns it, and removed when it does not. In composite mode its check box and
		/// tag state are recomputed the same way as in the full refresh.
		/// </summary>
		public void RefreshFieldsList(object selectField)
		{
			if(this.disableRefresh)
				return;
			this.disableRefresh = true;

			ListBox fieldsList = this.complex_entity_mode ? this.listFields2
				: this.listFields;

			// Taken before the entity check; a field not in the list gives -1 and is then
			// appended if the entity still owns the field.
			int oldIndex = fieldsList.Items.IndexOf(selectField);
			bool refresh = false;

			if(this.entity is Table)
			{
				Table cTable = (Table)entity;
				if(cTable.Fields.IndexOf((TableField)selectField) > -1)
					refresh = true;
			}
			else
			{
				TableView cView = (TableView)entity;

				if(cView.Fields.IndexOf((TableViewField)selectField) > -1)
					refresh = true;
			}
				
			if(refresh)
			{
				if(oldIndex < 0)
					oldIndex = fieldsList.Items.Add(selectField);
				else fieldsList.Items[oldIndex] = selectField;
				if(this.complex_entity_mode)
				{
					bool bHiddenField = C1DataSchemaManager.IsHiddenRelatedField((TableViewField)selectField);
					bool bPKAutoField = C1DataSchemaManager.IsFreePrimaryKeyField((TableViewField)selectField);
					CheckState state = CheckState.Unchecked;
					CheckState check = CheckState.Unchecked;
					if(bHiddenField)
					{
						state = CheckState.Indeterminate;
					}
					else if(bPKAutoField)
					{
						// The tag keeps both the Checked (1) and Indeterminate (2) bits, giving 3,
						// so the owner-draw code shows a checked but grayed box; the real check
						// state is plain Checked.
						state = CheckState.Checked | CheckState.Indeterminate;
						check = CheckState.Checked;
					}
					else
					{
						CompositeTable compTable = (CompositeTable)
							this.designerCtrl.ComplexEntityDesigner.SchemaObject;
						for(int i=0; i<compTable.Fields.Count; i++)
						{
							CompositeTableField compField = 
								(CompositeTableField)compTable.Fields[i];
							if(compField.TableViewField == selectField)
							{
								state = CheckState.Checked;
								check = CheckState.Checked;
								break;
							}
						}
					}
					listFields2.SetItemCheckState(oldIndex, check);
					listFields2.SetItemTagValue(oldIndex, state);
					this.listFields.Refresh();
				}
			}
			else
			{
				fieldsList.Items.Remove(selectField);
			}

			this.disableRefresh = false;
		}

		/// <summary>
		/// Clears and refills the visible list from the entity's fields. Because the list starts
		/// empty, item index i matches field index i, which the SetItem calls rely on. A hidden
		/// related field gets a grayed box and a free primary-key field a checked grayed box. Any
		/// other field is checked only if a composite table field refers to it.
		/// </summary>
		public void RefreshFieldsList()
		{
			this.disableRefresh = true;

			ListBox fieldsList = this.complex_entity_mode ? this.listFields2
				: this.listFields;

			fieldsList.Items.Clear();
			if(this.entity is Table)
			{
				Table cTable = (Table)entity;

				for(int i=0; i < cTable.Fields.Count; i++)
				{
					fieldsList.Items.Add(cTable.Fields[i]);
				}
				this.SetCaptionText();
			}
			else
			{
				TableView cView = (TableView)entity;

				for(int i=0; i<cView.Fields.Count; i++)
				{
					fieldsList.Items.Add(cView.Fields[i]);
					if(this.complex_entity_mode)
					{
						bool bHiddenField = C1DataSchemaManager.IsHiddenRelatedField(cView.Fields[i]);
						bool bPKAutoField = C1DataSchemaManager.IsFreePrimaryKeyField(cView.Fields[i]);
						CheckState state = CheckState.Unchecked;
						CheckState check = CheckState.Unchecked;
						if(bHiddenField)
						{
							state = CheckState.Indeterminate;
						}
						else if(bPKAutoField)
						{
							state = CheckState.Checked | CheckState.Indeterminate;
							check = CheckState.Checked;
						}
						else
						{
							CompositeTable compTable = (CompositeTable)
							    this.designerCtrl.ComplexEntityDesigner.SchemaObject;
							for(int j=0; j<compTable.Fields.Count; j++)
							{
								CompositeTableField compField = 
									(CompositeTableField)compTable.Fields[j];
								if(compField.TableViewField == cView.Fields[i])
								{
									state = CheckState.Checked;
									check = CheckState.Checked;
									break;
								}
							}
						}
						this.listFields2.SetItemTagValue(i, state);
						this.listFields2.SetItemCheckState(i, check);
					}
				}

				this.SetCaptionText();
			}

			this.disableRefresh = false;
		}

		/// <summary>
		/// Resize handles mark a box whose entity is selected, or one holding a selected field. For
		/// a multi-field selection (an ArrayList), only the type of the first item is checked
		/// against the entity kind, not which entity owns it. Otherwise a raised border is drawn.
		/// </summary>
		private void OnDiagramEntityCtrl_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			if(designerCtrl.SelectedObjects.IndexOf(this.Entity) > -1)
			{
				GraphicsServices.DrawResizeHandles(e.Graphics, 0, 0, Width, Height);
			}
			else 
			{
				bool isPart = false;
				for(int i=0; i<this.designerCtrl.SelectedObjects.Count; i++)
				{
					if(this.designerCtrl.SelectedObjects[i] is ArrayList) 
					{
						ArrayList a = (ArrayList)this.designerCtrl.SelectedObjects[i];
						if(a.Count == 0)
							continue;
						if(this.entity is Table && a[0] is TableField)
						{
							isPart = true;
						}
						else if(this.entity is TableView && a[0] is TableViewField)
						{
							isPart = true;
						}
					}
					else if(designerCtrl.SelectedObjects[i] is TableField)
					{
						TableField tf = (TableField)(designerCtrl.SelectedObjects[i]);
						if(tf.Table != this.entity)
							continue;
						isPart = true;
						break;
					}
					else if(designerCtrl.SelectedObjects[i] is TableViewField)
					{
						TableViewField tvf = (TableViewField)(designerCtrl.SelectedObjects[i]);
						if(tvf.TableView == this.entity)
						{
							isPart = true;
							break;
						}
					}
				}
				if(isPart)
				{
					GraphicsServices.DrawResizeHandles(e.Graphics, 0, 0, Width, Height);
				}
				else 
				{
					GraphicsServices.DrawRaisedBorder(e.Graphics, 0, 0, Width, Height, 1);
				}
			}
		}

		/// <summary>
		/// Stores the new bounds in unscrolled coordinates and marks the schema dirty. It repaints
		/// the region taken before the update, so old link lines are erased.
		/// </summary>
		private void OnResize(object sender, System.EventArgs e)
		{
			if(entity != null) 
			{
				Region reg = designerCtrl.GetEntityRegionWithLinks(this.entity);
				DesignInfo.SetBounds(Left-designerCtrl.designPanel.AutoScrollPosition.X,
					Top-designerCtrl.designPanel.AutoScrollPosition.Y, Width, Height);

				MainForm.SchemaDesigner.SetDirtyFlag(true);
				designerCtrl.RepaintEntityRegions(this.entity, reg);
			}
			Refresh();
		}

		/// <summary>
		/// Exposes the resize direction flag set by the border hit test.
		/// </summary>
		internal bool SEMoving
		{
			get{return bgrowDown;}
			set{bgrowDown = value;}
		}

		/// <summary>
		/// During a resize, SEX and SEY track the mouse, and only a real change in the relevant
		/// axis applies a new size. Growing right or down sets Width or Height to the mouse
		/// position. Growing left or up moves the edge by e.X or e.Y, keeping the opposite edge
		/// fixed. Sizes must exceed 60 by 30.
		/// </summary>
		private void OnDiagramEntityCtrl_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			int miMinWidth = 60;

			int miMinHight = 30;

			Cursor nw = Cursors.SizeNWSE;
			Cursor ne = Cursors.SizeNESW;
			Cursor e_w = Cursors.SizeWE;
			Cursor n_s = Cursors.SizeNS;

			if(parentLeft && e.Button == MouseButtons.Left)
			{
				int x = SEX;
				int y = SEY;
				if(e.X != SEX)
					SEX = e.X;
				if(e.Y != SEY)
					SEY = e.Y;

				if(x != SEX && Cursor == Cursors.SizeWE)
				{
					if(bgrowDown) 
					{
						if(SEX > miMinWidth)
							Width = SEX;
					}
					else
					{
						// With Left 100 and Right 236, dragging to e.X = -20 gives width 236 - 100
						// + 20 = 156, above 60, so Left becomes 80 and Width 156.
						int right = Right;
						int tstWidth = right - Left - e.X;
						if(tstWidth > miMinWidth)
						{
							Left = Left + e.X;
							Width = right - Left;
						}
					}
				} 
				else
					if(y != SEY && Cursor == Cursors.SizeNS)
				{
					if(bgrowDown) 
					{
						if(SEY > miMinHight)
							Height = SEY;
					}
					else
					{
						int bottom = Bottom;
						int tstHeight = bottom - Top- e.Y;
						if(tstHeight > miMinHight)
						{
							Top= Top + e.Y;
							Height = bottom - Top;
						}
					}
				} 
				else
					if((y != SEY || x != SEX) && Cursor == Cursors.SizeNWSE)
				{
					if(bgrowDown) 
					{
						if(SEX > miMinWidth)
							Width = SEX;
						if(SEY > miMinHight)
							Height = SEY;

					}
					else
					{
						int bottom = Bottom;
						int tstHeight = bottom - Top- e.Y;
						if(tstHeight > miMinHight)
						{
							Top = Top + e.Y;
							Height = bottom - Top;
						}
						int right = Right;
						int tstWidth = right - Left - e.X;
						if(tstWidth > miMinWidth)
						{
							Left = Left + e.X;
							Width = right - Left;
						}
					}
				} 
				else
					if((y != SEY  || x != SEX) && Cursor == Cursors.SizeNESW)
				{
					// NESW is the bottom-left corner when growing down (left edge and height move)
					// and the top-right corner otherwise (top edge and width move).
					if(bgrowDown) 
					{
						int right = Right;
						int tstWidth = right - Left - e.X;
						if(tstWidth > miMinWidth)
						{
							Left = Left + e.X;
							Width = right - Left;
						}
						if(SEY > miMinHight)
							Height = SEY;
					}
					else
					{
						int bottom = Bottom;
						int tstHeight = bottom - Top- e.Y;
						if(tstHeight > miMinHight)
						{
							Top = Top + e.Y;
							Height = bottom - Top;
						}
						if(SEX > miMinWidth)
							Width = SEX;
					}
				}
				return;
			}
			else
			{
				// Only the active box shows resize cursors. The hot zones are 5 pixels deep at the
				// edges and 5 wide around the middles. With Width 136 and Height 72, the
				// right-middle zone is x 131 to 135 and y 34 to 38. Each zone also sets which edge
				// moves.
				if(Activated)
				{
					if(e.X  > Width - 6 && e.X < Width && 
						e.Y > Height - 6 && e.Y < Height)
					{
						Cursor = nw;
						bgrowDown = true;
						return;
					}
					if((e.X  > Width - 6 && e.X < Width) && (e.Y > Height/2-3 && e.Y < Height/2+3))
					{
						Cursor = e_w;
						bgrowDown = true;
						return;
					}
					if((e.X > Width/2-3 && e.X < Width/2 + 3) && (e.Y > Height - 6 && e.Y < Height))
					{
						Cursor = n_s;
						bgrowDown = true;
						return;
					}
					if((e.X > Width/2-3 && e.X < Width/2 + 3) && (e.Y > 0 && e.Y < 6))
					{
						Cursor = n_s;
						bgrowDown = false;
						return;
					}
					if((e.X > 0 && e.X < 6) && (e.Y > 0 && e.Y < 6))
					{
						Cursor = nw;
						bgrowDown = false;
						return;
					}
					if((e.X > Width - 6 && e.X < Width) && (e.Y > 0 && e.Y < 6))
					{
						Cursor = ne;
						bgrowDown = false;
						return;
					}
					if((e.X > 0 && e.X < 6) && (e.Y > Height -6 && e.Y < Height))
					{
						Cursor = ne;
						bgrowDown = true;
						return;
					}
					if((e.X > 0 && e.X < 6) && (e.Y > Height/2-3 && e.Y < Height/2 + 3))
					{
						Cursor = e_w;
						bgrowDown = false;
						return;
					}
					Cursor = Cursors.Default;
				}
				else Cursor = Cursors.Default;

			}		
		}

		private void OnDiagramEntityCtrl_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			parentLeft = false;
			mouseDown = false;
		}

		/// <summary>
		/// Derived from the background color set by ActivateElement and DeactivateElement, not from
		/// focus.
		/// </summary>
		public bool Activated
		{
			get{return BackColor == SystemColors.ActiveCaption;}
		}

		/// <summary>
		/// Menu items are enabled from the designer's current abilities each time the menu opens.
		/// Retrieve fields needs a TableView bound to a table, since this menu is used only for
		/// TableView entities.
		/// </summary>
		private void OnTreeContextMenu_Popup(object sender, System.EventArgs e)
		{
			this.mnuCut1.Enabled = designerCtrl.CanCut;
			this.mnuCopy1.Enabled = designerCtrl.CanCopy;
			this.mnuPaste1.Enabled = designerCtrl.CanPaste;
			this.mnuDelete1.Enabled = designerCtrl.CanDelete;
			this.mnuRetrieveFields.Enabled = 
				(((TableView)entity).Table != null);
		}

		private void OnTablesViewContextMenu_Popup(object sender, System.EventArgs e)
		{
			this.mnuCut.Enabled = designerCtrl.CanCut;
			this.mnuCopy.Enabled = designerCtrl.CanCopy;
			this.mnuPaste.Enabled = designerCtrl.CanPaste;
			this.mnuDelete.Enabled = designerCtrl.CanDelete;
		}

		private void OnTablesViewCtrlPaste_Click(object sender, System.EventArgs e)
		{
			designerCtrl.PasteAtOrigin();
		}

		private void OnTablesCtrlCopy_Click(object sender, System.EventArgs e)
		{
			designerCtrl.CopySelection();
		}

		private void OnTablesViewCtrlCut_Click(object sender, System.EventArgs e)
		{
			designerCtrl.CutSelection();
		}

		private void OnTableCtrlCut_Click(object sender, System.EventArgs e)
		{
			designerCtrl.CutSelection();
		}

		private void OnTableCtrlEdit_Click(object sender, System.EventArgs e)
		{
			MainForm.SchemaDesigner.OpenDefaultEditor(entity);
		}

		private void OnTableCtrlCopy_Click(object sender, System.EventArgs e)
		{
			designerCtrl.CopySelection();
		}

		private void OnTableCtrlPaste_Click(object sender, System.EventArgs e)
		{
			designerCtrl.PasteAtOrigin();
		}

		private void OnTableCtrlDelete_Click(object sender, System.EventArgs e)
		{
			designerCtrl.Delete();
		}

		/// <summary>
		/// In diagram mode double-click does not open the editor.
		/// </summary>
		private void OnTableView_DoubleClick(object sender, System.EventArgs e)
		{
			if(!designerCtrl.DiagramMode)
				MainForm.SchemaDesigner.OpenDefaultEditor(entity);
		}

		/// <summary>
		/// Receiving focus selects this entity unless the box is already active, which avoids
		/// reselecting it on every focus change.
		/// </summary>
		private void OnTableCtrl_Enter(object sender, System.EventArgs e)
		{
			if(!Activated)
				designerCtrl.SelectObject(entity);
		}


		/// <summary>
		/// Cuts the text one character at a time until it fits the label width minus the width of
		/// "...", then appends "..." if anything was cut. For example, with a 124-pixel label and
		/// "..." measuring 12, the text is trimmed until it is at most 112 pixels wide.
		/// </summary>
		private void SetCaptionText(string additionalInfo)
		{
			Graphics graph = captionLabel.CreateGraphics();

			int capWidth = captionLabel.Width - (int)graph.MeasureString("...", captionLabel.Font).ToSize().Width;
			int oldWidth;

			Size captionTextSize = graph.MeasureString(additionalInfo, captionLabel.Font).ToSize();
			oldWidth = captionTextSize.Width;
			while(captionTextSize.Width > capWidth)
			{
				additionalInfo = additionalInfo.Substring(0, additionalInfo.Length - 1);
				captionTextSize = graph.MeasureString(additionalInfo, captionLabel.Font).ToSize();
			}

			if(captionTextSize.Width != oldWidth)
				captionLabel.Text = additionalInfo + "...";
			else captionLabel.Text = additionalInfo;
		}

		private void OnCaption_Resize(object sender, EventArgs e)
		{
			SetCaptionText(tooltip);
		}


		/// <summary>
		/// A view's caption adds its underlying table name in parentheses after the view name.
		/// </summary>
		private void SetCaptionText()
		{
			if(entity == null)
				return;
			if(entity is Table)
			{
				tooltip = entity.ToString();
			}
			else
			{
				tooltip = entity.ToString();
				TableView view = (TableView)entity;
				Table table = view.Table;
				if(table != null)
					tooltip += "("+table.Name+")";
			}

			this.SetCaptionText(tooltip);
		}

		/// <summary>
		/// The icon shows primary key, bound or unbound state, and primary-key fields are drawn
		/// bold. A field is underlined when it takes part in a join of the relation shown in the
		/// property grid.
		/// </summary>
		private void OnListFields_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			if(e.Index == -1)
				return;
			e.DrawBackground();
			Field f = (Field)this.listFields.Items[e.Index];
			
			int imageIndex = Consts.I_TABLE_FIELD;
			bool underlined = false;

			if(f is TableViewField)
			{
				TableViewField fv = (TableViewField)f;
				if(fv.TableField != null && fv.TableField.PrimaryKey)
					imageIndex = Consts.I_TABLE_FIELD_PK;
				else if(fv.Bound)
						imageIndex = Consts.I_TABLE_FIELD_BOUND;
				else imageIndex = Consts.I_FIELD;
			
				if(this.designerCtrl.propertyGrid.SelectedObject is ViewRelation)
				{
					ViewRelation vr = (ViewRelation)this.designerCtrl.propertyGrid.SelectedObject;
					if(vr.Parent == this.entity || vr.Child == this.entity)
					{
						SimpleRelation rel = null;
						if(vr.Relation is SimpleRelation)
						{
							rel = (SimpleRelation)vr.Relation;
						}
						else if(vr.Relation is CompositeRelation)
						{
							rel = (vr.Relation as CompositeRelation).SimpleRelation;
						}
						if(rel != null)
						{
							// A composite table field is traced back through its view field to the
							// real TableField, so it can be compared with the join fields.
							TableField tf = fv.TableField;
							if(fv.TableField is CompositeTableField)
							{
								TableViewField tvf = (fv.TableField as CompositeTableField).TableViewField;
								if(tvf != null)
									tf = tvf.TableField;
							}
							if(vr.Parent != null && rel.Parent != null && vr.Child != null && rel.Child != null)
							{
								// When the relation runs the same way as the view relation, parent
								// join fields match the parent view. Otherwise the two are
								// compared crosswise.
								if(rel.Parent.Equals(vr.Parent.Table) && rel.Child.Equals(vr.Child.Table))
								{
									for(int i=0; i<rel.Joins.Count; i++)
									{
										if(tf == rel.Joins[i].ParentField && fv.TableView == vr.Parent)
										{
											underlined = true;
											break;
										}
										else if(tf == rel.Joins[i].ChildField && fv.TableView == vr.Child)
										{
											underlined = true;
											break;
										}
									}
								}
								else
								{
									for(int i=0; i<rel.Joins.Count; i++)
									{
										if(tf == rel.Joins[i].ParentField && fv.TableView == vr.Child)
										{
											underlined = true;
											break;
										}
										else if(tf == rel.Joins[i].ChildField && fv.TableView == vr.Parent)
										{
											underlined = true;
											break;
										}
									}
								}
							}
						}
					}
				}
			}
			else
			{
				TableField ft = (TableField)f;
				if(ft.PrimaryKey)
					imageIndex = Consts.I_FIELD_PK;
				else if(!ft.Bound)
					imageIndex = Consts.I_FIELD;
				if(this.designerCtrl.propertyGrid.SelectedObject is SimpleRelation)
				{
					SimpleRelation rel = (SimpleRelation)this.designerCtrl.propertyGrid.SelectedObject;
					if(rel.Parent == this.entity || rel.Child == this.entity)
					{
						for(int i=0; i<rel.Joins.Count; i++)
						{
							if((object)rel.Joins[i].ParentField == (object)f || (object)rel.Joins[i].ChildField == (object)f)
							{
								underlined = true;
								break;
							}
						}
					}
				}
			}

			
			// Icon at the left in a 16-pixel square, text 20 pixels to its right.
			e.Graphics.DrawImage(MainForm.Instance.tabImages.Images[imageIndex],
				new Rectangle(e.Bounds.Left, e.Bounds.Top, 16, 16));

			Font font = new Font(e.Font, (((imageIndex == Consts.I_FIELD_PK) 
				|| (imageIndex == Consts.I_TABLE_FIELD_PK)
				) 
				? FontStyle.Bold : FontStyle.Regular)| 
				(underlined ? FontStyle.Underline : FontStyle.Regular)
				); 

			e.Graphics.DrawString(Consts.GetTableFieldText(this.listFields.Items[e.Index]),
				font, new SolidBrush(e.ForeColor), e.Bounds.X + 20, e.Bounds.Y + 3);
		}

		/// <summary>
		/// Draws a row of the composite-mode list: a check box taken from the stored tag bits (the
		/// Checked bit gives checked, the Indeterminate bit gives grayed), then the icon at 17
		/// pixels and the text at 34. It casts the entity's Diagram to CompositeTableDef, so it
		/// applies only in composite mode.
		/// </summary>
		private void listFields2_OnItemDraw2(object sender, DrawItemEventArgs e)
		{
			if(e.Index == -1)
				return;
			e.DrawBackground();
			Field f = (Field)this.listFields2.Items[e.Index];
			
			int imageIndex = Consts.I_TABLE_FIELD_BOUND;
			if(f.PrimaryKey)
				imageIndex = Consts.I_TABLE_FIELD_PK;
			if(!f.Bound)
				imageIndex = Consts.I_FIELD;

			bool underlined = false;
			if(f is TableViewField)
			{
				TableViewField fv = (TableViewField)f;
				if(this.designerCtrl.propertyGrid.SelectedObject is ViewRelation)
				{
					ViewRelation vr = (ViewRelation)this.designerCtrl.propertyGrid.SelectedObject;
					if(vr.Parent == this.entity || vr.Child == this.entity)
					{
						SimpleRelation rel = null;
						if(vr.Relation is SimpleRelation)
						{
							rel = (SimpleRelation)vr.Relation;
						}
						else if(vr.Relation is CompositeRelation)
						{
							rel = (vr.Relation as CompositeRelation).SimpleRelation;
						}
						if(rel != null)
						{
							for(int i=0; i<rel.Joins.Count; i++)
							{
								if(fv.TableField == rel.Joins[i].ParentField 
									|| fv.TableField == rel.Joins[i].ChildField)
								{
									underlined = true;
									break;
								}
							}
						}
					}
				}
			}
			ButtonState state = ButtonState.Normal;

			CheckState cstate = (CheckState)listFields2.GetItemTagValue(e.Index);
			if((cstate & CheckState.Checked) == CheckState.Checked)
				state = state | ButtonState.Checked;
			if((cstate & CheckState.Indeterminate) == CheckState.Indeterminate)
				state = state | ButtonState.Inactive;
			ControlPaint.DrawCheckBox(e.Graphics, e.Bounds.Left, e.Bounds.Top, 15, 15, state);

			e.Graphics.DrawImage(MainForm.Instance.tabImages.Images[imageIndex],
				new Rectangle(e.Bounds.Left + 17, e.Bounds.Top, 16, 16));

			Font font = new Font(e.Font, (((imageIndex == Consts.I_FIELD_PK) 
				|| (imageIndex == Consts.I_TABLE_FIELD_PK)
				) 
				? FontStyle.Bold : FontStyle.Regular)| 
				(underlined ? FontStyle.Underline : FontStyle.Regular)
				); 

			string text = Consts.GetTableFieldText(this.listFields2.Items[e.Index]);
			// A view field used by several composite fields shows the count. For example, three
			// references draw "Name (3)".
			int repeatCount = 0;
			CompositeTable compTable = ((CompositeTableDef)((TableView)entity).Diagram).CompositeTable;
			for(int i=0; i<compTable.Fields.Count; i++)
			{
				CompositeTableField compField = (CompositeTableField)compTable.Fields[i];
				if(compField.TableViewField == f)
					repeatCount ++;
			}
			if(repeatCount > 1)
				text += " ("+repeatCount.ToString(CultureInfo.InvariantCulture)+")";

			e.Graphics.DrawString(text,
				font, new SolidBrush(e.ForeColor), e.Bounds.Left + 34, e.Bounds.Top + 1);
		}

		/// <summary>
		/// Delete acts only when the focused list item is also part of the designer's selection and
		/// the designer allows deletion.
		/// </summary>
		private void OnFieldsListCtrl_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyCode == Keys.Delete && this.listFields.SelectedIndex > -1
				&& this.designerCtrl.SelectedObjects.IndexOf(
				this.listFields.Items[this.listFields.SelectedIndex]) > -1)
			{
				if(designerCtrl.CanDelete)
					designerCtrl.Delete();
			}
		}

		/// <summary>
		/// One selected field is selected alone, several are passed as an ArrayList (the form Paint
		/// checks for), and none falls back to the entity itself.
		/// </summary>
		private void OnListField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(this.listFields.SelectedIndices.Count == 1)
				designerCtrl.SelectObject(this.listFields.SelectedItems[0]);
			else if(this.listFields.SelectedIndices.Count > 1) 
			{
				ArrayList a = new ArrayList();
				for(int i = 0; i < this.listFields.SelectedItems.Count; i++)
					a.Add(this.listFields.SelectedItems[i]);
				designerCtrl.SelectObject(a);
			}
			else designerCtrl.SelectObject(Entity);
		}
		#endregion b_event_handlers

		/// <summary>
		/// The cursor shape drives the mouse-down mode, so a resize cursor left over after leaving
		/// the box is reset to default.
		/// </summary>
		private void OnDiagramEntityCtrl_MouseLeave(object sender, System.EventArgs e)
		{
			if(this.Cursor == Cursors.SizeWE || this.Cursor == Cursors.SizeNS
				|| this.Cursor == Cursors.SizeNESW || this.Cursor == Cursors.SizeNWSE)
				this.Cursor = Cursors.Default;
		}

		/// <summary>
		/// Only one of the two lists is visible and docked to fill the panel at a time.
		/// </summary>
		public bool ComplexEntityMode
		{
			get { return this.complex_entity_mode; }
			set
			{
				this.complex_entity_mode = value;
				this.listFields.Visible = !this.complex_entity_mode;
				this.listFields2.Visible = this.complex_entity_mode;
				if(this.complex_entity_mode)
					this.listFields2.Dock = DockStyle.Fill;
				else this.listFields.Dock = DockStyle.Fill;
			}
		}

		/// <summary>
		/// Ignored outside composite mode and during list refreshes. Free primary-key fields are
		/// forced checked and hidden related fields forced unchecked. Checking creates a composite
		/// field bound to compTable with a unique name and the view field's type settings, unless a
		/// composite field already refers to it.
		/// </summary>
		private void OnCheckedListFields_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
		{
			if(!this.complex_entity_mode)
				return;
			if(disableRefresh)
				return ;
			TableViewField tvi = (TableViewField)this.listFields2.Items[e.Index];
			if(C1DataSchemaManager.IsFreePrimaryKeyField(tvi))
			{
				e.NewValue = CheckState.Checked;
				return ;
			}
			else if(C1DataSchemaManager.IsHiddenRelatedField(tvi))
			{
				e.NewValue = CheckState.Unchecked;
				return ;
			}

			if(e.NewValue == CheckState.Checked)
			{
				TableViewField field = (TableViewField)this.listFields2.Items[e.Index];
				CompositeTable compTable = (CompositeTable)
					this.designerCtrl.ComplexEntityDesigner.SchemaObject;
				for(int i=0; i<compTable.Fields.Count; i++)
				{
					CompositeTableField compField = 
						(CompositeTableField)compTable.Fields[i];
					if(compField.TableViewField == field)
					{
						return ;
					}
				}
				CompositeTableField compTableField = new 
					CompositeTableField(compTable, 
					Schema.GetUniqueName(compTable.Fields, field.Name+"_", field.Name));
				compTableField.DataType = field.DataType;
				compTableField.NativeDbType = field.NativeDbType;
				compTableField.ReadOnly = field.ReadOnly;
				compTableField.TableViewField = field;
			}
			else
			{
				TableViewField field = (TableViewField)this.listFields2.Items[e.Index];
				CompositeTable compTable = (CompositeTable)
					this.designerCtrl.ComplexEntityDesigner.SchemaObject;
				
				// Unchecking removes every composite field that refers to this view field. The
				// scan restarts after each RemoveAt, because removal shifts the later indexes.
				bool bPurge = true;
				while(bPurge)
				{
					bPurge = false;
					for(int i=0; i<compTable.Fields.Count; i++)
					{
						CompositeTableField compField = 
							(CompositeTableField)compTable.Fields[i];
						if(compField.TableViewField == field)
						{
							compTable.Fields.RemoveAt(i);
							bPurge = true;
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns whichever list is currently shown, following ComplexEntityMode.
		/// </summary>
		public System.Windows.Forms.ListControl ListControl
		{
			get
			{
				if(!this.complex_entity_mode)
					return this.listFields;
				return this.listFields2;
			}
		}
	}
}
