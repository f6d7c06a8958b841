/*
 * Provides a design-time page for editing the visual styles of a grid, its header, footer, pager
 * and item styles, and each column's styles. Initialize fills the combo boxes with named colors,
 * installed fonts and enum values. Each time the panel becomes visible it rebuilds a tree whose
 * nodes carry StyleTag wrappers. Selecting a node loads its style into either the style panel or
 * the column-width panel (UpdateUI), and leaving a node writes the control values back into that
 * style (GetPropertiesFromControls). Apply saves the current node and then calls WriteBack on
 * every tagged node, while _initialized keeps programmatic control updates from marking the page
 * as changed.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using C1.Util.Localization;
using System.Web.UI.WebControls;
using System.Web.UI.Design;

namespace C1.Web.C1WebGrid.Design
{
  internal class FormatPanel : System.Windows.Forms.UserControl, IPropertyPanel
  {
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.TreeView _tree;
    private System.Windows.Forms.Panel _panelStyle;
    private System.Windows.Forms.CheckBox _chkWrap;
    private System.Windows.Forms.Button _btnForeColor;
    private System.Windows.Forms.Label label5;
    private System.Windows.Forms.ComboBox _cmbForeColor;
    private System.Windows.Forms.Button _btnBackColor;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.ComboBox _cmbBackColor;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.GroupBox groupBox2;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.Label label6;
    private System.Windows.Forms.ComboBox _cmbAlignHorz;
    private System.Windows.Forms.ComboBox _cmbAlignVert;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.Label label8;
    private System.Windows.Forms.ComboBox _cmbFontName;
    private System.Windows.Forms.ComboBox _cmbFontSize;
    private System.Windows.Forms.Label label9;
    private System.Windows.Forms.CheckBox _chkBold;
    private System.Windows.Forms.CheckBox _chkItalic;
    private System.Windows.Forms.CheckBox _chkUnderline;
    private System.Windows.Forms.CheckBox _chkStrikeout;
    private System.Windows.Forms.CheckBox _chkOverline;
    private System.Windows.Forms.Label _lblAlignVert;
    private System.Windows.Forms.Button _btnReset;
    private System.Windows.Forms.Label label7;
    private System.Windows.Forms.GroupBox groupBox3;
    private System.Windows.Forms.ComboBox _cmbUnit;
    private System.Windows.Forms.TextBox _txtWidth;
    private System.Windows.Forms.Panel _panelWidth;

    private System.ComponentModel.Container components = null;

    /// <summary>
    /// Taken from the owner dialog in Initialize; every style node shown in the tree is read from
    /// this grid.
    /// </summary>
    private C1WebGrid _grid;
    /// <summary>
    /// False while the code fills controls itself, so that ValueChanged does not report those
    /// writes to the owner; true after Initialize, after UpdateUI and after the tree is rebuilt.
    /// </summary>
    private bool _initialized;
    /// <summary>
    /// Null until Initialize runs, and OnVisibleChanged builds no tree while it is null, so
    /// Initialize must come first.
    /// </summary>
    private PropertyBuilderDialog _owner;

    public FormatPanel()
    {
      // This call is required by the Windows.Forms Designer.
      InitializeComponent();

      // Runs after InitializeComponent so that the controls exist when their texts are localized.
      C1.Util.Localization.Localizer.Localize(this, this.components); 
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        if(components != null)
          components.Dispose();
      }
      base.Dispose( disposing );
    }

    #region Component Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.label1 = new System.Windows.Forms.Label();
      this._tree = new System.Windows.Forms.TreeView();
      this._panelStyle = new System.Windows.Forms.Panel();
      this._btnReset = new System.Windows.Forms.Button();
      this._chkBold = new System.Windows.Forms.CheckBox();
      this._chkWrap = new System.Windows.Forms.CheckBox();
      this._btnBackColor = new System.Windows.Forms.Button();
      this.label5 = new System.Windows.Forms.Label();
      this._cmbBackColor = new System.Windows.Forms.ComboBox();
      this._btnForeColor = new System.Windows.Forms.Button();
      this.label4 = new System.Windows.Forms.Label();
      this._cmbForeColor = new System.Windows.Forms.ComboBox();
      this.label2 = new System.Windows.Forms.Label();
      this.groupBox2 = new System.Windows.Forms.GroupBox();
      this.label3 = new System.Windows.Forms.Label();
      this.label6 = new System.Windows.Forms.Label();
      this._lblAlignVert = new System.Windows.Forms.Label();
      this._cmbAlignHorz = new System.Windows.Forms.ComboBox();
      this._cmbAlignVert = new System.Windows.Forms.ComboBox();
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.label8 = new System.Windows.Forms.Label();
      this._cmbFontName = new System.Windows.Forms.ComboBox();
      this._cmbFontSize = new System.Windows.Forms.ComboBox();
      this.label9 = new System.Windows.Forms.Label();
      this._chkItalic = new System.Windows.Forms.CheckBox();
      this._chkUnderline = new System.Windows.Forms.CheckBox();
      this._chkStrikeout = new System.Windows.Forms.CheckBox();
      this._chkOverline = new System.Windows.Forms.CheckBox();
      this._panelWidth = new System.Windows.Forms.Panel();
      this._cmbUnit = new System.Windows.Forms.ComboBox();
      this._txtWidth = new System.Windows.Forms.TextBox();
      this.label7 = new System.Windows.Forms.Label();
      this.groupBox3 = new System.Windows.Forms.GroupBox();
      this._panelStyle.SuspendLayout();
      this._panelWidth.SuspendLayout();
      this.SuspendLayout();
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(46, 14);
      this.label1.TabIndex = 8;
      this.label1.Text = "&Objects:";
      // 
      // _tree
      // 
      this._tree.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
      | System.Windows.Forms.AnchorStyles.Left)));
      this._tree.HideSelection = false;
      this._tree.ImageIndex = -1;
      this._tree.Location = new System.Drawing.Point(0, 16);
      this._tree.Name = "_tree";
      this._tree.SelectedImageIndex = -1;
      this._tree.Size = new System.Drawing.Size(152, 360);
      this._tree.TabIndex = 10;
      this._tree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this._tree_AfterSelect);
      this._tree.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this._tree_BeforeSelect);
      // 
      // _panelStyle
      // 
      this._panelStyle.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
      | System.Windows.Forms.AnchorStyles.Left) 
      | System.Windows.Forms.AnchorStyles.Right)));
      this._panelStyle.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                              this._btnReset,
                                                                              this._chkBold,
                                                                              this._chkWrap,
                                                                              this._btnBackColor,
                                                                              this.label5,
                                                                              this._cmbBackColor,
                                                                              this._btnForeColor,
                                                                              this.label4,
                                                                              this._cmbForeColor,
                                                                              this.label2,
                                                                              this.groupBox2,
                                                                              this.label3,
                                                                              this.label6,
                                                                              this._lblAlignVert,
                                                                              this._cmbAlignHorz,
                                                                              this._cmbAlignVert,
                                                                              this.groupBox1,
                                                                              this.label8,
                                                                              this._cmbFontName,
                                                                              this._cmbFontSize,
                                                                              this.label9,
                                                                              this._chkItalic,
                                                                              this._chkUnderline,
                                                                              this._chkStrikeout,
                                                                              this._chkOverline});
      this._panelStyle.Location = new System.Drawing.Point(160, 0);
      this._panelStyle.Name = "_panelStyle";
      this._panelStyle.Size = new System.Drawing.Size(312, 376);
      this._panelStyle.TabIndex = 11;
      // 
      // _btnReset
      // 
      this._btnReset.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
      this._btnReset.Location = new System.Drawing.Point(224, 16);
      this._btnReset.Name = "_btnReset";
      this._btnReset.Size = new System.Drawing.Size(80, 23);
      this._btnReset.TabIndex = 29;
      this._btnReset.Text = "Reset";
      this._btnReset.Click += new System.EventHandler(this._btnReset_Click);
      // 
      // _chkBold
      // 
      this._chkBold.Location = new System.Drawing.Point(8, 184);
      this._chkBold.Name = "_chkBold";
      this._chkBold.Size = new System.Drawing.Size(112, 16);
      this._chkBold.TabIndex = 50;
      this._chkBold.Text = "&Bold";
      this._chkBold.CheckedChanged += new System.EventHandler(this.ValueChanged);
      // 
      // _chkWrap
      // 
      this._chkWrap.Location = new System.Drawing.Point(8, 354);
      this._chkWrap.Name = "_chkWrap";
      this._chkWrap.Size = new System.Drawing.Size(160, 16);
      this._chkWrap.TabIndex = 70;
      this._chkWrap.Text = "W&rap text within cell";
      this._chkWrap.CheckedChanged += new System.EventHandler(this.ValueChanged);
      // 
      // _btnBackColor
      // 
      this._btnBackColor.Location = new System.Drawing.Point(168, 80);
      this._btnBackColor.Name = "_btnBackColor";
      this._btnBackColor.Size = new System.Drawing.Size(24, 21);
      this._btnBackColor.TabIndex = 35;
      this._btnBackColor.Text = "...";
      this._btnBackColor.Click += new System.EventHandler(this._btnBackColor_Click);
      // 
      // label5
      // 
      this.label5.AutoSize = true;
      this.label5.Location = new System.Drawing.Point(8, 64);
      this.label5.Name = "label5";
      this.label5.Size = new System.Drawing.Size(59, 14);
      this.label5.TabIndex = 33;
      this.label5.Text = "&Back color:";
      // 
      // _cmbBackColor
      // 
      this._cmbBackColor.Location = new System.Drawing.Point(8, 80);
      this._cmbBackColor.Name = "_cmbBackColor";
      this._cmbBackColor.Size = new System.Drawing.Size(160, 21);
      this._cmbBackColor.TabIndex = 34;
      this._cmbBackColor.TextChanged += new System.EventHandler(this.ValueChanged);
      // 
      // _btnForeColor
      // 
      this._btnForeColor.Location = new System.Drawing.Point(168, 40);
      this._btnForeColor.Name = "_btnForeColor";
      this._btnForeColor.Size = new System.Drawing.Size(24, 21);
      this._btnForeColor.TabIndex = 32;
      this._btnForeColor.Text = "...";
      this._btnForeColor.Click += new System.EventHandler(this._btnForeColor_Click);
      // 
      // label4
      // 
      this.label4.AutoSize = true;
      this.label4.Location = new System.Drawing.Point(8, 24);
      this.label4.Name = "label4";
      this.label4.Size = new System.Drawing.Size(54, 14);
      this.label4.TabIndex = 30;
      this.label4.Text = "Fore&color:";
      // 
      // _cmbForeColor
      // 
      this._cmbForeColor.Location = new System.Drawing.Point(8, 40);
      this._cmbForeColor.Name = "_cmbForeColor";
      this._cmbForeColor.Size = new System.Drawing.Size(160, 21);
      this._cmbForeColor.TabIndex = 31;
      this._cmbForeColor.TextChanged += new System.EventHandler(this.ValueChanged);
      // 
      // label2
      // 
      this.label2.AutoSize = true;
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(63, 14);
      this.label2.TabIndex = 21;
      this.label2.Text = "Appearance";
      // 
      // groupBox2
      // 
      this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
      | System.Windows.Forms.AnchorStyles.Right);
      this.groupBox2.Location = new System.Drawing.Point(64, 8);
      this.groupBox2.Name = "groupBox2";
      this.groupBox2.Size = new System.Drawing.Size(240, 3);
      this.groupBox2.TabIndex = 23;
      this.groupBox2.TabStop = false;
      this.groupBox2.Text = "groupBox1";
      // 
      // label3
      // 
      this.label3.AutoSize = true;
      this.label3.Location = new System.Drawing.Point(0, 248);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(54, 14);
      this.label3.TabIndex = 22;
      this.label3.Text = "Alignment";
      // 
      // label6
      // 
      this.label6.AutoSize = true;
      this.label6.Location = new System.Drawing.Point(8, 272);
      this.label6.Name = "label6";
      this.label6.Size = new System.Drawing.Size(111, 14);
      this.label6.TabIndex = 60;
      this.label6.Text = "&Horizontal alignment:";
      // 
      // _lblAlignVert
      // 
      this._lblAlignVert.AutoSize = true;
      this._lblAlignVert.Location = new System.Drawing.Point(8, 312);
      this._lblAlignVert.Name = "_lblAlignVert";
      this._lblAlignVert.Size = new System.Drawing.Size(98, 14);
      this._lblAlignVert.TabIndex = 65;
      this._lblAlignVert.Text = "&Vertical alignment:";
      // 
      // _cmbAlignHorz
      // 
      this._cmbAlignHorz.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this._cmbAlignHorz.Location = new System.Drawing.Point(8, 288);
      this._cmbAlignHorz.Name = "_cmbAlignHorz";
      this._cmbAlignHorz.Size = new System.Drawing.Size(184, 21);
      this._cmbAlignHorz.TabIndex = 61;
      this._cmbAlignHorz.SelectedIndexChanged += new System.EventHandler(this.ValueChanged);
      // 
      // _cmbAlignVert
      // 
      this._cmbAlignVert.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this._cmbAlignVert.Location = new System.Drawing.Point(8, 328);
      this._cmbAlignVert.Name = "_cmbAlignVert";
      this._cmbAlignVert.Size = new System.Drawing.Size(184, 21);
      this._cmbAlignVert.TabIndex = 66;
      this._cmbAlignVert.SelectedIndexChanged += new System.EventHandler(this.ValueChanged);
      // 
      // groupBox1
      // 
      this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
      | System.Windows.Forms.AnchorStyles.Right);
      this.groupBox1.Location = new System.Drawing.Point(64, 256);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Size = new System.Drawing.Size(240, 3);
      this.groupBox1.TabIndex = 24;
      this.groupBox1.TabStop = false;
      this.groupBox1.Text = "groupBox1";
      // 
      // label8
      // 
      this.label8.AutoSize = true;
      this.label8.Location = new System.Drawing.Point(8, 104);
      this.label8.Name = "label8";
      this.label8.Size = new System.Drawing.Size(62, 14);
      this.label8.TabIndex = 40;
      this.label8.Text = "&Font name:";
      // 
      // _cmbFontName
      // 
      this._cmbFontName.Location = new System.Drawing.Point(8, 120);
      this._cmbFontName.Name = "_cmbFontName";
      this._cmbFontName.Size = new System.Drawing.Size(184, 21);
      this._cmbFontName.TabIndex = 41;
      this._cmbFontName.TextChanged += new System.EventHandler(this.ValueChanged);
      // 
      // _cmbFontSize
      // 
      this._cmbFontSize.Location = new System.Drawing.Point(8, 160);
      this._cmbFontSize.Name = "_cmbFontSize";
      this._cmbFontSize.Size = new System.Drawing.Size(184, 21);
      this._cmbFontSize.TabIndex = 43;
      this._cmbFontSize.TextChanged += new System.EventHandler(this.ValueChanged);
      // 
      // label9
      // 
      this.label9.AutoSize = true;
      this.label9.Location = new System.Drawing.Point(8, 144);
      this.label9.Name = "label9";
      this.label9.Size = new System.Drawing.Size(53, 14);
      this.label9.TabIndex = 42;
      this.label9.Text = "Font &size:";
      // 
      // _chkItalic
      // 
      this._chkItalic.Location = new System.Drawing.Point(8, 204);
      this._chkItalic.Name = "_chkItalic";
      this._chkItalic.Size = new System.Drawing.Size(112, 16);
      this._chkItalic.TabIndex = 50;
      this._chkItalic.Text = "&Italic";
      this._chkItalic.CheckedChanged += new System.EventHandler(this.ValueChanged);
      // 
      // _chkUnderline
      // 
      this._chkUnderline.Location = new System.Drawing.Point(8, 224);
      this._chkUnderline.Name = "_chkUnderline";
      this._chkUnderline.Size = new System.Drawing.Size(112, 16);
      this._chkUnderline.TabIndex = 50;
      this._chkUnderline.Text = "&Underline";
      this._chkUnderline.CheckedChanged += new System.EventHandler(this.ValueChanged);
      // 
      // _chkStrikeout
      // 
      this._chkStrikeout.Location = new System.Drawing.Point(128, 184);
      this._chkStrikeout.Name = "_chkStrikeout";
      this._chkStrikeout.Size = new System.Drawing.Size(112, 16);
      this._chkStrikeout.TabIndex = 50;
      this._chkStrikeout.Text = "S&trikeout";
      this._chkStrikeout.CheckedChanged += new System.EventHandler(this.ValueChanged);
      // 
      // _chkOverline
      // 
      this._chkOverline.Location = new System.Drawing.Point(128, 204);
      this._chkOverline.Name = "_chkOverline";
      this._chkOverline.Size = new System.Drawing.Size(112, 16);
      this._chkOverline.TabIndex = 50;
      this._chkOverline.Text = "Ov&erline";
      this._chkOverline.CheckedChanged += new System.EventHandler(this.ValueChanged);
      // 
      // _panelWidth
      // 
      this._panelWidth.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
      | System.Windows.Forms.AnchorStyles.Right)));
      this._panelWidth.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                              this._cmbUnit,
                                                                              this._txtWidth,
                                                                              this.label7,
                                                                              this.groupBox3});
      this._panelWidth.Location = new System.Drawing.Point(160, 0);
      this._panelWidth.Name = "_panelWidth";
      this._panelWidth.Size = new System.Drawing.Size(312, 80);
      this._panelWidth.TabIndex = 12;
      this._panelWidth.Visible = false;
      // 
      // _cmbUnit
      // 
      this._cmbUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this._cmbUnit.Location = new System.Drawing.Point(88, 24);
      this._cmbUnit.Name = "_cmbUnit";
      this._cmbUnit.Size = new System.Drawing.Size(72, 21);
      this._cmbUnit.TabIndex = 28;
      this._cmbUnit.SelectedIndexChanged += new System.EventHandler(this.ValueChanged);
      // 
      // _txtWidth
      // 
      this._txtWidth.Location = new System.Drawing.Point(8, 24);
      this._txtWidth.Name = "_txtWidth";
      this._txtWidth.Size = new System.Drawing.Size(72, 21);
      this._txtWidth.TabIndex = 27;
      this._txtWidth.Text = "";
      this._txtWidth.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this._txtWidth_KeyPress);
      this._txtWidth.TextChanged += new System.EventHandler(this.ValueChanged);
      // 
      // label7
      // 
      this.label7.AutoSize = true;
      this.label7.Name = "label7";
      this.label7.Size = new System.Drawing.Size(75, 14);
      this.label7.TabIndex = 25;
      this.label7.Text = "Column Width";
      // 
      // groupBox3
      // 
      this.groupBox3.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
      | System.Windows.Forms.AnchorStyles.Right);
      this.groupBox3.Location = new System.Drawing.Point(64, 8);
      this.groupBox3.Name = "groupBox3";
      this.groupBox3.Size = new System.Drawing.Size(240, 3);
      this.groupBox3.TabIndex = 26;
      this.groupBox3.TabStop = false;
      this.groupBox3.Text = "groupBox3";
      // 
      // FormatPanel
      // 
      this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                  this._tree,
                                                                  this.label1,
                                                                  this._panelWidth,
                                                                  this._panelStyle});
      this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.Name = "FormatPanel";
      this.Size = new System.Drawing.Size(472, 384);
      this._panelStyle.ResumeLayout(false);
      this._panelWidth.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    #endregion

    void IPropertyPanel.Initialize(PropertyBuilderDialog owner)
    {
      _owner = owner;
      _grid = owner.Grid;

      foreach (KnownColor kc in Enum.GetValues(typeof(KnownColor)))
      {
        Color color = Color.FromKnownColor(kc);
        // System colors are skipped, so only the named, non-system colors are offered, and the
        // same names go into both color lists.
        if (!color.IsSystemColor)
        {
          _cmbBackColor.Items.Add(color.Name);
          _cmbForeColor.Items.Add(color.Name);
        }
      }

      InstalledFontCollection fc = new InstalledFontCollection();
      // Each family is listed by its name for language identifier 0.
      foreach (FontFamily ff in fc.Families)
        _cmbFontName.Items.Add(ff.GetName(0));

      // FontSize.AsUnit is left out, so the list holds only the named sizes; other sizes can still
      // be typed as text.
      foreach (FontSize value in Enum.GetValues(typeof(FontSize)))
        if (value != FontSize.AsUnit)
          _cmbFontSize.Items.Add(value);

      foreach (HorizontalAlign value in Enum.GetValues(typeof(HorizontalAlign)))
        _cmbAlignHorz.Items.Add(value);

      foreach (VerticalAlign value in Enum.GetValues(typeof(VerticalAlign)))
        _cmbAlignVert.Items.Add(value);

      foreach (UnitType value in Enum.GetValues(typeof(UnitType)))
        _cmbUnit.Items.Add(value);

      // The Reset and color buttons click on Enter and clear the dialog's accept button while they
      // have focus, so Enter presses the focused button instead of OK.
      _btnForeColor.GotFocus += new EventHandler(Button_GotFocus);
      _btnForeColor.LostFocus += new EventHandler(Button_LostFocus);
      _btnForeColor.KeyDown += new KeyEventHandler(Button_KeyDown);

      _btnBackColor.GotFocus += new EventHandler(Button_GotFocus);
      _btnBackColor.LostFocus += new EventHandler(Button_LostFocus);
      _btnBackColor.KeyDown += new KeyEventHandler(Button_KeyDown);

      _btnReset.GotFocus += new EventHandler(Button_GotFocus);
      _btnReset.LostFocus += new EventHandler(Button_LostFocus);
      _btnReset.KeyDown += new KeyEventHandler(Button_KeyDown);

      _initialized = true;
    }

    /// <summary>
    /// The selected node's controls must be read first, or its latest edits would be missed when
    /// the tags are written back.
    /// </summary>
    void IPropertyPanel.Apply()
    {
      GetPropertiesFromControls();
      SetGridPropertiesFromTreeNodes(_tree.Nodes);
    }

    /// <summary>
    /// Depth-first: child nodes are written before their parent, and untagged grouping nodes such
    /// as Items and Columns are skipped.
    /// </summary>
    private void SetGridPropertiesFromTreeNodes(System.Windows.Forms.TreeNodeCollection nodes)
    {
      foreach (System.Windows.Forms.TreeNode node in nodes)
      {
        if (node.Nodes.Count > 0)
          SetGridPropertiesFromTreeNodes(node.Nodes);
        StyleTag info = node.Tag as StyleTag;
        if (info != null)
          info.WriteBack();
      }
    }

    protected override void OnVisibleChanged(EventArgs e)
    {
      base.OnVisibleChanged (e);
      // Hiding the panel, or showing it before Initialize, leaves the tree untouched.
      if (!Visible || _owner == null)
        return;

      // Rebuilding and selecting nodes fires the tree's select events, which refill the controls;
      // this keeps those writes from marking the page changed.
      _initialized = false;

      // The tree is rebuilt from the grid's current state with new StyleTag objects each time the
      // panel is shown.
      _tree.Nodes.Clear();
      InitTreeNode("C1WebGrid", _grid, null);
      InitTreeNode(Localizer.GetString("Header"), _grid.HeaderStyle, null);
      InitTreeNode(Localizer.GetString("Footer"), _grid.FooterStyle, null);
      InitTreeNode(Localizer.GetString("Pager"), _grid.PagerStyle, null);
      // A null object gives the node no tag, so selecting it hides both editing panels.
      System.Windows.Forms.TreeNode itemsNode = InitTreeNode(Localizer.GetString("Items"), null, null);
      InitTreeNode(Localizer.GetString("Normal Items"), _grid.ItemStyle, itemsNode);
      InitTreeNode(Localizer.GetString("Alternating Items"), _grid.AlternatingItemStyle, itemsNode);
      InitTreeNode(Localizer.GetString("Selected Items"), _grid.SelectedItemStyle, itemsNode);
      InitTreeNode(Localizer.GetString("Edit Mode Items"), _grid.EditItemStyle, itemsNode);
      itemsNode.Expand();

      if (_grid.Columns.Count > 0)
      {
        System.Windows.Forms.TreeNode colsNode = InitTreeNode(Localizer.GetString("Columns"), null, null);
	      for (int i = 0; i < _grid.Columns.Count; i++)
	      {
		      C1Column col = _grid.Columns[i];
		      string headerText = col.HeaderText;
		      // An empty header falls back to the localized prefix plus the index, for example the
		      // third column becomes "Column 2".
		      if (headerText.Length == 0)
			      headerText = Localizer.GetString("Column ") + i;
		      // The column node is tagged with the column itself, which UpdateUI shows in the
		      // width panel rather than the style panel.
		      System.Windows.Forms.TreeNode colNode = InitTreeNode(headerText, col, colsNode);
		      InitTreeNode(Localizer.GetString("Header"), col.HeaderStyle, colNode);
		      InitTreeNode(Localizer.GetString("Footer"), col.FooterStyle, colNode);
		      InitTreeNode(Localizer.GetString("Item"), col.ItemStyle, colNode);
		      // Group header and footer nodes are added only when the column is grouped.
		      if (col.GroupInfo.Position != GroupPositionEnum.None)
		      {
			      InitTreeNode(Localizer.GetString("GroupHeader"), col.GroupInfo.HeaderStyle, colNode);
			      InitTreeNode(Localizer.GetString("GroupFooter"), col.GroupInfo.FooterStyle, colNode);
		      }
	      }
        colsNode.Expand();
      }

      // Nodes[0] is the grid node, which is added first.
      _tree.SelectedNode = _tree.Nodes[0];

      UpdateUI();

      _initialized = true;
    }

    private System.Windows.Forms.TreeNode InitTreeNode(string text, object obj, System.Windows.Forms.TreeNode parent)
    {
      StyleTag info = null;
      if (obj != null)
      {
        info = new StyleTag(obj);
      }

      System.Windows.Forms.TreeNode node = new System.Windows.Forms.TreeNode(text);
      node.Tag = info;

      ((parent != null ? (IList)parent.Nodes : (IList)_tree.Nodes)).Add(node);

      return node;
    }

    private void _tree_AfterSelect(object sender, TreeViewEventArgs e)
    {
      UpdateUI();
    }

    /// <summary>
    /// Runs before AfterSelect, so the node being left is saved before UpdateUI loads the new one.
    /// </summary>
    private void _tree_BeforeSelect(object sender, TreeViewCancelEventArgs e)
    {
      GetPropertiesFromControls();
    }

    private void UpdateUI()
    {
      if (_tree.SelectedNode == null)
        return;

      StyleTag info = _tree.SelectedNode.Tag as StyleTag;
      if (info == null)
      {
        _panelStyle.Visible = false;
        _panelWidth.Visible = false;
        return;
      }

      TableItemStyle style = info.Style;
      _initialized = false;
      if (info.Owner is C1Column)
      {
        _panelStyle.Visible = false;
        _panelWidth.Visible = true;

        Unit width;
        // If the column's unit type differs from the default's, the column's own width is shown;
        // with the same type, a value of zero or less shows the grid default. Example: default 100
        // Pixel and column 0 Pixel shows 100 Pixel; column 50 Percentage shows 50 Percentage.
        if (style.Width.Type != _grid.DefaultColumnWidth.Type)
        {
          width = style.Width;
        }
        else
        {
          if (style.Width.Value <= 0)
            width = _grid.DefaultColumnWidth;
          else
            width = style.Width;
        }

        _txtWidth.Text = width.Value.ToString();
        _cmbUnit.SelectedItem = width.Type;

        // This branch returns early, so the flag is restored here as well.
        _initialized = true;

        return;
      }

      // For the grid node, the vertical alignment and wrap controls are hidden.
      bool isGrid = info.Owner is C1WebGrid;
      _cmbAlignVert.Visible = !isGrid;
      _chkWrap.Visible = !isGrid;
      _lblAlignVert.Visible = !isGrid;
      _cmbForeColor.Text = PropertyBuilderDialog.ColorToString (style.ForeColor);
      _cmbBackColor.Text = PropertyBuilderDialog.ColorToString (style.BackColor);
      _cmbAlignHorz.SelectedItem = style.HorizontalAlign;
      _cmbAlignVert.SelectedItem = style.VerticalAlign;
      _chkWrap.Checked = style.Wrap;
      FontInfo font = style.Font;
      _cmbFontName.Text = font.Name;
      _cmbFontSize.Text = font.Size.ToString();
      _chkBold.Checked = font.Bold;
      _chkItalic.Checked = font.Italic;
      _chkUnderline.Checked = font.Underline;
      _chkStrikeout.Checked = font.Strikeout;
      _chkOverline.Checked = font.Overline;

      // Restored before the panels are toggled.
      _initialized = true;

      _panelWidth.Visible = false;
      _panelStyle.Visible = true;
    }

    private void GetPropertiesFromControls()
    {
      if (_tree.SelectedNode == null)
        return;

      StyleTag info = _tree.SelectedNode.Tag as StyleTag;
      if (info == null)
        return;

      TableItemStyle style = info.Style;

      // Whichever panel UpdateUI showed decides which style properties are written.
      if (_panelWidth.Visible)
      {
        Unit width;

        try
        {
          // A width equal to the grid default is stored as Unit.Empty; for example, with a 100
          // Pixel default, entering "100" with Pixel stores Empty.
          style.Width = new Unit(double.Parse(_txtWidth.Text), (UnitType)_cmbUnit.SelectedItem);
          if (style.Width.Equals(_grid.DefaultColumnWidth))
          {
            style.Width = Unit.Empty;
          }
        }
        catch (Exception)
        {
          // A failed parse, such as empty text, or a failed unit cast leaves style.Width
          // unassigned; the boxes are reset with the same rule UpdateUI uses.
          if (style.Width.Type != _grid.DefaultColumnWidth.Type)
          {
            width = style.Width;
          }
          else
          {
            if (style.Width.Value <= 0)
              width = _grid.DefaultColumnWidth;
            else
              width = style.Width;
          }

          _txtWidth.Text = width.Value.ToString();
          _cmbUnit.SelectedItem = width.Type;
        }
      }
      else
      {
        style.ForeColor = PropertyBuilderDialog.ParseColor(_cmbForeColor.Text);
        style.BackColor = PropertyBuilderDialog.ParseColor(_cmbBackColor.Text);

        style.HorizontalAlign = (HorizontalAlign)_cmbAlignHorz.SelectedItem;
        style.VerticalAlign = (VerticalAlign)_cmbAlignVert.SelectedItem;
        style.Wrap = _chkWrap.Checked;

        FontInfo font = style.Font;
        font.Name = _cmbFontName.Text;
        font.Bold = _chkBold.Checked;
        font.Italic = _chkItalic.Checked;
        font.Underline = _chkUnderline.Checked;
        font.Strikeout = _chkStrikeout.Checked;
        font.Overline = _chkOverline.Checked;
        // FontUnit parses either a named size or a size with a unit; text it rejects leaves the
        // size as NotSet.
        try
        {
          font.Size = new FontUnit(_cmbFontSize.Text);
        }
        catch (Exception)
        {
          font.Size = new FontUnit(FontSize.NotSet);
        }
      }
    }

    /// <summary>
    /// Resetting clears the style, then UpdateUI reloads the controls with change notices
    /// suppressed, and a single ValueChanged call marks the page changed.
    /// </summary>
    private void _btnReset_Click(object sender, EventArgs e)
    {
      StyleTag info = _tree.SelectedNode.Tag as StyleTag;
      if (info == null)
        return;

      info.Style.Reset();

      UpdateUI();

      ValueChanged(sender, e);
    }

    private void _txtWidth_KeyPress(object sender, KeyPressEventArgs e)
    {
      // Control keys such as Backspace, digits, and the current culture's decimal separator pass;
      // any other typed character is swallowed.
      if (!char.IsControl(e.KeyChar))
        if (!(e.KeyChar >= '0' && e.KeyChar <= '9'))
          if (e.KeyChar.ToString() != CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator)
            e.Handled = true;
    }

    /// <summary>
    /// Shared handler for every editing control; it notifies the owner only after initialization.
    /// </summary>
    private void ValueChanged(object sender, EventArgs e)
    {
      if(_initialized)
        _owner.MarkChanged(this);
    }

    private void _btnForeColor_Click(object sender, EventArgs e)
    {
      string text = _cmbForeColor.Text;
      string colorString = ColorBuilder.BuildColor(_grid, this, text);

      // The combo box changes, and the page is marked changed, only when the builder returns a
      // non-null color string that differs from the current text.
      if (colorString != null && text != colorString)
      {
        _cmbForeColor.Text = colorString;
        ValueChanged(sender, e);
      }
    }

    private void _btnBackColor_Click(object sender, EventArgs e)
    {
      string text = _cmbBackColor.Text;
      string colorString = ColorBuilder.BuildColor(_grid, this, text);

      if (colorString != null && text != colorString)
      {
        _cmbBackColor.Text = colorString;
        ValueChanged(sender, e);
      }
    }

    private void Button_KeyDown(object sender, KeyEventArgs e)
    {
      if(e.KeyCode == Keys.Enter)
        ((System.Windows.Forms.Button)sender).PerformClick();
    }

    private void Button_GotFocus(object sender, EventArgs e)
    {
      // While one of these buttons has focus, Enter does not trigger the dialog's OK button.
      _owner.AcceptButton = null;
    }

    private void Button_LostFocus(object sender, EventArgs e)
    {
      _owner.AcceptButton = _owner.OkButton;
    }
  }
}
