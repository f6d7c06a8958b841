/*
 * Builds the month title bar: previous and next arrows on opposite edges and a center panel. The
 * panel holds the era, year and month pickers plus literal text, in the order given by the caption
 * provider. The view model's period selection type and title position decide which picker classes
 * are used. Every picker's EndEdit goes to one handler, which writes that picker's date into the
 * view model's current month. IsEditing and FinishEdit fan out to all three pickers.
 */
namespace C1.Win.Calendar.UI
{
    using System.Collections.Generic;
    using System;
    using System.Windows.Forms;

    using C1.Framework;
    using C1.CalendarView;

    /// <summary>
    /// Panel with two navigation buttons on the edges and date element in the middle.
    /// </summary>
    internal class MonthNavigationElement : DockPanel
    {
        #region Fields
        /// <summary>
        /// Month picker.
        /// </summary>
        private IDatePicker _month;

        /// <summary>
        /// Year picker.
        /// </summary>
        private IDatePicker _year;

        /// <summary>
        /// Era picker.
        /// </summary>
        private IDatePicker _era;

        /// <summary>
        /// Arrow sceleton to move forward.
        /// </summary>
        private ArrowElement _arrowNext;

        /// <summary>
        /// Arrow sceleton to move backward.
        /// </summary>
        private ArrowElement _arrowPrev;

        /// <summary>
        /// Panel with elements in the center.
        /// </summary>
        private Element _pan;

        /// <summary>
        /// Now shown month.
        /// </summary>
        private DateTime _currentMonth;
        #endregion

        #region Methods
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="month">Month to display.</param>
        /// <param name="owner">Calendar element.</param>
        /// <param name="horizontal">Horizontal or vertical.</param>
        public MonthNavigationElement(CalendarElement owner, DateTime month, bool horizontal)
        {
            this.Style = new Style();
            this._currentMonth = month;
            this.Owner = owner;
            this.IsHorizontal = horizontal;

            this._arrowPrev = new ArrowElement(this, false);
            this._arrowNext = new ArrowElement(this, true);

            // Horizontal layout puts the arrows left and right around a row panel; vertical puts
            // them top and bottom around a column panel. PopulateCaption runs only after _pan
            // exists because it fills _pan's children.
            if (horizontal)
            {
                this._pan = new RowPanel();
                this._pan.Style = new Style();
                PopulateCaption();
                this.AddChild(this._arrowPrev, DockStyle.Left);
                this.AddChild(this._arrowNext, DockStyle.Right);
                this.AddChild(this._pan, DockStyle.Fill);
            }
            else
            {
                this._pan = new ColumnPanel();
                this._pan.Style = new Style();
                PopulateCaption();
                this.AddChild(this._arrowPrev, DockStyle.Top);
                this.AddChild(this._arrowNext, DockStyle.Bottom);
                this.AddChild(this._pan, DockStyle.Fill);
            }
        }

        /// <summary>
        /// Handler to update ViewModel.CurrentMonth.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event arguments.</param>
        private void DatePicker_EndEdit(object sender, EventArgs e)
        {
            // Every picker wired in PopulateCaption raises EndEdit with itself as sender, so the
            // cast always finds an IDatePicker.
            IDatePicker picker = (IDatePicker)sender;
            Owner.ViewModel.CurrentMonth = picker.GetCurrentMonth();
            // Runs after the current month is assigned, so it works from the newly chosen month.
            Owner.ViewModel.DoEnumerationSameDay(NavigationType.Far);
        }
        #endregion

        #region Public members
        /// <summary>
        /// Parent element.
        /// </summary>
        public CalendarElement Owner { get; }

        /// <summary>
        /// Change element style.
        /// </summary>
        public void UpdateStyle()
        {
            // Replaces this element's style with the theme's month-title style and copies only
            // that style's alignment onto the center panel. It then marks the element dirty before
            // restyling both arrows.
            Style st = this.Owner.Theme.Titles.Month.Style;
            this.Style = st;
            this._pan.Style.HorizontalAlignment = st.HorizontalAlignment;
            this._pan.Style.VerticalAlignment = st.VerticalAlignment;
            base.SetDirty(true);
            this._arrowNext.UpdateStyles();
            this._arrowPrev.UpdateStyles();
        }

        /// <summary>
        /// Previous button element.
        /// </summary>
        public Element ArrowPrev { get { return this._arrowPrev; } }

        /// <summary>
        /// Next button element.
        /// </summary>
        public Element ArrowNext { get { return this._arrowNext; } }

        /// <summary>
        /// Is element layouted horizontal or vertical.
        /// </summary>
        public bool IsHorizontal { get; }

        /// <summary>
        /// Is one of the titles has edit mode.
        /// </summary>
        public bool IsEditing
        {
            get {
                // Reads all three pickers, which the constructor has already created through
                // PopulateCaption. The era picker counts even when it is not added to the panel.
                return ((this._year.IsEditing) || (this._month.IsEditing)) || this._era.IsEditing;
            }
        }

        /// <summary>
        /// Finish title edit mode.
        /// </summary>
        /// <param name="cancel">Save changes or no.</param>
        public void FinishEdit(bool cancel)
        {
            // Only pickers that are editing are told to finish. A list picker closes its
            // drop-down; the numeric year picker commits or reverts the typed year.
            if (this._year.IsEditing) this._year.FinishEdit(cancel);
            if (this._month.IsEditing) this._month.FinishEdit(cancel);
            if (this._era.IsEditing) this._era.FinishEdit(cancel);
        }
        #endregion

        /// <summary>
        /// Can run again to rebuild the caption. Handlers are detached from the old pickers so they
        /// stop writing to the view model, new pickers are created for _currentMonth, and the panel
        /// is cleared and refilled.
        /// </summary>
        internal void PopulateCaption()
        {
            List<FormattedDateElement> elements = Owner.CaptionProvider.Elements;

            // Removing through a new delegate works because delegates to the same method on the
            // same instance compare equal.
            if (_era != null) _era.EndEdit -= new EventHandler(DatePicker_EndEdit);
            if (_month != null) _month.EndEdit -= new EventHandler(DatePicker_EndEdit);
            if (_year != null) _year.EndEdit -= new EventHandler(DatePicker_EndEdit);

            // The era picker is shown only when there are at least two eras; otherwise it is
            // created but never added to the panel.
            bool showEra = Owner.CaptionProvider.EraNames != null && Owner.CaptionProvider.EraNames.Count > 1;

            switch (Owner.ViewModel.PeriodSelectionType)
            {
                case SelectionType.List:
                    // List mode uses rolling drop-downs for both month and year.
                    _month = new MonthListPickerElement(Owner.Model.DateHelper.GetMonth(_currentMonth), Owner, IsHorizontal);
                    _month.EndEdit += new EventHandler(DatePicker_EndEdit);
                    _year = new YearListPickerElement(_currentMonth, Owner, IsHorizontal);
                    _year.EndEdit += new EventHandler(DatePicker_EndEdit);
                    _era = new EraListPickerElement(_currentMonth, Owner, IsHorizontal);
                    _era.EndEdit += new EventHandler(DatePicker_EndEdit);
                    break;
                default:
                    _month = new MonthSortedListPickerElement(Owner.Model.DateHelper.GetMonth(_currentMonth), Owner, IsHorizontal);
                    _month.EndEdit += new EventHandler(DatePicker_EndEdit);
                    // In other modes the month list is fixed. The year is a drop-down only for the
                    // MonthYear and MonthYearEra positions and a typed numeric box for any other
                    // position.
                    switch (Owner.ViewModel.MonthTitlePosition)
                    {
                        case Position.MonthYear:
                        case Position.MonthYearEra:
                            _year = new YearListPickerElement(_currentMonth, Owner, IsHorizontal);
                            _year.EndEdit += new EventHandler(DatePicker_EndEdit);
                            break;
                        default:
                            _year = new YearNumericPickerElement(_currentMonth, Owner);
                            _year.EndEdit += new EventHandler(DatePicker_EndEdit);
                            break;
                    }
                    _era = new EraListPickerElement(_currentMonth, Owner, IsHorizontal);
                    _era.EndEdit += new EventHandler(DatePicker_EndEdit);
                    break;
            }

            _pan.Children.Clear();

            // Text elements become plain labels with their stored value; element types not listed
            // in the switch add nothing.
            foreach (FormattedDateElement el in elements)
            {
                switch (el.Type)
                {
                    case FormattedDateElementType.Era:
                        if (showEra) _pan.Children.Add(_era);
                        break;
                    case FormattedDateElementType.Year:
                        _pan.Children.Add(_year);
                        break;
                    case FormattedDateElementType.Month:
                        _pan.Children.Add(_month);
                        break;
                    case FormattedDateElementType.Text:
                        _pan.Children.Add(new TextElement(el.Value));
                        break;
                }
            }
        }
    }
}
