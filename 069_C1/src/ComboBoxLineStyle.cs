/*
 * Owner-drawn combo boxes for picking a line pattern, a line width or a symbol shape, each showing
 * a sample of the choice. LineStyleComboBase draws the list items and the closed box with a pen
 * from the abstract CreatePen. Subclasses build that pen from either a list item or the current
 * value sel, while comboBox, sel and AddItems come through IBindable. The pattern and symbol boxes
 * also set their caption to a localized word saying whether anything is chosen.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Win.DorviRo;

abstract internal class LineStyleComboBase : IBindable
{
    public LineStyleComboBase()
    {
        comboBox.DrawMode = DrawMode.OwnerDrawFixed;
        comboBox.DrawItem += new DrawItemEventHandler(OnDrawItem);
    }

    private void OnDrawItem(object sender, DrawItemEventArgs e)
    {
        e.DrawBackground();
        SolidBrush b = new SolidBrush(e.ForeColor);
        // CreatePen returns null for a choice that has no line, in which case only the text is
        // drawn.
        Pen pen = CreatePen(e.ForeColor, e.Index);
        if (pen != null)
        {
            int y = e.Bounds.Y + e.Bounds.Height / 2;
            // The sample runs from 2 px inside the item to the fixed x of 30, and the text starts
            // 34 px in, just after it.
            e.Graphics.DrawLine(pen, e.Bounds.X + 2, y, 30, y);
            pen.Dispose();
        }

        if (e.Index >= 0)
            e.Graphics.DrawString(comboBox.Items[e.Index].ToString(), e.Font, b, e.Bounds.X + 34, e.Bounds.Y);
        b.Dispose();
        if (e.State == DrawItemState.Selected)
        {
            e.DrawFocusRectangle();
        }
    }

    protected override void OnPaint(PaintEventArgs pe)
    {
        base.OnPaint (pe);
        // Index -1 tells CreatePen to use the current value sel instead of a list item; the sample
        // is a 30 px line ending 21 px before the right edge.
        Pen pen = CreatePen(this.ForeColor, -1);
        if (pen != null)
        {
            int y = this.ClientRectangle.Y + this.ClientRectangle.Height / 2;
            pe.Graphics.DrawLine(pen, this.ClientRectangle.Right - 51, y, this.ClientRectangle.Right - 21, y);
            pen.Dispose();
        }
    }

    abstract protected Pen CreatePen(Color color, int index);
}

internal class LinePatternComboBox : LineStyleComboBase
{
    static string NoLine;
    static string Line;

    public LinePatternComboBox()
    {
        // The localized captions are static and are loaded by the first instance only.
        if (NoLine == null)
        {
            NoLine = C1.Util.Localization.LocalizationManager.GetString("No line");
            Line = C1.Util.Localization.LocalizationManager.GetString("Line");
        }
        this.AddItems(Enum.GetValues(typeof(C1.Win.DorviRo.LinePatternEnum)));
        comboBox.SelectedIndex = 0;
    }

    protected override Pen CreatePen(Color color, int index)
    {
        C1.Win.DorviRo.LinePatternEnum pattern = C1.Win.DorviRo.LinePatternEnum.None;
        if (index == -1)
        {
            if (sel != null)
                pattern = (LinePatternEnum)sel;
        }
        else
        {
            pattern = (C1.Win.DorviRo.LinePatternEnum)comboBox.Items[index];
        }

        if (pattern != C1.Win.DorviRo.LinePatternEnum.None)
        {
            Pen p = new Pen(color, 2);
            // The pattern's numeric value is used directly as a DashStyle.
            p.DashStyle = (DashStyle)pattern;
            return p;
        }
        return null;
    }

    protected override void OnPaint(PaintEventArgs pe)
    {
        if (comboBox.SelectedItem != null)
        {
            C1.Win.DorviRo.LinePatternEnum pattern = (C1.Win.DorviRo.LinePatternEnum)comboBox.SelectedItem;

            if (pattern == C1.Win.DorviRo.LinePatternEnum.None)
                this.Text = NoLine;
            else
                this.Text = Line;
        }
        base.OnPaint (pe);
    }
}

internal class LineWidthComboBox : LineStyleComboBase
{
    public LineWidthComboBox()
    {
        // Offers widths of 1 to 10 px and starts on 1.
        this.AddItems(new int[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10});
        comboBox.SelectedIndex = 0;
    }

    protected override Pen CreatePen(Color color, int thickness)
    {
        int nt  = 0;
        if (thickness == -1)
        {
            // With no current value, the width stays 0.
            if (sel != null)
                nt = (int)sel;
        }
        else
        {
            nt = (int)comboBox.Items[thickness];
        }

        Pen p = new Pen(color, nt);
        return p;
    }
}

internal class SymbolShapeComboBox : IBindable
{

    static string NoSymbol;
    static string Symbol;

    public SymbolShapeComboBox()
    {
        if (NoSymbol == null)
        {
            NoSymbol = C1.Util.Localization.LocalizationManager.GetString("No symbol");
            Symbol = C1.Util.Localization.LocalizationManager.GetString("Symbol");
        }

        this.AddItems(Enum.GetValues(typeof(C1.Win.DorviRo.SymbolShapeEnum)));
        comboBox.DrawItem += new DrawItemEventHandler(OnDrawItem);
    }

    private void OnDrawItem(object sender, DrawItemEventArgs e)
    {
    }

    protected override void OnPaint(PaintEventArgs pe)
    {
        C1.Win.DorviRo.SymbolShapeEnum shape = C1.Win.DorviRo.SymbolShapeEnum.None;
        if (comboBox.SelectedItem != null)
        {
            shape = (C1.Win.DorviRo.SymbolShapeEnum)comboBox.SelectedItem;
            if (shape == SymbolShapeEnum.None)
                this.Text = NoSymbol;
            else
                this.Text = Symbol;
        }
        base.OnPaint (pe);
        if (comboBox.SelectedItem == null)
            return;

        // The symbol is centred 36 px left of the right edge at size 7 in the fore color. It is
        // drawn after the base paint so that it lies on top.
        int x = this.ClientRectangle.Right - 36;
        int y = this.ClientRectangle.Y + this.ClientRectangle.Height / 2;

        if (shape != SymbolShapeEnum.None)
        {
            // The shape is cast by numeric value to the DorviRoBase enum.
            SymbolRenderer symbol = new SymbolRenderer((C1.Win.DorviRoBase.SymbolShapeEnum)shape, this.ForeColor, 7);
            symbol.RenderAt(pe.Graphics, new Point(x, y));
            symbol.ReleaseResources();
        }
    }
}
