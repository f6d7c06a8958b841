/*
 * Design-time drop-down list for picking an Icon value through an IconEditor, owner-drawing the
 * current value as a small swatch followed by a label. The base UITypeEditorControl holds the
 * value, and Value narrows it to Icon. The drop-down style is pinned to a list, and Backspace or
 * Delete resets the value.
 */
using System;
using System.Windows.Forms.Design;
using C1.Util.Design;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Drawing;

namespace C1.Win.CalviNix.Design
{
    internal class IconPicker : UITypeEditorControl
    {
        /// <summary>
        /// Shared format that only centers text vertically; it is built once in the static
        /// constructor and reused by every draw.
        /// </summary>
        private static readonly StringFormat s_sf;
        private const int c_swatchWidth = 18;

        static IconPicker()
        {
            s_sf = new StringFormat();
            s_sf.LineAlignment = StringAlignment.Center;
        }

        public IconPicker() :
            base(new IconEditor(), true)
        {
            base.DropDownStyle = ComboBoxStyle.DropDownList;
        }

        /// <summary>
        /// Hides the base property from the property grid. The getter always reports DropDownList
        /// and assignments are ignored, so the style set in the constructor can't be changed
        /// through this member.
        /// </summary>
        [Browsable(false)]
        public new ComboBoxStyle DropDownStyle
        {
            get
            {
                return ComboBoxStyle.DropDownList;
            }
            set
            {
            }
        }


        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Back || e.KeyCode == Keys.Delete)
                ResetValue();
            base.OnKeyDown(e);
        }

        public Icon Value
        {
            get
            {
                // Any non-Icon value, including null, reads as null.
                if (!(base.Value is Icon))
                    return null;
                return (Icon)base.Value;
            }
            set
            {
                base.Value = value;
            }
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            // compute our swatch and text rectangles
            Icon icon = Value;
            string text = icon == null ? string.Empty : icon.GetType().Name;
            // The swatch is at most 18 pixels wide and one pixel shorter than the item; with a
            // 100-pixel item it is 18 wide and the label starts at X+19.
            Rectangle swr = new Rectangle(e.Bounds.X, e.Bounds.Y, Math.Min(e.Bounds.Width, c_swatchWidth),
                e.Bounds.Height - 1);
            Rectangle tr = new Rectangle(swr.Right + 1, e.Bounds.Y,
                e.Bounds.Width - swr.Width, e.Bounds.Height);

            
            // erase the background
            using (SolidBrush brush = new SolidBrush(e.BackColor))
            using (SolidBrush fbrush = new SolidBrush(e.ForeColor))
            using (Pen pen = new Pen(e.ForeColor))
            {
                e.Graphics.FillRectangle(brush, e.Bounds);
                // The swatch is filled white before the icon is drawn, and an empty white box with
                // a border is left when there is no icon.
                e.Graphics.FillRectangle(Brushes.White, swr);
                if (icon != null)
                    e.Graphics.DrawIcon(icon, swr);
                e.Graphics.DrawRectangle(pen, swr);
                e.Graphics.DrawString(text, Font, fbrush, tr, s_sf);
            }
        }

    }
}
