using System;
using System.Drawing;
using System.IO;
using C1.Win.C1BarCode;
using C1.Win.TalleRen;
using C1.Win.TalleRen.Util;
using C1.Win.TalleRen.Util.ScriptEngine;
using C1.Win.TalleRen.Util.Styles;

namespace Examples
{
    /// <summary>
    /// The classic report engine's script engine (108_C1, C1.Win.TalleRen): a report's VBScript-like
    /// statements run and its field expressions evaluate over the values of one record; a field's value is drawn
    /// into its cell through the report's style engine (centred, framed; saved as field.png in the folder args[0]
    /// when one is given) and a bar code field's text measured through its bar code renderer. The report
    /// component's licence check (its provider, ComponentLicenseProvider) is asked last: it refuses here.
    /// </summary>
    public static class ReportScript
    {
        public static void Run(string[] args)
        {
            var engine = new ScriptEngine();
            engine.Reset();
            // the values of the current record, as the report hands them to its expressions
            engine.AddScriptObject("ProductName", "Chai");
            engine.AddScriptObject("UnitPrice", 18.0);
            engine.AddScriptObject("Quantity", 12);

            // a section's OnFormat script
            engine.Execute("total = UnitPrice * Quantity\r\nIf total > 200 Then level = \"high\" Else level = \"low\"\r\n" +
                           "n = 0\r\nFor i = 1 To 4\r\nn = n + i\r\nNext");

            foreach (var expr in new[]
            {
                "ProductName & \" x \" & Quantity",
                "total",
                "level",
                "n",
                "Format(UnitPrice, \"#,##0.00\")",
                "IIf(Quantity > 10, \"bulk\", \"single\")",
                "UCase(Left(ProductName, 2)) & Len(ProductName)",
            })
            {
                Console.WriteLine("{0} = {1}", expr, engine.Evaluate(expr));
            }
            try
            {
                engine.Evaluate("(1 + ");
            }
            catch (Exception ex)
            {
                Console.WriteLine("(1 +  -> {0}: {1}", ex.GetType().Name, ex.Message);
            }

            // the field's cell: its alignment and border become a style, which measures and draws the value
            var styles = new StyleContext(StringFormat.GenericTypographic);
            Style style = styles.CreateStyle("ProductField", styles.GetDefaultStyle());
            style.SetProperty("Font", new Font(FontFamily.GenericSansSerif, 12f));
            style.SetProperty("BackColor", Brushes.LightYellow);
            style.SetProperty("ForeColor", Brushes.Black);
            style.SetProperty("AlignHorz", ReportTextHelper.ToHorizontalAlign(FieldAlignEnum.CenterMiddle));
            style.SetProperty("AlignVert", ReportTextHelper.ToVerticalAlign(FieldAlignEnum.CenterMiddle));
            style.SetProperty("Border", new CellBorder(Color.Black, 1));
            string value = Convert.ToString(engine.Evaluate("ProductName & \" x \" & Quantity & \" = \" & Format(total, \"#,##0.00\")"));
            using (var bmp = new Bitmap(320, 60))
            using (var g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                Console.WriteLine("field '{0}': {1} px high at 300 px wide", value, style.MeasureHeight(g, 300, value, null));
                style.Draw(g, new Rectangle(10, 10, 300, 40), value);
                if (args.Length > 0)
                {
                    string file = Path.Combine(args[0], "field.png");
                    bmp.Save(file, System.Drawing.Imaging.ImageFormat.Png);
                    Console.WriteLine("saved " + file);
                }
            }

            // a bar code field: the renderer's image is as wide as the symbology's modules
            using (var barCode = new C1.Win.C1BarCode.BarCodeControl())
            {
                foreach (var code in new[] { Tuple.Create(BarCodeType.Ean13, "590123412345"), Tuple.Create(BarCodeType.Default, "CHAI-12"), Tuple.Create(BarCodeType.Ean13, "5901") })
                {
                    barCode.CodeType = code.Item1;
                    barCode.Text = code.Item2;
                    Image img = barCode.RenderedImage;
                    Console.WriteLine("bar code {0} '{1}': {2}", code.Item1, code.Item2, img == null ? "no image (the text does not fit the symbology)" : img.Width + " x " + img.Height + " px");
                }
            }

            // the report component's licence check
            try
            {
                C1.Win.ComponentLicenseProvider.CreateLicenseInfo(typeof(ScriptEngine), engine);
                Console.WriteLine("licence check: passed");
            }
            catch (System.ComponentModel.LicenseException ex)
            {
                Console.WriteLine("licence check: refused ({0})", ex.GetType().Name);
            }
        }
    }
}
