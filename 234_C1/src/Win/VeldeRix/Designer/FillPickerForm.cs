/*
 * Dialog for choosing a fill: opaque or not, one or two colors, and a simple, gradient or hatch
 * style. Checking a radio button calls CommitFillSelection, which renders a 64x64 preview of each
 * style in the current colors and fills lbFills with the matching enum values. Picking an entry
 * records that style and closes the form, and RunDialog clears both styles when Simple is checked.
 * The bFiringSelectionChanged flag makes the list handler ignore selection changes made while the
 * list is rebuilt. When the control passed in is a FillSwatch, it receives the fill after a color
 * button click.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Util.Localization;

namespace C1.Win.VeldeRix.Designer
{
	internal class FillPickerForm : DialogFormBase
	{
		// public fill info
		HatchStyleEnum hatchStyle = HatchStyleEnum.None;

		/// <summary>
		/// The two colors live in the ColorButton swatches, not in fields of this form.
		/// </summary>
		public Color Color1
		{
			get { return clrButton1.SwatchColor(); }
			set { clrButton1.SetSwatchColor(value); }
		}
		public Color Color2
		{
			get { return clrButton2.SwatchColor(); }
			set { clrButton2.SetSwatchColor(value); }
		}

		public GradientStyleEnum GradientStyle
		{
			get { return gradientStyle; }
			set { gradientStyle = value; }
		}
		public HatchStyleEnum HatchStyle
		{
			get { return this.hatchStyle; }
			set { this.hatchStyle = value; }
		}

		public bool Opaque
		{
			get { return opaqueCheckBox.Checked; }
			set { opaqueCheckBox.Checked = value; }
		}

		// event handling
		void CommitFillSelection()
		{
			// Until HandleLoad has checked a radio button, nothing is rebuilt.
			if (!simpleRadio.Checked && !gradientRadio.Checked && !patternRadio.Checked)
				return;
			// commit selection
			bFiringSelectionChanged = true;
			// A simple fill uses only Color1, so the list, the second color and Swap are hidden.
			// The flag is cleared here because this path returns early.
			if (simpleRadio.Checked)
			{
				lbFills.Visible = false;
				clrButton2.Visible = false;
				this.btnSwap.Visible = false;
				this.bFiringSelectionChanged = false;
				return;
			}
			else // (gradientRadio.Checked || patternRadio.Checked)
			{
				lbFills.Visible = true;
				clrButton2.Visible = true;
				this.btnSwap.Visible = true;
			}
			// Images are cleared along with the items so that image i keeps matching item i, which
			// is the pairing FillListBox draws.
			this.images.Images.Clear();
			lbFills.BeginUpdate();
			lbFills.Items.Clear();
			if (gradientRadio.Checked)
			{
				for (int i = 0; i < Enum.GetValues(typeof(GradientStyleEnum)).Length; ++i)
				{
					GradientStyleEnum gradientStyle = (GradientStyleEnum)Enum.GetValues(typeof(GradientStyleEnum)).GetValue(i);
					// None is skipped, so the list holds only real gradient styles.
					if (gradientStyle == GradientStyleEnum.None)
						continue;
					Bitmap bitmap = new Bitmap(this.images.ImageSize.Width, this.images.ImageSize.Height);
					Rectangle rect = new Rectangle(Point.Empty, bitmap.Size);
					Brush brush = C1.Win.DorviRoBase.ChartDrawing.CreateBrush(this.Color1, this.Color2, rect, (C1.Util.Styles.GradientStyleEnum)gradientStyle);
					// If CreateBrush returns null, a solid Color1 fill is used so every entry
					// still gets a preview.
					if (brush == null)
						brush = new SolidBrush(this.Color1);
					Graphics g = Graphics.FromImage(bitmap);
					g.FillRectangle(brush, rect);
					g.Dispose();
					if (brush != null)
						brush.Dispose();
					this.images.Images.Add(bitmap);
					this.lbFills.Items.Add(gradientStyle);
				}
				// Preselects the current gradient. The resulting SelectedIndexChanged is ignored
				// because the flag is set, so the form stays open.
				if (gradientStyle != GradientStyleEnum.None)
					this.lbFills.SelectedItem = gradientStyle;
			}
			else if (patternRadio.Checked)
			{
				for (int i = 0; i < Enum.GetValues(typeof(HatchStyleEnum)).Length; ++i)
				{
					HatchStyleEnum hatchStyle = (HatchStyleEnum)Enum.GetValues(typeof(HatchStyleEnum)).GetValue(i);
					if (hatchStyle != HatchStyleEnum.None)
					{
						Bitmap bitmap = new Bitmap(this.images.ImageSize.Width, this.images.ImageSize.Height);
						Rectangle rect = new Rectangle(Point.Empty, bitmap.Size);
						// Color2 is the foreground and Color1 the background, the same order
						// FillSwatch paints with. The cast maps styles by numeric value.
						Brush brush = new System.Drawing.Drawing2D.HatchBrush((System.Drawing.Drawing2D.HatchStyle)hatchStyle, 
							this.Color2, this.Color1);
						if (brush == null)
							brush = new SolidBrush(this.Color1);
						Graphics g = Graphics.FromImage(bitmap);
						g.FillRectangle(brush, rect);
						g.Dispose();
						if (brush != null)
							brush.Dispose();
						this.images.Images.Add(bitmap);
						this.lbFills.Items.Add(hatchStyle);
					}
					if (this.hatchStyle != HatchStyleEnum.None)
						this.lbFills.SelectedItem = this.hatchStyle;
				}
			}
			lbFills.EndUpdate();
			// The flag is cleared after EndUpdate, so later user clicks reach the list handler.
			this.bFiringSelectionChanged = false;
		}

		/// <summary>
		/// The control is used to apply culture settings and becomes the preview target. The height
		/// is reduced by one line of the form's font.
		/// </summary>
		internal FillPickerForm(Control control)
			: base(control)
		{
			// init

			InitializeComponent();

			// adjust form size
			Size = new Size(Size.Width, Size.Height - FontHeight);

			// set manager
			if (control != null)
			{
				C1.Win.DorviRoBase.ChartDrawing.ApplyCulture(control, this);
				this.ctrlControl = control;
			}

			// localize
			LoadComplete();
			LocalizationManager.ApplyLocalization(this, this.components);
			this.btnSwap.FlatStyle = FlatStyle.System;
		
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// The list's 72-pixel columns and rows hold 64x64 images inside FillListBox's 4-pixel
		/// margins, which leaves no width for text, so only swatches are shown.
		/// </summary>
		void InitializeComponent()
		{
			Font= new System.Drawing.Font("Tahoma", 8);
			
			this.components = new System.ComponentModel.Container();
			this.simpleRadio = new System.Windows.Forms.RadioButton();
			this.gradientRadio = new System.Windows.Forms.RadioButton();
			this.patternRadio = new System.Windows.Forms.RadioButton();
			this.lbFills = new FillListBox();
			this.images = new System.Windows.Forms.ImageList(this.components);
			this.clrButton1 = new ColorButton();
			this.clrButton2 = new ColorButton();
			this.btnSwap = new System.Windows.Forms.Button();
			this.opaqueCheckBox = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// simpleRadio
			// 
			this.simpleRadio.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.simpleRadio.Location = new System.Drawing.Point(72, 4);
			this.simpleRadio.Name = "rbSimple";
			this.simpleRadio.Size = new System.Drawing.Size(64, 20);
			this.simpleRadio.TabIndex = 0;
			this.simpleRadio.Text = "Simple";
			this.simpleRadio.CheckedChanged += new System.EventHandler(this.HandleRadioButtonCheckedChanged);
			// 
			// gradientRadio
			// 
			this.gradientRadio.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.gradientRadio.Location = new System.Drawing.Point(136, 4);
			this.gradientRadio.Name = "rbGradient";
			this.gradientRadio.Size = new System.Drawing.Size(90, 20);
			this.gradientRadio.TabIndex = 1;
			this.gradientRadio.Text = "Gradient";
			this.gradientRadio.CheckedChanged += new System.EventHandler(this.HandleRadioButtonCheckedChanged);
			// 
			// patternRadio
			// 
			this.patternRadio.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.patternRadio.Location = new System.Drawing.Point(226, 4);
			this.patternRadio.Name = "rbPattern";
			this.patternRadio.Size = new System.Drawing.Size(64, 20);
			this.patternRadio.TabIndex = 2;
			this.patternRadio.Text = "Pattern";
			this.patternRadio.CheckedChanged += new System.EventHandler(this.HandleRadioButtonCheckedChanged);
			// 
			// lbFills
			// 
			this.lbFills.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lbFills.ColumnWidth = 72;
			this.lbFills.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.lbFills.Images = this.images;
			this.lbFills.IntegralHeight = false;
			this.lbFills.ItemHeight = 72;
			this.lbFills.Location = new System.Drawing.Point(8, 64);
			this.lbFills.MultiColumn = true;
			this.lbFills.Name = "lbFills";
			this.lbFills.Size = new System.Drawing.Size(272, 168);
			this.lbFills.TabIndex = 3;
			this.lbFills.SelectedIndexChanged += new System.EventHandler(this.HandleFillListBoxSelectedIndexChanged);
			// 
			// images
			// 
			this.images.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
			this.images.ImageSize = new Size(64, 64); 
			this.images.TransparentColor = Color.Transparent;
			// 
			// clrButton1
			// 
			this.clrButton1.SetSwatchColor(System.Drawing.Color.Red);
			this.clrButton1.Location = new System.Drawing.Point(8, 34);
			this.clrButton1.Name = "btnColor1";
			this.clrButton1.Size = new System.Drawing.Size(100, 22);
			this.clrButton1.TabIndex = 4;
			this.clrButton1.Text = "Color1";
			this.clrButton1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.clrButton1.Click += new System.EventHandler(this.HandleColorButtonClick);
			// 
			// clrButton2
			// 
			this.clrButton2.SetSwatchColor(System.Drawing.Color.Red);
			this.clrButton2.Location = new System.Drawing.Point(180, 34);
			this.clrButton2.Name = "btnColor2";
			this.clrButton2.Size = new System.Drawing.Size(100, 22);
			this.clrButton2.TabIndex = 5;
			this.clrButton2.Text = "Color2";
			this.clrButton2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.clrButton2.Click += new System.EventHandler(this.HandleColorButtonClick);
			// 
			// btnSwap
			// 
			this.btnSwap.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnSwap.Location = new System.Drawing.Point(115, 34);
			this.btnSwap.Name = "btnSwap";
			this.btnSwap.Size = new System.Drawing.Size(58, 22);
			this.btnSwap.TabIndex = 6;
			this.btnSwap.Text = "Swap";
			this.btnSwap.Click += new System.EventHandler(this.HandleSwapButtonClick);
			// 
			// opaqueCheckBox
			// 
			this.opaqueCheckBox.Location = new System.Drawing.Point(8, 4);
			this.opaqueCheckBox.Name = "cbOpaque";
			this.opaqueCheckBox.Size = new System.Drawing.Size(64, 20);
			this.opaqueCheckBox.TabIndex = 7;
			this.opaqueCheckBox.Text = "Opaque";
			this.opaqueCheckBox.CheckedChanged += new EventHandler(this.HandleOpaqueCheckedChanged);
			// 
			// FillPickerForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(274, 242);
			this.ControlBox = false;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.opaqueCheckBox,
				this.btnSwap,
				this.clrButton2,
				this.clrButton1,
				this.lbFills,
				this.patternRadio,
				this.gradientRadio,
				this.simpleRadio});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MinimumSize = new System.Drawing.Size(300, 248);
			this.Name = "FillPickerForm";
			this.ShowInTaskbar = false;
			((Form)this).ShowIcon = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Load += new System.EventHandler(this.HandleLoad);
			this.ResumeLayout(false);
		}

		// public and protected members
		public DialogResult RunDialog()
		{
			// With Simple checked, both styles are reset to None, so a gradient or hatch chosen
			// earlier is not returned.
			InteractiveEditEnd();

			if (simpleRadio.Checked)
			{
				this.hatchStyle = HatchStyleEnum.None;
				gradientStyle = GradientStyleEnum.None;
			}

			return DialogResult;
		}
		protected override bool CanClose()
		{
			// The form stays open while either color button reports IsDirty.
			return !this.clrButton1.IsDirty && !this.clrButton2.IsDirty;
		}

		// event handling
		void HandleColorButtonClick(object sender, EventArgs e)
		{
			// Rebuilds the previews in the current colors, then copies the whole fill to the
			// swatch that opened the form, if it is a FillSwatch.
			this.CommitFillSelection();

			// update preview area
			FillSwatch control = ctrlControl as FillSwatch;
			if (control != null)
			{
				control.Color1 = this.Color1;
				control.Color2 = this.Color2;
				control.Opaque  = this.Opaque;
				control.GradientStyle  = gradientStyle;
				control.HatchStyle = this.hatchStyle;

				control.Invalidate();
			}
		}
		void HandleFillListBoxSelectedIndexChanged(object sender, EventArgs e)
		{
			// Ignores selection changes made while CommitFillSelection repopulates the list.
			if (this.bFiringSelectionChanged) return;

			if (lbFills.Items.Count > 0 && lbFills.SelectedIndex >= 0)
			{
				// update current selection
				if (this.gradientRadio.Checked)
				{
					this.gradientStyle = (GradientStyleEnum)lbFills.SelectedItem;
				}
				else
				{
					this.gradientStyle = GradientStyleEnum.None;
				}
				if (this.patternRadio.Checked)
				{
					this.hatchStyle = (HatchStyleEnum)lbFills.SelectedItem;
				}
				else
				{
					this.hatchStyle = HatchStyleEnum.None;
				}

				// Choosing a fill closes the form at once.
				Close();
			}
		}

		void HandleLoad(object sender, EventArgs e)
		{
			// Applies Opaque's enabled states first, then checks the radio button for the incoming
			// style, with gradient taking precedence over hatch.
			HandleOpaqueCheckedChanged(this, new EventArgs());
			if (this.gradientStyle != GradientStyleEnum.None)
				gradientRadio.Checked = true;
			else if (this.hatchStyle != HatchStyleEnum.None)
				patternRadio.Checked = true;
			else
				simpleRadio.Checked = true;
			// The radio handler also commits when Checked changes. This call covers a radio button
			// that was already checked, which raises no event.
			this.CommitFillSelection();
		}

		void HandleRadioButtonCheckedChanged(object sender, EventArgs e)
		{
			RadioButton rb = sender as RadioButton;
			if (rb != null)
				if (rb.Checked)
				{
					// The button is identified by the Name set in InitializeComponent.
					if (rb.Name == "rbSimple")
					{
						gradientStyle = GradientStyleEnum.None;
						hatchStyle = HatchStyleEnum.None;
					}
					CommitFillSelection();
				}
		}

		void HandleSwapButtonClick(object sender, EventArgs e)
		{
			// Gradient and hatch previews depend on color order, so they are rebuilt after a swap.
			// Equal colors skip the work.
			if (this.Color1 != this.Color2)
			{
				Color tmp = this.Color1;
				this.Color1 = this.Color2;
				this.Color2 = tmp;
				CommitFillSelection();
			}
		}

		void HandleOpaqueCheckedChanged(object sender, EventArgs e)
		{
			// When opaque, the list and the second color come back only for gradient or pattern
			// modes. When not opaque, every fill control is disabled and the list is hidden.
			if (opaqueCheckBox.Checked)
			{
				simpleRadio.Enabled = true;
				gradientRadio.Enabled = true;
				patternRadio.Enabled = true;
				clrButton1.Enabled = true;
				if (!this.simpleRadio.Checked)
				{
					lbFills.Visible = true;
					clrButton2.Enabled = true;
					btnSwap.Enabled = true;
				}
			}
			else
			{
				simpleRadio.Enabled = false;
				gradientRadio.Enabled = false;
				patternRadio.Enabled = false;
				clrButton1.Enabled = false;
				lbFills.Visible = false;
				clrButton2.Enabled = false;
				btnSwap.Enabled = false;
			}
		}

		internal System.Windows.Forms.RadioButton simpleRadio;
		internal System.Windows.Forms.RadioButton gradientRadio;
		internal System.Windows.Forms.RadioButton patternRadio;
		FillListBox lbFills;
		System.Windows.Forms.ImageList images;
		ColorButton clrButton1;
		ColorButton clrButton2;
		GradientStyleEnum gradientStyle;
		System.Windows.Forms.Button btnSwap;
		internal System.Windows.Forms.CheckBox opaqueCheckBox;

		// required designer variable
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// True while CommitFillSelection rebuilds the list.
		/// </summary>
		bool bFiringSelectionChanged = false;
		/// <summary>
		/// The control that opened the form. Fill values are pushed to it only when it is a
		/// FillSwatch.
		/// </summary>
		Control ctrlControl;
	}
}
