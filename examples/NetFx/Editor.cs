using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace Examples
{
    /// <summary>
    /// The XHTML editor (C1.Win.NormeRel.4): an HTML document is loaded as XHTML through the editor's converter,
    /// checked against the editor's XHTML DTD by its validator, repaired by its XHTML schema, and saved as an XHTML
    /// file with its head, title and required attributes; a style property box steps a CSS length; the table
    /// commands insert and merge cells; the image dialog's item reads an img element's sizes. The editor control and its tool strips are started too:
    /// the tool strips' licence check refuses, and the control's web-browser base finds no browser engine on Mono.
    /// The document classes are internal and are reached by name. "Editor [file.html]" converts the given file in
    /// place.
    /// </summary>
    static class Editor
    {
        public static void Run(string[] args)
        {
            var asm = Assembly.Load("C1.Win.NormeRel.4");
            var converter = asm.GetType("C1.Win.Xhtml.XHTMLConverter", true);
            const BindingFlags any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static;

            string html = "<P>Hello <B>bold<BR><I>world</B><UL><LI>one<LI>two</UL></i></P>";
            var flags = converter.GetNestedType("ConvertFlags", any);
            int analyze = (int)flags.GetField("AnalyzeResults").GetValue(null);
            object instance = Activator.CreateInstance(converter, new object[] { analyze });
            string xhtml = (string)converter.GetMethod("Convert", new[] { typeof(string) }).Invoke(instance, new object[] { html });
            Console.WriteLine("HTML:  " + html);
            Console.WriteLine("XHTML: " + xhtml);
            Console.WriteLine("significant changes: " + converter.GetProperty("HasSignificantChanges").GetValue(instance));

            // the XHTML schema repairs what breaks its rules (a block inside a paragraph, a table without rows)
            var validator = Activator.CreateInstance(asm.GetType("C1.Win.Xhtml.XmlValidator", true), new object[] { "" });
            var customTags = Activator.CreateInstance(asm.GetType("C1.Win.Xhtml.CustomTagSupport", true), true);
            var schemaType = asm.GetType("C1.Win.Xhtml.XHTMLSchema", true);
            object schema = Activator.CreateInstance(schemaType, any | BindingFlags.Instance, null, new object[] { validator, customTags, true }, null);
            string broken = "<p>one<div>two</div></p><table><td>cell</td></table>";
            var checkArgs = new object[] { broken, false, true };
            var fixedNode = (System.Xml.XmlNode)schemaType.GetMethod("CheckText").Invoke(schema, checkArgs);
            Console.WriteLine("schema: " + broken + " -> " + fixedNode.InnerXml + " (corrected: " + checkArgs[1] + ")");

            // the validator checks a loaded document against the XHTML DTD and names what breaks it, with the line
            var mode = Enum.Parse(asm.GetType("C1.Win.Xhtml.ConvertExtraWhitespacesMode", true), "Remove");
            var doc = new System.Xml.XmlDocument();
            validator.GetType().GetMethod("LoadXmlDocument", new[] { typeof(System.Xml.XmlDocument), typeof(string), typeof(bool), typeof(bool), mode.GetType() })
                .Invoke(validator, new object[] { doc, "<html xmlns=\"http://www.w3.org/1999/xhtml\"><head><title>t</title></head><body><p>valid</p></body></html>", true, true, mode });
            var validateArgs = new object[] { "<html xmlns=\"http://www.w3.org/1999/xhtml\"><head><title>t</title></head><body>\n<li>loose</li></body></html>", null };
            bool valid = (bool)validator.GetType().GetMethod("Validate", any | BindingFlags.Instance).Invoke(validator, validateArgs);
            Console.WriteLine("valid: " + valid);
            foreach (object error in (System.Collections.IEnumerable)validateArgs[1])
                Console.WriteLine("  line " + error.GetType().GetField("Line").GetValue(error) + ": " + error.GetType().GetField("Message").GetValue(error));

            // a style property box of the style editor: typed text becomes a CSS length in 319_C1Win's length box, whose
            // up/down buttons write it back as text
            var boxType = asm.GetType("C1.Win.NormeRel.Internal.TextBoxStylePropertyControl", true);
            var box = (System.Windows.Forms.Control)Activator.CreateInstance(boxType, true);
            boxType.GetProperty("CanBeNumeric").SetValue(box, true);
            boxType.GetMethod("Init").Invoke(box, new object[] { "", "" });
            ((System.Windows.Forms.TextBox)boxType.GetField("_textBoxPropertyValue", any | BindingFlags.Instance).GetValue(box)).Text = "12";
            var lengthBox = boxType.GetField("_numericUnitControl", any | BindingFlags.Instance).GetValue(box);
            var buttons = (System.Windows.Forms.UpDownBase)lengthBox.GetType().GetField("_upDownButtons", any | BindingFlags.Instance).GetValue(lengthBox);
            buttons.Handle.ToString();  // the buttons raise their clicks through BeginInvoke
            foreach (Action press in new Action[] { buttons.UpButton, buttons.UpButton, buttons.DownButton })
            {
                press();
                System.Windows.Forms.Application.DoEvents();
                Console.WriteLine("style property box: " + boxType.GetProperty("TextPropertyValue").GetValue(box));
            }

            // the table commands: the editor's table model inserts a row and a column and merges the top left cells
            var tableDoc = new System.Xml.XmlDocument();
            tableDoc.LoadXml("<html xmlns=\"http://www.w3.org/1999/xhtml\"><body><table><col /><col /><tbody>" +
                "<tr><td>a</td><td>b</td></tr><tr><td>c</td><td>d</td></tr></tbody></table></body></html>");
            var tableType = asm.GetType("C1.Win.NormeRel.Internal.Table", true);
            object table = Activator.CreateInstance(tableType, any | BindingFlags.Instance, null, new object[] { tableDoc.GetElementsByTagName("td")[0] }, null);
            tableType.GetMethod("InsertRow").Invoke(table, new object[] { 0, false });
            tableType.GetMethod("InsertColumn").Invoke(table, new object[] { 1, false });
            tableType.GetMethod("RecalculateTable").Invoke(table, new object[] { false });
            tableType.GetMethod("MergeCells").Invoke(table, new object[] { 0, 0, 0, 1 });
            Console.WriteLine("table: " + tableDoc.GetElementsByTagName("table")[0].OuterXml.Replace(" xmlns=\"http://www.w3.org/1999/xhtml\"", ""));

            // the image dialog's item reads the sizes of an img element (a percentage, pixels; one that does not parse is off)
            var img = new System.Xml.XmlDocument();
            img.LoadXml("<img src=\"logo.png\" alt=\"Logo\" width=\"50%\" height=\"tall\"/>");
            var imageItem = (C1.Win.NormeRel.UICustomization.XHTMLImageItem)Activator.CreateInstance(
                typeof(C1.Win.NormeRel.UICustomization.XHTMLImageItem), any | BindingFlags.Instance, null, new object[] { null }, null);
            imageItem.DocumentName = Path.Combine(Path.GetTempPath(), "editor-example.html");   // relative sources are read from its folder
            typeof(C1.Win.NormeRel.UICustomization.XHTMLItemBase).GetMethod("LoadXml", any | BindingFlags.Instance).Invoke(imageItem, new object[] { img.DocumentElement });
            Console.WriteLine("image dialog: " + imageItem.Source + " \"" + imageItem.Alternate + "\" width " + (imageItem.UseWidth ? imageItem.WidthValue + " " + imageItem.WidthType : "off") +
                ", height " + (imageItem.UseHeight ? imageItem.HeightValue + " " + imageItem.HeightType : "off"));

            foreach (Func<object> start in new Func<object>[] { () => new C1.Win.NormeRel.ToolStrips.NormeRelToolStripMain(), () => new C1.Win.NormeRel.NormeRel() })
            {
                try { start(); }
                catch (Exception e) { Console.WriteLine("start: " + e.GetType().Name + ": " + e.Message + (e.InnerException != null ? " (" + e.InnerException.Message + ")" : "")); }
            }

            string file = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "editor-example.html");
            if (args.Length == 0)
                File.WriteAllText(file, "<html><body><h1>Title</h1><p>text<img src=logo.png></body></html>", Encoding.UTF8);
            converter.GetMethod("Convert", any, null, new[] { typeof(string), typeof(bool) }, null).Invoke(null, new object[] { file, false });
            Console.WriteLine("saved " + file + ":");
            Console.WriteLine(File.ReadAllText(file));
        }
    }
}
