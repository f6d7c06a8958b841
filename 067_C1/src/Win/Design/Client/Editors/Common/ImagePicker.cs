using System;
using System.Windows.Forms;
using System.Drawing;
using C1.Win.Design.Client.Util;
using System.Drawing.Design;

namespace C1.Win.Design.Client.Editors.Common
{
    public class ImagePicker : PickerBase<Image>
    {
        public ImagePicker()
            : base(new ImageEditor(), true)
        {
            base.DropDownStyle = ComboBoxStyle.DropDownList;
        }

        [System.ComponentModel.Browsable(false)]
        public new ComboBoxStyle DropDownStyle
        {
            get { return System.Windows.Forms.ComboBoxStyle.DropDownList; }
            set { }
        }

        /// <summary>
        /// Delete or Backspace clears the image to null before normal key handling.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
            {
                ResetValue();
            }
            base.OnKeyDown(e);
        }

        private static readonly StringFormat s_sf;

        const int c_swatchWidth = 18;

        /// <summary>
        /// One StringFormat is shared by all instances; it centers the type name vertically in the
        /// row.
        /// </summary>
        static ImagePicker()
        {
            s_sf = new StringFormat();
            s_sf.LineAlignment = StringAlignment.Center;
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            Image linkedImage = this.Value;
            // The label is the runtime class name of the image, empty when there is none.
            string type = linkedImage == null ? String.Empty : linkedImage.GetType().Name;
            // calc the image swatch bounds: width = c_swatchWidth; height = row height less one
            Rectangle rcLink = new Rectangle(e.Bounds.X, e.Bounds.Y, Math.Min(e.Bounds.Width, c_swatchWidth), e.Bounds.Height - 1);
            // calc the remaining rect for the image type name
            Rectangle rcText = new Rectangle(rcLink.Right + 1, e.Bounds.Y, e.Bounds.Width - rcLink.Width, e.Bounds.Height);
            // NOTE: have to draw in whole combo item - otherwise if there's odd text letterform that
            //  extends past our text bounds, it doesn't get cleaned up since the combobox doesn't redraw
            //  it's spacer area between combo item rows
            using (SolidBrush backgroundBrush = new SolidBrush(e.BackColor))
            using (SolidBrush textBrush = new SolidBrush(e.ForeColor))
            using (Pen border = new Pen(e.ForeColor))
            {
                e.Graphics.FillRectangle(backgroundBrush, e.Bounds);
                // A white ground shows behind transparent images and marks the empty state. The
                // border is drawn after the image so the image never hides it.
                e.Graphics.FillRectangle(Brushes.White, rcLink);
                if (linkedImage != null)
                    e.Graphics.DrawImage(linkedImage, rcLink);
                e.Graphics.DrawRectangle(border, rcLink);
                e.Graphics.DrawString(type, Font, textBrush, rcText, s_sf);
            }
        }
    }
}
