/*
 * Keeps a working copy of one style's border settings on an editor button: colour, style,
 * thickness and four corner roundings. LoadFromStyle fills the copy from a Style, and a click
 * passes it to a BorderPickerForm and reads the results back. ApplyToStyle writes the copy to a
 * Style again. After each load or edit, the button text shows the current border style name.
 */
using System;
using System.Text;
using System.Windows.Forms;
using C1.Win.DorviRo;
using C1.Win.DorviRo.Designer;
using System.Drawing;

internal class BorderEditor : EditorButton
{
    /// <summary>
    /// These fields are a working copy: they are read from a Style or from the picker, and they
    /// only reach a style when ApplyToStyle is called.
    /// </summary>
    Color borderColor;
    BorderStyleEnum borderStyle;
    private int thickness;
    private int leftTop;
    private int rightTop;
    private int rightBottom;
    private int leftBottom;

    public void LoadFromStyle(Style style)
    {
        this.borderColor = style.Border.Color;
        this.borderStyle = style.Border.BorderStyle;
        this.thickness = style.Border.Thickness;
        this.leftTop = style.Border.Rounding.LeftTop;
        this.rightTop = style.Border.Rounding.RightTop;
        this.rightBottom = style.Border.Rounding.RightBottom;
        this.leftBottom = style.Border.Rounding.LeftBottom;
        // The label is the localized "Border: " prefix followed by the enum name of the border
        // style.
        this.Text = C1.Util.Localization.LocalizationManager.GetString("Border: ") + this.borderStyle.ToString();
    }

    /// <summary>
    /// Each value is compared before it is set, so properties that match the copy are never
    /// assigned on the target style.
    /// </summary>
    public void ApplyToStyle(Style style)
    {
        if (style.Border.Color != this.borderColor)
        {
            style.Border.Color = this.borderColor;
        }
        if (style.Border.BorderStyle != this.borderStyle)
        {
            style.Border.BorderStyle = this.borderStyle;
        }
        if (style.Border.Thickness != this.thickness)
        {
            style.Border.Thickness = this.thickness;
        }
        if (style.Border.Rounding.LeftTop != this.leftTop)
        {
            style.Border.Rounding.LeftTop = this.leftTop;
        }
        if (style.Border.Rounding.RightTop != this.rightTop)
        {
            style.Border.Rounding.RightTop = this.rightTop;
        }
        if (style.Border.Rounding.RightBottom != this.rightBottom)
        {
            style.Border.Rounding.RightBottom = this.rightBottom;
        }
        if (style.Border.Rounding.LeftBottom != this.leftBottom)
        {
            style.Border.Rounding.LeftBottom = this.leftBottom;
        }
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
    }

    protected override void OnClick(EventArgs e)
    {
        // isEditing stays true for the whole picker session and is cleared only after base.OnClick
        // returns.
        this.isEditing = true;
        BorderPickerForm picker = new BorderPickerForm(this);
        picker.Color = this.borderColor;
        picker.BorderStyle = this.borderStyle;
        picker.Thickness = this.thickness;
        // The picker's R0 to R3 take the corners in the order left-top, right-top, right-bottom,
        // left-bottom, and they are read back below with the same mapping.
        picker.R0 = this.leftTop;
        picker.R1 = this.rightTop;
        picker.R2 = this.rightBottom;
        picker.R3 = this.leftBottom;
        picker.ShowPicker();
        // All picker values are copied back unconditionally once ShowPicker returns, and the label
        // is then rebuilt from the new border style.
        this.borderColor = picker.Color;
        this.borderStyle = picker.BorderStyle;
        this.leftTop = picker.R0;
        this.rightTop = picker.R1;
        this.rightBottom = picker.R2;
        this.leftBottom = picker.R3;
        this.thickness = picker.Thickness;
        this.Text = C1.Util.Localization.LocalizationManager.GetString("Border: ") + this.borderStyle.ToString();
        base.OnClick(e);
        this.isEditing = false;
    }
}
