using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using C1.BarCode;
using C1.Win.BarCode;
using Xunit;
using Rect = C1.Win.Interop.Rect;

namespace NetFx.Tests
{
    public class BarCodeTests
    {
        class DataMatrixProbe : DataMatrixEncoder
        {
            public byte[] Codewords => nv;
        }

        // Encodes text, draws it as the example does (96 dpi, width pixels wide, from (0, 0)) and
        // gives the image; direction turns the drawing.
        static Bitmap Draw(BarCodeBase code, string text, int width, BarCodeDirection direction = BarCodeDirection.LeftToRight)
        {
            code.q = code.r = 96;
            code.v = new C1.Win.Interop.Size(width, -1);
            code.Value = text;
            var size = code.Measure();
            int w = (int)size.Width, h = (int)size.Height;
            bool turned = direction == BarCodeDirection.TopToBottom || direction == BarCodeDirection.BottomToTop;
            var bitmap = new Bitmap(turned ? h : w, turned ? w : h);
            using (var g = Graphics.FromImage(bitmap))
            {
                // The device turns about the centre of the bounds, so the symbol is drawn in bounds
                // of its own size centred on the image.
                var bounds = new Rect((bitmap.Width - w) / 2.0, (bitmap.Height - h) / 2.0, w, h);
                using (var device = new BarCodeDrawingDevice(g, direction, bounds, Color.White, Color.Black, SystemFonts.DefaultFont))
                    code.Render(device, Color.Black, bounds.Location);
            }
            return bitmap;
        }

        static bool Dark(Bitmap b, int x, int y) => b.GetPixel(x, y).GetBrightness() < 0.5f;

        // The widths of the alternating light and dark runs along a row (or a column), the first
        // run light.
        static List<int> Runs(Bitmap b, int line, bool column = false)
        {
            var runs = new List<int> { 0 };
            bool dark = false;
            for (int i = 0; i < (column ? b.Height : b.Width); i++)
            {
                bool d = column ? Dark(b, line, i) : Dark(b, i, line);
                if (d != dark) { runs.Add(0); dark = d; }
                runs[runs.Count - 1]++;
            }
            return runs;
        }

        [Fact]
        public void DataBarDrawsItsElementsInWholeModulesAndPrintsTheCheckDigit()
        {
            var code = new DataBarBase();
            // 96 modules of 4 pixels.
            using (var image = Draw(code, "2001234567890", 384))
            {
                Assert.Equal(384, image.Width);
                var runs = Runs(image, image.Height / 2);
                Assert.All(runs, r => Assert.Equal(0, r % 4));
                var modules = runs.Select(r => r / 4).ToList();
                // Guard: one light, one dark module; then the first character, whose 8 elements
                // take 16 modules, and the finder, which ends with two single modules.
                Assert.Equal(new[] { 1, 1 }, modules.Take(2));
                Assert.Equal(16, modules.Skip(2).Take(8).Sum());
                Assert.Equal(new[] { 1, 1 }, modules.Skip(10 + 3).Take(2));
                Assert.Equal(96, modules.Sum());
            }
            // GTIN 2001234567890 has the check digit 9.
            Assert.Equal("(01)20012345678909", code.DisplayText);
        }

        [Fact]
        public void DataBarPrintsTheCheckDigitOfAGtinThatStartsWithAZero()
        {
            // The EAN-13 4006381333931 as the GTIN 04006381333931: its check digit is 1.
            var code = new DataBarBase { Value = "400638133393" };
            code.Measure();
            Assert.Equal("(01)04006381333931", code.DisplayText);
        }

        [Fact]
        public void TurnedDeviceDrawsTheBarsAcross()
        {
            using (var flat = Draw(new DataBarBase(), "0112345678901231", 192))
            using (var turned = Draw(new DataBarBase(), "0112345678901231", 192, BarCodeDirection.TopToBottom))
            {
                Assert.Equal(flat.Width, turned.Height);
                Assert.Equal(Runs(flat, flat.Height / 2), Runs(turned, turned.Width / 2, true));
            }
        }

        [Fact]
        public void DataMatrixEncodesCodewordsAndDrawsFinderAndTiming()
        {
            var code = new DataMatrixProbe();
            // 10 x 10 modules of 4 pixels in a quiet zone of 4 modules.
            using (var image = Draw(code, "123456", 40))
            {
                // "123456" is three digit pairs, and its error correction of the 10 x 10 symbol.
                Assert.Equal(new byte[] { 142, 164, 186, 114, 25, 5, 88, 102 }, code.Codewords.Take(8));
                Assert.Equal(72, image.Width);
                int Module(int i) => 16 + i * 4 + 2;
                for (int i = 0; i < 10; i++)
                {
                    Assert.True(Dark(image, Module(0), Module(i)));             // solid left
                    Assert.True(Dark(image, Module(i), Module(9)));             // solid bottom
                    Assert.Equal(i % 2 == 0, Dark(image, Module(i), Module(0))); // timing top
                    Assert.Equal(i % 2 == 1, Dark(image, Module(9), Module(i))); // timing right
                }
                Assert.False(Dark(image, 2, 2));
            }
        }

        [Theory]
        [InlineData("12A45", BarCodeException.EnumErrorCode.BadValue)]
        [InlineData("123456789012345", BarCodeException.EnumErrorCode.TooBigValue)]
        [InlineData("21234567890123", BarCodeException.EnumErrorCode.BadValue)]
        [InlineData("", BarCodeException.EnumErrorCode.NotHaveValue)]
        public void DataBarRefusesTextItCannotEncode(string text, BarCodeException.EnumErrorCode error)
        {
            var code = new DataBarBase { Value = text };
            Assert.Equal(error, Assert.Throws<BarCodeException>(() => code.Measure()).ErrorCode);
        }

        [Fact]
        public void DataMatrixRefusesTextItsModeOrSizeCannotHold()
        {
            var x12 = new DataMatrixEncoder { Ecc200EncodingMode = DataMatrixEcc200EncodingMode.X12, Value = "abc" };
            Assert.Equal(BarCodeException.EnumErrorCode.BadValue, Assert.Throws<BarCodeException>(() => x12.Measure()).ErrorCode);
            var big = new DataMatrixEncoder { Value = new string('A', 3117) };
            Assert.Equal(BarCodeException.EnumErrorCode.TooBigValue, Assert.Throws<BarCodeException>(() => big.Measure()).ErrorCode);
        }

        class JapanPostProbe : MicroPdfBarcode
        {
            public byte[] Codes => nv;
        }

        [Fact]
        public void JapanPostCodeEncodesStartDataCheckAndStopAndDrawsFourStateBars()
        {
            var code = new JapanPostProbe();
            // 23 codes of 50 + 10 tenths over 548 pixels: a module of 4 pixels, bars 6 modules high.
            using (var image = Draw(code, "263-0023", 548))
            {
                // Start, 8 digits, 12 pads (14), the check digit that makes the data sum a multiple
                // of 19 (194 + 15 = 209) and stop.
                var expected = new byte[] { 19, 2, 6, 3, 10, 0, 0, 2, 3 }.Concat(Enumerable.Repeat((byte)14, 12)).Concat(new byte[] { 15, 20 });
                Assert.Equal(expected, code.Codes);
                Assert.Equal(24, image.Height);
                // The empty bar of start and stop takes no room: 67 bars of 4 pixels, 4 apart.
                var middle = Runs(image, 12);
                Assert.Equal(67, middle.Count / 2);
                Assert.All(middle.Skip(1).Take(133), r => Assert.Equal(4, r));
                // Start: a full bar, then a bar in the lower two thirds; stop: lower, then full.
                Assert.True(Dark(image, 1, 2) && Dark(image, 1, 21));
                Assert.True(!Dark(image, 9, 2) && Dark(image, 9, 21));
                int last = 66 * 8;
                Assert.True(!Dark(image, last - 7, 2) && Dark(image, last - 7, 21));
                Assert.True(Dark(image, last + 1, 2) && Dark(image, last + 1, 21));
            }
            // A letter takes two codes: A is 11 then 0.
            code.Value = "A";
            code.Measure();
            Assert.Equal(new byte[] { 19, 11, 0, 14 }, code.Codes.Take(4));
        }

        [Theory]
        [InlineData("123456789012345678901", BarCodeException.EnumErrorCode.TooBigValue)]
        [InlineData("100-0001a", BarCodeException.EnumErrorCode.BadValue)]
        [InlineData("", BarCodeException.EnumErrorCode.NotHaveValue)]
        public void JapanPostCodeRefusesTextItCannotEncode(string text, BarCodeException.EnumErrorCode error)
        {
            var code = new MicroPdfBarcode { Value = text };
            Assert.Equal(error, Assert.Throws<BarCodeException>(() => code.Measure()).ErrorCode);
        }
    

        // Draws text through the facade as a caller does: the engine set, its symbol drawn with the caption below on
        // a bitmap of its measured size (a quiet zone of 10 pixels around it).
        static Bitmap DrawEngine(BarEngine engine, string text)
        {
            using (var probe = new Bitmap(1, 1))
            using (var pg = Graphics.FromImage(probe))
            {
                var size = engine.CalculateSize2(new BarCodeDrawingDevice(pg, BarCodeDirection.LeftToRight, new Rect(0, 0, 1, 1), Color.Transparent, Color.Black, SystemFonts.DefaultFont), text);
                var bitmap = new Bitmap((int)size.Width + 20, (int)size.Height + 20);
                using (var g = Graphics.FromImage(bitmap))
                {
                    var bounds = new Rect(0, 0, bitmap.Width, bitmap.Height);
                    using (var device = new BarCodeDrawingDevice(g, BarCodeDirection.LeftToRight, bounds, Color.White, Color.Black, SystemFonts.DefaultFont))
                        engine.DrawEx(device, new Rect(10, 10, size.Width, size.Height), text);
                }
                return bitmap;
            }
        }

        static ZXing.Result Read(Bitmap bitmap, ZXing.BarcodeFormat format)
        {
            var reader = new ZXing.BarcodeReader();
            reader.Options.PossibleFormats = new[] { format };
            reader.Options.TryHarder = true;
            return reader.Decode(bitmap);
        }

        [Fact]
        public void BarEngineDrawsDataBarThroughThisPartsEngine()
        {
            var engine = new BarEngine { CodeType = (BarStyle)CodeType.RSS14, BarWidth = 2 };
            Assert.Equal("(01)00123456789012", engine.GetCaption("0012345678901"));
            using (var bitmap = DrawEngine(engine, "0012345678901"))
            {
                var result = Read(bitmap, ZXing.BarcodeFormat.RSS_14);
                Assert.NotNull(result);
                Assert.Equal("00123456789012", result.Text);
            }
        }

        [Theory]
        [InlineData(CodeType.Code_128auto, "ABC-123 xyz", ZXing.BarcodeFormat.CODE_128)]
        [InlineData(CodeType.Code39, "C1 BARCODE", ZXing.BarcodeFormat.CODE_39)]
        [InlineData(CodeType.EAN_13, "590123412345", ZXing.BarcodeFormat.EAN_13)]
        [InlineData(CodeType.QRCode, "https://example.org/?q=1", ZXing.BarcodeFormat.QR_CODE)]
        [InlineData(CodeType.Pdf417, "PDF417 through the facade", ZXing.BarcodeFormat.PDF_417)]
        public void BarEngineEncodesOtherSymbologiesThroughZXing(CodeType type, string text, ZXing.BarcodeFormat format)
        {
            var engine = new BarEngine { CodeType = (BarStyle)type, BarWidth = 3 };
            using (var bitmap = DrawEngine(engine, text))
            {
                var result = Read(bitmap, format);
                Assert.NotNull(result);
                Assert.StartsWith(text, result.Text);
            }
        }

        [Fact]
        public void QRCodeOptionsSetTheEngineAndAHigherErrorLevelMakesALargerSymbol()
        {
            var engine = new BarEngine { CodeType = (BarStyle)CodeType.QRCode, BarWidth = 1, CaptionPos = BarCodeCaptionPosition.None };
            var low = engine.CalculateSize2(null, "HELLO WORLD 12345");
            new QRCodeOptions { ErrorLevel = QRCodeErrorLevel.High }.UpdateBarEngine(engine);
            var high = engine.CalculateSize2(null, "HELLO WORLD 12345");
            Assert.True(high.Width > low.Width);
        }

        [Theory]
        [InlineData(CodeType.EAN_13, "ABCDEFGHIJKL")]
        [InlineData(CodeType.Code25intlv, "12345")]
        [InlineData(CodeType.Code_128_C, "12AB")]
        [InlineData(CodeType.PostNet, "12345")]
        [InlineData(CodeType.Code39, "")]
        public void BarEngineRefusesTextOrSymbologyItCannotEncode(CodeType type, string text)
        {
            var engine = new BarEngine { CodeType = (BarStyle)type };
            Assert.Throws<BarCodeException>(() => engine.GetCaption(text));
        }
    }
}
