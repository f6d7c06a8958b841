using System;
using System.Drawing;
using System.Windows.Forms.VisualStyles;
using System.Windows.Forms;

namespace C1.Framework
{
    /// <summary>
    /// Provides an element which is radio button.
    /// </summary>
    public class RadioButtonElement : CheckButtonElement
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RadioButtonElement"/> class.
        /// </summary>
        /// <param name="style">The <see cref="FlexContainer.Style"/>
        /// object is a container for borders and background. </param>
        /// <param name="content"> Content of the element. The image
        /// or text will be added to Cildren collection.</param>
        public RadioButtonElement(Style style, params object[] content)
           : base(style, content)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="RadioButtonElement"/> class.
        /// </summary>
        /// <param name="style">The <see cref="FlexContainer.Style"/>
        /// object is a container for borders and background. </param>
        public RadioButtonElement(Style style)
           : this(style, null)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="RadioButtonElement"/> class.
        /// </summary>
        /// <param name="content"> Content of the element. The image
        /// or text will be added to Cildren collection.</param>
        public RadioButtonElement(params object[] content)
           : this(null, content)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="RadioButtonElement"/> class.
        /// </summary>
        public RadioButtonElement()
           : this(null, null)
        { }

        /// <summary>
        /// Overrides the <see cref="CheckButtonElement.OnCheckedChanged"/> method
        /// which is raised when element checked state changed.
        /// </summary>
        protected override void OnCheckedChanged()
        {
            base.OnCheckedChanged();
            // Checking one radio button unchecks its radio siblings. Setting true on this element
            // again is a no-op, so the loop does not recurse.
            if (Checked && Parent != null && Parent.HasChildren)
                foreach (Element e in Parent.Children)
                {
                    RadioButtonElement rb = e as RadioButtonElement;
                    if (rb != null) rb.Checked = rb == this;
                }
        }

        /// <summary>
        /// Gets the image of the radio button.
        /// </summary>
        /// <param name="isChecked">Indicates whether the radio button is checked.</param>
        /// <returns>The <see cref="Image"/> of the instance.</returns>
        public static Image GetRadioImage(bool isChecked)
        {
            return GetImage(isChecked ? RadioButtonState.CheckedNormal : RadioButtonState.UncheckedNormal);
        }


        /// <summary>
        /// Gets the image of the radio button.
        /// </summary>
        /// <param name="state">The state of the radio button.</param>
        /// <returns>The <see cref="Image"/> of the instance.</returns>
        public static Image GetImage(RadioButtonState state = RadioButtonState.CheckedNormal)
        {
            using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
            {
                Size sz = RadioButtonRenderer.GetGlyphSize(g, state);
                Image image = new Bitmap(sz.Width, sz.Height);
                using (Graphics gr = Graphics.FromImage(image))
                    RadioButtonRenderer.DrawRadioButton(gr, Point.Empty, state);
                return image;
            }
        }
    }
}
