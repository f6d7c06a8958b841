/*
 * Shows one Icon value in a combo box that is locked to a drop-down list and backed by an
 * IconEditor. Backspace or Delete clears the value. The box is owner-drawn as a white swatch
 * holding the icon, followed by the name of the value's runtime type.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

namespace C1.Win.Design.Client.Editors.Common
{
    public class IconPicker : PickerBase<Icon>
    {
        /// <summary>
        /// Centers the label text vertically. It is built once in the static constructor and shared
        /// by all instances.
        /// </summary>
        private static readonly StringFormat s_sf;
        private const int c_swatchWidth = 18;

        static IconPicker()
        {
            s_sf = new StringFormat();
            s_sf.LineAlignment = StringAlignment.Center;
        }

        public IconPicker() : base(new IconEditor(), true)
        {
            base.DropDownStyle = ComboBoxStyle.DropDownList;
        }

        [Browsable(false)]
        public new ComboBoxStyle DropDownStyle
        {
            get { return ComboBoxStyle.DropDownList; }
            // Assignments are ignored, so the style stays a drop-down list. The base property is
            // set in the constructor.
            set { }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Back || e.KeyCode == Keys.Delete)
            {
                // Runs before the base handler sees the key.
                ResetValue();
            }
            base.OnKeyDown(e);
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            Icon v = this.Value;
            // A null value draws an empty label and a blank swatch.
            string typeName = v == null ? string.Empty : v.GetType().Name;
            // The swatch is at most 18 pixels wide. For example, 100x20 bounds give an 18x19
            // swatch, one pixel short so its outline stays inside the item. The label then starts
            // at x+19 with width 82.
            Rectangle swatchRect = new Rectangle(e.Bounds.X, e.Bounds.Y, Math.Min(e.Bounds.Width, IconPicker.c_swatchWidth), e.Bounds.Height - 1);
            Rectangle r = new Rectangle(swatchRect.Right + 1, e.Bounds.Y, e.Bounds.Width - swatchRect.Width, e.Bounds.Height);

            using (SolidBrush bb = new SolidBrush(e.BackColor))
            using (SolidBrush fb = new SolidBrush(e.ForeColor))
            using (Pen p = new Pen(e.ForeColor))
            {
                e.Graphics.FillRectangle(bb, e.Bounds);
                e.Graphics.FillRectangle(Brushes.White, swatchRect);
                if (v != null)
                {
                    e.Graphics.DrawIcon(v, swatchRect);
                }
                e.Graphics.DrawRectangle(p, swatchRect);
                e.Graphics.DrawString(typeName, this.Font, fb, r, s_sf);
            }
        }
    }
}
