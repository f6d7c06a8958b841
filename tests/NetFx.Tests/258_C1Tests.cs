using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using C1.Xaml.Schedule.Design;
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Features;
using Microsoft.VisualStudio.DesignTools.Extensibility.Interaction;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;
using Xunit;

namespace NetFx.Tests
{
    // The XAML schedule's design tools over the designer API's stand-in: the test plays the designer, which reads the
    // attribute table, shows the schedule's context menu and runs its actions, and runs the initializer on a dropped
    // schedule.
    public class ScheduleDesignToolsTests
    {
        const string Schedule = "C1.Xaml.Schedule.MisaViar";

        static ModelItem NewSchedule(EditingContext context)
        {
            return ModelFactory.CreateItem(context, new TypeIdentifier(Schedule));
        }

        static MenuAction Find(MenuGroup group, string name)
        {
            return group.Items.OfType<MenuAction>().Single(a => a.Name == name);
        }

        [Fact]
        public void AttributeTableOffersTheScheduleWithItsMenuAndInitializerAndHidesItsHelpers()
        {
            IProvideAttributeTable provider = new ProvideAttributeTable();
            var table = provider.AttributeTable;

            var schedule = table.GetCustomAttributes(Schedule).ToList();
            Assert.True(schedule.OfType<ToolboxBrowsableAttribute>().Single().Browsable);
            Assert.Equal(new[] { typeof(SchedulerMenuActionsProvider), typeof(MisaViarDefaults) },
                schedule.OfType<FeatureAttribute>().Select(f => f.FeatureProviderType));

            // helpers, template parts and Blend-only controls stay out of the toolbox; only helpers are hidden from editors
            Assert.False(table.GetCustomAttributes("C1.Xaml.Schedule.ReminderListBoxItem").OfType<ToolboxBrowsableAttribute>().Single().Browsable);
            Assert.Equal(EditorBrowsableState.Never, table.GetCustomAttributes("C1.Xaml.Schedule.ReminderListBoxItem").OfType<EditorBrowsableAttribute>().Single().State);
            Assert.False(table.GetCustomAttributes("C1.Xaml.Schedule.TimeRuler").OfType<ToolboxBrowsableAttribute>().Single().Browsable);
            Assert.Empty(table.GetCustomAttributes("C1.Xaml.Schedule.TimeRuler").OfType<EditorBrowsableAttribute>());
            Assert.False(table.GetCustomAttributes("C1.Xaml.Schedule.EditAppointmentControl").OfType<ToolboxBrowsableAttribute>().Single().Browsable);

            var weekStart = table.GetCustomAttributes("C1.Xaml.Schedule.CalendarHelper", "WeekStart").ToList();
            Assert.Equal(typeof(DayOfWeekConverter).AssemblyQualifiedName, weekStart.OfType<TypeConverterAttribute>().Single().ConverterTypeName);
            Assert.StartsWith("C1.Design.EmptyEditor, C1.Xaml.Calendar.Design,",
                table.GetCustomAttributes(Schedule, "Start").OfType<EditorAttribute>().Single().EditorTypeName);
            Assert.Equal("View", table.GetCustomAttributes(Schedule, "ViewType").OfType<CategoryAttribute>().Single().Category);
        }

        [Fact]
        public void ContextMenuViewActionsWriteTheViewType()
        {
            var context = new EditingContext();
            var item = NewSchedule(context);
            var args = new MenuActionEventArgs(context, new Selection(item));
            var root = (MenuGroup)new SchedulerMenuActionsProvider().Items.Single();
            var view = root.Items.OfType<MenuGroup>().Single();

            Assert.Equal("MisaViar", root.DisplayName);
            Assert.True(view.HasDropDown);
            Assert.Equal(new[] { "One Day", "Work Week", "Week", "Month" }, view.Items.Select(i => i.DisplayName));

            Find(view, "OneDayStyle").Invoke(args);
            Assert.Equal("Day", item.Properties["ViewType"].ComputedValue);
            Find(view, "WorkingWeekStyle").Invoke(args);
            Assert.Equal("WorkingWeek", item.Properties["ViewType"].ComputedValue);
            Find(view, "MonthStyle").Invoke(args);
            Assert.Equal("Month", item.Properties["ViewType"].ComputedValue);
        }

        [Fact]
        public void ResetAppearanceClearsTheLookInOneChange()
        {
            var context = new EditingContext();
            var item = NewSchedule(context);
            item.Properties["Background"].SetValue("Red");
            item.Properties["ViewType"].SetValue("Week");
            item.Properties["Name"].SetValue("schedule");
            var root = (MenuGroup)new SchedulerMenuActionsProvider().Items.Single();

            root.Items.OfType<MenuAction>().Single(a => a.DisplayName == "Reset Appearance")
                .Invoke(new MenuActionEventArgs(context, new Selection(item)));

            Assert.False(item.Properties["Background"].IsSet);
            Assert.False(item.Properties["ViewType"].IsSet);
            Assert.True(item.Properties["Name"].IsSet);
            Assert.Equal(1, context.CompletedChanges);
        }

        [Fact]
        public void DroppedScheduleLosesItsSizeMarginAndAlignment()
        {
            var item = NewSchedule(new EditingContext());
            item.Properties["Width"].SetValue(300.0);
            item.Properties["Margin"].SetValue("4");
            item.Properties["VerticalAlignment"].SetValue("Top");
            item.Properties["Name"].SetValue("schedule");

            new MisaViarDefaults().InitializeDefaults(item);

            Assert.False(item.Properties["Width"].IsSet);
            Assert.False(item.Properties["Margin"].IsSet);
            Assert.False(item.Properties["VerticalAlignment"].IsSet);
            Assert.True(item.Properties["Name"].IsSet);
        }

        [Fact]
        public void WeekStartConverterReadsTheCulturesNamesThenEnglish()
        {
            var converter = new DayOfWeekConverter();
            var french = new CultureInfo("fr-FR");

            Assert.Equal(DayOfWeek.Tuesday, converter.ConvertFrom(null, french, " MARDI "));
            Assert.Equal(DayOfWeek.Sunday, converter.ConvertFrom(null, french, "sunday"));
            Assert.Equal("jeudi", converter.ConvertTo(null, french, DayOfWeek.Thursday, typeof(string)));
            Assert.Throws<FormatException>(() => converter.ConvertFrom(null, french, "noday"));
        }
    }
}
