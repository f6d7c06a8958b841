/*
 * Edits cell padding, cell spacing, gridlines and the border color, style and width of a
 * C1WebCalendar shown in a CalendarEditContext. Initialize fills the lists and copies the
 * calendar's current values into the controls. After that, each text or selection change goes
 * through AppearanceChanged to the owner's OnApply, which receives this panel. Apply parses the
 * controls back into the calendar; if a parse or cast throws, it rewrites the controls from the
 * calendar's values. Key filters limit what can be typed in the number boxes, and the color button
 * opens ColorBuilder and takes the Enter key while it has focus.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Util.Localization;
using System.Web.UI.Design;
using Unit = System.Web.UI.WebControls.Unit;
using UnitType = System.Web.UI.WebControls.UnitType;
using GridLines = System.Web.UI.WebControls.GridLines;
using BorderStyle = System.Web.UI.WebControls.BorderStyle;

namespace C1.Web.Calendar.Design
{
	/// <summary>
	/// Panel for editing the cell margins and border settings of the calendar.
	/// </summary>
	internal class BorderSettingsPanel : UserControl, IFormatPanel
	{
		private GroupBox groupBox1;
		private Label label7;
		private TextBox _txtPadding;
		private Label label8;
		private Label label9;
		private TextBox _txtSpacing;
		private GroupBox groupBox2;
		private Label label2;
		private Label label5;
		private ComboBox _cmbGridlines;
		private Label label3;
		private ComboBox _cmbColor;
		private Button _btnColor;
		private Label label4;
		private TextBox _txtWidth;
		private ComboBox _cmbUnit;
		private Label label6;
		private ComboBox _cmbBorderStyle;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// The calendar taken from the owner in Initialize; every read and write of this panel goes
		/// to it.
		/// </summary>
		private C1WebCalendar _misaViar;
		/// <summary>
		/// Stays false while Initialize fills the controls, so the change events raised by that
		/// filling are not passed to the owner.
		/// </summary>
		private bool _bLoaded = false;
		private CalendarEditContext _owner;

		public BorderSettingsPanel()
		{
			this.InitializeComponent();
			// Runs after InitializeComponent, so the controls and the components container it
			// receives already exist.
			LocalizationHelper.OnControl(this, components);
		}


		protected override void Dispose( bool disposing )
		{
			if (disposing && components != null)
			{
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
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label7 = new System.Windows.Forms.Label();
			this._txtPadding = new System.Windows.Forms.TextBox();
			this.label8 = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this._txtSpacing = new System.Windows.Forms.TextBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this._cmbGridlines = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this._cmbColor = new System.Windows.Forms.ComboBox();
			this._btnColor = new System.Windows.Forms.Button();
			this.label4 = new System.Windows.Forms.Label();
			this._cmbUnit = new System.Windows.Forms.ComboBox();
			this._txtWidth = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this._cmbBorderStyle = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.groupBox1.Location = new System.Drawing.Point(50, 7);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(412, 2);
			this.groupBox1.TabIndex = 1;
			this.groupBox1.TabStop = false;
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(0, 0);
			this.label7.Name = "label1";
			this.label7.Size = new System.Drawing.Size(64, 13);
			this.label7.TabIndex = 0;
			this.label7.Text = "Cell margins";
			// 
			// _txtPadding
			// 
			this._txtPadding.Location = new System.Drawing.Point(8, 40);
			this._txtPadding.Name = "_txtPadding";
			this._txtPadding.Size = new System.Drawing.Size(96, 21);
			this._txtPadding.TabIndex = 3;
			this._txtPadding.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnCheckNumberKeyPressed);
			this._txtPadding.TextChanged += new System.EventHandler(this.AppearanceChanged);
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(8, 24);
			this.label8.Name = "label7";
			this.label8.Size = new System.Drawing.Size(69, 13);
			this.label8.TabIndex = 2;
			this.label8.Text = "Cell &padding:";
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(160, 24);
			this.label9.Name = "label8";
			this.label9.Size = new System.Drawing.Size(67, 13);
			this.label9.TabIndex = 4;
			this.label9.Text = "Cell &spacing:";
			// 
			// _txtSpacing
			// 
			this._txtSpacing.Location = new System.Drawing.Point(160, 40);
			this._txtSpacing.Name = "_txtSpacing";
			this._txtSpacing.Size = new System.Drawing.Size(96, 21);
			this._txtSpacing.TabIndex = 5;
			this._txtSpacing.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnCheckNumberKeyPressed);
			this._txtSpacing.TextChanged += new System.EventHandler(this.AppearanceChanged);
			// 
			// groupBox2
			// 
			this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.groupBox2.Location = new System.Drawing.Point(48, 158);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(412, 2);
			this.groupBox2.TabIndex = 7;
			this.groupBox2.TabStop = false;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(0, 151);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(63, 13);
			this.label2.TabIndex = 6;
			this.label2.Text = "Border lines";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(8, 69);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(51, 13);
			this.label5.TabIndex = 8;
			this.label5.Text = "&Gridlines:";
			// 
			// _cmbGridlines
			// 
			this._cmbGridlines.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cmbGridlines.Location = new System.Drawing.Point(8, 85);
			this._cmbGridlines.Name = "_cmbGridlines";
			this._cmbGridlines.Size = new System.Drawing.Size(152, 21);
			this._cmbGridlines.TabIndex = 9;
			this._cmbGridlines.SelectedIndexChanged += new System.EventHandler(this.AppearanceChanged);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(8, 180);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(69, 13);
			this.label3.TabIndex = 10;
			this.label3.Text = "Border &color:";
			// 
			// _cmbColor
			// 
			this._cmbColor.Location = new System.Drawing.Point(8, 196);
			this._cmbColor.Name = "_cmbColor";
			this._cmbColor.Size = new System.Drawing.Size(152, 21);
			this._cmbColor.TabIndex = 11;
			this._cmbColor.TextChanged += new System.EventHandler(this.AppearanceChanged);
			// 
			// _btnColor
			// 
			this._btnColor.Location = new System.Drawing.Point(168, 196);
			this._btnColor.Name = "_btnColor";
			this._btnColor.Size = new System.Drawing.Size(24, 21);
			this._btnColor.TabIndex = 12;
			this._btnColor.Text = "...";
			this._btnColor.Click += new System.EventHandler(this.btnSeleteColor_Click);
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(8, 233);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(72, 13);
			this.label4.TabIndex = 13;
			this.label4.Text = "Border &width:";
			// 
			// _cmbUnit
			// 
			this._cmbUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cmbUnit.Location = new System.Drawing.Point(88, 249);
			this._cmbUnit.Name = "_cmbUnit";
			this._cmbUnit.Size = new System.Drawing.Size(72, 21);
			this._cmbUnit.TabIndex = 15;
			this._cmbUnit.SelectedIndexChanged += new System.EventHandler(this.AppearanceChanged);
			// 
			// _txtWidth
			// 
			this._txtWidth.Location = new System.Drawing.Point(8, 249);
			this._txtWidth.Name = "_txtWidth";
			this._txtWidth.Size = new System.Drawing.Size(72, 21);
			this._txtWidth.TabIndex = 14;
			this._txtWidth.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnCheckUnitKeyPressed);
			this._txtWidth.TextChanged += new System.EventHandler(this.AppearanceChanged);
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(218, 178);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(69, 13);
			this.label6.TabIndex = 16;
			this.label6.Text = "Border s&tyle:";
			// 
			// _cmbBorderStyle
			// 
			this._cmbBorderStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cmbBorderStyle.Location = new System.Drawing.Point(218, 196);
			this._cmbBorderStyle.Name = "_cmbBorderStyle";
			this._cmbBorderStyle.Size = new System.Drawing.Size(72, 21);
			this._cmbBorderStyle.TabIndex = 17;
			this._cmbBorderStyle.SelectedIndexChanged += new System.EventHandler(this.AppearanceChanged);
			// 
			// BorderSettingsPanel
			// 
			this.Controls.Add(this._cmbBorderStyle);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this._btnColor);
			this.Controls.Add(this.label5);
			this.Controls.Add(this._cmbGridlines);
			this.Controls.Add(this._txtPadding);
			this.Controls.Add(this.label8);
			this.Controls.Add(this.label9);
			this.Controls.Add(this._txtSpacing);
			this.Controls.Add(this.label3);
			this.Controls.Add(this._cmbColor);
			this.Controls.Add(this.label4);
			this.Controls.Add(this._cmbUnit);
			this.Controls.Add(this._txtWidth);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "BordersPanel";
			this.Size = new System.Drawing.Size(472, 320);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		void IFormatPanel.Initialize(CalendarEditContext owner)
		{
			this._owner = owner;
			this._misaViar = owner.MisaViar;

			// Only non-system known colors are listed; the color combo is editable, so other names
			// can still be typed.
			KnownColor[] knownColors = (KnownColor[])Enum.GetValues(typeof(KnownColor));
			foreach (KnownColor knownColor in knownColors)
			{
				Color clr = Color.FromKnownColor(knownColor);
				if (!clr.IsSystemColor)
				{
					_cmbColor.Items.Add(clr.Name);
				}
			}

			foreach (UnitType type in Enum.GetValues(typeof(UnitType)))
			{
				_cmbUnit.Items.Add(type);
			}
			foreach (GridLines type in Enum.GetValues(typeof(GridLines)))
			{
				this._cmbGridlines.Items.Add(type);
			}
			foreach (BorderStyle type  in Enum.GetValues(typeof(BorderStyle)))
			{
				_cmbBorderStyle.Items.Add(type);
			}

			this._txtPadding.Text = this._misaViar.CellPadding.ToString();
			this._txtSpacing.Text = this._misaViar.CellSpacing.ToString();
			// SelectedItem finds the boxed enum value added above, so the lists must be filled
			// before these selections.
			this._cmbGridlines.SelectedItem = this._misaViar.ShowGridLines;
			this._cmbBorderStyle.SelectedItem = this._misaViar.BorderStyle;
			this._cmbColor.Text = CalendarEditContext.ColorFullNameConvert(this._misaViar.BorderColor);
			// An empty BorderWidth shows as a blank box, while its unit type is still selected in
			// the unit list.
			this._txtWidth.Text = this._misaViar.BorderWidth.IsEmpty ? "" : this._misaViar.BorderWidth.Value.ToString();
			this._cmbUnit.SelectedItem = this._misaViar.BorderWidth.Type;

			// While the color button has focus the owner's accept button is cleared, so Enter
			// reaches btnSeleteColor_KeyDown and clicks the color button.
			this._btnColor.GotFocus += new EventHandler(btnSeleteColor_GotFocus);
			this._btnColor.LostFocus += new EventHandler(btnSeleteColor_LostFocus);
			this._btnColor.KeyDown += new KeyEventHandler(btnSeleteColor_KeyDown);

			// Set last, after every control value is in place.
			this._bLoaded = true;
		}

		void IFormatPanel.Apply()
		{
			try
			{
				// int.Parse throws on a blank or non-numeric box, such as a lone "-", and control
				// jumps to the catch; assignments made before the throw stay on the calendar.
				this._misaViar.CellPadding = int.Parse(this._txtPadding.Text);
				this._misaViar.CellSpacing = int.Parse(this._txtSpacing.Text);
				this._misaViar.BorderColor = CalendarEditContext.ColorShortNameConvert(this._cmbColor.Text);
				this._misaViar.ShowGridLines = (GridLines)this._cmbGridlines.SelectedItem;

				// A blank width gives an empty Unit; otherwise, for example, "2" with Pixel
				// selected gives a 2px Unit.
				this._misaViar.BorderWidth = this._txtWidth.Text.Length > 0 
					? new Unit(double.Parse(this._txtWidth.Text), ((UnitType)this._cmbUnit.SelectedItem))
					: new Unit("");
				this._misaViar.BorderStyle = (BorderStyle)this._cmbBorderStyle.SelectedItem;

				// If the calendar holds a different width value than was typed, the box is
				// rewritten to show it, and the unit and style lists are resynced to the calendar.
				if (this._txtWidth.Text.Length > 0 && double.Parse(this._txtWidth.Text) != this._misaViar.BorderWidth.Value)
					this._txtWidth.Text = this._misaViar.BorderWidth.Value.ToString();
				this._cmbUnit.SelectedItem = this._misaViar.BorderWidth.Type;
				this._cmbBorderStyle.SelectedItem = this._misaViar.BorderStyle;
			}
			catch
			{
				// Shows what the calendar actually holds after a failed parse or cast.
				this._txtPadding.Text = this._misaViar.CellPadding.ToString();
				this._txtSpacing.Text = this._misaViar.CellSpacing.ToString();
				this._txtWidth.Text = this._misaViar.BorderWidth.IsEmpty ? "" : this._misaViar.BorderWidth.Value.ToString();
				this._cmbUnit.SelectedItem = this._misaViar.BorderWidth.Type;
				this._cmbBorderStyle.SelectedItem = this._misaViar.BorderStyle;
			}
		}

		// Event Handler
		//-------------------------
		private void OnCheckUnitKeyPressed(object sender, KeyPressEventArgs e)
		{
			// Control characters such as Backspace pass; other keys are kept only if they are a
			// digit or the current culture's decimal separator (for example "." in en-US), and
			// Handled = true drops the rest.
			if (!Char.IsControl(e.KeyChar))
			{
				if (e.KeyChar < '0' || e.KeyChar >'9')
				{
					if (e.KeyChar.ToString() != System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator)
					{
						e.Handled = true;
					}
				}
			}
		}

		private void OnCheckNumberKeyPressed(object sender, KeyPressEventArgs e)
		{
			// Same filter, but it admits the culture's negative sign instead of the decimal
			// separator, so "-3" can be typed while "1.5" cannot.
			if (!Char.IsControl(e.KeyChar))
			{
				if (e.KeyChar < '0' || e.KeyChar >'9')
				{
					if (e.KeyChar.ToString() != System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NegativeSign)
					{
						e.Handled = true;
					}
				}
			}
		}

		private void AppearanceChanged(object sender, EventArgs e)
		{
			if (!this._bLoaded)
				return;

			// Once loading is done, each user change hands this panel to the owner.
			this._owner.OnApply(this);
		}

		private void btnSeleteColor_Click(object sender, EventArgs e)
		{
			string strColor = this._cmbColor.Text;
			// The current text is passed in; a null result or the same string leaves the combo
			// untouched.
			string sColor = ColorBuilder.BuildColor(this._misaViar, this, strColor);
			if (sColor != null && strColor != sColor)
			{
				this._cmbColor.Text = sColor;
				this.AppearanceChanged(sender, e);
			}
		}

		private void btnSeleteColor_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				((Button)sender).PerformClick();
			}
		}

		private void btnSeleteColor_GotFocus(object sender, EventArgs e)
		{
			_owner.AcceptButton = null;
		}

		private void btnSeleteColor_LostFocus(object sender, EventArgs e)
		{
			// Leaving the button sets the owner's accept button to its _btnCancel.
			_owner.AcceptButton = _owner._btnCancel;
		}

	}
}
