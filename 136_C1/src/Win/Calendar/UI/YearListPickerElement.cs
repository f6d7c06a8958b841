/*
 * Drop-down of years limited to the era of the given month. It shows a window of years around the
 * shown year and turns the selected year into a date by changing the year of the view model's
 * current month.
 */
namespace C1.Win.Calendar.UI
{
    using System;
    using System.Collections.Generic;

    internal class YearListPickerElement : DatePickerElement
    {
        #region Protected properties
        protected int Min { get; set; }
        protected int Max { get; set; }
        #endregion

        public YearListPickerElement(DateTime month, CalendarElement owner, bool isHorizontal) :
            base(owner, isHorizontal)
        {
            this.Min = owner.ViewModel.GetMinYearOfEra(month);
            this.Max = owner.ViewModel.GetMaxYearOfEra(month);

            // When the era has fewer years than visible rows, the row count shrinks to fit and the
            // indent becomes half of it, so 5 years gives 5 rows and an indent of 2.
            int length = this.Max - this.Min + 1;
            if (this.VisibleItems > length)
            {
                this.VisibleItems = length;
                this.IndentItemsCount = this.VisibleItems / 2;
            }

            this.InitValue = this.Owner.ViewModel.GetYear(month);
            this.Collection = this.GetCollection();
        }

        public override DateTime GetCurrentMonth()
        {
            return Owner.ViewModel.ChangeYear(Owner.ViewModel.CurrentMonth, this.SelectedKey);
        }

        protected override Dictionary<int, string> GetCollection()
        {
            Dictionary<int, string> collection = new Dictionary<int, string>();
            // Centers the window on the shown year. If that start is before Min, or the era spans
            // too few years, the window starts at Min instead. With 9 rows, InitValue 2020, Min
            // 1990 and Max 2050, first is 2016 and the keys run 2016..2024; years past Max are cut
            // off.
            int first = this.InitValue - this.VisibleItems / 2;

            first = (first >= this.Min && this.Max - this.Min >= this.VisibleItems) ? first : this.Min;

            for (int i = first; i < first + this.VisibleItems; i++)
            {
                if (i > this.Max)
                {
                    break;
                }

                collection.Add(i, i.ToString());
            }

            return collection;
        }

        protected override void UpdateText()
        {
            this.TextElement.Text = this.Owner.GetYearName(this.InitValue, this.IsHorizontal);
        }

        internal override void StartEdit()
        {
            // Opens only when the shown year is not past the era's last year; the base method
            // still applies the TitleNavigation check.
            if (this.Max >= this.InitValue) base.StartEdit();
        }
    }
}
