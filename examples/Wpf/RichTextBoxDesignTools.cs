using System;
using System.Linq;
using C1.WPF.RichTextBox.DesignTools;
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Actions;
using Microsoft.VisualStudio.DesignTools.Extensibility.Features;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;

namespace Examples
{
    /// <summary>
    /// The rich text box's design tools, with the example playing Visual Studio's designer: it reads the attribute
    /// table and prints the box's attributes, drops a box into a panel (the initializer clears its size), shows the
    /// suggested actions with the ribbon's assembly referenced and runs "Add RichTextBox Ribbon".
    /// </summary>
    public static class RichTextBoxDesignTools
    {
        public static void Run(string[] args)
        {
            const string box = "C1.WPF.RichTextBox.C1RichTextBox";
            var table = ((IProvideAttributeTable)new ProvideAttributeTable()).AttributeTable;
            foreach (var attribute in table.GetCustomAttributes(box))
                Console.WriteLine("attribute: " + attribute.GetType().Name);

            var context = new EditingContext();
            context.Items.SetValue(new AssemblyReferences(new[] { new AssemblyIdentifier("C1.WPF.RichTextBox.Ribbon", "C1.WPF.RichTextBox.Ribbon.dll") }));
            var panel = ModelFactory.CreateItem(context, new TypeIdentifier("System.Windows.Controls.StackPanel"));
            var item = ModelFactory.CreateItem(context, new TypeIdentifier(box));
            panel.Content.Collection.Add(item);
            item.Properties["Name"].SetValue("editor");
            item.Properties["Width"].SetValue(300.0);
            // the designer makes the features the table names
            var features = table.GetCustomAttributes(box).OfType<FeatureAttribute>()
                .Select(f => Activator.CreateInstance(f.FeatureProviderType, true)).ToList();
            features.OfType<DefaultInitializer>().Single().InitializeDefaults(item);
            Console.WriteLine("width set after drop: " + item.Properties["Width"].IsSet);

            var actions = features.OfType<SuggestedActionProvider>().Single();
            actions.ModelItem = item;
            actions.Initialize();
            foreach (var group in actions.Groups)
                Console.WriteLine(actions.Header + ": " + string.Join(", ", group.Actions.Select(a => a.DisplayName)));
            actions.Groups.SelectMany(g => g.Actions).OfType<CommandAction>().First(a => a.DisplayName == "Add RichTextBox Ribbon").Execute();
            var ribbon = panel.Content.Collection.Last();
            Console.WriteLine("added: " + ribbon.ItemType.Name + " " + ribbon.Properties["RichTextBox"].ComputedValue);
        }
    }
}
