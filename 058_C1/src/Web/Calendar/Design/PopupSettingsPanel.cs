/*
 * Edits a C1WebCalendar's PopupSetting: auto-collapse, dock, offset, expand and collapse direction
 * and type, slide duration, and shadow state, offset and color. Initialize fills the enum and
 * color lists, then LoadSettings copies the calendar's values into the controls. Only after that
 * does it let change events reach the owner's OnApply. Apply writes every control back to
 * PopupSetting; if a parse or cast throws, LoadSettings reloads the controls from the calendar.
 * The color button passes the shadow color text to ColorBuilder and applies a changed result.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Util.Localization;
using System.Web.UI.Design;

namespace C1.Web.Calendar.Design
{
	/// <summary>
	/// Panel for editing the popup settings of the calendar.
	/// </summary>
	internal class PopupSettingsPanel : UserControl, IFormatPanel
	{
		private Label lblSettings;
		private GroupBox groupBox3;
		private CheckBox _chkAutoCollapse;
		private ComboBox _cmbDock;
		private Label label1;
		private Label label2;
		private TextBox _txtShadowOffset;
		private CheckBox _chkShadow;
		private Label label4;
		private ComboBox _cmbCollapseDirection;
		private ComboBox _cmbExpDirection;
		private Label label8;
		private Button _btnShadowColor;
		private Label label5;
		private ComboBox _cmbShadowColor;
		private TextBox _txtOffset;
		private Label label6;
		private TextBox _txtSlideDuration;
		private Label label9;
		private ComboBox _cmbExpType;
		private Label label3;
		private ComboBox _cmbCollapseType;
		private Label label10;
		private Label label11;
		private GroupBox groupBox1;
		private System.ComponentModel.Container components = null;
		private C1WebCalendar _misaViar;
		/// <summary>
		/// Guards AppearanceChanged so that control changes made by LoadSettings during Initialize
		/// are not sent to the owner.
		/// </summary>
		private bool _bLoaded = false;
		private CalendarEditContext _owner;

		public PopupSettingsPanel()
		{
			this.InitializeComponent();
			// Runs after InitializeComponent, so the controls it is given already exist.
			LocalizationHelper.OnControl(this, components);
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


		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblSettings = new System.Windows.Forms.Label();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this._chkAutoCollapse = new System.Windows.Forms.CheckBox();
			this._cmbDock = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this._txtShadowOffset = new System.Windows.Forms.TextBox();
			this._chkShadow = new System.Windows.Forms.CheckBox();
			this.label4 = new System.Windows.Forms.Label();
			this._cmbCollapseDirection = new System.Windows.Forms.ComboBox();
			this._cmbExpDirection = new System.Windows.Forms.ComboBox();
			this.label8 = new System.Windows.Forms.Label();
			this._btnShadowColor = new System.Windows.Forms.Button();
			this.label5 = new System.Windows.Forms.Label();
			this._cmbShadowColor = new System.Windows.Forms.ComboBox();
			this._txtOffset = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this._txtSlideDuration = new System.Windows.Forms.TextBox();
			this.label9 = new System.Windows.Forms.Label();
			this._cmbExpType = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this._cmbCollapseType = new System.Windows.Forms.ComboBox();
			this.label10 = new System.Windows.Forms.Label();
			this.label11 = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.SuspendLayout();
			// 
			// lblSettings
			// 
			this.lblSettings.AutoSize = true;
			this.lblSettings.Location = new System.Drawing.Point(0, 14);
			this.lblSettings.Name = "label7";
			this.lblSettings.Size = new System.Drawing.Size(46, 13);
			this.lblSettings.TabIndex = 13;
			this.lblSettings.Text = "Settings";
			// 
			// groupBox3
			// 
			this.groupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.groupBox3.Location = new System.Drawing.Point(48, 22);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(412, 2);
			this.groupBox3.TabIndex = 14;
			this.groupBox3.TabStop = false;
			// 
			// _chkAutoCollapse
			// 
			this._chkAutoCollapse.Cursor = System.Windows.Forms.Cursors.Arrow;
			this._chkAutoCollapse.Location = new System.Drawing.Point(247, 56);
			this._chkAutoCollapse.Name = "_chkAutoCollapse";
			this._chkAutoCollapse.Size = new System.Drawing.Size(100, 18);
			this._chkAutoCollapse.TabIndex = 15;
			this._chkAutoCollapse.Text = "Auto-Collapse";
			this._chkAutoCollapse.CheckedChanged += new System.EventHandler(this.AppearanceChanged);
			// 
			// _cmbDock
			// 
			this._cmbDock.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cmbDock.FormattingEnabled = true;
			this._cmbDock.Location = new System.Drawing.Point(8, 56);
			this._cmbDock.Name = "_cmbDock";
			this._cmbDock.Size = new System.Drawing.Size(100, 21);
			this._cmbDock.TabIndex = 17;
			this._cmbDock.SelectedIndexChanged += new System.EventHandler(this.AppearanceChanged);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(5, 40);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(34, 13);
			this.label1.TabIndex = 18;
			this.label1.Text = "Dock:";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(5, 278);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(81, 13);
			this.label2.TabIndex = 19;
			this.label2.Text = "Shadow offset:";
			// 
			// _txtShadowOffset
			// 
			this._txtShadowOffset.Location = new System.Drawing.Point(8, 294);
			this._txtShadowOffset.Name = "_txtShadowOffset";
			this._txtShadowOffset.Size = new System.Drawing.Size(96, 21);
			this._txtShadowOffset.TabIndex = 20;
			this._txtShadowOffset.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnCheckNumberKeyPressed);
			this._txtShadowOffset.TextChanged += new System.EventHandler(this.AppearanceChanged);
			// 
			// _chkShadow
			// 
			this._chkShadow.Cursor = System.Windows.Forms.Cursors.Arrow;
			this._chkShadow.Location = new System.Drawing.Point(8, 250);
			this._chkShadow.Name = "_chkShadow";
			this._chkShadow.Size = new System.Drawing.Size(134, 18);
			this._chkShadow.TabIndex = 23;
			this._chkShadow.Text = "Shadow enabled";
			this._chkShadow.CheckedChanged += new System.EventHandler(this.AppearanceChanged);
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(122, 99);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(95, 13);
			this.label4.TabIndex = 24;
			this.label4.Text = "Collapse direction:";
			// 
			// _cmbCollapseDirection
			// 
			this._cmbCollapseDirection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cmbCollapseDirection.FormattingEnabled = true;
			this._cmbCollapseDirection.Location = new System.Drawing.Point(125, 115);
			this._cmbCollapseDirection.Name = "_cmbCollapseDirection";
			this._cmbCollapseDirection.Size = new System.Drawing.Size(100, 21);
			this._cmbCollapseDirection.TabIndex = 25;
			this._cmbCollapseDirection.SelectedIndexChanged += new System.EventHandler(this.AppearanceChanged);
			// 
			// _cmbExpDirection
			// 
			this._cmbExpDirection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cmbExpDirection.FormattingEnabled = true;
			this._cmbExpDirection.Location = new System.Drawing.Point(8, 115);
			this._cmbExpDirection.Name = "_cmbExpDirection";
			this._cmbExpDirection.Size = new System.Drawing.Size(100, 21);
			this._cmbExpDirection.TabIndex = 35;
			this._cmbExpDirection.SelectedIndexChanged += new System.EventHandler(this.AppearanceChanged);
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(5, 99);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(91, 13);
			this.label8.TabIndex = 34;
			this.label8.Text = "Expand direction:";
			// 
			// _btnShadowColor
			// 
			this._btnShadowColor.Location = new System.Drawing.Point(291, 294);
			this._btnShadowColor.Name = "_btnShadowColor";
			this._btnShadowColor.Size = new System.Drawing.Size(24, 21);
			this._btnShadowColor.TabIndex = 38;
			this._btnShadowColor.Text = "...";
			this._btnShadowColor.Click += new System.EventHandler(this.btnSeleteColor_Click);
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(125, 278);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(75, 13);
			this.label5.TabIndex = 36;
			this.label5.Text = "Shadow color:";
			// 
			// _cmbShadowColor
			// 
			this._cmbShadowColor.Location = new System.Drawing.Point(125, 294);
			this._cmbShadowColor.Name = "_cmbShadowColor";
			this._cmbShadowColor.Size = new System.Drawing.Size(160, 21);
			this._cmbShadowColor.TabIndex = 37;
			this._cmbShadowColor.TextChanged += new System.EventHandler(this.AppearanceChanged);
			// 
			// _txtOffset
			// 
			this._txtOffset.Location = new System.Drawing.Point(125, 56);
			this._txtOffset.Name = "_txtOffset";
			this._txtOffset.Size = new System.Drawing.Size(96, 21);
			this._txtOffset.TabIndex = 40;
			this._txtOffset.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnCheckNumberKeyPressed);
			this._txtOffset.TextChanged += new System.EventHandler(this.AppearanceChanged);
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(122, 40);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(42, 13);
			this.label6.TabIndex = 39;
			this.label6.Text = "Offset:";
			// 
			// _txtSlideDuration
			// 
			this._txtSlideDuration.Location = new System.Drawing.Point(247, 115);
			this._txtSlideDuration.Name = "_txtSlideDuration";
			this._txtSlideDuration.Size = new System.Drawing.Size(96, 21);
			this._txtSlideDuration.TabIndex = 42;
			this._txtSlideDuration.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnCheckNumberKeyPressed);
			this._txtSlideDuration.TextChanged += new System.EventHandler(this.AppearanceChanged);
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(244, 99);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(76, 13);
			this.label9.TabIndex = 41;
			this.label9.Text = "Slide duration:";
			// 
			// _cmbExpType
			// 
			this._cmbExpType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cmbExpType.FormattingEnabled = true;
			this._cmbExpType.Location = new System.Drawing.Point(8, 164);
			this._cmbExpType.Name = "_cmbExpType";
			this._cmbExpType.Size = new System.Drawing.Size(100, 21);
			this._cmbExpType.TabIndex = 44;
			this._cmbExpType.SelectedIndexChanged += new System.EventHandler(this.AppearanceChanged);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(5, 148);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(72, 13);
			this.label3.TabIndex = 43;
			this.label3.Text = "Expand type:";
			// 
			// _cmbCollapseType
			// 
			this._cmbCollapseType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cmbCollapseType.FormattingEnabled = true;
			this._cmbCollapseType.Location = new System.Drawing.Point(125, 164);
			this._cmbCollapseType.Name = "_cmbCollapseType";
			this._cmbCollapseType.Size = new System.Drawing.Size(100, 21);
			this._cmbCollapseType.TabIndex = 46;
			this._cmbCollapseType.SelectedIndexChanged += new System.EventHandler(this.AppearanceChanged);
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.Location = new System.Drawing.Point(122, 148);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(76, 13);
			this.label10.TabIndex = 45;
			this.label10.Text = "Collapse type:";
			// 
			// label11
			// 
			this.label11.AutoSize = true;
			this.label11.Location = new System.Drawing.Point(0, 222);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(45, 13);
			this.label11.TabIndex = 47;
			this.label11.Text = "Shadow";
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.groupBox1.Location = new System.Drawing.Point(48, 230);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(412, 2);
			this.groupBox1.TabIndex = 48;
			this.groupBox1.TabStop = false;
			// 
			// PopupSettingsPanel
			// 
			this.Controls.Add(this.label11);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this._cmbCollapseType);
			this.Controls.Add(this.label10);
			this.Controls.Add(this._cmbExpType);
			this.Controls.Add(this.label3);
			this.Controls.Add(this._txtSlideDuration);
			this.Controls.Add(this.label9);
			this.Controls.Add(this._txtOffset);
			this.Controls.Add(this.label6);
			this.Controls.Add(this._btnShadowColor);
			this.Controls.Add(this.label5);
			this.Controls.Add(this._cmbShadowColor);
			this.Controls.Add(this._cmbExpDirection);
			this.Controls.Add(this.label8);
			this.Controls.Add(this._cmbCollapseDirection);
			this.Controls.Add(this.label4);
			this.Controls.Add(this._chkShadow);
			this.Controls.Add(this._txtShadowOffset);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this._cmbDock);
			this.Controls.Add(this.lblSettings);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this._chkAutoCollapse);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "PopupPanel";
			this.Size = new System.Drawing.Size(472, 348);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		void IFormatPanel.Initialize(CalendarEditContext owner)
		{
			this._owner = owner;
			this._misaViar = owner.MisaViar;

			// Only non-system known colors are listed; the shadow color combo is editable, so
			// other names can still be typed.
			KnownColor[] knownColors = (KnownColor[])Enum.GetValues(typeof(KnownColor));
			foreach (KnownColor knownColor in knownColors)
			{
				Color clr = Color.FromKnownColor(knownColor);
				if (!clr.IsSystemColor)
				{
					_cmbShadowColor.Items.Add(clr.Name);
				}
			}

			foreach (DockType dock in Enum.GetValues(typeof(DockType)))
			{
				_cmbDock.Items.Add(dock);
			}
			// One enum fills both direction lists and SlideType fills both type lists, so each
			// pair offers the same choices.
			foreach (SlideDirection direction in Enum.GetValues(typeof(SlideDirection)))
			{
				_cmbExpDirection.Items.Add(direction);
				_cmbCollapseDirection.Items.Add(direction);
			}
			foreach (SlideType type in Enum.GetValues(typeof(SlideType)))
			{
				_cmbCollapseType.Items.Add(type);
				_cmbExpType.Items.Add(type);
			}

			// The lists must be filled first, because SelectedItem only selects a value already
			// present in the list.
			this.LoadSettings();
			// Enabled last so the events raised by LoadSettings are ignored.
			this._bLoaded = true;
		}

		/// <summary>
		/// Reads each PopupSetting property into its control; Apply also calls it to restore the
		/// controls after a failure.
		/// </summary>
		private void LoadSettings()
		{
			this._chkAutoCollapse.Checked = this._misaViar.PopupSetting.AutoCollapse;
			this._chkShadow.Checked = this._misaViar.PopupSetting.ShadowEnabled;
			this._txtShadowOffset.Text = this._misaViar.PopupSetting.ShadowOffset.ToString();
			this._txtOffset.Text = this._misaViar.PopupSetting.Offset.ToString();
			this._txtSlideDuration.Text = this._misaViar.PopupSetting.SlideDuration.ToString();

			this._cmbDock.SelectedItem = this._misaViar.PopupSetting.Dock;
			this._cmbExpDirection.SelectedItem =this._misaViar.PopupSetting.ExpandDirection;
			this._cmbCollapseDirection.SelectedItem = this._misaViar.PopupSetting.CollapseDirection;
			this._cmbExpType.SelectedItem = this._misaViar.PopupSetting.ExpandType;
			this._cmbCollapseType.SelectedItem = this._misaViar.PopupSetting.CollapseType;
			this._cmbShadowColor.Text = CalendarEditContext.ColorFullNameConvert(this._misaViar.PopupSetting.ShadowColor);
		}

		void IFormatPanel.Apply()
		{
			try
			{
				this._misaViar.PopupSetting.AutoCollapse = this._chkAutoCollapse.Checked;
				this._misaViar.PopupSetting.ShadowEnabled = this._chkShadow.Checked;
				// int.Parse throws on blank or non-numeric text such as a lone "-", and control
				// jumps to the catch; properties set before that line keep their new values.
				this._misaViar.PopupSetting.ShadowOffset = int.Parse(this._txtShadowOffset.Text);
				this._misaViar.PopupSetting.Offset = int.Parse(this._txtOffset.Text);
				this._misaViar.PopupSetting.SlideDuration = int.Parse(this._txtSlideDuration.Text);

				// Unboxing SelectedItem throws if a list has no selection, which also ends in
				// LoadSettings.
				this._misaViar.PopupSetting.Dock = (DockType)this._cmbDock.SelectedItem;
				this._misaViar.PopupSetting.ExpandDirection = (SlideDirection)this._cmbExpDirection.SelectedItem;
				this._misaViar.PopupSetting.CollapseDirection = (SlideDirection)this._cmbCollapseDirection.SelectedItem;
				this._misaViar.PopupSetting.ExpandType = (SlideType)this._cmbExpType.SelectedItem;
				this._misaViar.PopupSetting.CollapseType = (SlideType)this._cmbCollapseType.SelectedItem;
				this._misaViar.PopupSetting.ShadowColor = CalendarEditContext.ColorShortNameConvert(this._cmbShadowColor.Text);
			}
			catch
			{
				// Overwrites the controls with the calendar's current values, discarding what the
				// user typed.
				this.LoadSettings();
			}
		}

		// Event Handler
		//-------------------------
		private void AppearanceChanged(object sender, EventArgs e)
		{
			if (!this._bLoaded)
				return;

			// Once loading is done, each user change hands this panel to the owner.
			this._owner.OnApply(this);
		}

		private void OnCheckNumberKeyPressed(object sender, KeyPressEventArgs e)
		{
			// Control keys pass; other keys are kept only if they are a digit or the current
			// culture's negative sign, so "-15" can be typed but "1.5" cannot.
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

		private void btnSeleteColor_Click(object sender, EventArgs e)
		{
			string strColor = this._cmbShadowColor.Text;
			// A null result or an unchanged string leaves the shadow color as it was.
			string sColor = ColorBuilder.BuildColor(this._misaViar, this, strColor);
			if (sColor != null && strColor != sColor)
			{
				this._cmbShadowColor.Text = sColor;
				this.AppearanceChanged(sender, e);
			}
		}

	}
}
