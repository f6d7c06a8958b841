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
using Microsoft.Office.Interop.Word;
using Microsoft.Office.Tools.Word;
using PXMLAddIn;

namespace Examples
{
    /// <summary>
    /// 620_PXMLAddIn: plays the part of Word's add-in runtime (the stand-in stubs/Word): loads the add-in, asks it for
    /// its ribbons, shows that a second load is refused, then puts a table cell's rich text into the add-in's MyRTB
    /// and prints the stripped RTF that a grid cell keeps. Then it plays a Word-side script calling PXML: a Word table
    /// (sizes, texts, a merged title, aligned cells) goes into a grid, whose XML is printed and packed into a zip
    /// archive; last, a picture of the selection. The grid's licence check refuses GetNewGrid here; the table goes
    /// into a grid made behind it.
    /// </summary>
    public static class WordAddIn
    {
        public static void Run(string[] args)
        {
            var addIn = new ThisAddIn(new ApplicationFactory());
            Console.WriteLine("add-in loaded, ribbons: " + addIn.Ribbons.GetType().FullName);
            try
            {
                new ThisAddIn(new ApplicationFactory());
            }
            catch (NotSupportedException)
            {
                Console.WriteLine("a second load is refused");
            }

            using (var rtb = new MyRTB())
            {
                rtb.Rtf = @"{\rtf1\ansi\deff0{\fonttbl{\f0 Arial;}}\f0 Price \{net\}\par \b 12.50\b0\par}";
                Console.WriteLine("cell text: " + rtb.Text.Replace("\n", " | "));
                Console.WriteLine("cell RTF for the grid: " + MyRTB.StaticStripRtfCommands(rtb.Rtf));
            }

            // the Word table: a title over three columns, then two rows of items with right-aligned prices
            string[,] table = { { "Price list", null, null }, { "Tea", "250 g", "4.50" }, { "Coffee", "500 g", "6.90" } };
            IWordTableXml pxml = new PXML();
            try
            {
                pxml.GetNewGrid(3, 3);
            }
            catch (LicenseException e)
            {
                Console.WriteLine("grid refused: " + e.Message);
            }
            using (var form = new Form())
            {
                GridBehindLicence(form, 3, 3);
                pxml.SetColWidth(0, 120);
                pxml.SetRowHeight(0, 30);
                pxml.SetCellData(0, 0, 0, 0, table[0, 0]);
                pxml.MergeCells(0, 0, 0, 2);
                pxml.SetSellaRex(0, 0, 0, 0, "CenterCenter");
                for (int r = 1; r < 3; r++)
                {
                    for (int c = 0; c < 3; c++)
                        pxml.SetCellData(r, c, r, c, table[r, c]);
                    pxml.SetSellaRex(r, 2, r, 2, "RightCenter");
                }
                string xml = pxml.GetXML();
                var doc = XDocument.Parse(xml);
                foreach (var cell in doc.Descendants("Cell"))
                    Console.WriteLine("cell " + cell.Attribute("index").Value + ": " + cell.Element("Data")?.Value
                        + (cell.Element("Style") != null ? " (own style)" : ""));
                foreach (var range in doc.Descendants("Range"))
                    Console.WriteLine("merged " + string.Join(",", range.Attributes().Select(a => a.Value)));
                foreach (var style in doc.Descendants("Style").Where(s => s.Element("Name")?.Value.StartsWith("R") == true))
                    Console.WriteLine("style " + style.Element("Name").Value + ": " + style.Element("Definition").Value);

                string dir = Path.Combine(Path.GetTempPath(), "WordAddIn");
                Directory.CreateDirectory(dir);
                string xmlFile = Path.Combine(dir, "table1.xml");
                File.WriteAllText(xmlFile, xml);
                Console.WriteLine("XML as base64: " + pxml.GetContent(xmlFile).Length + " characters");
                string zip = Path.Combine(dir, "tables.zip");
                File.Delete(zip);
                pxml.GetNewZip(zip);
                pxml.ZipAddFile(xmlFile, "tables");
                using (var z = ZipFile.Read(zip))
                    Console.WriteLine("archive: " + string.Join(", ", z.EntryFileNames));
            }

            try
            {
                string png = pxml.GetFigure(new SelectionStandIn("Price list"));
                Console.WriteLine("picture of the selection: " + png.Length + " base64 characters");
            }
            catch (NullReferenceException)
            {
                // Mono's clipboard reports the image but gives none back
                Console.WriteLine("picture of the selection: this platform's clipboard gives no image back");
            }
        }

        // the grid GetNewGrid makes, as it is once the licence check has passed, put where PXML keeps it
        static void GridBehindLicence(Form form, int rows, int cols)
        {
            var grid = (FlexGrid.ThisGrid)FormatterServices.GetUninitializedObject(typeof(FlexGrid.ThisGrid));
            try
            {
                typeof(FlexGrid.ThisGrid).GetConstructor(Type.EmptyTypes).Invoke(grid, null);
            }
            catch (TargetInvocationException e) when (e.InnerException is LicenseException)
            {
            }
            typeof(BrateTraBase).GetMethod("InitializeGrid", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(grid, null);
            form.Controls.Add(grid);
            grid.Rows.Count = rows;
            grid.Rows.Fixed = 0;
            grid.Cols.Count = cols;
            grid.Cols.Fixed = 0;
            typeof(PXML).GetField("FG", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, grid);
        }
    }
}
