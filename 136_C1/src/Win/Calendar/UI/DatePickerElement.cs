/*
 * Shared base for the calendar title's drop-down pickers of era, month and year. Each subclass
 * supplies a key-to-caption collection and maps its selected entry back to a date through
 * GetCurrentMonth. Choosing an entry raises EndEdit so that a listener can read that date. Editing
 * simply means the drop-down is open, and it opens only while the owner's TitleNavigation is on.
 * Rebuild restyles the drop-down from the owner's theme every time it runs.
 */
namespace C1.Win.Calendar.UI
{
    using System;
    using System.Collections.Generic;

    using C1.Framework;

    internal abstract class DatePickerElement : ListPicker, IDatePicker
    {
        public DatePickerElement(CalendarElement owner, bool isHorizontal)
        {
            this.Owner = owner;
            this.IsHorizontal = isHorizontal;
        }

        #region Events
        public event EventHandler EndEdit;
        protected void OnEndEdit()
        {
            if (this.EndEdit != null) this.EndEdit(this, EventArgs.Empty);
        }
        #endregion

        protected abstract Dictionary<int, string> GetCollection();
        /// <summary>
        /// Only closes the drop-down; the cancel flag is not used here, so nothing is reverted by
        /// this base.
        /// </summary>
        public virtual void FinishEdit(bool cancel)
        {
            this.IsDroppedDown = false;
        }

        public abstract DateTime GetCurrentMonth();

        public bool IsEditing
        {
            get { return this.IsDroppedDown; }
        }

        #region Protected properties

        protected int InitValue { get; set; }
        protected bool IsHorizontal { get; private set; }
        protected CalendarElement Owner { get; private set; }

        #endregion

        /// <summary>
        /// Runs the base rebuild first so the items exist, then gives each item a new right-aligned
        /// style with 6 pixels of horizontal padding.
        /// </summary>
        protected override void Rebuild()
        {
            base.Rebuild();

            DayStyle selectedStyle = this.Owner.Theme.Day.Selected;
            DayStyle mainStyle = this.Owner.Theme.Day.Ordinary;
            foreach (Element el in this.DropDownPane.Items)
            {
                el.Style = new Style();
                el.Style.HorizontalAlignment = Alignment.Far;
                el.Style.Padding = new Thickness(6, 0);
                // The hot style is cloned after alignment and padding are set, so hovering keeps
                // that layout and only swaps in the selected-day colors.
                el.Style.Hot = el.Style.Clone();
                el.Style.Hot.BackColor = selectedStyle.BackColor;
                el.Style.Hot.ForeColor = selectedStyle.ForeColor;
            }

            CommonStyle common = this.Owner.Theme.Common;
            this.DropDownPane.Style.Font = common.Font;
            this.DropDownPane.Style.BackColor = common.BackColor;
            this.DropDownPane.Style.ForeColor = mainStyle.ForeColor;


            NavigationButtonsTheme navigation = this.Owner.Theme.NavigationButtons;
            // The down button is tinted with the ArrowNext color and the up button with the
            // ArrowPrevious color.
            this.DropDownPane.ButtonDown.Image = this.Owner.GetArrowImage("ArrowDown", navigation.ArrowNext.ForeColor);
            this.DropDownPane.ButtonUp.Image = this.Owner.GetArrowImage("ArrowUp", navigation.ArrowPrevious.ForeColor);
        }

        internal override void OnSelectedIndexChanged(int index)
        {
            base.OnSelectedIndexChanged(index);
            // Every selection change raises EndEdit at once, so picking an item commits it with no
            // separate confirm step.
            OnEndEdit();
        }

        internal override void StartEdit()
        {
            if (this.Owner.TitleNavigation) base.StartEdit();
        }
    }
}
