/*
 * Shows the current year of the month's era as title text and offers two ways to pick another
 * year. With complex period selection in a horizontal layout, it hides the text and shows a
 * numeric editor bounded by the era's first and last year, and it reports the editor's value.
 * Otherwise it uses the base list of years around the current one. The editor's FinishedEdit event
 * comes back through OnFinishEdit, which restores the text and raises the change, and Dispose
 * unhooks that handler. The owner's EditMonth tracks the one title being edited.
 */
using System;
using System.ComponentModel;
using C1.Framework;

namespace C1.Win.Calendar.UI
{
    class YearPickerElement : DatePickerElement, IDisposable
    {
        private NumericElement _numericElement;

        public YearPickerElement(DateTime month, CalendarElement owner, bool isHorizontal)
            : base(owner, isHorizontal)
        {
            Min = owner.ViewModel.GetMinYearOfEra(month);
            Max = owner.ViewModel.GetMaxYearOfEra(month);

            _numericElement = new NumericElement(owner, Min, Max);
            _numericElement.FinishedEdit += NumericElement_FinishedEdit;
            _numericElement.Visible = false;
            Children.Add(_numericElement);

            // When the era has fewer years than visible items, the list shrinks to fit and the
            // indent is half of it. For example, 5 years give 5 items and an indent of 2.
            int countYear = Max - Min + 1;
            if (VisibleItems > countYear)
            {
                VisibleItems = countYear;
                IndentItemsCount = VisibleItems / 2;
            }

            InitValue = Owner.ViewModel.GetYear(month);
            Collection = GetCollection();
        }
        
        internal override void Dispose()
        {
            base.Dispose();
            if (_numericElement != null)
                _numericElement.FinishedEdit -= NumericElement_FinishedEdit;
        }

        private void NumericElement_FinishedEdit(object sender, CancelEventArgs e)
        {
            OnFinishEdit(e.Cancel);
        }

        public void FinishEdit(bool cancel)
        {
            _numericElement.FinishEdit(cancel);
        }

        public bool IsEditorActive
        {
            get { return _numericElement.IsVisible; }
        }

        protected int Min { get; set; }

        protected int Max { get; set; }

        public override int SelectedValue
        {
            get
            {
                // In editor mode the typed value takes the place of the list selection.
                if (Owner.ViewModel.PeriodSelectionType == C1PeriodSelectionType.Complex && IsHorizontal)
                    return _numericElement.Value;
                return SelectedKey;
            }
        }

        protected override System.Collections.Generic.Dictionary<int, string> GetCollection()
        {
            var collection = new System.Collections.Generic.Dictionary<int, string>();
            // The window is centered on the current year but clamped at Min, and it stops at Max.
            // With VisibleItems 9, Min 1 and InitValue 3, it starts at 1 and lists years 1 to 9.
            int start = InitValue - (VisibleItems/2);
            start = start >= Min ? start : Min;
            for (int i = start; i < start + VisibleItems; i++)
            {
                if (i > Max)
                    break;
                collection.Add(i, i.ToString());
            }
            return collection;
        }

        protected override void UpdateText()
        {
            TextElement.Text = Owner.GetYearName(InitValue, IsHorizontal);
        }

        internal override void StartEdit()
        {
            // Without title navigation nothing opens. In grouped mode, the base list editor opens
            // only while the current year does not exceed Max.
            if (Owner.TitleNavigation)
            {
                // complex selectionType
                if (Owner.ViewModel.PeriodSelectionType == C1PeriodSelectionType.Complex && IsHorizontal)
                {
                    _numericElement.ApplyStyle(Owner.Theme);
                    _numericElement.Width = TextElement.Width + 24;
                    _numericElement.Value = InitValue;
                    TextElement.Visible = false;
                    _numericElement.Visible = true;
                    _numericElement.SelectAll();
                    // Another month title that is still being edited is committed first, so only
                    // one editor stays open.
                    if(Owner.EditMonth != null)
                        Owner.EditMonth.FinishEdit(false);
                    Owner.EditMonth = (MonthNavigationElement)GetParentOfType(typeof(MonthNavigationElement));
                    return;
                }
                // grouped selectionType
                if(Max >= InitValue)
                    base.StartEdit();
            }
        }

        private void OnFinishEdit(bool cancel)
        {
            // The value is read even on cancel so it can be compared below. A cancelled edit
            // leaves the text and the selection unchanged.
            int value = _numericElement.Value;
            if(!cancel)
                TextElement.Text = value.ToString();
            _numericElement.Visible = false;
            // Clearing EditMonth means no title is being edited, so a later StartEdit has nothing
            // to commit.
            Owner.EditMonth = null;
            TextElement.Visible = true;
            // A change is raised only for a committed value that differs from the current year.
            if (value != InitValue && !cancel)
                OnSelectedIndexChanged(value);
        }
    }
}
