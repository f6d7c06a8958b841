/*
 * Popup colour picker with three tabs: named web colours sorted by hue, system colours, and a
 * custom tab with ARGB spinners and a 7x7 preset palette. ShowPicker selects the tab and item
 * matching the current colour, shows the form and, when modal, pumps messages until it is hidden.
 * Choosing a list entry, a palette button or the custom button, pressing Escape or deactivating
 * the form closes it, and the caller then reads SelectedColor. _color is the single result,
 * written by the lists, the spinners and the custom button's BackColorChanged handler.
 */
using System;
using System.Drawing;
using System.Collections;
using C1.Util.Localization;
using System.Windows.Forms;
using C1.Win.DorviRoBase;

namespace C1.Win.VeldeRix.Designer
{
	/// <summary>
	///  Form displaying modeless popup form for selecting color. 
	/// </summary>
	internal class ColorPickerForm : CaptionedForm
	{
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.ListBox lbWebColors;
		private System.ComponentModel.Container components;
		private System.Windows.Forms.TabPage tpWeb;
		private System.Windows.Forms.TabPage tpSystem;
		private System.Windows.Forms.ListBox lbSysColors;
		private System.Windows.Forms.TabPage tpCustom;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.NumericUpDown udR;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.NumericUpDown udB;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.NumericUpDown udG;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.NumericUpDown udA;
		private System.Windows.Forms.Button btnCustColor;
		private System.Windows.Forms.Panel pnlPal;


		#region Fields
		/// <summary>
		/// Shared by every instance and filled once, on first construction, from the KnownColor
		/// enum.
		/// </summary>
		private static ArrayList _WebColors = new ArrayList();
		private static ArrayList _SysColors = new ArrayList();
		private Color _color;
		/// <summary>
		/// Default true: ShowPicker waits until the form is hidden before returning.
		/// </summary>
		private bool _blockUntilClose = true;
		/// <summary>
		/// Stays false while ShowPicker preselects list items, so those selection changes do not
		/// close the form.
		/// </summary>
		private bool _popupCreated;
		/// <summary>
		/// Set while the spinners are loaded from _color, so UpDown_Change ignores the ValueChanged
		/// events this raises.
		/// </summary>
		private bool _updating;
		#endregion

		#region Properties
		/// <summary>
		/// Currently selected color
		/// </summary>
		public Color SelectedColor()
		{
			return _color;
		}

		public void SetSelectedColor(Color value)
		{
			_color = value;
		}

		/// <summary>
		/// Indicates whether a Colors dialog box is displayed modally
		/// or without blocking the calling thread.
		/// </summary>
		public bool IsModal()
		{
			return _blockUntilClose;
		}

		public void SetModal(bool value)
		{
			_blockUntilClose = value;
		}

		#endregion

		#region Constructor

		public ColorPickerForm(System.Windows.Forms.Control owner)
		{
			InitializeComponent();

			Size = new System.Drawing.Size(Size.Width, Size.Height - FontHeight);

			if (owner != null)
				ChartDrawing.a(owner, this);

			FillColorLists();

			// The first index picks the button column and the second the row, as InitPalette reads
			// them. Column 0 is a grey ramp from black down to white; columns 1 to 6 ramp red,
			// green, blue, cyan, magenta and yellow from 96 to 255, so row 3 gives 96 + 477/6 =
			// 175.
			System.Drawing.Color[,] pal = new System.Drawing.Color[7, 7];
			for (int col = 0; col < 7; col++)
				pal[0, col] = System.Drawing.Color.FromArgb(col * 255 / 6, col * 255 / 6, col * 255 / 6);
			for (int col = 0; col < 7; col++)
				pal[1, col] = System.Drawing.Color.FromArgb(96 + col * 159 / 6, 0, 0);
			for (int col = 0; col < 7; col++)
				pal[2, col] = System.Drawing.Color.FromArgb(0, 96 + col * 159 / 6, 0);
			for (int col = 0; col < 7; col++)
				pal[3, col] = System.Drawing.Color.FromArgb(0, 0, 96 + col * 159 / 6);
			for (int col = 0; col < 7; col++)
				pal[4, col] = System.Drawing.Color.FromArgb(0, 96 + col * 159 / 6, 96 + col * 159 / 6);
			for (int col = 0; col < 7; col++)
				pal[5, col] = System.Drawing.Color.FromArgb(96 + col * 159 / 6, 0, 96 + col * 159 / 6);
			for (int col = 0; col < 7; col++)
				pal[6, col] = System.Drawing.Color.FromArgb(96 + col * 159 / 6, 96 + col * 159 / 6, 0);

			InitPalette(pnlPal, 7, 7, pal);
			// Runs after InitializeComponent so that the tab control already exists and is pushed
			// below the painted caption.
			ApplyBorderlessLayout();

			// set the form caption:
			// need to do this before translation, because we search for ":" in the text
			if (owner != null)
				SetTitle(owner.Text);


			// localization
			this.tabControl1.Dock = DockStyle.None;
			this.tabControl1.Left = 1;
			// Refits the shifted tab control into the client area with a one-pixel margin and
			// anchors it so it resizes with the form.
			this.tabControl1.Height = this.ClientSize.Height - tabControl1.Top - 1;
			this.tabControl1.Width = this.ClientSize.Width - 2;
			this.tabControl1.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom |
				System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			LocalizationManager.ApplyLocalization(this, components);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Init colors lists

		private void FillColorLists()
		{
			// Built only when both lists are empty; each instance still copies the shared lists
			// into its own list boxes.
			if (_WebColors.Count == 0 && _SysColors.Count == 0)
			{
				foreach (KnownColor val in Enum.GetValues(typeof(KnownColor)))
				{
					Color col = Color.FromKnownColor(val);
					if (col.IsSystemColor)
						_SysColors.Add(col);
					else
						_WebColors.Add(col);
				}
				// Only web colours are sorted; system colours keep enum order.
				_WebColors.Sort(new ColorHueComparer());
			}
			foreach (Color col in _SysColors)
				lbSysColors.Items.Add(col);
			foreach (Color col in _WebColors)
				lbWebColors.Items.Add(col);
		}
		#endregion

		#region InitializeComponent
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tpWeb = new System.Windows.Forms.TabPage();
			this.lbWebColors = new System.Windows.Forms.ListBox();
			this.tpSystem = new System.Windows.Forms.TabPage();
			this.lbSysColors = new System.Windows.Forms.ListBox();
			this.tpCustom = new System.Windows.Forms.TabPage();
			this.pnlPal = new System.Windows.Forms.Panel();
			this.btnCustColor = new System.Windows.Forms.Button();
			this.label5 = new System.Windows.Forms.Label();
			this.udA = new System.Windows.Forms.NumericUpDown();
			this.label4 = new System.Windows.Forms.Label();
			this.udG = new System.Windows.Forms.NumericUpDown();
			this.label3 = new System.Windows.Forms.Label();
			this.udB = new System.Windows.Forms.NumericUpDown();
			this.label2 = new System.Windows.Forms.Label();
			this.udR = new System.Windows.Forms.NumericUpDown();
			this.label1 = new System.Windows.Forms.Label();
			this.tabControl1.SuspendLayout();
			this.tpWeb.SuspendLayout();
			this.tpSystem.SuspendLayout();
			this.tpCustom.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.udA)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.udG)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.udB)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.udR)).BeginInit();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					  this.tpWeb,
																					  this.tpSystem,
																					  this.tpCustom});
			this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(194, 234);
			this.tabControl1.TabIndex = 0;
			this.tabControl1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Form_KeyDown);
			this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
			// 
			// tpWeb
			// 
			this.tpWeb.Controls.AddRange(new System.Windows.Forms.Control[] {
																				this.lbWebColors});
			this.tpWeb.Location = new System.Drawing.Point(4, 22);
			this.tpWeb.Name = "tpWeb";
			this.tpWeb.Size = new System.Drawing.Size(186, 208);
			this.tpWeb.TabIndex = 0;
			this.tpWeb.Text = "Web";
			// 
			// lbWebColors
			// 
			this.lbWebColors.BackColor = System.Drawing.SystemColors.Control;
			this.lbWebColors.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.lbWebColors.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lbWebColors.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.lbWebColors.IntegralHeight = false;
			this.lbWebColors.Name = "lbWebColors";
			this.lbWebColors.Size = new System.Drawing.Size(186, 208);
			this.lbWebColors.TabIndex = 0;
			this.lbWebColors.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lbWebColors_KeyDown);
			this.lbWebColors.DoubleClick += new System.EventHandler(this.lbWebColors_DoubleClick);
			this.lbWebColors.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.lbColors_DrawItem);
			this.lbWebColors.SelectedIndexChanged += new System.EventHandler(this.lbColors_SelectedIndexChanged);
			// 
			// tpSystem
			// 
			this.tpSystem.Controls.AddRange(new System.Windows.Forms.Control[] {
																				   this.lbSysColors});
			this.tpSystem.Location = new System.Drawing.Point(4, 22);
			this.tpSystem.Name = "tpSystem";
			this.tpSystem.Size = new System.Drawing.Size(186, 208);
			this.tpSystem.TabIndex = 1;
			this.tpSystem.Text = "System";
			// 
			// lbSysColors
			// 
			this.lbSysColors.BackColor = System.Drawing.SystemColors.Control;
			this.lbSysColors.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lbSysColors.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lbSysColors.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.lbSysColors.IntegralHeight = false;
			this.lbSysColors.Name = "lbSysColors";
			this.lbSysColors.Size = new System.Drawing.Size(186, 208);
			this.lbSysColors.TabIndex = 1;
			this.lbSysColors.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.lbColors_DrawItem);
			this.lbSysColors.SelectedIndexChanged += new System.EventHandler(this.lbColors_SelectedIndexChanged);
			// 
			// tpCustom
			// 
			this.tpCustom.Controls.AddRange(new System.Windows.Forms.Control[] {
																				   this.pnlPal,
																				   this.btnCustColor,
																				   this.label5,
																				   this.udA,
																				   this.label4,
																				   this.udG,
																				   this.label3,
																				   this.udB,
																				   this.label2,
																				   this.udR,
																				   this.label1});
			this.tpCustom.Location = new System.Drawing.Point(4, 22);
			this.tpCustom.Name = "tpCustom";
			this.tpCustom.Size = new System.Drawing.Size(186, 208);
			this.tpCustom.TabIndex = 2;
			this.tpCustom.Text = "Custom";
			// 
			// pnlPal
			// 
			this.pnlPal.Location = new System.Drawing.Point(4, 72);
			this.pnlPal.Name = "pnlPal";
			this.pnlPal.Size = new System.Drawing.Size(184, 136);
			this.pnlPal.TabIndex = 17;
			// 
			// btnCustColor
			// 
			this.btnCustColor.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnCustColor.Location = new System.Drawing.Point(100, 8);
			this.btnCustColor.Name = "btnCustColor";
			this.btnCustColor.Size = new System.Drawing.Size(84, 24);
			this.btnCustColor.TabIndex = 9;
			this.btnCustColor.Click += new System.EventHandler(this.OkClick);
			this.btnCustColor.BackColorChanged += new System.EventHandler(this.btnCustColor_BackColorChanged);
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(148, 32);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(16, 16);
			this.label5.TabIndex = 8;
			this.label5.Text = "A:";
			// 
			// udA
			// 
			this.udA.Location = new System.Drawing.Point(148, 48);
			this.udA.Maximum = new System.Decimal(new int[] {
																255,
																0,
																0,
																0});
			this.udA.Name = "udA";
			this.udA.Size = new System.Drawing.Size(40, 20);
			this.udA.TabIndex = 7;
			this.udA.ValueChanged += new System.EventHandler(this.UpDown_Change);
			// 
			// label4
			// 
			this.label4.ForeColor = System.Drawing.Color.Green;
			this.label4.Location = new System.Drawing.Point(52, 32);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(16, 16);
			this.label4.TabIndex = 6;
			this.label4.Text = "G:";
			// 
			// udG
			// 
			this.udG.Location = new System.Drawing.Point(52, 48);
			this.udG.Maximum = new System.Decimal(new int[] {
																255,
																0,
																0,
																0});
			this.udG.Name = "udG";
			this.udG.Size = new System.Drawing.Size(40, 20);
			this.udG.TabIndex = 5;
			this.udG.ValueChanged += new System.EventHandler(this.UpDown_Change);
			// 
			// label3
			// 
			this.label3.ForeColor = System.Drawing.Color.Blue;
			this.label3.Location = new System.Drawing.Point(100, 32);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(16, 16);
			this.label3.TabIndex = 4;
			this.label3.Text = "B:";
			// 
			// udB
			// 
			this.udB.Location = new System.Drawing.Point(100, 48);
			this.udB.Maximum = new System.Decimal(new int[] {
																255,
																0,
																0,
																0});
			this.udB.Name = "udB";
			this.udB.Size = new System.Drawing.Size(40, 20);
			this.udB.TabIndex = 3;
			this.udB.ValueChanged += new System.EventHandler(this.UpDown_Change);
			// 
			// label2
			// 
			this.label2.ForeColor = System.Drawing.Color.Red;
			this.label2.Location = new System.Drawing.Point(4, 32);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(16, 16);
			this.label2.TabIndex = 2;
			this.label2.Text = "R:";
			// 
			// udR
			// 
			this.udR.Location = new System.Drawing.Point(4, 48);
			this.udR.Maximum = new System.Decimal(new int[] {
																255,
																0,
																0,
																0});
			this.udR.Name = "udR";
			this.udR.Size = new System.Drawing.Size(40, 20);
			this.udR.TabIndex = 1;
			this.udR.ValueChanged += new System.EventHandler(this.UpDown_Change);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(4, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(80, 24);
			this.label1.TabIndex = 0;
			this.label1.Text = "Selected color:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ColorPickerForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(194, 234);
			this.ControlBox = false;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.tabControl1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(200, 240);
			this.Name = "ColorPickerForm";
			this.ShowInTaskbar = false;
			((Form)this).ShowIcon = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Form_KeyDown);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ColorPickerForm_MouseDown);
			this.Deactivate += new System.EventHandler(this.Form_Deactivate);
			this.tabControl1.ResumeLayout(false);
			this.tpWeb.ResumeLayout(false);
			this.tpSystem.ResumeLayout(false);
			this.tpCustom.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.udA)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.udG)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.udB)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.udR)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region Event handlers
		private void Form_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Escape)
				Close();
		}

		/// <summary>
		/// Paints a 20-pixel swatch outlined in the item's fore colour, then the colour name at 24
		/// pixels, reusing the brush for the text.
		/// </summary>
		private void lbColors_DrawItem(object sender, DrawItemEventArgs e)
		{
			ListBox lb = sender as ListBox;
			e.DrawBackground();
			Color col = (Color)lb.Items[e.Index];
			SolidBrush brush = new SolidBrush(col);
			Pen pen = new Pen(e.ForeColor);
			e.Graphics.FillRectangle(brush, e.Bounds.X + 2, e.Bounds.Y + 2, 20, e.Bounds.Height - 4);
			e.Graphics.DrawRectangle(pen, e.Bounds.X + 2, e.Bounds.Y + 2, 20, e.Bounds.Height - 4);
			brush.Color = e.ForeColor;
			e.Graphics.DrawString(col.Name, e.Font, brush, e.Bounds.X + 24, e.Bounds.Y);
			brush.Dispose();
			pen.Dispose();
			if (e.State == DrawItemState.Selected)
				e.DrawFocusRectangle();
		}

		private void lbWebColors_DoubleClick(object sender, EventArgs e)
		{
		}

		private void lbWebColors_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Escape)
				Close();
		}

		private void ColorPickerForm_MouseDown(object sender, MouseEventArgs e)
		{
		}

		/// <summary>
		/// Clicking outside the popup deactivates and so dismisses it, which also ends the wait
		/// loop in ShowPicker.
		/// </summary>
		private void Form_Deactivate(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Picking a colour closes the form once ShowPicker has finished preselecting.
		/// </summary>
		private void lbColors_SelectedIndexChanged(object sender, EventArgs e)
		{
			ListBox lb = sender as ListBox;
			if (lb != null)
			{
				Color col = (Color)lb.SelectedItem;
				_color = col;
				if (_popupCreated)
					Close();
			}
		}

		/// <summary>
		/// IndexOf relies on Color.Equals, which also compares whether a colour is named, so an
		/// ARGB colour equal in value to a named one opens the Custom tab.
		/// </summary>
		public DialogResult ShowPicker()
		{
			int index = lbWebColors.Items.IndexOf(_color);
			if (index != -1)
			{
				tabControl1.SelectedIndex = 0;
				lbWebColors.SelectedIndex = index;
			}
			else
			{
				index = lbSysColors.Items.IndexOf(_color);
				if (index != -1)
				{
					tabControl1.SelectedIndex = 1;
					lbSysColors.SelectedIndex = index;
				}
				else
				{
					tabControl1.SelectedIndex = 2;
				}
			}
			// Set only after preselection, because setting SelectedIndex fires
			// lbColors_SelectedIndexChanged, which would otherwise close the form at once.
			_popupCreated = true;

			base.Show();
			// DoEvents keeps input flowing while this call waits, so the user's choice can still
			// be handled.
			if (IsModal())
				while (this.Visible)
					Application.DoEvents();
			return this.DialogResult;
		}

		private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Loads the spinners from _color whenever the Custom tab is shown; without _updating
			// each spinner change would rebuild _color from partly updated values.
			if (tabControl1.SelectedTab == this.tpCustom)
			{
				_updating = true;
				this.udR.Value = _color.R;
				this.udG.Value = _color.G;
				this.udB.Value = _color.B;
				this.udA.Value = _color.A;
				this.btnCustColor.BackColor = _color;
				OnPaletteChange();
				_updating = false;
			}
		}

		/// <summary>
		/// Rebuilds the colour from all four spinners and shows it, with its Name, on the custom
		/// button.
		/// </summary>
		private void UpDown_Change(object sender, EventArgs e)
		{
			if (!_updating)
			{
				_color = Color.FromArgb((int)this.udA.Value, (int)this.udR.Value,
					(int)this.udG.Value, (int)this.udB.Value);
				this.btnCustColor.BackColor = _color;
				this.btnCustColor.Text = _color.Name;
				OnPaletteChange();
			}
		}

		private void OkClick(object sender, EventArgs e)
		{
			Close();
		}

		private void OnPaletteChange()
		{
		}

		/// <summary>
		/// Setting BackColor fires btnCustColor_BackColorChanged, which copies the colour into
		/// _color before the form closes.
		/// </summary>
		private void PnlColorMapClick(object sender, EventArgs e)
		{
			Button btn = sender as Button;
			if (btn != null)
			{
				this.btnCustColor.BackColor = btn.BackColor;
				Close();
			}
		}

		/// <summary>
		/// Buttons are laid out column by column with 4-pixel gaps; on the 184x136 panel each is
		/// 22x15, placed every 26 pixels across and 19 down, starting at (2, 2).
		/// </summary>
		private void InitPalette(Panel panel, int cols, int rows, Color[,] colors)
		{
			const int space = 4;
			int w = panel.Width / cols - space;
			int h = panel.Height / rows - space;
			Button[,] btn = new Button[cols, rows];
			int x = space / 2;
			for (int i = 0; i < cols; i++)
			{
				int y = space / 2;
				for (int j = 0; j < rows; j++)
				{
					btn[i, j] = new System.Windows.Forms.Button();
					btn[i, j].Size = new System.Drawing.Size(w, h);
					btn[i, j].Location = new System.Drawing.Point(x, y);
					btn[i, j].FlatStyle = System.Windows.Forms.FlatStyle.Popup;
					if (colors != null)
						btn[i, j].BackColor = colors[i, j];
					btn[i, j].Click += new EventHandler(PnlColorMapClick);
					panel.Controls.Add(btn[i, j]);
					y += h + space;
				}
				x += w + space;
			}
		}

		/// <summary>
		/// Keeps _color in step with the custom button, whether the spinners, the tab change or a
		/// palette click set it.
		/// </summary>
		private void btnCustColor_BackColorChanged(object sender, EventArgs e)
		{
			_color = this.btnCustColor.BackColor;
		}
		#endregion
	}

	internal class ColorHueComparer : IComparer
	{
		#region IComparer Members

		/// <summary>
		/// Orders by alpha, then hue, saturation and brightness, each rounded to six decimals;
		/// colours equal in all four compare as 0. Both arguments must be Color.
		/// </summary>
		public int Compare(object x, object y)
		{
			Color col1 = (Color)x;
			Color col2 = (Color)y;

			// compare Alpha
			byte a1 = col1.A;
			byte a2 = col2.A;

			// compare Hue, Saturation and Luminance
			float hue1 = col1.GetHue();
			float hue2 = col2.GetHue();
			float sat1 = col1.GetSaturation();
			float sat2 = col2.GetSaturation();
			float lum1 = col1.GetBrightness();
			float lum2 = col2.GetBrightness();

			// round values for resolving differencies
			// hue: 0 - 360, others: 0 - 1
			hue1 = (float)Math.Round(hue1, 6);
			hue2 = (float)Math.Round(hue2, 6);
			sat1 = (float)Math.Round(sat1, 6);
			sat2 = (float)Math.Round(sat2, 6);
			lum1 = (float)Math.Round(lum1, 6);
			lum2 = (float)Math.Round(lum2, 6);

			int result = 0;

			// compare parameters
			if (a1 < a2)
				result = -1;
			else if (a1 > a2)
				result = 1;

			else if (hue1 < hue2)
				result = -1;
			else if (hue1 > hue2)
				result = 1;

			else if (sat1 < sat2)
				result = -1;
			else if (sat1 > sat2)
				result = 1;

			else if (lum1 < lum2)
				result = -1;
			else if (lum1 > lum2)
				result = 1;

			// result
			return result;
		}

		#endregion
	}
}
