using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Reflection;
using C1.Xaml.Calendar;
using Xunit;

public class C1XamlCalendarTests
{
    // The calendar's selected and bolded dates: the list stays sorted with each day once, and a date with a time of
    // day finds its day.
    [Fact]
    public void DateListKeepsDaysSortedAndUnique()
    {
        var list = new DateList();
        list.Add(new DateTime(2024, 3, 5));
        list.Add(new DateTime(2024, 3, 1));
        list.Add(new DateTime(2024, 3, 5));
        list.Add(new DateTime(2024, 3, 3));
        Assert.Equal(new[] { new DateTime(2024, 3, 1), new DateTime(2024, 3, 3), new DateTime(2024, 3, 5) }, list);
        Assert.True(list.Contains(new DateTime(2024, 3, 3, 14, 30, 0)));
        Assert.False(list.Contains(new DateTime(2024, 3, 2)));
    }

    // No selected dates make no full week (the schedule's navigator asks this of its visible dates); seven days from
    // the first day of the week do.
    [Fact]
    public void AnEmptyDateListIsNoFullWeek()
    {
        var isFullWeek = typeof(DateList).GetMethod("IsFullWeek", BindingFlags.Instance | BindingFlags.NonPublic);
        Assert.False((bool)isFullWeek.Invoke(new DateList(), new object[] { DayOfWeek.Monday }));
        var week = new DateList();
        for (int i = 0; i < 7; i++)
            week.Add(new DateTime(2024, 3, 4).AddDays(i));
        Assert.True((bool)isFullWeek.Invoke(week, new object[] { DayOfWeek.Monday }));
    }

    // A selection made between BeginUpdate and EndUpdate (a range or a week) is told once, as a reset, when the
    // outermost update ends; outside an update each change is told as it happens.
    [Fact]
    public void UpdatesAreToldOnceAtTheEnd()
    {
        var list = new DateList();
        var actions = new List<NotifyCollectionChangedAction>();
        list.CollectionChanged += (s, e) => actions.Add(e.Action);

        list.BeginUpdate();
        list.BeginUpdate();
        list.Add(new DateTime(2024, 1, 1));
        list.Add(new DateTime(2024, 1, 2));
        list.EndUpdate();
        Assert.Empty(actions);
        Assert.True(list.InUpdate);
        list.EndUpdate();
        Assert.Equal(new[] { NotifyCollectionChangedAction.Reset }, actions);

        list.Remove(new DateTime(2024, 1, 1));
        Assert.Equal(NotifyCollectionChangedAction.Remove, actions[1]);
        list.EndUpdate();
        Assert.Equal(2, actions.Count);
    }
}
