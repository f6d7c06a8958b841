using System;
using System.Linq;
using System.Reflection;
using Microsoft.Windows.Design;
using Microsoft.Windows.Design.Metadata;

namespace Examples
{
    /// <summary>
    /// Plays the part of the designer's metadata store for a WPF metadata part: "Examples.exe DesignMetadata [assembly]"
    /// loads the design assembly (C1.WPF.Theming.Office2016.4.VisualStudio.Design when none is given), makes its
    /// IProvideAttributeTable class and reads its attribute table, then finds the control assembly by the designer's
    /// naming (the design assembly's name less ".VisualStudio.Design" or ".Design") and prints, for each of its public
    /// classes, the attributes the table adds and whether the toolbox offers it.
    /// </summary>
    public static class DesignMetadata
    {
        public static void Run(string[] args)
        {
            var name = args.Length > 0 ? args[0] : "C1.WPF.Theming.Office2016.4.VisualStudio.Design";
            var design = Assembly.Load(name);
            var provider = design.GetTypes().Single(t => typeof(IProvideAttributeTable).IsAssignableFrom(t));
            var table = ((IProvideAttributeTable)Activator.CreateInstance(provider)).AttributeTable;

            var suffix = name.EndsWith(".VisualStudio.Design") ? ".VisualStudio.Design" : ".Design";
            var controls = Assembly.Load(name.Substring(0, name.Length - suffix.Length));
            foreach (var type in controls.GetExportedTypes().Where(t => t.IsClass))
            {
                var attributes = table.GetCustomAttributes(type).ToList();
                var toolbox = attributes.OfType<ToolboxBrowsableAttribute>().Select(a => a.Browsable).DefaultIfEmpty(true).Last();
                Console.WriteLine(type.FullName + ": " + attributes.Count + " attribute(s), toolbox " + (toolbox ? "yes" : "no"));
            }
        }
    }
}
