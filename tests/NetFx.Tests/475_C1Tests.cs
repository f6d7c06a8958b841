using System.ComponentModel;
using System.Linq;
using C1.WPF.RichTextBox.DesignTools;
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Actions;
using Microsoft.VisualStudio.DesignTools.Extensibility.Features;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;
using Xunit;

namespace NetFx.Tests
{
    // The rich text box's design tools over the designer API's stand-in: the test plays the designer, which reads
    // the attribute table, runs the initializer on a dropped box and shows and runs the suggested actions.
    public class RichTextBoxDesignToolsTests
    {
        const string Box = "C1.WPF.RichTextBox.C1RichTextBox";

        [Fact]
        public void AttributeTableGivesTheDesignerTheBoxsToolboxEntryDescriptionsAndFeatures()
        {
            IProvideAttributeTable provider = new ProvideAttributeTable();
            var table = provider.AttributeTable;

            var attributes = table.GetCustomAttributes(Box).ToList();
            Assert.Equal("VelteNor", attributes.OfType<ToolboxCategoryAttribute>().Single().CategoryPath);
            Assert.True(attributes.OfType<ToolboxBrowsableAttribute>().Single().Browsable);
            Assert.Equal(new[] { typeof(RichTextBoxItemInitializer), typeof(RichTextBoxSuggestedActionProvider) },
                attributes.OfType<FeatureAttribute>().Select(f => f.FeatureProviderType));
            Assert.StartsWith("https://", attributes.OfType<DocumentationAttribute>().Single().HelpLink);
            Assert.Contains("HTML", table.GetCustomAttributes(Box, "Html").OfType<DescriptionAttribute>().Single().Description);
            Assert.Same(DesignerSerializationVisibilityAttribute.Hidden,
                table.GetCustomAttributes("C1.WPF.RichTextBox.Documents.C1TextElement", "Style").Single());

            // each read builds a new table, so nothing is added twice
            Assert.Single(provider.AttributeTable.GetCustomAttributes(Box).OfType<ToolboxCategoryAttribute>());
        }

        [Fact]
        public void DroppedBoxLosesItsSizeAndSuggestedActionsAddTheRibbonOnlyWhenItsAssemblyIsReferenced()
        {
            var context = new EditingContext();
            var panel = ModelFactory.CreateItem(context, new TypeIdentifier("System.Windows.Controls.StackPanel"));
            var box = ModelFactory.CreateItem(context, new TypeIdentifier(Box));
            panel.Content.Collection.Add(box);
            box.Properties["Name"].SetValue("rtb");
            box.Properties["Width"].SetValue(200.0);
            box.Properties["Height"].SetValue(100.0);

            new RichTextBoxItemInitializer().InitializeDefaults(box);
            Assert.False(box.Properties["Width"].IsSet);
            Assert.False(box.Properties["Height"].IsSet);
            Assert.True(box.Properties["Name"].IsSet);

            var actions = new RichTextBoxSuggestedActionProvider { ModelItem = box };
            actions.Initialize();
            Assert.Equal(new[] { "ViewMode", "Margin", "Padding", "HorizontalAlignment", "VerticalAlignment" },
                actions.Groups[0].Actions.Select(a => a.DisplayName));
            Assert.Equal(new[] { "Add RichTextBoxRibbon Assembly", "View All Properties" }, actions.Groups[1].Actions.Select(a => a.DisplayName));

            context.Items.SetValue(new AssemblyReferences(new[] { new AssemblyIdentifier("C1.WPF.RichTextBox.Ribbon", "ribbon.dll") }));
            actions.Initialize();
            Assert.Equal(new[] { "Add RichTextBox Ribbon", "Add RichTextBox ToolStrip", "View All Properties" },
                actions.Groups[1].Actions.Select(a => a.DisplayName));

            ((CommandAction)actions.Groups[1].Actions[0]).Execute();
            var ribbon = panel.Content.Collection.Last();
            Assert.Equal("C1.WPF.RichTextBox.Ribbon.C1RichTextBoxRibbon", ribbon.ItemType.Name);
            Assert.Equal("{Binding ElementName=rtb}", ribbon.Properties["RichTextBox"].ComputedValue);
        }
    }
}
