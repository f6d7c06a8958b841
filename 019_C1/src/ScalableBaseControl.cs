/*
 * Base class for the composite controls. It keeps a scale factor and a forms style, and funnels
 * size, scale, style and system-preference changes into the virtual OnLayoutChanged, which
 * subclasses override to rearrange their parts. Mouse and click events from children registered
 * through SubscribeChildEvents are replayed on this control with translated coordinates. The
 * mouseOutside flag merges enter and leave notifications from the control and its children into
 * one pair. OnKeyDown passes keys on to the virtual ProcessKeyCommand.
 */
#pragma warning disable 109
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.FenleVel;

[ToolboxItem(false)]
internal class ScalableBaseControl : Control
{
    internal const FormsStyleEnum DefaultFormsStyle = FormsStyleEnum.Acrobat;

    private int updateCount;

    private FormsStyleEnum formsStyle;

    /// <summary>
    /// True while the pointer is outside the whole composite; it keeps MouseEnter from firing again
    /// as the pointer moves between this control and its children.
    /// </summary>
    private bool mouseOutside = true;

    private double scale = 1.0;

    public ScalableBaseControl()
    {
        // SystemEvents is static and holds this handler, so Dispose must remove it or the control
        // stays reachable after disposal.
        Microsoft.Win32.SystemEvents.UserPreferenceChanged += new Microsoft.Win32.UserPreferenceChangedEventHandler(this.OnUserPreferenceChanged);
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        Microsoft.Win32.SystemEvents.UserPreferenceChanged -= new Microsoft.Win32.UserPreferenceChangedEventHandler(this.OnUserPreferenceChanged);
    }

    protected virtual void OnUserPreferenceChanged(object sender, Microsoft.Win32.UserPreferenceChangedEventArgs e)
    {
        // Preference changes that arrive before the handle exists are ignored.
        if (this.IsHandleCreated)
        {
            this.OnLayoutChanged();
        }
    }

    protected void BeginUpdate()
    {
        this.updateCount++;
    }

    protected void EndUpdate()
    {
        this.updateCount--;
    }

    protected void SubscribeChildEvents(Control control)
    {
        control.MouseDown += new MouseEventHandler(this.OnChildMouseDown);
        control.MouseUp += new MouseEventHandler(this.OnChildMouseUp);
        control.Click += new EventHandler(this.OnChildClick);
        control.MouseEnter += new EventHandler(this.OnChildMouseEnter);
        control.MouseLeave += new EventHandler(this.OnChildMouseLeave);
    }

    protected void UnsubscribeChildEvents(Control control)
    {
        control.MouseDown -= new MouseEventHandler(this.OnChildMouseDown);
        control.MouseUp -= new MouseEventHandler(this.OnChildMouseUp);
        control.Click -= new EventHandler(this.OnChildClick);
        control.MouseEnter -= new EventHandler(this.OnChildMouseEnter);
        control.MouseLeave -= new EventHandler(this.OnChildMouseLeave);
    }

    protected virtual void OnChildMouseDown(object sender, MouseEventArgs e)
    {
        Control control = sender as Control;
        if (control != null)
        {
            // Child coordinates are shifted by the child's Left and Top to become this control's:
            // a press at (3, 4) in a child at (20, 5) arrives as (23, 9).
            this.OnMouseDown(new MouseEventArgs(e.Button, e.Clicks, e.X + control.Left, e.Y + control.Top, e.Delta));
        }
    }

    protected virtual void OnChildMouseUp(object sender, MouseEventArgs e)
    {
        Control control = sender as Control;
        if (control != null)
        {
            this.OnMouseUp(new MouseEventArgs(e.Button, e.Clicks, e.X + control.Left, e.Y + control.Top, e.Delta));
        }
    }

    protected virtual void OnChildClick(object sender, EventArgs e)
    {
        this.OnClick(e);
    }

    protected void OnChildMouseEnter(object sender, EventArgs e)
    {
        if (this.mouseOutside)
        {
            this.OnMouseEnter(e);
            this.mouseOutside = false;
        }
    }

    protected void OnChildMouseLeave(object sender, EventArgs e)
    {
        // Leave is reported only once ControlUtils.IsMouseOver no longer holds for this control,
        // not merely when the pointer leaves one child.
        if (!ControlUtils.IsMouseOver(this))
        {
            this.mouseOutside = true;
            this.OnMouseLeave(e);
        }
    }

    protected virtual void ProcessKeyCommand(KeyEventArgs e)
    {
    }

    protected virtual void OnLayoutChanged()
    {
    }

    protected override void OnMouseEnter(EventArgs e)
    {
        if (this.mouseOutside)
        {
            this.mouseOutside = false;
            base.OnMouseEnter(e);
        }
    }

    protected override void OnMouseLeave(EventArgs e)
    {
        if (!ControlUtils.IsMouseOver(this))
        {
            this.mouseOutside = true;
            base.OnMouseLeave(e);
        }
    }

    protected override void OnEnter(EventArgs e)
    {
        // Repaints on focus entry and exit so the focus part of VisualState shows up.
        this.Refresh();
        base.OnEnter(e);
    }

    protected override void OnLeave(EventArgs e)
    {
        this.Refresh();
        base.OnLeave(e);
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
        // ProcessKeyCommand runs after the base has raised KeyDown, so a handler that sets Handled
        // can pre-empt it.
        base.OnKeyDown(e);
        this.ProcessKeyCommand(e);
    }

    protected bool IsPressed
    {
        get
        {
            return this.updateCount != 0;
        }
    }

    protected FormsRendererBase Renderer
    {
        get
        {
            return FormsRendererBase.GetRenderer(this.formsStyle);
        }
    }

    protected virtual RenderFlags VisualState
    {
        get
        {
            RenderFlags flags = RenderFlags.a;
            if (this.Focused)
            {
                flags |= RenderFlags.b;
            }
            if (!this.Enabled)
            {
                flags |= RenderFlags.e;
            }
            if (ControlUtils.IsMouseOver(this))
            {
                flags |= RenderFlags.d;
            }
            return flags;
        }
    }

    public virtual void SetBounds(int x, int y, int width, int height, double scale)
    {
        Rectangle bounds = this.Bounds;
        // Same change test as the radio button's, but a change here also triggers OnLayoutChanged.
        if (x != bounds.X || y != bounds.Y || width != bounds.Width || height != bounds.Height || Math.Abs(scale - this.Scale) >= 1E-06)
        {
            this.scale = scale;
            base.SetBounds(x, y, width, height);
            this.OnLayoutChanged();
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
                this.formsStyle = value;
                // A new style goes through OnLayoutChanged so subclasses re-lay out with the new
                // renderer.
                this.OnLayoutChanged();
            }
        }
    }
}
