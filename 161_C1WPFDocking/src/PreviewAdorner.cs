// Written from its caller (C1DockSplitter shows it while a splitter is dragged with C1DockControl.ShowPreview): no part
// declares it. A bar over the dock control where the splitter will land: upright at Left when IsHorizontal (panes side
// by side), across at Top otherwise.
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace C1.WPF.Docking
{
    internal class PreviewAdorner : Adorner
    {
        const double Thickness = 4;
        static readonly Brush Fill = new SolidColorBrush(Color.FromArgb(0x80, 0x80, 0x80, 0x80));

        public PreviewAdorner(UIElement adornedElement) : base(adornedElement)
        {
            IsHitTestVisible = false;
        }

        public bool IsHorizontal { get; set; }

        public double Left { get; set; }

        public double Top { get; set; }

        protected override void OnRender(DrawingContext drawingContext)
        {
            var size = AdornedElement.RenderSize;
            var bar = IsHorizontal
                ? new Rect(Left - Thickness / 2, 0, Thickness, size.Height)
                : new Rect(0, Top - Thickness / 2, size.Width, Thickness);
            drawingContext.DrawRectangle(Fill, null, bar);
        }
    }
}
