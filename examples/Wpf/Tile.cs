using System;
using System.Windows;
using System.Windows.Controls;
using C1.WPF.Tile;

namespace Examples
{
    /// <summary>
    /// Two tiles in a wrap panel, a header and content each. The tiles meet their licence check, which refuses
    /// without a licence.
    /// </summary>
    public static class Tile
    {
        public static void Run(string[] args)
        {
            var panel = new WrapPanel();
            panel.Children.Add(new C1Tile { Header = "Mail", Content = "3 new", Width = 120, Height = 120 });
            panel.Children.Add(new C1Tile { Header = "Calendar", Content = "Meeting at 10", Width = 120, Height = 120 });
            new Application().Run(new Window { Title = "C1Tile", Content = panel, Width = 300, Height = 200 });
        }
    }
}
