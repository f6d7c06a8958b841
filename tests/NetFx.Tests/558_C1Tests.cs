using System.ComponentModel;
using System.Linq;
using C1.Xaml.DateTimeEditors.Design;
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using Xunit;

namespace NetFx.Tests
{
    // The XAML date-time editors' design tools over the designer API's stand-in: the test plays the designer, which
    // reads the attribute table of the three editors.
    public class DateTimeEditorsDesignToolsTests
    {
        [Fact]
        public void AttributeTableGivesTheDesignerTheThreeEditorsWithTheirDefaultsCategoriesAndEditors()
        {
            IProvideAttributeTable provider = new ProvideAttributeTable();
            var table = provider.AttributeTable;

            foreach (var name in new[] { "C1TimeEditor", "C1DatePicker", "C1DateTimePicker" })
                Assert.True(table.GetCustomAttributes("C1.Xaml.DateTimeEditors." + name)
                    .OfType<ToolboxBrowsableAttribute>().Single().Browsable);

            const string TimeEditor = "C1.Xaml.DateTimeEditors.C1TimeEditor";
            Assert.Equal("Value", table.GetCustomAttributes(TimeEditor).OfType<DefaultBindingPropertyAttribute>().Single().Name);
            Assert.False(table.GetCustomAttributes(TimeEditor, "IsFocused").OfType<BrowsableAttribute>().Single().Browsable);
            // Watermark is registered twice: its editor, then its category
            var watermark = table.GetCustomAttributes(TimeEditor, "Watermark").ToList();
            Assert.StartsWith("C1.Design.UntypedStringEditor, C1.Xaml.Calendar.Design,",
                watermark.OfType<EditorAttribute>().Single().EditorTypeName);
            Assert.Equal("Common Properties", watermark.OfType<CategoryAttribute>().Single().Category);
            var customFormat = table.GetCustomAttributes(TimeEditor, "CustomFormat").ToList();
            Assert.Equal(EditorBrowsableState.Advanced, customFormat.OfType<EditorBrowsableAttribute>().Single().State);

            Assert.StartsWith("C1.Design.EmptyEditor,", table.GetCustomAttributes("C1.Xaml.DateTimeEditors.C1DatePicker", "SelectedDate")
                .OfType<EditorAttribute>().Single().EditorTypeName);
        }
    }
}
