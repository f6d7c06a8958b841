using C1.Silverlight.RichTextBox.Resources;

namespace C1.Silverlight.RichTextBox
{
    /// <summary>
    /// Represent the tool of show table gridlines.
    /// </summary>
    public class C1ShowGridlinesTool : C1ToggleButtonTool<bool>
    {
        #region ** fields
        /// <summary>
        /// One painter per tool instance, so adding and removing always refer to the same object
        /// and Contains can report the state.
        /// </summary>
        private C1GridlinesPainter _painter = new C1GridlinesPainter();
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="C1ShowGridlinesTool"/> class.
        /// </summary>
        public C1ShowGridlinesTool()
        {
            DefaultStyleKey = typeof(C1ShowGridlinesTool);
            Extensions.SetToolTip(this, C1_Silverlight_RichTextBox_Toolbar.Tools_ShowGridlines);
        }

        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="range">The range.</param>
        /// <param name="value">The value.</param>
        protected override void SetValue(Documents.C1TextRange range, bool value)
        {
            // The Contains check keeps the painter from being added twice when the button is
            // checked again.
            if (value && !RichTextBox.Painters.Contains(_painter))
            {
                RichTextBox.Painters.Add(_painter);
            }
            else if (!value)
            {
                // Removal runs whenever value is false, even if the painter was never added.
                RichTextBox.Painters.Remove(_painter);
            }
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <param name="range">The range.</param>
        /// <returns></returns>
        protected override bool GetValue(Documents.C1TextRange range)
        {
            // The state lives in the editor's painter list rather than the text range, so the
            // range argument is ignored.
            return RichTextBox.Painters.Contains(_painter);
        }

        /// <summary>
        /// Gets the checked value.
        /// </summary>
        /// <value>The checked value.</value>
        protected override bool CheckedValue
        {
            get { return true; }
        }

        /// <summary>
        /// Gets the UnChecked value.
        /// </summary>
        /// <value>The UnChecked value.</value>
        protected override bool UnCheckedValue
        {
            get { return false; }
        }
    }
}
