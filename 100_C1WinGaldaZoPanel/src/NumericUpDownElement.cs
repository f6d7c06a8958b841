/*
 * Implements a spin-box number editor: a text box sits beside up and down spin buttons, and its
 * text is never edited in place. Instead the text is rebuilt from digit strings held in an
 * InputPanelState and a value held in a DecimalValueHolder. Key presses, pastes and the Text
 * setter all send characters through __processChar, which inserts digits, changes the sign or
 * enters the fraction or exponent section; __afterEdit then re-renders the text and the caret.
 * __updateText writes the text together with a parallel edit mask that tags each character, and
 * the cursor and deletion helpers read that mask to map caret positions to digit offsets.
 * Formatting properties rebuild the positive and negative DigitFormat parts through
 * __applyDataFormat, and Return, Escape or validation either commit the edit or roll back to the
 * value saved when editing began.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.GaldaZoPanel
{
    internal class NumericUpDownElement : IElement
    {
        #region Constants

        /// <summary>
        /// Edit-mask codes: __updateText writes one of these for every text character into
        /// __editMask, so the mask always has the same length as the text. '0' marks literal text
        /// such as symbols, group separators and signs, which caret movement skips and digit
        /// deletion ignores.
        /// </summary>
        private const char __LiteralMaskChar = '0';
        private const char __IntegerDigitMaskChar = '1';
        private const char __FractionDigitMaskChar = '2';
        private const char __ExponentPrefixMaskChar = '3';
        private const char __ExponentDigitMaskChar = '4';
        private const char __DecimalSeparatorMaskChar = '5';

        #endregion // Constants

        #region Nested types

        /// <summary>
        /// The part of the number the caret is in, paired with __cursorOffset. The offset's meaning
        /// depends on the section: for Integer and Exponent it counts digits to the right of the
        /// caret, for Fraction it counts digits to the left. None means not yet resolved, and
        /// __placeCursor treats it as the end of the text.
        /// </summary>
        private enum CursorSection
        {
            None = 0,
            Integer = 1,
            Fraction = 2,
            Exponent = 3
        }

        #endregion // Nested types

        #region Fields

        private EditorHost __editor;
        private DockPanel __mainPanel;
        private DockPanel __upDownPanel;
        private SpinButtonElement __upButton;
        private SpinButtonElement __downButton;
        private RowPanel __upArrow;
        private RowPanel __downArrow;
        private HorizontalAlignment __textAlignment;
        /// <summary>
        /// Range bounds. The Minimum and Maximum setters keep the minimum no larger than the
        /// maximum. Spinning clamps to these bounds, but typed values are only reported as errors
        /// by __validateRange.
        /// </summary>
        private Decimal __minimumValue;
        private Decimal __maximumValue = new Decimal(100);
        private Decimal __step = Decimal.One;
        private String __numericFormat = String.Empty;
        /// <summary>
        /// -1 means not set; the setter caps any other value at 29.
        /// </summary>
        private Int32 __decimalPlaces = -1;
        private String __currencySymbol = String.Empty;
        /// <summary>
        /// -1 means the culture's own pattern stays in effect when __applyDataFormat runs.
        /// </summary>
        private Int32 __positiveValuePattern = -1;
        private Int32 __negativeValuePattern = -1;
        private NumberFormatInfo __nfi;
        /// <summary>
        /// Display rules for non-negative and negative values, filled by __applyDataFormat.
        /// __activeDataPart always points at whichever of the two matches the current sign.
        /// </summary>
        private DigitFormat __positiveDataPart;
        private DigitFormat __negativeDataPart;
        /// <summary>
        /// Holds the value and its null state. Parse reads the digit strings from __dataContainer,
        /// and Format writes them back from the value.
        /// </summary>
        private DecimalValueHolder __calculator;
        /// <summary>
        /// Digit strings of the number being edited: GetText holds the integer digits, GetPrefix
        /// the fraction digits and GetSuffix the exponent digits. It also keeps two flags: one
        /// marks a lone minus typed while null, the other a negative exponent.
        /// </summary>
        private InputPanelState __dataContainer;
        private DigitFormat __activeDataPart;
        /// <summary>
        /// Runs parallel to the text box text and is rebuilt by every __updateText call.
        /// </summary>
        private String __editMask = String.Empty;
        private String __invalidValueFormat;
        private CursorSection __cursorSection;
        private Int32 __cursorOffset;
        /// <summary>
        /// Baseline captured when editing starts or on commit; __cancel restores it on Escape.
        /// </summary>
        private Decimal __savedValue;
        private Boolean __savedIsNull;
        /// <summary>
        /// Set by KeyDown for the numeric keypad Decimal key, so the KeyPress character that
        /// follows is not handled a second time as a decimal separator.
        /// </summary>
        private Boolean __decimalKeyHandled;

        #endregion // Fields

        #region Constructor

        internal NumericUpDownElement(InputNumericBox ownerControl) : base(ownerControl)
        {
            // Cloned so that currency symbol and pattern overrides can be written without touching
            // the culture's own instance, which may be read-only.
            this.__nfi = (NumberFormatInfo)CultureInfo.CurrentCulture.NumberFormat.Clone();
            // Initialize is called on both parts later, by __applyDataFormat. The positive part
            // stays active until a negative value or a minus sign is entered.
            this.__positiveDataPart = new DigitFormat(this, false);
            this.__negativeDataPart = new DigitFormat(this, true);
            this.__activeDataPart = this.__positiveDataPart;
            this.__dataContainer = new InputPanelState();
            this.__calculator = new DecimalValueHolder();
            // __validateRange formats this string with the value, minimum and maximum as arguments
            // 0, 1 and 2.
            this.__invalidValueFormat = InputPanelDefaults.ValueOutOfBoundsMessage;
        }

        #endregion // Constructor

        #region Overrides

        /// <summary>
        /// Builds the element tree. A root dock panel holds the spin panel docked right and the
        /// editor filling the remaining space. The spin panel holds the up button on top and the
        /// down button at the bottom, and each button holds an arrow panel that the style code
        /// paints. The method then configures the single-line text box and wires its events and the
        /// button clicks.
        /// </summary>
        protected override void BuildChildren()
        {
            base.BuildChildren();

            this.__editor = new EditorHost(this);

            this.__upDownPanel = new DockPanel();
            this.__upButton = new SpinButtonElement();
            this.__downButton = new SpinButtonElement();
            this.__upArrow = new RowPanel();
            this.__downArrow = new RowPanel();

            this.__upDownPanel.AddChild(this.__upButton, DockStyle.Top);
            this.__upDownPanel.AddChild(this.__downButton, DockStyle.Bottom);
            this.__upButton.Children.Add(this.__upArrow);
            this.__downButton.Children.Add(this.__downArrow);

            this.__mainPanel = new RootDockPanel(this);
            this.__mainPanel.AddChild(this.__upDownPanel, DockStyle.Right);
            this.__mainPanel.AddChild(this.__editor, DockStyle.Fill);
            this.Children.Add(this.__mainPanel);

            // The text box itself accepts neither Tab nor Return; the KeyDown handler uses Return
            // to commit.
            TextBox textBox = this.__editor.TextBox;
            textBox.MaxLength = 250;
            textBox.AcceptsTab = false;
            textBox.TabStop = false;
            textBox.AcceptsReturn = false;
            textBox.Multiline = false;

            // Click, key and mouse events go to the owner first; the key handlers then apply the
            // masked editing rules.
            textBox.Click += new EventHandler(this.__textBox_Click);
            textBox.DoubleClick += new EventHandler(this.__textBox_DoubleClick);
            textBox.TextChanged += new EventHandler(this.__textBox_TextChanged);
            textBox.GotFocus += new EventHandler(this.__textBox_GotFocus);
            textBox.LostFocus += new EventHandler(this.__textBox_LostFocus);
            textBox.KeyDown += new KeyEventHandler(this.__textBox_KeyDown);
            textBox.KeyUp += new KeyEventHandler(this.__textBox_KeyUp);
            textBox.KeyPress += new KeyPressEventHandler(this.__textBox_KeyPress);
            textBox.MouseDown += new MouseEventHandler(this.__textBox_MouseDown);
            textBox.MouseMove += new MouseEventHandler(this.__textBox_MouseMove);
            textBox.MouseUp += new MouseEventHandler(this.__textBox_MouseUp);

            // Initial repeat timing for the spin buttons. SpinDelay and SpinInterval later set
            // both buttons to the same values.
            this.__upButton.Delay = 500;
            this.__upButton.Interval = 150;
            this.__upButton.Click += new EventHandler(this.__upButton_Click);

            this.__downButton.Delay = 500;
            this.__downButton.Interval = 150;
            this.__downButton.Click += new EventHandler(this.__downButton_Click);
        }

        protected override Control HostedControl
        {
            get { return this.__editor.TextBox; }
        }

        #endregion // Overrides

        #region Value management

        /// <summary>
        /// Setting Value is a programmatic assignment. The new value becomes the baseline for
        /// Escape, IsModified is cleared, and the text is re-rendered only when the editor was null
        /// or the value differs, so assigning an equal value raises no ValueChanged. The value is
        /// not clamped to Minimum and Maximum here.
        /// </summary>
        internal Decimal Value
        {
            get { return this.__calculator.GetDecimal(); }

            set
            {
                this.__savedValue = value;
                this.__savedIsNull = false;

                this.IsModified = false;

                if (this.IsNull || value != this.Value)
                    this.__setValue(value, false, false);
            }
        }

        /// <summary>
        /// Setting true stores a null baseline with a zero value and clears the digits. Setting
        /// false goes through Value with __savedValue.
        /// </summary>
        internal Boolean IsNull
        {
            get { return this.__calculator.IsNull(); }

            set
            {
                if (value != this.IsNull)
                {
                    if (value == true)
                    {
                        this.__savedValue = Decimal.Zero;
                        this.__savedIsNull = true;

                        this.__setValue(Decimal.Zero, true, false);
                    }
                    else
                        this.Value = this.__savedValue;
                }
            }
        }

        /// <summary>
        /// Raising Minimum above Maximum pulls Maximum up with it. The Maximum setter's own check
        /// then finds the two bounds equal, which stops the mutual recursion. A current value below
        /// the new bound is clamped and marked modified. Example: range 0..100 with value 50 and
        /// Minimum set to 150 makes Maximum 150 and the value 150.
        /// </summary>
        internal Decimal Minimum
        {
            get { return this.__minimumValue; }

            set
            {
                if (this.__minimumValue != value)
                {
                    this.__minimumValue = value;

                    if (this.__maximumValue < value)
                        this.Maximum = value;

                    if (this.IsNull == false && this.Value < value)
                        this.__setValue(value, false, true);
                }
            }
        }

        /// <summary>
        /// Mirror of Minimum: lowering Maximum below Minimum pulls Minimum down, and a larger
        /// current value is clamped and marked modified.
        /// </summary>
        internal Decimal Maximum
        {
            get { return this.__maximumValue; }

            set
            {
                if (this.__maximumValue != value)
                {
                    this.__maximumValue = value;

                    if (this.__minimumValue > value)
                        this.Minimum = value;

                    if (this.IsNull == false && this.Value > value)
                        this.__setValue(value, false, true);
                }
            }
        }

        /// <summary>
        /// The step is stored without checks. With a negative step the up button decreases the
        /// value, and the overflow fallback in __stepUp saturates in the direction the step
        /// actually moves.
        /// </summary>
        internal Decimal Step
        {
            get { return this.__step; }
            set { this.__step = value; }
        }

        /// <summary>
        /// Setting Text clears the editor to null and replays the string through __processChar
        /// exactly as if it were typed. Characters the format does not accept are therefore
        /// dropped. Example with '.' as the separator: for "-1,234.5" the '-' sets the sign, 1234
        /// become integer digits, the ',' is dropped, '.' enters the fraction and 5 becomes a
        /// fraction digit.
        /// </summary>
        internal String Text
        {
            get { return this.EditorTextBox.Text; }

            set
            {
                if (value == null)
                    value = String.Empty;

                string oldText = this.Text;
                if (value != oldText)
                {
                    bool wasNull = this.IsNull;
                    decimal oldValue = this.Value;

                    // The format parts are rebuilt first if they are marked outdated, so the
                    // replayed characters are checked against the current rules.
                    if (this.__activeDataPart.IsOutdated)
                        this.__applyDataFormat();

                    this.__decimalKeyHandled = false;
                    // Batch mode stops each replayed character from raising TextChanged;
                    // __afterEdit at the end raises a single notification.
                    this.IsBatchEditing = true;
                    this.__clearData();
                    this.__updateText();

                    for (int i = 0; i < value.Length; i++)
                        this.__processChar(value[i]);
                    this.IsBatchEditing = false;

                    // Compares against the state captured before clearing. The result decides
                    // whether ValueChanged is raised once the replay is done.
                    bool valueChanged = wasNull != this.IsNull || !wasNull && oldValue != this.Value;
                    this.__afterEdit(oldText, value.Length == 0, true, valueChanged);
                }
            }
        }

        #endregion // Value management

        #region Data formatting

        /// <summary>
        /// Changing the format rebuilds both data parts at once. While the owner is initializing
        /// that rebuild is skipped here, but NumericBox.Update runs in both cases.
        /// </summary>
        internal String FormatString
        {
            get { return this.__numericFormat; }

            set
            {
                if (value == null)
                    value = String.Empty;

                if (this.__numericFormat != value)
                {
                    this.__numericFormat = value;

                    if (this.Owner.Initializing == false)
                        this.__applyDataFormat();

                    this.NumericBox.Update();
                }
            }
        }

        /// <summary>
        /// A negative input becomes -1 (not set) and values above 29 are capped at 29. As with the
        /// other format properties, the parts are rebuilt unless the owner is initializing.
        /// </summary>
        internal Int32 DecimalPlaces
        {
            get { return this.__decimalPlaces; }

            set
            {
                if (value < 0)
                    value = -1;

                if (value > 29)
                    value = 29;

                if (this.__decimalPlaces != value)
                {
                    this.__decimalPlaces = value;

                    if (this.Owner.Initializing == false)
                        this.__applyDataFormat();

                    this.NumericBox.Update();
                }
            }
        }

        /// <summary>
        /// An empty symbol leaves the culture's currency symbol in effect, because
        /// __applyDataFormat copies only a non-empty one.
        /// </summary>
        internal String CurrencySymbol
        {
            get { return this.__currencySymbol; }

            set
            {
                if (value == null)
                    value = String.Empty;

                if (this.__currencySymbol != value)
                {
                    this.__currencySymbol = value;

                    if (this.Owner.Initializing == false)
                        this.__applyDataFormat();

                    this.NumericBox.Update();
                }
            }
        }

        /// <summary>
        /// Any negative index becomes -1, which keeps the culture's patterns. __applyDataFormat
        /// applies an index only to the pattern properties whose bound it fits.
        /// </summary>
        internal Int32 PositivePatternIndex
        {
            get { return this.__positiveValuePattern; }

            set
            {
                if (value < 0)
                    value = -1;

                if (this.__positiveValuePattern != value)
                {
                    this.__positiveValuePattern = value;

                    if (this.Owner.Initializing == false)
                        this.__applyDataFormat();

                    this.NumericBox.Update();
                }
            }
        }

        /// <summary>
        /// Same normalization as the positive index; the bounds differ for each negative pattern
        /// property.
        /// </summary>
        internal Int32 NegativePatternIndex
        {
            get { return this.__negativeValuePattern; }

            set
            {
                if (value < 0)
                    value = -1;

                if (this.__negativeValuePattern != value)
                {
                    this.__negativeValuePattern = value;

                    if (this.Owner.Initializing == false)
                        this.__applyDataFormat();

                    this.NumericBox.Update();
                }
            }
        }

        /// <summary>
        /// Resets both indexes without rebuilding the format or updating the owner; the reset takes
        /// effect at the next __applyDataFormat.
        /// </summary>
        internal void ResetPatterns()
        {
            this.__positiveValuePattern = -1;
            this.__negativeValuePattern = -1;
        }

        #endregion // Data formatting

        #region Other properties

        /// <summary>
        /// Alignment is applied through styles, so a change invalidates the style rather than
        /// touching the text box directly.
        /// </summary>
        internal HorizontalAlignment TextAlignment
        {
            get { return this.__textAlignment; }

            set
            {
                if (this.__textAlignment != value)
                {
                    this.__textAlignment = value;
                    this.InvalidateStyle();
                }
            }
        }

        /// <summary>
        /// Visibility decides which styles ApplyStyle and ApplyThemeStyle assign, and whether
        /// LayoutChildren sizes the buttons.
        /// </summary>
        internal Boolean SpinPanelVisible
        {
            get { return this.__upDownPanel.Visible; }

            set
            {
                if (this.__upDownPanel.Visible != value)
                {
                    this.__upDownPanel.Visible = value;
                    this.InvalidateStyle();
                }
            }
        }

        #endregion // Other properties

        #region Spin buttons management

        /// <summary>
        /// The getter reads only the up button; the setter keeps both buttons equal.
        /// </summary>
        internal Int32 SpinDelay
        {
            get { return this.__upButton.Delay; }

            set
            {
                this.__upButton.Delay = value;
                this.__downButton.Delay = value;
            }
        }

        internal Int32 SpinInterval
        {
            get { return this.__upButton.Interval; }

            set
            {
                this.__upButton.Interval = value;
                this.__downButton.Interval = value;
            }
        }

        #endregion // Spin buttons management

        #region Editor properties

        internal String RangeErrorFormat
        {
            get { return this.__invalidValueFormat; }

            set { this.__invalidValueFormat = value; }
        }

        internal NumberFormatInfo NumberFormat
        {
            get { return this.__nfi; }
        }

        internal TextBox EditorTextBox
        {
            get { return this.__editor.TextBox; }
        }

        /// <summary>
        /// Reads the editor's TextBoxIsEmpty flag, which the Locked setter writes. While the flag
        /// is true, typing, deleting, sign changes and caret keys are not handled, and spinning
        /// through __trySetValue is refused.
        /// </summary>
        internal Boolean IsTextLocked
        {
            get { return this.__editor.TextBoxIsEmpty; }
        }

        /// <summary>
        /// Write-only: locking disables the spin panel and sets the flag that IsTextLocked reports.
        /// </summary>
        internal Boolean Locked
        {
            set
            {
                this.__upDownPanel.Enabled = value == false;
                this.__editor.TextBoxIsEmpty = value;
            }
        }

        internal String EditorText
        {
            get { return this.__editor.TextBoxEmptyString; }

            set { this.__editor.TextBoxEmptyString = value; }
        }

        #endregion // Editor properties

        #region Element size

        /// <summary>
        /// Returns -1 when the main panel sizes its height automatically, otherwise its fixed
        /// height.
        /// </summary>
        internal override int ElementHeight
        {
            get
            {
                if (!this.__mainPanel.AutoHeight)
                    return this.__mainPanel.Height;

                return -1;
            }

            set { this.__mainPanel.Height = value; }
        }

        /// <summary>
        /// Returns -1 when the main panel sizes its width automatically, otherwise its fixed width.
        /// </summary>
        internal override int ElementWidth
        {
            get
            {
                if (!this.__mainPanel.AutoWidth)
                    return this.__mainPanel.Width;

                return -1;
            }

            set { this.__mainPanel.Width = value; }
        }

        internal override C1.Framework.Element ContentElement
        {
            get { return this.__mainPanel; }
        }

        #endregion // Element size

        #region Style and layout

        /// <summary>
        /// Resolves the classic-style appearance for each named element by its current state. It
        /// returns true for the names it handles and false for all others.
        /// </summary>
        protected override System.Boolean UpdateStyle(DynamicStyle ds, C1.Framework.Element te)
        {
            var inputStyle = ((InputPanelStyles)ds.Owner).ActiveInputStyle;
            StyleColorSet colorSet = inputStyle.ColorSet;

            switch (ds.Name)
            {
                case "BoxElement":
                    ds.Border = new C1.Framework.Thickness(1, 1, 1, 1);

                    // Box colours: disabled colours take precedence, then the hot border while
                    // hovered or focused, else the normal border.
                    if (this.IsEnabled == false)
                    {
                        ds.BorderBrush = colorSet.GetBrush(StyleColor.BoxDisabledBorder);
                        ds.BackBrushProvider = colorSet.GetProvider(StyleColor.BoxDisabledBackground);
                    }
                    else
                        if (this.__mainPanel.IsHot || this.EditorHasFocus)
                        {
                            ds.BorderBrush = colorSet.GetBrush(StyleColor.BoxHotBorder);
                            ds.BackBrushProvider = colorSet.GetProvider(StyleColor.BoxBackground);
                        }
                        else
                        {
                            ds.BorderBrush = colorSet.GetBrush(StyleColor.BoxBorder);
                            ds.BackBrushProvider = colorSet.GetProvider(StyleColor.BoxBackground);
                        }

                    return true;

                case "UpDownTextBox":
                    if (this.IsEnabled == false)
                    {
                        ds.ForeColor = colorSet[StyleColor.BoxDisabledText];
                        ds.BackBrushProvider = colorSet.GetProvider(StyleColor.BoxDisabledBackground);
                    }
                    else
                    {
                        ds.ForeColor = this.Owner.Style.ResolveForeColor(colorSet[StyleColor.BoxText]);
                        ds.BackBrushProvider = colorSet.GetProvider(StyleColor.BoxBackground);
                    }

                    return true;

                case "SpinPanel":
                    // The spin panel is tinted only while it is both enabled and hovered;
                    // otherwise its style is left as it was set.
                    if (this.__upDownPanel.IsEnabled && this.__upDownPanel.IsHot)
                        ds.BackBrushProvider = colorSet.GetProvider(StyleColor.BoxHotBorder);

                    return true;

                // Button background precedence is disabled, then pressed, then hot, then normal.
                // The SpinDownButton case repeats the same order for the lower button.
                case "SpinUpButton":
                    if (this.__upButton.IsEnabled == false)
                        ds.BackBrushProvider = colorSet.GetProvider(StyleColor.BoxDisabledBackground);

                    else
                        if (this.__upButton.IsPressed)
                            ds.BackBrushProvider = inputStyle.BrushSet.GetBrushProvider(StyleBrush.ButtonPressed);
                        else
                            if (this.__upButton.IsHot)
                                ds.BackBrushProvider = inputStyle.BrushSet.GetBrushProvider(StyleBrush.ButtonHot);
                            else
                                ds.BackBrushProvider = colorSet.GetProvider(StyleColor.BoxBackground);

                    return true;

                case "SpinDownButton":
                    if (this.__downButton.IsEnabled == false)
                        ds.BackBrushProvider = colorSet.GetProvider(StyleColor.BoxDisabledBackground);

                    else
                        if (this.__downButton.IsPressed)
                            ds.BackBrushProvider = inputStyle.BrushSet.GetBrushProvider(StyleBrush.ButtonPressed);
                        else
                            if (this.__downButton.IsHot)
                                ds.BackBrushProvider = inputStyle.BrushSet.GetBrushProvider(StyleBrush.ButtonHot);
                            else
                                ds.BackBrushProvider = colorSet.GetProvider(StyleColor.BoxBackground);

                    return true;

                case "SpinUpArrow":
                    // The arrow glyph colour follows the same precedence as the button
                    // backgrounds.
                    ds.BackImage = inputStyle.GlyphSet.GetColored(StyleGlyph.SmallArrowUp,
                        colorSet[(this.__upButton.IsEnabled == false) ? StyleColor.SpinButtonArrowDisabled
                        : this.__upButton.IsPressed ? StyleColor.SpinButtonArrowPressed :
                        this.__upButton.IsHot ? StyleColor.SpinButtonArrowHot : StyleColor.SpinButtonArrow], false);
                    return true;

                case "SpinDownArrow":
                    ds.BackImage = inputStyle.GlyphSet.GetColored(StyleGlyph.SmallArrowDown,
                        colorSet[(this.__downButton.IsEnabled == false) ? StyleColor.SpinButtonArrowDisabled
                        : this.__downButton.IsPressed ? StyleColor.SpinButtonArrowPressed :
                        this.__downButton.IsHot ? StyleColor.SpinButtonArrowHot : StyleColor.SpinButtonArrow], false);
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Classic styling: assigns styles from the style set and sizes each arrow panel to its
        /// scaled glyph inflated by its style. It then maps TextAlignment onto the editor style.
        /// The spin parts are styled only while the spin panel is visible.
        /// </summary>
        internal override void ApplyStyle(InputPanelStyles ss)
        {
            this.ClearStyle();

            var inputStyle = ss.ActiveInputStyle;
            InputStyle xstyle = this.Owner.Style;

            // create element styles, computing their size, padding etc
            base.Style = xstyle.ApplyLayout(this, ss.Get(XCoreStyles.TopAlignedContents));

            this.__mainPanel.Style = ss.Get(XCoreStyles.BoxElement);

            if (this.__upDownPanel.Visible)
            {
                this.__upDownPanel.Style = ss.Get(XElementStyles.SpinPanel);

                this.__upButton.Width = -1;
                this.__upButton.Style = ss.Get(XElementStyles.SpinUpButton);

                this.__downButton.Width = -1;
                this.__downButton.Style = ss.Get(XElementStyles.SpinDownButton);

                this.__upArrow.Style = ss.Get(XElementStyles.SpinUpArrow);
                this.__upArrow.Size = this.__upArrow.Style.Inflate(ss.ScaleSize(inputStyle.GlyphSet.GetSize(StyleGlyph.SmallArrowUp)));

                this.__downArrow.Style = ss.Get(XElementStyles.SpinDownArrow);
                this.__downArrow.Size = this.__downArrow.Style.Inflate(ss.ScaleSize(inputStyle.GlyphSet.GetSize(StyleGlyph.SmallArrowDown)));
            }

            C1.Framework.Style textBoxStyle = xstyle.ApplyFontOverrides(ss.Get(XElementStyles.UpDownTextBox), true);
            switch (this.TextAlignment)
            {
                case HorizontalAlignment.Left:
                    textBoxStyle.HorizontalAlignment = C1.Framework.Alignment.Near;
                    break;

                case HorizontalAlignment.Center:
                    textBoxStyle.HorizontalAlignment = C1.Framework.Alignment.Center;
                    break;

                case HorizontalAlignment.Right:
                    textBoxStyle.HorizontalAlignment = C1.Framework.Alignment.Far;
                    break;
            }

            this.__editor.Style = textBoxStyle;
        }

        /// <summary>
        /// Theme styling: all styles come from the theme style set. Without spin buttons the editor
        /// gets a separate style variant and the spin parts are not restyled. Button sizes come
        /// from the theme's scaled hot images.
        /// </summary>
        internal override void ApplyThemeStyle(InputPanelTheme.ThemeStyleSet styleSet)
        {
            this.ClearStyle();

            InputStyle xstyle = this.Owner.Style;
            base.Style = xstyle.ApplyToAllStates(styleSet.GetCoreStyle(CoreStyles.TopAlignedElement));
            this.UpdateThemeLayout();

            // Cloned because RefreshBackground later writes BackImage and BackBrush into this
            // style directly; the button styles are cloned for the same reason.
            this.__mainPanel.Style = styleSet.GetCoreStyle(CoreStyles.UpDownTextBox).Clone();

            InputStyle textStyle = xstyle.CreateSnapshot();
            textStyle.SetVerticalAlignment(InputContentAlignment.Near);
            switch (this.TextAlignment)
            {
                case HorizontalAlignment.Left:
                    textStyle.SetHorizontalAlignment(InputContentAlignment.Near);
                    break;

                case HorizontalAlignment.Center:
                    textStyle.SetHorizontalAlignment(InputContentAlignment.Center);
                    break;

                case HorizontalAlignment.Right:
                    textStyle.SetHorizontalAlignment(InputContentAlignment.Far);
                    break;
            }

            if (!this.__upDownPanel.Visible)
            {
                this.__editor.Style = textStyle.ApplyToAllStates(styleSet.GetCoreStyle(CoreStyles.UpDownTextBoxElementNoUpDown));
                return;
            }

            this.__editor.Style = textStyle.ApplyToAllStates(styleSet.GetCoreStyle(CoreStyles.UpDownTextBoxElement));
            this.__upDownPanel.Style = styleSet.GetCoreStyle(CoreStyles.OuterElement);

            InputPanelTheme theme = styleSet.GetTheme();

            this.__upButton.Style = styleSet.GetCoreStyle(CoreStyles.SpinUpButton).Clone();
            this.__upButton.Style.Hot.BackImage = theme.GetSpinUpButtonHotImage();
            this.__upButton.Style.Pressed.BackImage = theme.GetSpinUpButtonPressedImage();
            this.__upButton.Size = styleSet.ScaleSize(theme.GetSpinUpButtonHotImage().Size);

            this.__downButton.Style = styleSet.GetCoreStyle(CoreStyles.SpinDownButton).Clone();
            this.__downButton.Style.Hot.BackImage = theme.GetSpinDownButtonHotImage();
            this.__downButton.Style.Pressed.BackImage = theme.GetSpinDownButtonPressedImage();
            this.__downButton.Size = styleSet.ScaleSize(theme.GetSpinDownButtonHotImage().Size);

            this.__upArrow.Style = styleSet.GetCoreStyle(CoreStyles.SpinUpArrow);
            this.__upArrow.Size = styleSet.ScaleSize(this.__upArrow.Style.BackImage.Size);

            this.__downArrow.Style = styleSet.GetCoreStyle(CoreStyles.SpinDownArrow);
            this.__downArrow.Size = styleSet.ScaleSize(this.__downArrow.Style.BackImage.Size);
        }

        /// <summary>
        /// Forces auto height on the spin parts before the base layout runs, then overwrites the
        /// button heights afterwards.
        /// </summary>
        protected override void LayoutChildren(Graphics g)
        {
            if (this.__upDownPanel.Visible)
            {
                this.__upButton.SetFlags(C1.Framework.Element.ElementFlags.AutoHeight, true);
                this.__downButton.SetFlags(C1.Framework.Element.ElementFlags.AutoHeight, true);
                this.__upDownPanel.SetFlags(C1.Framework.Element.ElementFlags.AutoHeight, true);
            }

            base.LayoutChildren(g);

            if (this.__upDownPanel.Visible)
            {
                if (this.UsesClassicStyle)
                {
                    // Classic style: the spin panel gets the main panel's inner height. The two
                    // buttons share that panel's inner height minus one, with the upper button
                    // taking the odd pixel; an inner height of 20 gives 19, split as up 10 and
                    // down 9.
                    int height = this.__mainPanel.Height;
                    height = this.__mainPanel.Style.DeflateHeight(height);
                    this.__upDownPanel.Height = height;

                    height = this.__upDownPanel.Style.DeflateHeight(height) - 1;
                    this.__upButton.Height = height - (height >> 1);
                    this.__downButton.Height = height >> 1;
                    return;
                }

                // Themed style: each button gets half the panel height; 21 gives 10 each.
                int halfHeight = this.__upDownPanel.Height >> 1;
                this.__downButton.Height = halfHeight;
                this.__upButton.Height = halfHeight;
            }
        }

        /// <summary>
        /// Classic style only repaints. Themed style swaps the box, editor and button backgrounds
        /// between their hot and normal images according to hover or focus. It does nothing until
        /// the editor style exists.
        /// </summary>
        internal override void RefreshBackground()
        {
            if (this.UsesClassicStyle)
            {
                base.Invalidate();
                return;
            }

            GaldaZoPanel inputPanel = this.Owner.InputPanel;
            if (inputPanel != null && this.__editor.Style != null)
            {
                InputPanelTheme.ThemeStyleSet styleSet = inputPanel.ThemeStyleSet;
                C1.Framework.Style boxStyle = styleSet.GetCoreStyle(CoreStyles.UpDownTextBox);
                bool buttonsVisible = this.__upDownPanel.Visible;

                if (this.__mainPanel.IsHot || this.EditorHasFocus)
                {
                    this.__mainPanel.Style.BackImage = boxStyle.Hot.BackImage;
                    this.__mainPanel.Style.BackBrush = boxStyle.Hot.BackBrush;
                    this.__editor.Style.BackBrush = boxStyle.Hot.BackBrush;

                    if (buttonsVisible)
                    {
                        this.__upButton.Style.BackImage = styleSet.GetTheme().GetSpinUpButtonUpEditorHotImage();
                        this.__downButton.Style.BackImage = styleSet.GetTheme().GetSpinDownButtonEditorHotImage();
                    }
                }
                else
                {
                    this.__mainPanel.Style.BackImage = boxStyle.BackImage;
                    this.__mainPanel.Style.BackBrush = boxStyle.BackBrush;
                    this.__editor.Style.BackBrush = boxStyle.BackBrush;

                    if (buttonsVisible)
                    {
                        this.__upButton.Style.BackImage = null;
                        this.__downButton.Style.BackImage = null;
                    }
                }

                base.Invalidate();
            }
        }

        #endregion // Style and layout

        #region Element events

        /// <summary>
        /// A negative wheel delta steps down and a positive one steps up; a zero delta reports not
        /// handled. Unlike the spin buttons, this raises no SpinButtonClick and makes no
        /// CanChangeValue check.
        /// </summary>
        internal override bool HandleMouseWheel(MouseEventArgs e)
        {
            if (e.Delta < 0)
                return this.__stepDown();

            return e.Delta > 0 && this.__stepUp();
        }

        /// <summary>
        /// Repaints only when the enabled flag actually flipped, and not before BuildChildren has
        /// created the editor.
        /// </summary>
        protected override void OnStateChanged(C1.Framework.Element.ElementFlags oldFlags)
        {
            bool wasEnabled = (oldFlags & C1.Framework.Element.ElementFlags.Enabled) == C1.Framework.Element.ElementFlags.Enabled;
            if (this.__editor != null && base.Enabled ^ wasEnabled)
                base.Invalidate();
        }

        /// <summary>
        /// Checks the range only when an edit is pending or the previous validation failed. A range
        /// failure sets Cancel before base.OnValidating runs. If the event ends up canceled,
        /// ValidationFailed stays set so the next validation checks again; otherwise a pending edit
        /// is committed.
        /// </summary>
        public override void OnValidating(CancelEventArgs e)
        {
            base.Validated = true;

            if (this.IsModified || this.ValidationFailed)
            {
                if (!this.__validateRange())
                    e.Cancel = true;

                this.ValidationFailed = false;
                base.OnValidating(e);

                if (e.Cancel)
                {
                    this.ValidationFailed = true;
                    base.Validated = false;
                    return;
                }

                if (this.IsModified)
                    this.__commit();
            }
        }

        /// <summary>
        /// Return and Escape count as input keys only while modified, so the KeyDown handler can
        /// commit or cancel the edit; in every other case the base decides.
        /// </summary>
        public override bool IsInputKey(Keys keyData)
        {
            if (this.IsModified && (keyData == Keys.Return || keyData == Keys.Escape))
                return true;

            return base.IsInputKey(keyData);
        }

        /// <summary>
        /// Focus on the element is moved to the hosted text box.
        /// </summary>
        public override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            this.__editor.TextBox.Focus();
        }

        internal override void OnFormatChanged()
        {
            this.__applyDataFormat();
        }

        #endregion // Element events

        #region Spinning

        private InputNumericBox NumericBox
        {
            get { return (InputNumericBox)this.Owner; }
        }

        /// <summary>
        /// Raises SpinButtonClick with +1 first. A handler can set Handled to suppress the step,
        /// and CanChangeValue(false) can also block it.
        /// </summary>
        internal void SpinUp()
        {
            SpinButtonClickEventArgs args = new SpinButtonClickEventArgs(1);
            this.NumericBox.OnSpinButtonClick(args);

            if (!args.Handled && this.CanChangeValue(false))
                this.__stepUp();
        }

        internal void SpinDown()
        {
            SpinButtonClickEventArgs args = new SpinButtonClickEventArgs(-1);
            this.NumericBox.OnSpinButtonClick(args);

            if (!args.Handled && this.CanChangeValue(false))
                this.__stepDown();
        }

        /// <summary>
        /// Decimal addition throws OverflowException outside its range. The value then saturates at
        /// Decimal.MaxValue for a positive step or MinValue for a negative one, and __trySetValue
        /// clamps it to the range afterwards.
        /// </summary>
        private bool __stepUp()
        {
            decimal newValue;
            try
            {
                newValue = this.Value + this.__step;
            }
            catch (OverflowException)
            {
                newValue = this.__step > Decimal.Zero ? Decimal.MaxValue : Decimal.MinValue;
            }

            return this.__trySetValue(newValue);
        }

        /// <summary>
        /// Mirror of __stepUp: on overflow a positive step saturates at MinValue.
        /// </summary>
        private bool __stepDown()
        {
            decimal newValue;
            try
            {
                newValue = this.Value - this.__step;
            }
            catch (OverflowException)
            {
                newValue = this.__step > Decimal.Zero ? Decimal.MinValue : Decimal.MaxValue;
            }

            return this.__trySetValue(newValue);
        }

        #endregion // Spinning

        #region Value helpers

        /// <summary>
        /// Central programmatic setter. It clears any error and rebuilds the digit strings from the
        /// value, or clears them for null. It then re-renders, selects all text when focused and
        /// raises ValueChanged unconditionally. The caller decides IsModified: false for
        /// assignments, true for spins and clamping.
        /// </summary>
        private void __setValue(Decimal value, Boolean isNull, Boolean modified)
        {
            this.__clearError();

            if (isNull)
                this.__clearData();
            else
            {
                this.__cursorOffset = 0;
                this.__cursorSection = CursorSection.None;
                // The part is chosen by sign before Format runs, because Format writes the digits
                // according to the part it is given.
                this.__activeDataPart = value < Decimal.Zero ? this.__negativeDataPart : this.__positiveDataPart;

                this.__calculator.SetDecimal(value);
                this.__calculator.Format(this.__activeDataPart, this.__dataContainer);

                // If the holder reports zero for a negative input, the value is reformatted with
                // the positive part so a zero is never shown with a negative sign.
                if (this.__calculator.IsZero() && value < Decimal.Zero)
                {
                    this.__activeDataPart = this.__positiveDataPart;
                    this.__calculator.Format(this.__activeDataPart, this.__dataContainer);
                }
            }

            this.IsModified = modified;
            this.__updateText();

            if (this.EditorHasFocus)
                this.EditorTextBox.SelectAll();

            this.NumericBox.OnValueChanged();
        }

        /// <summary>
        /// Clamps to the range and applies the result as a modified change. Example: with range
        /// 0..10, value 9 and step 3, the new value 12 becomes 10. It returns true even when the
        /// value does not change, so the caller treats the wheel or key as handled; it returns
        /// false only while the text is locked.
        /// </summary>
        private bool __trySetValue(Decimal value)
        {
            if (this.IsTextLocked)
                return false;

            if (value < this.__minimumValue)
                value = this.__minimumValue;

            if (value > this.__maximumValue)
                value = this.__maximumValue;

            if (this.IsNull || this.Value != value)
                this.__setValue(value, false, true);

            return true;
        }

        private void __clearError()
        {
            if (this.HasErrorText)
                this.ErrorText = String.Empty;
        }

        /// <summary>
        /// Null always passes. Otherwise an out-of-range value builds ErrorText from
        /// RangeErrorFormat and makes it visible. Typed input is never clamped, so this is where
        /// such values are caught.
        /// </summary>
        private bool __validateRange()
        {
            this.__clearError();

            bool isValid = true;
            if (!this.IsNull)
            {
                decimal value = this.Value;
                if (value < this.__minimumValue || value > this.__maximumValue)
                {
                    this.ErrorText = String.Format(CultureInfo.CurrentCulture, this.__invalidValueFormat,
                        value, this.__minimumValue, this.__maximumValue);
                    this.IsErrorVisible = true;
                    isValid = false;
                }
            }

            return isValid;
        }

        /// <summary>
        /// Makes the current value the new baseline for Escape and rewrites the digit strings from
        /// the held decimal. It then resets the caret state and notifies the owner.
        /// </summary>
        private void __commit()
        {
            this.IsModified = false;
            this.__savedIsNull = this.IsNull;
            this.__savedValue = this.Value;

            if (!this.__savedIsNull)
                this.__calculator.SetDecimal(this.__savedValue);

            this.__calculator.Format(this.__activeDataPart, this.__dataContainer);
            this.__cursorOffset = 0;
            this.__cursorSection = CursorSection.None;
            this.__updateText();

            this.Owner.OnEditCommitted();
        }

        /// <summary>
        /// Restores the saved baseline. If the baseline already equals the current value, the
        /// display is only reformatted and IsModified cleared, so no ValueChanged is raised.
        /// </summary>
        private void __cancel()
        {
            this.__clearError();

            if (this.__savedIsNull != this.IsNull || !this.__savedIsNull && this.__savedValue != this.Value)
            {
                if (this.__savedIsNull)
                    this.__setValue(Decimal.Zero, true, false);
                else
                    this.__setValue(this.__savedValue, false, false);
            }
            else
            {
                this.IsModified = false;
                this.__calculator.Format(this.__activeDataPart, this.__dataContainer);
                this.__cursorOffset = 0;
                this.__cursorSection = CursorSection.None;
                this.__updateText();
            }

            this.Owner.OnEditCanceled();
            this.__editor.RefreshText();
        }

        /// <summary>
        /// Raises the owner's Validating with Cancel preset to the cancel argument. If handlers
        /// leave it canceled, Validated stays false and nothing is committed or raised. Otherwise
        /// the method commits when asked to and raises Validated.
        /// </summary>
        private void __endEdit(bool commit, bool cancel)
        {
            base.Validated = true;

            CancelEventArgs args = new CancelEventArgs(cancel);
            this.Owner.RaiseValidating(args);
            if (args.Cancel)
            {
                base.Validated = false;
                return;
            }

            if (commit)
            {
                this.__commit();
                this.__editor.RefreshText();
            }

            this.Owner.RaiseValidated(EventArgs.Empty);
        }

        #endregion // Value helpers

        #region Formatting helpers

        /// <summary>
        /// Rebuilds NumberFormatInfo from the current culture plus the overrides, and splits
        /// FormatString into positive and negative sections. It initializes both data parts from
        /// them, then reformats the current digits and resets the caret state.
        /// </summary>
        private void __applyDataFormat()
        {
            this.__nfi = (NumberFormatInfo)CultureInfo.CurrentCulture.NumberFormat.Clone();

            if (this.__currencySymbol.Length > 0)
                this.__nfi.CurrencySymbol = this.__currencySymbol;

            // Each pattern property has its own bound, so one index may apply to some properties
            // and not others. Example: negative index 7 sets the currency and percent negative
            // patterns but leaves the number negative pattern unchanged.
            int pattern = this.__positiveValuePattern;
            if (pattern >= 0)
            {
                if (pattern <= 3)
                    this.__nfi.CurrencyPositivePattern = pattern;

                if (pattern <= 3)
                    this.__nfi.PercentPositivePattern = pattern;
            }

            pattern = this.__negativeValuePattern;
            if (pattern >= 0)
            {
                if (pattern <= 15)
                    this.__nfi.CurrencyNegativePattern = pattern;

                if (pattern <= 4)
                    this.__nfi.NumberNegativePattern = pattern;

                if (pattern <= 11)
                    this.__nfi.PercentNegativePattern = pattern;
            }

            this.NumericBox.OnNumberFormatChanged();

            string format = this.__numericFormat;
            int length = format.Length;

            // A format counts as standard when it is empty, or one listed letter followed by at
            // most two digits. "N", "C2" and "E10" qualify; "N123" and "0.00" do not. A standard
            // format is used unchanged for both parts.
            bool isStandard = false;
            if (length == 0)
                isStandard = true;
            else if ("gGcCdDeEfFnNpPxX".IndexOf(format[0]) >= 0)
            {
                isStandard = length == 1
                    || format[1] >= '0' && format[1] <= '9'
                       && (length == 2 || format[2] >= '0' && format[2] <= '9' && length == 3);
            }

            string positiveFormat;
            string negativeFormat = "";
            bool useDefaultNegative = false;

            if (isStandard)
            {
                positiveFormat = format;
                negativeFormat = format;
            }
            else
            {
                int firstSeparator = -1;
                int secondSeparator = -1;
                bool inSingleQuotes = false;
                bool inDoubleQuotes = false;
                bool escaped = false;

                // Scans for ';' separators outside quotes and escapes, and only the first two
                // matter. "0.0;(0.0);zero" gives positive "0.0" and negative "(0.0)", and the
                // third section is dropped. A backslash escapes the next character even inside
                // quotes, because the escape check comes before the quote checks.
                for (int i = 0; i < length; i++)
                {
                    char ch = format[i];

                    if (escaped)
                        escaped = false;
                    else if (ch == '\\')
                        escaped = true;
                    else if (inSingleQuotes)
                    {
                        if (ch == '\'')
                            inSingleQuotes = false;
                    }
                    else if (inDoubleQuotes)
                    {
                        if (ch == '"')
                            inDoubleQuotes = false;
                    }
                    else if (ch == '\'')
                        inSingleQuotes = true;
                    else if (ch == '"')
                        inDoubleQuotes = true;
                    else if (ch == ';')
                    {
                        if (firstSeparator == -1)
                            firstSeparator = i;
                        else
                        {
                            secondSeparator = i;
                            break;
                        }
                    }
                }

                if (secondSeparator != -1)
                {
                    positiveFormat = format.Substring(0, firstSeparator);
                    negativeFormat = format.Substring(firstSeparator + 1, secondSeparator - firstSeparator - 1);
                }
                else if (firstSeparator != -1)
                {
                    positiveFormat = format.Substring(0, firstSeparator);
                    negativeFormat = format.Substring(firstSeparator + 1);
                }
                else
                    positiveFormat = format;

                // With no negative section, or an empty one, the positive format is reused for the
                // negative part and the part is flagged with useDefaultNegative.
                if (negativeFormat.Length == 0)
                {
                    negativeFormat = positiveFormat;
                    useDefaultNegative = true;
                }
            }

            this.__positiveDataPart.Initialize(this.__nfi, positiveFormat, isStandard, false);
            this.__negativeDataPart.Initialize(this.__nfi, negativeFormat, isStandard, useDefaultNegative);

            this.__calculator.Format(this.__activeDataPart, this.__dataContainer);
            this.__cursorOffset = 0;
            this.__cursorSection = CursorSection.None;
            this.__updateText();
        }

        /// <summary>
        /// Renders the text and __editMask together. A null value shows nothing, or only the
        /// culture's negative sign when a minus was typed before any digit. Otherwise the active
        /// part's Pattern supplies literal characters plus marker characters for where the integer,
        /// fraction and exponent go. A section is inserted only if it has digits or, for fraction
        /// and exponent, the caret is in it; this is how a just-typed separator or exponent prefix
        /// shows before its digits.
        /// </summary>
        private void __updateText()
        {
            string text;

            if (this.IsNull)
            {
                if (this.__dataContainer.GetIsEnabled())
                {
                    text = this.__nfi.NegativeSign;
                    this.__editMask = new string(__LiteralMaskChar, text.Length);
                }
                else
                    this.__editMask = text = String.Empty;
            }
            else
            {
                string pattern = this.__activeDataPart.Pattern;
                int patternLength = pattern.Length;

                StringBuilder textBuilder = new StringBuilder(patternLength);
                StringBuilder maskBuilder = new StringBuilder(patternLength);

                int integerPosition = -1;
                int fractionPosition = -1;
                int exponentPosition = -1;
                bool exponentFirst = false;

                // The first pass copies the literals and records the insertion points. The
                // sections are inserted afterwards, so each later point is shifted by the lengths
                // inserted before it, unless the exponent marker came first.
                for (int i = 0; i < patternLength; i++)
                {
                    char ch = pattern[i];

                    if (ch == '\u0001')
                    {
                        if (this.__dataContainer.GetText().Length > 0)
                            integerPosition = textBuilder.Length;
                    }
                    else if (ch == '\u0002')
                    {
                        if (this.__dataContainer.GetPrefix().Length > 0 || this.__cursorSection == CursorSection.Fraction)
                            fractionPosition = textBuilder.Length;
                    }
                    else if (ch == '\u0003')
                    {
                        if (this.__dataContainer.GetSuffix().Length > 0 || this.__cursorSection == CursorSection.Exponent)
                        {
                            exponentPosition = textBuilder.Length;

                            if (integerPosition < 0 && fractionPosition < 0)
                                exponentFirst = true;
                        }
                    }
                    else
                    {
                        textBuilder.Append(ch);
                        maskBuilder.Append(__LiteralMaskChar);
                    }
                }

                if (integerPosition >= 0)
                {
                    StringBuilder digits = new StringBuilder(this.__dataContainer.GetText());
                    int remaining = digits.Length;

                    StringBuilder digitsMask = new StringBuilder(remaining);
                    digitsMask.Append(__IntegerDigitMaskChar, remaining);

                    // Group separators are inserted from the right. With sizes {3} and digits
                    // 1234567, 4 digits remain after the first group, giving 1234,567; then 1
                    // remains, giving 1,234,567. The last size repeats for the rest, and a size of
                    // 0 stops grouping, leaving the remaining digits ungrouped. With sizes {3,2},
                    // 1234567 becomes 12,34,567.
                    int[] groupSizes = this.__activeDataPart.GroupSizes;
                    if (groupSizes.Length != 0)
                    {
                        string groupSeparator = this.__activeDataPart.GroupSeparator;
                        int group = 0;

                        while (groupSizes[group] > 0)
                        {
                            remaining -= groupSizes[group];
                            if (remaining <= 0)
                                break;

                            digits.Insert(remaining, groupSeparator);
                            digitsMask.Insert(remaining, new string(__LiteralMaskChar, groupSeparator.Length));

                            if (group != groupSizes.Length - 1)
                                group++;
                        }
                    }

                    textBuilder.Insert(integerPosition, digits.ToString());
                    maskBuilder.Insert(integerPosition, digitsMask.ToString());

                    // Later insertion points shift by the full length just inserted, group
                    // separators included.
                    if (fractionPosition >= 0)
                        fractionPosition += digits.Length;

                    if (exponentPosition >= 0 && !exponentFirst)
                        exponentPosition += digits.Length;
                }

                if (fractionPosition >= 0)
                {
                    string decimalSeparator = this.__activeDataPart.DecimalSeparator;
                    string fractionDigits = this.__dataContainer.GetPrefix();

                    string fraction = decimalSeparator + fractionDigits;
                    // The separator gets its own mask code, so the caret and deletion logic can
                    // find the fraction boundary even when there are no fraction digits.
                    string fractionMask = new string(__DecimalSeparatorMaskChar, decimalSeparator.Length)
                        + new string(__FractionDigitMaskChar, fractionDigits.Length);

                    textBuilder.Insert(fractionPosition, fraction);
                    maskBuilder.Insert(fractionPosition, fractionMask);

                    if (exponentPosition >= 0 && !exponentFirst)
                        exponentPosition += fraction.Length;
                }

                if (exponentPosition >= 0)
                {
                    // The container's exponent sign flag chooses between the negative and positive
                    // exponent prefix.
                    string exponentPrefix = this.__dataContainer.GetIsActive()
                        ? this.__activeDataPart.NegativeExponentPrefix
                        : this.__activeDataPart.PositiveExponentPrefix;
                    string exponentDigits = this.__dataContainer.GetSuffix();

                    textBuilder.Insert(exponentPosition, exponentPrefix + exponentDigits);
                    maskBuilder.Insert(exponentPosition, new string(__ExponentPrefixMaskChar, exponentPrefix.Length)
                        + new string(__ExponentDigitMaskChar, exponentDigits.Length));
                }

                this.__editMask = maskBuilder.ToString();
                text = textBuilder.ToString();
            }

            // IsTextUpdating tells the TextChanged handler to ignore this write. The owner's
            // TextChanged is raised here only outside batch editing.
            if (this.Text != text)
            {
                bool wasUpdating = this.IsTextUpdating;
                this.IsTextUpdating = true;
                this.EditorTextBox.Text = text;
                this.IsTextUpdating = wasUpdating;

                if (!this.IsBatchEditing)
                    this.NumericBox.RaiseTextChanged();
            }
        }

        #endregion // Formatting helpers

        #region Cursor helpers

        /// <summary>
        /// Converts the caret position into a section and offset using the mask. The caret is in
        /// Exponent when the character to its left is an exponent prefix or digit, with the offset
        /// counting exponent digits to its right. It is in Fraction when it sits past the
        /// separator, counting fraction digits to its left; otherwise it is in Integer, counting
        /// integer digits to its right. Example: 1,234.5 has mask 1011152, and a caret after "1,"
        /// gives Integer with offset 3.
        /// </summary>
        private void __findCursorSection()
        {
            this.__cursorSection = CursorSection.None;
            this.__cursorOffset = 0;

            if (this.IsNull)
                return;

            string mask = this.__editMask;
            int position = this.EditorTextBox.SelectionStart;

            if (position > 0 && (mask[position - 1] == __ExponentPrefixMaskChar || mask[position - 1] == __ExponentDigitMaskChar))
            {
                this.__cursorSection = CursorSection.Exponent;

                for (; position < mask.Length; position++)
                {
                    char ch = mask[position];
                    if (ch == __ExponentDigitMaskChar)
                        this.__cursorOffset++;
                    else if (ch != __ExponentPrefixMaskChar)
                        break;
                }

                return;
            }

            int separator = mask.IndexOf(__DecimalSeparatorMaskChar);
            if (separator >= 0 && separator < position)
            {
                this.__cursorSection = CursorSection.Fraction;

                for (int i = separator + 1; i < position; i++)
                {
                    if (mask[i] == __FractionDigitMaskChar)
                        this.__cursorOffset++;
                }

                return;
            }

            this.__cursorSection = CursorSection.Integer;

            if (separator < 0)
                separator = mask.Length;

            for (int i = separator - 1; i >= position; i--)
            {
                if (mask[i] == __IntegerDigitMaskChar)
                    this.__cursorOffset++;
            }
        }

        /// <summary>
        /// Inverse of __findCursorSection, run after the text is rebuilt. When a section has no
        /// place for the caret, it falls back from Exponent to the end of the fraction, then to
        /// just after the separator, then to the integer section. Example: mask 1011152 with
        /// Integer offset 3 walks left over three integer digits and lands at position 2, just
        /// after "1,".
        /// </summary>
        private void __placeCursor()
        {
            string mask = this.__editMask;
            TextBox textBox = this.EditorTextBox;

            if (this.IsNull)
            {
                textBox.Select(mask.Length, 0);
                return;
            }

            if (this.__cursorSection == CursorSection.None)
            {
                this.__cursorSection = CursorSection.Exponent;
                this.__cursorOffset = 0;
            }

            int position;

            if (this.__cursorSection == CursorSection.Exponent)
            {
                // Starts after the last exponent digit, or after the prefix when there are none,
                // and steps left once for each unit of the offset.
                position = mask.LastIndexOf(__ExponentDigitMaskChar);
                if (position < 0)
                    position = mask.LastIndexOf(__ExponentPrefixMaskChar);

                if (position >= 0)
                {
                    while (this.__cursorOffset > 0 && position >= 0 && mask[position] == __ExponentDigitMaskChar)
                    {
                        this.__cursorOffset--;
                        position--;
                    }

                    textBox.Select(position + 1, 0);
                    return;
                }

                // With fewer fraction digits than 29, the loop below runs off the mask and the
                // caret lands after the last fraction digit.
                this.__cursorSection = CursorSection.Fraction;
                this.__cursorOffset = 29;
            }

            if (this.__cursorSection == CursorSection.Fraction)
            {
                position = mask.IndexOf(__FractionDigitMaskChar);
                if (position >= 0)
                {
                    int lastDigit = position;
                    // Walks right, counting fraction digits. Running off the end of the mask puts
                    // the caret just after the last fraction digit seen.
                    while (this.__cursorOffset > 0)
                    {
                        position++;
                        if (position == mask.Length)
                        {
                            position = lastDigit + 1;
                            break;
                        }

                        if (mask[position] == __FractionDigitMaskChar)
                        {
                            this.__cursorOffset--;
                            lastDigit = position;
                        }
                    }

                    textBox.Select(position, 0);
                    return;
                }

                position = mask.LastIndexOf(__DecimalSeparatorMaskChar);
                if (position >= 0)
                {
                    textBox.Select(position + 1, 0);
                    return;
                }

                this.__cursorSection = CursorSection.Integer;
                this.__cursorOffset = 0;
            }

            // With no integer digits, the caret goes after the leading literals, for example after
            // a currency symbol.
            position = mask.LastIndexOf(__IntegerDigitMaskChar);
            if (position < 0)
            {
                position = 0;
                while (position < mask.Length && mask[position] == __LiteralMaskChar)
                    position++;

                textBox.Select(position, 0);
                return;
            }

            // Offset 0 places the caret after the last integer digit; otherwise the loop walks
            // left over that many integer digits.
            if (this.__cursorOffset == 0)
            {
                textBox.Select(position + 1, 0);
                return;
            }

            int target = position;
            for (; position >= 0; position--)
            {
                if (mask[position] == __IntegerDigitMaskChar)
                {
                    target = position;
                    this.__cursorOffset--;

                    if (this.__cursorOffset == 0)
                        break;
                }
            }

            textBox.Select(target, 0);
        }

        /// <summary>
        /// Moves one step left, skipping a run of literals in one move. It keeps going if it would
        /// stop right in front of a separator or exponent prefix whose left neighbour is a literal
        /// or another such mark, so the caret does not rest before a mark that has no digit in
        /// front of it.
        /// </summary>
        private void __moveLeft()
        {
            string mask = this.__editMask;
            int position = this.EditorTextBox.SelectionStart;
            int target;

            while (true)
            {
                target = 0;
                for (int i = position - 1; i >= 0; i--)
                {
                    if (mask[i] != __LiteralMaskChar)
                    {
                        // If literals lie between the caret and the character found, the caret
                        // stops just right of that character; otherwise it steps over it.
                        target = (i + 1 != position) ? i + 1 : i;
                        break;
                    }
                }

                position = target;
                if (target <= 0)
                    break;

                char previous = mask[target - 1];

                if (mask[target] == __DecimalSeparatorMaskChar
                    && (previous == __LiteralMaskChar || previous == __DecimalSeparatorMaskChar))
                    continue;

                if (mask[target] != __ExponentPrefixMaskChar
                    || previous != __LiteralMaskChar && previous != __ExponentPrefixMaskChar)
                    break;
            }

            this.EditorTextBox.Select(target, 0);
        }

        /// <summary>
        /// Mirror of __moveLeft: a run of literals is skipped to just before the next non-literal,
        /// an adjacent non-literal is stepped over, and the same separator and prefix rule applies.
        /// </summary>
        private void __moveRight()
        {
            string mask = this.__editMask;
            int position = this.EditorTextBox.SelectionStart;
            int target;

            while (true)
            {
                target = mask.Length;
                for (int i = position; i < mask.Length; i++)
                {
                    if (mask[i] != __LiteralMaskChar)
                    {
                        target = (i == position) ? i + 1 : i;
                        break;
                    }
                }

                position = target;
                if (target >= mask.Length)
                    break;

                char previous = mask[target - 1];

                if (mask[target] == __DecimalSeparatorMaskChar
                    && (previous == __LiteralMaskChar || previous == __DecimalSeparatorMaskChar))
                    continue;

                if (mask[target] != __ExponentPrefixMaskChar
                    || previous != __LiteralMaskChar && previous != __ExponentPrefixMaskChar)
                    break;
            }

            this.EditorTextBox.Select(target, 0);
        }

        #endregion // Cursor helpers

        #region Editing

        /// <summary>
        /// Common tail of every edit. It marks the editor modified when the value changed, and in
        /// batch mode only re-renders and re-places the caret. Otherwise it renders under a
        /// temporary batch flag so __updateText does not raise TextChanged itself. It then raises
        /// TextChanged once if the text differs from oldText (always when oldText is null), and
        /// ValueChanged when the value changed.
        /// </summary>
        private void __afterEdit(string oldText, bool updateText, bool selectAll, bool valueChanged)
        {
            if (valueChanged)
                this.IsModified = true;

            if (this.IsBatchEditing)
            {
                if (updateText)
                {
                    this.__updateText();
                    this.__placeCursor();
                }

                return;
            }

            if (updateText)
            {
                this.IsBatchEditing = true;
                this.__updateText();
                this.IsBatchEditing = false;
                this.__placeCursor();
            }

            if (selectAll && this.EditorHasFocus)
                this.EditorTextBox.SelectAll();

            if (oldText == null || oldText != this.Text)
                this.NumericBox.RaiseTextChanged();

            if (valueChanged)
                this.NumericBox.OnValueChanged();
        }

        /// <summary>
        /// A null editor shows at most a lone sign, so nothing is copied. Any exception from the
        /// clipboard is caught and ignored.
        /// </summary>
        internal void CopySelection()
        {
            if (this.IsNull)
                return;

            int length = this.EditorTextBox.SelectionLength;
            if (length > 0)
            {
                int start = this.EditorTextBox.SelectionStart;
                string selectedText = this.Text.Substring(start, length);

                if (selectedText.Length > 0)
                {
                    try
                    {
                        Clipboard.SetDataObject(selectedText, true);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Unicode text is preferred. The selection is removed first, then each character goes
        /// through __processChar in batch mode, so unsupported characters are dropped and digits go
        /// in at the caret.
        /// </summary>
        internal void PasteText()
        {
            IDataObject data = Clipboard.GetDataObject();
            if (data == null)
                return;

            string pastedText = null;
            if (data.GetDataPresent(DataFormats.UnicodeText))
                pastedText = (string)data.GetData(DataFormats.UnicodeText);
            else if (data.GetDataPresent(DataFormats.Text))
                pastedText = (string)data.GetData(DataFormats.Text);

            if (pastedText != null)
            {
                this.DeleteSelection();

                string oldText = this.Text;
                bool wasNull = this.IsNull;
                decimal oldValue = this.Value;

                this.__decimalKeyHandled = false;

                this.IsBatchEditing = true;
                for (int i = 0; i < pastedText.Length; i++)
                    this.__processChar(pastedText[i]);
                this.IsBatchEditing = false;

                bool valueChanged = wasNull != this.IsNull || !wasNull && oldValue != this.Value;
                this.__afterEdit(oldText, false, false, valueChanged);
            }
        }

        /// <summary>
        /// Selecting the whole text clears the editor to null. Otherwise the caret section is taken
        /// from the selection start before the range is removed.
        /// </summary>
        internal void DeleteSelection()
        {
            int length = this.EditorTextBox.SelectionLength;
            if (length > 0 && !this.__clearIfAllSelected(length))
            {
                this.__findCursorSection();
                this.__deleteRange(this.EditorTextBox.SelectionStart, length);
            }
        }

        /// <summary>
        /// Removes each integer, fraction and exponent digit whose mask position lies in [start,
        /// start+length). It walks the mask right to left with one counter per section, each
        /// starting at its string's length. It returns true for any non-zero length, even when only
        /// literals were covered.
        /// </summary>
        private bool __deleteRange(int start, int length)
        {
            if (length == 0)
                return false;

            int end = start + length;
            string oldText = this.Text;
            string mask = this.__editMask;

            StringBuilder integerDigits = new StringBuilder(this.__dataContainer.GetText());
            StringBuilder fractionDigits = new StringBuilder(this.__dataContainer.GetPrefix());
            StringBuilder exponentDigits = new StringBuilder(this.__dataContainer.GetSuffix());

            int integerIndex = integerDigits.Length;
            int fractionIndex = fractionDigits.Length;
            int exponentIndex = exponentDigits.Length;

            bool integerCursorSet = false;
            bool exponentCursorSet = false;
            bool changed = false;

            for (int i = mask.Length - 1; i >= 0; i--)
            {
                bool inRange = i >= start && i < end;

                if (mask[i] == __IntegerDigitMaskChar)
                {
                    integerIndex--;
                    if (inRange)
                    {
                        integerDigits.Remove(integerIndex, 1);
                        changed = true;

                        // Set once, at the rightmost removal. Example: removing the 4 from 1234
                        // leaves length 3 at index 3, so the offset is 0, and removals further
                        // left do not move it.
                        if (!integerCursorSet)
                        {
                            this.__cursorSection = CursorSection.Integer;
                            this.__cursorOffset = integerDigits.Length - integerIndex;
                            integerCursorSet = true;
                        }
                    }
                }
                else if (mask[i] == __FractionDigitMaskChar)
                {
                    fractionIndex--;
                    if (inRange)
                    {
                        fractionDigits.Remove(fractionIndex, 1);
                        changed = true;

                        // Overwritten on each removal, so the final offset is the index of the
                        // leftmost removed fraction digit.
                        this.__cursorSection = CursorSection.Fraction;
                        this.__cursorOffset = fractionIndex;
                    }
                }
                else if (mask[i] == __ExponentDigitMaskChar)
                {
                    exponentIndex--;
                    if (inRange)
                    {
                        exponentDigits.Remove(exponentIndex, 1);
                        changed = true;

                        if (!exponentCursorSet)
                        {
                            this.__cursorSection = CursorSection.Exponent;
                            this.__cursorOffset = exponentDigits.Length - exponentIndex;
                            exponentCursorSet = true;
                        }
                    }
                }
            }

            this.__dataContainer.SetText(integerDigits.ToString());
            this.__dataContainer.SetPrefix(fractionDigits.ToString());
            this.__dataContainer.SetSuffix(exponentDigits.ToString());
            this.__calculator.Parse(this.__dataContainer, true);

            // If the separator itself was deleted and no fraction digits remain, the caret leaves
            // the fraction section, so __updateText stops showing the separator. An emptied
            // exponent whose prefix was deleted is handled the same way.
            if (fractionDigits.Length == 0 && this.__cursorSection == CursorSection.Fraction
                && mask.IndexOf(__DecimalSeparatorMaskChar, start, length) >= 0)
            {
                this.__cursorSection = CursorSection.Integer;
                this.__cursorOffset = 0;
            }

            if (exponentDigits.Length == 0 && this.__cursorSection == CursorSection.Exponent
                && mask.IndexOf(__ExponentPrefixMaskChar, start, length) >= 0)
            {
                if (fractionDigits.Length > 0)
                {
                    this.__cursorSection = CursorSection.Fraction;
                    this.__cursorOffset = 29;
                }
                else
                {
                    this.__cursorSection = CursorSection.Integer;
                    this.__cursorOffset = 0;
                }
            }

            // If the removed range covers the negative sign, the value is made positive and
            // __makePositive does the re-render; otherwise __afterEdit does it.
            if (!this.__deleteLeadingSign(start, end, false, changed) && !this.__deleteTrailingSign(start, end, false, changed))
                this.__afterEdit(oldText, true, false, changed);

            return true;
        }

        /// <summary>
        /// Resets to the null state with the positive part active; the caller must re-render.
        /// </summary>
        private void __clearData()
        {
            this.__cursorOffset = 0;
            this.__cursorSection = CursorSection.None;
            this.__activeDataPart = this.__positiveDataPart;
            this.__dataContainer.Reset(this.__activeDataPart, false);
            this.__calculator.Clear();
        }

        /// <summary>
        /// A selection as long as the mask covers the whole text and clears the editor to null.
        /// ValueChanged follows only if the editor was not already null.
        /// </summary>
        private bool __clearIfAllSelected(int selectionLength)
        {
            if (selectionLength > 0 && selectionLength == this.__editMask.Length)
            {
                bool wasNull = this.IsNull;
                this.__clearData();
                this.__afterEdit(null, true, false, !wasNull);
                return true;
            }

            return false;
        }

        /// <summary>
        /// True when every mask position in [start, end) is literal; an empty range also counts as
        /// literal.
        /// </summary>
        private bool __isLiteralRange(int start, int end)
        {
            for (int i = start; i < end; i++)
            {
                if (this.__editMask[i] != __LiteralMaskChar)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Applies only when the active part puts its negative sign before the number, and the
        /// first occurrence of the sign lies entirely within the leading literals.
        /// </summary>
        private bool __deleteLeadingSign(int start, int end, bool forward, bool valueChanged)
        {
            if (this.__activeDataPart.HasLeadingNegativeSign)
            {
                int signPosition = this.Text.IndexOf(this.__nfi.NegativeSign);
                if (signPosition >= 0 && this.__isLiteralRange(0, signPosition + 1))
                {
                    if (this.__isSignAffected(signPosition, start, end, forward))
                        return this.__makePositive(valueChanged);
                }
            }

            return false;
        }

        /// <summary>
        /// Uses the last occurrence of the sign, which must lie within the trailing literals.
        /// </summary>
        private bool __deleteTrailingSign(int start, int end, bool forward, bool valueChanged)
        {
            if (this.__activeDataPart.HasTrailingNegativeSign)
            {
                int signPosition = this.Text.LastIndexOf(this.__nfi.NegativeSign);
                if (signPosition >= 0 && this.__isLiteralRange(signPosition, this.__editMask.Length))
                {
                    if (this.__isSignAffected(signPosition, start, end, forward))
                        return this.__makePositive(valueChanged);
                }
            }

            return false;
        }

        /// <summary>
        /// A negative end means Delete or Backspace without a selection. Forward requires the sign
        /// at or after the caret with only literals in between; backward requires it before the
        /// caret with only literals in between. Otherwise the sign must lie inside [start, end).
        /// </summary>
        private bool __isSignAffected(int signPosition, int start, int end, bool forward)
        {
            if (end < 0)
            {
                return forward && signPosition >= start && this.__isLiteralRange(start, signPosition + 1)
                    || !forward && signPosition < start && this.__isLiteralRange(signPosition, start);
            }

            return signPosition >= start && signPosition < end;
        }

        /// <summary>
        /// With toggle set the sign flips (F9); otherwise negative is the requested sign ('-' or
        /// '+'), and the XOR skips the change when the sign already matches. While null, only the
        /// lone-sign flag and the active part change. In the exponent section the exponent sign
        /// flips, and the value is re-parsed only when exponent digits exist. Elsewhere the value
        /// is negated if Negate succeeds, then reformatted with the matching part.
        /// </summary>
        private void __changeSign(bool toggle, bool negative)
        {
            string oldText = this.Text;
            this.__findCursorSection();

            bool changed = false;

            if (this.IsNull)
            {
                if (toggle || this.__dataContainer.GetIsEnabled() ^ negative)
                {
                    this.__dataContainer.SetIsEnabled(!this.__dataContainer.GetIsEnabled());
                    this.__activeDataPart = this.__dataContainer.GetIsEnabled() ? this.__negativeDataPart : this.__positiveDataPart;
                }
            }
            else if (this.__cursorSection != CursorSection.Exponent)
            {
                if ((toggle || this.__calculator.IsNegative() ^ negative) && this.__calculator.Negate())
                {
                    this.__activeDataPart = this.__calculator.IsNegative() ? this.__negativeDataPart : this.__positiveDataPart;
                    this.__calculator.Format(this.__activeDataPart, this.__dataContainer);
                    changed = true;
                }
            }
            else if (toggle || this.__dataContainer.GetIsActive() ^ negative)
            {
                this.__dataContainer.SetIsActive(!this.__dataContainer.GetIsActive());

                if (this.__dataContainer.GetSuffix().Length > 0)
                {
                    this.__calculator.Parse(this.__dataContainer, false);
                    changed = true;
                }
            }

            this.__afterEdit(oldText, true, false, changed);
        }

        /// <summary>
        /// Called when a deletion covers the negative sign. A null editor with a pending minus
        /// simply drops it, and a negative value is negated. Returns false when there was no sign
        /// to clear, so the caller falls back to its own handling.
        /// </summary>
        private bool __makePositive(bool valueChanged)
        {
            if (this.IsNull && this.__dataContainer.GetIsEnabled())
            {
                this.__activeDataPart = this.__positiveDataPart;
                this.__dataContainer.SetIsEnabled(false);
                this.__afterEdit(null, true, false, valueChanged);
                return true;
            }

            if (this.__calculator.IsNegative() && this.__calculator.Negate())
            {
                this.__activeDataPart = this.__positiveDataPart;
                this.__dataContainer.SetIsEnabled(false);
                this.__afterEdit(null, true, false, true);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Moves the caret into the fraction section, and is refused when the caret is already in
        /// the fraction or exponent. Existing fraction digits are discarded: typing the separator
        /// in the integer part of 1.25 gives 1 with an empty fraction.
        /// </summary>
        private bool __enterFraction()
        {
            this.__findCursorSection();

            if (this.__cursorSection != CursorSection.None && this.__cursorSection != CursorSection.Integer)
                return false;

            this.DeleteSelection();

            string oldText = this.Text;
            bool changed = false;

            this.__cursorSection = CursorSection.Fraction;
            this.__cursorOffset = 0;

            if (this.IsNull || this.__dataContainer.GetPrefix().Length > 0)
            {
                this.__dataContainer.SetPrefix(String.Empty);
                this.__calculator.Parse(this.__dataContainer, false);
                changed = true;
            }

            this.__afterEdit(oldText, true, false, changed);
            return true;
        }

        /// <summary>
        /// Refused while null or when the active part does not allow an exponent. Existing exponent
        /// digits are discarded and the caret moves into the exponent section, which __updateText
        /// then shows with its prefix.
        /// </summary>
        private bool __enterExponent()
        {
            if (this.IsNull || !this.__activeDataPart.AllowsExponent)
                return false;

            this.DeleteSelection();

            string oldText = this.Text;
            bool changed = false;

            this.__cursorSection = CursorSection.Exponent;
            this.__cursorOffset = 0;

            if (this.__dataContainer.GetSuffix().Length > 0)
            {
                this.__dataContainer.SetSuffix(String.Empty);
                this.__calculator.Parse(this.__dataContainer, false);
                changed = true;
            }

            this.__afterEdit(oldText, true, false, changed);
            return true;
        }

        /// <summary>
        /// Delete key. A full selection clears the editor and a partial one is removed. With no
        /// selection, a negative sign just right of the caret is removed, else the digit right of
        /// the caret. Example: in the integer part 1234 with offset 2, the 3 is removed and the
        /// offset becomes 1, so the caret stays before the 4.
        /// </summary>
        private void __delete()
        {
            int length = this.EditorTextBox.SelectionLength;
            if (this.__clearIfAllSelected(length))
                return;

            int start = this.EditorTextBox.SelectionStart;
            this.__findCursorSection();

            if (this.__deleteRange(start, length)
                || this.__deleteLeadingSign(start, -1, true, false)
                || this.__deleteTrailingSign(start, -1, true, false))
                return;

            string oldText = this.Text;
            bool changed = true;
            string digits;

            if (this.__cursorSection == CursorSection.Integer && this.__cursorOffset > 0)
            {
                digits = this.__dataContainer.GetText();
                this.__dataContainer.SetText(digits.Remove(digits.Length - this.__cursorOffset, 1));
                this.__cursorOffset--;
            }
            else
            {
                digits = this.__dataContainer.GetPrefix();

                // The fraction offset counts digits to the left, so the digit at that index is the
                // one right of the caret, and the offset does not change.
                if (this.__cursorSection == CursorSection.Fraction && this.__cursorOffset < digits.Length)
                    this.__dataContainer.SetPrefix(digits.Remove(this.__cursorOffset, 1));
                else if (this.__cursorSection == CursorSection.Exponent && this.__cursorOffset > 0)
                {
                    digits = this.__dataContainer.GetSuffix();
                    this.__dataContainer.SetSuffix(digits.Remove(digits.Length - this.__cursorOffset, 1));
                    this.__cursorOffset--;
                }
                else
                    changed = false;
            }

            if (changed)
                this.__calculator.Parse(this.__dataContainer, true);

            this.__afterEdit(oldText, true, false, changed);
        }

        /// <summary>
        /// Backspace. A caret sitting at an empty fraction or exponent leaves that section instead
        /// of deleting a digit, which hides the separator or prefix on the next render. Otherwise
        /// the digit left of the caret is removed: in the integer part 1234 with offset 1 the 3
        /// goes and the caret stays before the 4.
        /// </summary>
        private void __backspace()
        {
            int length = this.EditorTextBox.SelectionLength;
            if (this.__clearIfAllSelected(length))
                return;

            int start = this.EditorTextBox.SelectionStart;
            this.__findCursorSection();

            if (this.__deleteRange(start, length)
                || this.__deleteLeadingSign(start, -1, false, false)
                || this.__deleteTrailingSign(start, -1, false, false))
                return;

            string oldText = this.Text;
            bool changed = false;

            if (this.__cursorSection == CursorSection.Fraction && this.__dataContainer.GetPrefix().Length == 0)
            {
                this.__cursorSection = CursorSection.Integer;
                this.__cursorOffset = 0;
            }
            else if (this.__cursorSection == CursorSection.Exponent && this.__dataContainer.GetSuffix().Length == 0)
            {
                if (this.__dataContainer.GetPrefix().Length > 0)
                {
                    this.__cursorSection = CursorSection.Fraction;
                    this.__cursorOffset = 29;
                }
                else
                {
                    this.__cursorSection = CursorSection.Integer;
                    this.__cursorOffset = 0;
                }
            }
            else
            {
                string digits = this.__dataContainer.GetText();

                if (this.__cursorSection == CursorSection.Integer && this.__cursorOffset < digits.Length)
                {
                    this.__dataContainer.SetText(digits.Remove(digits.Length - this.__cursorOffset - 1, 1));
                    changed = true;
                }
                else if (this.__cursorSection == CursorSection.Fraction && this.__cursorOffset > 0)
                {
                    this.__cursorOffset--;
                    this.__dataContainer.SetPrefix(this.__dataContainer.GetPrefix().Remove(this.__cursorOffset, 1));
                    changed = true;
                }
                else
                {
                    digits = this.__dataContainer.GetSuffix();

                    if (this.__cursorSection == CursorSection.Exponent && this.__cursorOffset < digits.Length)
                    {
                        this.__dataContainer.SetSuffix(digits.Remove(digits.Length - this.__cursorOffset - 1, 1));
                        changed = true;
                    }
                }
            }

            if (changed)
                this.__calculator.Parse(this.__dataContainer, true);

            this.__afterEdit(oldText, true, false, changed);
        }

        /// <summary>
        /// Single entry point for typed, pasted and replayed characters. Hex digits A-F are tested
        /// before 'e' and 'E', so with a hexadecimal format 'e' inserts a digit rather than
        /// starting an exponent. Only the first character of a multi-character decimal separator is
        /// matched. Backspace arrives here as '\b', and any other character is ignored.
        /// </summary>
        private void __processChar(char ch)
        {
            if (ch >= '0' && ch <= '9'
                || this.__activeDataPart.IsHexadecimal && (ch >= 'A' && ch <= 'F' || ch >= 'a' && ch <= 'f'))
            {
                this.__insertDigit(ch);
                return;
            }

            if (ch == '+' || ch == '-')
            {
                this.DeleteSelection();
                this.__changeSign(false, ch == '-');
                return;
            }

            string decimalSeparator = this.__activeDataPart.DecimalSeparator;
            if (!this.__decimalKeyHandled && this.__activeDataPart.AllowsFraction
                && decimalSeparator.Length > 0 && ch == decimalSeparator[0])
            {
                this.__enterFraction();
                return;
            }

            if (ch == 'e' || ch == 'E')
            {
                this.__enterExponent();
                return;
            }

            if (ch == '\b')
                this.__backspace();
        }

        /// <summary>
        /// Inserts a digit at the caret. Integer and unresolved sections insert at length minus
        /// offset, so the offset (digits to the right) does not change and the caret ends right of
        /// the new digit. The fraction inserts at the offset and advances it, and the exponent
        /// takes at most two digits. Each section also respects the part's maximum digit count; a
        /// full section ignores the key without a re-render. Example: 125 with offset 1 and '3'
        /// gives 1235.
        /// </summary>
        private void __insertDigit(char ch)
        {
            this.DeleteSelection();
            this.__findCursorSection();

            bool changed = true;
            string digits = this.__dataContainer.GetText();

            if ((this.__cursorSection == CursorSection.Integer || this.__cursorSection == CursorSection.None)
                && digits.Length < this.__activeDataPart.MaxIntegerDigits)
            {
                this.__dataContainer.SetText(digits.Insert(digits.Length - this.__cursorOffset, new string(ch, 1)));
            }
            else
            {
                digits = this.__dataContainer.GetPrefix();

                if (this.__cursorSection == CursorSection.Fraction && digits.Length < this.__activeDataPart.MaxFractionDigits)
                {
                    this.__dataContainer.SetPrefix(digits.Insert(this.__cursorOffset, new string(ch, 1)));
                    this.__cursorOffset++;
                }
                else
                {
                    digits = this.__dataContainer.GetSuffix();

                    if (this.__cursorSection == CursorSection.Exponent && digits.Length < 2)
                        this.__dataContainer.SetSuffix(digits.Insert(digits.Length - this.__cursorOffset, new string(ch, 1)));
                    else
                        changed = false;
                }
            }

            if (changed)
            {
                this.__calculator.Parse(this.__dataContainer, false);
                this.__afterEdit(null, true, false, true);
            }
        }

        #endregion // Editing

        #region Event handlers

        private void __upButton_Click(object sender, EventArgs e)
        {
            this.SpinUp();
        }

        private void __downButton_Click(object sender, EventArgs e)
        {
            this.SpinDown();
        }

        private void __textBox_Click(object sender, EventArgs e)
        {
            this.Owner.RaiseClick(true);
        }

        private void __textBox_DoubleClick(object sender, EventArgs e)
        {
            this.Owner.RaiseDoubleClick(true);
        }

        /// <summary>
        /// Ignores writes made by __updateText. An emptied text box sets the editor to null; any
        /// other change made by the text box is overwritten by re-rendering from the stored digits.
        /// </summary>
        private void __textBox_TextChanged(object sender, EventArgs e)
        {
            if (this.IsTextUpdating)
                return;

            if (this.Text.Length == 0)
            {
                this.IsNull = true;
                return;
            }

            this.__updateText();
        }

        /// <summary>
        /// Owner handlers see the key first and can set Handled to bypass the editor. Keys not
        /// listed here go on to the text box.
        /// </summary>
        private void __textBox_KeyDown(object sender, KeyEventArgs e)
        {
            this.Owner.RaiseKeyDown(e);
            if (e.Handled)
                return;

            this.__decimalKeyHandled = false;

            switch (e.KeyData)
            {
                // Return commits a pending edit; a range failure presets Cancel for the Validating
                // event.
                case Keys.Return:
                    if (this.IsModified)
                        this.__endEdit(true, !this.__validateRange());
                    e.Handled = true;
                    return;

                // Escape rolls back to the saved value. If an earlier validation failed, the
                // validation events are raised again without committing.
                case Keys.Escape:
                    if (this.IsModified)
                    {
                        this.__cancel();
                        if (this.ValidationFailed)
                            this.__endEdit(false, false);
                    }
                    e.Handled = true;
                    return;

                case Keys.A | Keys.Control:
                    this.EditorTextBox.SelectAll();
                    e.Handled = true;
                    return;

                // F9 flips the sign of whichever section holds the caret.
                case Keys.F9:
                    if (this.IsTextLocked)
                        return;
                    this.__changeSign(true, false);
                    e.Handled = true;
                    return;

                case Keys.Left:
                    if (this.IsTextLocked)
                        return;
                    this.__moveLeft();
                    e.Handled = true;
                    return;

                case Keys.Right:
                    if (this.IsTextLocked)
                        return;
                    this.__moveRight();
                    e.Handled = true;
                    return;

                case Keys.Delete:
                    if (this.IsTextLocked)
                        return;
                    this.__delete();
                    e.Handled = true;
                    return;

                // The X key enters the exponent section; if that is refused, the key is left
                // unhandled.
                case Keys.X:
                    if (this.IsTextLocked || !this.__enterExponent())
                        return;
                    e.Handled = true;
                    return;

                // The keypad Decimal key enters the fraction without comparing against the
                // culture's separator. The flag stops the KeyPress character that follows from
                // acting on the same key.
                case Keys.Decimal:
                    this.__decimalKeyHandled = true;
                    if (this.IsTextLocked || !this.__activeDataPart.AllowsFraction || !this.__enterFraction())
                        return;
                    e.Handled = true;
                    return;

                // The arrow keys step directly, without raising SpinButtonClick; __trySetValue
                // still refuses while the text is locked.
                case Keys.Up:
                    this.__stepUp();
                    e.Handled = true;
                    return;

                case Keys.Down:
                    this.__stepDown();
                    e.Handled = true;
                    return;
            }
        }

        /// <summary>
        /// Every remaining character is consumed here, so the text box never inserts it itself;
        /// editing happens only through __processChar.
        /// </summary>
        private void __textBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            this.Owner.RaiseKeyPress(e);
            if (e.Handled)
                return;

            // Ctrl+C, Ctrl+V and Ctrl+X are left to the text box
            if (e.KeyChar == '\u0003' || e.KeyChar == '\u0016' || e.KeyChar == '\u0018')
                return;

            if (!this.IsTextLocked)
                this.__processChar(e.KeyChar);

            e.Handled = true;
        }

        private void __textBox_KeyUp(object sender, KeyEventArgs e)
        {
            this.Owner.RaiseKeyUp(e);
        }

        /// <summary>
        /// On first focus, records the baseline for Escape unless an edit is already pending, then
        /// applies the hot background. The selection is kept when PreserveSelectionOnFocus is set
        /// and selected at once when no mouse button is down in the text box. Otherwise select-all
        /// is deferred to mouse up, so the click does not collapse the selection.
        /// </summary>
        private void __textBox_GotFocus(object sender, EventArgs e)
        {
            if (this.IsDesignMode || this.IsFocusSuppressed)
                return;

            if (!this.EditorHasFocus)
            {
                this.EditorHasFocus = true;

                if (!this.IsModified)
                {
                    this.__savedIsNull = this.IsNull;
                    this.__savedValue = this.Value;
                }

                this.RefreshBackground();
                this.Owner.OnEditorEnter();
            }

            if (this.PreserveSelectionOnFocus)
            {
                this.SelectAllOnMouseUp = false;
                return;
            }

            if (!InputUtil.IsMouseDownInControl(this.__editor.TextBox))
            {
                this.__editor.TextBox.SelectAll();
                return;
            }

            this.SelectAllOnMouseUp = true;
        }

        /// <summary>
        /// Collapses the selection. If the editor had focus, it restores the normal background and
        /// notifies the owner.
        /// </summary>
        private void __textBox_LostFocus(object sender, EventArgs e)
        {
            this.__editor.TextBox.Select(0, 0);

            if (this.EditorHasFocus)
            {
                this.EditorHasFocus = false;
                this.RefreshBackground();
                this.Owner.OnEditorLeave();
            }
        }

        private void __textBox_MouseDown(object sender, MouseEventArgs e)
        {
            this.HandleMouseDown(e, this.EditorTextBox);
        }

        private void __textBox_MouseMove(object sender, MouseEventArgs e)
        {
            this.HandleMouseMove(e, this.EditorTextBox);
        }

        /// <summary>
        /// Completes the deferred select-all for a left click; the flag is cleared either way.
        /// </summary>
        private void __textBox_MouseUp(object sender, MouseEventArgs e)
        {
            this.HandleMouseUp(e, this.EditorTextBox);

            if (e.Button == MouseButtons.Left && this.SelectAllOnMouseUp)
                this.__editor.TextBox.SelectAll();

            this.SelectAllOnMouseUp = false;
        }

        #endregion // Event handlers
    }
}
