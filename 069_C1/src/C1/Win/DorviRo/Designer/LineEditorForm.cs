/*
 * A small dialog that edits a line's color, width and pattern through three picker controls, with
 * a preview button at the top that draws a sample line and closes the form when clicked. The
 * public properties read and write the pickers directly, so values set before ShowEditor become
 * the initial selections and values read afterwards give the user's choice. Any picker click
 * repaints the preview, and CanClose refuses to close while a picker popup is open.
 */
namespace C1.Win.DorviRo.Designer
{
    using System;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Drawing.Drawing2D;
    using System.Resources;
    using System.Windows.Forms;

    internal class LineEditorForm : EditorFormBase
    {
        private LinePatternComboBox btnLinePattern;
        private ColorButton btnLineColor;
        private LineWidthComboBox btnLineWidth;
        private Button previewButton;
        private System.ComponentModel.Container components;

        internal LineEditorForm(Control owner) : base(owner)
        {
            this.InitializeComponent();
            // After layout, the height is reduced by one font height; the form is then placed
            // below the owner when one is given.
            this.Size = new Size(this.Size.Width, this.Size.Height - this.FontHeight);
            if (owner != null)
            {
                ChartImageHelper.PositionFormBelowControl(owner, this);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.btnLinePattern = new LinePatternComboBox();
            this.btnLineColor = new ColorButton();
            this.btnLineWidth = new LineWidthComboBox();
            this.previewButton = new Button();
            this.SuspendLayout();
            this.btnLinePattern.FlatStyle = FlatStyle.Flat;
            this.btnLinePattern.Location = new Point(8, 0x58);
            this.btnLinePattern.Name = "btnLinePattern";
            this.btnLinePattern.Size = new Size(0x68, 0x17);
            this.btnLinePattern.TabIndex = 5;
            this.btnLinePattern.Text = "Pattern";
            this.btnLinePattern.TextAlign = ContentAlignment.MiddleLeft;
            ((IBindable)this.btnLinePattern).Bind(null);
            this.btnLinePattern.Click += new EventHandler(this.Option_Click);
            this.btnLineColor.SetColor(Color.Red);
            this.btnLineColor.FlatStyle = FlatStyle.Flat;
            this.btnLineColor.Location = new Point(8, 0x38);
            this.btnLineColor.Name = "btnLineColor";
            this.btnLineColor.Size = new Size(0x68, 0x17);
            this.btnLineColor.TabIndex = 3;
            this.btnLineColor.Text = "Color";
            this.btnLineColor.TextAlign = ContentAlignment.MiddleLeft;
            this.btnLineColor.Click += new EventHandler(this.Option_Click);
            this.btnLineWidth.FlatStyle = FlatStyle.Flat;
            this.btnLineWidth.Location = new Point(8, 120);
            this.btnLineWidth.Name = "btnLineWidth";
            this.btnLineWidth.Size = new Size(0x68, 0x17);
            this.btnLineWidth.TabIndex = 4;
            this.btnLineWidth.Text = "Width";
            this.btnLineWidth.TextAlign = ContentAlignment.MiddleLeft;
            ((IBindable)this.btnLineWidth).Bind(null);
            this.btnLineWidth.Click += new EventHandler(this.Option_Click);
            this.previewButton.FlatStyle = FlatStyle.Popup;
            this.previewButton.Location = new Point(8, 8);
            this.previewButton.Name = "button1";
            this.previewButton.Size = new Size(0x68, 40);
            this.previewButton.TabIndex = 8;
            this.previewButton.Click += new EventHandler(this.PreviewButton_Click);
            this.previewButton.Paint += new PaintEventHandler(this.PreviewButton_Paint);
            base.AutoScaleBaseSize = new Size(5, 13);
            this.ClientSize = new Size(120, 150);
            this.ControlBox = false;
            Control.ControlCollection controls = this.Controls;
            Control[] controlArray = new Control[4];
            controlArray[0] = this.previewButton;
            controlArray[1] = this.btnLinePattern;
            controlArray[2] = this.btnLineColor;
            controlArray[3] = this.btnLineWidth;
            controls.AddRange(controlArray);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MinimumSize = new Size(0x7a, 0x98);
            this.Name = "LineEditorForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.Manual;
            base.ResumeLayout(false);
        }

        protected override bool CanClose
        {
            get
            {
                // All three pickers must have their popups closed, and the base class must also
                // allow closing.
                return ((((btnLineColor.IsPopupOpen() == false) && (btnLinePattern.IsPopupOpen() == false)) && (btnLineWidth.IsPopupOpen() == false)) && base.CanClose);
            }
        }

        public DialogResult ShowEditor()
        {
            return this.ShowEditorDialog();
        }

        private void Option_Click(object sender, EventArgs e)
        {
            previewButton.Invalidate();
        }

        public Color LineColor
        {
            get
            {
                return btnLineColor.GetColor();
            }
            set
            {
                btnLineColor.SetColor(value);
            }
        }

        public int LineWidth
        {
            get
            {
                return (int) btnLineWidth.GetSelectedItem();
            }
            set
            {
                btnLineWidth.SetSelectedItem(value);
            }
        }

        public LinePatternEnum LinePattern
        {
            get
            {
                // A missing pattern selection is reported as None, which makes the preview draw
                // nothing.
                if (btnLinePattern.GetSelectedItem() != null)
                {
                    return (LinePatternEnum) btnLinePattern.GetSelectedItem();
                }
                return LinePatternEnum.None;
            }
            set
            {
                btnLinePattern.SetSelectedItem(value);
            }
        }

        private void PreviewButton_Paint(object sender, PaintEventArgs e)
        {
            if (LinePattern != LinePatternEnum.None)
            {
                Pen pen = new Pen(LineColor, (float) LineWidth);
                // The cast relies on LinePatternEnum values numerically matching DashStyle
                // members.
                pen.DashStyle = (DashStyle) LinePattern;
                int middleY;
                // The line is drawn across the vertical middle, inset 5 pixels at each end: at the
                // designed 104×40 size it runs from x = 5 to x = 99 at y = 20.
                middleY = previewButton.ClientRectangle.Y + (previewButton.ClientRectangle.Height / 2);
                e.Graphics.DrawLine(pen, (int) (previewButton.ClientRectangle.Left + 5), middleY, (int) (previewButton.ClientRectangle.Right - 5), middleY);
                pen.Dispose();
            }
        }

        private void PreviewButton_Click(object sender, EventArgs e)
        {
            // Clicking the preview accepts the settings by closing the form.
            this.Close();
        }
    }
}
