using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.ComponentModel;
using System.Globalization;
using C1.Win.GaldaZo.Design;
using C1.Win.GaldaZo.Localization;
using System.Windows.Forms.Design;
using System.Security.Permissions;
using System.Data;
using System.Drawing.Imaging;
#if !MOBILE
using System.Drawing.Printing;
#endif

namespace C1.Win.GaldaZo
{
    #region C1ColorPicker

    /// <summary>
    /// The <see cref="C1.Win.GaldaZo.C1ColorPicker"/> control provides an interactive color selection interface
    /// with additional visual styels.
    /// </summary>
    [LicenseProvider(typeof(C1LicenseProvider))]
#if !MOBILE
    [ToolboxItem(true)]
#endif
    [ToolboxBitmap(typeof(C1.Win.GaldaZo.C1ColorPicker), "C1ColorPicker.png")]
    [C1Description("C1ColorPicker", "Provides an interactive color selection interface with additional visual styels.")]
    [DefaultEvent("ColorChanged")]
    public class C1ColorPicker : GaldaZo.C1BasePicker
    {
        #region Constants

        private const int imgLeft = 2;
        private const int imgTop = 2;
        private const int imgWidth = 20;

        #endregion

        #region Fields

        private bool _allowEmpty;
        private bool _allowTransparent = true;

        private Color _color = Color.Transparent;
        private string _emptyColorCaption = String.Empty;
        private Color _selectionBorderColor = Color.Empty;

        #endregion

        #region Interface

        /// <summary>
        /// Initializes a new instance of the C1ColorPicker control.
        /// </summary>
        public C1ColorPicker()
            : base()
        {
            InitColorPicker();
        }

        #region Theme

        /// <summary>
        /// Selection view.
        /// </summary>
        [DefaultValue(C1.Win.GaldaZo.SelectionView.Default)]
        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
        [C1Description("Style.SelectionView", "The item's selection view.")]
        public SelectionView SelectionView
        {
            get;
            set;
        }

        #endregion
        #region Behavior

        #region AllowTransparent

        /// <summary>
        /// Gets or sets a value indicating whether the transparent color can be selected.
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint), MergableProperty(true), DefaultValue(true)]
        [C1Category("Behavior")]
        [C1Description("C1ColorPicker.AllowTransparent", "Gets or sets a value indicating whether the transparent color can be selected.")]
        public bool AllowTransparent
        {
            get
            {
                return _allowTransparent;
            }
            set
            {
                if (_allowTransparent != value)
                {
                    _allowTransparent = value;
                    Color = Color;
                }
            }
        }

        #endregion

        #region AllowEmpty

        /// <summary>
        /// Gets or sets a value indicating whether the empty color can be selected.
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint), MergableProperty(true), DefaultValue(false)]
        [C1Category("Behavior")]
        [C1Description("C1ColorPicker.AllowEmpty", "Gets or sets a value indicating whether the empty color can be selected.")]
        public bool AllowEmpty
        {
            get
            {
                return _allowEmpty;
            }
            set
            {
                if (_allowEmpty != value)
                {
                    _allowEmpty = value;
                    Color = Color;
                }
            }
        }

        #endregion

        #region Color

        /// <summary>
        /// Gets or sets the current color.
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint), MergableProperty(true)]
        [C1Category("Data")]
        [C1Description("C1ColorPicker.Color", "Gets or sets the current color.")]
        public Color Color
        {
            get
            {
                return _color;
            }
            set
            {
                Color vNewColor = _CorrectColor(value);
                SetColor(vNewColor);
                base.Value = vNewColor;
            }
        }

        /// <summary>
        /// Resets the color to Color.Transparent.
        /// </summary>
        protected virtual void ResetColor()
        {
            Color = Color.Transparent;
        }

        #endregion

        #region EmptyColorCaption

        /// <summary>
        /// Gets or sets a caption for the empty color.
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint), MergableProperty(true), DefaultValue("")]
        [C1Category("Behavior")]
        [C1Description("C1ColorPicker.EmptyColorCaption", "Gets or sets a caption for the empty color.")]
        public string EmptyColorCaption
        {
            get
            {
                return _emptyColorCaption;
            }
            set
            {
                if (_emptyColorCaption == value)
                    return;

                _emptyColorCaption = value;
                Invalidate();
            }
        }

        #endregion

        #endregion

        #region Data

        #region Text

        /// <summary>
        /// Gets or sets the text to be displayed in the control's text box part.
        /// </summary>
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
                Value = base.Value;
            }
        }

        #endregion

        #region Value

        /// <summary>
        /// Gets or sets the current color representation of the visual information contained in the control.
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint), Bindable(BindableSupport.Yes)]
        [Editor(typeof(MultitypeValueEditor), typeof(UITypeEditor)), TypeConverter(typeof(MultitypeValueConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Category("Data")]
        [C1Description("C1TextBox.Value", "Gets or sets the current color representation of the visual information contained in the control.")]
        public new object Value
        {
            get
            {
                return base.Value;
            }
            set
            {
                if (value is Color)
                    this.Color = (Color)value;
            }
        }

        #endregion

        #endregion

        #region Behavior

        /// <summary>
        /// Occurs when Color property value changed.
        /// </summary>
        [C1Category("Property Changed")]
        [C1Description("C1ColorPicker.ColorChanged", "Fires when the Color property changes.")]
        public event EventHandler ColorChanged;
        /// <summary>
        /// Raises the ColorChanged event.
        /// </summary>
        protected virtual void OnColorChanged(EventArgs e)
        {
            if (ColorChanged != null)
                ColorChanged(this, e);
        }
        #endregion

        #region Rendering

        /// <summary>
        /// Retrieves the size of a rectangular area into which a control can be fitted.
        /// </summary>
        /// <param name="proposedSize"> The custom-sized area for a control.</param>
        public override Size GetPreferredSize(Size proposedSize)
        {
            Size size = base.GetPreferredSize(proposedSize);
            if (AutoSize)
            {
                Size textSize = TextRenderer.MeasureText(Text, Font);
                Size imageSize = GetImageSize();
                int btnWidth = ButtonWidth == 0 ? SystemInformation.VerticalScrollBarWidth : ButtonWidth;
                size.Width = textSize.Width + imageSize.Width + btnWidth * 2;
            }
            return size;
        }
        #endregion

        #region ParseText

        /// <summary>
        /// Parses the color from the specifying text value.
        /// </summary>
        protected override bool TextToValue(ref C1BasePicker.TextToValueArgs e)
        {
            // if no text
            if (string.IsNullOrEmpty(e.Text))
                return false;

            // parse color
            Color colorValue;
            if (ParseColor(e.Text, EmptyColorCaption, out colorValue) == false)
                return false;

            if (colorValue == Color.Transparent && !AllowTransparent)
                return false;

            if (colorValue.IsEmpty && !AllowEmpty)
                return false;

            // assign parsed color to the value
            e.Value = colorValue;
            return true;
        }

        #endregion

        #region FormatText

        /// <summary>
        /// Converts color to a text string representation.
        /// </summary>
        protected override void ValueToText(ref C1BasePicker.ValueToTextArgs e)
        {
            e.Text = ColorToString((Color)e.Value, EmptyColorCaption);
        }

        #endregion

        #region Mouse and Keyboard

        /// <summary>
        /// Forces the control to invoke any pending modal actions.
        /// </summary>
        protected override void OnModalButtonClick(EventArgs e)
        {
            // show standard color dialog
            using (ColorDialog dialog = new ColorDialog())
            {
                // preselect current color
                if (!ValueIsDbNull)
                {
                    Color? curr = (Color)Value;
                    if (curr != null)
                    {
                        if (curr == Color.Transparent)
                            dialog.Color = Color.White;
                        else
                            dialog.Color = (Color)curr;
                    }
                }
                // process modal result
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    Value = dialog.Color;
                }
            }
        }

        /// <summary>
        /// Occurs when the user presses a key while the control has focus. 
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (!ReadOnly)
            {
                switch (e.KeyData)
                {
                    case Keys.Up:
                        PrevColor();
                        break;
                    case Keys.Down:
                        NextColor();
                        break;
                }
            }

            base.OnKeyDown(e);
        }

        #endregion

        #region Drawing

        /// <summary>
        /// Retrieves the size of a rectangular area into which a picture must be fitted.
        /// </summary>
        protected override Size GetImageSize()
        {
            Size size = Size.Empty;
            size.Width += imgLeft + 1;
            size.Width += this.ColorRectangleSize + imgTop;
            return size;
        }

        /// <summary>
        /// Draws image in the control's text box area.
        /// </summary>
        protected override void DrawImage(Graphics g, Rectangle bounds)
        {
            Rectangle iconRect = bounds;
            int rectSize = this.ColorRectangleSize;
            if (rectSize > 0)
            {
                iconRect.X = bounds.Left + 1;
                iconRect.Y = bounds.Top + 1;
                iconRect.Height = bounds.Height - 2;
                iconRect.Width = rectSize;

                DrawColorTextBoxImage(g, iconRect);
            }
        }

        #endregion

        #region Notifications

        /// <summary>
        /// Called after Value property has been changed.
        /// </summary>
        protected override void OnValueChanged(EventArgs e)
        {
            if (Value is Color)
            {
                Color vNewColor = (Color)Value;
                ((C1ColorPickerDropDownForm)this.DropDownForm).Value = vNewColor;
                SetColor(vNewColor);
            }
            base.OnValueChanged(e);
        }

        #endregion
        #endregion

        #region Implementation

        #region Utils
        private Color _CorrectColor(Color value)
        {
            Color nCol = Color.Empty;
            if (value == Color.Transparent && !_allowTransparent)
            {
                if (_allowEmpty) nCol = Color.Empty;
                else nCol = Color.White;
            }
            else if (value == Color.Empty && !_allowEmpty)
            {
                if (_allowTransparent) nCol = Color.Transparent;
                else nCol = Color.White;
            }
            else nCol = value;
            return nCol;
        }

        private int ColorRectangleSize => C1ColorPicker.imgWidth;

        private void DrawColorTextBoxImage(Graphics g, Rectangle rect)
        {
            if (ValueIsDbNull)
                return;

            Color? col = (Color)Value;
            if (col != null)
            {
                // Draw color transparency
                ImageRenderer.DrawBackdrop(g, (Color)col, true, rect);
            }
        }

        #endregion

        #region Color text conversion

        private static string ColorToString(Color color, string emptyColorCaption)
        {
            if (string.IsNullOrEmpty(emptyColorCaption))
                emptyColorCaption = TextHelper.EmptyColorName;

            if (color.IsEmpty)
                return emptyColorCaption;

            if (color.IsNamedColor)
                return color.Name;

            if (color.A == 255)
                return string.Format("{0}; {1}; {2}", color.R, color.G, color.B);

            return string.Format("{0}; {1}; {2}; {3}", color.A, color.R, color.G, color.B);
        }

        private static bool ParseColor(string text, string emptyColorCaption, out Color color)
        {
            if (string.IsNullOrEmpty(emptyColorCaption))
                emptyColorCaption = TextHelper.EmptyColorName;

            color = Color.Empty;
            if (text == emptyColorCaption)
                return true;

            text = text.Trim();
            int alpha, red, green, blue;

            // hexadecimal form: #RRGGBB or #AARRGGBB
            if (text.StartsWith("#"))
            {
                if (text.Length != 7 && text.Length != 9)
                    return false;

                int pos = 1;
                if (text.Length == 9)
                {
                    if (!ParseHexByte(text, pos, out alpha))
                        return false;
                    pos += 2;
                }
                else
                    alpha = 255;

                if (!ParseHexByte(text, pos, out red)
                    || !ParseHexByte(text, pos + 2, out green)
                    || !ParseHexByte(text, pos + 4, out blue))
                    return false;

                color = Color.FromArgb(alpha, red, green, blue);
                return true;
            }

            // hexadecimal form with reversed byte order: 0xBBGGRR or 0xAABBGGRR
            if (text.StartsWith("0x"))
            {
                if (text.Length != 8 && text.Length != 10)
                    return false;

                int pos = 2;
                if (text.Length == 10)
                {
                    if (!ParseHexByte(text, pos, out alpha))
                        return false;
                    pos += 2;
                }
                else
                    alpha = 255;

                if (!ParseHexByte(text, pos, out blue)
                    || !ParseHexByte(text, pos + 2, out green)
                    || !ParseHexByte(text, pos + 4, out red))
                    return false;

                color = Color.FromArgb(alpha, red, green, blue);
                return true;
            }

            // Win32 color value
            int win32Color;
            if (int.TryParse(text, out win32Color))
            {
                color = ColorTranslator.FromWin32(win32Color);
                return true;
            }

            string[] parts = text.Split(';');

            // known color name
            if (parts.Length == 1)
            {
                if (string.IsNullOrEmpty(parts[0]))
                    return false;

                try
                {
                    KnownColor knownColor = (KnownColor)Enum.Parse(typeof(KnownColor), parts[0], true);
                    color = Color.FromKnownColor(knownColor);
                    return true;
                }
                catch
                {
                    return false;
                }
            }

            // component list: R; G; B or A; R; G; B
            if (parts.Length != 3 && parts.Length != 4)
                return false;

            int index = 0;
            if (parts.Length == 4)
            {
                if (!ParseByte(parts[index++], out alpha))
                    return false;
            }
            else
                alpha = 255;

            if (!ParseByte(parts[index++], out red))
                return false;
            if (!ParseByte(parts[index++], out green))
                return false;
            if (!ParseByte(parts[index++], out blue))
                return false;

            color = Color.FromArgb(alpha, red, green, blue);
            return true;
        }

        private static bool ParseHexByte(string text, int start, out int value)
        {
            return int.TryParse(text.Substring(start, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value);
        }

        private static bool ParseByte(string text, out int value)
        {
            return int.TryParse(text.Trim(), out value) && value >= 0 && value <= 255;
        }

        #endregion

        private void InitColorPicker()
        {
            // types
            VisibleButtons = DropDownControlButtonFlags.DropDown | DropDownControlButtonFlags.Modal;

            DataType = typeof(Color);

            // assign to the value
            Color = Color.Transparent;
        }

        #endregion

        #region Keyboard

        private void PrevColor()
        {
            int index = ColorListBox.NamedColors.IndexOf(Color);
            if (index == -1)
            {
                index = ColorListBox.SystemColors.IndexOf(Color);
                if (index == 0)
                    SelectColor(ColorListBox.NamedColors[ColorListBox.NamedColors.Count - 1]);
                else if (index > 0)
                    SelectColor(ColorListBox.SystemColors[index - 1]);
            }
            else
            {
                if (index == 0)
                    SelectColor(ColorListBox.SystemColors[ColorListBox.SystemColors.Count - 1]);
                else if (index > 0)
                    SelectColor(ColorListBox.NamedColors[index - 1]);
            }
        }

        private void NextColor()
        {
            int index = ColorListBox.NamedColors.IndexOf(Color);
            if (index == -1)
            {
                index = ColorListBox.SystemColors.IndexOf(Color);
                if (index != -1 && index < ColorListBox.SystemColors.Count - 1)
                    SelectColor(ColorListBox.SystemColors[index + 1]);
                else if (index == ColorListBox.SystemColors.Count - 1)
                    SelectColor(ColorListBox.NamedColors[0]);
            }
            else
            {
                if (index < ColorListBox.NamedColors.Count - 1)
                    SelectColor(ColorListBox.NamedColors[index + 1]);
                else if (index == ColorListBox.NamedColors.Count - 1)
                    SelectColor(ColorListBox.SystemColors[0]);
            }
        }

        internal void SelectColor(Color color)
        {
            Color = color;

            if (TextDetached)
                Text = ColorToString(color, EmptyColorCaption);
        }

        #endregion

        #region Internals
        internal Color BorderColor
        {
            get
            {
                if (_selectionBorderColor.IsEmpty)
                    return BackColor;
                else return _selectionBorderColor;
            }
            set
            {
                if (_selectionBorderColor != value)
                    _selectionBorderColor = value;
            }
        }

        private void SetColor(Color value)
        {
            if (_color != value)
            {
                _color = value;
                OnColorChanged(EventArgs.Empty);
            }
        }

        #endregion

        #region Support

        #region Drop-down props

        #region Exposed hidden properties

        /// <summary>
        /// Gets or sets which predefined buttons are displayed inside the control.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override DropDownControlButtonFlags VisibleButtons
        {
            get
            {
                return base.VisibleButtons;
            }
            set
            {
                base.VisibleButtons = value;
            }
        }

        /// <summary>
        /// Gets or sets the data type of C1ColorPicker Value property.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Type DataType
        {
            get
            {
                return base.DataType;
            }
            set
            {
                base.DataType = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the Value property should be considered null when the field isn't set;
        /// otherwise, it is an empty string.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new bool EmptyAsNull
        {
            get
            {
                return base.EmptyAsNull;
            }
            set
            {
                base.EmptyAsNull = value;
            }
        }
        #endregion

        /// <summary>
        /// Gets the class name of the drop-down form.
        /// </summary>
        protected override string DefaultDropDownFormClassName
        {
            get
            {
                return "C1.Win.GaldaZo.C1ColorPickerDropDownForm";
            }
        }

        /// <summary>
        /// Weather to show the image at control to indicate the selected color.
        /// </summary>
        protected override bool ShowImage
        {
            get
            {
                return this.ColorRectangleSize > 0;
            }
        }
        #endregion
        #endregion

        #region Theme
        /// <summary>
        /// The theme's root path.
        /// </summary>
        protected internal override string DefaultThemeRootPath
        {
            get { return @"GaldaZoLegacy\C1ColorPicker\"; }
        }

        internal override void OnThemeChanged(object source, VisualStyle2 theme, VisualStyle implicitStyle)
        {
            base.OnThemeChanged(source, theme, implicitStyle);

            ThemeProxy proxy = null;
            VisualStyle2 style = null;
            VisualStyle2.Create(source, RootPath, out proxy, out style);
            if (proxy == null)
                return;

            SelectionView = proxy.GetValue<SelectionView>(RootPath + "SelectionView", SelectionView.Default);
            if (proxy.HasValue(RootPath + "Hot\\Border\\Color"))
                BorderColor = proxy.GetColor(RootPath + "Hot\\Border\\Color");
        }
        #endregion
    }
    #endregion

    #region C1ColorPickerDropDownForm
    /// <summary>
    /// Represents the drop-down window of C1ColorPicker control.
    /// </summary>
    public partial class C1ColorPickerDropDownForm : DropDownForm
    {
        #region fields
        private Color _value;
        private int _progressCounter;
        #endregion

        #region types
        [Flags]
        private enum ColorSections
        {
            None = 0x0,
            All = WebColors | SystemColors | CustomColors,
            WebColors = 0x1,
            SystemColors = 0x2,
            CustomColors = 0x4,
        }
        #endregion

        #region .ctor
        /// <summary>
        /// Creates a new instance of the C1ColorPickerDropDownForm class.
        /// </summary>
        public C1ColorPickerDropDownForm()
            : base()
        {
            InitializeComponent();

            // options
            Options = DropDownFormOptionsFlags.Focusable | DropDownFormOptionsFlags.FixedWidth | DropDownFormOptionsFlags.FixedHeight;

            // colors
            _clbWebColors.ColorSet = DialogAction.Cancel;
            _clbSystemColors.ColorSet = DialogAction.Ok;
        }
        #endregion

        #region behavior
        /// <summary>
        /// Called after Text property changed.
        /// </summary>
        protected override void OnPostChanges(EventArgs e)
        {
            // performs base logic
            base.OnPostChanges(e);

            // assign color to the value
            PickerControl.Value = Value;
        }
        #endregion

        #region notifications
        /// <summary>
        /// Called when the Visible property value has changed.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            // performs base logic
            base.OnVisibleChanged(e);

            // check if becomes visible
            if (this.Visible)
            {
                if (PickerControl.AllowTransparent)
                {
                    // the transparent color may be selected
                    _clbWebColors.ExcludedColors = null;
                }
                else
                {
                    // hide the transparent color
                    _clbWebColors.ExcludedColors = new Color[] { Color.Transparent };
                }

                _customColorEditor.AllowTransparent = PickerControl.AllowTransparent;
                _customColorEditor.AllowEmpty = PickerControl.AllowEmpty;

                try
                {
                    Color? val = (Color)PickerControl.Value;
                    Value = (val != null ? (Color)val : Color.Transparent);
                }
                catch
                {
                    Value = Color.Transparent;
                }

                _customColorEditor.OldValue = Value;

                if (_clbSystemColors.SelectedIndex >= 0)
                {
                    _tabMain.SelectedTab = _tabSystemColors;
                    FocusControl = _clbSystemColors;
                }
                else if (_clbWebColors.SelectedIndex >= 0)
                {
                    _tabMain.SelectedTab = _tabWebColors;
                    FocusControl = _clbWebColors;
                }
                else
                {
                    _tabMain.SelectedTab = _tabCustom;
                    FocusControl = _customColorEditor;
                }
            }
        }
        #endregion

        #region properties
        internal Color Value
        {
            get { return _value; }
            set
            {
                _value = value;
                UpdatePickers(ColorSections.All);
            }
        }

        private C1ColorPicker PickerControl
        {
            get
            {
                return (C1ColorPicker)OwnerControl;
            }
        }

        private bool IsProceeding
        {
            get
            {
                return _progressCounter != 0;
            }
        }
        #endregion

        #region methods
        private void IncrementProgress()
        {
            _progressCounter++;
        }

        private void DecrementProgress()
        {
            _progressCounter--;
        }

        private void UpdatePickers(ColorSections sections)
        {
            IncrementProgress();
            try
            {
                if ((sections & ColorSections.WebColors) != 0)
                {
                    _clbWebColors.SelectedColor = _value;
                }

                if ((sections & ColorSections.SystemColors) != 0)
                {
                    _clbSystemColors.SelectedColor = _value;
                }

                if ((sections & ColorSections.CustomColors) != 0)
                {
                    _customColorEditor.Value = _value;
                }
            }
            finally
            {
                DecrementProgress();
            }
        }
        #endregion

        #region event handlers
        private void _clbWebColors_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (IsProceeding)
                return;

            _value = _clbWebColors.SelectedColor;

            UpdatePickers(ColorSections.SystemColors | ColorSections.CustomColors);
            PickerControl.SelectColor(_value);
        }

        private void _clbSystemColors_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (IsProceeding)
                return;

            _value = _clbSystemColors.SelectedColor;

            UpdatePickers(ColorSections.WebColors | ColorSections.CustomColors);
            PickerControl.SelectColor(_value);
        }

        private void _customColorEditor_ColorChanged(object sender, EventArgs e)
        {
            if (IsProceeding)
                return;

            _value = _customColorEditor.Value;

            UpdatePickers(ColorSections.WebColors | ColorSections.SystemColors);
        }
        #endregion

        private void _clbWebList_MouseUp(object sender, MouseEventArgs e)
        {
            CloseDropDown(true);
        }

        private void _clbSystemList_MouseUp(object sender, MouseEventArgs e)
        {
            CloseDropDown(true);
        }

        private void _customColorEditor_ColorSelected(object sender, EventArgs e)
        {
            if (IsProceeding)
                return;

            _value = _customColorEditor.Value;

            UpdatePickers(ColorSections.WebColors | ColorSections.SystemColors);
            PickerControl.SelectColor(_value);

            CloseDropDown(true);
        }

    }
    #endregion
}
