using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.DataFilter.Styles;

/// <summary>
/// This class represents range between elements.
/// </summary>
internal class Slider : BasePanel
{
    // sliders
    private SliderHandle _lowerSlider;
    private SliderHandle _upperSlider;

    // default properties
    private int _defaultHeight;
    private int _defaultTickHeight;
    private double _defaultMaximum;
    private double _defaultMinimum;
    private Color _barColor;

    /// <summary>
    /// Initialize a new instance of the <see cref="Slider"/> class.
    /// </summary>
    /// <param name="lower">The lower slider.</param>
    /// <param name="upper">The upper slider.</param>
    public Slider(SliderHandle lower, SliderHandle upper)
    {
        // The handles are wired and added as children before any value is set, so the LowerValue
        // and UpperValue setters below find them ready.
        this._lowerSlider = lower;
        this._lowerSlider.Changed += this._lowerSlider_Changed;
        this._lowerSlider.Changing += this._lowerSlider_Changing;
        this.Children.Add(this._lowerSlider);

        this._upperSlider = upper;
        this._upperSlider.Changed += this._upperSlider_Changed;
        this._upperSlider.Changing += this._upperSlider_Changing;
        this.Children.Add(this._upperSlider);

        this.HitTestable = true;
        this._defaultTickHeight = 2;
        this._defaultMaximum = 100;
        this._defaultMinimum = 0;
        this._defaultHeight = 10;
        // ThumbWidth must be set before the values, because UpdateSliderPosition reads the handle
        // width and TrackLength.
        this.ThumbWidth = 3;
        // LowerValue is clamped to UpperValue, so when raising both bounds, set UpperValue first.
        // Here lower is the minimum, so the order does no harm.
        this.LowerValue = this._defaultMinimum;
        this.UpperValue = this._defaultMaximum;
        this._barColor = Color.Gray;
    }

    private void _upperSlider_Changing(object sender, EventArgs e)
    {
        this.RaiseUpperChanging();
    }

    private void _upperSlider_Changed(object sender, EventArgs e)
    {
        this.RaiseUpperChanged();
    }

    private void _lowerSlider_Changing(object sender, EventArgs e)
    {
        this.RaiseLowerChanging();
    }

    private void _lowerSlider_Changed(object sender, EventArgs e)
    {
        this.RaiseLowerChanged();
    }

    /// <summary>
    /// Gets the current theme.
    /// </summary>
    protected DataFilterTheme FilterTheme
    {
        // Resolved on every read. The slider must sit under a FilterEditorContainer.
        get { return ((FilterEditorContainer)(this.GetParentOfType(typeof(FilterEditorContainer)))).Theme; }
    }

    private double ValueRange
    {
        get { return (this._defaultMaximum - this._defaultMinimum); }
    }

    private int TrackLength
    {
        get
        {
            Style style = this.RenderStyle;
            // Pixels a thumb can travel. For example, Width 120, thumbs 6, padding width 4 and
            // margins width 2 give 120 - 12 - 4 - 2 = 102.
            return (this.Width - (this.ThumbWidth * 2) - style.Padding.Width - style.Margins.Width);
        }
    }

    /// <summary>
    /// Gets or sets the width of the sliders.
    /// </summary>
    public int ThumbWidth
    {
        get { return this._lowerSlider.Width; }
        set
        {
            this._lowerSlider.Width = value;
            this._upperSlider.Width = value;
        }
    }

    /// <summary>
    /// Gets or sets the height of the slider.
    /// </summary>
    public int ThumbHeight
    {
        get { return this._defaultHeight; }
        set { this._defaultHeight = value; }
    }

    /// <summary>
    /// Gets or sets the height of the range.
    /// </summary>
    public int BarHeight
    {
        get { return this._defaultTickHeight; }
        set { this._defaultTickHeight = value; }
    }

    /// <summary>
    /// Gets or sets the maximum value of the slider.
    /// </summary>
    public double MaximumValue
    {
        get { return this._defaultMaximum; }
        set { this._defaultMaximum = value; }
    }

    /// <summary>
    /// Gets or sets the minimum value of the slider.
    /// </summary>
    public double MinimumValue
    {
        get { return this._defaultMinimum; }
        set { this._defaultMinimum = value; }
    }

    /// <summary>
    /// Gets or sets the 'Lower' slider value.
    /// </summary>
    public double LowerValue
    {
        get { return this._lowerSlider.Value; }
        set
        {
            // Lower is kept within [MinimumValue, UpperValue]. If both limits are broken, the
            // UpperValue check wins.
            if (value > this.UpperValue)
                this._lowerSlider.Value = this.UpperValue;
            else if (value < this.MinimumValue)
                this._lowerSlider.Value = this.MinimumValue;
            else
                this._lowerSlider.Value = value;
            this.UpdateSliderPosition(this._lowerSlider);
        }
    }
    /// <summary>
    /// Gets or sets the 'Upper' slider value.
    /// </summary>
    public double UpperValue
    {
        get { return this._upperSlider.Value; }
        set
        {
            // Upper is kept within [LowerValue, MaximumValue]. If both limits are broken, the
            // LowerValue check wins.
            if (value < this.LowerValue)
                this._upperSlider.Value = this.LowerValue;
            else if (value > this.MaximumValue)
                this._upperSlider.Value = this.MaximumValue;
            else
                this._upperSlider.Value = value;
            this.UpdateSliderPosition(this._upperSlider);
        }
    }

    /// <summary>
    /// Gets or sets the color of the range.
    /// </summary>
    public Color BarColor
    {
        get { return this._barColor; }
        set { this._barColor = value; }
    }

    public event EventHandler UpperChanging;

    /// <summary>
    /// Called when 'Upper' slider value is changing.
    /// </summary>
    protected void RaiseUpperChanging()
    {
        UpperChanging?.Invoke(this, EventArgs.Empty);
    }

    public event EventHandler UpperChanged;

    /// <summary>
    /// Called when 'Upper' slider value changes.
    /// </summary>
    protected void RaiseUpperChanged()
    {
        UpperChanged?.Invoke(this, EventArgs.Empty);
    }

    public event EventHandler LowerChanging;

    /// <summary>
    /// Called when 'Lower' slider value is changing.
    /// </summary>
    protected void RaiseLowerChanging()
    {
        LowerChanging?.Invoke(this, EventArgs.Empty);
    }

    public event EventHandler LowerChanged;

    /// <summary>
    /// Called when 'Lower' slider value changes.
    /// </summary>
    protected void RaiseLowerChanged()
    {
        LowerChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// This method is called when <see cref="E:System.Windows.Forms.UserControl.MouseDown"></see> event occurs.
    /// </summary>
    /// <param name="e">The arguments of the event.</param>
    public override void OnMouseDown(MouseEventArgs e)
    {
        base.OnMouseDown(e);
        // The hit area is widened 2 px above and below, so the thin bar is easier to click.
        Rectangle tk = this.GetTickBounds();
        tk.Y -= 2;
        tk.Height += 4;
        if (tk.Contains(e.Location))
        {
            // Converts the click to the same track coordinate that Offset uses.
            int mx = e.X - tk.X - this.ThumbWidth;
            int dx1 = Math.Abs(mx - this._lowerSlider.Offset);
            int dx2 = Math.Abs(mx - this._upperSlider.Offset);
            // On a tie, such as overlapping thumbs, the lower thumb is dragged.
            if (dx1 <= dx2)
                this.BeginDragging(mx, this._lowerSlider);
            else
                this.BeginDragging(mx, this._upperSlider);
        }
    }

    /// <summary>
    /// This method is called when the layout is updated.
    /// </summary>
    /// <param name="g">The <see cref="Graphics"></see> class used for updating the layout.</param>
    public override void Layout(Graphics g)
    {
        if (this.IsDirty)
        {
            if (this.AutoSize)
            {
                Style style = this.RenderStyle;
                Rectangle rc = this.ContentBounds;
                // With AutoSize, the height is the thumb height plus the style's padding and
                // margins.
                rc.Height = this._defaultHeight;
                rc = style.Inflate(rc);
                this.SetSize(rc.Size);
            }

            LayoutChildren(g);
            this.SetDirty(false);
        }
    }

    protected override void LayoutChildren(Graphics g)
    {
        Style style = this.RenderStyle;

        // Centres the thumbs vertically. For example, Height 20 and thumb 10 give y = 5.
        int y = this.Height / 2 - this._defaultHeight / 2;

        this._lowerSlider.Height = this._defaultHeight;
        this._lowerSlider.Layout(g);
        // Offset must be recomputed before the location, which is derived from it.
        this.UpdateSliderPosition(this._lowerSlider);

        int x = this._lowerSlider.Offset + style.Padding.Left + style.Margins.Left + this._lowerSlider.Width / 2;
        Point location = new Point(x, y);
        if (this._lowerSlider.Location != location)
        {
            this._lowerSlider.Location = location;
        }
        // Cleared here because UpdateSliderPosition just marked the handle dirty.
        this._lowerSlider.SetDirty(false);

        this._upperSlider.Height = this._defaultHeight;
        this._upperSlider.Layout(g);
        this.UpdateSliderPosition(this._upperSlider);

        x = this._upperSlider.Offset + style.Padding.Left + style.Margins.Left + this._upperSlider.Width / 2;
        location = new Point(x, y);
        if (this._upperSlider.Location != location)
        {
            this._upperSlider.Location = location;
        }
        this._upperSlider.SetDirty(false);
    }

    /// <summary>
    /// This method renders the content of the range.
    /// </summary>
    /// <param name="g">The <see cref="Graphics"></see> class used for rendering the content of the range.</param>
    /// <param name="contentBounds">The bounding rectangle for the content area of the range.</param>
    public override void RenderContent(Graphics g, Rectangle contentBounds)
    {
        base.RenderContent(g, contentBounds);
        Rectangle tk = this.GetTickBounds();
        using (var b = new SolidBrush(this._barColor))
        {
            g.FillRectangle(b, tk);
        }
    }

    public void ApplyTheme(DataFilterTheme theme)
    {
        this._barColor = theme.RangeSlider.BarColor;
        // The theme overrides any earlier ThumbHeight or ThumbWidth with 16 and 6.
        this._defaultHeight = 16;
        this.ThumbWidth = 6;
        this._lowerSlider.ApplyTheme(theme);
        this._upperSlider.ApplyTheme(theme);
        this.SetDirty(true);
    }

    /// <summary>
    /// Makes the thumb jump to the click point and captures the mouse for it, so the following
    /// moves reach the handle. IsPressed is set before ConstrainThumb, so the value change raises
    /// Changing rather than Changed.
    /// </summary>
    private void BeginDragging(int x, SliderHandle slider)
    {
        XView host = (XView)(this.HostControl);
        slider.IsHot = true;
        slider.IsPressed = true;
        slider.Offset = x;
        this.ConstrainThumb(slider);
        slider.SetDirty(true);
        host.CapturedElement = (Element)slider;
    }

    /// <summary>
    /// Clamps Offset to [0, TrackLength] and stops the lower and upper thumbs from crossing. In
    /// right-to-left layout offsets run the other way, so the comparisons flip. Ends by writing the
    /// matching Value.
    /// </summary>
    public void ConstrainThumb(SliderHandle element)
    {
        bool rtl = this.RightToLeft;
        if (element.Offset < 0)
            element.Offset = 0;
        if (element.Offset > this.TrackLength)
            element.Offset = this.TrackLength;
        if (element == this._lowerSlider)
        {
            if ((this._lowerSlider.Offset >= this._upperSlider.Offset) && !rtl)
                this._lowerSlider.Offset = this._upperSlider.Offset;
            if ((this._lowerSlider.Offset <= this._upperSlider.Offset) && rtl)
                this._lowerSlider.Offset = this._upperSlider.Offset;
        }
        else
        {
            if ((this._upperSlider.Offset <= this._lowerSlider.Offset) && !rtl)
                this._upperSlider.Offset = this._lowerSlider.Offset;
            if ((this._upperSlider.Offset >= this._lowerSlider.Offset) && rtl)
                this._upperSlider.Offset = this._lowerSlider.Offset;
        }

        // Pixels per value unit. For example, TrackLength 100 over a range of 0..200 gives unit
        // 0.5. Offset 40 then maps to 80, or to (100 - 40) / 0.5 = 120 in right-to-left layout.
        double unit = this.TrackLength / this.ValueRange;
        if (rtl)
            element.Value = ((this.TrackLength - element.Offset) / unit) + this._defaultMinimum;
        else
            element.Value = (element.Offset / unit) + this._defaultMinimum;
    }

    private void UpdateSliderPosition(SliderHandle element)
    {
        bool rtl = this.RightToLeft;
        // For an empty range, unit is 0, so every value maps to the track start (or to TrackLength
        // in right-to-left layout).
        double unit = (this.ValueRange == 0) ? 0 : this.TrackLength / this.ValueRange;
        var sign = 0;
        if (rtl)
        {
            element.Offset = this.TrackLength - (int)((element.Value - this._defaultMinimum) * unit);
            sign = (element == this._upperSlider) ? -1 : 1;
        }
        else
        {
            element.Offset = (int)((element.Value - this._defaultMinimum) * unit);
            sign = (element == this._lowerSlider) ? -1 : 1;
        }
        // Pushes each thumb half its width outward, so the two never cover each other. For
        // example, width 6 at pixel 50 puts lower at 47 and upper at 53.
        element.Offset = element.Offset + sign * (element.Width / 2);
        element.SetDirty(true);
    }

    internal Rectangle GetTickBounds()
    {
        Rectangle rc = ((XView)(this.HostControl)).GetBounds(this);
        Style style = this.RenderStyle;
        int x = rc.X + style.Padding.Left + style.Margins.Left;
        int y = rc.Y + this.Height / 2 - this._defaultTickHeight / 2;
        // The bar spans the full content width, 2 * ThumbWidth more than TrackLength.
        int width = this.Width - style.Padding.Width - style.Margins.Width;
        Rectangle tickRc = new Rectangle(x, y, width, this._defaultTickHeight);
        return tickRc;
    }
}
