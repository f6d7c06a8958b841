/*
 * Provides a drop-down picker that edits an integer image index through a FloatieImageIndexEditor
 * and draws the current item as a square image followed by its text. The index is stored in the
 * base control's Value, where -1 means no image; that value also drives serialization and reset.
 * The image list belongs to the editor, not to this control.
 */
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using C1.Util.Design;
using System.ComponentModel;
using System.Windows.Forms.Design;

namespace C1.Win.CalviNix.Design
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class ImageIndexPicker : UITypeEditorControl
    {
        public ImageIndexPicker()
            : base(new FloatieImageIndexEditor(), true)
        {
            base.DropDownStyle = ComboBoxStyle.DropDownList;
        }

        [Browsable(false)]
        public new ComboBoxStyle DropDownStyle
        {
            get
            {
                // Always reports DropDownList and ignores writes, so the style set in the
                // constructor cannot be changed through this property.
                return ComboBoxStyle.DropDownList;
            }
            set
            {
            }
        }

        public new int Value
        {
            get
            {
                // Any non-int base value, including null, reads as -1.
                if (!(base.Value is int))
                    return -1;

                return (int)base.Value;
            }
            set
            {
                base.Value = value;
            }
        }

        public override bool ShouldSerializeValue()
        {
            // Only indexes of 0 or more are serialized, so -1 counts as the default that
            // ResetValue restores.
            return Value >= 0;
        }

        public override void ResetValue()
        {
            Value = -1;
        }

        public ImageList ImageList
        {
            get
            {
                return ((FloatieImageIndexEditor)Editor).ImageList;
            }
            set
            {
                ((FloatieImageIndexEditor)Editor).ImageList = value;
            }
        }

        protected override void OnDrawItem(System.Windows.Forms.DrawItemEventArgs e)
        {
            // compute right rectangles
            Rectangle rcImage = e.Bounds;
            Rectangle rcText = e.Bounds;
            // For Bounds 100 wide and 16 high, the image gets a 16x16 square at the left, and the
            // text starts 18 pixels in with a width of 82.
            rcImage.Width = rcImage.Height;
            rcText.Width -= rcText.Height + 2;
            rcText.X += rcText.Height + 2;

            // draw item background
            using (SolidBrush bkg = new SolidBrush(e.BackColor))
            using (SolidBrush fg = new SolidBrush(e.ForeColor))
            using (Pen fore = new Pen(e.ForeColor))
            {
                // fill background
                e.Graphics.FillRectangle(bkg, e.Bounds);

                // draw caption
                e.Graphics.DrawString(GetValueAsString(), this.Font, fg, rcText);
            }

            // draw image
            Editor.PaintValue(new PaintValueEventArgs(null, Value, e.Graphics, rcImage));
        }
    }
}
