/*
 * Provides a modal panel that edits a border: a style list, a color picker, a thickness spinner,
 * four corner-rounding spinners and two checkboxes, above a button that paints a live preview. The
 * owner calls setLimits, assigns the properties, then calls ShowDialog and reads the properties
 * back. Setters clamp values into spinner ranges. Load and the type handler derive the enabled
 * states from the current values. While "same rounding" is checked, R0 drives every corner.
 * Clicking the preview closes the form.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using C1.Win.DorviRoBase;

using C1.Util.Styles;
using C1.Util.Styles.Borders;
using C1.Win.DorviRo;
using System.IO;

using C1.Util.Localization;

namespace C1.Win.DorviRo.Designer
{
	internal class BorderPickerForm : C1.Win.DorviRo.Designer.PanelForm
	{
		private C1.Win.DorviRo.Designer.ColorPicker btnColor;
		private C1.Win.DorviRo.Designer.ListButton btnType;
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
		/// <summary>
		/// Re-entry guard for udThickness_ValueChanged while it copies R0 into the other rounding
		/// spinners.
		/// </summary>
		private bool update;
	
		internal BorderPickerForm(Control owner) : base( owner )
		{
			InitializeComponent();
			// On runtime version 1.0 the height is reduced by one font height.
			Version myVersion = System.Environment.Version;
			if(myVersion.Major == 1 && myVersion.Minor == 0)
			{
				//need to reduce itssize as its scaled after designer
				this.Size = new Size(this.Size.Width, this.Size.Height - this.FontHeight);
			}
			if(owner!=null)
				baseChartUtils.PlaceForm(owner, this);

			// Every border style except Custom is offered.
			foreach (BorderStyleEnum val in Enum.GetValues(typeof(BorderStyleEnum)))
				if (val != BorderStyleEnum.Custom)
					btnType.LBItems.Add(val);
	
			
			AdjustDropDownControls();
			C1.Util.Localization.LocalizationManager.ApplyLocalization(this, components);
	    }

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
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
			this.udR2.Maximum = new decimal(new int[] {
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
			this.udThickness.Maximum = new decimal(new int[] {
																 100,
																 0,
																 0,
																 0});
			this.udThickness.Minimum = new decimal(new int[] {
																 1,
																 0,
																 0,
																 0});
			this.udThickness.Name = "udThickness";
			this.udThickness.Size = new System.Drawing.Size(40, 20);
			this.udThickness.TabIndex = 6;
			this.udThickness.Value = new decimal(new int[] {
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
			this.udR0.Maximum = new decimal(new int[] {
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
			this.udR1.Maximum = new decimal(new int[] {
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
			this.udR3.Maximum = new decimal(new int[] {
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
			this.btnSample.Paint += new System.Windows.Forms.PaintEventHandler(this.btnSample_Paint);
			this.btnSample.Click += new System.EventHandler(this.btnSample_Click);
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
		#endregion

		/// <summary>
		/// A limit of zero or less keeps the designer maximums (thickness 100, rounding 20). Call
		/// this before assigning values: a thickness of 150 assigned first is clamped to 100 and
		/// stays 100 even after the limit becomes 200.
		/// </summary>
		internal void  setLimits(int thicknessLimit, int roundingLimit)
		{
			if(thicknessLimit > 0)
				this.udThickness.Maximum = thicknessLimit;

			if(roundingLimit > 0)
			{
				this.udR0.Maximum = roundingLimit;
				this.udR1.Maximum = roundingLimit;
				this.udR2.Maximum = roundingLimit;
				this.udR3.Maximum = roundingLimit;
			}
		}

		/// <summary>
		/// Worked example: with udR0's range 0 to 20, a value of 35 returns 20 and a value of -3
		/// returns 0.
		/// </summary>
		private int limitUpDown(NumericUpDown udc, int value)
		{
			if(value < udc.Minimum)
				value = (int)udc.Minimum;
			else if(value > udc.Maximum)
				value = (int)udc.Maximum;

			return value;
		}

		public BorderStyleEnum BorderStyle
		{
			// btnType.Value starts as null, so the setter must run before this getter or Load is
			// reached.
			get { return (BorderStyleEnum)btnType.Value; }
			set	{ btnType.Value = value; }
		}
		public Color Color
		{
			get { return btnColor.Color; }
			set	{ btnColor.Color = value; }
		}
		public int Thickness
		{
			get { return (int)udThickness.Value; }
			set	{ udThickness.Value = limitUpDown(udThickness, value); }
		}

		public int R0
		{
			get { return (int)udR0.Value; }
			set	{ udR0.Value = limitUpDown(udR0, value); }
		}
		public int R1
		{
			// With "same rounding" checked, R0's spinner stands for this corner, whatever udR1
			// holds.
			get 
			{ return cbSameRounding.Checked ? 
				  (int)udR0.Value : 
				  (int)udR1.Value;
			}
			set	{ udR1.Value = limitUpDown(udR1, value); }
		}
		public int R2
		{
			get 
			{ return cbSameRounding.Checked ? 
				  (int)udR0.Value : 
				  (int)udR2.Value;
			}

			set	{ udR2.Value = limitUpDown(udR2, value); }
		}
		public int R3
		{
			get 
			{ return cbSameRounding.Checked ? 
				  (int)udR0.Value : 
				  (int)udR3.Value;
			}
			set	{ udR3.Value = limitUpDown(udR3, value); }
		}

		public new DialogResult ShowDialog()
		{
			return ShowDialogInternal();
		}

		private void BorderPickerForm_Load(object sender, System.EventArgs e)
		{
			btnType.Text = btnType.Value.ToString();
			UpdateSampleText();			
			UpdateVisibility();
		}

		protected override bool CanClose
		{
			// The form may not close while the color or type picker reports IsDialog.
			get { return!(btnColor.IsDialog || btnType.IsDialog);}
		}

		/// <summary>
		/// Color is disabled for Inset, Raised, None and Empty. None also disables thickness and
		/// every rounding control. For other styles, the rounding checkboxes follow the four
		/// spinner values.
		/// </summary>
		private void UpdateVisibility()
		{
			BorderStyleEnum bs = (BorderStyleEnum)btnType.Value;

			// color
			if(bs == BorderStyleEnum.Inset || 
			   bs == BorderStyleEnum.Raised ||
			   bs == BorderStyleEnum.None ||
			   bs == BorderStyleEnum.Empty)
				btnColor.Enabled = false;
			else
				btnColor.Enabled = true;
			
			//thikness
			udThickness.Enabled = (bs != BorderStyleEnum.None);
			label1.Enabled = udThickness.Enabled;

			
			if(bs == BorderStyleEnum.None)
			{
				//no border
				cbRounding.Enabled = false;
				cbSameRounding.Enabled = false;
				udR0.Enabled = false;
				udR1.Enabled = false;
				udR2.Enabled = false;
				udR3.Enabled = false;			
			}
			else
			{
				cbRounding.Enabled = true;
				cbSameRounding.Enabled = true;

				//are all values the same?
				if(udR0.Value == udR1.Value &&
					udR1.Value == udR2.Value &&
					udR2.Value == udR3.Value)
				{
					if(udR0.Value == 0)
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
		}

		/// <summary>
		/// Runs after a style is picked: refreshes the caption, the enabled states, the sample text
		/// and the preview.
		/// </summary>
		private void btnType_Click(object sender, System.EventArgs e)
		{
			btnType.Text = btnType.Value.ToString();
			UpdateVisibility();
			UpdateSampleText();
			btnSample.Invalidate();
		}

		/// <summary>
		/// Shared by the thickness spinner, all four rounding spinners and the color button.
		/// Setting the other spinners fires this handler again, and the flag makes those nested
		/// calls return at once.
		/// </summary>
		private void udThickness_ValueChanged(object sender, System.EventArgs e)
		{
			if(update)
				return;

			update = true;

			btnSample.Invalidate();

			if(cbSameRounding.Checked)
				udR3.Value = udR2.Value = udR1.Value = udR0.Value;

			update = false;
		}

		private void btnSample_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// Nothing is drawn while no style has been chosen.
			if(btnType.Value is BorderStyleEnum)
			{
				C1.Util.Styles.Borders.Border b;
				if(cbRounding.Checked)
				{
					int r0, r1, r2, r3;
					if(cbSameRounding.Checked)
						r3 = r2 = r1 = r0 = (int)udR0.Value;
					else
					{
						r0 = (int)udR0.Value;
						r1 = (int)udR1.Value;
						r2 = (int)udR2.Value;
						r3 = (int)udR3.Value;
					}

					b = C1.Util.Styles.Borders.AnyBorder.Create(
						(C1.Util.Styles.Borders.BorderStyleEnum)(BorderStyleEnum)btnType.Value, 
						btnColor.Color,
						(int)udThickness.Value,
						r0, r1, r2, r3
						);
				}
				else
					b = C1.Util.Styles.Borders.AnyBorder.Create(
						(C1.Util.Styles.Borders.BorderStyleEnum)(BorderStyleEnum)btnType.Value, 
						btnColor.Color,
						(int)udThickness.Value
						);

				Rectangle r = btnSample.ClientRectangle;
				// Leaves an 8-pixel margin on each side: the 176x96 button gives a 160x80 border
				// rectangle at (8,8).
				r.Inflate(-8, -8);
				b.Render(e.Graphics, r);
				// A new border is created on every paint, so it is released here.
				b.Dispose();
			}
		}

		private void btnSample_Click(object sender, System.EventArgs e)
		{
            Close();
		}

		private void cbRounding_CheckedChanged(object sender, System.EventArgs e)
		{
			// Unchecking zeroes all four spinners, which fires their ValueChanged handlers.
			if(!cbRounding.Checked)
				udR0.Value = udR1.Value = udR2.Value = udR3.Value = 0;

			cbSameRounding.Enabled = cbRounding.Checked;
			udR0.Enabled = cbRounding.Checked;
			bool asame = cbRounding.Checked && !cbSameRounding.Checked;
			udR1.Enabled = asame;
			udR2.Enabled = asame;
 			udR3.Enabled = asame;

			btnSample.Invalidate();
		}

		private void cbSameRounding_CheckedChanged(object sender, System.EventArgs e)
		{
			bool asame = cbRounding.Checked && !cbSameRounding.Checked;
			udR1.Enabled = asame;
			udR2.Enabled = asame;
 			udR3.Enabled = asame;

			// Checking copies R0 into the other corners so their spinners match the preview.
			if(cbSameRounding.Checked)
				udR1.Value = udR2.Value = udR3.Value = udR0.Value;

		}
		/// <summary>
		/// The preview caption names the None and Empty cases and otherwise reads "Sample border".
		/// </summary>
		private void UpdateSampleText()
		{
			if(BorderStyle == BorderStyleEnum.None)
				btnSample.Text = C1.Util.Localization.LocalizationManager.GetString("No border");
			else if (BorderStyle == BorderStyleEnum.Empty)
				btnSample.Text = C1.Util.Localization.LocalizationManager.GetString("Empty border");
			else
				btnSample.Text = C1.Util.Localization.LocalizationManager.GetString("Sample border");
		}
	}
}
