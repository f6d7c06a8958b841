/*
 * A drop-down-list ComboBox with one item that owner-draws its edit area as the control's text
 * followed by a swatch of Color. Instead of showing a list, a click opens a
 * ToolstripColorPickerForm below the control. When that form closes, its color is copied into
 * Color, which repaints the control and raises ColorChanged.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.NormeRel.Internal
{
    internal class ColorPickerControl : ComboBox
    {
        protected override void OnMeasureItem(MeasureItemEventArgs e)
        {
            // Item size comes from the control's text, and the width is never less than the
            // control's own width.
            if (e.Index > -1)
            {
                Graphics g = CreateGraphics();
                e.ItemHeight = (int)(g.MeasureString(this.Text, this.Font).Height);
                e.ItemWidth = Math.Max((int)(g.MeasureString(this.Text, this.Font).Width), Width);
            }
            base.OnMeasureItem(e);
        }
        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            if (e.Index > -1)
            {
                // Only the edit portion is custom-painted; other item states fall through to the
                // base drawing alone.
                if ((e.State & DrawItemState.ComboBoxEdit) != 0)
                {
                    System.Drawing.SolidBrush focusedSolidBrush = null;
                    System.Drawing.SolidBrush brush2 = null;

                    focusedSolidBrush = new SolidBrush(SystemColors.Window);
                    brush2 = new SolidBrush(SystemColors.WindowText);

                    e.Graphics.FillRectangle(focusedSolidBrush, e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height);
                    e.Graphics.DrawString(this.Text, this.Font, brush2, e.Bounds.X, e.Bounds.Y);
                    focusedSolidBrush.Dispose();
                    brush2.Dispose();

                    // The swatch starts 1 pixel in, or after the text plus a 4-pixel gap. For
                    // example, text 40 pixels wide gives start = 45. A focus rectangle frames the
                    // swatch, which is then filled 1 pixel inside it.
                    int start = 1;

                    if (this.Text.Length > 0)
                    {
                        start += (int)e.Graphics.MeasureString(this.Text, this.Font).Width + 4;
                    }

                    Brush brushColor = new SolidBrush(Color);
                    Rectangle rcColor = e.Bounds;
                    rcColor.X += start;
                    rcColor.Width -= start;
                    ControlPaint.DrawFocusRectangle(e.Graphics, rcColor);

                    rcColor.Inflate(-1, -1);
                    e.Graphics.FillRectangle(brushColor, rcColor);

                    brushColor.Dispose();
                }
            }
            base.OnDrawItem(e);
        }



        public ColorPickerControl()
        {
            this.DropDownStyle = ComboBoxStyle.DropDownList;
            this.DrawMode = DrawMode.OwnerDrawVariable;
            // Adds a single item so that SelectedIndex 0 is valid and OnDrawItem receives index 0.
            this.Items.Add(this.Text);
            this.SelectedIndex = 0;
        }

        private Color _clr = Color.Transparent;
        ToolstripColorPickerForm _colorPickerForm = null;

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);

            // A click while the picker is open closes it, and that close still commits its color
            // through FormClosed.
            if (_colorPickerForm != null && _colorPickerForm.Visible)
            {
                _colorPickerForm.Close();
            }
            else
            {
                _colorPickerForm = new ToolstripColorPickerForm();
                _colorPickerForm.Color = _clr;

                // The picker is placed just below the returned screen rectangle and given its
                // width.
                Rectangle rc = Common.GetCorrectedRectangle(this.Parent.RectangleToScreen(this.Bounds), this.Parent.FindForm() as Form, _colorPickerForm.Width);
                _colorPickerForm.Location = new Point(rc.X, rc.Y + rc.Height);
                _colorPickerForm.Width = rc.Width;

                _colorPickerForm.FormClosed += new FormClosedEventHandler(_colorPickerForm_FormClosed);

                _colorPickerForm.Show();
            }
        }

        private void _colorPickerForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Unsubscribes, commits the picked color, then raises DropDownClosed so listeners see
            // an ordinary drop-down close.
            _colorPickerForm.FormClosed -= new FormClosedEventHandler(_colorPickerForm_FormClosed);
            Color clr = _colorPickerForm.Color;
            this.Color = clr;
            this.OnDropDownClosed(EventArgs.Empty);
        }

        public Color Color
        {
            get { return _clr; }
            set
            {
                // Repaints and raises ColorChanged only on a real change.
                if (_clr != value)
                {
                    this._clr = value;
                    this.Invalidate();
                    OnColorChanged(EventArgs.Empty);
                }
            }
        }

        public event EventHandler ColorChanged;
        protected void OnColorChanged(EventArgs e)
        {
			if (ColorChanged != null) ColorChanged( this, e );
        }
    }
}
