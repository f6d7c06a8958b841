/*
 * Two month drop-downs for the title. MonthListPickerElement lists all twelve months in a rolling
 * order that starts six months before the shown month, so the shown month sits in the middle. It
 * turns a selection into a month offset from the view model's current month.
 * MonthSortedListPickerElement lists the months in fixed order and builds a date in the same year
 * from the selected index.
 */
namespace C1.Win.Calendar.UI
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;

    using C1.CalendarView;

    internal class MonthListPickerElement : DatePickerElement
    {
        public MonthListPickerElement(int currentMonth, CalendarElement owner, bool isHorizontal) :
            base(owner, isHorizontal)
        {
            // InitValue is zero-based (January is 0) because it indexes Owner.MonthNames directly.
            this.InitValue = currentMonth - 1;
            this.Collection = this.GetCollection();
            this.IndentItemsCount = 1;
            // The shown month's position in the rolling list, since that list starts six months
            // earlier.
            this._initIndex = 6;
        }

        public override DateTime GetCurrentMonth()
        {
            // The move is relative: selecting index 8 adds 8 - 6 = 2 months to the current month.
            return Owner.ViewModel.AddMonths(Owner.ViewModel.CurrentMonth, SelectedIndex - _initIndex);
        }

        protected override void UpdateText()
        {
            this.TextElement.Text = (this.IsHorizontal) ? Owner.MonthNames[this.InitValue].FormattedName : Owner.MonthNames[InitValue].ShortName;
        }

        #region Protected methods

        protected override Dictionary<int, string> GetCollection()
        {
            Dictionary<int, string> collection = new Dictionary<int, string>();
            // With March shown, InitValue is 2 and the start is 2 - 6 = -4, wrapped to 8
            // (September). Keys then run 9..12 and then 1..8, which places March at position 6.
            int index = this.ConvertIndexToMonthNumber(InitValue - 6);
            for (int i = 0; i < 12; i++)
            {
                collection.Add(index + 1, Owner.MonthNames[index].Name);
                index = ConvertIndexToMonthNumber(index + 1);
            }

            return collection;
        }

        /// <summary>
        /// Adds 12 only once, so it is correct for indexes from -12 upward.
        /// </summary>
        private int ConvertIndexToMonthNumber(int index)
        {
            if (index < 0) index += 12;
            return index % 12;
        }

        #endregion Protected methods

        #region Fields

        private int _initIndex;
        #endregion Fields
    }

    internal class MonthSortedListPickerElement : DatePickerElement
    {
        public MonthSortedListPickerElement(int currentMonth, CalendarElement owner, bool isHorizontal) :
            base(owner, isHorizontal)
        {
            // Keys here are zero-based month indexes, unlike the rolling list, whose keys are
            // month numbers 1..12.
            this.InitValue = currentMonth - 1;
            this.Collection = this.GetCollection();
            this.IndentItemsCount = 1;
            this.VisibleItems = 12;
        }

        public override DateTime GetCurrentMonth()
        {
            // The year is kept and only the month is replaced. The day is limited to the last day
            // of the chosen month when the current day does not exist in it.
            int day = Math.Min(Owner.ViewModel.CurrentMonth.Day, DateTime.DaysInMonth(Owner.ViewModel.CurrentMonth.Year, SelectedIndex + 1));
            return new DateTime(Owner.ViewModel.CurrentMonth.Year, SelectedIndex + 1, day);
        }

        protected override void UpdateText()
        {
            TextElement.Text = (IsHorizontal) ? Owner.MonthNames[InitValue].FormattedName : Owner.MonthNames[InitValue].ShortName;
        }

        protected override Dictionary<int, string> GetCollection()
        {
            var collection = new Dictionary<int, string>();
            for (int i = 0; i < 12; i++)
            {
                collection.Add(i, Owner.MonthNames[i].Name);
            }

            return collection;
        }
    }
}
