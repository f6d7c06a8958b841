/*
 * A plain text-box control on TextBoxHost. It repaints itself and its children whenever focus or
 * the pointer enters or leaves, and it measures a preferred size with a temporary standard
 * TextBox.
 */
#pragma warning disable 109
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.FenleVel;

[ToolboxItem(false)]
internal class TextBoxControl : TextBoxHost
{
    public TextBoxControl()
    {
    }

    protected override void OnEnter(EventArgs e)
    {
        // Invalidate(true) includes child controls, so the hosted text box repaints along with the
        // frame.
        this.Invalidate(true);
        base.OnEnter(e);
    }

    protected override void OnLeave(EventArgs e)
    {
        this.Invalidate(true);
        base.OnLeave(e);
    }

    protected override void OnMouseEnter(EventArgs e)
    {
        this.Invalidate(true);
        base.OnMouseEnter(e);
    }

    protected override void OnMouseLeave(EventArgs e)
    {
        this.Invalidate(true);
        base.OnMouseLeave(e);
    }

    public static Size MeasureTextBox(string text, Font font, bool border)
    {
        Size preferredSize;
        using (TextBox textBox = new TextBox())
        {
            textBox.Font = font;
            textBox.Text = text;
            if (border)
            {
                textBox.BorderStyle = BorderStyle.Fixed3D;
            }
            else
            {
                textBox.BorderStyle = BorderStyle.None;
            }
            preferredSize = textBox.PreferredSize;
            // Null or empty text gets a fixed width of 24 px, while the height still comes from
            // the font and border style.
            if (text == null || text.Length <= 0)
            {
                preferredSize.Width = 24;
            }
        }
        return preferredSize;
    }
}
