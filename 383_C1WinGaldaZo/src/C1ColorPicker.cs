using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.Windows.Forms;
using C1.Win.GaldaZo.Localization;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// Represents a color picker control with optional transparent color.
	/// The control combines a text box in which color name could be entered
	/// and a drop-down that allows a user to select a color from a list of
	/// predefined colors, named colors or to select a custom color.
	/// </summary>
	[ToolboxItem(true)]
	[ToolboxBitmap(typeof(C1ColorPicker), "C1ColorPicker.png")]
	[C1Description("C1ColorPicker", "Provides an interactive color selection interface with additional visual styels.")]
    [DefaultEvent("ColorChanged")]
    [LicenseProvider()]
	public class C1ColorPicker : C1BasePicker
	{
		#region Constants

		private const int c_RefIconIconOffset = 2;
		private const int c_IconContentOffset = 2;
		private const int c_IconWidth = 20;

		#endregion

		#region Fields

		private bool _allowEmpty;
		private bool _allowTransparent = true;
		private Color _color = Color.Transparent;
		private string _emptyColorCaption = string.Empty;

		#endregion

		#region Ctors

		/// <summary>
		/// Creates an instance of the <see cref="C1ColorPicker"/> object.
		/// </summary>
		public C1ColorPicker() 
		{
			Init();
		}

		private void Init()
		{
			VisibleButtons = DropDownControlButtonFlags.DropDown | DropDownControlButtonFlags.Modal;
			DataType = typeof(Color);
			Color = Color.Transparent;
		}
		
		/// <summary>
		/// Creates an instance of the <see cref="C1ColorPicker"/> object with the specified license key.
		/// </summary>
		/// <param name="runtimeKey">The run-time license key or empty string (or null reference).</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public C1ColorPicker(string runtimeKey) : base(runtimeKey)
		{
			Init();
		}

		#endregion


        #region Public

        /// <summary>
        /// Gets or sets a value indicating whether the transparent color can be selected.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1ColorPicker.AllowTransparent", "Gets or sets a value indicating whether the transparent color can be selected.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [MergableProperty(true)]
        [DefaultValue(true)]
        public bool AllowTransparent
        {
            get { return _allowTransparent; }
            set
            {
                if (_allowTransparent != value)
                {
                    _allowTransparent = value;
                    // Reassigning Color runs the current color through GetAllowedColor again, so
                    // it obeys the new rule at once. Example: turning AllowTransparent off while
                    // the color is Transparent changes it to Empty if AllowEmpty is on, otherwise
                    // to White.
                    Color = Color; // modify color if necessary
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the empty color can be selected.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1ColorPicker.AllowEmpty", "Gets or sets a value indicating whether the empty color can be selected.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [MergableProperty(true)]
        [DefaultValue(false)]
        public bool AllowEmpty
        {
            get { return _allowEmpty; }
            set
            {
                if (_allowEmpty != value)
                {
                    _allowEmpty = value;
                    // Reassigning Color runs the current color through GetAllowedColor again.
                    // Example: turning AllowEmpty off while the color is Empty changes it to
                    // Transparent if AllowTransparent is on, otherwise to White.
                    Color = Color; // modify color if necessary
                }
            }
        }

        /// <summary>
        /// Gets or sets the current color.
        /// </summary>
        [C1Category("Data")]
        [C1Description("C1ColorPicker.Color", "Gets or sets the current color.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [MergableProperty(true)]
        public Color Color
        {
            get { return _color; }
            set
            {
                // Refused colors are replaced before anything is stored, so _color and the editor
                // value never hold a color that the Allow* flags forbid.
                Color allowedColor = GetAllowedColor(value);

                // _color is set and ColorChanged is raised before base.Value changes. When
                // OnValueChanged then calls SetColor with the same color, nothing further happens,
                // so the event fires once per change.
                SetColor(allowedColor);

                // update the editor value
                base.Value = allowedColor;
            }
        }

        /// <summary>
        /// Sets the <see cref="Color"/> property to its default value.
        /// </summary>
        protected virtual void ResetColor()
        {
            // With AllowTransparent off, this default becomes Empty or White through
            // GetAllowedColor.
            Color = Color.Transparent;
        }

        /// <summary>
        /// Gets or sets a caption for the empty color.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1ColorPicker.EmptyColorCaption", "Gets or sets a caption for the empty color.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [MergableProperty(true)]
        [DefaultValue("")]
        public string EmptyColorCaption
        {
            get { return _emptyColorCaption; }
            set
            {
                if (_emptyColorCaption != value)
                {
                    _emptyColorCaption = value;
                    this.Invalidate();
                }
            }
        }
        #endregion

        #region Hidden Inherited Properties

        /// <summary>
        /// Gets or sets the text associated with this control. 
        /// When changed, this method update <see cref="C1BaseEdit.Value"/> property. 
        /// </summary>
        public override string Text
        {
            get { return base.Text; }
            set
            {
                // base.Text parses the text into base.Value. Reassigning that value routes it
                // through the Color setter, so parsed colors follow the same Allow* rules.
                base.Text = value;
                // synchronize Value with Text
                this.Value = base.Value; // this will invokes OnValueChanged
            }
        }

        /// <summary>
        /// Gets or sets the current color representation of the visual information
        /// contained in the control.
        /// When changed, this method update <see cref="Color"/> property. 
        /// </summary>
        [C1Category("Data")]
        [C1Description("C1TextBox.Value", "Gets or sets the current color representation of the visual information contained in the control.")] 
        [RefreshProperties(RefreshProperties.Repaint)]
        [Bindable(BindableSupport.Yes)]
        [Editor(typeof(C1.Win.GaldaZo.Design.MultitypeValueEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [TypeConverter(typeof(C1.Win.GaldaZo.Design.MultitypeValueConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object Value
        {
            get { return base.Value; }
            set
            {
                // Only a Color is accepted; null, DBNull and any other type are ignored and leave
                // the current color unchanged.
                if (value is Color)
                {
                    this.Color = (Color)value;
                }
            }
        }

        /// <summary>
        /// Returns the type of the drop-down control.
        /// </summary>
        /// <returns>A string containing the full type name of the drop-down control.</returns>
        protected override string DefaultDropDownFormClassName
        {
            get { return typeof(C1ColorPickerDropDownForm).FullName; } 
        }

        /// <summary>
        /// Returns a value indicating whether the control will display an image.
        /// </summary>
        protected override bool ShowImage
        {
            // The icon width is fixed at 20, so the image is always shown.
            get { return GetIconWidth() > 0; }
        }

        /// <summary>
        /// Hides the <see cref="C1BaseEdit.VisibleButtons"/> property from Property Grid.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override DropDownControlButtonFlags VisibleButtons
        {
            get { return base.VisibleButtons; }
            set { base.VisibleButtons = value; }
        }

        /// <summary>
        /// Hides the <see cref="C1BaseEdit.DataType"/> property from Property Grid.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Type DataType
        {
            get { return base.DataType; }
            set { base.DataType = value; }
        }

        /// <summary>
        /// Hides the <see cref="C1BaseEdit.EmptyAsNull"/> property from Property Grid.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool EmptyAsNull
        {
            get { return base.EmptyAsNull; }
            set { base.EmptyAsNull = value; }
        }

        #endregion

        #region Events

	    /// <summary>
	    /// Occurs whenever <see cref="C1ColorPicker"/> changes the color.
	    /// </summary>
        [C1Description("C1ColorPicker.ColorChanged", "Fires when the Color property changes.")]
        [C1Category("Property Changed")]
	    public event EventHandler ColorChanged;

		/// <summary>
		/// Raises the ColorChanged event. The event is only raised if the Color 
		/// property actually changes value.
		/// </summary>
		/// <param name="e">Event arguments.</param>
		protected virtual void OnColorChanged(EventArgs e)
		{
			if (ColorChanged != null)
			{
				ColorChanged(this, e);
			}
		}

		#endregion

		#region Preferred Size

		/// <summary>
		/// Calculates the preferred size for the current color picker.
		/// </summary>
		/// <param name="proposedSize">The custom-sized area for a color picker.</param>
		/// <returns>An ordered pair of type System.Drawing.Size representing 
		/// the width and height of a rectangle.</returns>
		public override Size GetPreferredSize(Size proposedSize)
		{
			Size prefSize = base.GetPreferredSize(proposedSize);

			if (AutoSize)
			{
				Size textSize = TextRenderer.MeasureText(Text, this.Font);
				Size iconSize = GetImageSize();
				// A ButtonWidth of 0 falls back to the system scroll bar width, so the estimate
				// never drops the button.
				int buttonWidth = (this.ButtonWidth == 0) ? SystemInformation.VerticalScrollBarWidth : this.ButtonWidth;

				// Room is left for two buttons. Example: text 60, image 25, button 17 gives 60 +
				// 25 + 2 * 17 = 119.
				prefSize.Width = textSize.Width + iconSize.Width + buttonWidth * 2;
			}

			return prefSize;
		}

        #endregion

        #region Internal - text and value conversion

        /// <summary>
        /// Converts text representation to the appropriate value.
        /// </summary>
        /// <param name="e"></param>
        /// <returns>Returns True if text could be converted to the appropriate value. Otherwise returns False and sets DataError to True.</returns>
        protected override bool TextToValue(ref TextToValueArgs e)
        {
            if (string.IsNullOrEmpty(e.Text))
            {
                // Empty text is rejected. The empty color can only be typed as the empty color
                // caption.
                return false;
            }

            // try to convert the text to a color
            Color newVal;
            if (!TryParseColorFromDisplayText(e.Text, _emptyColorCaption, out newVal))
            {
                return false;
            }

            // Color's == operator compares the name and state as well as the ARGB value. This test
            // matches the named Transparent color, not an unnamed color with the same components.
            if (newVal == Color.Transparent && !this.AllowTransparent)
            {
                return false;
            }

            // The parser returns an empty color only for the empty color caption.
            if (newVal.IsEmpty && !this.AllowEmpty)
            {
                return false;
            }

            e.Value = newVal;
            return true;
        }

        /// <summary>
        /// Converts value to the appropriate text representation.
        /// </summary>
        /// <param name="e"></param>
        protected override void ValueToText(ref ValueToTextArgs e)
        {
            // The cast assumes the editor value is always a Color here.
            e.Text = GetColorDisplayText((Color)e.Value, _emptyColorCaption);
        }

        #endregion

        #region Hooks for modal input

        /// <summary>
        /// Shows color picker dialog. Raises the Click event if clicking the <see cref="C1BaseEdit.ModalButton"/>.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected override void OnModalButtonClick(EventArgs e)
        {
            ColorDialog dialog = new ColorDialog();

            // The value is checked for DBNull before it is cast to Color.
            if (!ValueIsDbNull)
            {
                Color? color = (Color)Value;

                if (color != null)
                {
                    // This is program limitation: ColorDialog cannot work with transparent colors.
                    // To avoid exceptions the Color.White value is used instead of the Color.Transparent value.
                    dialog.Color = color == Color.Transparent ? Color.White : (Color)color;
                }
            }

            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                // The chosen color goes through Value and then Color, so the Allow* rules still
                // apply.
                Value = dialog.Color;
            }
        }

        #endregion

        #region Hooks for key input

        /// <summary>
        /// Processes Up and Down keys.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Up and Down step through the web colors and then the system colors, wrapping around
            // at both ends. A read-only control ignores them.
            if (!this.ReadOnly)
            {
                switch (e.KeyData)
                {
                    case Keys.Up:
                        SelectPrevColor();
                        break;
                    case Keys.Down:
                        SelectNextColor();
                        break;
                }
            }
            // The base class always sees the key, whether or not the color changed.
            base.OnKeyDown(e);
        }

        #endregion

        #region Hooks for composition of the text field content

        /// <summary>
        /// Returns a <see cref="Size"/> that specifies space reserved for the <see cref="C1ColorPicker"/>'s image.
        /// </summary>
        /// <returns><see cref="Size"/> that specifies space reserved for the <see cref="C1ColorPicker"/>'s image.</returns>
        protected override Size GetImageSize()
        {
            Size size = Size.Empty;

            // 3 px of padding, then the icon and its offset: 3 + 20 + 2 = 25 px.
            size.Width += 3;
            size.Width += GetIconWidth() + c_RefIconIconOffset;

            return size;
        }

        /// <summary>
        /// Draws image in nominated bounds.
        /// </summary>
        /// <param name="g">Graphics object to draw into.</param>
        /// <param name="bounds">The bounds.</param>
        protected override void DrawImage(Graphics g, Rectangle bounds)
        {
            Rectangle rect = bounds;
            int iconWidth = GetIconWidth();

            if (iconWidth > 0)
            {
                // The icon is inset by 1 px at the top and bottom, hence the height minus 2.
                rect.X = bounds.Left + 1;
                rect.Y = bounds.Top + 1;
                rect.Height = bounds.Height - 2;
                rect.Width = iconWidth;
                DrawIcon(g, rect);
            }
        }

        #endregion

        #region Misc

        /// <summary>
        /// Process ValueChanged events. Raises the <see cref="C1ColorPicker.ColorChanged"/>
        /// event if the control data type is Color.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected override void OnValueChanged(EventArgs e)
        {
            // Keeps the drop-down selection and _color in step with value changes from any source.
            // The cast assumes the drop-down is a C1ColorPickerDropDownForm, as
            // DefaultDropDownFormClassName names it.
            if (this.Value is Color)
            {
                Color newColor = (Color)this.Value;
                ((C1ColorPickerDropDownForm)this.DropDownForm).Value = newColor;
                SetColor(newColor);
            }
            base.OnValueChanged(e);
        }


		/// <summary>
		/// If Transparent is refused, it becomes Empty when Empty is allowed. If Empty is refused,
		/// it becomes Transparent when Transparent is allowed. With both refused, either one
		/// becomes White. Every other color passes through unchanged.
		/// </summary>
		private Color GetAllowedColor(Color color)
		{
			Color allowedColor = Color.Empty;

			if (color == Color.Transparent && !_allowTransparent)
			{
                if (!_allowEmpty)
                {
                    allowedColor = Color.White;
                }
                else
                {
                    allowedColor = Color.Empty;
                }

			}
            else if (color == Color.Empty && !_allowEmpty)
            {
                if (!_allowTransparent)
                {
                    allowedColor = Color.White;
                }
                else
                {
                    allowedColor = Color.Transparent;
                }
            }
			else
			{
				allowedColor = color;
			}

			return allowedColor;
		}
        
        private int GetIconWidth()
		{
            return c_IconWidth;
		}

        private void DrawIcon(Graphics g, Rectangle bounds)
        {
            // A DBNull value draws no color mark, and the cast below is skipped.
            if (this.ValueIsDbNull)
            {
                return;
            }

            Color? color = (Color)Value;

            if (color != null)
            {
                DrawUtil.DrawColorMark(g, (Color)color, true, bounds);
            }
        }

		private static string GetColorDisplayText(Color c, string emptyColorCaption)
		{
            // A blank caption falls back to the default caption, so the empty color always has
            // text.
            if (string.IsNullOrEmpty(emptyColorCaption))
            {
                emptyColorCaption = Util.EmptyColorCaption;
            }
		    // empty
			if (c.IsEmpty)
			{
				return emptyColorCaption;
			}

			// known color name
			if (c.IsNamedColor)
			{
				return c.Name;
			}

			// custom color
			if (c.A == 255)
			{
				return string.Format("{0}; {1}; {2}", c.R, c.G, c.B);
			}

			return string.Format("{0}; {1}; {2}; {3}", c.A, c.R, c.G, c.B);
		}

		private static bool TryParseColorFromDisplayText(string s, string emptyColorCaption, out Color value)
		{
            // The same caption fallback as GetColorDisplayText, so the caption text written there
            // reads back as the empty color.
            if (string.IsNullOrEmpty(emptyColorCaption))
            {
                emptyColorCaption = Util.EmptyColorCaption;
            }

            value = Color.Empty;

			// is empty color caption?
            if (s == emptyColorCaption)
			{
				return true;
			}

			// other
            s = s.Trim();
			int colorArgb;
			int alpha;
			int red;
			int green;
			int blue;
			int index;
            
            // HTML color: #RRGGBB or #AARRGGBB
            if (s.StartsWith("#"))
            {
                if (s.Length != 7 && s.Length != 9)
                {
                    return false;
                }

                index = 1;
                if (s.Length == 9)
                {
                    if (!int.TryParse(s.Substring(index, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out alpha))
                    {
                        return false;
                    }
                    index += 2;
                }
                else
                {
                    alpha = 255;
                }

                if (!int.TryParse(s.Substring(index, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out red))
                {
                    return false;
                }
                index += 2;

                if (!int.TryParse(s.Substring(index, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out green))
                {
                    return false;
                }
                index += 2;

                if (!int.TryParse(s.Substring(index, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out blue))
                {
                    return false;
                }

                value = Color.FromArgb(alpha, red, green, blue);
                return true;
            }

            // Hexadecimal with reversed byte order (as a Win32 COLORREF): 0xBBGGRR or 0xAABBGGRR
            if (s.StartsWith("0x"))
            {
                if (s.Length != 8 && s.Length != 10)
                {
                    return false;
                }

                index = 2;
                if (s.Length == 10)
                {
                    if (!int.TryParse(s.Substring(index, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out alpha))
                    {
                        return false;
                    }
                    index += 2;
                }
                else
                {
                    alpha = 255;
                }

                if (!int.TryParse(s.Substring(index, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out blue))
                {
                    return false;
                }
                index += 2;

                if (!int.TryParse(s.Substring(index, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out green))
                {
                    return false;
                }
                index += 2;

                if (!int.TryParse(s.Substring(index, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out red))
                {
                    return false;
                }

                value = Color.FromArgb(alpha, red, green, blue);
				return true;
			}

			// Win32:
			if (int.TryParse(s, out colorArgb))
			{
				value = ColorTranslator.FromWin32(colorArgb);
				return true;
			}

			// Named color: Color.SomeColor
		    string[] components = s.Split(';');
		    if (components.Length == 1)
		    {
                if (string.IsNullOrEmpty(components[0]))
                {
                    return false;
                }
                // known color
                try
                {
                    KnownColor kc = (KnownColor)Enum.Parse(typeof(KnownColor), components[0], true);
                    value = Color.FromKnownColor(kc);
                    return true;
                }
                catch { }
                return false;
            }

			// .NET-style:
			if (components.Length != 3 && components.Length != 4)
			{
				return false;
			}

			index = 0;
			if (components.Length == 4)
			{
				// A
				if (!int.TryParse(components[index++].Trim(), out alpha) || alpha < 0 || alpha > 255)
				{
					return false;
				}
			}
			else
			{
				alpha = 255;
			}

			// R
			if (!int.TryParse(components[index++].Trim(), out red) || red < 0 || red > 255)
			{
				return false;
			}

			// G
			if (!int.TryParse(components[index++].Trim(), out green) || green < 0 || green > 255)
			{
				return false;
			}

			// B
			if (!int.TryParse(components[index++].Trim(), out blue) || blue < 0 || blue > 255)
			{
				return false;
			}

			value = Color.FromArgb(alpha, red, green, blue);
			return true;
		}

        /// <summary>
        /// The web list and the system list form one ring: before the first web color comes the
        /// last system color, and before the first system color comes the last web color. A color
        /// found in neither list is left unchanged.
        /// </summary>
        private void SelectPrevColor()
        {
            int webIndex = C1ColorListBox.WebColorsList.IndexOf(this.Color);
            if (webIndex == -1)
            {
                int sysIndex = C1ColorListBox.SystemColorsList.IndexOf(this.Color);

                if (sysIndex == 0)
                {
                    SetColorAndText(
                        C1ColorListBox.WebColorsList[C1ColorListBox.WebColorsList.Count - 1]
                        );
                }
                else if (sysIndex > 0)
                {
                    SetColorAndText(
                        C1ColorListBox.SystemColorsList[sysIndex - 1]
                        );
                }
            }
            else
            {
                if (webIndex == 0)
                {
                    SetColorAndText(
                        C1ColorListBox.SystemColorsList[C1ColorListBox.SystemColorsList.Count - 1]
                        );
                }
                else if (webIndex > 0)
                {
                    SetColorAndText(
                        C1ColorListBox.WebColorsList[webIndex - 1]
                        );
                }
            }
        }

        /// <summary>
        /// The reverse of SelectPrevColor: after the last web color comes the first system color,
        /// and after the last system color comes the first web color.
        /// </summary>
        private void SelectNextColor()
        {
            int webIndex = C1ColorListBox.WebColorsList.IndexOf(this.Color);
            if (webIndex == -1)
            {
                int sysIndex = C1ColorListBox.SystemColorsList.IndexOf(this.Color);
                if ((sysIndex != -1) && (sysIndex < C1ColorListBox.SystemColorsList.Count - 1))
                {
                    SetColorAndText(
                        C1ColorListBox.SystemColorsList[sysIndex + 1]
                        );
                }
                else if (sysIndex == C1ColorListBox.SystemColorsList.Count - 1)
                {
                    SetColorAndText(
                        C1ColorListBox.WebColorsList[0]
                        );
                }
            }
            else
            {
                if (webIndex < C1ColorListBox.WebColorsList.Count - 1)
                {
                    SetColorAndText(
                        C1ColorListBox.WebColorsList[webIndex + 1]
                        );
                }
                else if (webIndex == C1ColorListBox.WebColorsList.Count - 1)
                {
                    SetColorAndText(
                        C1ColorListBox.SystemColorsList[0]
                        );
                }
            }
        }

        internal void SetColorAndText(Color color)
        {
            this.Color = color;
            // When the text is detached from the value, it is rewritten here from the color, so
            // the box shows the new color.
            if (this.TextDetached)
            {
                this.Text = GetColorDisplayText(color, this.EmptyColorCaption);
            }
        }

        private void SetColor(Color color)
        {
            // ColorChanged is raised only on a real change, so repeated assignments of the same
            // color stay silent.
            if (_color != color)
            {
                _color = color;
                OnColorChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets root of the icons and styles.
        /// </summary>
        internal protected override string DefaultThemeRootPath
        {
            get { return "GaldaZo\\C1ColorPicker\\"; }
        }

        internal override void OnThemeChanged(object theme, ThemeDescriptor themeDescriptor, VisualStyle visualStyle)
        {
            base.OnThemeChanged(theme, themeDescriptor, visualStyle);
        }

        #endregion
    }
}
