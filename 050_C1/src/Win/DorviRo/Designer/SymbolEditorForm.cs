/*
 * Provides a small panel for editing a symbol's fill color, shape, size and optional outline color
 * and width, and exposes each value as a property that reads or writes its control directly. Every
 * picker click and number change repaints the sample button, which draws a live preview, and
 * clicking the sample closes the form. An empty OutlineColor stands for "no outline" throughout.
 * On load the outline check box is set from OutlineColor, so callers set the properties before
 * showing the form.
 */
#region Using directives
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Util.Win;
#endregion

namespace C1.Win.DorviRo.Designer
{
    internal class SymbolEditorForm : PanelForm
    {
        private ColorPicker								btnColor;
		private CheckBox								cbOutline;
		private ColorPicker								btnOutlineColor;
		private Label label1;
		private SymbolShapeButton btnShape;
		private Button btnSample;
		private NumericUpDown udSize;
		private NumericUpDown udOutlineWidth;
		private Label lblOutlineWidth;
        private System.ComponentModel.Container			components = null;

		// for internal use
        internal SymbolEditorForm(Control owner) : base(owner)
		{
			InitializeComponent();
            
			Size = new Size(Size.Width, Size.Height - this.FontHeight);

			if (owner != null)
				Utils.PlaceForm(owner, this);

            AdjustDropDownControls();
            C1.Util.Localization.C1Localizer.LocalizeForm(this, components);
        }

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) {
					components.Dispose();
                }
			}
			base.Dispose( disposing );
		}

		#region Properties
		public Color Color {
			get { return this.btnColor.Color; }
			set { this.btnColor.Color = value; }
		}
        public Color OutlineColor {
			get { return this.btnOutlineColor.Color; }
			set { this.btnOutlineColor.Color = value; }
		}
        public int SymbolSize {
			get { return (int)this.udSize.Value; }
			set { this.udSize.Value = (decimal)value; }
		}
        public int OutlineWidth {
			get { return (int)this.udOutlineWidth.Value; }
			set { this.udOutlineWidth.Value = (decimal)value; }
		}
        public SymbolShapeEnum Shape {
            // A null shape value reads as None, and the sample then draws nothing.
            get { return this.btnShape.Value == null ? SymbolShapeEnum.None : (SymbolShapeEnum)this.btnShape.Value; }
			set { this.btnShape.Value = value; }
		}
		#endregion

        #region InitializeComponent
        private void InitializeComponent()
		{
            this.btnColor = new ColorPicker();
            this.cbOutline = new System.Windows.Forms.CheckBox();
            this.btnOutlineColor = new ColorPicker();
            this.btnSample = new System.Windows.Forms.Button();
            this.udSize = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.btnShape = new C1.Win.DorviRo.Designer.SymbolShapeButton();
            this.lblOutlineWidth = new System.Windows.Forms.Label();
            this.udOutlineWidth = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.udSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udOutlineWidth)).BeginInit();
            this.SuspendLayout();
            // 
            // btnColor
            // 
            this.btnColor.Color = System.Drawing.Color.Red;
            this.btnColor.Location = new System.Drawing.Point(8, 62);
            this.btnColor.Name = "btnColor";
            this.btnColor.Size = new System.Drawing.Size(96, 22);
            this.btnColor.TabIndex = 4;
            this.btnColor.Text = "Color";
            this.btnColor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnColor.Click += new System.EventHandler(this.btnShape_Click);
            // 
            // cbOutline
            // 
            this.cbOutline.Location = new System.Drawing.Point(8, 144);
            this.cbOutline.Name = "cbOutline";
            this.cbOutline.Size = new System.Drawing.Size(80, 20);
            this.cbOutline.TabIndex = 5;
            this.cbOutline.Text = "Outline";
            this.cbOutline.CheckedChanged += new System.EventHandler(this.cbOutline_CheckedChanged);
            // 
            // btnOutlineColor
            // 
            this.btnOutlineColor.Color = System.Drawing.Color.Red;
            this.btnOutlineColor.Location = new System.Drawing.Point(8, 166);
            this.btnOutlineColor.Name = "btnOutlineColor";
            this.btnOutlineColor.Size = new System.Drawing.Size(96, 22);
            this.btnOutlineColor.TabIndex = 6;
            this.btnOutlineColor.Text = "Color";
            this.btnOutlineColor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnOutlineColor.Click += new System.EventHandler(this.btnShape_Click);
            // 
            // btnSample
            // 
            this.btnSample.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnSample.Location = new System.Drawing.Point(8, 8);
            this.btnSample.Name = "btnSample";
            this.btnSample.Size = new System.Drawing.Size(96, 48);
            this.btnSample.TabIndex = 7;
            this.btnSample.Click += new System.EventHandler(this.btnSample_Click);
            this.btnSample.Paint += new System.Windows.Forms.PaintEventHandler(this.btnSample_Paint);
            // 
            // udSize
            // 
            this.udSize.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.udSize.Location = new System.Drawing.Point(64, 114);
            this.udSize.Name = "udSize";
            this.udSize.Size = new System.Drawing.Size(40, 20);
            this.udSize.TabIndex = 8;
            this.udSize.ValueChanged += new System.EventHandler(this.btnShape_Click);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 114);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(48, 20);
            this.label1.TabIndex = 9;
            this.label1.Text = "Size:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnShape
            // 
            this.btnShape.Location = new System.Drawing.Point(8, 88);
            this.btnShape.Name = "btnShape";
            this.btnShape.Size = new System.Drawing.Size(96, 22);
            this.btnShape.TabIndex = 10;
            this.btnShape.Text = "Shape";
            this.btnShape.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnShape.Value = null;
            this.btnShape.Click += new System.EventHandler(this.btnShape_Click);
            // 
            // lblOutlineWidth
            // 
            this.lblOutlineWidth.Location = new System.Drawing.Point(8, 192);
            this.lblOutlineWidth.Name = "lblOutlineWidth";
            this.lblOutlineWidth.Size = new System.Drawing.Size(48, 20);
            this.lblOutlineWidth.TabIndex = 12;
            this.lblOutlineWidth.Text = "Width:";
            this.lblOutlineWidth.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // udOutlineWidth
            // 
            this.udOutlineWidth.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.udOutlineWidth.Location = new System.Drawing.Point(64, 192);
            this.udOutlineWidth.Name = "udOutlineWidth";
            this.udOutlineWidth.Size = new System.Drawing.Size(40, 20);
            this.udOutlineWidth.TabIndex = 11;
            this.udOutlineWidth.ValueChanged += new System.EventHandler(this.btnShape_Click);
            // 
            // SymbolEditorForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(114, 216);
            this.ControlBox = false;
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.lblOutlineWidth,
                                                                          this.udOutlineWidth,
                                                                          this.btnShape,
                                                                          this.label1,
                                                                          this.udSize,
                                                                          this.btnSample,
                                                                          this.btnOutlineColor,
                                                                          this.cbOutline,
                                                                          this.btnColor});
            this.MinimumSize = new System.Drawing.Size(122, 224);
            this.Name = "SymbolEditorForm";
            this.ShowInTaskbar = false;
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Load += new System.EventHandler(this.SymbolEditorForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.udSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udOutlineWidth)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion

		protected override bool CanClose
		{
			get 
			{
				// The form reports that it cannot close while any of the three picker buttons has
				// IsDialog set.
				return !btnColor.IsDialog &&
					!btnOutlineColor.IsDialog &&
					!btnShape.IsDialog;
			}
		}

		#region Public method to show Symbol dialog
		public DialogResult ShowDialog()
		{
			return ShowDialogInternal();
		}
		#endregion

		#region Event handlers
		private void SymbolEditorForm_Load(object sender, System.EventArgs e)
		{
			// Checked starts false, so setting it to false raises no CheckedChanged event. The
			// handler is called directly so that the enabled state of the outline controls matches
			// in every case.
			this.cbOutline.Checked = !OutlineColor.IsEmpty;
			cbOutline_CheckedChanged(this, new EventArgs());
		}

        private void btnSample_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			if (this.Shape != SymbolShapeEnum.None) {
                C1.Win.DorviRoBase.baseSymbolDraw sd = new C1.Win.DorviRoBase.baseSymbolDraw((C1.Win.DorviRoBase.SymbolShapeEnum)this.Shape, Color, SymbolSize);
				if (!OutlineColor.IsEmpty) {
					sd.Color2 = OutlineColor;
					sd.Size2 = OutlineWidth;
				}

				// Only the drawing object is clamped, not the properties, so the preview fits the
				// 96x48 sample. For example, a SymbolSize of 50 draws at 30, and an OutlineWidth
				// of 8 draws at 5.
				if (sd.Size > 30)
					sd.Size = 30;

				if (sd.Size2 > 5)
					sd.Size2 = 5;

				// The symbol is centred in the client area, for example at (48, 24) for a 96x48
				// button.
				sd.Draw(e.Graphics, new PointF(btnSample.ClientRectangle.Location.X + btnSample.ClientRectangle.Width / 2, 
					btnSample.ClientRectangle.Location.Y + btnSample.ClientRectangle.Height / 2));
				sd.Dispose();
			}
		}

		private void btnShape_Click(object sender, System.EventArgs e)
		{
			this.btnSample.Invalidate();
		}

		private void cbOutline_CheckedChanged(object sender, System.EventArgs e)
		{
			this.btnOutlineColor.Enabled = this.udOutlineWidth.Enabled = 
				this.lblOutlineWidth.Enabled = this.cbOutline.Checked;
			if (this.cbOutline.Checked) {
				// Checking the box with no outline color set defaults it to black. Unchecking
				// stores Color.Empty, which Paint and Load read as no outline.
				if (!OutlineColor.IsEmpty)
					this.btnOutlineColor.Color = OutlineColor;
				else
					this.btnOutlineColor.Color = Color.Black;
			}
			else
				this.btnOutlineColor.Color = Color.Empty;
			this.btnSample.Invalidate();
		}

		private void btnSample_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
		#endregion
	}
}
