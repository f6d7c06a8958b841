using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using C1.Win.C1Sizer;
using Xunit;

namespace NetFx.Tests
{
    public class C1SizerTests
    {
        [Fact]
        public void LicenceCheckRefusesTheComponentsWithoutALicence()
        {
            Assert.Throws<LicenseException>(() => new C1Sizer());
            Assert.Throws<LicenseException>(() => new C1SizerLight());
        }

        // behind the licence refusal: the constructor runs up to its check (the fields are set), then the form is
        // hooked through the extender property; AutoResize set back to false stops the scaling
        [Fact]
        public void SizerLightScalesTheFormsChildrenOnlyWhileAutoResizeIsOn()
        {
            var light = (C1SizerLight)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(C1SizerLight));
            var e = Assert.Throws<System.Reflection.TargetInvocationException>(() => typeof(C1SizerLight).GetConstructor(Type.EmptyTypes).Invoke(light, null));
            Assert.IsType<LicenseException>(e.InnerException);
            using (var form = new System.Windows.Forms.Form { ClientSize = new Size(200, 200) })
            {
                var button = new System.Windows.Forms.Button { Bounds = new Rectangle(10, 10, 50, 20) };
                form.Controls.Add(button);
                light.SetAutoResize(form, true);
                form.ClientSize = new Size(400, 400);
                Assert.Equal(100, button.Width);

                light.SetAutoResize(form, false);
                form.ClientSize = new Size(200, 200);
                Assert.Equal(100, button.Width);
            }
        }

        // behind the licence refusal: a grid's one row stays when the row count is set to 0, and the setter returns
        [Fact]
        public async System.Threading.Tasks.Task RowCountOfZeroKeepsTheLastRowAndReturns()
        {
            var grid = System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(C1.Win.C1Sizer.Grid));
            var rows = (RowCollection)typeof(RowCollection).GetConstructor(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic,
                null, new[] { typeof(C1.Win.C1Sizer.Grid), typeof(int) }, null).Invoke(new object[] { grid, 1 });
            var set = System.Threading.Tasks.Task.Run(() => rows.Count = 0);
            Assert.Same(set, await System.Threading.Tasks.Task.WhenAny(set, System.Threading.Tasks.Task.Delay(5000)));
            Assert.Equal(1, rows.Count);
        }

        [Fact]
        public void StylePaintsItsGradientAndNothingWhenTransparent()
        {
            var style = new Style { BackColor = Color.Red, BackColor2 = Color.Blue, GradientMode = GradientMode.Vertical };
            using (var bmp = new Bitmap(40, 40))
            using (var g = Graphics.FromImage(bmp))
            {
                style.Render(g, new Rectangle(0, 0, 40, 40));
                Color top = bmp.GetPixel(20, 1), bottom = bmp.GetPixel(20, 38);
                Assert.True(top.R > 200 && top.B < 50);
                Assert.True(bottom.B > 200 && bottom.R < 50);

                g.Clear(Color.White);
                new Style().Render(g, new Rectangle(0, 0, 40, 40));
                Assert.Equal(Color.White.ToArgb(), bmp.GetPixel(20, 20).ToArgb());
            }
        }

        [Fact]
        public void ConvertersParseCornersAndBlendsAndRejectBadText()
        {
            var corners = TypeDescriptor.GetConverter(typeof(Corners));
            var c = (Corners)corners.ConvertFrom(null, CultureInfo.InvariantCulture, "3,6");
            Assert.Equal(new Corners(3, 3, 6, 6), c);
            Assert.Throws<ArgumentException>(() => corners.ConvertFrom(null, CultureInfo.InvariantCulture, "1,2,3"));

            var blend = TypeDescriptor.GetProperties(typeof(Style))["GradientBlend"].Converter;
            var b = (Blend)blend.ConvertFrom("0,0;0.5,1;1,0");
            Assert.Equal(new[] { 0f, 0.5f, 1f }, b.Positions);
            Assert.Throws<ArgumentException>(() => blend.ConvertFrom("0,0;0.7,1;0.5,0;1,0"));
            Assert.Throws<ArgumentException>(() => blend.ConvertFrom("0.2,0;1,1"));
        }
    }
}
