using System;
using System.Collections.Generic;
using System.Globalization;
using C1.Xaml.Schedule.Design;
using Microsoft.Windows.Design;
using Microsoft.Windows.Design.Model;
using Xunit;

// The UWP schedule's design metadata over the designer API's stand-in: the test plays the designer, which converts
// the calendar's week start and work days as the properties window shows them, and runs the initializer on a dropped
// schedule.
public class UwpScheduleDesignTests
{
    [Fact]
    public void WorkDaysReadIntoTheSchedulesWorkDaysListWithoutRepeatsAndWriteBack()
    {
        var converter = new WorkDaysConverter();

        var days = (List<DayOfWeek>)converter.ConvertFrom(null, CultureInfo.CurrentCulture, "Monday, monday,Friday ,Wednesday");

        Assert.Equal("C1.MisaVia.WorkDays", days.GetType().FullName);
        Assert.Equal(new[] { DayOfWeek.Monday, DayOfWeek.Friday, DayOfWeek.Wednesday }, days);
        Assert.Equal("Monday,Friday,Wednesday", converter.ConvertTo(null, CultureInfo.CurrentCulture, days, typeof(string)));
        Assert.Equal("", converter.ConvertTo(null, CultureInfo.CurrentCulture, new List<DayOfWeek>(), typeof(string)));
    }

    [Fact]
    public void WorkDaysRejectAnUnknownDayOrAnEmptyEntry()
    {
        var converter = new WorkDaysConverter();

        Assert.True(converter.CanConvertFrom(null, typeof(string)));
        Assert.False(converter.CanConvertFrom(null, typeof(int)));
        Assert.ThrowsAny<FormatException>(() => converter.ConvertFrom(null, CultureInfo.CurrentCulture, "Monday,Funday"));
        Assert.ThrowsAny<FormatException>(() => converter.ConvertFrom(null, CultureInfo.CurrentCulture, "Monday,"));
    }

    [Fact]
    public void WeekStartReadsTheCulturesNamesThenEnglish()
    {
        var converter = new DayOfWeekConverter();
        var spanish = new CultureInfo("es-ES");

        Assert.Equal(DayOfWeek.Saturday, converter.ConvertFrom(null, spanish, " Sábado "));
        Assert.Equal(DayOfWeek.Monday, converter.ConvertFrom(null, spanish, "MONDAY"));
        Assert.Equal("miércoles", converter.ConvertTo(null, spanish, DayOfWeek.Wednesday, typeof(string)));
    }

    [Fact]
    public void DroppedScheduleLosesItsSizeMarginAndAlignment()
    {
        var item = ModelFactory.CreateItem(new EditingContext(), typeof(C1.Xaml.Schedule.MisaViar));
        item.Properties["Height"].SetValue(200.0);
        item.Properties["HorizontalAlignment"].SetValue("Left");
        item.Properties["ViewType"].SetValue("Week");

        new MisaViarDefaults().InitializeDefaults(item);

        Assert.False(item.Properties["Height"].IsSet);
        Assert.False(item.Properties["HorizontalAlignment"].IsSet);
        Assert.Equal("Week", item.Properties["ViewType"].ComputedValue);
    }
}
