/*
 * Integer editor used for typing a year: a text box fills the element, with up and down spin
 * buttons docked on the right. Keystrokes other than digits and Backspace are blocked, and the
 * spin buttons step the value within [min, max]. Enter, Escape and FinishEdit raise FinishedEdit,
 * with Cancel set when the edit is discarded or the value is out of range. Styles are computed on
 * demand in UpdateStyle from the calendar theme, chosen by each style's name.
 */
namespace C1.Win.Calendar.UI
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    using C1.Framework;
    using System.Globalization;

    internal class NumericElement : DockPanel
    {
        public NumericElement(CalendarElement calendar, int min, int max)
        {
            this._minValue = min;
            this._maxValue = max;
            this._calendarElement = calendar;
            // Two rows and one column: the up button sits on top, the down button below, in a
            // 15-pixel-wide column with a left border against the text box.
            this._spinPanel = new GridPanel(2, 1);
            this._spinPanel.Style = new Style(this._spinPanel);
            this._spinPanel.Style.Name = "SpinPanel";
            this._spinPanel.Style.Border = new Thickness(1, 0, 0, 0);

            this._spinUpButton = new ArrowButtonElement("NumericArrowUp");
            this._spinUpButton.Style.Border = new Thickness(0, 0, 0, 1);

            this._spinDownButton = new ArrowButtonElement("NumericArrowDown");
            this._spinDownButton.Style.Border = new Thickness(0, 1, 0, 0);

            this._textBoxElement = new NumericBox();

            this._spinPanel.Rows[0].Children.Add(this._spinUpButton);
            this._spinPanel.Rows[1].Children.Add(this._spinDownButton);
            this._spinPanel.Columns[0].Width = 15;
            this.AddChild(this._spinPanel, DockStyle.Right);
            this.AddChild(this._textBoxElement, DockStyle.Fill);

            this._spinDownButton.Click += new EventHandler(this.spinDownButton_Click);
            this._spinUpButton.Click += new EventHandler(this.spinUpButton_Click);

            this._textBox = this._textBoxElement.TextBox;
            this._textBox.KeyDown += new KeyEventHandler(TextBox_KeyDown);
            this._textBox.KeyPress += new KeyPressEventHandler(TextBox_KeyPress);

            this.Style = new Style(this);
            this.Style.Name = "NumericElement";
            this.Style.Border = new Thickness(1);
            this.Style.BorderColor = System.Drawing.Color.Black;
        }

        #region Events
        public event CancelEventHandler FinishedEdit;
        protected void OnFinishedEdit(CancelEventArgs e)
        {
            if (this.FinishedEdit != null) this.FinishedEdit(this, e);
        }
        #endregion

        #region Internal methods
        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // The flag is reset on every key down and read by the KeyPress that follows, which is
            // where the typed character is actually suppressed.
            nonNumberEntered = false;
            switch (e.KeyData)
            {
                // Enter checks the range before accepting; Escape always cancels without reading
                // the value.
                case Keys.Enter:
                    this.FinishEdit(false);
                    break;
                case Keys.Escape:
                    this.OnFinishedEdit(new CancelEventArgs { Cancel = true }); 
                    break;
                default:
                    // Delete and the arrow keys also set the flag, but they raise no KeyPress
                    // character, so they still act in the text box.
                    if ((e.KeyCode < Keys.D0 || e.KeyCode > Keys.D9)
                        && (e.KeyCode < Keys.NumPad0 || e.KeyCode > Keys.NumPad9)
                        && e.KeyCode != Keys.Back)
                    {
                        nonNumberEntered = true;
                    }
                    break;
            }
            // With Shift held, digit keys are blocked too, since Shift with a number key produces
            // a symbol.
            if (Control.ModifierKeys == Keys.Shift)
            {
                nonNumberEntered = true;
            }
        }

        private void TextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (nonNumberEntered)
            {
                e.Handled = true;
            }
        }

        private void spinUpButton_Click(object sender, EventArgs e)
        {
            // Reading Value first rewrites empty or invalid text to the minimum, so one click on
            // empty text with min 1990 gives 1991. The button does nothing at the maximum.
            if (this.Value < this._maxValue) this.Value++;
        }

        private void spinDownButton_Click(object sender, EventArgs e)
        {
            if (this.Value > this._minValue) this.Value--;
        }
        #endregion

        #region Public methods
        public void FinishEdit(bool cancel)
        {
            int value = this.Value;
            // Out-of-range values force Cancel to true whatever the argument, so a listener never
            // receives an accepted value outside [min, max]; typing 99 with min 1990 is cancelled.
            if (value < this._minValue || value > _maxValue)
                this.OnFinishedEdit(new CancelEventArgs { Cancel = true });
            else
                this.OnFinishedEdit(new CancelEventArgs { Cancel = cancel });
        }
        #endregion

        #region Public properties
        /// <summary>
        /// The getter has a side effect: empty text is replaced with the minimum before parsing.
        /// Text that is not an integer or overflows Int32 is also replaced with the minimum.
        /// </summary>
        public int Value
        {
            get
            {
                if (string.IsNullOrEmpty(this._textBoxElement.TextBox.Text))
                    this._textBoxElement.TextBox.Text = this._minValue.ToString();
                int result;
                if (!int.TryParse(this._textBoxElement.TextBox.Text, out result))
                {
                    result = this._minValue;
                    this._textBoxElement.TextBox.Text = result.ToString();
                }
                return result;
            }

            set { this._textBoxElement.TextBox.Text = value.ToString(); }
        }
        #endregion

        public void SelectAll()
        {
            this._textBox.SelectAll();
        }

        public void ApplyStyle(CalendarTheme theme)
        {
            // Only the text box font follows the theme here; colors and borders are set in
            // UpdateStyle.
            this._textBoxElement.Style.Font = theme.Titles.Month.Font;
        }

        protected CalendarElement Owner
        {
            get { return this._calendarElement; }
        }

        /// <summary>
        /// Returns true when a style name is handled here; otherwise the base decides. Within each
        /// branch, later hot and pressed checks overwrite earlier settings.
        /// </summary>
        protected override bool UpdateStyle(DynamicStyle ds, Element targetElement)
        {
            CalendarTheme theme = this._calendarElement.Theme;
            Style buttonStyle = theme.Button.Style;
            Style textBoxStyle = theme.TextBox.Style;

            if (ds.Name == "SpinPanel")
            {
                ds.Border = new Thickness(1, 0, 0, 0);
                // Hovering the element sets the normal button border, and hovering either spin
                // button then replaces it with the hot border.
                if (IsHot)
                {
                    ds.BorderBrush = buttonStyle.BorderBrush;
                }
                if (this._spinUpButton.IsHot || this._spinDownButton.IsHot)
                {
                    ds.BorderBrush = buttonStyle.Hot.BorderBrush;
                }
                return true;
            }
            // The arrow image is re-tinted on every call with the button's fore color. The pressed
            // check runs last, so pressed colors win over hot ones.
            if (ds.Name == "NumerickArrow")
            {
                ArrowButtonElement arrowButton = (ArrowButtonElement)targetElement;
                ds.BackImage = this._calendarElement.GetArrowImage(arrowButton.ArrowName, buttonStyle.ForeColor);
                // Only the down arrow gets a top border, which matches the separator set in the
                // constructor.
                if (arrowButton.ArrowName == "NumericArrowDown") ds.Border = new Thickness(0, 1, 0, 0);
                if (IsHot)
                {
                    ds.BorderBrush = buttonStyle.BorderBrush;
                }
                if (this._spinUpButton.IsHot || this._spinDownButton.IsHot)
                {
                    ds.BorderBrush = buttonStyle.Hot.BorderBrush;
                }
                if (arrowButton.IsHot)
                {
                    ds.BackBrushProvider = buttonStyle.BackBrushProvider;
                    ds.BackImage = this._calendarElement.GetArrowImage(arrowButton.ArrowName, buttonStyle.Hot.ForeColor);
                }
                if (arrowButton.IsPressed)
                {
                    ds.BackBrushProvider = buttonStyle.HotPressed.BackBrushProvider;
                    ds.BackImage = this._calendarElement.GetArrowImage(arrowButton.ArrowName, buttonStyle.HotPressed.ForeColor);
                }
                return true;
            }
            if (ds.Name == "NumericElement")
            {
                // The outer box takes the text box colors with a 1-pixel border, and on hover the
                // border switches to the text box's hot brush.
                ds.ForeColor = textBoxStyle.ForeColor;
                ds.Border = new Thickness(1);
                ds.BorderBrush = textBoxStyle.BorderBrush;
                ds.BackBrushProvider = textBoxStyle.BackBrushProvider;
                if (IsHot)
                {
                    ds.BorderBrush = textBoxStyle.Hot.BorderBrush;
                }
                return true;
            }
            return base.UpdateStyle(ds, targetElement);
        }

        #region Fields
        private int _maxValue;
        private int _minValue;
        /// <summary>
        /// Set by KeyDown and read by KeyPress to swallow the character that was typed.
        /// </summary>
        private bool nonNumberEntered = false;

        private NumericBox _textBoxElement;
        private GridPanel _spinPanel;
        private ArrowButtonElement _spinUpButton;
        private ArrowButtonElement _spinDownButton;
        private CalendarElement _calendarElement;
        private TextBox _textBox;
        #endregion
    }
}
