using System.Drawing;
using C1.ElbeLio.Canvas;
using Xunit;

namespace NetFx.Tests
{
    public class ElbeLioCanvasTests
    {
        // a picture of the given pixels at 96 dpi: 15 twips a pixel
        static Bitmap Picture(int width, int height)
        {
            var bmp = new Bitmap(width, height);
            bmp.SetResolution(96, 96);
            return bmp;
        }

        [Fact]
        public void PictureScaledIntoCellKeepsItsAspectAndIsMovedToTheAlignedCorner()
        {
            // 2880 x 1440 twips into a cell of 2000 x 1000 (1700 wide once reduced to 85%): scaled by 1700 / 2880
            using (var bmp = Picture(192, 96))
            {
                var shape = new PictureShape(bmp, new Size(2000, 1000), ContentAlignment.BottomRight, ImageScaling.Scale);
                Assert.Equal(new Rectangle(0, 150, 1700, 850), shape.Rectangle);
                Assert.Equal(0f, shape.TopClip);

                shape = new PictureShape(bmp, new Size(2000, 1000), ContentAlignment.MiddleCenter, ImageScaling.Stretch);
                Assert.Equal(new Rectangle(0, 0, 1700, 1000), shape.Rectangle);
            }
        }

        [Fact]
        public void PictureClippedToCellIsCroppedWhereItOverhangs()
        {
            // 1440 x 2880 twips, bottom-centred in a cell 1000 high: the 1880 twips above the cell are cropped
            using (var bmp = Picture(96, 192))
            {
                var shape = new PictureShape(bmp, new Size(2000, 1000), ContentAlignment.BottomCenter, ImageScaling.Clip);
                Assert.Equal(new Rectangle(130, 0, 1440, 1000), shape.Rectangle);
                Assert.Equal(1880f, shape.TopClip);
                Assert.Equal(0f, shape.BottomClip);
                Assert.Equal(0f, shape.LeftClip);
                Assert.Equal(0f, shape.RightClip);
            }
            // wider than the reduced cell and top-left: the overhang on the right is cropped
            using (var bmp = Picture(192, 48))
            {
                var shape = new PictureShape(bmp, new Size(2000, 1000), ContentAlignment.TopLeft, ImageScaling.Clip);
                Assert.Equal(new Rectangle(0, 0, 1700, 720), shape.Rectangle);
                Assert.Equal(1180f, shape.RightClip);
                Assert.Equal(0f, shape.TopClip);
            }
        }

        [Fact]
        public void TextBoxTakesTheSizeOfItsTextWhereNoneIsGiven()
        {
            var shape = new TextBoxShape("Hello, canvas", 5, 7, -1, 300);
            var shorter = new TextBoxShape("Hi", 5, 7, -1, -1);
            Assert.Equal(new Point(5, 7), shape.Rectangle.Location);
            Assert.Equal(300, shape.Rectangle.Height);
            Assert.True(shape.Rectangle.Width > shorter.Rectangle.Width);
            Assert.True(shorter.Rectangle.Height > 0);
            // an explicit size is kept, zero included
            Assert.Equal(new Size(0, 40), new TextBoxShape("Hello", 0, 0, 0, 40).Rectangle.Size);
        }
    }
}
