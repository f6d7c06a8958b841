/*
 * Drop-down form for editing a fill. An opaque checkbox and Simple, Gradient and Pattern radios
 * choose the fill kind, two color editors and a swap button set the colors, and a multi-column
 * list box shows one 64x64 preview for each gradient or hatch style. UpdateFills rebuilds the
 * previews whenever the kind or the colors change. Picking a preview records that style and closes
 * the form. Color edits are also pushed straight into an AxisEditor target. ShowPicker shows the
 * form modally, and the caller reads the results through the public properties after it returns.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Drawing.Design;

using C1.Win.DorviRoBase;
using C1.Util.Styles;
using C1.Util.Localization;

namespace C1.Win.DorviRo.Designer
{
	internal class FillPickerForm : DropDownForm
	{
	    ValueEditor btnColor1;
        ValueEditor btnColor2;
	    Button btnSwap;
        ImageListBox lbFills;
        internal RadioButton SimpleRadio;
	    internal RadioButton GradientRadio;
	    internal RadioButton PatternRadio;
        ImageList imageList;
	    System.ComponentModel.IContainer components;

		GradientStyleEnum gradientStyle = GradientStyleEnum.None;
	    HatchStyleEnum hatchStyle = HatchStyleEnum.None;
        internal CheckBox OpaqueCheck;

	    /// <summary>
	    /// Set while UpdateFills rebuilds the list, because assigning SelectedItem there raises
	    /// SelectedIndexChanged, and the handler would otherwise treat it as a user pick and close
	    /// the form.
	    /// </summary>
	    bool _updating = false;
        private Control _target = null;

        #region Public Interface

        public Color Color1
        {
            get { return this.btnColor1.Color; }
            set { this.btnColor1.Color = value; }
        }
        public Color Color2
        {
            get { return this.btnColor2.Color; }
            set { this.btnColor2.Color = value; }
        }
        public GradientStyleEnum GradientStyle
        {
            get { return gradientStyle; }
            set { gradientStyle = value; }
        }
        public HatchStyleEnum HathcStyle
        {
            get { return hatchStyle; }
            set { hatchStyle = value; }
        }
        public bool Opaque
        {
            get { return this.OpaqueCheck.Checked; }
            set { this.OpaqueCheck.Checked = value; }
        }

        #endregion 

	    /// <summary>
	    /// Rebuilds the preview list for the checked radio, so it must run again after any change
	    /// of colors or fill kind.
	    /// </summary>
	    void UpdateFills()
	    {
		    // With no radio checked (for example, all of them cleared for a texture fill), nothing
		    // is shown or rebuilt.
		    if (!(this.SimpleRadio.Checked || this.GradientRadio.Checked || this.PatternRadio.Checked))
		    {
			    return;
		    }

            _updating = true;

		    if (this.SimpleRadio.Checked)
		    {
			    // A simple fill uses only the first color, so the list, the second color editor
			    // and the swap button are hidden and the previews are not built.
			    lbFills.Visible = false;
			    btnColor2.Visible = false;
                this.btnSwap.Visible = false;

			    _updating = false;
			    return;
		    }

		    lbFills.Visible = true;
            btnColor2.Visible = true;
            this.btnSwap.Visible = true;

		    // An empty color would give blank previews, so white and black are used as the
		    // defaults for the two colors.
		    if (Color1.IsEmpty)
		    {
                Color1 = Color.White;
		    }

		    if (Color2.IsEmpty)
		    {
				Color2 = Color.Black;
		    }

		    imageList.Images.Clear();
		    lbFills.BeginUpdate();
		    lbFills.Items.Clear();

		    if (this.GradientRadio.Checked)
		    {
			    Array arrStyles = Enum.GetValues(typeof(GradientStyleEnum));

			    foreach (GradientStyleEnum style in arrStyles)
			    {
				    if (style != GradientStyleEnum.None)
				    {
					    // Each preview bitmap takes its size from imageList.ImageSize, which is
					    // 64x64 as set in InitializeComponent.
					    Bitmap bitmap = new Bitmap(imageList.ImageSize.Width, imageList.ImageSize.Height);
					    Rectangle rect = new Rectangle(Point.Empty, bitmap.Size);

					    Brush brush = C1.Win.DorviRoBase.ChartDrawing.CreateBrush(Color1, Color2, rect, (C1.Util.Styles.GradientStyleEnum)style);
					    Graphics gr = Graphics.FromImage(bitmap);
					    gr.FillRectangle(brush, rect);
					    gr.Dispose();

					    if (brush != null)
					    {
						    brush.Dispose();
					    }

					    imageList.Images.Add(bitmap);
					    // Images and items are added in the same order, so item i is drawn with
					    // image i, and the item is the enum value itself, so SelectedItem can be
					    // cast straight back to the style.
					    lbFills.Items.Add(style);
				    }
			    }

				// Restores the current choice as the list selection; _updating keeps this from
				// closing the form.
				if (gradientStyle != GradientStyleEnum.None)
				{
					lbFills.SelectedItem = gradientStyle;
				}
		    }
		    else if (this.PatternRadio.Checked)
		    {
			    Array arrStyles = Enum.GetValues(typeof(HatchStyleEnum));

			    foreach (HatchStyleEnum style in arrStyles)
			    {
				    if (style != HatchStyleEnum.None)
				    {
					    Bitmap bitmap = new Bitmap(imageList.ImageSize.Width, imageList.ImageSize.Height);
					    Rectangle rect = new Rectangle(Point.Empty, bitmap.Size);

					    Brush brush = new System.Drawing.Drawing2D.HatchBrush((System.Drawing.Drawing2D.HatchStyle)style, Color2, Color1);
					    Graphics gr = Graphics.FromImage(bitmap);
					    gr.FillRectangle(brush, rect);
					    gr.Dispose();

					    if (brush != null)
					    {
						    brush.Dispose();
					    }

					    imageList.Images.Add(bitmap);
					    lbFills.Items.Add(style);
				    }

				    if (hatchStyle != HatchStyleEnum.None)
				    {
					    lbFills.SelectedItem = hatchStyle;
				    }
			    }
		    }

		    lbFills.EndUpdate();

		    _updating = false;
	    }

    	internal FillPickerForm(Control target) : base(target)
        {
            // Required for Windows Form Designer support
            InitializeComponent();

            // Shrink the height by one line of text
            Size = new Size(Size.Width, Size.Height - Font.Height);

            // Adjust the selection form position & find the target 
            if (target != null)
            {
                // The form is placed below the target control, and only a non-null target is kept
                // for the live updates in btnColor_Click.
                ChartDesignerUtilities.PositionFormBelowControl(target, this);
                _target = target;
            }

            ApplyCaptionLayout();
            
            // Localize! 
            C1.Util.Localization.LocalizationManager.ApplyLocalization(this, components);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if (disposing && components != null) 
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        #region Win Designer Code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
		    this.Font = new Font("Tahoma", 8.0F);
		    this.components = new System.ComponentModel.Container();
		    this.SimpleRadio = new System.Windows.Forms.RadioButton();
		    this.GradientRadio = new System.Windows.Forms.RadioButton();
		    this.PatternRadio = new System.Windows.Forms.RadioButton();
		    this.lbFills = new ImageListBox();
		    this.imageList = new System.Windows.Forms.ImageList(this.components);
		    this.btnColor1 = new ValueEditor();
		    this.btnColor2 = new ValueEditor();
            this.btnSwap = new System.Windows.Forms.Button();
            this.OpaqueCheck = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // SimpleRadio
            // 
            this.SimpleRadio.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.SimpleRadio.Location = new System.Drawing.Point(72, 4);
            this.SimpleRadio.Name = "rbSimple";
            this.SimpleRadio.Size = new System.Drawing.Size(64, 20);
            this.SimpleRadio.TabIndex = 0;
            this.SimpleRadio.Text = "Simple";
            this.SimpleRadio.CheckedChanged += new System.EventHandler(this.Common_CheckedChanged);
            // 
            // GradientRadio
            // 
            this.GradientRadio.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.GradientRadio.Location = new System.Drawing.Point(136, 4);
            this.GradientRadio.Name = "rbGradient";
            this.GradientRadio.Size = new System.Drawing.Size(90, 20);
            this.GradientRadio.TabIndex = 1;
            this.GradientRadio.Text = "Gradient";
            this.GradientRadio.CheckedChanged += new System.EventHandler(this.Common_CheckedChanged);
            // 
            // PatternRadio
            // 
            this.PatternRadio.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.PatternRadio.Location = new System.Drawing.Point(226, 4);
            this.PatternRadio.Name = "rbPattern";
            this.PatternRadio.Size = new System.Drawing.Size(64, 20);
            this.PatternRadio.TabIndex = 2;
            this.PatternRadio.Text = "Pattern";
            this.PatternRadio.CheckedChanged += new System.EventHandler(this.Common_CheckedChanged);
            // 
            // lbFills
            // 
            this.lbFills.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lbFills.ColumnWidth = 72;
            this.lbFills.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.lbFills.SetImageList(this.imageList);
            this.lbFills.IntegralHeight = false;
            this.lbFills.ItemHeight = 72;
            this.lbFills.Location = new System.Drawing.Point(8, 64);
            this.lbFills.MultiColumn = true;
            this.lbFills.Name = "lbFills";
            this.lbFills.Size = new System.Drawing.Size(272, 168);
            this.lbFills.TabIndex = 3;
            this.lbFills.SelectedIndexChanged += new System.EventHandler(this.lbFills_SelectedIndexChanged);
            // 
            // imageList
            // 
            this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
            this.imageList.ImageSize = new System.Drawing.Size(64, 64);
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // btnColor1
            // 
            this.btnColor1.Color = System.Drawing.Color.Red;
            this.btnColor1.Location = new System.Drawing.Point(8, 34);
            this.btnColor1.Name = "btnColor1";
            this.btnColor1.Size = new System.Drawing.Size(100, 22);
            this.btnColor1.TabIndex = 4;
            this.btnColor1.Text = "Color1";
            this.btnColor1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnColor1.Click += new System.EventHandler(this.btnColor_Click);
            // 
            // btnColor2
            // 
            this.btnColor2.Color = System.Drawing.Color.Red;
            this.btnColor2.Location = new System.Drawing.Point(180, 34);
            this.btnColor2.Name = "btnColor2";
            this.btnColor2.Size = new System.Drawing.Size(100, 22);
            this.btnColor2.TabIndex = 5;
            this.btnColor2.Text = "Color2";
            this.btnColor2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnColor2.Click += new System.EventHandler(this.btnColor_Click);
            // 
            // btnSwap
            // 
            this.btnSwap.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSwap.Location = new System.Drawing.Point(115, 34);
            this.btnSwap.Name = "btnSwap";
            this.btnSwap.Size = new System.Drawing.Size(58, 22);
            this.btnSwap.TabIndex = 6;
            this.btnSwap.Text = "Swap";
            this.btnSwap.Click += new System.EventHandler(this.btnSwap_Click);
            // 
            // OpaqueCheck
            // 
            this.OpaqueCheck.Location = new System.Drawing.Point(8, 4);
            this.OpaqueCheck.Name = "cbOpaque";
            this.OpaqueCheck.Size = new System.Drawing.Size(64, 20);
            this.OpaqueCheck.TabIndex = 7;
            this.OpaqueCheck.Text = "Opaque";
            this.OpaqueCheck.CheckedChanged += new System.EventHandler(this.cbOpaque_CheckedChanged);
            // 
            // FillPickerForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(274, 242);
            this.ControlBox = false;
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.OpaqueCheck,
            this.btnSwap,
            this.btnColor2,
            this.btnColor1,
            this.lbFills,
            this.PatternRadio,
            this.GradientRadio,
            this.SimpleRadio});
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MinimumSize = new System.Drawing.Size(300, 248);
            this.Name = "FillPickerForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Load += new System.EventHandler(this.FillPickerForm_Load);
            this.ResumeLayout(false);

		}
		#endregion

        #region Form Logic

        public DialogResult ShowPicker()
        {
            // ShowAndWait returns only after the form closes, so the fields below already hold the
            // user's final choice.
            ShowAndWait();

		    // A simple fill has no gradient or hatch, so both are reset here, even if a style was
		    // chosen before switching to Simple.
		    if (this.SimpleRadio.Checked)
		    {
			    this.hatchStyle = HatchStyleEnum.None;
			    gradientStyle = GradientStyleEnum.None;
		    }

			return this.DialogResult;
        }

        protected override bool CanClose
        {
            // The form stays open while either color editor's own drop-down is open, so picking a
            // color does not dismiss the whole picker.
            get { return btnColor1.IsOpen() == false && btnColor2.IsOpen() == false; }
        }

        private void btnColor_Click(object sender, System.EventArgs e)
		{
		    // Previews depend on both colors, so they are rebuilt after a color edit.
		    UpdateFills();

			// When opened from an AxisEditor, every current value is copied into it and it is
			// repainted, so its swatch shows the edit before the picker closes.
			AxisEditor target = _target as AxisEditor;
			if (target != null)
			{
				target.SetColor1(Color1);
				target.SetColor2(Color2);
				target.SetFilled(Opaque);
				target.SetGradientStyle(GradientStyle);
				target.SetHatchStyle(HathcStyle);
				target.Invalidate();
			}
		}

        private void lbFills_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Ignores selection changes made by UpdateFills itself.
			if (_updating)
			{
				return;
			}

            if (lbFills.Items.Count > 0 && lbFills.SelectedIndex >= 0)
            {
                // Only the style that belongs to the checked radio is kept and the other is reset
                // to None, so at most one of the two styles is non-None afterwards.
                if (GradientRadio.Checked)
                {
					gradientStyle = (GradientStyleEnum)lbFills.SelectedItem;
                }
                else
                {
					gradientStyle = GradientStyleEnum.None;
                }

				if (PatternRadio.Checked)
				{
					hatchStyle = (HatchStyleEnum)lbFills.SelectedItem;
				}
				else
				{
					hatchStyle = HatchStyleEnum.None;
				}

                // Choosing a preview completes the pick and closes the form, which returns control
                // to ShowPicker.
                Close();
            }
		}

        private void FillPickerForm_Load(object sender, System.EventArgs e)
		{
			// Applies the enable and visibility rules for the initial opaque value before a radio
			// is chosen.
			this.cbOpaque_CheckedChanged(this, new EventArgs());
			// Gradient wins over hatch when both are set. Checking a radio fires
			// Common_CheckedChanged, which already calls UpdateFills.
			if (gradientStyle != GradientStyleEnum.None)
			{
				GradientRadio.Checked = true;
			}
			else if (hatchStyle != HatchStyleEnum.None)
			{
				PatternRadio.Checked = true;
			}
			else
			{
				SimpleRadio.Checked = true;
			}

            UpdateFills();

		}

		private void Common_CheckedChanged(object sender, System.EventArgs e)
		{
			RadioButton rb = sender as RadioButton;

			// CheckedChanged fires for the radio that loses its check as well as for the one that
			// gains it, so only the newly checked radio acts.
			if (rb != null && rb.Checked)
			{
				// Simple is recognized by the Name "rbSimple" given in InitializeComponent, so
				// that name and this check must change together.
				if (rb.Name == "rbSimple")
				{
					gradientStyle = GradientStyleEnum.None;
					hatchStyle = HatchStyleEnum.None;
				}

				UpdateFills();
			}
		}

		private void btnSwap_Click(object sender, System.EventArgs e)
		{
			// Swapping equal colors would change nothing, so the previews are rebuilt only when
			// the colors differ.
			if (Color1 != Color2)
			{
				Color color = Color1;
				Color1 = Color2;
				Color2 = color;

				UpdateFills();
			}
		}

		private void cbOpaque_CheckedChanged(object sender, System.EventArgs e)
		{
			// When checked, all controls are re-enabled, but the list, the second color and the
			// swap button come back only when the fill kind is not Simple.
			if (OpaqueCheck.Checked)
			{
				SimpleRadio.Enabled = true;
				GradientRadio.Enabled = true;
				PatternRadio.Enabled = true;
				btnColor1.Enabled = true;

				if (!SimpleRadio.Checked)
				{
					lbFills.Visible = true;
					btnColor2.Enabled = true;
					btnSwap.Enabled = true;
				}
			}
			else
			{
				SimpleRadio.Enabled = false;
				GradientRadio.Enabled = false;
				PatternRadio.Enabled = false;
				btnColor1.Enabled = false;
				lbFills.Visible = false;
				btnColor2.Enabled = false;
				btnSwap.Enabled = false;
			}
		}

        #endregion

	} // FillPickerForm
}
