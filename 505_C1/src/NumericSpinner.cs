/*
 * Numeric editor made of a text box and two stacked spin buttons, placed on the left in
 * right-to-left layouts and on the right otherwise. Value holds a double. Assigning a different
 * value rewrites the text in the current culture and raises ValueChanged2. IncrementValue and
 * DecrementValue shift the value by Step and are called by the buttons, by the text box's arrow
 * keys and by the mouse wheel. UpdateStyle reads the cached state styles without a null check, so
 * ApplyTheme must run before the frame is styled.
 */
using System;
using System.Drawing;
using System.Globalization;
using C1.Framework;
using C1.Win.DataFilter;
using C1.Win.DataFilter.Styles;

#region ** NumericSpinner
internal class NumericSpinner : BasePanel
{
    private double _value;
    private SpinButtonElement _upButton;
    private SpinButtonElement _downButton;
    /// <summary>
    /// When false, LayoutChildren reserves no button width, and the text box ignores arrow keys and
    /// the wheel.
    /// </summary>
    private bool _showSpinButtons;
    private Style _normalStyle;
    private Style _hotStyle;
    private Style _selectedStyle;
    private Style _hotSelectedStyle;
    private Style _focusStyle;
    /// <summary>
    /// Defaults to 0, so stepping changes nothing until Step is set.
    /// </summary>
    private double _step;
    private readonly NumericTextBoxElement _textBox;
    /// <summary>
    /// Default button column width in pixels, before padding is subtracted.
    /// </summary>
    private int _buttonWidth = 15;

    /// <summary>
    /// Raised only from the Value setter, and only when the value actually differs.
    /// </summary>
    public event EventHandler ValueChanged2;

    public NumericSpinner()
    {
        Style = new Style(this);
        Style.Name = "EditorElement";

        _textBox = new NumericTextBoxElement(this) { Style = new Style() { WordWrap = false } };

        _upButton = new IncrementButton(this)
        {
            Style = new Style(this)
            {
                Name = "SpinArrowUp",
                BackImageAlignment = ImageAlignment.CenterCenter,
                BackImageScaling = ImageScaling.Clip
            }
        };
        _upButton.Style.Border = new Thickness(1, 0, 0, 0);

        _downButton = new DecrementButton(this)
        {
            Style = new Style(this)
            {
                Name = "SpinArrowDown",
                BackImageAlignment = ImageAlignment.CenterCenter,
                BackImageScaling = ImageScaling.Clip
            }
        };
        _downButton.Style.Border = new Thickness(1, 1, 0, 0);

        Children.Add(TextBox);
        Children.Add(_upButton);
        Children.Add(_downButton);
        // The Value setter rewrites the text only on a change, so the initial text for the default
        // 0 has to be written here.
        UpdateText(Value);
    }

    #region ** properties
    public double Step
    {
        get { return _step; }
        set { _step = value; }
    }

    protected DataFilterTheme Theme
    {
        get
        {
            return ((FilterEditorContainer)GetParentOfType(typeof(FilterEditorContainer))).Theme;
        }
    }

    public int ButtonWidth
    {
        get { return _buttonWidth; }
        set { _buttonWidth = value; }
    }

    public bool ShowSpinButtons
    {
        get { return _showSpinButtons; }
        set
        {
            if (_showSpinButtons != value)
            {
                _showSpinButtons = value;
                SetDirty(true);
            }
        }
    }

    /// <summary>
    /// Assigning an equal value does nothing. NaN never compares equal, so assigning NaN always
    /// rewrites the text and raises the event.
    /// </summary>
    public double Value
    {
        get { return _value; }
        set
        {
            if (_value != value)
            {
                _value = value;
                UpdateText(value);
                OnValueChanged();
            }
        }
    }

    public NumericTextBoxElement TextBox
    {
        get { return _textBox; }
    }
    #endregion

    #region ** override
    /// <summary>
    /// Both arrow glyphs take colours from the host's state, and the "EditorElement" frame uses the
    /// same focus, pressed and hot precedence as the date range picker.
    /// </summary>
    protected override bool UpdateStyle(DynamicStyle style, Element host)
    {
        Color back;
        Color border;
        Color fore;
        this.GetArrowColors(host, out back, out border, out fore);

        if (style.Name == "SpinArrowUp")
        {
            FilterEditorContainer container = (FilterEditorContainer)GetParentOfType(typeof(FilterEditorContainer));
            style.BackImage = container.GetImage(Glyphs.SpinArrowUp, back, border, fore, GlyphSize.Small);
            return true;
        }

        if (style.Name == "SpinArrowDown")
        {
            FilterEditorContainer container = (FilterEditorContainer)GetParentOfType(typeof(FilterEditorContainer));
            style.BackImage = container.GetImage(Glyphs.SpinArrowDown, back, border, fore, GlyphSize.Small);
            return true;
        }

        if (style.Name == "EditorElement")
        {
            style.BackBrushProvider = _normalStyle.BackBrushProvider;
            style.BorderBrush = _normalStyle.BorderBrush;
            style.Border = _normalStyle.Border;
            style.ForeColor = _normalStyle.ForeColor;
            if (_focusStyle != null && TextBox.TextBox != null && TextBox.TextBox.IsHandleCreated && TextBox.TextBox.Focused)
            {
                style.BorderBrush = _focusStyle.BorderBrush;
                style.Border = _focusStyle.Border;
                return true;
            }
            else if (IsPressed && IsHot)
            {
                style.BackBrushProvider = _hotSelectedStyle.BackBrushProvider;
                style.BorderBrush = _hotSelectedStyle.BorderBrush;
                style.ForeColor = _hotSelectedStyle.ForeColor;
                return true;
            }
            else if (IsPressed)
            {
                style.BackBrushProvider = _selectedStyle.BackBrushProvider;
                style.BorderBrush = _selectedStyle.BorderBrush;
                style.ForeColor = _selectedStyle.ForeColor;
                return true;
            }
            else if (IsHot)
            {
                style.BackBrushProvider = _hotStyle.BackBrushProvider;
                style.BorderBrush = _hotStyle.BorderBrush;
                style.ForeColor = _hotStyle.ForeColor;
                return true;
            }
            return true;
        }
        return base.UpdateStyle(style, host);
    }

    /// <summary>
    /// Work happens only while dirty: the spinner sizes to its parent first, then places its
    /// children within those bounds.
    /// </summary>
    public override void Layout(Graphics g)
    {
        if (IsDirty)
        {
            SizeToParent();
            LayoutChildren(g);
            SetDirty(false);
        }
    }

    /// <summary>
    /// Example: width 200, buttons shown with ButtonWidth 15, padding right 2 and top 1, text
    /// height 20. The text box becomes 185 by 20 at x 0. Both buttons are 13 wide: the up button is
    /// 9 high at (185, 1), and the down button is 10 high at (185, 10).
    /// </summary>
    protected override void LayoutChildren(Graphics g)
    {
        bool rightToLeft = RightToLeft;
        Rectangle bounds = Bounds;
        int buttonWidth = ShowSpinButtons ? ButtonWidth : 0;

        // The text box is re-measured only when dirty and inflated by the frame's render style;
        // its height becomes the spinner's height.
        if (TextBox.IsDirty)
        {
            TextBox.Layout(g);
            Size textSize = RenderStyle.Inflate(TextBox.Size);
            TextBox.SetSize(textSize);
            TextBox.SetDirty(false);
        }

        bounds.Height = TextBox.Height;
        TextBox.SetSize(bounds.Width - buttonWidth, bounds.Height);
        TextBox.Location = rightToLeft ? new Point(buttonWidth, 0) : new Point(0, 0);

        // The button column gives up the padding on its outer edge.
        buttonWidth -= rightToLeft ? Style.Padding.Left : Style.Padding.Right;
        int buttonHeight = bounds.Height / 2;

        _upButton.Layout(g);
        _upButton.SetSize(buttonWidth, buttonHeight - Style.Padding.Top);
        _upButton.Location = rightToLeft
            ? new Point(0, Style.Padding.Top)
            : new Point(TextBox.Bounds.Right, Style.Padding.Top);

        _downButton.Layout(g);
        _downButton.SetSize(buttonWidth, buttonHeight);
        _downButton.Location = rightToLeft
            ? new Point(0, buttonHeight)
            : new Point(TextBox.Bounds.Right, buttonHeight);

        // Height comes from the text box, not from the parent.
        SetSize(bounds.Size);
        TextBox.SetDirty(false);
        _upButton.SetDirty(false);
        _downButton.SetDirty(false);
    }
    #endregion

    #region ** methods
    /// <summary>
    /// Going through the Value setter updates the text and raises ValueChanged2.
    /// </summary>
    public void IncrementValue()
    {
        Value += Step;
    }

    public void DecrementValue()
    {
        Value -= Step;
    }

    /// <summary>
    /// Formatted in the current culture, so 1.5 displays as "1,5" under a culture that uses a
    /// decimal comma.
    /// </summary>
    private void UpdateText(double value)
    {
        TextBox.Text = value.ToString(CultureInfo.CurrentCulture);
    }

    /// <summary>
    /// Same caching scheme as the date range picker: state styles are created once, refilled on
    /// each call, and the focus style is kept only while the theme shows a focus border.
    /// </summary>
    public void ApplyTheme(DataFilterTheme theme)
    {
        theme.Editor.ApplyToStyle(Style);

        if (_normalStyle == null)
        {
            _normalStyle = new Style();
        }
        theme.Editor.ApplyToStyle(_normalStyle);

        if (_hotStyle == null)
        {
            _hotStyle = new Style();
        }
        theme.Editor.Hot.ApplyToStyle(_hotStyle);

        if (_selectedStyle == null)
        {
            _selectedStyle = new Style();
        }
        theme.Editor.Selected.ApplyToStyle(_selectedStyle);

        if (_hotSelectedStyle == null)
        {
            _hotSelectedStyle = new Style();
        }
        theme.Editor.HotSelected.ApplyToStyle(_hotSelectedStyle);

        if (theme.ShowFocusBorder)
        {
            if (_focusStyle == null)
            {
                _focusStyle = new Style();
            }
            _focusStyle.BorderColor = theme.FocusBorderColor;
            _focusStyle.Border = (Thickness)2;
        }
        else
        {
            _focusStyle = null;
        }

        SetDirty(true);
    }

    /// <summary>
    /// Pressed outranks hot, matching the date range picker's arrow colouring.
    /// </summary>
    private void GetArrowColors(Element host, out Color back, out Color border, out Color fore)
    {
        Style arrowStyle;
        if (host.IsPressed)
        {
            arrowStyle = Theme.Editor.Arrow.Pressed.GetStyle();
        }
        else if (host.IsHot)
        {
            arrowStyle = Theme.Editor.Arrow.Hot.GetStyle();
        }
        else
        {
            arrowStyle = Theme.Editor.Arrow.GetStyle();
        }
        back = arrowStyle.BackColor;
        border = arrowStyle.BorderColor;
        fore = arrowStyle.ForeColor;
    }

    protected void OnValueChanged()
    {
        ValueChanged2?.Invoke(this, EventArgs.Empty);
    }
    #endregion
}
#endregion
