/*
 * A designer panel that binds the five data arrays of a chart series (X, Y, Y1, Y2, Y3) to member
 * names of the chart's data source, one label and one picker button per array, paired by position
 * in fieldLabels and fieldButtons. Setting Chart fills every picker with the member names behind a
 * leading "(none)" entry. Setting DataSeries selects each array's current DataField, and setting
 * Group relabels rows and hides unused ones for the chart type. A picker click writes the choice
 * back to the matching array and, unless suppressUpdates is set, notifies the array and raises
 * DataBindingChanged. Each setter acts only on a non-null value and leaves the controls as they
 * are on null.
 */
namespace C1.Win.DorviRo.Designer
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Resources;
    using System.Windows.Forms;

    internal class BindingEditor : UserControl
    {
        private event EventHandler dataBindingChanged;
        /// <summary>
        /// Adding and removing handlers lock on this instance; OnDataBindingChanged raises the
        /// backing field.
        /// </summary>
        public event EventHandler DataBindingChanged
        {
            add { lock (this) { dataBindingChanged += value; } }
            remove { lock (this) { dataBindingChanged -= value; } }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public DorviRo Chart
        {
            get { return chart; }
            set
            {
                chart = value;
                if (chart != null)
                {
                    // The list always starts with noneText at index 0, followed by the member
                    // names: members {"A","B"} give {"(none)","A","B"}, and a null result gives
                    // just {"(none)"}.
                    string[] memberNames = ChartImageHelper.GetDataSourceMemberNames(chart);
                    string[] items = null;
                    if (memberNames != null)
                    {
                        items = new string[memberNames.Length + 1];
                        memberNames.CopyTo(items, 1);
                    }
                    else
                    {
                        items = new string[1];
                    }
                    items[0] = noneText;
                    // All five pickers receive the same array instance.
                    btnX.BindList(items);
                    btnY.BindList(items);
                    btnY1.BindList(items);
                    btnY2.BindList(items);
                    btnY3.BindList(items);
                }
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ChartDataSeries DataSeries
        {
            get { return dataSeries; }
            set
            {
                dataSeries = value;
                if (dataSeries != null)
                {
                    // An empty DataField is shown as noneText, the reverse of the mapping in
                    // FieldButton_Click.
                    if (dataSeries.X.DataField.Length > 0)
                    {
                        btnX.SetSelectedItem(dataSeries.X.DataField);
                    }
                    else
                    {
                        btnX.SetSelectedItem(noneText);
                    }
                    if (dataSeries.Y.DataField.Length > 0)
                    {
                        btnY.SetSelectedItem(dataSeries.Y.DataField);
                    }
                    else
                    {
                        btnY.SetSelectedItem(noneText);
                    }
                    if (dataSeries.Y1.DataField.Length > 0)
                    {
                        btnY1.SetSelectedItem(dataSeries.Y1.DataField);
                    }
                    else
                    {
                        btnY1.SetSelectedItem(noneText);
                    }
                    if (dataSeries.Y2.DataField.Length > 0)
                    {
                        btnY2.SetSelectedItem(dataSeries.Y2.DataField);
                    }
                    else
                    {
                        btnY2.SetSelectedItem(noneText);
                    }
                    if (dataSeries.Y3.DataField.Length > 0)
                    {
                        btnY3.SetSelectedItem(dataSeries.Y3.DataField);
                    }
                    else
                    {
                        btnY3.SetSelectedItem(noneText);
                    }
                    // Runs after all five selections so the bound markers match the new series.
                    UpdateFieldImages();
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public ChartGroup Group
        {
            get { return group; }
            set
            {
                group = value;
                if (group != null)
                {
                    // Labels are matched to rows by position: three labels show rows X, Y and Y1
                    // with those texts and hide Y2 and Y3; label entries beyond the fifth are
                    // ignored.
                    string[] labelTexts = ChartImageHelper.GetAxisLabels(group.ChartType);
                    for (int index = 0; index < fieldLabels.Length; index++)
                    {
                        if (index < labelTexts.Length)
                        {
                            fieldLabels[index].Text = labelTexts[index];
                            fieldLabels[index].Visible = true;
                            fieldButtons[index].Visible = true;
                        }
                        else
                        {
                            fieldLabels[index].Visible = false;
                            fieldButtons[index].Visible = false;
                        }
                    }
                }
            }
        }

        public BindingEditor() : base()
        {
            this.InitializeComponent();
            // Both arrays must keep the same order, because Group, UpdateFieldImages and the click
            // handler pair a label and a button by index.
            System.Windows.Forms.Label[] labels = new Label[] { this.lblX, this.lblY, this.lblY1, this.lblY2, this.lblY3};
            this.fieldLabels = labels;
            FieldButton[] buttons = new FieldButton[] { this.btnX, this.btnY, this.btnY1, this.btnY2, this.btnY3};
            this.fieldButtons = buttons;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Rows are 0x16 (22) pixels apart, starting at 0x15 (21) below the docked title; labels
        /// are 0x48 (72) wide and the buttons start at x = 72, 128 wide and anchored to stretch
        /// with the panel.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ResourceManager resources = new ResourceManager(typeof(BindingEditor));
            this.lblX = new Label();
            this.imageList = new ImageList(this.components);
            titleLabel = new Label();
            this.lblY = new Label();
            this.lblY1 = new Label();
            this.lblY2 = new Label();
            this.lblY3 = new Label();
            this.btnX = new FieldButton();
            this.btnY = new FieldButton();
            this.btnY1 = new FieldButton();
            this.btnY2 = new FieldButton();
            this.btnY3 = new FieldButton();
            this.SuspendLayout();
            this.lblX.BorderStyle = BorderStyle.Fixed3D;
            this.lblX.FlatStyle = FlatStyle.Flat;
            this.lblX.ImageAlign = ContentAlignment.MiddleRight;
            this.lblX.ImageList = this.imageList;
            this.lblX.Location = new Point(0, 0x15);
            this.lblX.Name = "lblX";
            this.lblX.Size = new Size(0x48, 0x15);
            this.lblX.TabIndex = 12;
            this.lblX.Text = "X";
            this.lblX.TextAlign = ContentAlignment.MiddleLeft;
            this.imageList.ColorDepth = ColorDepth.Depth8Bit;
            this.imageList.ImageSize = new Size(0x10, 0x10);
            this.imageList.ImageStream = (ImageListStreamer)resources.GetObject("imageList1.ImageStream");
            this.imageList.TransparentColor = Color.White;
            titleLabel.BackColor = SystemColors.ControlDark;
            titleLabel.BorderStyle = BorderStyle.FixedSingle;
            titleLabel.Dock = DockStyle.Top;
            titleLabel.ForeColor = SystemColors.ControlLightLight;
            titleLabel.Name = "label2";
            titleLabel.Size = new Size(200, 20);
            titleLabel.TabIndex = 13;
            titleLabel.Text = "Data binding";
            titleLabel.TextAlign = ContentAlignment.MiddleCenter;
            this.lblY.BorderStyle = BorderStyle.Fixed3D;
            this.lblY.FlatStyle = FlatStyle.Flat;
            this.lblY.ImageAlign = ContentAlignment.MiddleRight;
            this.lblY.ImageList = this.imageList;
            this.lblY.Location = new Point(0, 0x2b);
            this.lblY.Name = "lblY";
            this.lblY.Size = new Size(0x48, 0x15);
            this.lblY.TabIndex = 15;
            this.lblY.Text = "Y";
            this.lblY.TextAlign = ContentAlignment.MiddleLeft;
            this.lblY1.BorderStyle = BorderStyle.Fixed3D;
            this.lblY1.FlatStyle = FlatStyle.Flat;
            this.lblY1.ImageAlign = ContentAlignment.MiddleRight;
            this.lblY1.ImageList = this.imageList;
            this.lblY1.Location = new Point(0, 0x41);
            this.lblY1.Name = "lblY1";
            this.lblY1.Size = new Size(0x48, 0x15);
            this.lblY1.TabIndex = 17;
            this.lblY1.Text = "Y1";
            this.lblY1.TextAlign = ContentAlignment.MiddleLeft;
            this.lblY2.BorderStyle = BorderStyle.Fixed3D;
            this.lblY2.FlatStyle = FlatStyle.Flat;
            this.lblY2.ImageAlign = ContentAlignment.MiddleRight;
            this.lblY2.ImageList = this.imageList;
            this.lblY2.Location = new Point(0, 0x57);
            this.lblY2.Name = "lblY2";
            this.lblY2.Size = new Size(0x48, 0x15);
            this.lblY2.TabIndex = 0x13;
            this.lblY2.Text = "Y2";
            this.lblY2.TextAlign = ContentAlignment.MiddleLeft;
            this.lblY3.BorderStyle = BorderStyle.Fixed3D;
            this.lblY3.FlatStyle = FlatStyle.Flat;
            this.lblY3.ImageAlign = ContentAlignment.MiddleRight;
            this.lblY3.ImageList = this.imageList;
            this.lblY3.Location = new Point(0, 0x6d);
            this.lblY3.Name = "lblY3";
            this.lblY3.Size = new Size(0x48, 0x15);
            this.lblY3.TabIndex = 0x15;
            this.lblY3.Text = "Y3";
            this.lblY3.TextAlign = ContentAlignment.MiddleLeft;
            this.btnX.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.btnX.FlatStyle = FlatStyle.Flat;
            this.btnX.Location = new Point(0x48, 0x15);
            this.btnX.Name = "btnX";
            this.btnX.Size = new Size(0x80, 0x15);
            this.btnX.TabIndex = 0x16;
            this.btnX.TextAlign = ContentAlignment.MiddleLeft;
            ((IBindable)this.btnX).Bind(null);
            this.btnX.Click += new EventHandler(this.FieldButton_Click);
            this.btnY.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.btnY.FlatStyle = FlatStyle.Flat;
            this.btnY.Location = new Point(0x48, 0x2b);
            this.btnY.Name = "btnY";
            this.btnY.Size = new Size(0x80, 0x15);
            this.btnY.TabIndex = 0x17;
            this.btnY.TextAlign = ContentAlignment.MiddleLeft;
            ((IBindable)this.btnY).Bind(null);
            this.btnY.Click += new EventHandler(this.FieldButton_Click);
            this.btnY1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.btnY1.FlatStyle = FlatStyle.Flat;
            this.btnY1.Location = new Point(0x48, 0x41);
            this.btnY1.Name = "btnY1";
            this.btnY1.Size = new Size(0x80, 0x15);
            this.btnY1.TabIndex = 0x18;
            this.btnY1.TextAlign = ContentAlignment.MiddleLeft;
            ((IBindable)this.btnY1).Bind(null);
            this.btnY1.Click += new EventHandler(this.FieldButton_Click);
            this.btnY2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.btnY2.FlatStyle = FlatStyle.Flat;
            this.btnY2.Location = new Point(0x48, 0x57);
            this.btnY2.Name = "btnY2";
            this.btnY2.Size = new Size(0x80, 0x15);
            this.btnY2.TabIndex = 0x19;
            this.btnY2.TextAlign = ContentAlignment.MiddleLeft;
            ((IBindable)this.btnY2).Bind(null);
            this.btnY2.Click += new EventHandler(this.FieldButton_Click);
            this.btnY3.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.btnY3.FlatStyle = FlatStyle.Flat;
            this.btnY3.Location = new Point(0x48, 0x6d);
            this.btnY3.Name = "btnY3";
            this.btnY3.Size = new Size(0x80, 0x15);
            this.btnY3.TabIndex = 0x1a;
            this.btnY3.TextAlign = ContentAlignment.MiddleLeft;
            ((IBindable)this.btnY3).Bind(null);
            this.btnY3.Click += new EventHandler(this.FieldButton_Click);
            Control.ControlCollection controls = this.Controls;
            Control[] controlArray = new Control[11];
            controlArray[0] = this.btnY3;
            controlArray[1] = this.btnY2;
            controlArray[2] = this.btnY1;
            controlArray[3] = this.btnY;
            controlArray[4] = this.btnX;
            controlArray[5] = this.lblY3;
            controlArray[6] = this.lblY2;
            controlArray[7] = this.lblY1;
            controlArray[8] = this.lblY;
            controlArray[9] = titleLabel;
            controlArray[10] = this.lblX;
            controls.AddRange(controlArray);
            this.Name = "BindingEditor";
            this.Size = new Size(200, 0x80);
            this.ResumeLayout(false);
        }

        private void FieldButton_Click(object sender, EventArgs e)
        {
            if (DataSeries != null)
            {
                ChartDataArray dataArray = null;
                FieldButton button = sender as FieldButton;
                // The sender's identity, not its text, decides which array of the series is
                // changed.
                if (sender == btnX)
                {
                    dataArray = DataSeries.X;
                }
                else if (sender == btnY)
                {
                    dataArray = DataSeries.Y;
                }
                else if (sender == btnY1)
                {
                    dataArray = DataSeries.Y1;
                }
                else if (sender == btnY2)
                {
                    dataArray = DataSeries.Y2;
                }
                else if (sender == btnY3)
                {
                    dataArray = DataSeries.Y3;
                }
                if (null != dataArray && null != button)
                {
                    // Choosing noneText unbinds the array by storing an empty DataField.
                    if (button.GetSelectedText() != noneText)
                    {
                        dataArray.DataField = button.GetSelectedText();
                    }
                    else
                    {
                        dataArray.DataField = "";
                    }
                    // With suppressUpdates set, the DataField is still written but neither the
                    // array nor subscribers are notified.
                    if (!suppressUpdates)
                    {
                        dataArray.BindingListChanged(this, null);
                        OnDataBindingChanged();
                    }
                }
                // Runs even when the sender matched no array, so the markers always follow the
                // current picker selections.
                UpdateFieldImages();
            }
        }

        private void OnDataBindingChanged()
        {
            if (dataBindingChanged != null)
            {
                dataBindingChanged(this, EventArgs.Empty);
            }
        }

        private void UpdateFieldImages()
        {
            // Image 0 of imageList marks a row bound to a field; index -1 shows no image.
            for (int index = 0; index < fieldLabels.Length; index++)
            {
                if (fieldButtons[index].GetSelectedText() != noneText)
                {
                    fieldLabels[index].ImageIndex = 0;
                }
                else
                {
                    fieldLabels[index].ImageIndex = -1;
                }
            }
        }

        private Label titleLabel;
        private ChartDataSeries dataSeries;
        private DorviRo chart;
        private ChartGroup group;
        private Label[] fieldLabels;
        private FieldButton[] fieldButtons;
        private Label lblX;
        private Label lblY;
        private Label lblY1;
        private Label lblY2;
        private Label lblY3;
        private FieldButton btnX;
        private FieldButton btnY;
        private FieldButton btnY1;
        private FieldButton btnY2;
        private FieldButton btnY3;
        /// <summary>
        /// Set by other code to change bindings through this panel without notification.
        /// </summary>
        internal bool suppressUpdates;
        /// <summary>
        /// Sentinel text compared by string value against picker selections; it occupies index 0 of
        /// every picker list.
        /// </summary>
        private string noneText = "(none)";
        private ImageList imageList;
        private IContainer components;
    }
}
