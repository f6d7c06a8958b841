using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using C1.Win.C1Tile;
using Xunit;

namespace NetFx.Tests
{
    public class TileTests
    {
        // behind the licence check: the setup its constructor runs once the check has passed
        static C1TileControl NewTileControl()
        {
            var tc = (C1TileControl)FormatterServices.GetUninitializedObject(typeof(C1TileControl));
            var e = Assert.Throws<TargetInvocationException>(() => typeof(C1TileControl).GetConstructor(Type.EmptyTypes).Invoke(tc, null));
            Assert.IsType<LicenseException>(e.InnerException);
            typeof(C1TileControl).GetMethod("Initialize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(tc, null);
            return tc;
        }

        [Fact]
        public void LicenceCheckRefusesTheTileControlAlsoAtDesignTime()
        {
            Assert.Throws<LicenseException>(() => new C1TileControl());
            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(Form));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                var e = Record.Exception(() => host.CreateComponent(typeof(C1TileControl)));
                while (e?.InnerException != null) e = e.InnerException;
                Assert.IsType<LicenseException>(e);
            }
        }

        [Fact]
        public void TileControlPaintsItsGroupsAndTakesClicks()
        {
            // behind the licence check: the setup its constructor runs once the check has passed
            var tc = NewTileControl();
            var groups = new[] { new Group { Text = "One" }, new Group { Text = "Two" } };
            for (int i = 0; i < 4; i++)
                groups[i % 2].Tiles.Add(new Tile { HorizontalSize = 1 + i % 2, BackColor = i % 2 == 0 ? Color.SteelBlue : Color.SeaGreen });
            foreach (var g in groups)
                tc.Groups.Add(g);
            var template = new Template();
            template.Elements.Add(new TextElement());
            tc.Templates.Add(template);
            tc.DefaultTemplate = template;
            tc.AllowChecking = true;
            using (var form = new Form { ClientSize = new Size(600, 400) })
            {
                tc.Dock = DockStyle.Fill;
                form.Controls.Add(tc);
                form.Show();
                Application.DoEvents();
                Point Inside(Group g, Tile t) => new Point(tc.Padding.Left + g.X + t.X + 2, tc.Padding.Top + g.Y + t.Y + 2);

                // the second group follows the first; its tiles are two cells wide; each tile is painted in its colour
                Assert.Equal(groups[0].Tiles[0].Y, groups[1].Tiles[0].Y);
                Assert.True(groups[1].X > groups[0].X + groups[0].Tiles[0].Width);
                Assert.Equal(2 * tc.CellWidth + tc.CellSpacing, groups[1].Tiles[0].Width);
                using (var bmp = new Bitmap(tc.Width, tc.Height))
                {
                    tc.DrawToBitmap(bmp, new Rectangle(Point.Empty, tc.Size));
                    foreach (var g in groups)
                        foreach (Tile t in g.Tiles)
                            Assert.Equal(t.BackColor.ToArgb(), bmp.GetPixel(Inside(g, t).X, Inside(g, t).Y).ToArgb());
                    Assert.Equal(tc.BackColor.ToArgb(), bmp.GetPixel(tc.Width - 3, tc.Height - 3).ToArgb());
                }

                // a right click checks the tile under the mouse, a left one clicks it; a click beside the tiles does nothing
                Tile target = groups[1].Tiles[1];
                Assert.Same(target, tc.GetTileAt(Inside(groups[1], target)));
                int clicks = 0;
                tc.TileClicked += (s, a) => { Assert.Same(target, a.Tile); clicks++; };
                void Click(MouseButtons button, Point pt) => typeof(C1TileControl).GetMethod("OnMouseClick", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(tc, new object[] { new MouseEventArgs(button, 1, pt.X, pt.Y, 0) });
                Click(MouseButtons.Right, Inside(groups[1], target));
                Click(MouseButtons.Left, Inside(groups[1], target));
                Click(MouseButtons.Left, new Point(tc.Width - 3, tc.Height - 3));
                Assert.Equal(new[] { target }, tc.CheckedTiles);
                Assert.Equal(1, clicks);
                Assert.Same(target, tc.FocusedTile);
            }
        }

        [Fact]
        public void GroupTitlesAreDrawnLightOnTheDarkBackground()
        {
            // behind the licence check, on a shown form (whose fore colour is the system's dark text colour)
            var tc = NewTileControl();
            var group = new Group { Text = "WWWW MMMM" };
            group.Tiles.Add(new Tile());
            tc.Groups.Add(group);
            using (var form = new Form { ClientSize = new Size(600, 400) })
            {
                tc.Dock = DockStyle.Fill;
                form.Controls.Add(tc);
                form.Show();
                Application.DoEvents();
                using (var bmp = new Bitmap(tc.Width, tc.Height))
                {
                    tc.DrawToBitmap(bmp, new Rectangle(Point.Empty, tc.Size));
                    // the title's band: above the group's tiles, from the title's inset on
                    var band = new Rectangle(tc.Padding.Left + group.X + tc.GroupTextX, tc.Padding.Top + group.Y + tc.GroupTextY,
                        200, tc.GroupPadding.Top - tc.GroupTextY);
                    float brightest = 0;
                    for (int x = band.Left; x < band.Right; x++)
                        for (int y = band.Top; y < band.Bottom; y++)
                            brightest = Math.Max(brightest, bmp.GetPixel(x, y).GetBrightness());
                    Assert.True(brightest > 0.6f, "brightest title pixel " + brightest);
                }
            }
        }

        [Fact]
        public void GroupsHoldTheirTilesAndATileBelongsToOneGroupAtATime()
        {
            var g1 = new Group { Text = "One" };
            var g2 = new Group { Text = "Two" };
            var a = new Tile { Text = "a" };
            var b = new Tile { Text = "b" };
            g1.Tiles.Add(a);
            g1.Tiles.Add(b);
            Assert.Same(g1, a.Group);
            Assert.Equal(1, b.Index);
            Assert.ThrowsAny<Exception>(() => g2.Tiles.Add(a));
            Assert.Empty(g2.Tiles);
            g1.Tiles.Remove(a);
            Assert.Null(a.Group);
            g2.Tiles.Add(a);
            Assert.Same(g2, a.Group);
            Assert.Equal(0, b.Index);
        }

        // a tile of another group set as an item is refused before it enters the list
        [Fact]
        public void ATileOfAnotherGroupIsRefusedAndLeftOutOfTheList()
        {
            var g1 = new Group { Text = "One" };
            var g2 = new Group { Text = "Two" };
            var a = new Tile { Text = "a" };
            var b = new Tile { Text = "b" };
            g1.Tiles.Add(a);
            g2.Tiles.Add(b);
            Assert.ThrowsAny<Exception>(() => g2.Tiles[0] = a);
            Assert.Same(b, g2.Tiles[0]);
            Assert.Same(g2, b.Group);
            Assert.Same(g1, a.Group);
        }

        [Fact]
        public void AGroupRemovedFromOneControlCanJoinAnother()
        {
            using (var first = NewTileControl())
            using (var second = NewTileControl())
            {
                var group = new Group { Text = "One" };
                first.Groups.Add(group);
                first.Groups.Remove(group);
                second.Groups.Add(group);
                Assert.Same(second, group.TileControl);
                Assert.Empty(first.Groups);
            }
        }

        [Fact]
        public void CheckingATileRaisesCheckedChangedOnlyOnARealChange()
        {
            var group = new Group();
            var tile = new Tile();
            group.Tiles.Add(tile);
            int raised = 0;
            tile.CheckedChanged += (s, e) => raised++;
            tile.Checked = true;
            tile.Checked = true;
            Assert.Equal(1, raised);
            tile.Checked = false;
            Assert.Equal(2, raised);
            Assert.False(tile.Checked);
        }

        [Fact]
        public void ATemplateWithSlidesClonesItsElementsAndSlides()
        {
            var template = new Template { Name = "t" };
            template.Elements.Add(new TextElement { Text = "title" });
            var slide = new Slide();
            slide.Elements.Add(new ImageElement());
            template.Slides.Add(slide);
            var copy = (Template)template.Clone();
            Assert.Single(copy.Elements);
            Assert.Equal("title", ((TextElement)copy.Elements[0]).Text);
            Assert.NotSame(template.Elements[0], copy.Elements[0]);
            Assert.Single(copy.Slides);
            Assert.IsType<ImageElement>(copy.Slides[0].Elements[0]);
        }
    }

    // 256_C1's gesture layer: a host and a sink as a window plays them, feeding touch samples to the recognizer.
    public class GestureRecognizerTests
    {
        class Host : InputHost
        {
            internal long Now;
            internal readonly System.Collections.Generic.List<string> Calls = new System.Collections.Generic.List<string>();
            internal override long bh { get { return Now; } }
            internal override float ba { get { return 10f; } }
            internal override float bd { get { return 5f; } }
            internal override void ah(EventSink sink) { Calls.Add("handed back"); }
            internal override void t(GestureRecognizer r) { Calls.Add("timer on"); }
            internal override void u(GestureRecognizer r) { Calls.Add("timer off"); }
            internal override void ki() { Calls.Add("end"); }
            internal override bool p(GestureEvent g) { Calls.Add("begin"); return true; }
            internal override bool q(GestureEvent g) { Calls.Add("update"); return true; }
        }

        class Sink : EventSink
        {
            internal readonly System.Collections.Generic.List<GestureEvent> Events = new System.Collections.Generic.List<GestureEvent>();
            internal override void dp(GestureEvent g) { Events.Add(g); }
            internal override void dq(GestureEvent g) { Events.Add(g); }
        }

        [Fact]
        public void AOneFingerDragStartsMovesAndStopsAndHandsTheSinkBack()
        {
            var host = new Host { Now = 1000000 };
            var sink = new Sink();
            var r = new GestureRecognizer(host, sink);
            r.samples.Add(new TouchSample(1, 10, 10));
            r.Advance(host.Now + 100000);
            Assert.True(sink.Events[0].IsStart);
            // the handler of the start picks the axes it follows; untracked axes do not move
            sink.Events[0].State.CurrentPhase = PhaseKind.TrackX;
            r.samples[0] = new TouchSample(1, 40, 12);
            r.Advance(host.Now + 200000);
            var move = sink.Events[sink.Events.Count - 1];
            Assert.False(move.IsStop);
            Assert.Equal(30f, move.Transform.OffsetX, 3);
            Assert.Equal(0f, move.Transform.OffsetY, 3);
            r.samples.Clear();
            r.Advance(host.Now + 300000);
            Assert.True(sink.Events[sink.Events.Count - 1].IsStop);
            // no inertia was asked for (the overrides stay unset), so the release is final
            Assert.Equal("handed back", host.Calls[host.Calls.Count - 1]);
            Assert.DoesNotContain("timer on", host.Calls);
        }

        [Fact]
        public void AFlickWithADecelerationGoesOnByInertiaAndCommitsFurtherAlong()
        {
            var host = new Host { Now = 1000000 };
            var sink = new Sink();
            var r = new GestureRecognizer(host, sink);
            r.samples.Add(new TouchSample(1, 10, 10));
            r.Advance(host.Now + 100000);
            sink.Events[0].State.CurrentPhase = PhaseKind.TrackX;
            // a deceleration set by the handler asks for inertia along the tracked axis
            sink.Events[0].State.OverrideX = 0.01f;
            r.samples[0] = new TouchSample(1, 40, 10);
            r.Advance(host.Now + 200000);
            r.samples.Clear();
            host.Now += 300000;
            r.Advance(host.Now);
            Assert.Contains("timer on", host.Calls);
            Assert.False(sink.Events[sink.Events.Count - 1].IsStop);
            r.Tick(host.Now + 100000);
            var drift = sink.Events[sink.Events.Count - 1];
            Assert.True(drift.IsMove);
            Assert.True(drift.Transform.OffsetX > 30f);
            r.Tick(host.Now + 100000000);
            var end = sink.Events[sink.Events.Count - 1];
            Assert.True(end.IsStop);
            Assert.True(end.Transform.OffsetX >= drift.Transform.OffsetX);
            Assert.Contains("timer off", host.Calls);
            Assert.Equal("handed back", host.Calls[host.Calls.Count - 1]);
        }

        [Fact]
        public void ASpanBeyondIntMillisecondsResetsInsteadOfTracking()
        {
            var host = new Host { Now = 0 };
            var sink = new Sink();
            var r = new GestureRecognizer(host, sink);
            r.samples.Add(new TouchSample(1, 10, 10));
            r.Advance(((long)int.MaxValue + 1) * 10000L);
            Assert.Empty(sink.Events);
            r.Advance(-20000);
            Assert.Empty(sink.Events);
        }
    }
}
