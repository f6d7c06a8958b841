using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using C1.Olap;
using C1.Silverlight.Olap;

namespace Examples
{
    /// <summary>
    /// 229_C1 (C1.Silverlight.Olap): names each subtotal of the OLAP engine as the value fields' captions show it
    /// (SubtotalConverter), then opens the page's print option editors: the field's number format, the page's
    /// header and footer, and its margins and padding.
    /// </summary>
    public static class SilverlightOlap
    {
        public static void Run(string[] args)
        {
            var names = new SubtotalConverter();
            foreach (Subtotal s in Enum.GetValues(typeof(Subtotal)))
                Console.WriteLine("Sales{0}", names.Convert(s, typeof(string), null, CultureInfo.CurrentCulture));

            var panel = new StackPanel();
            panel.Children.Add(new C1FormatEditor { TypeCode = TypeCode.Double, Format = "N2" });
            panel.Children.Add(new C1OlapHeaderOptions { HeaderCenter = "Sales by region", FooterRight = "&[Page]", ShowHeaderSeparator = true });
            panel.Children.Add(new C1OlapMarginOptions { TopMargin = 96, LeftMargin = 96, BottomMargin = 96, RightMargin = 96 });
            new Application().Run(new Window { Title = "C1.Silverlight.Olap", Content = panel, Width = 420, Height = 520 });
        }
    }
}
