/*
 * Drop-down of the eras in the owner's caption provider, keyed by era number. The chosen era
 * becomes a date by changing the era of the view model's current month.
 */
namespace C1.Win.Calendar.UI
{
    using System;
    using System.Collections.Generic;

    using C1.CalendarView;

    internal class EraListPickerElement : DatePickerElement
    {
        #region Fields

        private Dictionary<int, AltName> _eras;
        #endregion

        public EraListPickerElement(DateTime month, CalendarElement owner, bool isHorizontal) :
            base(owner, isHorizontal)
        {
            // Shows at most nine rows, or fewer when there are fewer eras; with a null era table
            // the row count stays nine and no collection is assigned.
            this.VisibleItems = 9;
            this.InitValue = this.Owner.ViewModel.GetEra(month);
            this._eras = this.Owner.CaptionProvider.EraNames;
            if (this._eras != null && this._eras.Count < this.VisibleItems) this.VisibleItems = this._eras.Count;
            this.IndentItemsCount = 0;
            if (this._eras != null) this.Collection = this.GetCollection();
        }

        public override DateTime GetCurrentMonth()
        {
            return Owner.ViewModel.ChangeEra(Owner.ViewModel.CurrentMonth, this.SelectedKey);
        }

        protected override void UpdateText()
        {
            AltName name;
            // The caption follows the era of the month given to the constructor, not the live
            // selection. An era missing from the table falls back to the view model's unknown-era
            // name; horizontal layout uses the formatted or full name, vertical the short one.
            if (_eras != null && _eras.TryGetValue(this.InitValue, out name))
                this.TextElement.Text = (this.IsHorizontal) ? name.FormattedName : name.ShortName;
            else
                this.TextElement.Text = (this.IsHorizontal) ? Owner.ViewModel.UnknownEraName.Name : Owner.ViewModel.UnknownEraName.ShortName;
        }

        #region Protected methods

        /// <summary>
        /// Reached only when the era table is not null; era keys are kept and each full name
        /// becomes the item text.
        /// </summary>
        protected override Dictionary<int, string> GetCollection()
        {
            Dictionary<int, string> collection = new Dictionary<int, string>();
            foreach (int key in this._eras.Keys)
            {
                collection.Add(key, this._eras[key].Name);
            }
            return collection;
        }

        #endregion Protected methods
    }
}
