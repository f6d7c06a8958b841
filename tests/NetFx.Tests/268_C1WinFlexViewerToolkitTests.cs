using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Util.DX;
using C1.Win.DxToolkit;
using Xunit;

namespace NetFx.Tests.FlexViewer
{
    // 268_C1WinFlexViewer's element toolkit as the viewer pane builds on it (plan268 P3): the grid that lays the pane
    // out, the scroll viewers of the pages and thumbnails, the flow panel the thumbnails wrap in, the mouse and keys
    // routed from the host control to its elements, and the styles' colours.
    public class FlexViewerToolkitTests
    {
        class Box : DxElement
        {
            public Box(float w, float h) { TargetWidth = w; TargetHeight = h; }
        }

        // the host control with its mouse entry points open to the test (Windows Forms calls them on a real window)
        class Host : DxControl
        {
            public void Down(int x, int y, MouseButtons b = MouseButtons.Left) { OnMouseDown(new MouseEventArgs(b, 1, x, y, 0)); }
            public void Move(int x, int y, MouseButtons b = MouseButtons.Left) { OnMouseMove(new MouseEventArgs(b, 0, x, y, 0)); }
            public void Up(int x, int y, MouseButtons b = MouseButtons.Left) { OnMouseUp(new MouseEventArgs(b, 1, x, y, 0)); }
        }

        // an element that keeps the pointer while pressed and records the events it gets, in its own pixels
        class Recorder : Box
        {
            public readonly System.Collections.Generic.List<string> Log = new System.Collections.Generic.List<string>();
            public Recorder() : base(0, 0) { }
            internal override bool HitTestable { get { return true; } }
            internal override bool CanCapture { get { return true; } }
            internal override void OnPointerEvent(DxPointerEventArgs e)
            {
                Log.Add(e.EventType + " " + e.X + "," + e.Y);
                e.Handled = true;
            }
        }

        [Fact]
        public void GridLaysTwoByTwoCellsWithAFixedAStarAndAnAutoSizeAndASpan()
        {
            var grid = new DxGridPanel { HorizontalSpacing = 10, VerticalSpacing = 5 };
            grid.SetColumnWidth(0, 100);    // fixed
            grid.SetColumnWidth(1, -1);     // the room left
            grid.SetRowHeight(1, 50);       // row 0 is as tall as its tallest element
            Box a = new Box(80, 30), b = new Box(20, 40), c = new Box(0, 0);
            grid.AddElement(a, 0, 0);
            grid.AddElement(b, 0, 1);
            grid.AddElement(c, 1, 0, 1, 2);  // across both columns
            using (var host = new DxControl { Size = new Size(300, 200) })
            {
                host.RootElement = grid;
                host.UpdateLayout();
                // each element fills its cells: column 1 gets 300 - 100 - 10, row 0 the 40 of b
                Assert.Equal(new[] { 0f, 0f, 100f, 40f }, Ltrb(a));
                Assert.Equal(new[] { 110f, 0f, 300f, 40f }, Ltrb(b));
                Assert.Equal(new[] { 0f, 45f, 300f, 95f }, Ltrb(c));

                // right to left: the columns change sides
                host.RightToLeft = RightToLeft.Yes;
                grid.SetDirty();
                host.UpdateLayout();
                Assert.Equal(new[] { 200f, 0f, 300f, 40f }, Ltrb(a));
                Assert.Equal(new[] { 0f, 0f, 190f, 40f }, Ltrb(b));
            }
            Assert.Throws<ArgumentOutOfRangeException>(() => grid.AddElement(new Box(1, 1), -1, 0));
        }

        static float[] Ltrb(DxElement e)
        {
            RectF r = e.Bounds;
            return new[] { r.Left, r.Top, r.Right, r.Bottom };
        }

        [Fact]
        public void ScrollViewerClampsItsOffsetAndScrollsAnElementIntoView()
        {
            var list = new DxStackPanel { Orientation = DxOrientation.Vertical };
            var rows = new Box[10];
            for (int i = 0; i < rows.Length; i++)
                list.Elements.Add(rows[i] = new Box(100, 50));
            var viewer = new DxScrollViewer { HorizontalAlignment = DxAlignment.Near, VerticalAlignment = DxAlignment.Near };
            viewer.Content = list;
            int moved = 0;
            viewer.ScrollOffsetChanged += (s, e) => moved++;
            using (var host = new DxControl { Size = new Size(200, 100) })
            {
                host.RootElement = viewer;
                host.UpdateLayout();
                Assert.Equal(500f, viewer.ExtentHeight);
                Assert.Equal(100f, viewer.ViewportHeight);

                // kept within 0..extent - viewport; no horizontal room to scroll
                viewer.SetPixelScrollOffset(5000, 9999);
                Assert.Equal(0f, viewer.PixelHorizontalOffset);
                Assert.Equal(400f, viewer.PixelVerticalOffset);
                Assert.Equal(-400f, list.PixelTop);          // the content moves up by the offset
                viewer.SetPixelScrollOffset(0, -20);
                Assert.Equal(0f, viewer.PixelVerticalOffset);

                // the least scroll that shows the row: its bottom at the viewport's bottom, then its top at the top
                viewer.ScrollIntoView(rows[6], 0, 0, -1, -1);
                Assert.Equal(250f, viewer.PixelVerticalOffset);
                viewer.ScrollIntoView(rows[1], 0, 0, -1, -1);
                Assert.Equal(50f, viewer.PixelVerticalOffset);
                viewer.ScrollIntoView(rows[1], 0, 0, -1, -1);  // already shown: no move
                Assert.Equal(4, moved);
                viewer.ScrollIntoView(rows[1], 0, 0, -1, 30);  // from a remembered offset that shows it
                Assert.Equal(30f, viewer.PixelVerticalOffset);

                // a scroll bar given an element of the viewer follows it and moves it
                var bar = new DxVScrollBar();
                bar.ScrollableElement = list;
                Assert.Equal(500f, bar.Maximum);
                Assert.Equal(30f, bar.Value);
                bar.Value = 120;
                Assert.Equal(120f, viewer.PixelVerticalOffset);
            }

            // the thumbnails' way: a top-down flow, Spread down, is one column as long as its items (at least the
            // viewport), scrolled down
            var flow = new DxFlowPanel { FlowDirection = DxFlowDirection.TopDown };
            for (int i = 0; i < 3; i++)
                flow.Elements.Add(new Box(40, 30));
            var thumbs = new DxScrollViewer { VerticalAlignment = DxAlignment.Spread, Content = flow };
            using (var host = new DxControl { Size = new Size(200, 100) })
            {
                host.RootElement = thumbs;
                host.UpdateLayout();
                Assert.Equal(100f, flow.PixelHeight);          // 90 stretched to the viewport
                flow.Elements.Add(new Box(40, 30));
                flow.Elements.Add(new Box(40, 30));
                host.UpdateLayout();
                Assert.Equal(150f, thumbs.ExtentHeight);       // five in one column: it scrolls
                Assert.Equal(40f, thumbs.ExtentWidth);
            }
        }

        [Fact]
        public void MouseEventsBecomePointerEventsInTheElementsPixelsAndAPressCapturesThePointer()
        {
            var args = new DxPointerEventArgs(new MouseEventArgs(MouseButtons.Left, 2, 30, 40, 0), DxPointerEventType.Pressed, Keys.Control);
            Assert.True(args.LeftButton);
            Assert.False(args.RightButton);
            Assert.True(args.AnyButton);
            Assert.Equal(2, args.Clicks);
            Assert.False(args.NoKeyModifiers);
            Assert.Equal(30, args.ClientX);
            Assert.Equal(40, args.ClientY);
            Assert.False(new DxPointerEventArgs(new MouseEventArgs(MouseButtons.None, 0, 1, 1, 0), DxPointerEventType.Moved, Keys.None).AnyButton);
            Assert.Equal(DxKeys.Control | DxKeys.A, new DxKeyEventArgs(new KeyEventArgs(Keys.Control | Keys.A)).CombinedKey);

            var grid = new DxGridPanel();
            grid.SetColumnWidth(0, 100);
            grid.SetRowHeight(0, 20);
            grid.SetRowHeight(1, 30);
            var rec = new Recorder();
            grid.AddElement(new Box(10, 10), 0, 0);
            grid.AddElement(rec, 1, 0);
            using (var host = new Host { Size = new Size(100, 100) })
            {
                host.RootElement = grid;
                host.Down(15, 25);              // 5 below the recorder's top
                host.Move(15, 90);              // outside it, but it holds the pointer
                host.Up(16, 26);                // back near the press: also a click
                Assert.Equal(new[] { "Pressed 15,5", "Moved 15,70", "Released 16,6", "Clicked 16,6" }, rec.Log.ToArray());
                Assert.Null(host.CaptureElement);
            }
        }

        [Fact]
        public void FlowPanelWrapsItsItemsInRowsOrColumns()
        {
            var flow = new DxFlowPanel { HorizontalSpacing = 10, VerticalSpacing = 10 };
            var items = new Box[5];
            for (int i = 0; i < items.Length; i++)
                flow.Elements.Add(items[i] = new Box(40, 30));
            float w = 150, h = 0;
            flow.Layout(ref w, ref h, 1f);
            // three fit in 150 (40 + 10 + 40 + 10 + 40), the fourth starts the next row
            Assert.Equal(new[] { 100f, 0f, 140f, 30f }, Ltrb(items[2]));
            Assert.Equal(new[] { 0f, 40f, 40f, 70f }, Ltrb(items[3]));
            Assert.Equal(70f, h);

            flow.FlowDirection = DxFlowDirection.TopDown;
            w = 0;
            h = 100;
            flow.Layout(ref w, ref h, 1f);
            // two fit in 100 down (30 + 10 + 30), the third starts the next column
            Assert.Equal(new[] { 0f, 40f, 40f, 70f }, Ltrb(items[1]));
            Assert.Equal(new[] { 50f, 0f, 90f, 30f }, Ltrb(items[2]));
            Assert.Equal(140f, w);
        }

        class TestStyle : DxStyle
        {
            public readonly Colors Colors;
            public int Updates;
            public TestStyle()
            {
                Colors = new Colors(this, 1);
            }
            protected override void Initialize()
            {
                Colors[0] = ColorF.White;
                Colors.SetUpdateAction(0, s => ((TestStyle)s).Updates++);
            }
            internal override Colors GetColors() { return Colors; }
        }

        [Fact]
        public void AStylesColourChangeRunsItsUpdateActionAndReportsOncePerBatch()
        {
            var style = new TestStyle();
            int changed = 0;
            style.Changed += (s, e) => changed++;
            style.Attach(null);
            Assert.Equal(ColorF.White, style.Colors[0]);
            Assert.Equal(0, changed);                       // filling the style reports nothing

            style.BeginUpdate();
            style.Colors[0] = ColorF.Black;
            style.Colors[0] = new ColorF(1, 0, 0, 1);
            Assert.Equal(0, changed);
            style.EndUpdate();
            Assert.Equal(1, changed);
            Assert.Equal(2, style.Updates);
            style.Colors[0] = new ColorF(1, 0, 0, 1);         // the same colour: nothing
            Assert.Equal(1, changed);
            Assert.Equal(2, style.Updates);
        }
    }
}
