using System.Windows;
using System.Windows.Controls;
using C1.Silverlight.Tile;

namespace Examples
{
    /// <summary>
    /// 231_Tile (C1.Silverlight.Tile): a flip tile, front and back content, that keeps its content unclipped while
    /// it turns; it stands on C1.WPF.Tile's C1Tile, whose licence check refuses without a licence.
    /// </summary>
    public static class SilverlightTile
    {
        public static void Run(string[] args)
        {
            var tile = new C1FlipTile { Header = "Mail", Content = "3 new", BackContent = "Last: 10:42", Width = 150, Height = 150 };
            var panel = new WrapPanel();
            panel.Children.Add(tile);
            new Application().Run(new Window { Title = "C1FlipTile", Content = panel, Width = 300, Height = 220 });
        }
    }
}
