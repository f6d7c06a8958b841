/*
 * A combo box whose edit area is owner-drawn as the Text caption followed by a swatch of Color. A
 * click opens a color picker form below the control. Closing that form, by a second click or
 * otherwise, copies its color back through Color, which repaints and raises ColorChanged, and then
 * raises DropDownClosed.
 */
using System;
using System.Windows.Forms;
using SmartAssembly.Attributes;
using System.Drawing;
using System.Drawing.Design;
using C1.Win.NormeRel.Dialogs;

namespace C1.Win.NormeRel.Internal
{
    [DoNotObfuscateType]
    internal class ColorPickerControl : ComboBox
    {
        /// <summary>
        /// The picker form currently or last shown; a second click while it is visible closes it
        /// instead of opening another.
        /// </summary>
        private DialogsColorPickerForm _colorPickerForm = null;

        /// <summary>
        /// A single item is added and selected so the combo box has an item to draw in its edit
        /// portion.
        /// </summary>
        public ColorPickerControl() { 
            DropDownStyle = ComboBoxStyle.DropDownList;
            DrawMode = DrawMode.OwnerDrawVariable;
            Items.Add(this.Text);
            SelectedIndex = 0;
        }

        /// <summary>
        /// Item height follows the caption's text height, and width is at least the control's
        /// width.
        /// </summary>
        protected override void OnMeasureItem(MeasureItemEventArgs e)
        {
            if (e.Index > -1)
            {
                Graphics g = this.CreateGraphics();
                e.ItemHeight = (int)(g.MeasureString(this.Text, this.Font).Height);
                e.ItemWidth = Math.Max((int)g.MeasureString(this.Text, this.Font).Width, this.Width);
            }

            base.OnMeasureItem(e);
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            //only draw for the combobox
            if (e.Index > -1 && (e.State & DrawItemState.ComboBoxEdit) != 0)
            {
                SolidBrush anotherBrush = null;
                SolidBrush textBrush = null;

                anotherBrush = new SolidBrush(SystemColors.Window);
                textBrush = new SolidBrush(SystemColors.WindowText);

                e.Graphics.FillRectangle(anotherBrush, e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height);
                e.Graphics.DrawString(this.Text, this.Font, textBrush, e.Bounds.X, e.Bounds.Y);
                anotherBrush.Dispose();
                textBrush.Dispose();

                // The swatch starts after the caption plus a 4-pixel gap, or at 1 pixel when Text
                // is empty; for example, a 40-pixel caption puts it 45 pixels from the left.
                int marginBefore = 1;
                if (this.Text.Length > 0)
                {
                    marginBefore += (int)e.Graphics.MeasureString(this.Text, this.Font).Width + 4;
                }
                Brush fillBrush = new SolidBrush(this.Color);
                Rectangle rect = e.Bounds;
                rect.X += marginBefore;
                rect.Width -= marginBefore;

                // The focus rectangle frames the swatch, and the color fills the area 1 pixel
                // inside it.
                ControlPaint.DrawFocusRectangle(e.Graphics, rect);
                rect.Inflate(-1, -1);
                e.Graphics.FillRectangle(fillBrush, rect);
                fillBrush.Dispose();
            }

            base.OnDrawItem(e);
        }

        
        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);

            
            // Acts as a toggle: closing the visible form runs the FormClosed handler, which
            // commits its color.
            if (_colorPickerForm != null && _colorPickerForm.Visible)
            {
                _colorPickerForm.Close();
                return;
            }
            _colorPickerForm = new DialogsColorPickerForm();
            _colorPickerForm.Color = _clr;

            // Passes the control's screen bounds, its form and the picker width; the picker is
            // placed just below the returned rectangle and takes its width.
            Rectangle rect = ComHelper.GetPositionedRectEx(Parent.RectangleToScreen(Bounds),Parent.FindForm(), _colorPickerForm.Width);

            _colorPickerForm.Location = new Point(rect.X,rect.Y+rect.Height); 
            _colorPickerForm.Width = rect.Width;
            _colorPickerForm.FormClosed += new FormClosedEventHandler(_colorPickerForm_FormClosed);
            _colorPickerForm.Show();
            
        }

        /// <summary>
        /// Unhooks itself so the closed form no longer calls back, then adopts the picked color and
        /// reports the drop-down as closed.
        /// </summary>
        void _colorPickerForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            _colorPickerForm.FormClosed -= new FormClosedEventHandler(_colorPickerForm_FormClosed);
            Color = _colorPickerForm.Color;
            OnDropDownClosed(EventArgs.Empty);
        }

        #region Color Property
        private Color _clr = Color.Transparent;
        private String _text = String.Empty;
        public event EventHandler ColorChanged;
        public Color Color
        {
            get { return _clr; }
            set
            {
                // Only a real change repaints and raises ColorChanged, so assigning the same color
                // does nothing.
                if (this._clr != value)
                {
                    this._clr = value;
                    this.Invalidate();
                    OnColorChanged(EventArgs.Empty);
                }
            }
        }
        protected void OnColorChanged(EventArgs e)
        {
            if (ColorChanged != null)
                ColorChanged(this, e);
        }
        #endregion
    }
}
