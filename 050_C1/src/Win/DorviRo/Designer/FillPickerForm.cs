/*
 * Drop-down form for choosing a fill: an opaque flag, one or two colors, and either no style, a
 * gradient style or a hatch style. The colors and the flag live in the child controls, while the
 * chosen styles are kept in _gs and _hs. On Load the radio button that matches the stored style is
 * checked, and UpdateImageList draws one 64×64 swatch for every gradient or hatch value except
 * None, using the current colors. Clicking a swatch stores that style and closes the form. The
 * color buttons and Swap redraw the swatches, and the color buttons also copy the current values
 * to the owner when it is a FillPicker. ShowDialog clears both styles when Simple is checked.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.DorviRo;
using C1.Win.DorviRoBase;
using System.Drawing.Drawing2D;

namespace C1.Win.DorviRo.Designer
{
	/// <summary>
	/// Summary description for FillPickerForm.
	/// </summary>
	internal class FillPickerForm : PanelForm
	{
		/// <summary>
		/// Chosen hatch; None unless Pattern is in use.
		/// </summary>
		private HatchStyleEnum _hs = HatchStyleEnum.None;
		private ColorPicker btnColor1;
		private ColorPicker btnColor2;
		private ImageListBox lbFills;
		internal System.Windows.Forms.RadioButton rbSimple;
		internal System.Windows.Forms.RadioButton rbGradient;
		internal System.Windows.Forms.RadioButton rbPattern;
		private System.Windows.Forms.ImageList ilFills;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Chosen gradient; None unless Gradient is in use.
		/// </summary>
		private GradientStyleEnum _gs;
		private Button btnSwap;
		internal CheckBox cbOpaque;
		/// <summary>
		/// Set while lbFills is refilled, so the selection changes that the refill causes neither
		/// store a style nor close the form.
		/// </summary>
		private bool updating;
		/// <summary>
		/// Set only when a non-null owner is passed; btnColor1_Click uses it as a FillPicker.
		/// </summary>
		Control _owner;

		public Color Color1 { get { return btnColor1.Color; } set { btnColor1.Color = value; } }
		public Color Color2 { get { return btnColor2.Color; } set { btnColor2.Color = value; } }
		public GradientStyleEnum GradientStyle { get { return _gs; } set { _gs = value; } }
		public HatchStyleEnum HathcStyle { get { return _hs; } set { _hs = value; } }
		public bool Opaque { get { return cbOpaque.Checked; } set { cbOpaque.Checked = value; } }

		private void UpdateImageList()
		{
			// Before Load checks a radio button, none is checked and nothing is built.
			if(!this.rbSimple.Checked && !this.rbGradient.Checked && !this.rbPattern.Checked)
				return;
			updating = true;
			// Simple mode only hides the swatch list, the second color and Swap; it builds no
			// images.
			if(this.rbSimple.Checked)
			{
				this.lbFills.Visible = false;
				btnColor2.Visible = false;
				btnSwap.Visible = false;
				updating = false;
				return;
			}

			this.lbFills.Visible = true;
			btnColor2.Visible = true;
			btnSwap.Visible = true;
			// Images and items are added in step, so item i is drawn with image i.
			this.ilFills.Images.Clear();
			this.lbFills.BeginUpdate();
			this.lbFills.Items.Clear();
			if(this.rbGradient.Checked)
			{
				foreach(GradientStyleEnum gs in Enum.GetValues(typeof(GradientStyleEnum)))
				{
					if(gs == GradientStyleEnum.None)
						continue;

					// Each swatch bitmap has the image list's size (64×64); the Graphics and the
					// brush are disposed after each fill.
					Bitmap bm = new Bitmap(ilFills.ImageSize.Width, ilFills.ImageSize.Height);
					Rectangle r = new Rectangle(Point.Empty, bm.Size);
					// The cast converts by numeric value into the other GradientStyleEnum type; a
					// null brush gives a plain Color1 swatch.
					Brush br = baseChartUtils.CreateGradientBrush(Color1, Color2, r, (C1.Util.Styles.GradientStyleEnum)gs);
					if(br == null)
						br = new SolidBrush(Color1);
					Graphics g = Graphics.FromImage(bm);
					g.FillRectangle(br, r);
					g.Dispose();
					if(br != null)
						br.Dispose();

					this.ilFills.Images.Add(bm);
					this.lbFills.Items.Add(gs);
				}
				// The stored gradient is reselected in the rebuilt list while updating is still
				// true.
				if(_gs != GradientStyleEnum.None)
				{
					lbFills.SelectedItem = _gs;
				}
			}
			else if(this.rbPattern.Checked)
			{
				foreach(HatchStyleEnum hs in Enum.GetValues(typeof(HatchStyleEnum)))
				{
					if(hs == HatchStyleEnum.None)
						continue;

					Bitmap bm = new Bitmap(ilFills.ImageSize.Width, ilFills.ImageSize.Height);
					Rectangle r = new Rectangle(Point.Empty, bm.Size);
					// Color2 is the hatch foreground and Color1 the background; the cast converts
					// to HatchStyle by numeric value.
					Brush br = new HatchBrush((HatchStyle)hs, Color2, Color1);
					if(br == null)
						br = new SolidBrush(Color1);
					Graphics g = Graphics.FromImage(bm);
					g.FillRectangle(br, r);
					g.Dispose();
					if(br != null)
						br.Dispose();

					this.ilFills.Images.Add(bm);
					this.lbFills.Items.Add(hs);
				}
				if(_hs != HatchStyleEnum.None)
				{
					lbFills.SelectedItem = _hs;
				}
			}
			this.lbFills.EndUpdate();
			updating = false;
		}

		internal FillPickerForm(Control owner) : base(owner)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// The designer height is reduced by one FontHeight.
			Size = new Size(Size.Width, Size.Height - FontHeight);
			if(owner != null)
			{
				// The form is positioned relative to the owner.
				baseChartUtils.PlaceForm(owner, this);
				_owner = owner;
			}
			AdjustDropDownControls();
            C1.Util.Localization.C1Localizer.LocalizeForm(this, components);
            this.btnSwap.FlatStyle = System.Windows.Forms.FlatStyle.System;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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
			this.Font = new Font("Tahoma", 8);
			this.components = new System.ComponentModel.Container();
			this.rbSimple = new System.Windows.Forms.RadioButton();
			this.rbGradient = new System.Windows.Forms.RadioButton();
			this.rbPattern = new System.Windows.Forms.RadioButton();
			this.lbFills = new ImageListBox();
			this.ilFills = new System.Windows.Forms.ImageList(this.components);
			this.btnColor1 = new ColorPicker();
			this.btnColor2 = new ColorPicker();
			this.btnSwap = new System.Windows.Forms.Button();
			this.cbOpaque = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// rbSimple
			// 
			this.rbSimple.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.rbSimple.Location = new System.Drawing.Point(72, 4);
			this.rbSimple.Name = "rbSimple";
			this.rbSimple.Size = new System.Drawing.Size(64, 20);
			this.rbSimple.TabIndex = 0;
			this.rbSimple.Text = "Simple";
			this.rbSimple.CheckedChanged += new System.EventHandler(this.rbSimple_CheckedChanged);
			// 
			// rbGradient
			// 
			this.rbGradient.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.rbGradient.Location = new System.Drawing.Point(136, 4);
			this.rbGradient.Name = "rbGradient";
			this.rbGradient.Size = new System.Drawing.Size(90, 20);
			this.rbGradient.TabIndex = 1;
			this.rbGradient.Text = "Gradient";
			this.rbGradient.CheckedChanged += new System.EventHandler(this.rbSimple_CheckedChanged);
			// 
			// rbPattern
			// 
			this.rbPattern.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.rbPattern.Location = new System.Drawing.Point(226, 4);
			this.rbPattern.Name = "rbPattern";
			this.rbPattern.Size = new System.Drawing.Size(64, 20);
			this.rbPattern.TabIndex = 2;
			this.rbPattern.Text = "Pattern";
			this.rbPattern.CheckedChanged += new System.EventHandler(this.rbSimple_CheckedChanged);
			// 
			// lbFills
			// 
			this.lbFills.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lbFills.ColumnWidth = 72;
			this.lbFills.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.lbFills.ImageList = this.ilFills;
			this.lbFills.IntegralHeight = false;
			this.lbFills.ItemHeight = 72;
			this.lbFills.Location = new System.Drawing.Point(8, 64);
			this.lbFills.MultiColumn = true;
			this.lbFills.Name = "lbFills";
			this.lbFills.Size = new System.Drawing.Size(272, 168);
			this.lbFills.TabIndex = 3;
			this.lbFills.SelectedIndexChanged += new System.EventHandler(this.lbFills_SelectedIndexChanged);
			// 
			// ilFills
			// 
			this.ilFills.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
			this.ilFills.ImageSize = new System.Drawing.Size(64, 64);
			this.ilFills.TransparentColor = System.Drawing.Color.Transparent;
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
			this.btnColor1.Click += new System.EventHandler(this.btnColor1_Click);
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
			this.btnColor2.Click += new System.EventHandler(this.btnColor1_Click);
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
			// cbOpaque
			// 
			this.cbOpaque.Location = new System.Drawing.Point(8, 4);
			this.cbOpaque.Name = "cbOpaque";
			this.cbOpaque.Size = new System.Drawing.Size(64, 20);
			this.cbOpaque.TabIndex = 7;
			this.cbOpaque.Text = "Opaque";
			this.cbOpaque.CheckedChanged += new System.EventHandler(this.cbOpaque_CheckedChanged);
			// 
			// FillPickerForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(274, 242);
			this.ControlBox = false;
			this.Controls.Add(this.cbOpaque);
			this.Controls.Add(this.btnSwap);
			this.Controls.Add(this.btnColor2);
			this.Controls.Add(this.btnColor1);
			this.Controls.Add(this.lbFills);
			this.Controls.Add(this.rbPattern);
			this.Controls.Add(this.rbGradient);
			this.Controls.Add(this.rbSimple);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MinimumSize = new System.Drawing.Size(300, 248);
			this.Name = "FillPickerForm";
			this.ShowInTaskbar = false;
			this.ShowIcon = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Load += new System.EventHandler(this.FillPickerForm_Load);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// If Simple is checked when the form closes, both styles become None, so the caller sees a
		/// plain fill.
		/// </summary>
		public DialogResult ShowDialog()
		{
			ShowDialogInternal();
			if(this.rbSimple.Checked)
			{
				_hs = HatchStyleEnum.None;
				_gs = GradientStyleEnum.None;
			}
			return DialogResult;
		}


		/// <summary>
		/// The form stays open while either color picker has its own dialog open.
		/// </summary>
		protected override bool CanClose
		{
			get
			{
				return !btnColor1.IsDialog && !btnColor2.IsDialog;
			}
		}
		/// <summary>
		/// Shared by both color buttons: the swatches are redrawn with the new colors, and a
		/// FillPicker owner receives all five values and repaints before this form closes.
		/// </summary>
		private void btnColor1_Click(object sender, System.EventArgs e)
		{
			UpdateImageList();
			FillPicker fp = _owner as FillPicker;
			if(fp != null)
			{
				fp.Color1 = Color1;
				fp.Color2 = Color2;
				fp.Opaque = Opaque;
				fp.GradientStyle = GradientStyle;
				fp.HatchStyle = HathcStyle;

				fp.Invalidate();
			}
		}


		/// <summary>
		/// The value is stored only in the style that matches the checked radio button and the
		/// other is set to None; a single click both picks the style and closes the form.
		/// </summary>
		private void lbFills_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(updating)
				return;
			if(lbFills.Items.Count > 0 && lbFills.SelectedIndex >= 0)
			{
				if(rbGradient.Checked)
				{
					_gs = (GradientStyleEnum)lbFills.SelectedItem;
				}
				else
					_gs = GradientStyleEnum.None;
				if(rbPattern.Checked)
				{
					_hs = (HatchStyleEnum)lbFills.SelectedItem;
				}
				else
					_hs = HatchStyleEnum.None;
				Close();
			}
		}

		/// <summary>
		/// Opacity is applied first; if both styles are set, Gradient is chosen. UpdateImageList
		/// runs again after the radio change, so swatches are built even if no CheckedChanged event
		/// fired.
		/// </summary>
		private void FillPickerForm_Load(object sender, System.EventArgs e)
		{
			cbOpaque_CheckedChanged(this, new EventArgs());
			if(_gs != GradientStyleEnum.None)
				this.rbGradient.Checked = true;
			else if(_hs != HatchStyleEnum.None)
				this.rbPattern.Checked = true;
			else
				this.rbSimple.Checked = true;
			UpdateImageList();
		}

		/// <summary>
		/// All three radio buttons share this handler; unchecking a button also raises the event,
		/// so only the newly checked one acts.
		/// </summary>
		private void rbSimple_CheckedChanged(object sender, System.EventArgs e)
		{
			RadioButton rb = sender as RadioButton;
			if(rb != null && rb.Checked)
			{
				if(rb.Name == "rbSimple")
				{
					_gs = GradientStyleEnum.None;
					_hs = HatchStyleEnum.None;
				}
				UpdateImageList();
			}
		}

		/// <summary>
		/// Equal colors are left as they are; otherwise the swatches are redrawn. The owner is not
		/// updated here.
		/// </summary>
		private void btnSwap_Click(object sender, System.EventArgs e)
		{
			if(Color1 != Color2)
			{
				Color c = Color1;
				Color1 = Color2;
				Color2 = c;
				UpdateImageList();
			}
		}

		/// <summary>
		/// When Opaque is unchecked, every choice is disabled and the swatches are hidden. When it
		/// is checked with Gradient or Pattern, the swatches are shown and the second color and
		/// Swap are enabled; with Simple, those keep their current state.
		/// </summary>
		private void cbOpaque_CheckedChanged(object sender, EventArgs e)
		{
			if(cbOpaque.Checked)
			{
				rbSimple.Enabled = true;
				rbGradient.Enabled = true;
				rbPattern.Enabled = true;
				btnColor1.Enabled = true;
				if(!rbSimple.Checked)
				{
					lbFills.Visible = true;
					btnColor2.Enabled = true;
					btnSwap.Enabled = true;
					return;
				}
			}
			else
			{
				rbSimple.Enabled = false;
				rbGradient.Enabled = false;
				rbPattern.Enabled = false;
				btnColor1.Enabled = false;
				lbFills.Visible = false;
				btnColor2.Enabled = false;
				btnSwap.Enabled = false;
			}
		}


	}
}
