extern alias P389_C1ZenraFen;
using System;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using C1.Zip;
using C1.ZenraFen;
using C1.ZenraFen.Tokens;
using Xunit;
using BiffReader = P389_C1ZenraFen::C1.ZenraFen.BiffReader;
using ShapeCollection = P389_C1ZenraFen::C1.ZenraFen.ShapeCollection;

namespace NetFx.Tests
{
    // No workbook can be created (the licence check always refuses), so the tests go through the classes
    // the workbook's load and save rest on: references, formulas, BIFF records, formats, dates, the zip container.
    public class WorkbookTests
    {
        [Fact]
        public void Licence_IsRefused()
        {
            Assert.Throws<LicenseException>(() => new C1XLBook());
            Assert.Throws<LicenseException>(() => new C1XLBook("key"));
        }

        [Fact]
        public void References_ParseAndPrint()
        {
            var r = new XLRange("B3:AA10");
            Assert.Equal(new[] { 2, 1, 9, 26 }, new[] { r.RowFirst, r.ColumnFirst, r.RowLast, r.ColumnLast });
            Assert.Equal("B3:AA10", r.ToString());
            Assert.Equal("C5", new XLRange(4, 2).ToString());
            Assert.Equal(new XLRange(1, 2, 3, 4), new XLRange("R2C3:R4C5", XLReferenceMode.R1C1));
            Assert.Equal(2, XLRange.Create("A1 B2:C3").Length);
            Assert.Equal(new XLRange(1, 2, 3, 4), XLRange.Create("R2C3:R4C5", XLReferenceMode.R1C1).Single());

            var abs = new CellReference("$B$3");
            Assert.Equal(XLReferenceType.Absolute, abs.RowRef);
            Assert.Equal("$B$3", abs.ToString());
            Assert.Equal("$AB7", new CellReference("$AB7").ToString());
            Assert.Equal("C", new CellReference("C").ToString());      // whole column
            Assert.Equal("ZZ", CellReference.ColumnToString(CellReference.ColumnToInteger("ZZ")));

            var rel = new CellReference("R[2]C[-1]", XLReferenceMode.R1C1);
            Assert.Equal(new[] { 2, -1 }, new[] { rel.Row, rel.Column });
            Assert.Equal(XLReferenceType.Relative, rel.ColumnRef);
            var r1c1 = new CellReference("R5C7", XLReferenceMode.R1C1);
            Assert.Equal("R5C7", r1c1.ToString());
            r1c1.Mode = XLReferenceMode.A1;
            Assert.Equal("$G$5", r1c1.ToString());
            Assert.Equal(XLReferenceMode.R1C1, CellReference.Detect("R1C1", XLReferenceMode.A1));
            Assert.Equal((XLReferenceMode)255, CellReference.Detect("A1B", (XLReferenceMode)255));
        }

        [Theory]
        [InlineData("1+2*3^2")]
        [InlineData("ROUND(2.5,0)+MAX(1,2,3)")]
        [InlineData("IF(1>0,\"yes\",\"no\")")]
        [InlineData("CHOOSE(2,1,2,3)")]
        [InlineData("-(1+2)")]
        [InlineData("\"a\"&\"b\"<>\"ab\"")]
        [InlineData("#DIV/0!")]
        // a big number in a call under a leading minus keeps its own sign: -SUM(1,40000) is -40001, not SUM(1,-40000)
        [InlineData("-SUM(1,40000)")]
        [InlineData("-40000")]
        // a one-argument SUM (written as the sum attribute) takes one operand, not the one before it too
        [InlineData("MAX(1,SUM(2))")]
        public void Formula_TextToRecordAndBack(string text)
        {
            byte[] data = BiffFormula.ToArray(BiffFormula.ToStack(null, text, FormulaType.Cell));
            Assert.Equal(data.Length - 2, data[0] + data[1] * 256);
            Assert.Equal(text, BiffFormula.ToString(BiffFormula.Parse(data.Skip(2).ToArray(), null)));
        }

        [Fact]
        public void Formula_WrittenAsExcelReadsIt()
        {
            // a-b-c is (a-b)-c: 10 3 - 2 -
            Assert.Equal(new byte[] { 0x1E, 10, 0, 0x1E, 3, 0, 0x04, 0x1E, 2, 0, 0x04 },
                BiffFormula.ToArray(BiffFormula.ToStack(null, "10-3-2", FormulaType.Cell)).Skip(2).ToArray());
            Assert.Equal(new byte[] { 0x1E, 10, 0, 0x1E, 3, 0, 0x04, 0x1E, 2, 0, 0x03 },
                BiffFormula.ToArray(BiffFormula.ToStack(null, "10-3+2", FormulaType.Cell)).Skip(2).ToArray());

            // an array constant's numbers are number entries (type 1), not text
            byte[] data = BiffFormula.ToArray(BiffFormula.ToStack(null, "SUM({1,2.5})", FormulaType.Cell));
            int values = 2 + data[0] + data[1] * 256;
            Assert.Equal(new byte[] { 1, 0, 0 }, data.Skip(values).Take(3).ToArray());       // 2 columns, 1 row
            Assert.Equal(1, data[values + 3]);
            Assert.Equal(1.0, BitConverter.ToDouble(data, values + 4));
            Assert.Equal(1, data[values + 12]);
            Assert.Equal(2.5, BitConverter.ToDouble(data, values + 13));
        }

        [Fact]
        public void Formula_ArrayErrorIsAnErrorEntry()
        {
            // an error in an array constant is an error entry (type 16, code 7), not text, and reads back as its text
            byte[] data = BiffFormula.ToArray(BiffFormula.ToStack(null, "SUM({#DIV/0!})", FormulaType.Cell));
            int values = 2 + data[0] + data[1] * 256;
            Assert.Equal(new byte[] { 0, 0, 0, 16, 7 }, data.Skip(values).Take(5).ToArray());
            Assert.Equal("SUM({#DIV/0!})", BiffFormula.ToString(BiffFormula.Parse(data.Skip(2).ToArray(), null, values - 2)));
        }

        [Fact]
        public void ConditionalFont_StylesTurnOff()
        {
            // as a conditional format's font block is written (in its CF record) and read back
            var font = new XLFontFormatting { Bold = true, Italic = true, Strikeout = true };
            font.Bold = false;
            font.Italic = false;
            font.Strikeout = false;
            var ms = new MemoryStream();
            var bw = new BiffWriter(ms);
            bw.Open(BiffCode.CF);
            font.Save(bw);
            bw.Close();

            ms.Position = 0;
            var br = new BiffReader(ms);
            br.Read();
            var back = new XLFontFormatting();
            back.Load(br);
            Assert.False(back.Bold || back.Italic || back.Strikeout);
        }

        [Fact]
        public void Formula_ReadAsExcelWritesIt()
        {
            Assert.Equal("40000", BiffFormula.ToString(BiffFormula.Parse(new byte[] { 0x1E, 0x40, 0x9C }, null)));   // ptgInt is unsigned
            Assert.Equal("\"café\"", BiffFormula.ToString(BiffFormula.Parse(new byte[] { 0x17, 4, 0, 0x63, 0x61, 0x66, 0xE9 }, null)));   // one-byte (Latin-1) text
        }

        [Fact]
        public void Formula_ChoicesAndPercentKeepTheirTokens()
        {
            // a choice of more than one token keeps them together before its goto, as Excel lays it out:
            // index, choose table (offsets to each choice and to the end), 1 2 +, goto, 3, goto, CHOOSE
            byte[] data = BiffFormula.ToArray(BiffFormula.ToStack(null, "CHOOSE(2,1+2,3)", FormulaType.Cell));
            Assert.Equal(new byte[] { 0x1E, 2, 0, 0x19, 0x04, 2, 0, 6, 0, 17, 0, 24, 0, 0x1E, 1, 0, 0x1E, 2, 0, 0x03,
                0x19, 0x08, 10, 0, 0x1E, 3, 0, 0x19, 0x08, 3, 0, 0x42, 3, 100, 0 }, data.Skip(2).ToArray());
            foreach (string text in new[] { "CHOOSE(2,1+2,3)", "CHOOSE(2,SUM(1,2),3)" })
            {
                data = BiffFormula.ToArray(BiffFormula.ToStack(null, text, FormulaType.Cell));
                Assert.Equal(text, BiffFormula.ToString(BiffFormula.Parse(data.Skip(2).ToArray(), null)));
            }

            // a percent with no constant below it keeps the tokens it looked through
            data = BiffFormula.ToArray(BiffFormula.ToStack(null, "PI()+PI()%", FormulaType.Cell));
            Assert.StartsWith("PI()+PI()", BiffFormula.ToString(BiffFormula.Parse(data.Skip(2).ToArray(), null)));
        }

        [Fact]
        public void Formula_PercentKeepsTheOrderOfTheTokensItLooksThrough()
        {
            byte[] data = BiffFormula.ToArray(BiffFormula.ToStack(null, "1+PI()*RAND()%", FormulaType.Cell));
            Assert.Contains("PI()*RAND()", BiffFormula.ToString(BiffFormula.Parse(data.Skip(2).ToArray(), null)));
        }

        [Fact]
        public void Shapes_ReadAndRemoved()
        {
            // two new pictures both have the id -1: removing the second leaves the first
            var shapes = new ShapeCollection(null);
            var first = new XLPictureShape(new System.Drawing.Bitmap(1, 1));
            var second = new XLPictureShape(new System.Drawing.Bitmap(1, 1));
            shapes.Add(first);
            shapes.Add(second);
            Assert.True(shapes.Remove(second));
            Assert.Same(first, Assert.Single(shapes.Cast<XLShape>()));

            // a fill opacity stored as 65536 is fully opaque
            var opaque = new XLPictureShape(new System.Drawing.Bitmap(1, 1));
            opaque.ParseProperties(new System.Collections.Hashtable { { (ushort)386, 65536 } });
            Assert.Equal(65536, opaque.FillOpacity);
        }

        [Fact]
        public void Hyperlink_ToAPlaceInTheBook_SavedAndLoaded()
        {
            // as a cell's link is written (XLCell) and read back (XLSheet)
            var ms = new MemoryStream();
            var bw = new BiffWriter(ms);
            bw.Open(BiffCode.HLINK);
            new XLHyperlink(2, 1, "#Sheet2!A1").Save(bw);
            bw.Close();

            ms.Position = 0;
            var br = new BiffReader(ms);
            br.Read();
            Assert.Equal("#Sheet2!A1", new XLHyperlink(br).Link);
        }

        [Fact]
        public void Hyperlink_ToAFileInAParentFolder_SavedAndLoaded()
        {
            var ms = new MemoryStream();
            var bw = new BiffWriter(ms);
            bw.Open(BiffCode.HLINK);
            new XLHyperlink(2, 1, @"..\..\data\a.xls").Save(bw);
            bw.Close();

            ms.Position = 0;
            var br = new BiffReader(ms);
            br.Read();
            Assert.Equal(@"file:///..\..\data\a.xls", new XLHyperlink(br).Link);
        }

        [Fact]
        public void BiffRecords_WriteAndRead()
        {
            string longText = new string('x', 9000), wide = "Größe Ω";
            var ms = new MemoryStream();
            var bw = new BiffWriter(ms);
            bw.Open(BiffCode.LABEL);
            bw.Write((short)7);
            bw.Write(longText);     // goes on in a CONTINUE record
            bw.Close();
            bw.Open(BiffCode.LABEL);
            bw.Write(wide);
            bw.Write(2.5);
            bw.Close();

            ms.Position = 0;
            var br = new BiffReader(ms);
            br.Read();
            Assert.Equal(BiffCode.LABEL, br.Code);
            Assert.Equal(7, br.ReadInt16());
            Assert.Equal(longText, br.ReadString());
            br.Read();
            Assert.Equal(BiffCode.LABEL, br.Code);
            Assert.Equal(wide, br.ReadString());
            Assert.Equal(2.5, br.ReadDouble());
            Assert.Throws<EndOfStreamException>(() => br.Read());

            Assert.Equal(12.34, BiffReader.ToRK((1234 << 2) | 3), 10);                                     // integer / 100
            Assert.Equal(1.5, BiffReader.ToRK((int)(BitConverter.DoubleToInt64Bits(1.5) >> 32)));           // top bits of a double
        }

        [Fact]
        public void BiffRecords_EmptyStringKeepsItsFlagByte()
        {
            var ms = new MemoryStream();
            var bw = new BiffWriter(ms);
            bw.Open(BiffCode.LABEL);
            bw.Write("");
            bw.Write(2.5);
            bw.Close();

            ms.Position = 0;
            var br = new BiffReader(ms);
            br.Read();
            Assert.Equal("", br.ReadString());
            Assert.Equal(2.5, br.ReadDouble());
        }

        [Theory]
        [InlineData("General", "")]
        [InlineData("#,##0.00", "#,##0.00")]
        [InlineData("[Red]0.00;[Blue]-0.00", "0.00")]
        [InlineData("m/d/yyyy", "M/d/yyyy")]
        [InlineData("yyyy-mm-dd hh:mm", "yyyy-MM-dd HH:mm")]
        [InlineData("h:mm:ss AM/PM", "h:mm:ss tt")]
        [InlineData("mm:ss", "mm:ss")]
        [InlineData("\"Total \"0", "'Total '0")]
        public void NumberFormat_ExcelToDotNet(string excel, string dotNet)
        {
            Assert.Equal(dotNet, XLStyle.FormatXLToDotNet(excel));
        }

        [Fact]
        public void ExcelDates()
        {
            Assert.Equal(new DateTime(1900, 1, 1), XLCell.FromExcelDate(1, false));
            Assert.Equal(new DateTime(1900, 3, 1), XLCell.FromExcelDate(61, false));  // after the 1900 leap-day slot
            Assert.Equal(new DateTime(1904, 1, 1), XLCell.FromExcelDate(0, true));
            foreach (var d in new[] { new DateTime(1900, 2, 10), new DateTime(2024, 5, 6, 12, 0, 0) })
                Assert.Equal(d, XLCell.FromExcelDate(XLCell.ToExcelDate(d), false));
        }

        [Fact]
        public void ZipContainer_InStreamAndFile()
        {
            var ms = new MemoryStream();
            var zip = new C1ZipFile(ms, true);                    // as OpenXmlWriter.Save(Stream)
            zip.Entries.Add(new MemoryStream(Encoding.UTF8.GetBytes("<workbook/>")), "xl/workbook.xml");
            zip.Entries.Add(new MemoryStream(new byte[] { 1, 2, 3 }), "xl/vbaProject.bin");

            using (var back = new C1ZipFile(ms))                 // as OpenXmlReader.Load(Stream)
            {
                Assert.Equal(2, back.Entries.Count);
                Assert.Null(back.Entries["xl\\workbook.xml"]);
                using (var r = new StreamReader(back.Entries["xl/workbook.xml"].OpenReader()))
                    Assert.Equal("<workbook/>", r.ReadToEnd());
            }

            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xlsx");
            try
            {
                using (var z = new C1ZipFile(file, true))
                    z.Entries.Add(new MemoryStream(new byte[] { 9 }), "a.bin");
                using (var z = new C1ZipFile(file))
                    Assert.Equal(9, z.Entries["a.bin"].OpenReader().ReadByte());
            }
            finally { File.Delete(file); }

            // a compressed metafile picture of an .xls file: a zlib stream
            var packed = new MemoryStream();
            packed.WriteByte(0x78); packed.WriteByte(0x9C);
            using (var d = new DeflateStream(packed, CompressionMode.Compress, true)) d.Write(new byte[] { 5, 6, 7 }, 0, 3);
            packed.Position = 0;
            var unpacked = new MemoryStream();
            new C1ZStreamReader(packed).CopyTo(unpacked);
            Assert.Equal(new byte[] { 5, 6, 7 }, unpacked.ToArray());

            // and the writer's public form writes that zlib stream, which the reader reads back
            packed = new MemoryStream();
            using (var w = new C1ZStreamWriter(packed)) { w.OwnsBaseStream = false; w.Write(new byte[] { 5, 6, 7 }, 0, 3); }
            Assert.Equal(new byte[] { 0x78, 0x9C }, packed.ToArray().Take(2).ToArray());
            packed.Position = 0;
            unpacked = new MemoryStream();
            new C1ZStreamReader(packed).CopyTo(unpacked);
            Assert.Equal(new byte[] { 5, 6, 7 }, unpacked.ToArray());
        }
    }
}
