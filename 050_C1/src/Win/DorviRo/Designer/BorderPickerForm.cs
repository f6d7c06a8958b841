/*
 * Drop-down form for editing a border's style, color, thickness and four corner radii, previewed
 * live on the sample button through AnyBorder. A caller sets the properties, optionally calls
 * setLimits, then shows the form; Load brings captions and enabled states in line with those
 * values. Every value control routes into one handler that repaints the sample and, when same
 * rounding is checked, copies R0 to the other radii, with the update flag blocking the nested
 * events those copies raise. Clicking the sample closes the form.
 */
using System;
using C1.Util.Styles.Borders;

namespace C1.Win.DorviRo.Designer
{
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using C1.Win.DorviRoBase;

	/// <summary>
	/// Drop-down form for editing a border.
	/// </summary>
	internal class BorderPickerForm : PanelForm
	{
		private ColorPicker btnColor;
		private ListButton btnType;
		private System.Windows.Forms.NumericUpDown udThickness;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.NumericUpDown udR2;
		private System.Windows.Forms.NumericUpDown udR0;
		private System.Windows.Forms.NumericUpDown udR1;
		private System.Windows.Forms.NumericUpDown udR3;
		private System.Windows.Forms.Button btnSample;
		private System.Windows.Forms.CheckBox cbSameRounding;
		private System.Windows.Forms.CheckBox cbRounding;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components;
	    private bool update; // Set this to true to supress the update events.

		internal BorderPickerForm(Control owner) : base(owner)
		{
			//
			// Required for Win Form Designer support
			//
			InitializeComponent();

			// On runtime version 1.0 the form is made one font height shorter.
			System.Version ver = System.Environment.Version;
			if (ver.Major == 1 && ver.Minor == 0)
				Size = new Size(Size.Width, Size.Height - FontHeight);

			if (owner != null) 
			{
				baseChartUtils.PlaceForm(owner, this);
			}

			//
			// Fill the dropdown area of the border type button.
			//
			foreach (BorderStyleEnum border in Enum.GetValues(typeof(BorderStyleEnum)))
			{
			    // Empty is left out of the type list, so it can only reach the form through the
			    // BorderStyle setter.
			    if (border != BorderStyleEnum.Empty)
			        btnType.LBItems.Add(border);
			}
			AdjustDropDownControls();
			C1.Util.Localization.C1Localizer.LocalizeForm(this, components);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.udR2 = new System.Windows.Forms.NumericUpDown();
			this.btnColor = new C1.Win.DorviRo.Designer.ColorPicker();
			this.btnType = new C1.Win.DorviRo.Designer.ListButton();
			this.udThickness = new System.Windows.Forms.NumericUpDown();
			this.label1 = new System.Windows.Forms.Label();
			this.udR0 = new System.Windows.Forms.NumericUpDown();
			this.udR1 = new System.Windows.Forms.NumericUpDown();
			this.udR3 = new System.Windows.Forms.NumericUpDown();
			this.btnSample = new System.Windows.Forms.Button();
			this.cbSameRounding = new System.Windows.Forms.CheckBox();
			this.cbRounding = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.udR2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.udThickness)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.udR0)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.udR1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.udR3)).BeginInit();
			this.SuspendLayout();
			// 
			// udR2
			// 
			this.udR2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.udR2.Location = new System.Drawing.Point(144, 208);
			this.udR2.Maximum = new System.Decimal(new int[] {
																 20,
																 0,
																 0,
																 0});
			this.udR2.Name = "udR2";
			this.udR2.Size = new System.Drawing.Size(40, 20);
			this.udR2.TabIndex = 1;
			this.udR2.ValueChanged += new System.EventHandler(this.udThickness_ValueChanged);
			// 
			// btnColor
			// 
			this.btnColor.Location = new System.Drawing.Point(96, 112);
			this.btnColor.Name = "btnColor";
			this.btnColor.Size = new System.Drawing.Size(88, 23);
			this.btnColor.TabIndex = 4;
			this.btnColor.Text = "Color";
			this.btnColor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnColor.Click += new System.EventHandler(this.udThickness_ValueChanged);
			// 
			// btnType
			// 
			this.btnType.Location = new System.Drawing.Point(8, 112);
			this.btnType.Name = "btnType";
			this.btnType.Size = new System.Drawing.Size(80, 23);
			this.btnType.TabIndex = 5;
			this.btnType.Text = "Type";
			this.btnType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnType.Value = null;
			this.btnType.Click += new System.EventHandler(this.btnType_Click);
			// 
			// udThickness
			// 
			this.udThickness.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.udThickness.Location = new System.Drawing.Point(96, 144);
			this.udThickness.Maximum = new System.Decimal(new int[] {
																		100,
																		0,
																		0,
																		0});
			this.udThickness.Minimum = new System.Decimal(new int[] {
																		1,
																		0,
																		0,
																		0});
			this.udThickness.Name = "udThickness";
			this.udThickness.Size = new System.Drawing.Size(40, 20);
			this.udThickness.TabIndex = 6;
			this.udThickness.Value = new System.Decimal(new int[] {
																	  1,
																	  0,
																	  0,
																	  0});
			this.udThickness.ValueChanged += new System.EventHandler(this.udThickness_ValueChanged);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 144);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(56, 20);
			this.label1.TabIndex = 7;
			this.label1.Text = "Thickness";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// udR0
			// 
			this.udR0.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.udR0.Location = new System.Drawing.Point(96, 176);
			this.udR0.Maximum = new System.Decimal(new int[] {
																 20,
																 0,
																 0,
																 0});
			this.udR0.Name = "udR0";
			this.udR0.Size = new System.Drawing.Size(40, 20);
			this.udR0.TabIndex = 8;
			this.udR0.ValueChanged += new System.EventHandler(this.udThickness_ValueChanged);
			// 
			// udR1
			// 
			this.udR1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.udR1.Location = new System.Drawing.Point(144, 176);
			this.udR1.Maximum = new System.Decimal(new int[] {
																 20,
																 0,
																 0,
																 0});
			this.udR1.Name = "udR1";
			this.udR1.Size = new System.Drawing.Size(40, 20);
			this.udR1.TabIndex = 9;
			this.udR1.ValueChanged += new System.EventHandler(this.udThickness_ValueChanged);
			// 
			// udR3
			// 
			this.udR3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.udR3.Location = new System.Drawing.Point(96, 208);
			this.udR3.Maximum = new System.Decimal(new int[] {
																 20,
																 0,
																 0,
																 0});
			this.udR3.Name = "udR3";
			this.udR3.Size = new System.Drawing.Size(40, 20);
			this.udR3.TabIndex = 10;
			this.udR3.ValueChanged += new System.EventHandler(this.udThickness_ValueChanged);
			// 
			// btnSample
			// 
			this.btnSample.Location = new System.Drawing.Point(8, 8);
			this.btnSample.Name = "btnSample";
			this.btnSample.Size = new System.Drawing.Size(176, 96);
			this.btnSample.TabIndex = 11;
			this.btnSample.Text = "Sample border";
			this.btnSample.Click += new System.EventHandler(this.btnSample_Click);
			this.btnSample.Paint += new System.Windows.Forms.PaintEventHandler(this.btnSample_Paint);
			// 
			// cbSameRounding
			// 
			this.cbSameRounding.Location = new System.Drawing.Point(8, 232);
			this.cbSameRounding.Name = "cbSameRounding";
			this.cbSameRounding.Size = new System.Drawing.Size(180, 20);
			this.cbSameRounding.TabIndex = 12;
			this.cbSameRounding.Text = "Same rounding for all corners";
			this.cbSameRounding.CheckedChanged += new System.EventHandler(this.cbSameRounding_CheckedChanged);
			// 
			// cbRounding
			// 
			this.cbRounding.Location = new System.Drawing.Point(8, 176);
			this.cbRounding.Name = "cbRounding";
			this.cbRounding.Size = new System.Drawing.Size(80, 20);
			this.cbRounding.TabIndex = 13;
			this.cbRounding.Text = "Rounding";
			this.cbRounding.CheckedChanged += new System.EventHandler(this.cbRounding_CheckedChanged);
			// 
			// BorderPickerForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(190, 262);
			this.ControlBox = false;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.cbRounding,
																		  this.cbSameRounding,
																		  this.btnSample,
																		  this.udR3,
																		  this.udR1,
																		  this.udR0,
																		  this.label1,
																		  this.udThickness,
																		  this.btnType,
																		  this.btnColor,
																		  this.udR2});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "BorderPickerForm";
			this.ShowInTaskbar = false;
			this.ShowIcon = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Load += new System.EventHandler(this.BorderPickerForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.udR2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.udThickness)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.udR0)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.udR1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.udR3)).EndInit();
			this.ResumeLayout(false);

		}

	    /// <summary>
	    /// A limit of zero or less leaves that maximum as designed (100 for thickness, 20 for each
	    /// radius). Call it before setting Thickness or R0–R3, since those setters clamp to the
	    /// maximum in force at that moment.
	    /// </summary>
	    internal void setLimits(int thicknessLimit, int roundingLimit)
	    {
            if (thicknessLimit > 0)
			    udThickness.Maximum = thicknessLimit;
            if (roundingLimit > 0)
            {
			    udR0.Maximum = roundingLimit;
			    udR1.Maximum = roundingLimit;
			    udR2.Maximum = roundingLimit;
			    udR3.Maximum = roundingLimit;
            }
	    }

	    private int limitUpDown(NumericUpDown udc, int value)
	    {
	        // Clamps into the control's range: for a radius with maximum 20, 35 becomes 20 and -3
	        // becomes 0; thickness has minimum 1.
	        if (value < udc.Minimum)
	            value = (int)udc.Minimum;
	        else if (value > udc.Maximum)
	            value = (int)udc.Maximum;
	        return value;
	    }

		#endregion

		public BorderStyleEnum BorderStyle
		{
			get
			{
				// The cast needs btnType.Value to hold a BorderStyleEnum; the designer starts it
				// as null, so BorderStyle must be set before this getter, Load or UpdateSampleText
				// run.
				return (BorderStyleEnum)btnType.Value;
			}
			set
			{
				btnType.Value = value;
			}
		}

		public Color Color
		{
			get
			{
				return btnColor.Color;
			}
			set
			{
				btnColor.Color = value;
			}
		}

		public int Thickness
		{
			get
			{
				return (int)udThickness.Value;
			}
			set
			{
				udThickness.Value = limitUpDown(udThickness, value);
			}
		}

		public int R0
		{
			get
			{
				return (int)udR0.Value;
			}
			set
			{
				udR0.Value = limitUpDown(udR0, value);
			}
		}

		public int R1
		{
			get
			{
				// While same rounding is checked, R1–R3 report R0's value whatever their own
				// controls hold.
				return (int)((!cbSameRounding.Checked) ? udR1.Value : udR0.Value);
			}
			set
			{
				udR1.Value = limitUpDown(udR1, value);
			}
		}

		public int R2
		{
			get
			{
				return (int)((!cbSameRounding.Checked) ? udR2.Value : udR0.Value);
			}
			set
			{
				udR2.Value = limitUpDown(udR2, value);
			}
		}

		public int R3
		{
			get
			{
				return (int)((!cbSameRounding.Checked) ? udR3.Value : udR0.Value);
			}
			set
			{
				udR3.Value = limitUpDown(udR3, value);
			}
		}

        public DialogResult ShowDialog()
        {
            return ShowDialogInternal();
        }

		private void BorderPickerForm_Load(object sender, System.EventArgs e)
		{
			btnType.Text = btnType.Value.ToString();
			UpdateSampleText();
			UpdateVisibility();
		}


		// We shouldn't close this form until the user closes the dialogs it opens (color & type).
		// Otherwise we are "lost" the object controlling the dialog and can't update it's selected value.
		protected override bool CanClose
		{
			get { return !btnColor.IsDialog && !btnType.IsDialog; }
		}

		private void UpdateVisibility()
		{
			BorderStyleEnum bs =  (BorderStyleEnum)btnType.Value;
			// Color is disabled for Inset, Raised, None and Empty.
			if (bs == BorderStyleEnum.Inset || bs == BorderStyleEnum.Raised || bs == BorderStyleEnum.None || bs == BorderStyleEnum.Empty)
			{
				btnColor.Enabled = false;
			}
			else
			{
				btnColor.Enabled = true;
			}

			udThickness.Enabled = bs != BorderStyleEnum.None;
			label1.Enabled = udThickness.Visible;

			if (bs != BorderStyleEnum.None)
			{
				cbRounding.Enabled = true;
				cbSameRounding.Enabled = true;

				// Rounding is inferred from the radii: 0,0,0,0 turns rounding off; 5,5,5,5 selects
				// same rounding with only R0 editable; 5,0,0,0 gives per-corner editing. Setting
				// the check boxes fires their handlers, so in the equal branch checking same
				// rounding copies R0 over values that already match.
				if (udR0.Value == udR1.Value && udR1.Value == udR2.Value && udR2.Value == udR3.Value)
				{
					if (udR0.Value == 0)
					{
						cbRounding.Checked = false;
						cbSameRounding.Checked = true;
						cbSameRounding.Enabled = false;
						udR0.Enabled = false;
						udR1.Enabled = false;
						udR2.Enabled = false;
						udR3.Enabled = false;
					}
					else
					{
						cbRounding.Checked = true;
						cbSameRounding.Checked = true;
						udR0.Enabled = true;
						udR1.Enabled = false;
						udR2.Enabled = false;
						udR3.Enabled = false;
					}
				}
				else
				{
					cbSameRounding.Checked = false;
					cbRounding.Checked = true;
					udR0.Enabled = true;
					udR1.Enabled = true;
					udR2.Enabled = true;
					udR3.Enabled = true;
				}
			}
			else
			{
				cbRounding.Enabled = false;
				cbSameRounding.Enabled = false;
				udR0.Enabled = false;
				udR1.Enabled = false;
				udR2.Enabled = false;
				udR3.Enabled = false;
			}
		}

		private void btnType_Click(object sender, System.EventArgs e)
		{
			btnType.Text = btnType.Value.ToString();
			UpdateVisibility();
			UpdateSampleText();
			btnSample.Invalidate();
		}

		private void udThickness_ValueChanged(object sender, System.EventArgs e)
		{
            // Assigning udR1–udR3 below raises ValueChanged again for each; the flag makes those
            // nested calls return at once.
            if (update) return;
            update = true;
			btnSample.Invalidate();
		    // The chain runs right to left: udR1 takes udR0, then udR2 and udR3 take that value.
		    if (cbSameRounding.Checked) udR3.Value = udR2.Value = udR1.Value = udR0.Value;
            update = false;
		}

		private void btnSample_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// Nothing is drawn while the type button holds no BorderStyleEnum.
			if (btnType.Value is BorderStyleEnum)
			{
				Border bd;
				// Create border type to use in rendering
				if (cbRounding.Checked)
				{
				    int r0, r1, r2, r3;
				    if (cbSameRounding.Checked)
				        r0 = r1 = r2 = r3 = (int)udR0.Value;
				    else
				    {
				        r0 = (int)udR0.Value;
				        r1 = (int)udR1.Value;
				        r2 = (int)udR2.Value;
				        r3 = (int)udR3.Value;
				    }
					// With rounding unchecked, the border is created without radii even if the
					// radius controls hold values.
					bd = AnyBorder.Create((C1.Util.Styles.Borders.BorderStyleEnum)btnType.Value, btnColor.Color, (int)udThickness.Value, (int)r0, (int)r1, (int)r2, (int)r3);
				}
				else
				{
					bd = AnyBorder.Create((C1.Util.Styles.Borders.BorderStyleEnum)btnType.Value, btnColor.Color, (int)udThickness.Value);
				}

				// Shrink the rectangle a little
				Rectangle r = btnSample.ClientRectangle;
				// Leaves an 8-pixel margin on each side, so a 176 by 96 client area draws a 160 by
				// 80 border.
				r.Inflate(-8, -8);
				
				bd.Render(e.Graphics, r);
				// A border is created on every paint, so each one is disposed right after
				// rendering.
				bd.Dispose();
			}
		}

		private void btnSample_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void cbRounding_CheckedChanged(object sender, System.EventArgs e)
		{
		    // Unchecking rounding zeroes all four radii; each assignment raises ValueChanged,
		    // whose handler repaints the sample.
		    if (!cbRounding.Checked) udR0.Value = udR1.Value = udR2.Value = udR3.Value = 0;
			cbSameRounding.Enabled = cbRounding.Checked;
			udR0.Enabled = cbRounding.Checked;
			bool b = cbRounding.Checked && !cbSameRounding.Checked;
			udR1.Enabled = b;
			udR2.Enabled = b;
			udR3.Enabled = b;
			btnSample.Invalidate();
		}

		private void cbSameRounding_CheckedChanged(object sender, System.EventArgs e)
		{
			// R1–R3 are editable only when rounding is on and corners are set individually.
			bool b = cbRounding.Checked && !cbSameRounding.Checked;
			udR1.Enabled = b;
			udR2.Enabled = b;
			udR3.Enabled = b;
		    // Checking same rounding copies R0 into the other radii; the resulting ValueChanged
		    // events repaint the sample.
		    if (cbSameRounding.Checked) udR3.Value = udR2.Value = udR1.Value = udR0.Value;
		}

		private void UpdateSampleText()
		{
			if (BorderStyle == BorderStyleEnum.None)
				btnSample.Text = C1.Util.Localization.C1Localizer.GetString("No border");
			else if (BorderStyle == BorderStyleEnum.Empty)
				btnSample.Text = C1.Util.Localization.C1Localizer.GetString("Empty border");
			else
				btnSample.Text = C1.Util.Localization.C1Localizer.GetString("Sample border");
		}
	}
}
