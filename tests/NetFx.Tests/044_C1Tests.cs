using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using C1.BarCode;
using C1.Web.Api.BarCode;
using C1.Win.BarCode;
using Xunit;

namespace NetFx.Tests
{
    public class WebApiBarCodeTests
    {
        static ZXing.Result Read(Image image, ZXing.BarcodeFormat format)
        {
            var reader = new ZXing.BarcodeReader();
            reader.Options.PossibleFormats = new[] { format };
            reader.Options.TryHarder = true;
            return reader.Decode((Bitmap)image);
        }

        // The image renderer draws the symbol of its text and code type; ZXing reads it back.
        [Theory]
        [InlineData(C1.BarCode.CodeType.Code39, "C1 BARCODE", ZXing.BarcodeFormat.CODE_39)]
        [InlineData(C1.BarCode.CodeType.Code_128auto, "ABC-123 xyz", ZXing.BarcodeFormat.CODE_128)]
        [InlineData(C1.BarCode.CodeType.QRCode, "https://example.org/?q=1", ZXing.BarcodeFormat.QR_CODE)]
        [InlineData(C1.BarCode.CodeType.RSS14, "0012345678901", ZXing.BarcodeFormat.RSS_14)]
        public void TheImageDecodesBackToItsText(C1.BarCode.CodeType type, string text, ZXing.BarcodeFormat format)
        {
            var barcode = new C1BarCode { CodeType = type, Text = text, ModuleSize = 2, QuietZone = new C1.BarCode.QuietZone(10, 10, 10, 10) };
            var result = Read(barcode.Image, format);
            Assert.NotNull(result);
            Assert.StartsWith(text, result.Text);
        }

        // The options of the code type reach the engine: a higher QR error level makes a larger symbol.
        [Fact]
        public void QRCodeOptionsReachTheEngine()
        {
            var barcode = new C1BarCode { CodeType = C1.BarCode.CodeType.QRCode, Text = "HELLO WORLD 12345", ModuleSize = 2 };
            int low = barcode.Image.Width;
            barcode.QRCodeOptions.ErrorLevel = QRCodeErrorLevel.High;
            Assert.True(barcode.Image.Width > low);
            Assert.Equal("HELLO WORLD 12345", Read(barcode.Image, ZXing.BarcodeFormat.QR_CODE).Text);
        }

        [Fact]
        public void InterleavedTwoOfFiveDrawsBearerBarsInTheirColour()
        {
            var barcode = new C1BarCode { CodeType = C1.BarCode.CodeType.Code25intlv, Text = "12345670", ModuleSize = 2 };
            barcode.Code25intlvOptions.LineStroke = Color.Red;
            Assert.Equal(0, Count((Bitmap)barcode.Image, Color.Red));
            barcode.Code25intlvOptions.BearBar = true;
            // a line along the top and one along the bottom, as wide as the symbol
            Assert.True(Count((Bitmap)barcode.Image, Color.Red) >= 2 * (barcode.Image.Width - 2));
        }

        static int Count(Bitmap b, Color colour)
        {
            int n = 0;
            for (int y = 0; y < b.Height; y++)
                for (int x = 0; x < b.Width; x++)
                    if (b.GetPixel(x, y).ToArgb() == colour.ToArgb())
                        n++;
            return n;
        }

        [Fact]
        public void AFixedLengthPadsTheTextWithZeros()
        {
            var barcode = new C1BarCode { CodeType = C1.BarCode.CodeType.Code39, Text = "42", TextFixedLength = 6, ModuleSize = 2, QuietZone = new C1.BarCode.QuietZone(10, 0, 10, 0) };
            Assert.Equal("000042", Read(barcode.Image, ZXing.BarcodeFormat.CODE_39).Text);
        }

        [Fact]
        public void AVerticalDirectionTurnsTheImage()
        {
            var barcode = new C1BarCode { CodeType = C1.BarCode.CodeType.Code39, Text = "TURN", ModuleSize = 2 };
            var across = barcode.Image.Size;
            barcode.BarDirection = BarCodeDirection.TopToBottom;
            Assert.Equal(new Size(across.Height, across.Width), barcode.Image.Size);
        }

        [Fact]
        public void RefusalsAndTheErrorImage()
        {
            var barcode = new C1BarCode();
            Assert.Equal("BarHeight must be > 0.", Assert.Throws<BarCodeException>(() => barcode.BarHeight = 0).Message);
            Assert.Throws<BarCodeException>(() => barcode.ModuleSize = -1);
            // a symbology the engine does not draw is refused when measured; the service draws the message instead
            barcode.CodeType = C1.BarCode.CodeType.PostNet;
            barcode.Text = "12345";
            var e = Assert.Throws<BarCodeException>(() => barcode.Image);
            using (var error = barcode.RenderExceptionImage(e.Message))
                Assert.Equal(new Size(150, 40), error.Size);
            // an empty text draws a blank image of the background colour
            barcode.CodeType = C1.BarCode.CodeType.Code39;
            barcode.Text = "";
            Assert.Equal(Color.White.ToArgb(), ((Bitmap)barcode.Image).GetPixel(0, 0).ToArgb());
        }

        // The service's request options become C1.BarCode's; a number the query string bound that names no value
        // of an enumeration is refused.
        [Fact]
        public void RequestOptionsConvertToTheEnginesAndUndefinedValuesAreRefused()
        {
            var qr = new C1.Web.Api.BarCode.QRCodeOptions { ErrorLevel = QRCodeErrorLevel.Quality, Version = 5 }.ToBarCodeOptions();
            Assert.Equal(QRCodeErrorLevel.Quality, qr.ErrorLevel);
            Assert.Equal(5, qr.Version);
            var zone = new C1.Web.Api.BarCode.QuietZone { Left = 3, Bottom = 4 }.ToBarCodeOptions();
            Assert.Equal(3, zone.Left);
            Assert.Equal(4, zone.Bottom);
            Assert.Null(((C1.Web.Api.BarCode.PDF417Options)null).ToBarCodeOptions());
            Assert.Throws<BarCodeException>(() => ((C1.BarCode.CodeType)99).ToBarCodeEnum());
            // C1.BarCode's own checks stay: QR model 2 has versions 1 to 40
            Assert.Throws<BarCodeException>(() => new C1.Web.Api.BarCode.QRCodeOptions { Version = 41 }.ToBarCodeOptions());
        }

        // The file result sends the image as PNG.
        [Fact]
        public void TheFileResultSendsThePng()
        {
            var barcode = new C1BarCode { CodeType = C1.BarCode.CodeType.Code39, Text = "PNG", ModuleSize = 2, QuietZone = new C1.BarCode.QuietZone(10, 0, 10, 0) };
            var response = new BarCodeFileResult(new BarCodeRequest(), barcode.Image).ExecuteAsync(CancellationToken.None).Result;
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Equal("image/png", response.Content.Headers.ContentType.MediaType);
            using (var image = Image.FromStream(new MemoryStream(response.Content.ReadAsByteArrayAsync().Result)))
                Assert.Equal("PNG", Read(image, ZXing.BarcodeFormat.CODE_39).Text);
        }

        // Every request meets the licence check first: the generator's constructor asks the licence detector, which
        // refuses here, before it keeps the request (inline in the constructor, so the image is not made past it).
        [Fact]
        public void TheServiceMeetsTheLicenceCheck()
        {
            var e = Assert.Throws<TargetInvocationException>(() => new BarCodeController().Get(new BarCodeRequest { Text = "X" }));
            Assert.Equal("C1.Util.Licensing.LicenseException", e.InnerException.GetType().FullName);
        }
    }
}
