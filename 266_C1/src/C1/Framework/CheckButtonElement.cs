using System;
using System.Drawing;
using System.Windows.Forms.VisualStyles;
using System.Windows.Forms;

namespace C1.Framework
{
    /// <summary>
    /// Provides an element which is a check button.
    /// </summary>
    public class CheckButtonElement : ButtonElement
    {
        CheckState checkStateValue;
        /// <summary>
        /// -1 means the element has no check-box child; any other value is the position of that
        /// child in Children.
        /// </summary>
        int checkBoxIndex = -1;

        /// <summary>
        /// Initializes a new instance of the <see cref="CheckButtonElement"/> class.
        /// </summary>
        /// <param name="style">The <see cref="FlexContainer.Style"/>
        ///  object is a container for borders and background. </param>
        /// <param name="content"> Content of the element. The image
        /// or text will be added to Cildren collection.</param>
        public CheckButtonElement(Style style, params object[] content)
           : base(style, content)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="CheckButtonElement"/> class.
        /// </summary>
        /// <param name="style">The <see cref="FlexContainer.Style"/>
        /// object is a container for borders and background. </param>
        public CheckButtonElement(Style style)
           : this(style, null)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="CheckButtonElement"/> class.
        /// </summary>
        ///<param name="content"> Content of the element. The image
        /// or text will be added to Cildren collection.</param>
        public CheckButtonElement(params object[] content)
           : this(null, content)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="CheckButtonElement"/> class.
        /// </summary>
        public CheckButtonElement()
           : this(null, null)
        { }

        /// <summary>
        /// Gets a value <see cref="FlexContainer.ImageElement"/> for check-box image.
        /// </summary>
        public Element CheckboxImageElement
        {
            get { return checkBoxIndex < 0 ? null : Children[checkBoxIndex]; }
        }

        /// <summary>
        /// Gets or sets the 'indent' value for the check-box.
        /// </summary>
        public int CheckBoxIndex
        {
            get { return checkBoxIndex; }
            // The old check-box child is removed before the new one is inserted, so the element
            // never holds two. The index is not range-checked, and a value beyond the Children
            // count is passed straight to Insert.
            set
            {
                if (checkBoxIndex != value)
                {
                    if (checkBoxIndex >= 0)
                        Children.RemoveAt(checkBoxIndex);
                    checkBoxIndex = value;
                    if (value >= 0)
                        Children.Insert(value, new CheckboxImageContent());
                }
            }
        }

        private class CheckboxImageContent : ContentElement
        {
            public override object GetValue()
            {
                // The image is read from the parent each time, so it follows the current state
                // without being stored.
                return ((CheckButtonElement)Parent).GetCheckboxImage();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the check-box is checked.
        /// </summary>
        public bool Checked
        {
            get { return CheckState != CheckState.Unchecked; }
            // Indeterminate counts as checked here. Setting true on an indeterminate box therefore
            // does nothing.
            set { if (value != Checked) CheckState = value ? CheckState.Checked : CheckState.Unchecked; }
        }

        /// <summary>
        /// Gets or sets the <see cref="System.Windows.Forms.CheckState">state</see> of th check-box.
        /// </summary>
        public CheckState CheckState
        {
            get { return checkStateValue; }
            set
            {
                if (value != checkStateValue)
                {
                    checkStateValue = value;
                    OnCheckedChanged();
                }
            }
        }

        /// <summary>
        /// Gets the check-box image.
        /// </summary>
        /// <param name="state">The <see cref="CheckBoxState"/>state of th check-box.</param>
        /// <returns>The <see cref="System.Drawing.Image"/> of the element.</returns>
        public virtual Image GetCheckboxImage(CheckBoxState state)
        {
            return null;
        }

        /// <summary>
        /// Gets the check-box image.
        /// </summary>
        protected virtual Image GetCheckboxImage()
        {
            // Builds a CheckBoxState value: unchecked states are 1 to 4 (normal, hot, pressed,
            // disabled), and adding 4 gives the matching checked state. Example: hot with the left
            // button held and checked gives 3 + 4 = 7.
            int index = 1;
            if (!IsEnabled)
                index = 4;
            else if (IsHot)
                index = (Control.MouseButtons & MouseButtons.Left) != 0 ? 3 : 2;
            if (Checked)
                index += 4;
            return this.GetCheckboxImage((CheckBoxState)index);
        }

        /// <summary>
        /// Overrides the <see cref="Element.OnMouseLeaveHover"/>
        /// method which is called when the mouse pointer leaves
        /// the bounds of the element.
        /// <param name="e">Data for an <see cref="System.EventArgs"/> event. </param>
        /// </summary>
        public override void OnMouseLeaveHover(EventArgs e)
        {
            // After the mouse leaves, the pressed look follows the checked state rather than the
            // mouse.
            IsPressed = Checked;
        }

        /// <summary>
        /// Overrides the <see cref="Visual.OnMouseUp"/> method which occures when the mouse
        /// pointer is over the element and a mouse button is released.
        /// <param name="e">Data for an <see cref="System.Windows.Forms.MouseEventArgs"/> event.</param>
        /// </summary>
        public override void OnMouseUp(MouseEventArgs e)
        {
            // IsPressed is not cleared here, unlike the base class, because OnClick sets it to the
            // new checked state.
            if (IsPressed && e.Button == System.Windows.Forms.MouseButtons.Left)
                OnClick();
        }

        /// <summary>
        /// Overrides the <see cref="Visual.OnLostFocus"/> method which is raised before the elemenet
        /// loses input focus. <param name="e">
        /// <see cref="System.EventArgs"/> containing the event data.</param>
        /// </summary>
        public override void OnLostFocus(EventArgs e)
        {
            RaiseLostFocus(e);
            IsHot = false;
        }

        /// <summary>
        /// Overrides the <see cref="Element.OnKeyUp"/> method which
        /// occures while a key is pressed and element has focus.
        /// <param name="e">Provides data for the <see cref="System.Windows.Forms.KeyEventArgs"/> event.</param>
        /// </summary>
        public override void OnKeyUp(KeyEventArgs e)
        {
            // Space toggles on key up without the base IsPressed check, and marking it handled
            // stops the base class from clicking a second time.
            if (e.KeyCode == Keys.Space && !e.Handled)
            {
                OnClick();
                e.Handled = true;
            }
            if (e.KeyCode == Keys.Escape && !e.Handled)
            {
                IsHot = false;
                e.Handled = true;
            }
            base.OnKeyUp(e);
        }

        /// <summary>
        /// Overrides the <see cref="ButtonElement.OnClick"/> method which is fired
        /// when the element is clicked.
        /// </summary>
        protected override void OnClick()
        {
            // Toggling goes through Checked, so OnCheckedChanged runs before the Click event is
            // raised.
            Checked = IsPressed = !Checked;
            base.OnClick();
        }

        /// <summary>
        /// Fires the check-box changing event. This is a method which allows
        /// to process the checked state change.
        /// </summary>
        protected virtual void OnCheckedChanged()
        {
            // Only the fully checked state shows as pressed; indeterminate does not.
            IsPressed = checkStateValue == CheckState.Checked;
            InvalidateCheckBoxIndex();
        }

        /// <summary>
        /// Overrides the <see cref="Element.OnStateChanged"/> method which
        /// fires the state changing event.
        /// <param name="oldFlags">The <see cref="ElementFlags"/>old flags of the elemenet.</param>
        /// </summary>
        protected override void OnStateChanged(ElementFlags oldFlags)
        {
            base.OnStateChanged(oldFlags);
            InvalidateCheckBoxIndex();
        }

        /// <summary>
        /// Overrides the <see cref="Visual.OnMouseDown"/> method which
        /// occures when the mouse pointer is over the element and a mouse button is pressed.
        /// <param name="e">Data for an <see cref="System.Windows.Forms.MouseEventArgs"/> event.</param>
        /// </summary>
        public override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            InvalidateCheckBoxIndex();
        }

        private void InvalidateCheckBoxIndex()
        {
            if (checkBoxIndex > -1)
                Children[checkBoxIndex].Invalidate();
        }

        /// <summary>
        /// Gets the image of the check-box.
        /// </summary>
        /// <param name="isChecked">Indicates whether the check-box is checked.</param>
        /// <returns>The <see cref="Image"/> of the instance.</returns>
        public static Image GetCheckedImage(bool isChecked)
        {
            return GetImage(isChecked ? CheckBoxState.CheckedNormal : CheckBoxState.UncheckedNormal);
        }

        /// <summary>
        /// Gets the image of the check-box.
        /// </summary>
        /// <param name="state">The state of the check-box.</param>
        /// <returns>The <see cref="Image"/> of the instance.</returns>
        public static Image GetImage(CheckBoxState state = CheckBoxState.CheckedNormal)
        {
            using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
            {
                Size sz = CheckBoxRenderer.GetGlyphSize(g, state);
                // The caller owns the returned bitmap and must dispose it.
                Image image = new Bitmap(sz.Width, sz.Height);
                using (Graphics gr = Graphics.FromImage(image))
                    CheckBoxRenderer.DrawCheckBox(gr, Point.Empty, state);
                return image;
            }
        }
    }
}
