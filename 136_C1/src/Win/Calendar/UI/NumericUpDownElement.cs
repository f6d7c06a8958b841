namespace C1.Win.Calendar.UI {
    #region NumericUpDownElement Control

    /// <summary>
    /// Hosts a NumericUpDown inside the element tree. Setting Value outside Minimum..Maximum throws
    /// ArgumentOutOfRangeException, and reading it casts the decimal to int.
    /// </summary>
    internal class NumericUpDownElement : EditorControlHostElement {
        System.Windows.Forms.NumericUpDown _numeric;

        /// <summary>
        /// Initializes a new instance of the <see cref="NumericUpDownElement" /> class.
        /// </summary>
        /// <param name="min">The minimum value for the numeric up-down control.</param>
        /// <param name="max">The maximum value for the numeric up-down control.</param>
        public NumericUpDownElement(int min, int max) {
            // create the control
            _numeric = new System.Windows.Forms.NumericUpDown();
            _numeric.Minimum = min;
            _numeric.Maximum = max;
            Control = _numeric;
        }
        /// <summary>
        /// Gets or sets the value assigned to the numeric up-down control.
        /// </summary>
        public int Value {
            get { return (int)_numeric.Value; }
            set { _numeric.Value = value; }
        }

        /// <summary>
        /// Copies the title font and mirrors this element's right-to-left flag onto the hosted
        /// control.
        /// </summary>
        public void ApplyStyle(MonthTitleStyle style) {
            _numeric.Font = style.Font;
            _numeric.RightToLeft = RightToLeft
                ? System.Windows.Forms.RightToLeft.Yes
                : System.Windows.Forms.RightToLeft.No;
        }
    }

    #endregion
}
