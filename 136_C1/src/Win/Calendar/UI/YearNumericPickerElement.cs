namespace C1.Win.Calendar.UI
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    using C1.Framework;

    /// <summary>
    /// Year selecting element with numeric edit.
    /// </summary>
    internal class YearNumericPickerElement : RowPanel, IDisposable, IDatePicker
    {
        /// <summary>
        /// Text element for provide edit mode.
        /// </summary>
        private class TextButtonElement : TextElement
        {
            #region Fields
            /// <summary>
            /// Owner - Year picker.
            /// </summary>
            protected YearNumericPickerElement _owner;
            #endregion

            #region Methods
            /// <summary>
            /// Constructor.
            /// </summary>
            /// <param name="owner">Year picker.</param>
            internal TextButtonElement(YearNumericPickerElement owner)
                : base()
            {
                // These margins and the font padding line the text up with the neighbouring
                // list-picker titles.
                this.Style = new Style();
                this.Style.Margins = new Thickness(0, 4, 0, 3);
                this.Style.FontPadding = true;
                this.HitTestable = true;
                this._owner = owner;
            }

            /// <summary>
            /// Handler mouse down event for starting edit.
            /// </summary>
            /// <param name="e">Event arguments.</param>
            public override void OnMouseDown(MouseEventArgs e)
            {
                if (e.Button == MouseButtons.Left && this._owner.Owner.TitleNavigation)
                {
                    this._owner.StartEdit();
                }
            }
            #endregion
        }

        #region Fields
        /// <summary>
        /// Textbox element.
        /// </summary>
        private TextButtonElement _textElement;

        /// <summary>
        /// Editor element.
        /// </summary>
        private NumericElement _numericElement;
        #endregion

        #region Methods
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="month">Month for calculate title.</param>
        /// <param name="owner">Calendar element.</param>
        public YearNumericPickerElement(DateTime month, CalendarElement owner)
            : base()
        {
            this.HitTestable = true;
            this.Focusable = true;
            this.ShowFocusRectangle = false;
            this.Owner = owner;
            // The numeric editor is bounded by the era's year range, so committed years stay
            // inside the era.
            this.Min = owner.ViewModel.GetMinYearOfEra(month);
            this.Max = owner.ViewModel.GetMaxYearOfEra(month);
            this._numericElement = new NumericElement(owner, this.Min, this.Max);
            this._numericElement.FinishedEdit += new CancelEventHandler(NumericElement_FinishedEdit);
            // The text element and the editor are mutually exclusive: the visible one shows the
            // mode, and IsEditing reads the editor's visibility.
            this._numericElement.Visible = false;
            this.Children.Add(this._numericElement);
            this._textElement = new TextButtonElement(this);
            this.Children.Add(this._textElement);
            this.Value = owner.ViewModel.GetYear(month);
            UpdateText();
        }

        /// <summary>
        /// Dispose element.
        /// </summary>
        public void Dispose()
        {
            // Only unhooks the event and drops the reference; the element stays in Children.
            if (this._numericElement != null)
            {
                this._numericElement.FinishedEdit -= new CancelEventHandler(NumericElement_FinishedEdit);
                this._numericElement = null;
            }
        }

        /// <summary>
        /// Finish edit numeric and return text.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event arguments.</param>
        private void NumericElement_FinishedEdit(object sender, CancelEventArgs e)
        {
            this.FinishEdit(e.Cancel);
        }

        /// <summary>
        /// Handler trigered when the edit was finished.
        /// </summary>
        public event EventHandler EndEdit;

        /// <summary>
        /// Invoke EndEdit event.
        /// </summary>
        protected void OnEndEdit()
        {
            if (this.EndEdit != null) this.EndEdit(this, EventArgs.Empty);
        }
        #endregion

        /// <summary>
        /// Calendar element.
        /// </summary>
        protected CalendarElement Owner { get; private set; }

        #region IDatePicker members

        /// <summary>
        /// Is true when edit is in process.
        /// </summary>
        public bool IsEditing
        {
            get { return this._numericElement.Visible; }
        }

        /// <summary>
        /// Return selected value.
        /// </summary>
        public int Value { get; private set; }

        /// <summary>
        /// Finish edit element.
        /// </summary>
        /// <param name="cancel">Save changes or not.</param>
        public void FinishEdit(bool cancel)
        {
            // Calls made outside edit mode do nothing, which makes repeated calls from lost focus
            // or the owner harmless.
            if (!this.IsEditing) return;

            int value = this._numericElement.Value;
            if (!cancel)
                this._textElement.Text = value.ToString();
            else
                this._numericElement.Value = this.Value;
            this._numericElement.Visible = false;
            this._textElement.Visible = true;
            // EndEdit fires only for a committed change; committing the same year just restores
            // the text.
            if (value != Value && !cancel)
            {
                this.Value = value;
                this.UpdateText();
                this.OnEndEdit();
            }
        }
        #endregion

        /// <summary>
        /// Start edit element.
        /// </summary>
        internal void StartEdit()
        {
            if (this.Owner.TitleNavigation)
            {
                // Closes any other title editor first, so only one title is edited at a time.
                this.Owner.FinishEdit(false);
                this._numericElement.ApplyStyle(Owner.Theme);
                // The extra 24 pixels leave room for the 15-pixel spin panel and the borders
                // beside the year text.
                this._numericElement.Width = this._textElement.Width + 24;
                this._numericElement.Value = this.Value;
                this._textElement.Visible = false;
                this._numericElement.Visible = true;
            }
        }

        /// <summary>
        /// Return date with selected year.
        /// </summary>
        /// <returns>Selected month.</returns>
        public DateTime GetCurrentMonth()
        {
            return this.Owner.ViewModel.ChangeYear(this.Owner.ViewModel.CurrentMonth, this.Value);
        }

        #region Protected methods
        /// <summary>
        /// Finish edit on lost focus.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        public override void OnLostFocus(EventArgs e)
        {
            // Losing focus commits rather than cancels the edit.
            if (this.Owner.TitleNavigation)
            {
                this.FinishEdit(false);
            }
        }
        #endregion

        #region Vars
        /// <summary>
        /// Minimal year.
        /// </summary>
        protected int Min { get; set; }

        /// <summary>
        /// Maximal year.
        /// </summary>
        protected int Max { get; set; }

        #endregion

        #region Privat methods
        /// <summary>
        /// Refresh textbox.
        /// </summary>
        private void UpdateText()
        {
            this._textElement.Text = this.Value.ToString();
        }
        #endregion
    }
}
