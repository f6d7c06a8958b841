using System.Drawing;
using C1.TalleRen.CustomFields;
using Xunit;

namespace NetFx.Tests
{
    // the custom fields' drawing surface (C1.TalleRen.CustomFields): a field's size in twips becomes a bitmap at a resolution
    public class CustomFieldImageTests
    {
        [Fact]
        public void AFieldIsDrawnIntoABitmapOfItsSizeAtTheResolution()
        {
            // 1 inch x 0.5 inch (1440 twips an inch) at 96 dpi
            using (var ig = new BitmapGraphics(new SizeF(1440, 720), 96))
            {
                Assert.Equal(new Size(96, 48), ig.Image.Size);
                Assert.Equal(new RectangleF(0, 0, 96, 48), ig.Bounds);
                ig.Graphics.FillRectangle(Brushes.Red, ig.Bounds);
                Assert.Equal(Color.Red.ToArgb(), ((Bitmap)ig.Image).GetPixel(95, 47).ToArgb());

                // a new resolution makes a new, empty bitmap of the same field
                ig.Dpi = 192;
                Assert.Equal(new Size(192, 96), ig.Image.Size);
                Assert.Equal(192f, ig.Image.HorizontalResolution);
                Assert.Equal(new RectangleF(0, 0, 192, 96), ig.Bounds);
                Assert.Equal(0, ((Bitmap)ig.Image).GetPixel(10, 10).A);
            }
        }
    }
}
