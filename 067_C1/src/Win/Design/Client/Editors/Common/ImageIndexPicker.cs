/*
 * A picker for an integer image index whose value is edited through a FloatieImageIndexEditor
 * drop-down; negative values are not serialized, and resetting sets -1.
 */
using System.Windows.Forms;
using System.Drawing;
using C1.Win.Design.Client.Util;

namespace C1.Win.Design.Client.Editors.Common
{
	public class ImageIndexPicker : PickerBase<int>
	{
		public ImageIndexPicker()
			: base(new FloatieImageIndexEditor(), true)
		{
			base.DropDownStyle = ComboBoxStyle.DropDownList;
		}

		[System.ComponentModel.Browsable(false)]
		public new ComboBoxStyle DropDownStyle
		{
			// The style always reads as DropDownList, and assignments are ignored, so the combo
			// box cannot be made editable.
			get { return System.Windows.Forms.ComboBoxStyle.DropDownList; }
			set { }
		}

        public override bool ShouldSerializeValue()
        {
            return Value >= 0;
        }

        public override void ResetValue()
        {
            Value = -1;
        }

        public ImageList ImageList
        {
            get { return ((FloatieImageIndexEditor)Editor).ImageList; }
            set { ((FloatieImageIndexEditor)Editor).ImageList = value; }
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            Rectangle rc = e.Bounds;
            Rectangle text = e.Bounds;
            // The swatch is a square as wide as the row is high, and the text starts two pixels
            // past it; for example, a 16-pixel row gives a 16x16 swatch with text from X+18.
            rc.Width = rc.Height;
            text.Width -= text.Height + 2;
            text.X += text.Height + 2;
            using (SolidBrush backgroundBrush = new SolidBrush(e.BackColor))
            using (SolidBrush textBrush = new SolidBrush(e.ForeColor))
            using (Pen border = new Pen(e.ForeColor))
            {
                e.Graphics.FillRectangle(backgroundBrush, e.Bounds);
                e.Graphics.DrawString(GetValueAsString(), Font, textBrush, text);
            }
            // The editor paints the image for the current index into the swatch after the
            // background and text are drawn.
            Editor.PaintValue(new System.Drawing.Design.PaintValueEventArgs(null, Value, e.Graphics, rc));
        }
	}
}
