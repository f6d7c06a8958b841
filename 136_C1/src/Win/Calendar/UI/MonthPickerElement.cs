/*
 * Shows the current month as title text and builds a list of all twelve month names with the
 * current month in the middle. The constructor stores the month zero-based, builds the collection
 * and fixes the start index at 6. SelectedValue reports the selected index as an offset from that
 * position.
 */
using System.Collections.Generic;

namespace C1.Win.Calendar.UI
{
    class MonthPickerElement : DatePickerElement
    {
        private int _initIndex;

        public MonthPickerElement(int currentMonth, CalendarElement owner, bool isHorizontal)
            : base(owner, isHorizontal)
        {
            InitValue = currentMonth - 1;
            Collection = GetCollection();
            IndentItemsCount = 1;
            _initIndex = 6;
        }

        protected override void UpdateText()
        {
            base.TextElement.Text = IsHorizontal
                ? Owner.MonthNames[InitValue].FormattedName
                : Owner.MonthNames[InitValue].ShortName;
        }

        protected override Dictionary<int, string> GetCollection()
        {
            var collection = new Dictionary<int, string>();
            // The list starts six months before the current one and wraps around. For March
            // (InitValue 2), -4 becomes index 8, September, and the list runs through August.
            int month = ConvertIndexToMonthNumber(InitValue - 6);
            for (int i = 0; i < 12; i++)
            {
                // Keys are one-based month numbers, while MonthNames is indexed from zero.
                collection.Add(month + 1, Owner.MonthNames[month].Name);
                month = ConvertIndexToMonthNumber(month + 1);
            }
            return collection;
        }

        public override int SelectedValue
        {
            // The current month sits at position 6, so selecting index 8 yields +2.
            get { return SelectedIndex - _initIndex; }
        }

        private int ConvertIndexToMonthNumber(int index)
        {
            // Inputs here range from -6 to 12, and one added 12 plus the modulo bring them into
            // 0..11.
            if (index < 0)
                index += 12;
            return index % 12;
        }

        internal override void StartEdit()
        {
            if (Owner.TitleNavigation)
                base.StartEdit();
        }
    }
}
