using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.TouchToolKit;
using Xunit;

namespace NetFx.Tests
{
    public class TouchToolKitTests
    {
        [Fact]
        public void LicenceCheckRefusesTheComponents()
        {
            Assert.Throws<LicenseException>(() => new C1Zoom());
            Assert.Throws<LicenseException>(() => new C1ZoomPanel());
            Assert.Throws<LicenseException>(() => new C1ApplicationZoom());
            Assert.Throws<LicenseException>(() => new C1Magnify());
            Assert.Throws<LicenseException>(() => new C1TouchEventProvider());
        }

        static ZoomSizeHelper Zoomer(Control root)
        {
            return new ZoomSizeHelper(root, new ZoomPolicyStorege(new DefaultZoomPolicyStorege()));
        }

        [Fact]
        public void ZoomScalesBoundsAndFontsOfTheControlsAndZoomsBack()
        {
            using (var panel = new Panel { Size = new Size(400, 300), Font = new Font(FontFamily.GenericSansSerif, 8f) })
            {
                var button = new Button { Bounds = new Rectangle(10, 20, 100, 30) };
                var label = new Label { Bounds = new Rectangle(50, 60, 80, 20), Font = new Font(FontFamily.GenericSansSerif, 10f) };
                var inner = new Panel { Bounds = new Rectangle(100, 100, 200, 100) };
                var box = new TextBox { Bounds = new Rectangle(5, 5, 60, 20) };
                inner.Controls.Add(box);
                panel.Controls.AddRange(new Control[] { button, label, inner });

                var zoom = Zoomer(panel);
                var sizer = new SizerInfo(panel, zoom);
                zoom.ZoomBoth(2f, sizer);
                sizer.Terminate();

                Assert.Equal(2f, zoom.CurrentFactor);
                Assert.Equal(new Rectangle(20, 40, 200, 60), button.Bounds);
                Assert.Equal(new Rectangle(200, 200, 400, 200), inner.Bounds);
                Assert.Equal(new Point(10, 10), box.Location);
                Assert.Equal(16f, panel.Font.Size);
                Assert.Equal(16f, button.Font.Size);   // the panel's font, taken by the button
                Assert.Equal(20f, label.Font.Size);    // its own font, zoomed once

                zoom.ZoomBoth(1f, null);
                Assert.Equal(new Rectangle(10, 20, 100, 30), button.Bounds);
                Assert.Equal(8f, panel.Font.Size);
                Assert.Equal(10f, label.Font.Size);
            }
        }

        class FixedSizePolicy : ZoomPolicy
        {
            public override Type TargetType { get { return typeof(Label); } }
            public override void ZoomBounds(Control control, ZoomBoundsInfo infos) { }
        }

        class Customize : IZoomCustimzeEvents
        {
            public Control Skip;
            public void OnControlFontZooming(ControlFontZoomingEventArgs e) { }
            public void OnControlBoundsZooming(ControlBoundsZoomingEventArgs e)
            {
                if (e.TargetControl == Skip) { e.Handled = true; e.ChildrenHandled = true; }
            }
        }

        [Fact]
        public void OwnPoliciesGoFirstDisabledOnesAreSkippedAndHandlersCanKeepAControl()
        {
            using (var panel = new Panel { Size = new Size(400, 300) })
            {
                var label = new Label { Bounds = new Rectangle(10, 10, 50, 20) };
                var list = new ListBox { Bounds = new Rectangle(10, 50, 100, 100) };
                var kept = new Panel { Bounds = new Rectangle(200, 10, 100, 100) };
                var keptChild = new Button { Bounds = new Rectangle(5, 5, 40, 20) };
                kept.Controls.Add(keptChild);
                panel.Controls.AddRange(new Control[] { label, list, kept });

                var storage = new ZoomPolicyStorege(new DefaultZoomPolicyStorege());
                storage.CustomResizePolicies.Add(new FixedSizePolicy());
                Assert.IsType<FixedSizePolicy>(storage.GetPolicy(label));
                Assert.IsType<ListBoxZoomPolicy>(storage.GetPolicy(list));
                storage.CustomResizePolicies[0].Enabled = false;
                Assert.IsType<ControlZoomPolicy>(storage.GetPolicy(label));
                storage.CustomResizePolicies[0].Enabled = true;

                var zoom = new ZoomSizeHelper(panel, storage) { ZoomCustimzeEvents = new Customize { Skip = kept } };
                zoom.ZoomBoth(1.5f, null);
                Assert.Equal(new Rectangle(10, 10, 50, 20), label.Bounds);
                Assert.Equal(new Rectangle(200, 10, 100, 100), kept.Bounds);
                Assert.Equal(new Rectangle(5, 5, 40, 20), keptChild.Bounds);
                Assert.Equal(new Point(15, 75), list.Location);
            }
        }

        [Fact]
        public void ZoomScalesTheRowHeightsOfAGrid()
        {
            using (var panel = new Panel { Size = new Size(400, 300) })
            {
                var grid = new DataGridView { Bounds = new Rectangle(0, 0, 300, 200), AllowUserToAddRows = false };
                grid.Columns.Add("A", "A");
                grid.Rows.Add(3);
                grid.Rows[1].Height = 30;
                panel.Controls.Add(grid);

                var zoom = Zoomer(panel);
                var sizer = new SizerInfo(panel, zoom);
                zoom.ZoomBoth(2f, sizer);
                sizer.Terminate();

                Assert.Equal(60, grid.Rows[1].Height);
            }
        }

        [Fact]
        public void LengthsZoomBetweenFactorsAndInertiaSplitsItsDecelerationByDirection()
        {
            Assert.Equal(150, ZoomSizeHelper.Zoom(100, 1f, 1.5f));
            Assert.Equal(100, ZoomSizeHelper.Zoom(150, 1.5f, 1f));
            Assert.Equal(new Size(40, 20), ZoomSizeHelper.Zoom(new Size(80, 40), 2f, 1f));

            var inertia = new InertiaTranslationBehavior(3, 4);
            Assert.True(inertia.IsDefault);
            inertia.DesiredDeceleration = 0.5f;
            Assert.Equal(0.3, inertia.XDeceleration, 6);
            Assert.Equal(0.4, inertia.YDeceleration, 6);
            inertia.DesiredDisplacement = 25f;   // 5 * 5 / (2 * 25)
            Assert.Equal(0.5, inertia.DecelerationInternal, 6);
            Assert.False(inertia.Clone().IsDefault);
        }
    }
}
