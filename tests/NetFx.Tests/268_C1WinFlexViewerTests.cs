using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.DxToolkit;
using C1.Win.FlexViewer;
using Xunit;

namespace NetFx.Tests.FlexViewer
{
    // 268_C1WinFlexViewer (C1.Win.FlexViewer.4): the viewer pane and the viewer need their core halves (in no part), so
    // what runs is the element toolkit the pane stands on (a control hosting a tree of elements, 268's stack panel and
    // scroll bars) and the viewer's localizable strings.
    public class FlexViewerTests
    {
        // a fixed-size box, as a page frame is in the viewer's panels
        class Box : DxElement
        {
            public Box(float w, float h) { TargetWidth = w; TargetHeight = h; }
        }

        static DxStackPanel Stack(DxOrientation o, params DxElement[] items)
        {
            var p = new DxStackPanel { Orientation = o };
            foreach (var e in items)
                p.Elements.Add(e);
            return p;
        }

        [Fact]
        public void ControlLaysOutAVerticalStackOverItsClientAreaAndZoomScalesIt()
        {
            using (var host = new DxControl { Size = new Size(300, 400) })
            {
                var a = new Box(100, 50);
                var b = new Box(80, 30);
                var stack = Stack(DxOrientation.Vertical, a, b);
                stack.VerticalSpacing = 10;
                stack.HorizontalAlignment = DxAlignment.Center;
                stack.VerticalAlignment = DxAlignment.Near;
                host.RootElement = stack;
                host.UpdateLayout();
                Assert.Equal(new[] { 100f, 0f, 110f, 60f }, new[] { a.PixelLeft, a.PixelTop, b.PixelLeft, b.PixelTop });
                Assert.Equal(300f, stack.PixelWidth);

                host.ZoomFactor = 2f;   // twice the size: the boxes are 200x100 and 160x60, 20 apart
                host.UpdateLayout();
                Assert.Equal(new[] { 200f, 100f, 50f, 0f }, new[] { a.PixelWidth, a.PixelHeight, a.PixelLeft, a.PixelTop });
                Assert.Equal(120f, b.PixelTop);
                Assert.Same(b, host.HitTest(new Point(150, 130)));
                Assert.Same(stack, host.HitTest(new Point(5, 390)));
            }
        }

        [Fact]
        public void SpreadShrinksTheRowToTheGivenWidthAndHidesWhatDoesNotFit()
        {
            var a = new Box(100, 20) { MinWidth = 10 };
            var b = new Box(300, 20) { MinWidth = 10 };
            var row = Stack(DxOrientation.Horizontal, a, b);
            row.HorizontalAlignment = DxAlignment.Spread;
            float w = 200, h = 0;
            row.Layout(ref w, ref h, 1f);
            Assert.Equal(50f, a.PixelWidth);    // 400 wanted, 200 given: each keeps its share
            Assert.Equal(150f, b.PixelWidth);
            Assert.Equal(50f, b.PixelLeft);
            Assert.Equal(20f, h);

            a.Visible = false;                  // a hidden element takes no room
            w = 200; h = 0;
            row.Layout(ref w, ref h, 1f);
            Assert.True(a.EmptyBounds);
            Assert.Equal(new[] { 0f, 200f }, new[] { b.PixelLeft, b.PixelWidth });
        }

        [Fact]
        public void RightToLeftReversesARowAndInverseFlowAColumn()
        {
            using (var host = new DxControl { Size = new Size(200, 100), RightToLeft = RightToLeft.Yes })
            {
                var a = new Box(50, 20);
                var b = new Box(50, 20);
                var row = Stack(DxOrientation.Horizontal, a, b);
                host.RootElement = row;
                host.UpdateLayout();
                Assert.True(b.PixelLeft < a.PixelLeft);
                Assert.Equal(150f, a.PixelLeft);   // Near is the right edge in right-to-left layout
            }
            var c = new Box(10, 10);
            var d = new Box(10, 15);
            var column = Stack(DxOrientation.Vertical, c, d);
            column.InverseFlow = true;
            float w = 0, h = 0;
            column.Layout(ref w, ref h, 1f);
            Assert.Equal(new[] { 15f, 0f, 25f }, new[] { c.PixelTop, d.PixelTop, h });
        }

        [Fact]
        public void ScrollBarKeepsItsValueInsideTheContentAndSizesItsThumb()
        {
            var bar = new DxVScrollBar { Maximum = 1000, ViewSize = 250 };
            bar.Value = 5000;
            Assert.Equal(750f, bar.Value);
            bar.Value = -3;
            Assert.Equal(0f, bar.Value);
            float w = 0, h = 400;
            bar.Layout(ref w, ref h, 1f);
            bar.Bounds = new C1.Util.DX.RectF(w, h);
            Assert.Equal(17f, w);
            Assert.Equal(100f, bar.ThumbRect.Height);   // a quarter of the content is seen
            bar.ViewSize = 2000;                        // all of it fits: nothing to scroll
            Assert.False(bar.Scrollable);
            Assert.Equal(0f, bar.Value);
            Assert.True(bar.ThumbRect.IsEmpty);
        }

        [Fact]
        public void AnElementBelongsToOnePanel()
        {
            var box = new Box(1, 1);
            Stack(DxOrientation.Vertical, box);
            Assert.Throws<InvalidOperationException>(() => Stack(DxOrientation.Vertical, box));
        }

        [Fact]
        public void StringsStartAtTheirDefaultsAndSaveOnlyWhatChanged()
        {
            var zoom = new ZoomDialogStrings();
            Assert.Equal("Zoom", zoom.DialogCaption);
            Assert.False(zoom.ShouldSerializeDialogCaption());
            zoom.DialogCaption = null;                   // null is kept as an empty string
            Assert.Equal(string.Empty, zoom.DialogCaption);
            Assert.True(zoom.ShouldSerializeDialogCaption());
            zoom.ResetDialogCaption();
            Assert.Equal("Zoom", zoom.DialogCaption);

            var param = new ParameterStrings();
            Assert.Equal("Apply Parameters", param.ApplyParameters);
            Assert.Equal("(Select All)", param.SelectAllLabel);
        }
    }
}
