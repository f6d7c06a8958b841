/*
 * A custom-painted radio button that draws itself through a renderer chosen by its forms style,
 * reports its checked state as a generic value, and carries its own scale factor. The mouse
 * handlers and Space-key handlers keep a pressed flag that feeds VisualState. OnPaint passes that
 * state, along with the colors, text and alignment, to the renderer. Checking happens in OnClick
 * rather than through the base control's auto-check, and each CheckedChanged is forwarded as
 * ValueChanged to handlers added through either event declaration.
 */
#pragma warning disable 109
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.FenleVel;

[ToolboxItem(false)]
internal class RadioButtonControl : RadioButton, IValueProvider, IScalableControl
{
    private int updateCount;

    private bool isPressed;

    private FormsStyleEnum formsStyle;

    private bool autoCheckSuppressed;

    private EventHandler valueChanged;

    private double scale = 1.0;

    private int selectedIndex = -1;

    public RadioButtonControl()
    {
        // With these two styles the system draws nothing and background erasing is skipped, so
        // OnPaint alone produces every pixel.
        base.SetStyle(ControlStyles.UserPaint, true);
        base.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        this.TabStop = true;
        // Auto-check is off so the base class never flips Checked by itself; OnClick sets it
        // instead, which lets AutoCheckSuppressed block it.
        this.AutoCheck = false;
    }

    protected void BeginUpdate()
    {
        this.updateCount++;
    }

    protected void EndUpdate()
    {
        this.updateCount--;
    }

    protected virtual void OnValueChanged()
    {
        if (this.valueChanged != null)
        {
            this.valueChanged(this, EventArgs.Empty);
        }
    }

    protected override void OnCheckedChanged(EventArgs e)
    {
        base.OnCheckedChanged(e);
        // ValueChanged follows every Checked change, including programmatic ones made through
        // IValueProvider.Value.
        this.OnValueChanged();
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
        // Only a bare Space press shows the pressed look; OnKeyUp clears it on the matching
        // release.
        if (e.KeyData == Keys.Space && e.Modifiers == Keys.None)
        {
            this.isPressed = true;
            this.Invalidate();
        }
        base.OnKeyDown(e);
    }

    protected override void OnKeyUp(KeyEventArgs e)
    {
        if (e.KeyData == Keys.Space && e.Modifiers == Keys.None)
        {
            this.isPressed = false;
            this.Invalidate();
        }
        base.OnKeyUp(e);
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
        // Any mouse button shows the pressed look until it is released.
        this.isPressed = true;
        this.Invalidate();
        base.OnMouseDown(e);
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
        this.isPressed = false;
        this.Invalidate();
        base.OnMouseUp(e);
    }

    protected override void OnClick(EventArgs e)
    {
        // A click can only check the button, never uncheck it. When AutoCheckSuppressed is true
        // the click changes nothing, but the Click event still fires.
        if (!this.AutoCheckSuppressed)
        {
            this.Checked = true;
        }
        base.OnClick(e);
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        // Colors left at the system defaults go to the renderer as Color.Empty so it can choose
        // its own, while explicitly set colors are passed through. Parent.BackColor is read, so
        // painting needs a parent.
        this.Renderer.PaintRadioButton(base.Handle, e.Graphics, this.ClientRectangle, this.VisualState, (this.BackColor == Control.DefaultBackColor) ? Color.Empty : this.BackColor, (this.ForeColor == Control.DefaultForeColor) ? Color.Empty : this.ForeColor, this.Text, this.Font, this.Parent.BackColor, this.TextAlign, this.CheckAlign, this.Scale);
    }

    protected void ApplyFormsStyle(FormsStyleEnum style)
    {
        this.formsStyle = style;
        this.Invalidate();
        // Update forces the repaint now instead of waiting for the next paint cycle.
        this.Update();
    }

    protected FormsRendererBase Renderer
    {
        get
        {
            // The renderer is looked up on every access, so a style change takes effect at the
            // next paint.
            return FormsRendererBase.GetRenderer(this.formsStyle);
        }
    }

    protected RenderFlags VisualState
    {
        get
        {
            RenderFlags flags = RenderFlags.a;
            if (!this.Enabled)
            {
                flags |= RenderFlags.e;
            }
            if (this.Focused)
            {
                flags |= RenderFlags.b;
            }
            if (ControlUtils.IsMouseOver(this))
            {
                flags |= RenderFlags.d;
            }
            if (this.isPressed)
            {
                flags |= RenderFlags.c;
            }
            if (this.IsDefault)
            {
                flags |= RenderFlags.g;
            }
            if (this.Checked)
            {
                flags |= RenderFlags.h;
            }
            else
            {
                flags |= RenderFlags.i;
            }
            return flags;
        }
    }

    public virtual void SetBounds(int x, int y, int width, int height, double scale)
    {
        Rectangle bounds = this.Bounds;
        // Nothing happens unless position, size or scale actually changes. Scale counts as changed
        // only when it differs by at least 1E-06, so 1.0 against 1.0000001 is ignored.
        if (x != bounds.X || y != bounds.Y || width != bounds.Width || height != bounds.Height || Math.Abs(scale - this.Scale) >= 1E-06)
        {
            // The scale is stored before base.SetBounds so that any paint triggered by the resize
            // already uses it.
            this.scale = scale;
            base.SetBounds(x, y, width, height);
        }
    }

    public static Size MeasureRadioSize(string text, Font font, ContentAlignment textAlign, ContentAlignment checkAlign)
    {
        Size preferredSize;
        // A throwaway stock RadioButton is configured the same way and disposed once its
        // PreferredSize is read, so the size follows the standard control's layout.
        using (RadioButton radioButton = new RadioButton())
        {
            radioButton.Text = text;
            radioButton.Font = font;
            radioButton.TextAlign = textAlign;
            radioButton.CheckAlign = checkAlign;
            preferredSize = radioButton.PreferredSize;
        }
        return preferredSize;
    }

    public bool AutoCheckSuppressed
    {
        get
        {
            return this.autoCheckSuppressed;
        }
        set
        {
            this.autoCheckSuppressed = value;
        }
    }

    public new double Scale
    {
        get
        {
            return this.scale;
        }
    }

    public FormsStyleEnum FormsStyle
    {
        get
        {
            return this.formsStyle;
        }
        set
        {
            if (this.formsStyle != value)
            {
                this.ApplyFormsStyle(value);
            }
        }
    }

    /// <summary>
    /// Always reads false and ignores writes; the attributes keep it out of designer serialization
    /// and the editor's member lists.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool IsDesignTimeHidden
    {
        get
        {
            return false;
        }
        set
        {
        }
    }

    public int SelectedIndex
    {
        get
        {
            return this.selectedIndex;
        }
        set
        {
            // Repaints only when the index really changes; the value is not range-checked.
            if (this.selectedIndex != value)
            {
                this.selectedIndex = value;
                this.Invalidate();
            }
        }
    }

    event EventHandler IValueProvider.ValueChanged
    {
        add
        {
            // Both event declarations add to the same delegate field, so a handler added through
            // the interface and one added through the public event receive the same notifications.
            this.valueChanged = (EventHandler)Delegate.Combine(this.valueChanged, value);
        }
        remove
        {
            this.valueChanged = (EventHandler)Delegate.Remove(this.valueChanged, value);
        }
    }

    object IValueProvider.Value
    {
        get
        {
            return this.Checked;
        }
        set
        {
            // Unboxes to bool: a non-bool value throws InvalidCastException and null throws
            // NullReferenceException.
            this.Checked = (bool)value;
        }
    }

    public event EventHandler ValueChanged
    {
        add
        {
            this.valueChanged = (EventHandler)Delegate.Combine(this.valueChanged, value);
        }
        remove
        {
            this.valueChanged = (EventHandler)Delegate.Remove(this.valueChanged, value);
        }
    }
}
