using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Xml.Linq;
using C1.Win.BrateTra;
using Ionic.Zip;
using Microsoft.Office.Tools.Word;
using PXMLAddIn;
using Xunit;

namespace NetFx.Tests
{
    // The add-in as Word's runtime loads it (over the stand-in stubs/Word), MyRTB's stripping of clipboard RTF into the
    // text a grid cell keeps, and PXML, which Word-side scripts call: a table into a grid and its XML, a cell's
    // clipboard RTF, zip archives. (Mono's clipboard gives no image back, so GetFigure is not run here.)
    public class PXMLAddInTests
    {
        // PXML's grid as GetNewGrid would make it once the grid's licence check has passed: the check refuses here, so
        // the grid is made behind it (as 514's test does) and put where PXML keeps it.
        static FlexGrid.ThisGrid GridBehindLicence(Form form, int rows, int cols)
        {
            var grid = (FlexGrid.ThisGrid)FormatterServices.GetUninitializedObject(typeof(FlexGrid.ThisGrid));
            var e = Assert.Throws<TargetInvocationException>(() => typeof(FlexGrid.ThisGrid).GetConstructor(Type.EmptyTypes).Invoke(grid, null));
            Assert.IsType<LicenseException>(e.InnerException);
            typeof(BrateTraBase).GetMethod("InitializeGrid", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(grid, null);
            form.Controls.Add(grid);
            grid.Rows.Count = rows;
            grid.Rows.Fixed = 0;
            grid.Cols.Count = cols;
            grid.Cols.Fixed = 0;
            typeof(PXML).GetField("FG", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, grid);
            return grid;
        }

        [Fact]
        public void AddInLoadsOnceAndBuildsItsRibbonsOnce()
        {
            var addIn = new ThisAddIn(new ApplicationFactory());
            var ribbons = addIn.Ribbons;
            Assert.NotNull(ribbons);
            Assert.Same(ribbons, addIn.Ribbons);
            // Globals keeps one add-in and one factory: a second load is refused
            Assert.Throws<NotSupportedException>(() => new ThisAddIn(new ApplicationFactory()));
        }

        [Fact]
        public void StripKeepsTextParagraphsAndEscapedBraces()
        {
            string rtf = "{\\rtf1\\ansi\\deff0{\\fonttbl{\\f0\\fswiss Arial;}}{\\colortbl ;\\red255\\green0\\blue0;}\r\n"
                + "\\pard\\qc\\f0\\fs20 Cell \\{one\\}\\par\r\n\\b two\\b0\\par\r\n}";
            // the font and colour tables go, the line breaks go, the control words and the text stay
            Assert.Equal("\\rtf1\\ansi\\deff0\\pard\\qc\\f0\\fs20 Cell \\{one\\}\\par\\b two\\b0\\par",
                MyRTB.StaticStripRtfCommands(rtf));
        }

        [Fact]
        public void StripConvertsSymbolsAndLeavesEmptyInputEmpty()
        {
            Assert.Equal("\\pard a\\u160?b\\u160?c\\u8482?\u0005\\par",
                MyRTB.StaticStripRtfCommands("{\\pard a\\~b\\'a0c\\'99\\'05\\par}"));
            Assert.Equal("", MyRTB.StaticStripRtfCommands("{}"));
        }

        [Fact]
        public void TableBecomesGridXml()
        {
            IWordTableXml pxml = new PXML();
            // the grid's licence check refuses here, so GetNewGrid cannot make its grid
            Assert.Throws<LicenseException>(() => pxml.GetNewGrid(2, 3));

            using (var form = new Form())
            {
                var grid = GridBehindLicence(form, 2, 3);
                pxml.SetColWidth(0, 120);
                pxml.SetRowHeight(1, 40);
                pxml.SetCellData(0, 0, 0, 2, "Title");
                pxml.MergeCells(0, 0, 0, 2);
                pxml.SetCellData(1, 0, 1, 0, "Tea");
                pxml.SetCellData(1, 1, 1, 1, "4.50");
                pxml.SetSellaRex(1, 1, 1, 2, "RightCenter");
                string xml = pxml.GetXML();
                // GetXML ends the table: the grid is gone
                Assert.True(grid.IsDisposed);

                // the XML holds the table: its cells, sizes, merge and each aligned cell's own style
                var doc = XDocument.Parse(xml);
                Func<string, string> cell = index => doc.Descendants("Cell").Single(c => (string)c.Attribute("index") == index).Element("Data")?.Value;
                Assert.Equal("Title", cell("0,0"));
                Assert.Equal("Tea", cell("1,0"));
                Assert.Equal("4.50", cell("1,1"));
                Assert.Equal("120", doc.Descendants("Column").First().Element("Width").Value);
                Assert.Equal("40", doc.Descendants("Row").Single(r => (string)r.Attribute("index") == "1").Element("Height").Value);
                var range = doc.Descendants("Range").Single();
                Assert.Equal("0 0 0 2", string.Join(" ", range.Attributes().Select(a => a.Value)));
                Assert.Equal(new[] { "R1C1Style", "R1C2Style" }, doc.Descendants("Style").Elements("Definition")
                    .Where(d => d.Value == "TextAlign:RightCenter;").Select(d => d.Parent.Element("Name").Value));
            }
        }

        [Fact]
        public void GridRulesEachCellItsStyleNoSingleMergesIndexesPastEndIgnored()
        {
            var pxml = new PXML();
            using (var form = new Form())
            using (var grid = GridBehindLicence(form, 2, 2))
            {
                pxml.SetSellaRex(0, 0, 0, 1, "CenterTop");
                pxml.SetSellaRex(0, 1, 0, 1, "LeftBottom");
                Assert.Equal(TextAlignEnum.CenterTop, grid.Styles["R0C0Style"].TextAlign);
                Assert.Equal(TextAlignEnum.LeftBottom, grid.Styles["R0C1Style"].TextAlign);
                // an unknown name leaves the cell's style as it was
                pxml.SetSellaRex(0, 0, 0, 0, "Middle");
                Assert.Equal(TextAlignEnum.CenterTop, grid.GetCellRange(0, 0).Style.TextAlign);

                pxml.MergeCells(1, 1, 1, 1);
                Assert.Equal(0, grid.MergedRanges.Count);

                int width = grid.Cols[1].Width;
                pxml.SetColWidth(2, 300);
                pxml.SetRowHeight(2, 300);
                Assert.Equal(width, grid.Cols[1].Width);
                Assert.Equal(2, grid.Cols.Count);
                Assert.Equal(2, grid.Rows.Count);
            }
        }

        [Fact]
        public void ClipboardRtfWithNoParagraphEndIsRefusedAndLeavesTheCell()
        {
            var pxml = new PXML();
            // GetRTF cuts the box's RTF at its last paragraph end; clipboard text with none cannot be cut
            Clipboard.SetText(@"{\rtf1\ansi Price}", TextDataFormat.Rtf);
            Assert.ThrowsAny<ArgumentOutOfRangeException>(() => pxml.GetRTF("Left"));
            using (var form = new Form())
            using (var grid = GridBehindLicence(form, 1, 1))
            {
                grid[0, 0] = "before";
                Assert.ThrowsAny<ArgumentOutOfRangeException>(() => pxml.PasteData(0, 0, 0, 0, "Center"));
                Assert.Equal("before", grid[0, 0]);
            }
        }

        [Fact]
        public void FilesGoIntoZipAndAsBase64()
        {
            string dir = Path.Combine(Path.GetTempPath(), "pxml" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "figures"));
            try
            {
                string table = Path.Combine(dir, "table.xml");
                File.WriteAllText(table, "<BrateTra/>");
                File.WriteAllBytes(Path.Combine(dir, "figures", "f1.png"), new byte[] { 1, 2, 3 });
                var pxml = new PXML();
                Assert.Equal("PEJyYXRlVHJhLz4=", pxml.GetContent(table));

                string zip = Path.Combine(dir, "out.zip");
                Assert.True(pxml.GetNewZip(zip));
                pxml.ZipAddFile(table, "tables");
                pxml.ZipAddDirectory(Path.Combine(dir, "figures"));
                using (var z = ZipFile.Read(zip))
                {
                    Assert.Contains("tables/table.xml", z.EntryFileNames);
                    Assert.Contains("f1.png", z.EntryFileNames);
                }
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
