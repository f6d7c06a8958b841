/*
 * Dialog whose controls edit a viewer pane's zoom, page layout and rotation live, because every
 * change handler writes its value straight into the pane. SetViewerPane must be called first: it
 * applies the localized texts, stores the pane, then loads the zoom range and the current values.
 * UpdateFromPreview can be called again later to pull the pane's state back into the controls.
 * While controls are being filled, the Updating flag is raised so the handlers don't write those
 * changes back to the pane.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.FlexViewer.Localization;

namespace C1.Win.FlexViewer
{
    internal class ZoomDialog : Form
    {
        #region ** ctor
        /// <summary>
        /// Handlers are attached after InitializeComponent, so the designer's initial Value
        /// settings raise no pane writes while Pane is still null.
        /// </summary>
        public ZoomDialog()
        {
            InitializeComponent();

            // The spin value is a percentage, so 150 becomes a factor of 1.5. The handlers
            // dereference Pane without a null test, so none may fire before SetViewerPane.
            numZoom.ValueChanged += (s, e) =>
            {
                if (!Updating)
                {
                    Pane.ZoomFactor = (float)numZoom.Value / 100;
                }
            };

            numCols.ValueChanged += (s, e) =>
            {
                if (!Updating)
                {
                    Pane.PageColumns = (int)numCols.Value;
                }
            };

            numRows.ValueChanged += (s, e) =>
            {
                if (!Updating)
                {
                    Pane.PageRows = (int)numRows.Value;
                }
            };

            chkWide.CheckedChanged += (s, e) =>
            {
                if (!Updating)
                {
                    Pane.WideLayout = chkWide.Checked;
                }
            };

            chkFacing.CheckedChanged += (s, e) =>
            {
                if (!Updating)
                {
                    Pane.FacingPages = chkFacing.Checked;
                }
            };

            chkContinuous.CheckedChanged += (s, e) =>
            {
                if (!Updating)
                {
                    Pane.Continuous = chkContinuous.Checked;
                }
            };

            // CheckedChanged fires on the button losing the check as well as the one gaining it.
            // The Checked test makes only the newly selected button set ZoomMode.
            rbt100.CheckedChanged += (s, e) =>
            {
                if (!Updating && rbt100.Checked)
                {
                    Pane.ZoomMode = FlexViewerZoomMode.ActualSize;
                }
            };

            rbtWholePage.CheckedChanged += (s, e) =>
            {
                if (!Updating && rbtWholePage.Checked)
                {
                    Pane.ZoomMode = FlexViewerZoomMode.WholePage;
                }
            };

            rbtPageWidth.CheckedChanged += (s, e) =>
            {
                if (!Updating && rbtPageWidth.Checked)
                {
                    Pane.ZoomMode = FlexViewerZoomMode.PageWidth;
                }
            };

            rbtCustom.CheckedChanged += (s, e) =>
            {
                if (!Updating && rbtCustom.Checked)
                {
                    Pane.ZoomMode = FlexViewerZoomMode.Custom;
                }
            };

            // Index order must match the items added in SetViewerPane and the reverse switch in
            // UpdateFromPreview. Any other index, such as -1 for no selection, leaves RotateView
            // unchanged.
            cbRotateView.SelectedIndexChanged += (s, e) =>
            {
                if (!Updating)
                {
                    switch (cbRotateView.SelectedIndex)
                    {
                        case 0:
                            Pane.RotateView = FlexViewerRotateView.NoRotation;
                            break;
                        case 1:
                            Pane.RotateView = FlexViewerRotateView.Rotation90Clockwise;
                            break;
                        case 2:
                            Pane.RotateView = FlexViewerRotateView.Rotation90CounterClockwise;
                            break;
                        case 3:
                            Pane.RotateView = FlexViewerRotateView.Rotation180;
                            break;
                    }
                }
            };

            // The designer gives this button DialogResult.Cancel, so a click reports OK only
            // because of this handler. Pane changes were already applied, so closing doesn't
            // revert them.
            btnOk.Click += (s, e) =>
            {
                DialogResult = DialogResult.OK;
                Close();
            };
        }

        internal void SetViewerPane(C1FlexViewerPane pane, ZoomDialogStrings zds)
        {
            Text = zds.DialogCaption;
            label1.Text = zds.ZoomLabel;
            rbt100.Text = zds.ActualSizeOption;
            rbtPageWidth.Text = zds.PageWidthOption;
            rbtWholePage.Text = zds.WholePageOption;
            rbtCustom.Text = zds.CustomZoomOption;
            groupBox1.Text = zds.AutoZoomGroupBox;
            label2.Text = zds.PageRowsLabel;
            label3.Text = zds.PageColumnsLabel;
            chkContinuous.Text = zds.ContinuousCheck;
            chkWide.Text = zds.WideLayoutCheck;
            chkFacing.Text = zds.FacingPagesCheck;
            btnOk.Text = zds.CloseButton;
            cbRotateView.Items.AddRange(new object[]{ zds.NoRotationItem, zds.Rotate90ClockwiseItem, zds.Rotate90CounterClockwiseItem, zds.Rotate180Item });

            Pane = pane;
            Font = pane.Font;

            // A right-to-left pane makes the dialog mirror its whole layout too; RightToLeft alone
            // wouldn't mirror control positions.
            if (pane.RightToLeft == RightToLeft.Yes)
            {
                RightToLeftLayout = true;
                RightToLeft = RightToLeft.Yes;
            }

            // Limits must come first: a NumericUpDown throws ArgumentOutOfRangeException for a
            // Value outside Minimum..Maximum, and its default Maximum is 100.
            UpdateLimits();
            UpdateFromPreview();
        }

        private C1FlexViewerPane Pane { get; set; }
        #endregion * ctor

        #region ** misc
        /// <summary>
        /// Raised while the dialog itself writes control values. The handlers then skip the pane,
        /// and both update methods return early if re-entered.
        /// </summary>
        private bool Updating { get; set; }

        private void UpdateLimits()
        {
            if (Pane == null || Updating)
                return;

            try
            {
                Updating = true;

                // Factors become whole percents rounded half up: a MinZoomFactor of 0.125 gives
                // 12.5 + 0.5 = 13.0, so Minimum is 13.
                numZoom.Minimum = (int)(Pane.MinZoomFactor * 100 + 0.5f);
                numZoom.Maximum = (int)(Pane.MaxZoomFactor * 100 + 0.5f);
            }
            finally
            {
                Updating = false;
            }
        }

        internal void UpdateFromPreview()
        {
            if (Pane == null || Updating)
                return;

            try
            {
                Updating = true;

                FlexViewerZoomMode zm = Pane.ZoomMode;

                // A factor of 1.234 gives 123.4, which is shown as 123.
                numZoom.Value = (decimal)Math.Round(Pane.ZoomFactor * 100);
                numCols.Value = Pane.PageColumns;
                numRows.Value = Pane.PageRows;
                // Wide stays unchecked when the document has no wide pages, even if the pane's
                // WideLayout is on.
                chkWide.Checked = Pane.WideLayout && Pane.HasWidePages;
                chkFacing.Checked = Pane.FacingPages;
                chkContinuous.Checked = Pane.Continuous;
                rbt100.Checked = zm == FlexViewerZoomMode.ActualSize;
                rbtPageWidth.Checked = zm == FlexViewerZoomMode.PageWidth;
                rbtWholePage.Checked = zm == FlexViewerZoomMode.WholePage;
                rbtCustom.Checked = zm == FlexViewerZoomMode.Custom;
                switch (Pane.RotateView)
                {
                    case FlexViewerRotateView.NoRotation:
                        cbRotateView.SelectedIndex = 0;
                        break;
                    case FlexViewerRotateView.Rotation90Clockwise:
                        cbRotateView.SelectedIndex = 1;
                        break;
                    case FlexViewerRotateView.Rotation90CounterClockwise:
                        cbRotateView.SelectedIndex = 2;
                        break;
                    case FlexViewerRotateView.Rotation180:
                        cbRotateView.SelectedIndex = 3;
                        break;
                }

                bool paginated = Pane.Paginated;
                // Zoom percent is editable only in Custom and ActualSize modes. Non-paginated
                // content disables rotation, facing, continuous, columns and rows, and columns or
                // rows are also disabled while FacingPages or Continuous is set.
                numZoom.Enabled = zm == FlexViewerZoomMode.Custom || zm == FlexViewerZoomMode.ActualSize;
                cbRotateView.Enabled = paginated;
                numCols.Enabled = paginated && !Pane.FacingPages;
                numRows.Enabled = paginated && !Pane.Continuous;
                chkWide.Enabled = Pane.HasWidePages;
                chkFacing.Enabled = paginated;
                chkContinuous.Enabled = paginated;
            }
            finally
            {
                Updating = false;
            }
        }
        #endregion misc

        #region Windows Form Designer generated code
        private System.ComponentModel.IContainer components = null;
        private NumericUpDown numZoom;
        private Label label1;
        private RadioButton rbt100;
        private RadioButton rbtPageWidth;
        private RadioButton rbtWholePage;
        private GroupBox groupBox1;
        private NumericUpDown numRows;
        private Label label2;
        private Label label3;
        private NumericUpDown numCols;
        private CheckBox chkContinuous;
        private CheckBox chkWide;
        private CheckBox chkFacing;
        private ComboBox cbRotateView;
        private Button btnOk;
        private RadioButton rbtCustom;

        /// <summary>
        /// The components container is never assigned here, so the check skips it; base.Dispose
        /// still disposes the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// numZoom steps by 5, and numRows and numCols start at 1 with a minimum of 1. The four
        /// radio buttons share groupBox1, so checking one unchecks the others.
        /// </summary>
        private void InitializeComponent()
        {
            this.numZoom = new NumericUpDown();
            this.label1 = new Label();
            this.rbt100 = new RadioButton();
            this.rbtPageWidth = new RadioButton();
            this.rbtWholePage = new RadioButton();
            this.groupBox1 = new GroupBox();
            this.rbtCustom = new RadioButton();
            this.numRows = new NumericUpDown();
            this.label2 = new Label();
            this.label3 = new Label();
            this.numCols = new NumericUpDown();
            this.chkContinuous = new CheckBox();
            this.chkWide = new CheckBox();
            this.chkFacing = new CheckBox();
            this.cbRotateView = new ComboBox();
            this.btnOk = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.numZoom)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numRows)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numCols)).BeginInit();
            this.SuspendLayout();
            // 
            // numZoom
            // 
            this.numZoom.Increment = new decimal(new int[] { 5, 0, 0, 0 });
            this.numZoom.Location = new Point(104, 163);
            this.numZoom.Name = "numZoom";
            this.numZoom.Size = new Size(52, 20);
            this.numZoom.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(15, 165);
            this.label1.Name = "label1";
            this.label1.Size = new Size(51, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Zoom % :";
            // 
            // rbt100
            // 
            this.rbt100.AutoSize = true;
            this.rbt100.Location = new Point(6, 21);
            this.rbt100.Name = "rbt100";
            this.rbt100.Size = new Size(78, 17);
            this.rbt100.TabIndex = 0;
            this.rbt100.TabStop = true;
            this.rbt100.Text = "Actual Size";
            this.rbt100.UseVisualStyleBackColor = true;
            // 
            // rbtPageWidth
            // 
            this.rbtPageWidth.AutoSize = true;
            this.rbtPageWidth.Location = new Point(6, 49);
            this.rbtPageWidth.Name = "rbtPageWidth";
            this.rbtPageWidth.Size = new Size(81, 17);
            this.rbtPageWidth.TabIndex = 1;
            this.rbtPageWidth.TabStop = true;
            this.rbtPageWidth.Text = "Page Width";
            this.rbtPageWidth.UseVisualStyleBackColor = true;
            // 
            // rbtWholePage
            // 
            this.rbtWholePage.AutoSize = true;
            this.rbtWholePage.Location = new Point(6, 77);
            this.rbtWholePage.Name = "rbtWholePage";
            this.rbtWholePage.Size = new Size(84, 17);
            this.rbtWholePage.TabIndex = 2;
            this.rbtWholePage.TabStop = true;
            this.rbtWholePage.Text = "Whole Page";
            this.rbtWholePage.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rbtCustom);
            this.groupBox1.Controls.Add(this.rbtWholePage);
            this.groupBox1.Controls.Add(this.rbtPageWidth);
            this.groupBox1.Controls.Add(this.rbt100);
            this.groupBox1.Location = new Point(12, 13);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(144, 133);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Auto Zoom";
            // 
            // rbtCustom
            // 
            this.rbtCustom.AutoSize = true;
            this.rbtCustom.Location = new Point(6, 105);
            this.rbtCustom.Name = "rbtCustom";
            this.rbtCustom.Size = new Size(60, 17);
            this.rbtCustom.TabIndex = 3;
            this.rbtCustom.TabStop = true;
            this.rbtCustom.Text = "Custom";
            this.rbtCustom.UseVisualStyleBackColor = true;
            // 
            // numRows
            // 
            this.numRows.Location = new Point(364, 129);
            this.numRows.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numRows.Name = "numRows";
            this.numRows.Size = new Size(50, 20);
            this.numRows.TabIndex = 10;
            this.numRows.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(171, 131);
            this.label2.Name = "label2";
            this.label2.Size = new Size(65, 13);
            this.label2.TabIndex = 9;
            this.label2.Text = "Page Rows:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(171, 108);
            this.label3.Name = "label3";
            this.label3.Size = new Size(78, 13);
            this.label3.TabIndex = 7;
            this.label3.Text = "Page Columns:";
            // 
            // numCols
            // 
            this.numCols.Location = new Point(364, 106);
            this.numCols.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numCols.Name = "numCols";
            this.numCols.Size = new Size(50, 20);
            this.numCols.TabIndex = 8;
            this.numCols.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // chkContinuous
            // 
            this.chkContinuous.AutoSize = true;
            this.chkContinuous.Location = new Point(174, 82);
            this.chkContinuous.Name = "chkContinuous";
            this.chkContinuous.Size = new Size(79, 17);
            this.chkContinuous.TabIndex = 6;
            this.chkContinuous.Text = "Continuous";
            this.chkContinuous.UseVisualStyleBackColor = true;
            // 
            // chkWide
            // 
            this.chkWide.AutoSize = true;
            this.chkWide.Location = new Point(174, 39);
            this.chkWide.Name = "chkWide";
            this.chkWide.Size = new Size(137, 17);
            this.chkWide.TabIndex = 4;
            this.chkWide.Text = "Wide Layout by Default";
            this.chkWide.UseVisualStyleBackColor = true;
            // 
            // chkFacing
            // 
            this.chkFacing.AutoSize = true;
            this.chkFacing.Location = new Point(174, 61);
            this.chkFacing.Name = "chkFacing";
            this.chkFacing.Size = new Size(168, 17);
            this.chkFacing.TabIndex = 5;
            this.chkFacing.Text = "Facing Pages, Cover on Right";
            this.chkFacing.UseVisualStyleBackColor = true;
            // 
            // cbRotateView
            // 
            this.cbRotateView.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbRotateView.Location = new Point(174, 11);
            this.cbRotateView.Name = "cbRotateView";
            this.cbRotateView.Size = new Size(241, 21);
            this.cbRotateView.TabIndex = 3;
            // 
            // btnOk
            // 
            this.btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOk.DialogResult = DialogResult.Cancel;
            this.btnOk.Location = new Point(351, 162);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(65, 23);
            this.btnOk.TabIndex = 11;
            this.btnOk.Text = "&Close";
            this.btnOk.UseVisualStyleBackColor = true;
            // 
            // ZoomDialog
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnOk;
            this.ClientSize = new Size(429, 197);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.cbRotateView);
            this.Controls.Add(this.chkWide);
            this.Controls.Add(this.chkFacing);
            this.Controls.Add(this.chkContinuous);
            this.Controls.Add(this.numCols);
            this.Controls.Add(this.numRows);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.numZoom);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Name = "ZoomDialog";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Zoom";
            ((System.ComponentModel.ISupportInitialize)(this.numZoom)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numRows)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numCols)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
