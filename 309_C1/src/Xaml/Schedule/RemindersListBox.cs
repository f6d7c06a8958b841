/*
 * A reminders list whose item containers rewrite their time labels as relative "due in" or
 * "overdue" text. Each container is created with a reference to this list, so RefreshData can
 * reach the list's Scheduler for a culture. Inside each container, every descendant TextBlock
 * whose Tag is a DateTime gets its text rebuilt from resource strings. SelectedItemsCount has only
 * a getter; the selection handler writes it from SelectedItems.Count.
 */
using System;
using System.Collections;
using C1.Xaml.Schedule;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using C1.Silverlight.Schedule.Resources;
using System.Collections.Generic;
using System.Globalization;
using C1.MisaVia;

namespace C1.Xaml.Schedule
{
    /// <summary>
    /// Represents a list of <see cref="Reminder"/> entries.
    /// </summary>
    public class RemindersListBox : ListBox
    {
        /// <summary>Identifies the <see cref="SelectedItemsCount"/> dependency property</summary>
        public static readonly DependencyProperty SelectedItemsCountProperty =
          DependencyProperty.Register("SelectedItemsCount", typeof(int), typeof(RemindersListBox), new PropertyMetadata(0));

        /// <summary>
        /// Identifies the count of selected reminders.
        /// </summary>
        public int SelectedItemsCount
        {
            // Read-only to callers; the value changes only through SetValue in
            // OnListSelectionChanged.
            get { return (int)GetValue(SelectedItemsCountProperty); }
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            // Passing the owner lets each container reach Scheduler when it refreshes.
            return new ReminderListBoxItem(this);
        }
        protected override void OnItemsChanged(object e)
        {
            base.OnItemsChanged(e);
        }

        public void RefreshData()
        {
            // Each item is cast to Reminder, so an item of any other type throws
            // InvalidCastException here.
            foreach (Reminder item in Items)
            {
                // ContainerFromItem returns null for items with no generated container, and those
                // items are skipped.
                var itemContainer = this.ItemContainerGenerator.ContainerFromItem(item) as ReminderListBoxItem;
                if (itemContainer != null)
                {
                    itemContainer.RefreshData();
                }
            }

        }

        /// <summary>
        /// Read by every container in RefreshData through Owner, so it must be set before
        /// RefreshData runs on a list with realized containers.
        /// </summary>
        public MisaViar Scheduler { get; set; }

        void OnListSelectionChanged(object s, SelectionChangedEventArgs e)
        {
            SetValue(SelectedItemsCountProperty, SelectedItems.Count);
        }
    }

    public class ReminderListBoxItem : ListBoxItem
    {
        private RemindersListBox _owner;

        public RemindersListBox Owner
        {
            get
            {
                return _owner;
            }
        }

        internal ReminderListBoxItem(RemindersListBox owner)
        {
            _owner = owner;
        }

        internal void RefreshData()
        {
            IList<DependencyObject> children = new List<DependencyObject>();
            // Gathers every TextBlock below this container into children.
            VTreeHelper.GetChildrenOfType(this, typeof(TextBlock), ref children);
            foreach (TextBlock child in children)
            {
                // Only TextBlocks tagged with a DateTime are rewritten; the rest keep their text.
                if (child.Tag is DateTime)
                {
                    child.Text = GetReminderDueInTime((DateTime)child.Tag,  Owner.Scheduler.CalendarHelper.Culture);
                }
            }
        }

        private static string GetReminderDueInTime(DateTime appStart, CultureInfo culture)
        {
            var now = DateTime.UtcNow.ToLocalTime();
            // This 57-second grace period means a reminder turns overdue only once now passes
            // start plus 57 seconds.
            var appStartFactor = appStart.AddSeconds(57);
            var valueLater = 0;
            TimeSpan delta; bool overdue = false;
            // For start 10:00:00 and now 10:02:00, 10:00:57 is earlier than now, so the reminder
            // is overdue and delta is 2 minutes. For now 09:58:00, delta is 10:00:57 minus
            // 09:58:00, which is 2:57 and reads as 2 minutes.
            if (appStartFactor < now)
            {
                delta = now - appStart;
                overdue = true;
            }
            else
                delta = appStartFactor - now;
            string result = "";

            // A delta within 57 seconds reads as "now"; for example, now 10:00:30 against a
            // 10:00:00 start gives 27 seconds.
            if (delta <= TimeSpan.FromSeconds(57))
                return MisaVia_ShowReminders.Now;

            // The largest whole unit wins, truncated, so 1 day 23 hours counts as 1 day.
            valueLater = (int)delta.TotalDays;
            if (valueLater > 0)
            {
                if (overdue)
                    result = valueLater == 1 ? MisaVia_ShowReminders.OneDayOverdue : MisaVia_ShowReminders.NDaysOverdue;
                else
                    result = valueLater == 1 ? MisaVia_TimeStrings.OneDay : MisaVia_TimeStrings.NDays;
            }
            else
            {
                valueLater = (int)delta.TotalHours;
                if (valueLater > 0)
                {
                    if (overdue)
                        result = valueLater == 1 ? MisaVia_ShowReminders.OneHourOverdue : MisaVia_ShowReminders.NHoursOverdue;
                    else
                        result = valueLater == 1 ? MisaVia_TimeStrings.OneHour : MisaVia_TimeStrings.NHours;
                }
                else
                {
                    // A delta between 57 and 60 seconds truncates to 0 minutes, which leaves
                    // result as an empty string.
                    valueLater = (int)delta.TotalMinutes;
                    if (valueLater > 0)
                    {
                        if (overdue)
                            result = valueLater == 1 ? MisaVia_ShowReminders.OneMinuteOverdue : MisaVia_ShowReminders.NMinutesOverdue;
                        else
                            result = valueLater == 1 ? MisaVia_TimeStrings.OneMinute : MisaVia_TimeStrings.NMinutes;
                    }
                }
            }

            // Only strings containing the {0} placeholder receive the count, so singular strings
            // without it pass through unchanged.
            if (result.Contains("{0}"))
                result = string.Format(result, valueLater);

            return result;
        }
    }
}
