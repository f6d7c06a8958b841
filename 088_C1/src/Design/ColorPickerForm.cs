// Written from its caller (C1.Design.ColorPickerControl): the drop-down window of the colour combo box, a palette of
// the known colours; a click picks one and closes the window, Escape or leaving it keeps the colour.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Design
{
    internal class ColorPickerForm : Form
    {
        const int Cell = 16, Columns = 8;
        readonly List<Color> _colors = new List<Color>();

        internal ColorPickerForm()
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            KeyPreview = true;
            foreach (KnownColor k in Enum.GetValues(typeof(KnownColor)))
            {
                Color c = Color.FromKnownColor(k);
                if (!c.IsSystemColor && c.A == 255)
                    _colors.Add(c);
            }
            ClientSize = new Size(Columns * Cell + 2, (_colors.Count + Columns - 1) / Columns * Cell + 2);
            DoubleBuffered = true;
        }

        public Color Color { get; set; }

        Rectangle CellRect(int i)
        {
            return new Rectangle(1 + i % Columns * Cell, 1 + i / Columns * Cell, Cell, Cell);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            for (int i = 0; i < _colors.Count; i++)
            {
                Rectangle r = CellRect(i);
                r.Inflate(-2, -2);
                using (SolidBrush b = new SolidBrush(_colors[i]))
                    e.Graphics.FillRectangle(b, r);
                e.Graphics.DrawRectangle(_colors[i] == Color ? Pens.Black : SystemPens.ControlDark, r);
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            for (int i = 0; i < _colors.Count; i++)
            {
                if (CellRect(i).Contains(e.Location))
                {
                    Color = _colors[i];
                    Close();
                    return;
                }
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Escape)
                Close();
        }

        protected override void OnDeactivate(EventArgs e)
        {
            base.OnDeactivate(e);
            if (Visible)
                Close();
        }
    }

    /// <summary>
    /// The colour combo box of the style editor (written from its callers in StyleEditorControl): the framework's
    /// colour combo box, whose colour it gives as SelectedColor.
    /// </summary>
    internal class ColorPicker : ColorPickerControl
    {
        public Color SelectedColor
        {
            get { return Color; }
            set { Color = value; }
        }
    }
}
