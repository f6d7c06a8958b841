/*
 * Shows the calendar's current era as title text and supplies the era names that the picker lists.
 * The constructor reads the month's era and the owner's era-name table, then limits the visible
 * item count to the number of eras before building the collection. UpdateText and SelectedValue
 * both use the same era keys.
 */
using System;
using System.Collections.Generic;
using C1.CalendarView;

namespace C1.Win.Calendar.UI
{
    class EraPickerElement : DatePickerElement
    {
        Dictionary<int, AltName> _eras;
        public EraPickerElement(DateTime month, CalendarElement owner, bool isHorizontal)
            : base(owner, isHorizontal)
        {
            VisibleItems = 9;
            InitValue = Owner.ViewModel.GetEra(month);
            _eras = Owner.CaptionProvider.EraNames;
            // With three eras, for example, VisibleItems drops from 9 to 3.
            if (VisibleItems > _eras.Count)
                VisibleItems = _eras.Count;
            IndentItemsCount = 0;
            Collection = GetCollection();
        }

        public override int SelectedValue
        {
            get { return SelectedKey; }
        }

        protected override void UpdateText()
        {
            AltName name;
            if (_eras.TryGetValue(InitValue, out name))
            {
                TextElement.Text = IsHorizontal ? name.FormattedName : name.ShortName;
            }
            else
            {
                // An era missing from the table falls back to the view model's unknown-era name,
                // full when horizontal and short otherwise.
                TextElement.Text = IsHorizontal ? Owner.ViewModel.UnknownEraName.Name : Owner.ViewModel.UnknownEraName.ShortName;
            }
        }

        protected override System.Collections.Generic.Dictionary<int, string> GetCollection()
        {
            var collection = new System.Collections.Generic.Dictionary<int, string>();
            // Era keys become the collection keys, so SelectedKey returns an era key.
            foreach (var era in _eras.Keys)
                collection.Add(era, _eras[era].Name);
            return collection;
        }
    }
}
