using System;
using System.Windows;
using System.Windows.Controls;
using C1.WPF.Theming;
using C1.WPF.Theming.Cosmopolitan;

namespace Examples
{
    /// <summary>
    /// A WPF theme (C1.WPF.Theming.*.4) merged and applied to a window: "Examples.exe Themes [type]" makes the theme
    /// class named by its assembly-qualified name (C1ThemeCosmopolitan when none is given), prints the errors the merge
    /// reports and the number of resources in the merged dictionary, and shows a window whose resources are the theme's.
    /// </summary>
    public static class Themes
    {
        public static void Run(string[] args)
        {
            C1Theme.LoadingError += (s, e) =>
            {
                foreach (var error in e.Errors)
                    Console.WriteLine("theme error: " + error);
            };
            var type = args.Length > 0 ? Type.GetType(args[0], true) : typeof(C1ThemeCosmopolitan);
            var theme = (C1Theme)Activator.CreateInstance(type);
            Console.WriteLine(type.Name + ": " + C1Theme.GetCurrentThemeResources(theme).Count + " resources");

            var window = new Window { Title = type.Name, Width = 300, Height = 200, Content = new Button { Content = "Themed" } };
            theme.Apply(window);
            new Application().Run(window);
        }
    }
}
