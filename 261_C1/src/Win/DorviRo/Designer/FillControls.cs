/*
 * Provides a fill editor made of a swatch button and a popup picker. Clicking FillSwatch opens
 * FillPickerForm with the swatch's colours, styles and opacity, shows it through ApplySelection,
 * and copies the results back. The picker has simple, gradient and pattern modes chosen by radio
 * buttons. For gradient and pattern, FillList draws a thumbnail for every style except None.
 * Choosing a thumbnail stores that style and closes the popup. Clicking a colour button pushes the
 * current values into the parent swatch, so it previews them while the popup is still open.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;
using C1.Win.DorviRoBase;

namespace C1.Win.DorviRo.Designer
{
	internal class FillPickerForm : PickerFormBase
	{
		
		#region Constructor
		/// <summary>
		/// The height is reduced by one font height. When an owning control is given, it is kept as
		/// _parent so colour changes can update it live.
		/// </summary>
		internal FillPickerForm(Control control) : base(control)
		{
			InitializeComponent();

			Size = new Size(Size.Width, Size.Height - FontHeight);
			if (control != null)
			{
				ChartGeometry.SetFront(control, this);
				_parent = control;
			}

			Localize();
			
			C1.Util.Localization.LocalizationStrings.Localize(this, _components);

			// Set after localization, replacing the Flat style the designer code assigns.
			_btnSwap.FlatStyle = System.Windows.Forms.FlatStyle.System;
		}
		#endregion Constructor

		#region Fields

		// Controls.
		private Button _btnSwap;
		internal CheckBox opaqueCheckBox;
		private ColorButton _cbColor1;
		private ColorButton _cbColor2;
		private FillListBox _lbFills;
		internal RadioButton simpleRadio, gradientRadio, patternRadio;
		private ImageList _imageList;
		private System.ComponentModel.IContainer _components;
		
		private GradientStyleEnum _GradientStyle;

		/// <summary>
		/// True while FillList rebuilds the thumbnails, so FillsLB_Selected ignores the selection
		/// changes that FillList causes; otherwise reselecting the current style would close the
		/// form.
		/// </summary>
		private bool _internalCheck = false;
		private Control _parent;
		private HatchStyleEnum _HathStyle = HatchStyleEnum.None;
		#endregion Fields

		#region Properties
		
		public Color Color1
		{
			get
			{
				return _cbColor1.GetColor();
			}
			set
			{
				_cbColor1.SetColor(value);
			}
		}
		
		public Color Color2
		{
			get
			{
				return _cbColor2.GetColor();
			}
			set
			{
				_cbColor2.SetColor(value);
			}
		}
		
		public GradientStyleEnum GradientStyle
		{
			get
			{
				return _GradientStyle;
			}
			set
			{
				_GradientStyle = value;
			}
		}
		public HatchStyleEnum HathcStyle
		{
			get
			{
				return _HathStyle;
			}
			set
			{
				_HathStyle = value;
			}
		}
		public bool Opaque
		{
			get
			{
				return opaqueCheckBox.Checked;
			}
			set
			{
				opaqueCheckBox.Checked = value;
			}
		}
		
		#endregion Properties

		#region Implementation

		/// <summary>
		/// Does nothing when no radio button is checked. Simple mode only hides the list, second
		/// colour and swap button. The other modes clear and regenerate the thumbnails, adding
		/// images and items in the same order so the nth image belongs to the nth item.
		/// </summary>
		private void FillList()
		{
			if (!simpleRadio.Checked && !gradientRadio.Checked && !patternRadio.Checked) return;
			_internalCheck = true;
			if (simpleRadio.Checked)
			{
				_lbFills.Visible = false;
				_cbColor2.Visible = false;
				_btnSwap.Visible = false;

				_internalCheck = false;
				return;
			}
			else
			{
				_lbFills.Visible = true;
				_cbColor2.Visible = true;
				_btnSwap.Visible = true;
			}

			_imageList.Images.Clear();
			_lbFills.BeginUpdate();
			// Fill items.
			_lbFills.Items.Clear();

			if (gradientRadio.Checked)
			{
				foreach (GradientStyleEnum val in Enum.GetValues(typeof(GradientStyleEnum)))
				{
					if(val == GradientStyleEnum.None)
						continue;

					Bitmap bmp = new Bitmap(_imageList.ImageSize.Width, _imageList.ImageSize.Height);
					Rectangle rect = new Rectangle(Point.Empty, bmp.Size);
					Brush br = ChartGeometry.GetGradientBrush(Color1, Color2, rect, (C1.Util.Styles.GradientStyleEnum)val);
					// Falls back to a solid brush in Color1 when no gradient brush is returned.
					if (br == null) br = new SolidBrush(Color1);

					Graphics g = Graphics.FromImage(bmp);
					g.FillRectangle(br, rect);
					g.Dispose();
					
					if (br != null) br.Dispose();

					_imageList.Images.Add(bmp);
					_lbFills.Items.Add(val);
				}
				// Reselects the stored style while _internalCheck is still set, so the form stays
				// open.
				if (_GradientStyle != GradientStyleEnum.None)
					_lbFills.SelectedItem = _GradientStyle;
			}
			
			else if (patternRadio.Checked)
			{
				foreach (HatchStyleEnum val in Enum.GetValues(typeof(HatchStyleEnum)))
				{
					if (val == HatchStyleEnum.None)
						continue;

					Bitmap bmp = new Bitmap(_imageList.ImageSize.Width, _imageList.ImageSize.Height);
					Rectangle rect = new Rectangle(Point.Empty, bmp.Size);
					// The hatch is drawn with Color2 in front and Color1 behind, the same order
					// FillSwatch.OnPaint uses, so thumbnail and swatch match.
					Brush br= new HatchBrush(((HatchStyle)val), Color2, Color1);
					if (br == null) br = new SolidBrush(Color1);

					Graphics g = Graphics.FromImage(bmp);
					g.FillRectangle(br, rect);
					g.Dispose();
					
					if (br != null) br.Dispose();

					_imageList.Images.Add(bmp);
					_lbFills.Items.Add(val);
				}
				if (_HathStyle != HatchStyleEnum.None)
					_lbFills.SelectedItem = _HathStyle;
			}
			_lbFills.EndUpdate();
			_internalCheck = false;
		}

#endregion

		#region Dispose

		protected override void Dispose(bool disposing)
		{
			if(disposing && _components != null)
			{
				_components.Dispose();
			}
			base.Dispose (disposing);
		}

		#endregion

		#region Designer generated code

		private void InitializeComponent()
		{
			this.Font = new Font("Tahoma",8);
			_components = new System.ComponentModel.Container();
			simpleRadio = new RadioButton();
			gradientRadio = new RadioButton();
			patternRadio = new RadioButton();
			_lbFills = new FillListBox();
			_imageList = new ImageList(_components);
			_cbColor1 = new ColorButton();
			_cbColor2 = new ColorButton();
			_btnSwap = new Button();
			opaqueCheckBox = new CheckBox();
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
			this.simpleRadio.CheckedChanged += new System.EventHandler(this.rb_CheckedChanged);
			// 
			// gradientRadio
			// 
			this.gradientRadio.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.gradientRadio.Location = new System.Drawing.Point(136, 4);
			this.gradientRadio.Name = "rbGradient";
			this.gradientRadio.Size = new System.Drawing.Size(90, 20);
			this.gradientRadio.TabIndex = 1;
			this.gradientRadio.Text = "Gradient";
			this.gradientRadio.CheckedChanged += new System.EventHandler(this.rb_CheckedChanged);
			// 
			// patternRadio
			// 
			this.patternRadio.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.patternRadio.Location = new System.Drawing.Point(226, 4);
			this.patternRadio.Name = "rbPattern";
			this.patternRadio.Size = new System.Drawing.Size(64, 20);
			this.patternRadio.TabIndex = 2;
			this.patternRadio.Text = "Pattern";
			this.patternRadio.CheckedChanged += new System.EventHandler(this.rb_CheckedChanged);
			// 
			// _lbFills
			// 
			this._lbFills.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this._lbFills.ColumnWidth = 72;
			this._lbFills.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this._lbFills.ImageList = this._imageList;
			this._lbFills.IntegralHeight = false;
			this._lbFills.ItemHeight = 72;
			this._lbFills.Location = new System.Drawing.Point(8, 64);
			this._lbFills.MultiColumn = true;
			this._lbFills.Name = "lbFills";
			this._lbFills.Size = new System.Drawing.Size(272, 168);
			this._lbFills.TabIndex = 3;
			this._lbFills.SelectedIndexChanged += new System.EventHandler(this.FillsLB_Selected);
			// 
			// _imageList
			// 
			this._imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
			this._imageList.ImageSize = new System.Drawing.Size(64, 64);
			this._imageList.TransparentColor = System.Drawing.Color.Transparent;
			// _cbColor1
			// 
			this._cbColor1.SetColor(Color.Red);
			this._cbColor1.Location = new System.Drawing.Point(8, 34);
			this._cbColor1.Name = "btnColor1";
			this._cbColor1.Size = new System.Drawing.Size(100, 22);
			this._cbColor1.TabIndex = 4;
			this._cbColor1.Text = "Color1";
			this._cbColor1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this._cbColor1.Click += new System.EventHandler(this.BColor_Click);
			// 
			// _cbColor2
			// 
			this._cbColor2.SetColor(Color.Red);
			this._cbColor2.Location = new System.Drawing.Point(180, 34);
			this._cbColor2.Name = "btnColor2";
			this._cbColor2.Size = new System.Drawing.Size(100, 22);
			this._cbColor2.TabIndex = 5;
			this._cbColor2.Text = "Color2";
			this._cbColor2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this._cbColor2.Click += new System.EventHandler(this.BColor_Click);
			// 
			// _btnSwap
			// 
			this._btnSwap.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this._btnSwap.Location = new System.Drawing.Point(115, 34);
			this._btnSwap.Name = "btnSwap";
			this._btnSwap.Size = new System.Drawing.Size(58, 22);
			this._btnSwap.TabIndex = 6;
			this._btnSwap.Text = "Swap";
			this._btnSwap.Click += new System.EventHandler(this.SwapButton_Click);
			// 
			// opaqueCheckBox
			// 
			this.opaqueCheckBox.Location = new System.Drawing.Point(8, 4);
			this.opaqueCheckBox.Name = "cbOpaque";
			this.opaqueCheckBox.Size = new System.Drawing.Size(64, 20);
			this.opaqueCheckBox.TabIndex = 7;
			this.opaqueCheckBox.Text = "Opaque";
			this.opaqueCheckBox.CheckedChanged += new System.EventHandler(this._chkOpaque_CheckChanged);
			// 
			// FillPickerForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(274, 242);
			this.ControlBox = false;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.opaqueCheckBox,
				this._btnSwap,
				this._cbColor2,
				this._cbColor1,
				this._lbFills,
				this.patternRadio,
				this.gradientRadio,
				this.simpleRadio});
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
		/// Shows the popup and returns its DialogResult. In simple mode both styles are reset to
		/// None, so callers read a plain fill.
		/// </summary>
		public DialogResult ApplySelection()
		{
			ShowPopup();
			if (simpleRadio.Checked)
			{
				_HathStyle = HatchStyleEnum.None;
				_GradientStyle = GradientStyleEnum.None;
			}
			return DialogResult;
		}
		
		/// <summary>
		/// Returns false while the mouse is over either colour button.
		/// </summary>
		protected override bool CanClose
		{
			get
			{
				return !_cbColor1.IsMouseIn() && !_cbColor2.IsMouseIn();
			}
		}

		#region Event Handlers

		/// <summary>
		/// Redraws the thumbnails with the current colours, then copies every value into the owning
		/// swatch and repaints it.
		/// </summary>
		private void BColor_Click(object sender, EventArgs e)
		{
			FillList();
			if (_parent is FillSwatch)
			{
				FillSwatch fill = (FillSwatch)_parent;
				fill.Color1 = Color1;
				fill.Color2 = Color2;
				fill.Opaque = Opaque;
				fill.GradientStyle = GradientStyle;
				fill.HatchStyle = HathcStyle;
				fill.Invalidate();
			}
		}

		/// <summary>
		/// Stores the style for the active mode, clears the other one, and closes the picker.
		/// </summary>
		private void FillsLB_Selected(object sender, EventArgs e)
		{
			if (_internalCheck) return;
			if (_lbFills.Items.Count > 0 && _lbFills.SelectedIndex >= 0)
			{
				if (gradientRadio.Checked)
					_GradientStyle = (GradientStyleEnum)_lbFills.SelectedItem;
				else
					_GradientStyle = GradientStyleEnum.None;

				if (patternRadio.Checked)
					_HathStyle = (HatchStyleEnum)_lbFills.SelectedItem;
				else
					_HathStyle = HatchStyleEnum.None;
                Close();
			}
		}

		/// <summary>
		/// Gradient wins over pattern when both styles are set. Checking a radio button usually
		/// runs FillList through rb_CheckedChanged; the explicit call covers a button that was
		/// already checked and so raised no event.
		/// </summary>
		private void FillPickerForm_Load(object sender, EventArgs e)
		{
			_chkOpaque_CheckChanged(this, new EventArgs());
			if (_GradientStyle != GradientStyleEnum.None)
				gradientRadio.Checked = true;
			else if (_HathStyle != HatchStyleEnum.None)
				patternRadio.Checked = true;
			else
				simpleRadio.Checked = true;
			FillList();
		}

		/// <summary>
		/// The simple mode is recognised by the control Name set in InitializeComponent.
		/// </summary>
		private void rb_CheckedChanged(object sender, EventArgs e)
		{
			RadioButton rb = sender as RadioButton;
			if (rb != null && rb.Checked)
			{
				if (rb.Name == "rbSimple")
				{
					_GradientStyle = GradientStyleEnum.None;
					_HathStyle = HatchStyleEnum.None;
				}
				FillList();
			}
		}

		/// <summary>
		/// Only swaps and redraws when the two colours differ.
		/// </summary>
		private void SwapButton_Click(object sender, EventArgs e)
		{
			if (Color1 != Color2)
			{
				Color tmp = Color1;
				Color1 = Color2;
				Color2 = tmp;
				FillList();
			}
		}
		/// <summary>
		/// Unchecking disables every fill control except this checkbox and hides the thumbnails.
		/// Checking re-enables the second colour, swap button and thumbnails only outside simple
		/// mode.
		/// </summary>
		private void _chkOpaque_CheckChanged(object sender, EventArgs e)
		{
			if (opaqueCheckBox.Checked)
			{
				simpleRadio.Enabled = true;
				gradientRadio.Enabled = true;
				patternRadio.Enabled = true;
				_cbColor1.Enabled = true;
				if (!simpleRadio.Checked)
				{
					_lbFills.Visible = true;
					_cbColor2.Enabled = true;
					_btnSwap.Enabled = true;
				}
			}
			else
			{
				simpleRadio.Enabled = false;
				gradientRadio.Enabled = false;
				patternRadio.Enabled = false;
				_cbColor1.Enabled = false;
				_lbFills.Visible = false;
				_cbColor2.Enabled = false;
				_btnSwap.Enabled = false;
			}
		}
		#endregion Event Handlers
	}

	#region Fill preview

	/// <summary>
	/// Button that paints the current fill next to its text and opens FillPickerForm when clicked.
	/// </summary>
	internal class FillSwatch : PaintedButton
	{
		private GradientStyleEnum _gradientStyle = GradientStyleEnum.None;
		private FillStyle _fillStyle;

		private Color _color1 = Color.Red;
		private Color _color2 = Color.Red;
		private HatchStyleEnum _hatchStyle = HatchStyleEnum.None;
		private bool _Opaque = true;

		public Color Color1
		{
			get
			{
				return _color1;
			}
			set
			{
				_color1 = value;
			}
		}

		public Color Color2
		{
			get
			{
				return _color2;
			}
			set
			{
				_color2 = value;
			}
		}

		public GradientStyleEnum GradientStyle
		{
			get
			{
				return _gradientStyle;
			}
			set
			{
				_gradientStyle = value;
			}
		}

		public HatchStyleEnum HatchStyle
		{
			get
			{
				return _hatchStyle;
			}
			set
			{
				_hatchStyle = value;
			}
		}

		public bool Opaque
		{
			get
			{
				return _Opaque;
			}
			set
			{
				_Opaque = value;
				if (_Opaque)
				{
					Text = C1.Util.Localization.LocalizationStrings.GetString("Fill");
				}
				else
				{
					Text = C1.Util.Localization.LocalizationStrings.GetString("No fill");
				}
			}
		}

		public FillStyle CurrentFill
		{
			get
			{
				return _fillStyle;
			}
			set
			{
				_fillStyle = value;
			}
		}

		/// <summary>
		/// Reads colours, styles and opacity from a Style; Opaque goes through its setter so the
		/// text changes too.
		/// </summary>
		public void ApplyStyle(Style value)
		{
			_color1 = value.BackColor;
			_color2 = value.BackColor2;
			_hatchStyle = value.HatchStyle;
			_gradientStyle = value.GradientStyle;
			Opaque = value.Opaque;

			Invalidate();
		}

		/// <summary>
		/// Assigns only the properties whose values differ from the swatch's.
		/// </summary>
		public void WriteStyle(Style value)
		{

			if (value.BackColor != _color1)
				value.BackColor = _color1;
			if (value.BackColor2 != _color2)
				value.BackColor2 = _color2;
			if (value.HatchStyle != _hatchStyle)
				value.HatchStyle = _hatchStyle;
			if (value.GradientStyle != _gradientStyle)
				value.GradientStyle = _gradientStyle;
			if (value.Opaque != _Opaque)
				value.Opaque = _Opaque;
		}


		/// <summary>
		/// Paints a sample 30 pixels wide, 53 pixels in from the right edge, inset 5 pixels top and
		/// bottom; a 22-pixel-high button gives a 12-pixel-high sample. Gradient takes precedence
		/// over hatch, and a solid Color1 brush is the fallback.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);
			if (_Opaque)
			{
				Rectangle rect = new Rectangle(ClientRectangle.Right - 53, 
					ClientRectangle.Top + 5, 30, 
					ClientRectangle.Height - 10);

				Brush br = null;
				if (_gradientStyle != GradientStyleEnum.None)
					br = ChartGeometry.GetGradientBrush(Color1, Color2, rect, (C1.Util.Styles.GradientStyleEnum)_gradientStyle);
				else if (_hatchStyle != HatchStyleEnum.None)
					br= new HatchBrush(((System.Drawing.Drawing2D.HatchStyle)_hatchStyle), Color2, Color1);
				if (br == null )
					br = new SolidBrush(Color1);
				e.Graphics.FillRectangle(br, rect);
				if (br != null)
					br.Dispose();
			}
		}

		/// <summary>
		/// When CurrentFill is set, the opacity checkbox is hidden, and a texture fill starts with
		/// no radio button checked. The picker's values are copied back whatever its DialogResult,
		/// then Click is raised and the swatch repainted.
		/// </summary>
		protected override void OnClick(EventArgs e)
		{
			HookAllControls = true;
			FillPickerForm form = new FillPickerForm(this);
			form.Color1 = _color1;
			form.Color2 = _color2;
			form.HathcStyle = _hatchStyle;
			form.GradientStyle = _gradientStyle;
			form.Opaque = _Opaque;
			if (_fillStyle != null)
			{
				form.opaqueCheckBox.Visible = false;
				if (_fillStyle.FillType == FillTypeEnum.Texture)
				{
					form.gradientRadio.Checked = false;
					form.patternRadio.Checked = false;
					form.simpleRadio.Checked = false;
				}
			}
			form.ApplySelection();
			_color1 = form.Color1;
			_color2 = form.Color2;
			_hatchStyle = form.HathcStyle;
			_gradientStyle = form.GradientStyle;
			Opaque = form.Opaque;
			base.OnClick (e);
			Invalidate();
			HookAllControls = false;
		}
	}

	#endregion
}
