/*
 * Implements one draggable thumb of a range slider. While it is pressed with the left button,
 * mouse moves turn the pointer position into a track offset and pass it to the parent Slider's
 * ConstrainThumb, which clamps the offset and sets Value. Value changes raise Changing during a
 * drag and Changed otherwise, and a mouse-up after any change raises Changed once more. Tooltips
 * are requested from the enclosing FilterEditorContainer.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.DataFilter;
using C1.Win.DataFilter.Styles;

/// <summary>
/// This class represents slider of the range.
/// </summary>
internal class SliderHandle : Element, IToolTipElement
{
    /// <summary>
    /// Parent Slider, looked up lazily by RangeSlider and cached once found.
    /// </summary>
    private Slider _rangeSlider;
    private double _value;
    private bool _isDirty;
    /// <summary>
    /// Set for a handle built as reversed; it swaps which width correction OnMouseMove applies.
    /// </summary>
    private bool _isReversed;

    public SliderHandle(bool reversed = false)
    {
        this._isReversed = reversed;
        this.HitTestable = true;
        this.Style = new Style() { BackColor = Color.Black };
    }

    public override void OnMouseMove(MouseEventArgs e)
    {
        bool flag = this.RightToLeft;

        if (this.IsPressed && (e.Button == MouseButtons.Left))
        {
            // The mouse is in host coordinates, so the track's left edge in the host is taken off, as the click does.
            this.Offset = (e.X - this.RangeSlider.GetTickBounds().X);
            // Width correction subtracted from the pointer offset, which depends on direction and
            // the reversed flag. Example: with Width 6, left-to-right and not reversed, it is
            // (int)(1.5*6) = 9; reversed, it is (int)(2.5*6) = 15.
            int off = 0;
            if (!flag)
            {
                off = this._isReversed ? (int)(2.5 * this.Width) : (int)(1.5 * this.Width);
            }
            else
            {
                off = this._isReversed ? (int)(1.5 * this.Width) : (int)(2.5 * this.Width);
            }

            this.Offset -= off;

            this.RangeSlider.ConstrainThumb(this);
            this.SetDirty(true);
        }
    }

    /// <summary>
    /// Left empty so that leaving hover does not run the base behaviour.
    /// </summary>
    public override void OnMouseLeaveHover(EventArgs e)
    {
    }

    public override void OnMouseUp(MouseEventArgs e)
    {
        base.OnMouseUp(e);
        // _isDirty records a Value change since the last mouse-up, so releasing after a drag
        // raises Changed even though the drag itself only raised Changing.
        if (this._isDirty)
        {
            this.RaiseChanged();
        }
        this._isDirty = false;
    }

    private Slider RangeSlider
    {
        get
        {
            if (this._rangeSlider == null)
            {
                this._rangeSlider = this.GetParentOfType(typeof(Slider)) as Slider;
            }
            return (this._rangeSlider);
        }
    }

    public int Offset { get; set; }

    public double Value
    {
        get { return this._value; }
        set
        {
            // An equal value is ignored, so no event fires and the dirty flag is left untouched.
            if (value != this._value)
            {
                this._value = value;
                this._isDirty = true;
                if (this.IsPressed)
                    this.RaiseChanging();
                else
                    this.RaiseChanged();
            }
        }
    }

    public event EventHandler Changing;

    /// <summary>
    /// Fires when the value of the element is changing.
    /// </summary>
    protected void RaiseChanging()
    {
        Changing?.Invoke(this, EventArgs.Empty);
    }

    public event EventHandler Changed;

    /// <summary>
    /// Fires when the value of the element has changed.
    /// </summary>
    protected void RaiseChanged()
    {
        Changed?.Invoke(this, EventArgs.Empty);
    }

    public void ApplyTheme(DataFilterTheme theme)
    {
        theme.RangeSlider.Thumb.ApplyToStyle(this.Style);

        // Each state style starts from the base thumb style and is then overlaid with that state's
        // own settings, so the state's values win where both set a value.
        if (this.Style.Hot == null)
            this.Style.Hot = new Style();
        theme.RangeSlider.Thumb.ApplyToStyle(this.Style.Hot);
        theme.RangeSlider.Thumb.Hot.ApplyToStyle(this.Style.Hot);

        if (this.Style.Pressed == null)
            this.Style.Pressed = new Style();
        theme.RangeSlider.Thumb.ApplyToStyle(this.Style.Pressed);
        theme.RangeSlider.Thumb.Pressed.ApplyToStyle(this.Style.Pressed);

        this.SetDirty(true);
    }

    /// <summary>
    /// Target handed to the tooltip event; null here, and derived handles can return something
    /// else.
    /// </summary>
    public virtual object GetToolTipTarget()
    {
        return null;
    }

    public string ToolTipText
    {
        get
        {
            FilterEditorContainer v = (FilterEditorContainer)(this.GetParentOfType(typeof(FilterEditorContainer)));
            if (v != null)
            {
                BeforeTooltipShowEventArgs e = new BeforeTooltipShowEventArgs(((FilterColumn2)(this.GetParentOfType(typeof(FilterColumn2)))).Filter, GetToolTipTarget());
                v.RaiseBeforeTooltipShow(e);
                if (e.Cancel)
                    return string.Empty;
                else
                    return e.ToolTip;
            }
            else
                return string.Empty;
        }
    }
}
