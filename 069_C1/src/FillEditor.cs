/*
 * An editor button that keeps a copy of a style's fill (two colours, gradient, hatch and an opaque
 * flag) and previews it as a small swatch. LoadFromStyle copies a Style's fill in, a click edits
 * the copy through a FillPickerForm, and ApplyToStyle writes it back. Loading and editing both go
 * through the Opaque setter, so the button text follows the flag, and both then invalidate the
 * button so the swatch is redrawn.
 */
using System;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using C1.Win.DorviRo;
using C1.Win.DorviRo.Designer;

internal class FillEditor : EditorButton
{
    private GradientStyleEnum gradientStyle;
    /// <summary>
    /// Until LoadFromStyle or a picker edit runs, the fill is solid red with no hatch and is shown
    /// as opaque.
    /// </summary>
    private Color color1 = Color.Red;
    private Color color2 = Color.Red;
    private HatchStyleEnum hatchStyle = HatchStyleEnum.None;
    private bool opaque = true;

    public Color Color1()
    {
        return this.color1;
    }

    public void Color1(Color value)
    {
        this.color1 = value;
    }

    public Color Color2()
    {
        return this.color2;
    }

    public void Color2(Color value)
    {
        this.color2 = value;
    }

    public GradientStyleEnum GradientStyle()
    {
        return this.gradientStyle;
    }

    public void GradientStyle(GradientStyleEnum value)
    {
        this.gradientStyle = value;
    }

    public HatchStyleEnum HatchStyle()
    {
        return this.hatchStyle;
    }

    public void HatchStyle(HatchStyleEnum value)
    {
        this.hatchStyle = value;
    }

    public bool Opaque()
    {
        return this.opaque;
    }

    /// <summary>
    /// Besides storing the flag, this sets the button text to the localized "Fill" or "No fill".
    /// </summary>
    public void Opaque(bool value)
    {
        this.opaque = value;
        if (this.opaque)
        {
            this.Text = C1.Util.Localization.LocalizationManager.GetString("Fill");
        }
        else
        {
            this.Text = C1.Util.Localization.LocalizationManager.GetString("No fill");
        }
    }

    public void LoadFromStyle(Style style)
    {
        this.color1 = style.BackColor;
        this.color2 = style.BackColor2;
        this.hatchStyle = style.HatchStyle;
        this.gradientStyle = style.GradientStyle;
        this.Opaque(style.Opaque);
        this.Invalidate();
    }

    /// <summary>
    /// Only values that differ from the copy are assigned to the target style.
    /// </summary>
    public void ApplyToStyle(Style style)
    {
        if (style.BackColor != this.color1)
        {
            style.BackColor = this.color1;
        }
        if (style.BackColor2 != this.color2)
        {
            style.BackColor2 = this.color2;
        }
        if (style.HatchStyle != this.hatchStyle)
        {
            style.HatchStyle = this.hatchStyle;
        }
        if (style.GradientStyle != this.gradientStyle)
        {
            style.GradientStyle = this.gradientStyle;
        }
        if (style.Opaque != this.opaque)
        {
            style.Opaque = this.opaque;
        }
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
        // A non-opaque fill draws no swatch, so only the base button painting remains.
        if (this.opaque)
        {
            Rectangle sample;
            Brush brush;
            Rectangle client = this.ClientRectangle;
            // The swatch is 30 pixels wide, inset 5 pixels top and bottom, and ends 21 pixels
            // before the right edge; for a 120 by 24 client area it is the rectangle at (69, 5)
            // sized 30 by 14.
            sample = new Rectangle(client.Right - 51, this.ClientRectangle.Top + 5, 30, this.ClientRectangle.Height - 10);
            brush = null;
            // A gradient takes precedence over a hatch, and a hatch over a plain fill in Color1.
            if (this.gradientStyle != GradientStyleEnum.None)
            {
                brush = ChartImageHelper.CreateGradientBrush(this.Color1(), this.Color2(), sample, this.gradientStyle);
            }
            else if (this.hatchStyle != HatchStyleEnum.None)
            {
                // The enum is cast straight to the GDI+ hatch style, with Color2 as the pattern
                // colour and Color1 as the background.
                brush = new HatchBrush((System.Drawing.Drawing2D.HatchStyle)this.hatchStyle, this.Color2(), this.Color1());
            }
            else
            {
                brush = new SolidBrush(this.Color1());
            }
            e.Graphics.FillRectangle(brush, sample);
            // Exactly one of the three branches creates a brush, which is disposed right after the
            // swatch is filled.
            if (brush != null)
            {
                brush.Dispose();
            }
        }
    }

    protected override void OnClick(EventArgs e)
    {
        this.isEditing = true;
        FillPickerForm picker = new FillPickerForm(this);
        picker.Color1 = this.color1;
        picker.Color2 = this.color2;
        // HathcStyle is the picker's property name as it stands; the value is read back through
        // the same property below.
        picker.HathcStyle = this.hatchStyle;
        picker.GradientStyle = this.gradientStyle;
        picker.Opaque = this.opaque;
        picker.ShowPicker();
        this.color1 = picker.Color1;
        this.color2 = picker.Color2;
        this.hatchStyle = picker.HathcStyle;
        this.gradientStyle = picker.GradientStyle;
        this.Opaque(picker.Opaque);
        base.OnClick(e);
        // Invalidate repaints the swatch with the edited colours after the base click handling has
        // run.
        this.Invalidate();
        this.isEditing = false;
    }
}
