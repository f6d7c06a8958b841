using System;
using System.Collections.Generic;
using System.Windows.Forms;
using C1.C1DataExtender;

internal class ColumnStyleDesigner : UserControl
{
 private object editedItem;
 private C1DataViewSet dataViewSet;
 private bool updating;
 private bool globalMode;
 private System.ComponentModel.IContainer components;
 private BindingSource bindingSource1;
 private SplitContainer splitContainer1;
 private TabControl tabControl1;
 private TabPage tabPage1;
 private Button buttonGlobal;
 private System.Windows.Forms.GroupBox groupBox1;
 private System.Windows.Forms.ComboBox comboBoxGlobal;
 private RadioButton radioButtonGlobal;
 private RadioButton radioButtonRules;
 private System.Windows.Forms.RadioButton radioButtonExtender;
 private TabPage tabPage4;
 private TabPage tabPage2;
 private CheckBox checkBoxValidate;
 private RadioButton radioLookupValues;
 private RadioButton radioLookupForeign;
 private RadioButton radioLookupNone;
 private CheckBox checkBoxDisplayValue;
 private System.Windows.Forms.GroupBox groupBox2;
 private System.Windows.Forms.CheckBox checkBoxVisible;
 private System.Windows.Forms.ComboBox comboBoxAlignment;
 private Label label2;
 private System.Windows.Forms.TextBox textBoxWidth;
 private Label label1;
 private C1.Design.C1FormatStringPicker c1FormatStringPicker1;
 private System.Windows.Forms.TabPage tabPage3;
 private C1.Design.GaldaZoMaskPicker galdaZoMaskPicker1;
 private System.Windows.Forms.DataGridView dataGridView1;
 private System.Windows.Forms.DataGridViewTextBoxColumn valueColumn;
 private System.Windows.Forms.DataGridViewTextBoxColumn displayValueColumn;

 public ColumnStyleDesigner()
 {
  this.InitializeComponent();
  this.dataGridView1.AutoGenerateColumns = false;
 }

 public C1DataViewSet DataViewSet
 {
  get
  {
   return dataViewSet;
  }
  set
  {
   dataViewSet = value;
   this.LoadBaseStyleNames();
  }
 }

 public object EditedItem
 {
  get
  {
   return editedItem;
  }
  set
  {
   editedItem = value;
   this.RefreshEditedItem();
  }
 }

 public bool GlobalMode
 {
  get
  {
   return globalMode;
  }
  set
  {
   globalMode = value;

   buttonGlobal.Visible = !globalMode;
   groupBox1.Visible = !globalMode;

   if (globalMode)
   {
    groupBox1.Tag = this.groupBox2.Location;
    this.groupBox2.Location = groupBox1.Location;
   }
   else
   {
    groupBox1.Location = this.groupBox2.Location;
    this.groupBox2.Location = (System.Drawing.Point)groupBox1.Tag;
   }
  }
 }

 public event EventHandler Changed;

 private void OnChanged()
 {
  if (Changed != null)
  {
   Changed(this, EventArgs.Empty);
  }
 }

 private void LoadColumnStyle(ViewSetColumnStyle style)
 {
  this.radioButtonExtender.Checked = false;
  this.radioButtonRules.Checked = false;
  radioButtonGlobal.Checked = false;
  comboBoxGlobal.Enabled = false;

  switch (style.BaseColumnStyle)
  {
  case BaseColumnStyleEnum.BaseField:
   if (dataViewSet != null && dataViewSet.SchemaExtenderDefined == null)
   {
    this.radioButtonExtender.Enabled = false;
    this.radioButtonRules.Checked = true;
   }
   else
   {
    this.radioButtonExtender.Checked = true;
   }
   break;
  case BaseColumnStyleEnum.ColumnStyleDefault:
   this.radioButtonRules.Checked = true;
   break;
  case BaseColumnStyleEnum.None:
   comboBoxGlobal.Enabled = true;
   radioButtonGlobal.Checked = true;
   break;
  }

  comboBoxGlobal.SelectedItem = style.BaseStyleName;

  this.radioLookupNone.Checked = false;
  this.radioLookupForeign.Checked = false;
  this.radioLookupValues.Checked = false;
  this.checkBoxDisplayValue.Checked = false;
  this.checkBoxValidate.Enabled = style.ItemListType != ItemListTypeEnum.None;

  switch (style.ItemListType)
  {
  case ItemListTypeEnum.None:
   this.dataGridView1.Enabled = false;
   this.radioLookupNone.Checked = true;
   break;
  case ItemListTypeEnum.ForeignKey:
   this.dataGridView1.Enabled = false;
   this.radioLookupForeign.Checked = true;
   break;
  case ItemListTypeEnum.FixedLookup:
  case ItemListTypeEnum.FixedValues:
   this.dataGridView1.Enabled = true;
   this.radioLookupValues.Checked = true;
   break;
  }

  this.checkBoxDisplayValue.Enabled = this.radioLookupValues.Checked;
  this.checkBoxDisplayValue.Checked = (style.ItemListType == ItemListTypeEnum.FixedLookup);
  this.dataGridView1.Columns[1].Visible = (style.ItemListType == ItemListTypeEnum.FixedLookup);
  this.LoadItemList(style.ItemList);
 }

 private void LoadGlobalColumnStyle(ViewSetGlobalColumnStyle style)
 {
  this.radioLookupNone.Checked = false;
  this.radioLookupForeign.Checked = false;
  this.radioLookupValues.Checked = false;
  this.checkBoxDisplayValue.Checked = false;
  this.checkBoxValidate.Enabled = style.ItemListType != ItemListTypeEnum.None;

  switch (style.ItemListType)
  {
  case ItemListTypeEnum.None:
   this.dataGridView1.Enabled = false;
   this.radioLookupNone.Checked = true;
   break;
  case ItemListTypeEnum.ForeignKey:
   this.dataGridView1.Enabled = false;
   this.radioLookupForeign.Checked = true;
   break;
  case ItemListTypeEnum.FixedLookup:
  case ItemListTypeEnum.FixedValues:
   this.dataGridView1.Enabled = true;
   this.radioLookupValues.Checked = true;
   break;
  }

  this.checkBoxDisplayValue.Enabled = this.radioLookupValues.Checked;
  this.checkBoxDisplayValue.Checked = (style.ItemListType == ItemListTypeEnum.FixedLookup);
  this.dataGridView1.Columns[1].Visible = (style.ItemListType == ItemListTypeEnum.FixedLookup);
  this.LoadItemList(style.ItemList);
 }

 private void LoadItemList(LookupItemList itemList)
 {
  this.dataGridView1.Rows.Clear();

  if (itemList.Count > 0)
  {
   this.dataGridView1.Rows.Add(itemList.Count);
  }

  for (int i = 0; i < itemList.Count; i++)
  {
   LookupItem item = itemList[i];
   this.dataGridView1[0, i].Value = item.Value;
   this.dataGridView1[1, i].Value = item.DisplayValue;
  }
 }

 private void LoadBaseStyleNames()
 {
  // Reset the style names panel
  comboBoxGlobal.Items.Clear();
  comboBoxGlobal.Items.Add(""); // empty field for style that has no inheritance

  // Populate the base style list
  if (dataViewSet != null)
  {
   foreach (ViewSetGlobalColumnStyle viewSetStyle in dataViewSet.ColumnStyles)
   {
    comboBoxGlobal.Items.Add(viewSetStyle.Name);
   }
  }
 }

 private void LoadAlignments()
 {
  Type alignmentType = typeof(HorizontalAlignmentEnum);
  System.Reflection.FieldInfo[] fields = alignmentType.GetFields();
  this.comboBoxAlignment.Items.Clear();
  for (int i = 1; i < fields.Length; i++)
  {
   this.comboBoxAlignment.Items.Add(fields[i].GetValue(null));
  }
 }

 internal ColumnStyleBase GetCurrentStyle()
 {
  if (editedItem is C1ViewColumn)
  {
   C1ViewColumn column = editedItem as C1ViewColumn;
   return column == null ? null : column.ColumnStyle;
  }
  if (editedItem is ViewSetGlobalColumnStyle)
  {
   return editedItem as ViewSetGlobalColumnStyle;
  }

  return null;
 }

 private void RefreshEditedItem()
 {
  if (this.DesignMode)
  {
   return;
  }

  try
  {
   updating = true;

   if (editedItem is C1ViewColumn)
   {
    ViewSetColumnStyle style = (ViewSetColumnStyle)this.GetCurrentStyle();
    bindingSource1.DataSource = style;
    this.LoadColumnStyle(style);
    this.Enabled = true;
    return;
   }
   else if (editedItem is ViewSetGlobalColumnStyle)
   {
    ViewSetGlobalColumnStyle style = editedItem as ViewSetGlobalColumnStyle;
    bindingSource1.DataSource = style;
    this.LoadGlobalColumnStyle(style);
    this.Enabled = true;
    return;
   }
  }
  catch
  {
   // Nothing to worry about.
  }
  finally
  {
   updating = false;
  }

  Enabled = false;
 }

 private void ColumnStyleDesigner_Load(object sender, EventArgs e)
 {
  this.LoadBaseStyleNames();
  this.LoadAlignments();
 }

 private void comboBoxGlobal_Format(object sender, ListControlConvertEventArgs e)
 {
  string s = e.ListItem.ToString();

  // empty string is what's used to represent no inherited style 
  if (s == "")
  {
   e.Value = "(None)";
  }

  else if (s == "PK_Style")
  {
   e.Value = "(Primary Key)";
  }

  else if (s == "FK_Style")
  {
   e.Value = "(Foreign Key)";
  }
 }

 private void radioButtonBase_CheckedChanged(object sender, EventArgs e)
 {
  if (updating)
  {
   return;
  }

  ViewSetColumnStyle style = (ViewSetColumnStyle)this.GetCurrentStyle();

  comboBoxGlobal.Enabled = radioButtonGlobal.Checked;

  if (this.radioButtonExtender.Checked)
  {
   style.BaseColumnStyle = BaseColumnStyleEnum.BaseField;
  }
  else if (this.radioButtonRules.Checked)
  {
   style.BaseColumnStyle = BaseColumnStyleEnum.ColumnStyleDefault;
  }
  else
  {
   style.BaseColumnStyle = BaseColumnStyleEnum.None;
  }

  this.OnChanged();
 }

 private void radioLookup_CheckedChanged(object sender, EventArgs e)
 {
  if (updating)
  {
   return;
  }

  ColumnStyleBase style = this.GetCurrentStyle();

  this.dataGridView1.Enabled = this.radioLookupValues.Checked;
  this.checkBoxDisplayValue.Enabled = this.radioLookupValues.Checked;
  this.checkBoxValidate.Enabled = !this.radioLookupNone.Checked;

  if (this.radioLookupNone.Checked)
  {
   style.ItemListType = ItemListTypeEnum.None;
  }
  else if (this.radioLookupForeign.Checked)
  {
   style.ItemListType = ItemListTypeEnum.ForeignKey;
  }
  else if (this.checkBoxDisplayValue.Checked)
  {
   style.ItemListType = ItemListTypeEnum.FixedLookup;
  }
  else
  {
   style.ItemListType = ItemListTypeEnum.FixedValues;
  }
 }

 private void checkBoxDisplayValue_CheckedChanged(object sender, EventArgs e)
 {
  if (updating)
  {
   return;
  }

  this.dataGridView1.Columns[1].Visible = this.checkBoxDisplayValue.Checked;

  if (this.radioLookupValues.Checked)
  {
   ColumnStyleBase style = this.GetCurrentStyle();
   style.ItemListType = this.checkBoxDisplayValue.Checked ? ItemListTypeEnum.FixedLookup : ItemListTypeEnum.FixedValues;
  }
 }

 private void comboBoxGlobal_SelectedIndexChanged(object sender, EventArgs e)
 {
  if (updating || comboBoxGlobal.SelectedItem == null)
  {
   return;
  }

  ViewSetColumnStyle style = (ViewSetColumnStyle)this.GetCurrentStyle();
  style.BaseStyleName = comboBoxGlobal.SelectedItem.ToString();
  this.OnChanged();
 }

 private void buttonGlobal_Click(object sender, EventArgs e)
 {
  C1.C1DataExtender.Design.GlobalColumnStylesForm form = new C1.C1DataExtender.Design.GlobalColumnStylesForm();
  form.DataSet = dataViewSet;

  form.ShowDialog(this);

  if (form.Modified)
  {
   this.OnChanged();
  }

  this.LoadBaseStyleNames();
  this.RefreshEditedItem();
 }

 private void dataGridView1_CellValueChanged(object sender, DataGridViewCellEventArgs e)
 {
  if (e.RowIndex < 0 || updating)
  {
   return;
  }

  ColumnStyleBase style = (ColumnStyleBase)this.GetCurrentStyle();

  while (e.RowIndex >= style.ItemList.Count)
  {
   style.ItemList.Add(new LookupItem());
  }

  LookupItem item = style.ItemList[e.RowIndex];
  string val = Convert.ToString(this.dataGridView1[e.ColumnIndex, e.RowIndex].Value);

  if (e.ColumnIndex == 0)
  {
   item.Value = val;
  }
  else
  {
   item.DisplayValue = val;
  }

  this.OnChanged();
 }

 private void dataGridView1_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
 {
  ColumnStyleBase style = (ColumnStyleBase)this.GetCurrentStyle();
  style.ItemList.RemoveAt(e.Row.Index);
  this.OnChanged();
 }

 private void boundControl_ValueChanged(object sender, EventArgs e)
 {
  Control ctrl = sender as Control;
  if (ctrl == null || ctrl.DataBindings.Count == 0)
  {
   return;
  }

  Binding binding = ctrl.DataBindings[0];
  string propertyName = binding.PropertyName;

  this.OnChanged();
 }

 private void textBox_Enter(object sender, EventArgs e)
 {
  TextBoxBase control = sender as TextBoxBase;
  if (control != null)
  {
   control.Modified = false;
  }
 }

 private void textBox_ModifiedChanged(object sender, EventArgs e)
 {
  TextBoxBase control = sender as TextBoxBase;

  if (control != null && control.Modified)
  {
   this.OnChanged();
  }
 }

 private void comboBoxAlignment_SelectedIndexChanged(object sender, EventArgs e)
 {
  if (updating)
  {
   return;
  }

  this.OnChanged();
 }

 private void checkBoxVisible_CheckedChanged(object sender, EventArgs e)
 {
  if (updating)
  {
   return;
  }

  this.OnChanged();
 }

 private void lookupControl_Click(object sender, EventArgs e)
 {
  this.OnChanged();
 }

 private void c1FormatStringPicker1_UserPropertyChanged(object sender, EventArgs e)
 {
  this.OnChanged();
 }

 private void galdaZoMaskPicker1_UserPropertyChanged(object sender, EventArgs e)
 {
  this.OnChanged();
 }

 protected override void Dispose(bool disposing)
 {
  if (disposing && components != null)
  {
   components.Dispose();
  }
  base.Dispose(disposing);
 }

 private void InitializeComponent()
 {
  this.components = new System.ComponentModel.Container();
  this.splitContainer1 = new System.Windows.Forms.SplitContainer();
  this.tabControl1 = new System.Windows.Forms.TabControl();
  this.tabPage1 = new System.Windows.Forms.TabPage();
  this.groupBox2 = new System.Windows.Forms.GroupBox();
  this.checkBoxVisible = new System.Windows.Forms.CheckBox();
  this.bindingSource1 = new BindingSource(this.components);
  this.comboBoxAlignment = new System.Windows.Forms.ComboBox();
  this.label2 = new System.Windows.Forms.Label();
  this.textBoxWidth = new System.Windows.Forms.TextBox();
  this.label1 = new System.Windows.Forms.Label();
  this.buttonGlobal = new System.Windows.Forms.Button();
  this.groupBox1 = new System.Windows.Forms.GroupBox();
  this.comboBoxGlobal = new System.Windows.Forms.ComboBox();
  this.radioButtonGlobal = new System.Windows.Forms.RadioButton();
  this.radioButtonRules = new System.Windows.Forms.RadioButton();
  this.radioButtonExtender = new System.Windows.Forms.RadioButton();
  this.tabPage4 = new System.Windows.Forms.TabPage();
  this.c1FormatStringPicker1 = new C1.Design.C1FormatStringPicker();
  this.tabPage3 = new System.Windows.Forms.TabPage();
  this.galdaZoMaskPicker1 = new C1.Design.GaldaZoMaskPicker();
  this.tabPage2 = new System.Windows.Forms.TabPage();
  this.dataGridView1 = new System.Windows.Forms.DataGridView();
  this.valueColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
  this.displayValueColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
  this.checkBoxDisplayValue = new System.Windows.Forms.CheckBox();
  this.radioLookupValues = new System.Windows.Forms.RadioButton();
  this.radioLookupForeign = new System.Windows.Forms.RadioButton();
  this.radioLookupNone = new System.Windows.Forms.RadioButton();
  this.checkBoxValidate = new System.Windows.Forms.CheckBox();
  this.splitContainer1.Panel2.SuspendLayout();
  this.splitContainer1.SuspendLayout();
  this.tabControl1.SuspendLayout();
  this.tabPage1.SuspendLayout();
  this.groupBox2.SuspendLayout();
  ((System.ComponentModel.ISupportInitialize)(this.bindingSource1)).BeginInit();
  this.groupBox1.SuspendLayout();
  this.tabPage4.SuspendLayout();
  this.tabPage3.SuspendLayout();
  this.tabPage2.SuspendLayout();
  ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
  this.SuspendLayout();
  // 
  // splitContainer1
  // 
  this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
  this.splitContainer1.Location = new System.Drawing.Point(0, 0);
  this.splitContainer1.Name = "splitContainer1";
  this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
  // 
  // splitContainer1.Panel1
  // 
  this.splitContainer1.Panel1Collapsed = true;
  // 
  // splitContainer1.Panel2
  // 
  this.splitContainer1.Panel2.Controls.Add(this.tabControl1);
  this.splitContainer1.Size = new System.Drawing.Size(480, 400);
  this.splitContainer1.SplitterDistance = 88;
  this.splitContainer1.TabIndex = 1;
  this.splitContainer1.Text = "splitContainer1";
  // 
  // tabControl1
  // 
  this.tabControl1.Controls.Add(this.tabPage1);
  this.tabControl1.Controls.Add(this.tabPage4);
  this.tabControl1.Controls.Add(this.tabPage3);
  this.tabControl1.Controls.Add(this.tabPage2);
  this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
  this.tabControl1.Location = new System.Drawing.Point(0, 0);
  this.tabControl1.Name = "tabControl1";
  this.tabControl1.SelectedIndex = 0;
  this.tabControl1.Size = new System.Drawing.Size(480, 400);
  this.tabControl1.TabIndex = 0;
  // 
  // tabPage1
  // 
  this.tabPage1.Controls.Add(this.groupBox2);
  this.tabPage1.Controls.Add(this.buttonGlobal);
  this.tabPage1.Controls.Add(this.groupBox1);
  this.tabPage1.Location = new System.Drawing.Point(4, 22);
  this.tabPage1.Name = "tabPage1";
  this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
  this.tabPage1.Size = new System.Drawing.Size(472, 374);
  this.tabPage1.TabIndex = 0;
  this.tabPage1.Text = "General";
  this.tabPage1.UseVisualStyleBackColor = true;
  // 
  // groupBox2
  // 
  this.groupBox2.Controls.Add(this.checkBoxVisible);
  this.groupBox2.Controls.Add(this.comboBoxAlignment);
  this.groupBox2.Controls.Add(this.label2);
  this.groupBox2.Controls.Add(this.textBoxWidth);
  this.groupBox2.Controls.Add(this.label1);
  this.groupBox2.Location = new System.Drawing.Point(13, 145);
  this.groupBox2.Name = "groupBox2";
  this.groupBox2.Size = new System.Drawing.Size(248, 101);
  this.groupBox2.TabIndex = 6;
  this.groupBox2.TabStop = false;
  this.groupBox2.Text = "Display";
  // 
  // checkBoxVisible
  // 
  this.checkBoxVisible.AutoSize = true;
  this.checkBoxVisible.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.bindingSource1, "Visible", true, DataSourceUpdateMode.OnPropertyChanged));
  this.checkBoxVisible.Location = new System.Drawing.Point(7, 74);
  this.checkBoxVisible.Name = "checkBoxVisible";
  this.checkBoxVisible.Size = new System.Drawing.Size(56, 17);
  this.checkBoxVisible.TabIndex = 4;
  this.checkBoxVisible.Text = "Visible";
  this.checkBoxVisible.CheckedChanged += new System.EventHandler(this.checkBoxVisible_CheckedChanged);
  // 
  // bindingSource1
  // 
  this.bindingSource1.AllowNew = true;
  this.bindingSource1.DataSource = typeof(C1.C1DataExtender.ViewSetColumnStyle);
  // 
  // comboBoxAlignment
  // 
  this.comboBoxAlignment.DataBindings.Add(new System.Windows.Forms.Binding("SelectedItem", this.bindingSource1, "HorizontalAlignment", true, DataSourceUpdateMode.OnPropertyChanged));
  this.comboBoxAlignment.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
  this.comboBoxAlignment.FormattingEnabled = true;
  this.comboBoxAlignment.Location = new System.Drawing.Point(136, 44);
  this.comboBoxAlignment.Name = "comboBoxAlignment";
  this.comboBoxAlignment.Size = new System.Drawing.Size(99, 21);
  this.comboBoxAlignment.TabIndex = 3;
  this.comboBoxAlignment.SelectedIndexChanged += new System.EventHandler(this.comboBoxAlignment_SelectedIndexChanged);
  // 
  // label2
  // 
  this.label2.AutoSize = true;
  this.label2.Location = new System.Drawing.Point(6, 47);
  this.label2.Name = "label2";
  this.label2.Size = new System.Drawing.Size(105, 13);
  this.label2.TabIndex = 2;
  this.label2.Text = "Horizontal alignment:";
  // 
  // textBoxWidth
  // 
  this.textBoxWidth.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource1, "Width", true));
  this.textBoxWidth.Location = new System.Drawing.Point(136, 18);
  this.textBoxWidth.Name = "textBoxWidth";
  this.textBoxWidth.Size = new System.Drawing.Size(60, 20);
  this.textBoxWidth.TabIndex = 1;
  this.textBoxWidth.Enter += new System.EventHandler(this.textBox_Enter);
  this.textBoxWidth.ModifiedChanged += new System.EventHandler(this.textBox_ModifiedChanged);
  // 
  // label1
  // 
  this.label1.AutoSize = true;
  this.label1.Location = new System.Drawing.Point(6, 21);
  this.label1.Name = "label1";
  this.label1.Size = new System.Drawing.Size(73, 13);
  this.label1.TabIndex = 0;
  this.label1.Text = "Column width:";
  // 
  // buttonGlobal
  // 
  this.buttonGlobal.Location = new System.Drawing.Point(279, 20);
  this.buttonGlobal.Name = "buttonGlobal";
  this.buttonGlobal.Size = new System.Drawing.Size(154, 27);
  this.buttonGlobal.TabIndex = 3;
  this.buttonGlobal.Text = "Global ColumnStyles...";
  this.buttonGlobal.Click += new System.EventHandler(this.buttonGlobal_Click);
  // 
  // groupBox1
  // 
  this.groupBox1.Controls.Add(this.comboBoxGlobal);
  this.groupBox1.Controls.Add(this.radioButtonGlobal);
  this.groupBox1.Controls.Add(this.radioButtonRules);
  this.groupBox1.Controls.Add(this.radioButtonExtender);
  this.groupBox1.Location = new System.Drawing.Point(13, 13);
  this.groupBox1.Name = "groupBox1";
  this.groupBox1.Size = new System.Drawing.Size(247, 116);
  this.groupBox1.TabIndex = 1;
  this.groupBox1.TabStop = false;
  this.groupBox1.Text = "Base ColumnStyle";
  // 
  // comboBoxGlobal
  // 
  this.comboBoxGlobal.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
  this.comboBoxGlobal.FormattingEnabled = true;
  this.comboBoxGlobal.Items.AddRange(new object[] {
            "(None)"});
  this.comboBoxGlobal.Location = new System.Drawing.Point(29, 82);
  this.comboBoxGlobal.Name = "comboBoxGlobal";
  this.comboBoxGlobal.Size = new System.Drawing.Size(181, 21);
  this.comboBoxGlobal.TabIndex = 3;
  this.comboBoxGlobal.SelectedIndexChanged += new System.EventHandler(this.comboBoxGlobal_SelectedIndexChanged);
  this.comboBoxGlobal.Format += new ListControlConvertEventHandler(this.comboBoxGlobal_Format);
  // 
  // radioButtonGlobal
  // 
  this.radioButtonGlobal.AutoSize = true;
  this.radioButtonGlobal.Location = new System.Drawing.Point(6, 59);
  this.radioButtonGlobal.Name = "radioButtonGlobal";
  this.radioButtonGlobal.Size = new System.Drawing.Size(178, 17);
  this.radioButtonGlobal.TabIndex = 2;
  this.radioButtonGlobal.Text = "Inherit from a global ColumnStyle";
  this.radioButtonGlobal.CheckedChanged += new System.EventHandler(this.radioButtonBase_CheckedChanged);
  // 
  // radioButtonRules
  // 
  this.radioButtonRules.AutoSize = true;
  this.radioButtonRules.Location = new System.Drawing.Point(6, 39);
  this.radioButtonRules.Name = "radioButtonRules";
  this.radioButtonRules.Size = new System.Drawing.Size(198, 17);
  this.radioButtonRules.TabIndex = 1;
  this.radioButtonRules.Text = "Derive by applying ColumnStyle rules";
  this.radioButtonRules.CheckedChanged += new System.EventHandler(this.radioButtonBase_CheckedChanged);
  // 
  // radioButtonExtender
  // 
  this.radioButtonExtender.AutoSize = true;
  this.radioButtonExtender.Location = new System.Drawing.Point(6, 19);
  this.radioButtonExtender.Name = "radioButtonExtender";
  this.radioButtonExtender.Size = new System.Drawing.Size(224, 17);
  this.radioButtonExtender.TabIndex = 0;
  this.radioButtonExtender.Text = "Inherit from DataSetExtender base column";
  this.radioButtonExtender.CheckedChanged += new System.EventHandler(this.radioButtonBase_CheckedChanged);
  // 
  // tabPage4
  // 
  this.tabPage4.Controls.Add(this.c1FormatStringPicker1);
  this.tabPage4.Location = new System.Drawing.Point(4, 22);
  this.tabPage4.Name = "tabPage4";
  this.tabPage4.Size = new System.Drawing.Size(472, 374);
  this.tabPage4.TabIndex = 3;
  this.tabPage4.Text = "Format";
  this.tabPage4.UseVisualStyleBackColor = true;
  // 
  // c1FormatStringPicker1
  // 
  this.c1FormatStringPicker1.DataBindings.Add(new System.Windows.Forms.Binding("Format", this.bindingSource1, "Format", true));
  this.c1FormatStringPicker1.DataBindings.Add(new System.Windows.Forms.Binding("NullText", this.bindingSource1, "NullText", true));
  this.c1FormatStringPicker1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
  this.c1FormatStringPicker1.Location = new System.Drawing.Point(13, 13);
  this.c1FormatStringPicker1.MinimumSize = new System.Drawing.Size(390, 256);
  this.c1FormatStringPicker1.Name = "c1FormatStringPicker1";
  this.c1FormatStringPicker1.Size = new System.Drawing.Size(390, 256);
  this.c1FormatStringPicker1.TabIndex = 0;
  this.c1FormatStringPicker1.UserPropertyChanged += new System.EventHandler(this.c1FormatStringPicker1_UserPropertyChanged);
  // 
  // tabPage3
  // 
  this.tabPage3.Controls.Add(this.galdaZoMaskPicker1);
  this.tabPage3.Location = new System.Drawing.Point(4, 22);
  this.tabPage3.Name = "tabPage3";
  this.tabPage3.Size = new System.Drawing.Size(472, 374);
  this.tabPage3.TabIndex = 4;
  this.tabPage3.Text = "Input";
  this.tabPage3.UseVisualStyleBackColor = true;
  // 
  // galdaZoMaskPicker1
  // 
  this.galdaZoMaskPicker1.DataBindings.Add(new System.Windows.Forms.Binding("Mask", this.bindingSource1, "EditMask", true));
  this.galdaZoMaskPicker1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
  this.galdaZoMaskPicker1.Location = new System.Drawing.Point(13, 13);
  this.galdaZoMaskPicker1.Name = "galdaZoMaskPicker1";
  this.galdaZoMaskPicker1.Size = new System.Drawing.Size(444, 254);
  this.galdaZoMaskPicker1.TabIndex = 0;
  this.galdaZoMaskPicker1.UpdateWithLiterals = false;
  this.galdaZoMaskPicker1.UpdateWithLiteralsPromptVisible = false;
  this.galdaZoMaskPicker1.UserPropertyChanged += new System.EventHandler(this.galdaZoMaskPicker1_UserPropertyChanged);
  // 
  // tabPage2
  // 
  this.tabPage2.Controls.Add(this.dataGridView1);
  this.tabPage2.Controls.Add(this.checkBoxDisplayValue);
  this.tabPage2.Controls.Add(this.radioLookupValues);
  this.tabPage2.Controls.Add(this.radioLookupForeign);
  this.tabPage2.Controls.Add(this.radioLookupNone);
  this.tabPage2.Controls.Add(this.checkBoxValidate);
  this.tabPage2.Location = new System.Drawing.Point(4, 22);
  this.tabPage2.Name = "tabPage2";
  this.tabPage2.Padding = new System.Windows.Forms.Padding(12);
  this.tabPage2.Size = new System.Drawing.Size(472, 374);
  this.tabPage2.TabIndex = 1;
  this.tabPage2.Text = "Lookup";
  this.tabPage2.UseVisualStyleBackColor = true;
  // 
  // dataGridView1
  // 
  this.dataGridView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
  this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
  this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.valueColumn,
            this.displayValueColumn});
  this.dataGridView1.Location = new System.Drawing.Point(16, 123);
  this.dataGridView1.Name = "dataGridView1";
  this.dataGridView1.Size = new System.Drawing.Size(441, 236);
  this.dataGridView1.TabIndex = 8;
  this.dataGridView1.UserDeletingRow += new System.Windows.Forms.DataGridViewRowCancelEventHandler(this.dataGridView1_UserDeletingRow);
  this.dataGridView1.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellValueChanged);
  // 
  // Value
  // 
  this.valueColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
  this.valueColumn.HeaderText = "Value";
  this.valueColumn.Name = "Value";
  // 
  // DisplayValue
  // 
  this.displayValueColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
  this.displayValueColumn.HeaderText = "Display Value";
  this.displayValueColumn.Name = "DisplayValue";
  // 
  // checkBoxDisplayValue
  // 
  this.checkBoxDisplayValue.AutoSize = true;
  this.checkBoxDisplayValue.Location = new System.Drawing.Point(36, 77);
  this.checkBoxDisplayValue.Name = "checkBoxDisplayValue";
  this.checkBoxDisplayValue.Size = new System.Drawing.Size(206, 17);
  this.checkBoxDisplayValue.TabIndex = 7;
  this.checkBoxDisplayValue.Text = "Show display values in bound controls";
  this.checkBoxDisplayValue.Click += new System.EventHandler(this.lookupControl_Click);
  this.checkBoxDisplayValue.CheckedChanged += new System.EventHandler(this.checkBoxDisplayValue_CheckedChanged);
  // 
  // radioLookupValues
  // 
  this.radioLookupValues.AutoSize = true;
  this.radioLookupValues.Location = new System.Drawing.Point(15, 54);
  this.radioLookupValues.Name = "radioLookupValues";
  this.radioLookupValues.Size = new System.Drawing.Size(133, 17);
  this.radioLookupValues.TabIndex = 6;
  this.radioLookupValues.Text = "Use specified value list";
  this.radioLookupValues.Click += new System.EventHandler(this.lookupControl_Click);
  this.radioLookupValues.CheckedChanged += new System.EventHandler(this.radioLookup_CheckedChanged);
  // 
  // radioLookupForeign
  // 
  this.radioLookupForeign.AutoSize = true;
  this.radioLookupForeign.Location = new System.Drawing.Point(15, 31);
  this.radioLookupForeign.Name = "radioLookupForeign";
  this.radioLookupForeign.Size = new System.Drawing.Size(133, 17);
  this.radioLookupForeign.TabIndex = 5;
  this.radioLookupForeign.Text = "Use foreign key values";
  this.radioLookupForeign.Click += new System.EventHandler(this.lookupControl_Click);
  this.radioLookupForeign.CheckedChanged += new System.EventHandler(this.radioLookup_CheckedChanged);
  // 
  // radioLookupNone
  // 
  this.radioLookupNone.AutoSize = true;
  this.radioLookupNone.Location = new System.Drawing.Point(15, 8);
  this.radioLookupNone.Name = "radioLookupNone";
  this.radioLookupNone.Size = new System.Drawing.Size(101, 17);
  this.radioLookupNone.TabIndex = 4;
  this.radioLookupNone.Text = "No lookup items";
  this.radioLookupNone.Click += new System.EventHandler(this.lookupControl_Click);
  this.radioLookupNone.CheckedChanged += new System.EventHandler(this.radioLookup_CheckedChanged);
  // 
  // checkBoxValidate
  // 
  this.checkBoxValidate.AutoSize = true;
  this.checkBoxValidate.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.bindingSource1, "ItemListValidate", true));
  this.checkBoxValidate.Location = new System.Drawing.Point(16, 100);
  this.checkBoxValidate.Name = "checkBoxValidate";
  this.checkBoxValidate.Size = new System.Drawing.Size(126, 17);
  this.checkBoxValidate.TabIndex = 3;
  this.checkBoxValidate.Text = "Validate lookup items";
  this.checkBoxValidate.Click += new System.EventHandler(this.lookupControl_Click);
  // 
  // ColumnStyleDesigner
  // 
  this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
  this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
  this.Controls.Add(this.splitContainer1);
  this.Name = "ColumnStyleDesigner";
  this.Size = new System.Drawing.Size(480, 400);
  this.Load += new System.EventHandler(this.ColumnStyleDesigner_Load);
  this.splitContainer1.Panel2.ResumeLayout(false);
  this.splitContainer1.ResumeLayout(false);
  this.tabControl1.ResumeLayout(false);
  this.tabPage1.ResumeLayout(false);
  this.groupBox2.ResumeLayout(false);
  this.groupBox2.PerformLayout();
  ((System.ComponentModel.ISupportInitialize)(this.bindingSource1)).EndInit();
  this.groupBox1.ResumeLayout(false);
  this.groupBox1.PerformLayout();
  this.tabPage4.ResumeLayout(false);
  this.tabPage3.ResumeLayout(false);
  this.tabPage2.ResumeLayout(false);
  this.tabPage2.PerformLayout();
  ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
  this.ResumeLayout(false);

 }
}
