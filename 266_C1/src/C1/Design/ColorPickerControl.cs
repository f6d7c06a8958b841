/*
 * Presents a color choice as a non-editable combo box that owner-draws its single item as the
 * control's text followed by a swatch of the current Color. A click opens a ColorPickerForm just
 * below the control, seeded with the current color. When that form closes, its color is copied
 * back into Color, which repaints the control, and the drop-down closed notification is raised.
 * Clicking while the form is still open closes it instead of opening another.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Design
{
    [ToolboxItem(false)]
    public class ColorPickerControl : System.Windows.Forms.ComboBox
    {
        /// <summary>
        /// Last picker form opened; it stays referenced after it closes and is replaced on the next
        /// click that opens one.
        /// </summary>
        private ColorPickerForm _frm;
        private Color _color = Color.Transparent;
        private System.ComponentModel.IContainer components;

        public ColorPickerControl()
		{
            // A drop-down list style keeps the text from being edited and lets OnDrawItem paint
            // the edit area.
            this.DropDownStyle = ComboBoxStyle.DropDownList;
            DrawMode = DrawMode.OwnerDrawVariable;
            // One item holding the text is added and selected so the edit area has an item to
            // draw.
            this.Items.Add(Text);
            this.SelectedIndex = 0;
        }

        protected override void OnMeasureItem(MeasureItemEventArgs e)
        {
            if (e.Index > -1)
            {
                string strElem = Text;
                Graphics g = this.CreateGraphics();
                // Item height follows the text height, and the width is never less than the
                // control width.
                e.ItemHeight = (int)g.MeasureString(this.Text, this.Font).Height;
                e.ItemWidth = Math.Max((int)g.MeasureString(this.Text, this.Font).Width, this.Width);
            }
            base.OnMeasureItem(e);
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            // Only the edit-area drawing is handled here; list entries fall through to the base
            // drawing.
            if( e.Index > -1 && (e.State & DrawItemState.ComboBoxEdit) != 0)
            {
                SolidBrush brush = null;
                SolidBrush txtBrush = null;
                brush = new SolidBrush(SystemColors.Window);
                txtBrush = new SolidBrush(SystemColors.WindowText);
                e.Graphics.FillRectangle(brush, e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height);
                e.Graphics.DrawString(Text, Font, txtBrush, e.Bounds.X, e.Bounds.Y);
                brush.Dispose();
                txtBrush.Dispose();

                // With text present the swatch begins after the text width plus a 4-pixel gap,
                // otherwise 1 pixel in, so a 30-pixel-wide text puts it 35 pixels from the left
                // edge.
                int indBoxLoc = 1;
                    
                if(Text.Length > 0)
                    indBoxLoc += (int)e.Graphics.MeasureString(this.Text, this.Font).Width + 4;

                brush = new SolidBrush(this.Color);

                Rectangle rcIndBox = e.Bounds;
                rcIndBox.X += indBoxLoc;
                rcIndBox.Width -= indBoxLoc;

                ControlPaint.DrawFocusRectangle(e.Graphics, rcIndBox);
                // The swatch is filled 1 pixel inside the focus rectangle so that outline stays
                // visible around it.
                rcIndBox.Inflate(-1, -1);
                e.Graphics.FillRectangle(brush, rcIndBox);
                brush.Dispose();
            }
            base.OnDrawItem(e);
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (_frm != null && _frm.Visible)
            {
                _frm.Close();
                return;
            }
            _frm = new ColorPickerForm();
            _frm.Color = Color;
            Rectangle rc = ClientRectangle;
            rc = this.Bounds;
            // Bounds is in the parent's client coordinates, so the parent converts it to screen
            // coordinates to place the form directly below the control at the same width.
            rc = this.Parent.RectangleToScreen(rc);
            _frm.Location = new Point(rc.X, rc.Y + rc.Height);
            _frm.Width = rc.Width;
            _frm.FormClosed += new FormClosedEventHandler(_frm_FormClosed);
            _frm.Show();
        }

        private void _frm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The handler is added for each new form, so it is removed here before the color is
            // read back.
            _frm.FormClosed -= new FormClosedEventHandler(_frm_FormClosed);
            Color = _frm.Color;
            // Setting Color above already invalidates the control; this raises the drop-down
            // closed notification for listeners.
            OnDropDownClosed(EventArgs.Empty);
        }

        public Color Color
        {
            get { return _color; }
            set
            {
                _color = value;
                Invalidate();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
