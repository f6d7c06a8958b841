/*
 * Runs a modal editor for a composite table: a tree of table views joined by view relations, plus
 * the list of joins on the relation that links the selected view to its parent. Setting Table
 * rebuilds the tree from CompositeTableDef. Adding a view creates a CompositeDefView and, under a
 * parent, a SimpleRelation wrapped in a CompositeDefRelation. The join buttons then edit that
 * relation's joins. Callers set Importer, ExpressTable and ConnectionError before the user adds
 * anything, because table lists and field lookups read them. OK validates the whole definition and
 * keeps the dialog open on the first error.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Data.SchemaObjects;

namespace C1.Data.Express.Designers
{
  public class TableDesignerForm : System.Windows.Forms.Form
  {
    private System.Windows.Forms.Button buttonCancel;
    private System.Windows.Forms.Button buttonOK;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.ContextMenu cmTreeView;
    private System.Windows.Forms.MenuItem miSelectedTableAddSiblingTable;
    private System.Windows.Forms.MenuItem miSelectedTableAddChildTable1;
    private System.Windows.Forms.MenuItem miSelectedTableAddChildTable2;
    private System.Windows.Forms.TreeView treeTables;
    private System.Windows.Forms.ListBox listJoins;
    private System.Windows.Forms.ImageList imageList1;
    private System.Windows.Forms.Button buttonAddJoin;
    private System.Windows.Forms.Button buttonRemoveJoin;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.MenuItem miDeleteTable;
    private System.Windows.Forms.CheckBox checkReadOnly;
    private System.Windows.Forms.MenuItem miClearAll;
    private System.Windows.Forms.ImageList imageList2;
    private System.Windows.Forms.ToolTip toolTip1;
    private System.Windows.Forms.Button buttonEditJoin;
    private System.Windows.Forms.Button buttonAddView;
    private System.Windows.Forms.Button buttonDeleteView;
    private System.Windows.Forms.CheckBox checkRefInt;
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components;

    /// <summary>
    /// The composite table being edited; every tree, join and validation step reads and changes its
    /// CompositeTableDef directly.
    /// </summary>
    private C1.Data.SchemaObjects.CompositeTable table;
    private C1.Data.Express.C1ExpressTable expressTable;
    /// <summary>
    /// Source of the dataset whose tables fill the add-table menus and list, and whose columns fill
    /// the join combo boxes.
    /// </summary>
    private Design.SchemaImporter importer;
    /// <summary>
    /// False while treeTables_AfterSelect loads the two checkboxes from the model, so their
    /// CheckedChanged handlers do not write those values back.
    /// </summary>
    private bool bHandleRefInt;

    public Design.SchemaImporter Importer
    {
      get { return importer; }
      set { importer = value; }
    }
    public C1.Data.Express.C1ExpressTable ExpressTable
    {
        get { return expressTable; }
        set { expressTable = value; }
    }
    public C1.Data.SchemaObjects.CompositeTable Table
    {
      get { return table; }
      set 
      {
        table = value;
        UpdateInterface();
      }
    }
    /// <summary>
    /// Empty means no connection problem; any other text blocks adding tables and joins and leaves
    /// the table submenus empty.
    /// </summary>
    private string connError = "";
    public string ConnectionError
    {
        get { return connError; }
        set { connError = value; }
    }

    public TableDesignerForm()
    {
      //
      // Required designer support
      //
      InitializeComponent();
      // Receives the form and its container, so it runs only after InitializeComponent has created
      // the controls.
      C1.Util.Localization.Localizer.TranslateForm(this, components);
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        if( components != null )
          components.Dispose();
      }
      base.Dispose( disposing );
    }


    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(TableDesignerForm));
      this.buttonCancel = new System.Windows.Forms.Button();
      this.buttonOK = new System.Windows.Forms.Button();
      this.treeTables = new System.Windows.Forms.TreeView();
      this.cmTreeView = new System.Windows.Forms.ContextMenu();
      this.miSelectedTableAddSiblingTable = new System.Windows.Forms.MenuItem();
      this.miSelectedTableAddChildTable1 = new System.Windows.Forms.MenuItem();
      this.miSelectedTableAddChildTable2 = new System.Windows.Forms.MenuItem();
      this.miDeleteTable = new System.Windows.Forms.MenuItem();
      this.miClearAll = new System.Windows.Forms.MenuItem();
      this.imageList1 = new System.Windows.Forms.ImageList(this.components);
      this.listJoins = new System.Windows.Forms.ListBox();
      this.label1 = new System.Windows.Forms.Label();
      this.buttonAddJoin = new System.Windows.Forms.Button();
      this.imageList2 = new System.Windows.Forms.ImageList(this.components);
      this.buttonRemoveJoin = new System.Windows.Forms.Button();
      this.label2 = new System.Windows.Forms.Label();
      this.checkReadOnly = new System.Windows.Forms.CheckBox();
      this.buttonEditJoin = new System.Windows.Forms.Button();
      this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
      this.buttonAddView = new System.Windows.Forms.Button();
      this.buttonDeleteView = new System.Windows.Forms.Button();
      this.checkRefInt = new System.Windows.Forms.CheckBox();
      this.SuspendLayout();
      // 
      // buttonCancel
      // 
      this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.buttonCancel.Location = new System.Drawing.Point(360, 360);
      this.buttonCancel.Name = "buttonCancel";
      this.buttonCancel.TabIndex = 11;
      this.buttonCancel.Text = "Cancel";
      // 
      // buttonOK
      // 
      this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.buttonOK.Location = new System.Drawing.Point(280, 360);
      this.buttonOK.Name = "buttonOK";
      this.buttonOK.TabIndex = 10;
      this.buttonOK.Text = "OK";
      this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
      // 
      // treeTables
      // 
      this.treeTables.ContextMenu = this.cmTreeView;
      this.treeTables.HideSelection = false;
      this.treeTables.ImageList = this.imageList1;
      this.treeTables.Location = new System.Drawing.Point(8, 24);
      this.treeTables.Name = "treeTables";
      this.treeTables.ShowLines = false;
      this.treeTables.ShowPlusMinus = false;
      this.treeTables.Size = new System.Drawing.Size(392, 176);
      this.treeTables.TabIndex = 1;
      this.treeTables.BeforeCollapse += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeTables_BeforeCollapse);
      this.treeTables.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeTables_AfterSelect);
      // 
      // cmTreeView
      // 
      this.cmTreeView.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                               this.miSelectedTableAddSiblingTable,
                                                                               this.miSelectedTableAddChildTable1,
                                                                               this.miSelectedTableAddChildTable2,
                                                                               this.miDeleteTable,
                                                                               this.miClearAll});
      this.cmTreeView.Popup += new System.EventHandler(this.cmTreeView_Popup);
      // 
      // miSelectedTableAddSiblingTable
      // 
      this.miSelectedTableAddSiblingTable.Index = 0;
      this.miSelectedTableAddSiblingTable.Text = "Insert top-level table";
      // 
      // miSelectedTableAddChildTable1
      // 
      this.miSelectedTableAddChildTable1.Index = 1;
      this.miSelectedTableAddChildTable1.Text = "Add child table with one-to-many (1->M) relation";
      // 
      // miSelectedTableAddChildTable2
      // 
      this.miSelectedTableAddChildTable2.Index = 2;
      this.miSelectedTableAddChildTable2.Text = "Add child table with many-to-one (M->1) relation";
      // 
      // miDeleteTable
      // 
      this.miDeleteTable.Index = 3;
      this.miDeleteTable.Shortcut = System.Windows.Forms.Shortcut.Del;
      this.miDeleteTable.ShowShortcut = false;
      this.miDeleteTable.Text = "Delete table";
      this.miDeleteTable.Click += new System.EventHandler(this.miDeleteTable_Click);
      // 
      // miClearAll
      // 
      this.miClearAll.Index = 4;
      this.miClearAll.Text = "Clear all";
      this.miClearAll.Click += new System.EventHandler(this.miClearAll_Click);
      // 
      // imageList1
      // 
      this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
      this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
      this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
      this.imageList1.TransparentColor = System.Drawing.Color.Magenta;
      // 
      // listJoins
      // 
      this.listJoins.Location = new System.Drawing.Point(8, 264);
      this.listJoins.Name = "listJoins";
      this.listJoins.Size = new System.Drawing.Size(392, 82);
      this.listJoins.TabIndex = 6;
      this.listJoins.DoubleClick += new System.EventHandler(this.listJoins_DoubleClick);
      // 
      // label1
      // 
      this.label1.Location = new System.Drawing.Point(8, 248);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(368, 23);
      this.label1.TabIndex = 5;
      this.label1.Text = "Selected table is connected with parent using the following joins:";
      // 
      // buttonAddJoin
      // 
      this.buttonAddJoin.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
      this.buttonAddJoin.Image = ((System.Drawing.Image)(resources.GetObject("buttonAddJoin.Image")));
      this.buttonAddJoin.ImageIndex = 2;
      this.buttonAddJoin.ImageList = this.imageList2;
      this.buttonAddJoin.Location = new System.Drawing.Point(408, 264);
      this.buttonAddJoin.Name = "buttonAddJoin";
      this.buttonAddJoin.Size = new System.Drawing.Size(24, 23);
      this.buttonAddJoin.TabIndex = 7;
      this.buttonAddJoin.Text = "+";
      this.toolTip1.SetToolTip(this.buttonAddJoin, "Add join");
      this.buttonAddJoin.Click += new System.EventHandler(this.buttonAddJoin_Click);
      // 
      // imageList2
      // 
      this.imageList2.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
      this.imageList2.ImageSize = new System.Drawing.Size(16, 16);
      this.imageList2.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList2.ImageStream")));
      this.imageList2.TransparentColor = System.Drawing.Color.Magenta;
      // 
      // buttonRemoveJoin
      // 
      this.buttonRemoveJoin.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
      this.buttonRemoveJoin.Image = ((System.Drawing.Image)(resources.GetObject("buttonRemoveJoin.Image")));
      this.buttonRemoveJoin.ImageIndex = 0;
      this.buttonRemoveJoin.ImageList = this.imageList2;
      this.buttonRemoveJoin.Location = new System.Drawing.Point(408, 313);
      this.buttonRemoveJoin.Name = "buttonRemoveJoin";
      this.buttonRemoveJoin.Size = new System.Drawing.Size(24, 23);
      this.buttonRemoveJoin.TabIndex = 9;
      this.toolTip1.SetToolTip(this.buttonRemoveJoin, "Remove selected join");
      this.buttonRemoveJoin.Click += new System.EventHandler(this.buttonRemoveJoin_Click);
      // 
      // label2
      // 
      this.label2.Location = new System.Drawing.Point(8, 8);
      this.label2.Name = "label2";
      this.label2.TabIndex = 0;
      this.label2.Text = "Table structure:";
      // 
      // checkReadOnly
      // 
      this.checkReadOnly.Location = new System.Drawing.Point(24, 208);
      this.checkReadOnly.Name = "checkReadOnly";
      this.checkReadOnly.Size = new System.Drawing.Size(168, 40);
      this.checkReadOnly.TabIndex = 4;
      this.checkReadOnly.Text = "Selected table is &read only";
      this.checkReadOnly.CheckedChanged += new System.EventHandler(this.checkReadOnly_CheckedChanged);
      // 
      // buttonEditJoin
      // 
      this.buttonEditJoin.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
      this.buttonEditJoin.Image = ((System.Drawing.Image)(resources.GetObject("buttonEditJoin.Image")));
      this.buttonEditJoin.ImageIndex = 1;
      this.buttonEditJoin.ImageList = this.imageList2;
      this.buttonEditJoin.Location = new System.Drawing.Point(408, 288);
      this.buttonEditJoin.Name = "buttonEditJoin";
      this.buttonEditJoin.Size = new System.Drawing.Size(24, 24);
      this.buttonEditJoin.TabIndex = 8;
      this.toolTip1.SetToolTip(this.buttonEditJoin, "Edit selected join");
      this.buttonEditJoin.Click += new System.EventHandler(this.buttonEditJoin_Click);
      // 
      // buttonAddView
      // 
      this.buttonAddView.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
      this.buttonAddView.Image = ((System.Drawing.Image)(resources.GetObject("buttonAddView.Image")));
      this.buttonAddView.ImageIndex = 3;
      this.buttonAddView.ImageList = this.imageList2;
      this.buttonAddView.Location = new System.Drawing.Point(408, 24);
      this.buttonAddView.Name = "buttonAddView";
      this.buttonAddView.Size = new System.Drawing.Size(24, 24);
      this.buttonAddView.TabIndex = 2;
      this.toolTip1.SetToolTip(this.buttonAddView, "Add table");
      this.buttonAddView.Click += new System.EventHandler(this.buttonAddView_Click);
      // 
      // buttonDeleteView
      // 
      this.buttonDeleteView.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
      this.buttonDeleteView.Image = ((System.Drawing.Image)(resources.GetObject("buttonDeleteView.Image")));
      this.buttonDeleteView.ImageIndex = 0;
      this.buttonDeleteView.ImageList = this.imageList2;
      this.buttonDeleteView.Location = new System.Drawing.Point(408, 50);
      this.buttonDeleteView.Name = "buttonDeleteView";
      this.buttonDeleteView.Size = new System.Drawing.Size(24, 24);
      this.buttonDeleteView.TabIndex = 3;
      this.toolTip1.SetToolTip(this.buttonDeleteView, "Remove selected table");
      this.buttonDeleteView.Click += new System.EventHandler(this.miDeleteTable_Click);
      // 
      // checkRefInt
      // 
      this.checkRefInt.Location = new System.Drawing.Point(216, 208);
      this.checkRefInt.Name = "checkRefInt";
      this.checkRefInt.Size = new System.Drawing.Size(192, 40);
      this.checkRefInt.TabIndex = 5;
      this.checkRefInt.Text = "En&force constraints for joins";
      this.checkRefInt.CheckedChanged += new System.EventHandler(this.checkRefInt_CheckedChanged);
      // 
      // TableDesignerForm
      // 
      this.AcceptButton = this.buttonOK;
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.CancelButton = this.buttonCancel;
      this.ClientSize = new System.Drawing.Size(442, 391);
      this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                  this.checkRefInt,
                                                                  this.buttonDeleteView,
                                                                  this.buttonAddView,
                                                                  this.buttonEditJoin,
                                                                  this.buttonRemoveJoin,
                                                                  this.buttonAddJoin,
                                                                  this.listJoins,
                                                                  this.label1,
                                                                  this.treeTables,
                                                                  this.buttonOK,
                                                                  this.buttonCancel,
                                                                  this.label2,
                                                                  this.checkReadOnly});
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "TableDesignerForm";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "Composite Table Editor";
      this.Load += new System.EventHandler(this.TableDesignerForm_Load);
      this.ResumeLayout(false);

    }

    #region Private Methods

    /// <summary>
    /// Rebuilds the join list from the relation above the selected node; list positions equal
    /// indexes in rel.Joins, which the remove and edit buttons rely on.
    /// </summary>
    private void UpdateJoins()
    {
      listJoins.Items.Clear();

      bool bDescendentRelation = false;
      // Returns null for a root or for no selection, leaving the list empty.
      SimpleRelation rel = GetTopRelation( ref bDescendentRelation );
      if( rel == null )
        return;

      for( int i=0; i<rel.Joins.Count; i++ )
        listJoins.Items.Add( GetStringFromJoin( rel.Joins[i], bDescendentRelation ) );
    }
    private SimpleRelation GetTopRelation()
    {
      bool bDescendentRelation = false;
      return GetTopRelation( ref bDescendentRelation );
    }
    /// <summary>
    /// Finds the view relation whose Parent and Child match the selected node and its tree parent,
    /// and returns its underlying relation. bDescendentRelation is set from the node's icon:
    /// Table_Bullet marks a relation that runs opposite to the tree, with the tree child's table as
    /// relation parent.
    /// </summary>
    private SimpleRelation GetTopRelation( ref bool bDescendentRelation )
    {
      if( treeTables.SelectedNode == null || treeTables.SelectedNode.Parent == null )
        return null;

      TableView parentView = (TableView)treeTables.SelectedNode.Parent.Tag;
      TableView childView = (TableView)treeTables.SelectedNode.Tag;
      bDescendentRelation = treeTables.SelectedNode.ImageIndex == Design.DesignStrings.Table_Bullet;
      for( int i=0; i<table.CompositeTableDef.ViewRelations.Count; i++ )
      {
        ViewRelation rel = table.CompositeTableDef.ViewRelations[i];
        if( rel.Parent == parentView && rel.Child == childView )
          return (SimpleRelation)rel.Relation;
      }

      return null;
    }
    /// <summary>
    /// For a reversed relation, writes the fields in tree order (ChildField = ParentField) instead
    /// of join.ToString(), with &lt;?&gt; standing in for an unset field.
    /// </summary>
    private string GetStringFromJoin( JoinCondition join, bool bDescendentRelation )
    {
      if( join == null )
        return "";

      if( !bDescendentRelation )
        return join.ToString();

      string sRet = "";
      if( join.ChildField != null )
        sRet += join.ChildField.ToString();
      else
        sRet += "<?>";
      sRet += " = ";
      if( join.ParentField != null )
        sRet += join.ParentField.ToString();
      else
        sRet += "<?>";
      return sRet;
    }
    /// <summary>
    /// Shows a single root: the first view that is no relation's child. Everything reachable from
    /// it through view relations is added below it by BuildNode. Views outside that tree are not
    /// shown.
    /// </summary>
    private void UpdateInterface()
    {
      treeTables.Nodes.Clear();

      TableView child = null;
      TreeNode node = null;
      for( int i=0; i<table.CompositeTableDef.TableViews.Count; i++ )
      {
        TableView tv = table.CompositeTableDef.TableViews[i];
        bool bIsChild = false;
        for( int j=0; j<table.CompositeTableDef.ViewRelations.Count; j++ )
        {
          if( table.CompositeTableDef.ViewRelations[j].Child == tv )
          {
            bIsChild = true;
            break;
          }
        }

        if( !bIsChild )
        {
          child = tv;
          node = treeTables.Nodes.Add( child.Name );
          node.Tag = child;
          node.ImageIndex = Design.DesignStrings.Table_Node;
          node.SelectedImageIndex = Design.DesignStrings.Table_Node;
          break;
        }
      }

      if( node != null )
        BuildNode( node );

      // Collapsing is cancelled in treeTables_BeforeCollapse, so the tree always stays fully
      // expanded.
      treeTables.ExpandAll();
    }
    /// <summary>
    /// Adds a node for every view relation whose Parent is this node's view, then recurses into it.
    /// </summary>
    private void BuildNode( TreeNode node )
    {
      TableView curView = (TableView)node.Tag;
      for( int i=0; i<table.CompositeTableDef.ViewRelations.Count; i++ )
      {
        ViewRelation rel = table.CompositeTableDef.ViewRelations[i];
        if( rel.Parent == curView )
        {
          TreeNode childNode = node.Nodes.Add( rel.Child.Name );
          childNode.Tag = rel.Child;
          // If the relation's parent table is the tree parent's table, the link runs 1->M and gets
          // Table_Node. Otherwise it is M->1 and gets Table_Bullet, the icon GetTopRelation reads
          // back as the direction.
          if( rel.Parent.Table == rel.Relation.Parent )
            childNode.ImageIndex = Design.DesignStrings.Table_Node;
          else
            childNode.ImageIndex = Design.DesignStrings.Table_Bullet;
          childNode.SelectedImageIndex = childNode.ImageIndex;
          BuildNode( childNode );
        }
      }
    }
    private void ShowError( string error )
    {
      MessageBox.Show( error, Design.DesignStrings.CompositeTableError, MessageBoxButtons.OK,
                       MessageBoxIcon.Warning );
    }
    /// <summary>
    /// Checks views first, then each relation in order: it must be chosen, have at least one join,
    /// and have both fields set on every join. The first failure is shown and ends the check.
    /// </summary>
    private bool IsValidInterface()
    {
      string sMsg = "";
      for( int i=0; i<table.CompositeTableDef.TableViews.Count; i++ )
      {
        TableView tv = table.CompositeTableDef.TableViews[i];
        if( tv.Table == null )
        {
          sMsg = String.Format( 
     System.Globalization.CultureInfo.CurrentUICulture, 
     C1.Data.Design.DesignStrings.CompositeViewIsInvalid, tv.Name );
          ShowError( sMsg );
          return false;
        }
      }
      for ( int i=0; i<table.CompositeTableDef.ViewRelations.Count; i++ )
      {
        ViewRelation rel = table.CompositeTableDef.ViewRelations[i];
        if( rel.Relation == null)
        {
          sMsg = C1.Data.Design.DesignStrings.CompositeRelationNotSelected;
          ShowError( sMsg );
          return false;
        }
        SimpleRelation sr = (SimpleRelation)rel.Relation;
        if( sr.Joins.Count == 0 )
        {
          sMsg = String.Format(
				System.Globalization.CultureInfo.CurrentUICulture,
				C1.Data.Design.DesignStrings.CompositeRelationHasNoJoins, rel.Child.Name );
          ShowError( sMsg );
          return false;
        }
        for ( int j=0; j<sr.Joins.Count; j++ )
        {
          JoinCondition join = sr.Joins[j];
          if( join.ChildField == null || join.ParentField == null )
          {
            sMsg = String.Format(
				System.Globalization.CultureInfo.CurrentUICulture,
				C1.Data.Design.DesignStrings.CompositeRelationIsInvalid, rel.Child.Name );
            ShowError( sMsg );
            return false;
          }
        }
      }
      return true;
    }
    /// <summary>
    /// Adds a view for tableName under parentNode, or as the root when parentNode is null.
    /// bIntoParent true makes the tree parent the relation's parent (1-&gt;M); false makes the new
    /// table the relation's parent (M-&gt;1).
    /// </summary>
    private void AddTable( TreeNode parentNode, string tableName, bool bIntoParent )
    {
      DbTable dbTable = C1.Data.Express.InternalImpl.C1ExpressServices.RefreshSimpleTable( C1ExpressDesignTimeHelper.Schema( 
        expressTable ), importer, tableName, true );

      TableView tv = new CompositeDefView( table.CompositeTableDef, null );
      // A view added on the M->1 side starts read only.
      tv.ReadOnly = !bIntoParent;
      // Tries the plain table name first and falls back to a name built on tableName plus an
      // underscore when it is taken.
      tv.Name = C1.Data.SchemaObjects.Schema.GetUniqueName( table.CompositeTableDef.TableViews, tableName + "_", tableName );
      tv.Table = dbTable;

      TreeNode node = new TreeNode( tv.Name );
      node.Tag = tv;
      if( parentNode != null )
      {
        SimpleRelation rel = new SimpleRelation( table.Schema );
        rel.Name = C1.Data.SchemaObjects.Schema.GetUniqueName( table.Schema.Relations, 
		Design.DesignStrings.Relation + "_", Design.DesignStrings.Relation, null );
        if ( bIntoParent )
        {
          rel.Parent = ( (TableView) parentNode.Tag ).Table; 
          rel.Child = tv.Table;
        }
        else
        {
          rel.Child = ((TableView)parentNode.Tag).Table; 
          rel.Parent = tv.Table; 
        }
        // The relation is marked overridable; its joins start empty and are added later with the
        // join buttons.
        rel.Overridable = true; 

        ViewRelation viewRel = new CompositeDefRelation( table.CompositeTableDef, rel );
        viewRel.Parent = (TableView)parentNode.Tag;
        viewRel.Child = tv;  
        viewRel.Name = Schema.GetUniqueName( table.CompositeTableDef.ViewRelations, 
		Design.DesignStrings.View + "_", Design.DesignStrings.View, null );
      }

      node.ImageIndex = bIntoParent ? Design.DesignStrings.Table_Node : Design.DesignStrings.Table_Bullet;
      node.SelectedImageIndex = node.ImageIndex;
      if( parentNode != null )
        parentNode.Nodes.Add( node );
      else
        treeTables.Nodes.Add( node );
      // Selecting the new node raises AfterSelect, which refreshes the join list and checkboxes
      // for it.
      treeTables.SelectedNode = node;
    }
    /// <summary>
    /// Lists every table of the importer's dataset in the menu item's submenu and/or the list box;
    /// either target may be null and is then skipped.
    /// </summary>
    private void UpdateMenuWithTables( MenuItem mi, ListBox lb )
    {
      for( int i=0; i<importer.InternalDataSet.Tables.Count; i++ )
      {
        System.Data.DataTable dt = importer.InternalDataSet.Tables[i];
        if( mi != null )
        {
          MenuItem miTable = mi.MenuItems.Add( dt.TableName );
          miTable.Click += new EventHandler( OnTableAdd );
        }
        if( lb != null )
          lb.Items.Add( dt.TableName );
      }
    }
    /// <summary>
    /// The direction comes from which submenu was clicked: items under the M-&gt;1 entry add with
    /// bIntoParent false, and all others add with true. Items in the top-level submenu are enabled
    /// only when the tree is empty, so there SelectedNode is null and the table becomes the root.
    /// </summary>
    private void OnTableAdd( object sender, EventArgs e )
    {
      bool bIntoParent = true;
      for( int i=0; i<miSelectedTableAddChildTable2.MenuItems.Count; i++ )
      {
        if( miSelectedTableAddChildTable2.MenuItems[i] == sender )
        {
          bIntoParent = false;
          break;
        }
      }
      AddTable( treeTables.SelectedNode, ( (MenuItem) sender ).Text, bIntoParent );
    }
    /// <summary>
    /// Removes only the descendants of node, deepest first, from both the tree and the model; the
    /// caller removes node itself. Iterating backwards keeps indexes valid while children are
    /// removed.
    /// </summary>
    private void DeleteNode( TreeNode node )
    {
      for( int i=node.Nodes.Count-1; i>=0; i-- )
      {
        TreeNode n = node.Nodes[i];
        DeleteNode( n );
        TableView tv = (TableView)n.Tag;
        int idx = table.CompositeTableDef.TableViews.IndexOf( tv );  
        if ( idx > -1 )
          table.CompositeTableDef.TableViews.RemoveAt(idx);
        RemoveViewRelations( tv );
        n.Remove();
      }
    }
    /// <summary>
    /// Removes every view relation that has the given view as its parent or child.
    /// </summary>
    private void RemoveViewRelations( TableView tv )
    {
      for( int i=table.CompositeTableDef.ViewRelations.Count-1; i>=0; i-- )
      {
        ViewRelation rel = table.CompositeTableDef.ViewRelations[i];
        if( rel.Parent == tv || rel.Child == tv )
          table.CompositeTableDef.ViewRelations.RemoveAt( i );
      }
    }

    #endregion

    #region Private GUI Events

    /// <summary>
    /// Rebuilds the three table submenus on every popup so they match the dataset's current tables;
    /// clearing first prevents duplicates.
    /// </summary>
    private void cmTreeView_Popup(object sender, System.EventArgs e)
    {
      #region Reset Menu to New State
      miSelectedTableAddSiblingTable.MenuItems.Clear();
      miSelectedTableAddChildTable2.MenuItems.Clear();
      miSelectedTableAddChildTable1.MenuItems.Clear();
      if ( connError.Length == 0 )
      {
        UpdateMenuWithTables( miSelectedTableAddSiblingTable, null );
        UpdateMenuWithTables( miSelectedTableAddChildTable1, null );
        UpdateMenuWithTables( miSelectedTableAddChildTable2, null );
      }
      bool bDataViewsExist = (treeTables.Nodes.Count > 0); 
      miClearAll.Enabled = bDataViewsExist;
      miDeleteTable.Enabled = treeTables.SelectedNode != null;
      #endregion

      #region Build Context menu
      // A top-level table can be inserted only into an empty tree, so there is at most one root.
      miSelectedTableAddSiblingTable.Enabled = !bDataViewsExist;
      if ( bDataViewsExist && treeTables.SelectedNode != null )
      {
        // The 1->M entry is disabled when ComCtrlServices.BrunchingExists reports true for the
        // selected node; the M->1 entry is enabled whenever a node is selected.
        miSelectedTableAddChildTable1.Enabled = !Design.ComCtrlServices.BrunchingExists( treeTables, 0, treeTables.SelectedNode );
        miSelectedTableAddChildTable2.Enabled = true;
      }
      else
      {
        miSelectedTableAddChildTable1.Enabled = false;
        miSelectedTableAddChildTable2.Enabled = false;
      }

      #endregion
    }

    /// <summary>
    /// Adds a join to the relation between the selected node and its tree parent. The combo boxes
    /// list dataset columns of each view's table, in tree order.
    /// </summary>
    private void buttonAddJoin_Click(object sender, System.EventArgs e)
    {
      if ( treeTables.SelectedNode == null )
        return;
      TreeNode node = treeTables.SelectedNode.Parent;
      if ( node == null )
        return;

      AddJoinForm jf = new AddJoinForm();
      TableView childView = (TableView)treeTables.SelectedNode.Tag;
	  TableView parentView = null;     
      DbTable childDbTable = (DbTable)childView.Table;
      if ( childDbTable == null || node == null || ( (TableView)node.Tag ).Table == null )
      {
        MessageBox.Show( C1.Data.Design.DesignStrings.InvalidCompositeTable );	
        return;
      }
      if ( connError.Length > 0 )
      {
        MessageBox.Show( 
                     String.Format( Design.DesignStrings.UpdateConnectionError, connError ),
                     Design.DesignStrings.CompositeTableError,
                     MessageBoxButtons.OK,
                     MessageBoxIcon.Warning );
        return;
      }
      // Both tables are looked up by DbTableName in the importer's dataset.
      System.Data.DataTable dt = importer.InternalDataSet.Tables[childDbTable.DbTableName];
      for( int i=0; i<dt.Columns.Count; i++ )
        jf.cmbChildField.Items.Add( dt.Columns[i].ColumnName );
      
      parentView = (TableView)node.Tag;
      DbTable parentDbTable = (DbTable)parentView.Table;       
      System.Data.DataTable parentDt = importer.InternalDataSet.Tables[parentDbTable.DbTableName];
      for( int i=0; i<parentDt.Columns.Count; i++ )
        jf.cmbParentField.Items.Add( parentDt.Columns[i].ColumnName );
        
      // After the dialog, the chosen column names are resolved to schema fields through
      // RefreshSimpleTable.
      if ( jf.ShowDialog() == DialogResult.OK )
      {
        string parentField = jf.cmbParentField.SelectedItem.ToString();
        string childField = jf.cmbChildField.SelectedItem.ToString();

        bool bIsDescendentRelation = false;
        SimpleRelation rel = GetTopRelation( ref bIsDescendentRelation );
        JoinCondition join = new JoinCondition( rel.Joins );

        DbTableField pf = C1.Data.Express.InternalImpl.C1ExpressServices.RefreshSimpleTable( C1ExpressDesignTimeHelper.Schema( 
          expressTable ), importer, parentDt.TableName, parentField );
        DbTableField cf = C1.Data.Express.InternalImpl.C1ExpressServices.RefreshSimpleTable( C1ExpressDesignTimeHelper.Schema( 
          expressTable ), importer, dt.TableName, childField );

        // For a reversed relation the tree child's table is the relation parent, so the picked
        // child column becomes ParentField. Example: selected child Orders under Customers with a
        // bullet icon; the Orders column becomes ParentField and the Customers column ChildField.
        if ( bIsDescendentRelation )
        {
          join.ParentField = cf;
          join.ChildField = pf;
        }
        else
        {
          join.ParentField = pf;
          join.ChildField = cf;
        }
        UpdateJoins();
      }
    }
  
    private void treeTables_BeforeCollapse(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
    {
      // Keeps every branch visible; see UpdateInterface.
      e.Cancel = true;   
    }

    private void TableDesignerForm_Load(object sender, System.EventArgs e)
    {
      // Selecting the root raises AfterSelect, which sets up the controls; with no nodes they are
      // disabled instead.
      if ( treeTables.Nodes.Count > 0 )
        treeTables.SelectedNode = treeTables.Nodes[0];

      if ( treeTables.SelectedNode == null )
      {
        checkReadOnly.Enabled = false;
        checkRefInt.Enabled = false;
        buttonDeleteView.Enabled = false;
        label1.Enabled = false;
      }
      BringToFront();
    }

    /// <summary>
    /// The OK button carries DialogResult.OK, so setting DialogResult to None here keeps the dialog
    /// open when validation fails.
    /// </summary>
    private void buttonOK_Click(object sender, System.EventArgs e)
    {
      if ( IsValidInterface() )
        C1ExpressDesignTimeHelper.RefreshExpressFields( expressTable );
      else
        DialogResult = DialogResult.None;
    }

    private void checkReadOnly_CheckedChanged(object sender, System.EventArgs e)
    {
      if ( !bHandleRefInt )
        return;
      if ( treeTables.SelectedNode == null )
        return;

      TableView tv = (TableView)treeTables.SelectedNode.Tag;
      // Writes straight to the selected view; AfterSelect blocks this while it loads the checkbox.
      tv.ReadOnly = checkReadOnly.Checked;
    }

    /// <summary>
    /// Also handles the remove-table button. The order is descendants first, then the node, then
    /// its own view and every view relation that touches it.
    /// </summary>
    private void miDeleteTable_Click(object sender, System.EventArgs e)
    {
      if ( treeTables.SelectedNode == null )
        return;

      TableView tv = (TableView)treeTables.SelectedNode.Tag;

      DeleteNode( treeTables.SelectedNode );
      treeTables.SelectedNode.Remove();
      table.CompositeTableDef.TableViews.RemoveAt( table.CompositeTableDef.TableViews.IndexOf( tv ) );
      RemoveViewRelations( tv );

      // After the removal the tree may select another node; the controls are disabled only if
      // nothing is selected.
      if( treeTables.SelectedNode == null )
      {
        checkReadOnly.Enabled = false;
        checkRefInt.Enabled = false;
        buttonDeleteView.Enabled = false;
        label1.Enabled = false;

        buttonRemoveJoin.Enabled 
          = buttonAddJoin.Enabled
          = buttonEditJoin.Enabled
          = false;
      }
    }

    private void buttonRemoveJoin_Click(object sender, System.EventArgs e)
    {
      if ( listJoins.SelectedItem == null )
        return;

      SimpleRelation rel = GetTopRelation();
      if( rel == null )
        return;
    
      // The list index is used directly as the join index; UpdateJoins keeps both in the same
      // order.
      rel.Joins.RemoveAt( listJoins.SelectedIndex );
      UpdateJoins();
    }
  
    /// <summary>
    /// Edits the selected join in place. For a reversed relation the combo boxes are swapped, so
    /// the Parent combo lists the relation's Child fields and the dialog still reads in tree order.
    /// </summary>
    private void buttonEditJoin_Click(object sender, System.EventArgs e)
    {
      if ( listJoins.SelectedItem == null )
        return;

      bool bIsDescendentRelation = false;
      SimpleRelation rel = GetTopRelation( ref bIsDescendentRelation );
      if( rel == null )
        return;
    
      JoinCondition join = rel.Joins[listJoins.SelectedIndex];
      AddJoinForm jf = new AddJoinForm();
      jf.Text = Design.DesignStrings.EditJoin;

      if ( bIsDescendentRelation )
      {
        for( int i=0; i<rel.Child.Fields.Count; i++ )
          jf.cmbParentField.Items.Add( rel.Child.Fields[i].Name );
        for( int i=0; i<rel.Parent.Fields.Count; i++ )
          jf.cmbChildField.Items.Add( rel.Parent.Fields[i].Name );
        jf.cmbParentField.SelectedIndex = jf.cmbParentField.Items.IndexOf( join.ChildField.Name );
        jf.cmbChildField.SelectedIndex = jf.cmbChildField.Items.IndexOf( join.ParentField.Name );
      }
      else
      { 
        for( int i=0; i<rel.Parent.Fields.Count; i++ )
          jf.cmbParentField.Items.Add( rel.Parent.Fields[i].Name );
        for( int i=0; i<rel.Child.Fields.Count; i++ )
          jf.cmbChildField.Items.Add( rel.Child.Fields[i].Name );
        jf.cmbParentField.SelectedIndex = jf.cmbParentField.Items.IndexOf( join.ParentField.Name );
        jf.cmbChildField.SelectedIndex = jf.cmbChildField.Items.IndexOf( join.ChildField.Name );
      }
      
      if ( jf.ShowDialog() == DialogResult.OK )
      {
        // Swaps back on save: in the reversed case the Child combo's choice becomes ParentField.
        if ( bIsDescendentRelation )
        {
          join.ParentField = rel.Parent.Fields[jf.cmbChildField.SelectedItem.ToString()];
          join.ChildField = rel.Child.Fields[jf.cmbParentField.SelectedItem.ToString()];
        }
        else
        {
          join.ParentField = rel.Parent.Fields[jf.cmbParentField.SelectedItem.ToString()];
          join.ChildField = rel.Child.Fields[jf.cmbChildField.SelectedItem.ToString()];
        }
        UpdateJoins();
      }
    }

    /// <summary>
    /// With an empty tree both placement options are disabled and the chosen table becomes the
    /// root. With a non-empty tree a node must be selected, and the table is placed under it as the
    /// parent or child side.
    /// </summary>
    private void buttonAddView_Click(object sender, System.EventArgs e)
    {
      if ( connError.Length > 0 )
      {
        MessageBox.Show( 
                     String.Format( Design.DesignStrings.UpdateConnectionError, connError ),
                     Design.DesignStrings.CompositeTableError,
                     MessageBoxButtons.OK,
                     MessageBoxIcon.Warning );
      }
      else
      {
        if ( treeTables.SelectedNode == null && treeTables.Nodes.Count > 0 )
          return;
        AddTableForm atf = new AddTableForm();
        UpdateMenuWithTables( null, atf.lbTables );
        if ( treeTables.SelectedNode != null )
        {
          // The into-parent option follows the same BrunchingExists rule as the 1->M context menu
          // entry; when that rule disables it, the other option is preselected.
          atf.rbIntoParent.Enabled = !Design.ComCtrlServices.BrunchingExists( treeTables, 0, treeTables.SelectedNode );
          if ( atf.rbIntoParent.Enabled )
            atf.rbIntoParent.Checked = true;
          else
            atf.rbIntoChildren.Checked = true;
        }

        if ( treeTables.Nodes.Count == 0 )
        {
          atf.rbIntoParent.Enabled = false;
          atf.rbIntoChildren.Enabled = false;
        }
        if ( atf.ShowDialog() == DialogResult.OK )
          AddTable( treeTables.SelectedNode, atf.lbTables.SelectedItem.ToString(), atf.rbIntoParent.Checked );
      }
    }

    /// <summary>
    /// Empties the tree and the whole definition, then disables the controls that need a selection
    /// when no node remains selected.
    /// </summary>
    private void miClearAll_Click(object sender, System.EventArgs e)
    {
      treeTables.Nodes.Clear();
      table.CompositeTableDef.TableViews.Clear();
      table.CompositeTableDef.ViewRelations.Clear();

      if ( treeTables.SelectedNode == null )
      {
        checkReadOnly.Enabled = false;
        checkRefInt.Enabled = false;
        buttonDeleteView.Enabled = false;
        label1.Enabled = false;

        buttonRemoveJoin.Enabled 
          = buttonAddJoin.Enabled
          = buttonEditJoin.Enabled
          = false;
      }
    }

    /// <summary>
    /// Loads the controls from the selected node with bHandleRefInt off, so setting Checked does
    /// not change the model.
    /// </summary>
    private void treeTables_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
    {
      bHandleRefInt = false;
      checkReadOnly.Enabled = true;
      UpdateJoins();
      checkReadOnly.Checked = ((TableView)e.Node.Tag).ReadOnly;
      // Join controls and the constraints checkbox apply only to nodes with a tree parent; a root
      // has no relation above it.
      label1.Enabled = e.Node.Parent != null;
      buttonAddJoin.Enabled = label1.Enabled;
      buttonRemoveJoin.Enabled = label1.Enabled;
      buttonEditJoin.Enabled = label1.Enabled;

      checkReadOnly.Enabled = e.Node != null;
      buttonDeleteView.Enabled = e.Node != null;

      // Cleared first so that a root, or a node with no matching relation, shows unchecked.
      checkRefInt.Checked = false;
      checkRefInt.Enabled = e.Node.Parent != null;
      SimpleRelation sr = GetTopRelation();
      if ( sr != null )
        checkRefInt.Checked = sr.EnforceConstraints;
      bHandleRefInt = true;
    }

    private void listJoins_DoubleClick(object sender, System.EventArgs e)
    {
      // Reuses the edit button's handler, which ignores its arguments.
      if ( listJoins.SelectedIndex > -1 )
        buttonEditJoin_Click( null, null );
    }

    /// <summary>
    /// Copies the checkbox to EnforceConstraints of the relation above the selected node; this is
    /// skipped for roots and while AfterSelect is loading the checkbox.
    /// </summary>
    private void checkRefInt_CheckedChanged(object sender, System.EventArgs e)
    {
      if ( !bHandleRefInt )
        return;
      if ( treeTables.SelectedNode == null )
        return;
      if ( treeTables.SelectedNode.Parent == null )
        return;
      SimpleRelation rel = GetTopRelation();
      if ( rel != null )
        rel .EnforceConstraints = checkRefInt.Checked;
    }

    #endregion
  }
}
