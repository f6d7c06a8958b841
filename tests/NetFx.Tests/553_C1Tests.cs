using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using C1.Xaml.Calendar.Design;
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Features;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;
using Xunit;

namespace NetFx.Tests
{
    // The XAML calendar's design tools over the designer API's stand-in: the test plays the designer, which reads the
    // attribute table, runs the initializer on a dropped calendar and converts the first day of the week.
    public class CalendarDesignToolsTests
    {
        const string Calendar = "C1.Xaml.Calendar.C1Calendar";

        [Fact]
        public void AttributeTableGivesTheDesignerTheCalendarsToolboxEntryEditorsAndConverter()
        {
            IProvideAttributeTable provider = new ProvideAttributeTable();
            var table = provider.AttributeTable;

            var attributes = table.GetCustomAttributes(Calendar).ToList();
            Assert.True(attributes.OfType<ToolboxBrowsableAttribute>().Single().Browsable);
            Assert.Equal(typeof(C1CalendarInitializer), attributes.OfType<FeatureAttribute>().Single().FeatureProviderType);
            Assert.Equal("SelectedDateChanged", attributes.OfType<DefaultEventAttribute>().Single().Name);

            var editor = table.GetCustomAttributes(Calendar, "MaxDate").OfType<EditorAttribute>().Single();
            Assert.StartsWith("C1.Design.EmptyEditor, C1.Xaml.Calendar.Design,", editor.EditorTypeName);
            Assert.StartsWith("Microsoft.VisualStudio.DesignTools.Extensibility.PropertyEditing.PropertyValueEditor,", editor.EditorBaseTypeName);
            Assert.False(table.GetCustomAttributes(Calendar, "WorkDays").OfType<BrowsableAttribute>().Single().Browsable);

            // FirstDayOfWeek, registered twice, keeps both calls' attributes
            var firstDay = table.GetCustomAttributes(Calendar, "FirstDayOfWeek").ToList();
            Assert.Equal(typeof(DayOfWeekConverter).AssemblyQualifiedName,
                firstDay.OfType<TypeConverterAttribute>().Single().ConverterTypeName);
            Assert.Equal("Common Properties", firstDay.OfType<CategoryAttribute>().Single().Category);

            // the table is built once
            Assert.Same(table, provider.AttributeTable);
        }

        [Fact]
        public void DroppedCalendarLosesItsMarginAndAlignmentButKeepsItsName()
        {
            var calendar = ModelFactory.CreateItem(new EditingContext(), new TypeIdentifier(Calendar));
            calendar.Properties["Name"].SetValue("calendar");
            calendar.Properties["Margin"].SetValue("4");
            calendar.Properties["HorizontalAlignment"].SetValue("Left");
            calendar.Properties["VerticalAlignment"].SetValue("Top");

            new C1CalendarInitializer().InitializeDefaults(calendar);

            Assert.False(calendar.Properties["Margin"].IsSet);
            Assert.False(calendar.Properties["HorizontalAlignment"].IsSet);
            Assert.False(calendar.Properties["VerticalAlignment"].IsSet);
            Assert.True(calendar.Properties["Name"].IsSet);
        }

        [Fact]
        public void DayOfWeekConverterReadsTheCulturesNamesThenEnglishAndWritesTheCulturesName()
        {
            var converter = new DayOfWeekConverter();
            var german = new CultureInfo("de-DE");

            Assert.Equal(DayOfWeek.Monday, converter.ConvertFrom(null, german, " montag "));
            Assert.Equal(DayOfWeek.Friday, converter.ConvertFrom(null, german, "Friday"));
            Assert.Equal("Mittwoch", converter.ConvertTo(null, german, DayOfWeek.Wednesday, typeof(string)));
            Assert.Throws<FormatException>(() => converter.ConvertFrom(null, german, "someday"));
        }

        [Fact]
        public void InlineEditorsFindTheirTemplatesWhereTheyLoadThem()
        {
            // DesignResources loads <assembly>;component/Resources/DesignResources.xaml for the editors' templates (a
            // missing page throws from their constructors); WPF finds the page as lower-case .baml in the g.resources
            string baml = CompiledXaml.Page(typeof(C1.Design.DesignResources).Assembly, "resources/designresources.baml");
            Assert.NotNull(baml);
            Assert.Contains("EmptyEditorTemplate", baml);
            Assert.Contains("UntypedStringEditorTemplate", baml);
        }
    }
}
