/*
 * A check button that is one of a mutually exclusive group made of its RadioButtonElement siblings
 * under the same parent. Static helpers draw themed radio glyph bitmaps.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace C1.Framework
{
	public class RadioButtonElement : CheckButtonElement
	{
        public RadioButtonElement(Style style, params object[] content)
            : base(style, content)
        {
        }

        public RadioButtonElement(Style style)
            : this(style, null)
        {
        }

        public RadioButtonElement(params object[] content)
            : this(null, content)
        {
        }

        public RadioButtonElement()
            : this(null, null)
        {
        }

        #region event

        protected override void OnCheckedChanged()
        {
            base.OnCheckedChanged();
            // checking a radio button causes all other radio buttons in the same group to uncheck
			if ( this.Checked && this.Parent != null && this.Parent.HasChildren )
            {
                // Unchecking a sibling runs that sibling's OnCheckedChanged, which stops at once
                // because its Checked is now false. Assigning true to this element changes
                // nothing. Children that are not radio buttons are skipped.
                foreach (Element element in this.Parent.Children)
                {
                    RadioButtonElement elm = element as RadioButtonElement;
                    if (elm != null)
                    {
                        elm.Checked = (elm == this);
                    }
                }
            }
        }

        #endregion

        #region Static overloaded methods

        public static Image GetRadioImage(bool isChecked)
        {
            return GetImage((isChecked) ? RadioButtonState.CheckedNormal : RadioButtonState.UncheckedNormal);
        }

        /// <summary>
        /// Measures the themed glyph for the state and draws it at the origin of a bitmap of
        /// exactly that size. The caller owns the bitmap.
        /// </summary>
        public static Image GetImage(RadioButtonState state = RadioButtonState.CheckedNormal)
		{
			using (var g = Graphics.FromHwnd(IntPtr.Zero))
			{
				var sz = RadioButtonRenderer.GetGlyphSize(g, state);
				var bmp = new Bitmap(sz.Width, sz.Height);
				using (var g2 = Graphics.FromImage(bmp))
				{
					RadioButtonRenderer.DrawRadioButton(g2, Point.Empty, state);
				}
				return bmp;
			}
		}
        #endregion
	}
}
