using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Windows.Foundation;
#if WINDOWS_UWP
using Windows.UI.Xaml;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Shapes;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Controls;
#else
using System.Windows;
using System.Windows.Controls;
#endif
using C1.Silverlight.Schedule.Resources;


namespace C1.Xaml.Schedule
{
    public class ReminderListBoxItem : ListBoxItem
    {
        private readonly RemindersListBox _owner;

        public RemindersListBox Owner
        {
            get { return _owner; }
        }


        internal ReminderListBoxItem(RemindersListBox owner)
        {
            _owner = owner;
        }


        internal void RefreshData()
        {
            IList<DependencyObject> timeTextBlocks = new List<DependencyObject>();
            VTreeHelper.GetChildrenOfType(this, typeof(TextBlock), ref timeTextBlocks);

            foreach (TextBlock timeTextBlock in timeTextBlocks)
            {
                if (timeTextBlock.Tag is DateTime)
                    timeTextBlock.Text = GetReminderDueInTime((DateTime)timeTextBlock.Tag, Owner.Scheduler.CalendarHelper.Culture);
            }
        }


        private static string GetReminderDueInTime(DateTime appStart, CultureInfo culture)
        {
            DateTime utcNow = DateTime.UtcNow.ToLocalTime();
            DateTime postponeTime = appStart.AddSeconds(57);
            int time = 0;
            TimeSpan  dueInTime;
            bool isOverdue = false;
            if (postponeTime < utcNow)
            {
                dueInTime = utcNow - appStart;
                isOverdue = true;
            }
            else
            {
                dueInTime = postponeTime - utcNow;
            }
            string timeValueText = "";
            if (dueInTime <= TimeSpan.FromSeconds(57))
                return MisaVia_ShowReminders.Now;
            time = (int)dueInTime.TotalDays;
            if (time > 0)
            {
                if (isOverdue)
                {
                    timeValueText = time == 1 ? MisaVia_ShowReminders.OneDayOverdue : MisaVia_ShowReminders.NDaysOverdue;
                }
                else
                {
                    timeValueText = time == 1 ? MisaVia_TimeStrings.OneDay : MisaVia_TimeStrings.NDays;
                }
            }
            else
            {
                time = (int)dueInTime.TotalHours;
                if (time > 0)
                {
                    if (isOverdue)
                    {
                        timeValueText = time == 1 ? MisaVia_ShowReminders.OneHourOverdue : MisaVia_ShowReminders.NHoursOverdue;
                    }
                    else
                    {
                        timeValueText = time == 1 ? MisaVia_TimeStrings.OneHour : MisaVia_TimeStrings.NHours;
                    }
                }
                else
                {
                    time = (int)dueInTime.TotalMinutes;
                    if (time > 0)
                    {
                        if (isOverdue)
                        {
                            timeValueText = time == 1 ? MisaVia_ShowReminders.OneMinuteOverdue : MisaVia_ShowReminders.NMinutesOverdue;
                        }
                        else
                        {
                            timeValueText = time == 1 ? MisaVia_TimeStrings.OneMinute : MisaVia_TimeStrings.NMinutes;
                        }
                    }
                }
            }
            if (timeValueText.Contains("{0}"))
            {
                timeValueText = string.Format(timeValueText, time);
            }
            return timeValueText;
        }
    }
}
