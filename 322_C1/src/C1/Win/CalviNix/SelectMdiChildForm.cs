/*
 * Provides two WinForms pieces for the CalviNix menus: a dialog that lists a set of child forms
 * and reports the one picked, and a side caption object that an owner bar lays out and paints. For
 * the dialog, the caller sets ChildForms before the form loads. OnLoad then fills the list and
 * preselects the active MDI child, and selection changes keep SelectedForm in step until a button
 * sets the dialog result. The side caption stores text, image sources, colors and font, and falls
 * back to its owner bar's font and colors when a value is unset. It calls OnChange after each
 * effective change so the bar repaints. The owner must call LayoutParts with the caption area
 * before Draw, since Draw paints nothing while the laid-out area is empty.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;
using System.Resources;
using C1.Framework;
using C1.Win.CalviNix.Localization;

namespace C1.Win.CalviNix
{
	#region Undocumented

	/// <summary>
	/// Dialog that lets the user pick one form from ChildForms; the list shows each form's Text
	/// through WindowItem.
	/// </summary>
	public class C1SelectMdiChildForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// These controls are also exposed through WindowsList, ButtonOk and ButtonCancel, so
		/// callers can change their items and look from outside.
		/// </summary>
		protected System.Windows.Forms.ListBox m_windowsList;
		protected System.Windows.Forms.Button m_btnOK;
		protected System.Windows.Forms.Button m_btnCancel;

		/// <summary>
		/// Indicates the child forms to set.
		/// </summary>
		private System.Windows.Forms.Form[] _childForms;
		/// <summary>
		/// The selected form.
		/// </summary>
		private System.Windows.Forms.Form _selectedForm;

		public C1SelectMdiChildForm()
		{
			InitializeComponent();

			// These localized strings overwrite the literal texts that InitializeComponent
			// assigns, which is why they must come after that call.
			Text = Strings.MdiWindowListTitle;
			m_btnOK.Text = Strings.DialogOK;
			m_btnCancel.Text = Strings.DialogCancel;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(C1SelectMdiChildForm));
			this.m_windowsList = new System.Windows.Forms.ListBox();
			this.m_btnOK = new System.Windows.Forms.Button();
			this.m_btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// m_windowsList
			// 
			this.m_windowsList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.m_windowsList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.m_windowsList.Name = "m_windowsList";
			this.m_windowsList.Size = new System.Drawing.Size(220, 197);
			this.m_windowsList.TabIndex = 0;
			this.m_windowsList.DoubleClick += new System.EventHandler(this.m_windowsList_DoubleClick);
			this.m_windowsList.SelectedIndexChanged += new System.EventHandler(this.m_windowsList_SelectedIndexChanged);
			// 
			// m_btnOK
			// 
			this.m_btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnOK.Location = new System.Drawing.Point(52, 208);
			this.m_btnOK.Name = "m_btnOK";
			this.m_btnOK.TabIndex = 1;
			this.m_btnOK.Text = "OK";
			// 
			// m_btnCancel
			// 
			this.m_btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnCancel.Location = new System.Drawing.Point(132, 208);
			this.m_btnCancel.Name = "m_btnCancel";
			this.m_btnCancel.TabIndex = 2;
			this.m_btnCancel.Text = "Cancel";
			// 
			// C1SelectMdiChildForm
			// 
			this.AcceptButton = this.m_btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.m_btnCancel;
			this.ClientSize = new System.Drawing.Size(220, 237);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																																this.m_btnCancel,
																																this.m_btnOK,
																																this.m_windowsList});
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(190, 200);
			this.Name = "C1SelectMdiChildForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Select Window";
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Only OnLoad reads this, so a value set after the form has loaded does not change the
		/// list. Null leaves the list empty, and a null entry is listed under the localized none
		/// text.
		/// </summary>
		public Form[] ChildForms
		{
			get { return _childForms; }
			set { _childForms = value; }
		}

		/// <summary>
		/// Starts as the active MDI child found in OnLoad and then follows the list selection; null
		/// when nothing is selected.
		/// </summary>
		public Form SelectedForm
		{
			get { return _selectedForm; }
		}

		public ListBox WindowsList
		{
			get { return m_windowsList; }
		}

		public Button ButtonOk
		{
			get { return m_btnOK; }
		}

		public Button ButtonCancel
		{
			get { return m_btnCancel; }
		}

		protected override void OnLoad(System.EventArgs e)
		{
			if (_childForms != null)
			{
				// Every entry, null ones included, gets a list item in array order, so list
				// indices match array indices; if several entries pass the active-child test, the
				// last one stays selected.
				foreach (Form f in _childForms)
				{
					m_windowsList.Items.Add(new WindowItem(f));
					if (f != null && f.MdiParent != null && f.MdiParent.ActiveMdiChild == f)
					{
						_selectedForm = f;
						// The item just added is the last one, so an active form at array position
						// 2 gets index 2. Setting the index also raises SelectedIndexChanged,
						// which stores the same form.
						m_windowsList.SelectedIndex = m_windowsList.Items.Count - 1;
					}
				}
			}

			// The base call runs after the list is filled, so Load handlers already see the items
			// and the preselection.
			base.OnLoad(e);
		}

		private void m_windowsList_DoubleClick(object sender, System.EventArgs e)
		{
			// Double-clicking an item acts like pressing OK, whose DialogResult of OK ends the
			// dialog.
			m_btnOK.PerformClick();
		}

		private void m_windowsList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// A missing item or an item with a null form clears SelectedForm, so a caller should
			// check it for null even after OK.
			WindowItem item = m_windowsList.SelectedItem as WindowItem;
			if (item != null && item.Form != null)
			{
				this._selectedForm = item.Form;
			}
			else
			{
				this._selectedForm = null;
			}
		}

		/// <summary>
		/// Wraps a form for the list box, which displays items through ToString; Form may be null.
		/// </summary>
		public class WindowItem
		{
			public Form Form;
			public WindowItem (Form f)
			{
				Form = f;
			}
			public override string ToString()
			{
				if (Form != null)
					return Form.Text;
				
				return Strings.NoneInParen;
			}
		}
	}
	#endregion
	#region Undocumented
	/// <summary>
	/// The converter makes the designer show this object as an expandable property with a fixed
	/// caption instead of the type name.
	/// </summary>
	[System.ComponentModel.TypeConverterAttribute(typeof(C1SideCaption.SideCaptionTypeConverter))]
	public class C1SideCaption
	{
		#region TypeConverter
		public class SideCaptionTypeConverter	: ExpandableObjectConverter
		{
			protected string Text
			{
				get { return Strings.C1SideCaptionDisplayName; }
			}
		
			public override bool GetPropertiesSupported(ITypeDescriptorContext context) { return true; }
			/// <summary>
			/// Any conversion to string yields the localized display name, whatever the value;
			/// other target types go to the base converter.
			/// </summary>
			public override object ConvertTo(ITypeDescriptorContext context,System.Globalization.CultureInfo culture, object value, Type type) 
			{
				if(type == typeof(string))
				{
					return Text;
				}
				return base.ConvertTo (context, culture, value, type);
			}
		}

		#endregion

		/// <summary>
		/// Without an owner bar, defaults come from system settings, OnChange does nothing and
		/// LayoutParts leaves all areas empty.
		/// </summary>
		public C1SideCaption()
		{
			_bar = null;
		}

		/// <summary>
		/// All instances share these formats, which the static constructor builds once; Draw sets
		/// Alignment on them before each use.
		/// </summary>
		private static StringFormat _defaultStringFormat;
		private static StringFormat _defaultVStringFormat;

		private string _text = String.Empty;
		private System.Drawing.Image _img;
		private System.Drawing.Icon _icon;
		private Color _fgColor = Color.Empty;
		private Color _bgColor1 = Color.Empty;
		private Color _bgColor2 = Color.Empty;
		private IBarInternal _bar;
		private Font _font;
		/// <summary>
		/// Zero is the default; IsEmpty treats any other width as content.
		/// </summary>
		private int _width = 0;
		/// <summary>
		/// -1 means no image index; the Image getter uses the index only when it falls within the
		/// owner's image list.
		/// </summary>
		private int _imageIndex = -1;
		private LinearGradientMode _dir = LinearGradientMode.Horizontal;
		private TabTextDirectionEnum _textDir;
		private StringAlignment _textAlign = StringAlignment.Near;
		/// <summary>
		/// LayoutParts sets these: the whole caption area, and the image and text areas inside it.
		/// Draw reads all three.
		/// </summary>
		private Rectangle _crect = Rectangle.Empty;
		private Rectangle _rctImage = Rectangle.Empty;
		private Rectangle _rctText = Rectangle.Empty;
		private ButtonLayoutEnum _layout = ButtonLayoutEnum.TextAbove;

		static C1SideCaption()
		{
			// Cloning keeps the changes below off the shared GenericDefault instance; assigning
			// FormatFlags replaces any flags the clone carried.
			_defaultStringFormat = StringFormat.GenericDefault.Clone() as StringFormat;
			_defaultStringFormat.Trimming = StringTrimming.EllipsisCharacter;
			_defaultStringFormat.FormatFlags = StringFormatFlags.NoClip;
			_defaultStringFormat.Alignment = StringAlignment.Center;
			_defaultStringFormat.LineAlignment = StringAlignment.Center;

			// The vertical format copies the horizontal one, adds vertical direction and no
			// wrapping, and aligns text at the near end.
			_defaultVStringFormat = _defaultStringFormat.Clone() as StringFormat;
			_defaultVStringFormat.FormatFlags |= StringFormatFlags.DirectionVertical;
			_defaultVStringFormat.FormatFlags |= StringFormatFlags.NoWrap;
			_defaultVStringFormat.Alignment = StringAlignment.Near;
		}

		internal C1SideCaption(IBarInternal ownerBar)
		{
			this._bar = ownerBar;
		}

		[
		C1Description("C1SideCaption.Text", "Gets or sets the text shown in the SideCaption."),
		Localizable(true),
		DefaultValue("")
		]
		public string Text
		{
			get { return _text; }
			set
			{
				if (_text != value)
				{
					// Null is stored as an empty string, so the Length checks in LayoutParts, Draw
					// and IsEmpty never meet null.
					_text = (value == null) ? string.Empty : value;
					OnChange();
				}
			}
		}

		[
		DefaultValue(0),
		C1Description("C1SideCaption.Width", "Gets or sets the width of the SideCaption.")
		]
		public int Width
		{
			get { return _width; }
			set
			{
				if (this._width != value)
				{
					this._width = value;
					OnChange();
				}
			}
		}

		[
		DefaultValue(LinearGradientMode.Horizontal),
		C1Description("C1SideCaption.GradientDirection", "Gets or sets the gradient direction (horizontal, vertical, forward diagonal, or backward diagonal) in the SideCaption.")
		]
		public LinearGradientMode GradientDirection
		{
			get { return _dir; }
			set
			{
				if (this._dir != value)
				{
					this._dir = value;
					OnChange();
				}
			}
		}

		[
		DefaultValue(TabTextDirectionEnum.Default),
		C1Description("C1SideCaption.TextDirection", "Gets or sets the direction of the text in the SideCaption.")
		]
		public TabTextDirectionEnum TextDirection
		{
			get { return _textDir; }
			set
			{
				if (this._textDir != value)
				{
					this._textDir = value;
					OnChange();
				}
			}
		}

		[
		DefaultValue(StringAlignment.Near),
		C1Description("C1SideCaption.TextAlignment", "Gets or sets the text alignment (near, far, or center) in the SideCaption.")
		]
		public StringAlignment TextAlignment
		{
			get { return _textAlign; }
			set
			{
				if (this._textAlign != value)
				{
					this._textAlign = value;
					OnChange();
				}
			}
		}

		[
		DefaultValue(ButtonLayoutEnum.TextAbove),
		C1Description("C1SideCaption.CaptionLayout", "Gets or sets the text layout for the SideCaption.")]
		public ButtonLayoutEnum CaptionLayout
		{
			get { return _layout; }
			set
			{
				if (_layout != value)
				{
					_layout = value;
					OnChange();
				}
			}
		}

		[C1Description("C1SideCaption.Font", "Gets or sets the font of the SideCaption.")]
		public Font Font
		{
			// Returns the stored font or, when none is stored, the owner's current font, so an
			// unset font keeps following the bar.
			get { return _font != null ? _font : DefaultControlFont; }
			set
			{
				// The comparison is against the effective font. A value equal to the default is
				// stored as null, so the caption keeps tracking the bar's font.
				if (!Font.Equals(value))
				{
					if (value == null || value.Equals(DefaultControlFont))
						_font = null;
					else
						_font = value;
					OnChange();
				}
			}
		}

		protected void ResetFont()
		{
			_font = null;
			OnChange();
		}

		protected bool ShouldSerializeFont()
		{
			// The designer serializes only a stored font that differs from the current default.
			return (_font != null && !_font.Equals(DefaultControlFont));
		}

		[C1Description("C1SideCaption.ForeColor", "Gets or sets the text color of the SideCaption.")]
		public Color ForeColor
		{
			// Color.Empty marks an unset color. This property and both gradient colors use the
			// same fall-back and clearing rule as Font.
			get { return _fgColor != Color.Empty ? _fgColor : DefaultControlForeColor; }
			set
			{
				if (!ForeColor.Equals(value))
				{
					if (value.IsEmpty || value.Equals(DefaultControlForeColor))
						_fgColor = Color.Empty;
					else
						_fgColor = value;
					OnChange();
				}
			}
		}

		protected void ResetForeColor()
		{
			_fgColor = Color.Empty;
			OnChange();
		}

		protected bool ShouldSerializeForeColor()
		{
			return (_fgColor != Color.Empty);
		}

		[C1Description("C1SideCaption.BarGradientBegin", "Gets or sets the beginning color of the gradient for the SideCaption.")]
		public Color BarGradientBegin
		{
			// With no explicit values, the gradient runs from a very light tint of the bar's
			// BackColor to the BackColor itself.
			get { return _bgColor1 != Color.Empty ? _bgColor1 : DefaultControlGradientBegin; }
			set
			{
				if (!BarGradientBegin.Equals(value))
				{
					if (value.IsEmpty || value.Equals(DefaultControlGradientBegin))
						_bgColor1 = Color.Empty;
					else
						_bgColor1 = value;
					OnChange();
				}
			}
		}

		protected void ResetBarGradientBegin()
		{
			this._bgColor1 = Color.Empty;
			OnChange();
		}

		protected bool ShouldSerializeBarGradientBegin()
		{
			return !this._bgColor1.IsEmpty;
		}

		[C1Description("C1SideCaption.BarGradientEnd", "Gets or sets the ending color of the gradient for the SideCaption.")]
		public Color BarGradientEnd
		{
			get { return _bgColor2 != Color.Empty ? _bgColor2 : DefaultControlGradientEnd; }
			set
			{
				if (!BarGradientEnd.Equals(value))
				{
					if (value.IsEmpty || value.Equals(DefaultControlGradientEnd))
						_bgColor2 = Color.Empty;
					else
						_bgColor2 = value;
					OnChange();
				}
			}
		}

		protected void ResetBarGradientEnd()
		{
			this._bgColor2 = Color.Empty;
			OnChange();
		}

		protected bool ShouldSerializeBarGradientEnd()
		{
			return !this._bgColor2.IsEmpty;
		}

		[C1Description("C1SideCaption.Image", "Gets or sets the SideCaption image.")]
		public System.Drawing.Image Image
		{
			get 
			{
				// Precedence is the explicit image, then the owner's image list entry at
				// ImageIndex, else null; the Icon is kept apart and never returned here. For
				// example, index 5 with three images in the list gives null.
				if (_img != null)
					return _img;

				if (_bar != null && _bar.CommandHolder != null &&
					_bar.CommandHolder.ImageList != null &&
					this._imageIndex >= 0 && this._imageIndex < _bar.CommandHolder.ImageList.Images.Count)
					return _bar.CommandHolder.ImageList.Images[this._imageIndex];

				return null;
			}

			set
			{
				if (_img != value)
				{
					this._img = value;
					// Only a non-null image clears the icon and index; assigning null leaves them
					// as they are.
					if (this._img != null)
					{
						this._icon = null;
						this._imageIndex = -1;
					}
					this.OnChange();
				}
			}
		}

		protected bool ShouldSerializeImage()
		{
			return (this._img != null);
		}

		protected void ResetImage()
		{
			Image = null;
		}

		[
			C1Description("C1SideCaption.ImageIndex", "Gets or sets the index of the image for the SideCaption in CalviNixHolder.ImageList."),
			DefaultValue(-1),
			Editor(typeof(C1.Win.CalviNix.Design.SideImageIndexEditor), typeof(System.Drawing.Design.UITypeEditor))
		]
		public int ImageIndex
		{
			get { return this._imageIndex; }
			set
			{
				if (_imageIndex != value)
				{
					this._imageIndex = value;
					// Any value other than -1, out-of-range ones included, clears the image and
					// icon; -1 clears nothing.
					if (this._imageIndex != -1)
					{
						this._icon = null;
						this._img = null;
					}
					this.OnChange();
				}
			}
		}

		[C1Description("C1SideCaption.Icon", "Gets or sets the SideCaption icon.")]
		public Icon Icon
		{
			get { return this._icon; }
			set
			{
				if (_icon != value)
				{
					this._icon = value;
					// A non-null icon clears the image and index. Because each non-null assignment
					// to any of the three sources clears the other two, at most one of them is set
					// at a time.
					if (_icon != null)
					{
						this._img = null;
						this._imageIndex = -1;
					}
					this.OnChange();
				}
			}
		}

		protected bool ShouldSerializeIcon()
		{
			return (this._icon != null);
		}

		protected void ResetIcon()
		{
			Icon = null;
		}

		internal IBarInternal BarHost
		{
			get { return _bar; }
			set { _bar = value; }
		}

		internal bool HasBounds
		{
			// True once LayoutParts has accepted a non-empty area with an owner bar; it becomes
			// false again when a later layout is skipped.
			get { return _crect.Width > 0; }
		}

		private void OnChange()
		{
			// With no owner there is nothing to repaint; a CalviNixMenu owner also raises its side
			// caption changed notification.
			if (_bar == null)
				return;
			_bar.Refresh();
			if (_bar is CalviNixMenu)
				((CalviNixMenu)_bar).RaiseSideCaptionChanged();
		}

		internal void LayoutParts(Rectangle rect)
		{
			// All three areas are cleared first, so a skipped layout leaves nothing for Draw to
			// paint.
			_crect = Rectangle.Empty;
			_rctImage = Rectangle.Empty;
			_rctText = Rectangle.Empty;
			if (_bar == null || rect.IsEmpty)
				return;

			_crect = rect;
			if (Image != null || _icon != null)
			{
				Rectangle rctImg;

				// The Image property includes an image list entry; the icon's size is used only
				// when no image exists.
				if (Image != null)
					rctImg = new Rectangle(0, 0, Image.Width, Image.Height);
				else
					rctImg = new Rectangle(0, 0, _icon.Width, _icon.Height);
				double zoom = 1;
				// The image is scaled to leave one pixel on each side, first by width and then by
				// height, with one factor for both dimensions. For example, a 48x32 image in a
				// 30x100 area gets zoom 28/48 and becomes 28x18 after truncation, which then fits
				// the height.
				if (rctImg.Width > rect.Width - 2)
				{
					zoom = (double)(rect.Width - 2) / rctImg.Width;
					rctImg.Width = (int)(rctImg.Width * zoom);
					rctImg.Height = (int)(rctImg.Height * zoom);
				}
				if (rctImg.Height > rect.Height - 2)
				{
					zoom = (double)(rect.Height - 2) / rctImg.Height;
					rctImg.Width = (int)(rctImg.Width * zoom);
					rctImg.Height = (int)(rctImg.Height * zoom);
				}

				// TextAbove puts the image at the bottom and TextBelow at the top, both centered
				// horizontally. TextOnLeft puts it at the right edge and TextOnRight at the left,
				// both centered vertically. Any other layout value leaves the image area empty.
				switch (_layout)
				{
					case ButtonLayoutEnum.TextAbove:
						_rctImage = new Rectangle(
							rect.X + (rect.Width - rctImg.Width) / 2,
							rect.Y + (rect.Height - rctImg.Height - 1),
							rctImg.Width,
							rctImg.Height);
						break;
					case ButtonLayoutEnum.TextBelow:
						_rctImage = new Rectangle(
							rect.X + (rect.Width - rctImg.Width) / 2,
							rect.Y + 1,
							rctImg.Width,
							rctImg.Height);
						break;
					case ButtonLayoutEnum.TextOnLeft:
						// With text present, an image beside the text may take at most half the
						// width. For example, in a 40-pixel-wide area a 28x18 image becomes 20x12.
						if (_text.Length > 0 && rctImg.Width > rect.Width / 2)
						{
							zoom = (rect.Width / 2d) / rctImg.Width;
							rctImg.Width = (int)(rctImg.Width * zoom);
							rctImg.Height = (int)(rctImg.Height * zoom);
						}
						_rctImage = new Rectangle(
							rect.X + (rect.Width - rctImg.Width - 1),
							rect.Y + (rect.Height - rctImg.Height) / 2,
							rctImg.Width,
							rctImg.Height);
						break;
					case ButtonLayoutEnum.TextOnRight:
						if (_text.Length > 0 && rctImg.Width > rect.Width / 2)
						{
							zoom = (rect.Width / 2d) / rctImg.Width;
							rctImg.Width = (int)(rctImg.Width * zoom);
							rctImg.Height = (int)(rctImg.Height * zoom);
						}
						_rctImage = new Rectangle(
							rect.X + 1,
							rect.Y + (rect.Height - rctImg.Height) / 2,
							rctImg.Width,
							rctImg.Height);
						break;
				}
			}

			// The text takes what is left after the image area plus a gap of one or two pixels;
			// with no image, the image area is empty and only the gap is taken. For example,
			// TextAbove with a 100-pixel-high area and an 18-pixel image leaves 80 pixels of text
			// height.
			if (_text.Length > 0)
			{
				_rctText = rect;
				switch (_layout)
				{
					case ButtonLayoutEnum.TextAbove:
						_rctText.Height -= _rctImage.Height + 2;
						break;
					case ButtonLayoutEnum.TextBelow:
						_rctText.Height -= _rctImage.Height + 2;
						_rctText.Y += _rctImage.Height + 1;
						break;
					case ButtonLayoutEnum.TextOnLeft:
						_rctText.Width -= _rctImage.Width + 1;
						break;
					case ButtonLayoutEnum.TextOnRight:
						_rctText.Width -= _rctImage.Width + 1;
						_rctText.X += _rctImage.Width + 1;
						break;
				}
			}
		}

		/// <summary>
		/// An optional themed brush source. When it is unset or returns null, Draw uses a linear
		/// gradient of the two gradient colors in GradientDirection.
		/// </summary>
		internal ThemeBrush Painter
		{
			get { return _barTheme; }
			set { _barTheme = value; }
		}

		ThemeBrush _barTheme;

		internal void Draw(Graphics g)
		{
			// Nothing is painted until LayoutParts has produced an area.
			if (_crect.Width == 0 || _crect.Height == 0)
				return;

			Brush brush = null;
			if (Painter != null)
				brush = Painter.CreateBrush(_crect);
			if (brush == null)
				brush = new LinearGradientBrush(_crect, BarGradientBegin, BarGradientEnd, GradientDirection);
			CalviNixMenu menu = this._bar as CalviNixMenu;
			// A menu with rounded corners gets a rounded background, and the two radii swap sides
			// when the menu is right-to-left.
			if (menu != null && menu.Corners > 0)
			{
				Corners corners = new Corners();

				if (menu.RightToLeft == RightToLeft.Yes)
					corners = new Corners(0, menu.Corners, 0, menu.Corners);
				else
					corners = new Corners(menu.Corners, 0, menu.Corners, 0);

				GraphicsPath round = DrawUtil.CreateRoundedRect(_crect, corners);
				g.FillPath(brush, round);
			}
			else
			{
				g.FillRectangle(brush, _crect);
			}
			brush.Dispose();

			if (Image != null || _icon != null)
			{
				if (!this._rctImage.IsEmpty)
				{
					Image img;
					// An icon is turned into a temporary bitmap that is disposed after drawing; an
					// image taken from Image is not disposed here.
					if (_icon != null)
					{
						img = _icon.ToBitmap();
					}
					else
						img = Image;
					// For bitmaps not stored as icons, the color of the bottom-left pixel is made
					// transparent unless it is Color.Empty or all-zero ARGB; MakeTransparent
					// changes that bitmap itself.
					if (img is Bitmap && !img.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Icon))
					{
						Color bgColor = ((Bitmap)img).GetPixel(0, img.Height - 1);
						if (bgColor != Color.Empty && bgColor != Color.FromArgb(0))
							((Bitmap)img).MakeTransparent(bgColor);
					}
					g.DrawImage(img, _rctImage, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel);
					if (_icon != null)
						img.Dispose();
				}
			}

			// Text is drawn only in an area more than 6 pixels high.
			if (_text.Length > 0 && !_rctText.IsEmpty && _rctText.Height > 6)
			{
				using (Brush fg = new SolidBrush(ForeColor))
				{
					// Only Horizontal uses the horizontal format; every other direction, Default
					// included, uses the vertical one.
					StringFormat format = _textDir == TabTextDirectionEnum.Horizontal ? _defaultStringFormat : _defaultVStringFormat;
					format.Alignment = this._textAlign;
					// Both vertical directions are drawn turned by 180 degrees about the center of
					// the text area, and the container restores the previous transform. For
					// example, a 20x80 area at (5,10) is centered at (15,50) and drawn into
					// (-10,-40,20,80).
					if (_textDir == TabTextDirectionEnum.VerticalLeft ||
						_textDir == TabTextDirectionEnum.VerticalRight)
					{
						int cx = _rctText.X + (_rctText.Width / 2);
						int cy = _rctText.Y + (_rctText.Height / 2);
						GraphicsContainer gContainer = g.BeginContainer();
						g.TranslateTransform(cx, cy);
						g.RotateTransform(180);
						Rectangle rcRotate = new Rectangle(-_rctText.Width / 2, -_rctText.Height / 2, _rctText.Width, _rctText.Height);
						g.DrawString(_text, Font, fg, rcRotate, format);
						g.EndContainer(gContainer);
					}
					else
						g.DrawString(_text, Font, fg, _rctText, format);
				}
			}
		}

		internal void ClearState()
		{
			// Resets colors, image, font, width and gradient direction without calling OnChange.
			// Text, icon, image index, layout, alignment and text direction are kept.
			_fgColor = Color.Empty;
			this._bgColor1 = Color.Empty;
			this._bgColor2 = Color.Empty;
			this._img = null;
			this._font = null;
			this._width = 0;
			this._dir = LinearGradientMode.Horizontal;
		}

		internal bool IsEmpty()
		{
			// Counts only text, the explicit image and width, so a caption with just an icon or an
			// image index still reports empty.
			return (_text != null && _text.Length == 0 && this._img == null && this._width == 0);
		}

		#region Defaults

		// Default Properties:
		private Font DefaultControlFont
		{
			// Each default reads from the owner, which must also implement IC1StyledControl for
			// these casts to succeed. Without an owner, the system menu font and control colors
			// are used.
			get
			{
				if (_bar != null)
					return ((IC1StyledControl)_bar).Font;

				return SystemInformation.MenuFont;
			}
		}

		private Color DefaultControlForeColor
		{
			get
			{
				if (_bar != null)
					return ((IC1StyledControl)_bar).ForeColor;

				return SystemColors.ControlText;
			}
		}

		private Color DefaultControlGradientBegin
		{
			get
			{
				if (_bar != null)
					return ControlPaint.LightLight(((IC1StyledControl)_bar).BackColor);

				return SystemColors.ControlLightLight;
			}
		}

		private Color DefaultControlGradientEnd
		{
			get
			{
				if (_bar != null)
					return ((IC1StyledControl)_bar).BackColor;

				return SystemColors.Control;
			}
		}

		#endregion
	}
	#endregion
}
