using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Web.UI.Design;
using System.Windows.Forms;
using System.Web.UI.WebControls;

namespace C1.Web.C1WebGrid.Design
{
	// panel for the border settings...
	internal class BordersPanel : System.Windows.Forms.UserControl, IPropertyPanel
	{
		// the controls on the "Border" panel
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.TextBox _txtPadding;
		private System.Windows.Forms.TextBox _txtSpacing;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ComboBox _cmbGridlines;
		private System.Windows.Forms.ComboBox _cmbColor;
		private System.Windows.Forms.Button _btnColor;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox _txtWidth;
		private System.Windows.Forms.ComboBox _cmbUnit;
		// private vars
		private System.ComponentModel.Container components = null;
		private C1WebGrid _owner; // reference to the grid
		/// <summary>
		/// This stays false while Initialize fills the controls, so the TextChanged and
		/// SelectedIndexChanged events raised by loading don't mark the page as changed.
		/// </summary>
		private bool _controlsLoaded = false; // have the controls been loaded yet?
		private PropertyBuilderDialog _parent = null; // container page
	
		// constructor
		public BordersPanel()
		{
			InitializeComponent();
			C1.Util.Localization.Localizer.ji(this, components);
		}
		
		// clean up
		protected override void Dispose( bool disposing )
		{
			if( disposing )
				if(components != null)
					components.Dispose();
			base.Dispose( disposing );
		}

		// initialize the controls used on this form
		private void InitializeComponent()
		{
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this._txtPadding = new System.Windows.Forms.TextBox();
			this.label7 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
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
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox1.Location = new System.Drawing.Point(50, 7);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(412, 2);
			this.groupBox1.TabIndex = 1;
			this.groupBox1.TabStop = false;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(65, 14);
			this.label1.TabIndex = 0;
			this.label1.Text = "Cell margins";
			// 
			// _txtPadding
			// 
			this._txtPadding.Location = new System.Drawing.Point(8, 40);
			this._txtPadding.Name = "_txtPadding";
			this._txtPadding.Size = new System.Drawing.Size(96, 21);
			this._txtPadding.TabIndex = 3;
			this._txtPadding.Text = "";
			this._txtPadding.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnIntegerKeyPress);
			this._txtPadding.TextChanged += new System.EventHandler(this.OnValueChanged);
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(8, 24);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(70, 14);
			this.label7.TabIndex = 2;
			this.label7.Text = "Cell &padding:";
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(160, 24);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(67, 14);
			this.label8.TabIndex = 4;
			this.label8.Text = "Cell &spacing:";
			// 
			// _txtSpacing
			// 
			this._txtSpacing.Location = new System.Drawing.Point(160, 40);
			this._txtSpacing.Name = "_txtSpacing";
			this._txtSpacing.Size = new System.Drawing.Size(96, 21);
			this._txtSpacing.TabIndex = 5;
			this._txtSpacing.Text = "";
			this._txtSpacing.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnIntegerKeyPress);
			this._txtSpacing.TextChanged += new System.EventHandler(this.OnValueChanged);
			// 
			// groupBox2
			// 
			this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox2.Location = new System.Drawing.Point(48, 95);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(412, 2);
			this.groupBox2.TabIndex = 7;
			this.groupBox2.TabStop = false;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(0, 88);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(63, 14);
			this.label2.TabIndex = 6;
			this.label2.Text = "Border lines";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(8, 112);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(51, 14);
			this.label5.TabIndex = 8;
			this.label5.Text = "&Gridlines:";
			// 
			// _cmbGridlines
			// 
			this._cmbGridlines.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cmbGridlines.Location = new System.Drawing.Point(8, 128);
			this._cmbGridlines.Name = "_cmbGridlines";
			this._cmbGridlines.Size = new System.Drawing.Size(152, 21);
			this._cmbGridlines.TabIndex = 9;
			this._cmbGridlines.SelectedIndexChanged += new System.EventHandler(this.OnValueChanged);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(8, 152);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(69, 14);
			this.label3.TabIndex = 10;
			this.label3.Text = "Border &color:";
			// 
			// _cmbColor
			// 
			this._cmbColor.Location = new System.Drawing.Point(8, 168);
			this._cmbColor.Name = "_cmbColor";
			this._cmbColor.Size = new System.Drawing.Size(152, 21);
			this._cmbColor.TabIndex = 11;
			this._cmbColor.TextChanged += new System.EventHandler(this.OnValueChanged);
			// 
			// _btnColor
			// 
			this._btnColor.Location = new System.Drawing.Point(168, 168);
			this._btnColor.Name = "_btnColor";
			this._btnColor.Size = new System.Drawing.Size(24, 21);
			this._btnColor.TabIndex = 12;
			this._btnColor.Text = "...";
			this._btnColor.Click += new System.EventHandler(this.OnBrowseColor);
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(8, 192);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(72, 14);
			this.label4.TabIndex = 13;
			this.label4.Text = "Border &width:";
			// 
			// _cmbUnit
			// 
			this._cmbUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cmbUnit.Location = new System.Drawing.Point(88, 208);
			this._cmbUnit.Name = "_cmbUnit";
			this._cmbUnit.Size = new System.Drawing.Size(72, 21);
			this._cmbUnit.TabIndex = 15;
			this._cmbUnit.SelectedIndexChanged += new System.EventHandler(this.OnValueChanged);
			// 
			// _txtWidth
			// 
			this._txtWidth.Location = new System.Drawing.Point(8, 208);
			this._txtWidth.Name = "_txtWidth";
			this._txtWidth.Size = new System.Drawing.Size(72, 21);
			this._txtWidth.TabIndex = 14;
			this._txtWidth.Text = "";
			this._txtWidth.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnDecimalKeyPress);
			this._txtWidth.TextChanged += new System.EventHandler(this.OnValueChanged);
			// 
			// BordersPanel
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.label2,
																		  this.label1,
																		  this.groupBox1,
																		  this.groupBox2,
																		  this._btnColor,
																		  this.label5,
																		  this._cmbGridlines,
																		  this._txtPadding,
																		  this.label7,
																		  this.label8,
																		  this._txtSpacing,
																		  this.label3,
																		  this._cmbColor,
																		  this.label4,
																		  this._cmbUnit,
																		  this._txtWidth});
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "BordersPanel";
			this.Size = new System.Drawing.Size(472, 320);
			this.ResumeLayout(false);

		}
		
		// initialize this control; parent is the container page that holds
		// the grid this control must edit.
		void IPropertyPanel.Initialize(PropertyBuilderDialog parent)
		{
			// set references to owner and parent form
			_parent = parent;
			_owner = parent.Grid;

			// fill border color drop down
			foreach(KnownColor color in Enum.GetValues(typeof(KnownColor)))
			{
				Color c = Color.FromKnownColor(color);
				// System colours are left out of the list, so only named web colours can be picked
				// here; ParseColor still gets whatever text is typed.
				if(!c.IsSystemColor)
					_cmbColor.Items.Add(c.Name);
			}
            
            // fill border width unit list
			foreach(UnitType ut in Enum.GetValues(typeof(UnitType)))
				_cmbUnit.Items.Add(ut);

			// fill gridline list
			foreach(GridLines gridline in Enum.GetValues(typeof(GridLines)))
				_cmbGridlines.Items.Add(gridline);

			// copy grid properties to our text boxes and combo boxes
			_txtPadding.Text = _owner.CellPadding.ToString();
			_txtSpacing.Text = _owner.CellSpacing.ToString();
			_cmbGridlines.SelectedItem = _owner.GridLines;
			_cmbColor.Text = PropertyBuilderDialog.ColorToString(_owner.BorderColor);
			_txtWidth.Text = _owner.BorderWidth.Value.ToString();
			// The unit list is filled from the same UnitType enum, so the grid's current type is
			// always present and can be selected.
			_cmbUnit.SelectedItem = _owner.BorderWidth.Type;

			// for controls which open a new dialog box, remove the default button's
			// accept behavior using (the Enter key) while the dialog is open.
			_btnColor.GotFocus += new EventHandler(OnButtonGotFocus);
			_btnColor.LostFocus += new EventHandler(OnButtonLostFocus);
			_btnColor.KeyDown += new KeyEventHandler(OnButtonKeyDown);

			// now we can update storage on value change
			_controlsLoaded = true;
		}

		// apply changes back to the web control.
		void IPropertyPanel.Apply()
		{
			// this can happen when the "ok" button is used
			// while a modal dialog box is open.
			try
			{
				// Any parse failure, such as empty text, a lone minus sign or an overflowing
				// number, drops to the catch block. Assignments made before the failing line have
				// already reached the grid.
				_owner.CellPadding = int.Parse(_txtPadding.Text);
				_owner.CellSpacing = int.Parse(_txtSpacing.Text);
				_owner.BorderColor = PropertyBuilderDialog.ParseColor(_cmbColor.Text);
				_owner.GridLines   = (GridLines)_cmbGridlines.SelectedItem;

				// An empty width box gives an empty Unit instead of a parse error, which lets the
				// border width be cleared.
				if(_txtWidth.Text.Length > 0)
				{
					_owner.BorderWidth = new Unit(double.Parse(_txtWidth.Text),(UnitType)_cmbUnit.SelectedItem);
				}
				else
				{
					_owner.BorderWidth = new Unit("");
				}

				// Reading the value back shows the grid's normalised form, so the boxes match what
				// was actually stored.
				_txtWidth.Text = _owner.BorderWidth.Value.ToString();
				_cmbUnit.SelectedItem = _owner.BorderWidth.Type;
			}
			catch(Exception)
			{
				// invalid input, restore the values from the grid
				_txtPadding.Text = _owner.CellPadding.ToString();
				_txtSpacing.Text = _owner.CellSpacing.ToString();
				_txtWidth.Text = _owner.BorderWidth.Value.ToString();
				_cmbUnit.SelectedItem = _owner.BorderWidth.Type;
			}
		}

		// only allow floats in the border width box
		private void OnDecimalKeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// dont allow any non numeric values...
			if(!Char.IsControl(e.KeyChar) && (e.KeyChar < '0' || e.KeyChar > '9'))
			{	// can't find this in a Char function, so convert to string and compare
				// Only the current culture's decimal separator is allowed through. Several
				// separators can still be typed, and double.Parse then rejects them in Apply.
				if(e.KeyChar.ToString() != System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator)
					e.Handled = true;
			}
		}

		// only allow ints in our cell padding/spacing boxes
		private void OnIntegerKeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// dont allow any non numeric values...
			if(!Char.IsControl(e.KeyChar) && (e.KeyChar < '0' || e.KeyChar > '9'))
			{	// can't find this in a Char function, so convert to string and compare
				// The negative sign is let through anywhere in the text, not just at the start;
				// int.Parse in Apply rejects misplaced signs.
				if(e.KeyChar.ToString() != System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NegativeSign)
					e.Handled = true;
			}
		}

		// update cache on a control value change
		private void OnValueChanged(object sender, System.EventArgs e)
		{
			if(!_controlsLoaded)
				return;

			// notify parent of change
			_parent.MarkChanged(this);
		}

		// browse for a color
		private void OnBrowseColor(object sender, System.EventArgs e)
		{
			string tempColor = _cmbColor.Text;
			string newColor = ColorBuilder.BuildColor(_owner, this, tempColor);
			if(newColor != null)
				_cmbColor.Text = newColor;
			// The change is reported only if the picker returned a different colour, so cancelling
			// the picker leaves the page unchanged.
			if(tempColor != _cmbColor.Text)
				OnValueChanged(sender, e); // set changed on color change
		}

		#region KeyDown/LostFocus/GotFocus functions to disable the OK button when a dialog is open

		// handle key events for controls in a dialog box (above)
		private void OnButtonKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Enter presses the colour button instead of the dialog's OK button, because the
			// accept button is cleared while this button has focus.
			if(e.KeyCode == Keys.Return)
			{
				((System.Windows.Forms.Button)sender).PerformClick(); // if they pressed enter, they selected an item.
			}
		}
	
		// reset the default button to the OK button when we lose focus
		private void OnButtonLostFocus(object sender, EventArgs e)
		{
			_parent.AcceptButton = _parent.OkButton;
		}

		// disable the default (OK) button when we get focus so we can tell
		// when the user is picking an item from the dialog and doesnt necessarily mean OK
		private void OnButtonGotFocus(object sender, EventArgs e)
		{
			// Clearing AcceptButton while the browse button has focus stops Enter from closing the
			// whole dialog; OnButtonLostFocus restores it.
			_parent.AcceptButton = null;
		}

		#endregion
	}
}
