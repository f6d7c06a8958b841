using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace Examples
{
    /// <summary>
    /// The XHTML editor's document layer (C1.Win.NormeRel.4): an HTML document is loaded as XHTML through the
    /// editor's converter, markup is repaired by its XHTML schema, and a document is saved as an XHTML file with its head, title and required attributes. The editor
    /// control itself is not built yet (its MSHTML interop is in no part); the converter is internal and is
    /// reached by name. "Editor [file.html]" converts the given file in place.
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

            string file = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "editor-example.html");
            if (args.Length == 0)
                File.WriteAllText(file, "<html><body><h1>Title</h1><p>text<img src=logo.png></body></html>", Encoding.UTF8);
            converter.GetMethod("Convert", any, null, new[] { typeof(string), typeof(bool) }, null).Invoke(null, new object[] { file, false });
            Console.WriteLine("saved " + file + ":");
            Console.WriteLine(File.ReadAllText(file));
        }
    }
}
