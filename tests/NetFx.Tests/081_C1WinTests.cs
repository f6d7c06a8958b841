using System;
using System.IO;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using System.Xml;
using Xunit;

namespace NetFx.Tests
{
    // The editor control itself is not built yet (its MSHTML interop is in no part); what runs of C1.Win.NormeRel.4
    // is the XHTML layer the editor loads and saves documents through: the HTML to XHTML converter over the SGML
    // reader, the file conversion with its head/body/title fix-up, the encoder that writes characters a code page
    // lacks as numeric references, and the XHTML schema that repairs the structure of the markup the formatting,
    // list and table commands produce. Its classes are internal, so they are reached by name.
    public class NormeRelXhtmlTests
    {
        static readonly Assembly Asm = Assembly.Load("C1.Win.NormeRel.4");
        static readonly Type Converter = Asm.GetType("C1.Win.Xhtml.XHTMLConverter", true);
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;

        static int Flag(string name) =>
            (int)Asm.GetType("C1.Win.Xhtml.XHTMLConverter+ConvertFlags", true).GetField(name, Any).GetValue(null);

        static object NewConverter(int flags) => Activator.CreateInstance(Converter, new object[] { flags });

        static string Convert(object converter, string html, out bool isLoaded)
        {
            var args = new object[] { html, false };
            var result = (string)Converter.GetMethod("Convert", new[] { typeof(string), typeof(bool).MakeByRefType() }).Invoke(converter, args);
            isLoaded = (bool)args[1];
            return result;
        }

        [Fact]
        public void HtmlTagSoupLoadsAsWellFormedXhtml()
        {
            var converter = NewConverter(Flag("RemoveDocType"));
            string xhtml = Convert(converter,
                "<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.01//EN\"><HTML><BODY><P class=x>One<BR>&amp; two<P>Three" +
                "<UL><LI>a<LI>b</UL><TABLE><TR><TD>1<TD>2</TABLE><SCRIPT>if (a < b) x();</SCRIPT></BODY></HTML>", out bool isLoaded);

            Assert.True(isLoaded);
            Assert.DoesNotContain("DOCTYPE", xhtml);
            var doc = new XmlDocument();
            doc.LoadXml(xhtml);
            var body = doc.DocumentElement["body"];
            Assert.Equal("html", doc.DocumentElement.Name);
            Assert.Equal(2, body.SelectNodes("p").Count);
            Assert.Equal("x", ((XmlElement)body.SelectSingleNode("p")).GetAttribute("class"));
            Assert.Equal("One& two", body.SelectSingleNode("p").InnerText);
            Assert.Single(body.SelectNodes("p/br"));
            Assert.Equal(2, body.SelectNodes("p/ul/li|ul/li").Count);
            Assert.Equal(2, body.SelectNodes("//table/tr/td").Count);
            // the script's text as CDATA (the writer puts its markers behind "//" for the script)
            var script = body.SelectSingleNode("//script");
            Assert.Equal("if (a < b) x();\r\n//", System.Linq.Enumerable.Single(System.Linq.Enumerable.OfType<XmlCDataSection>(script.ChildNodes)).Value);
        }

        [Fact]
        public void AnalysisReportsAnEndTagWithoutItsStartTagAsASignificantChange()
        {
            var converter = NewConverter(Flag("AnalyzeResults"));
            var changed = Converter.GetProperty("HasSignificantChanges");

            Convert(converter, "<p>clean <b>text</b></p>", out _);
            Assert.False((bool)changed.GetValue(converter));

            string xhtml = Convert(converter, "<p>stray</i> end</p>", out bool isLoaded);
            Assert.True(isLoaded);
            Assert.True((bool)changed.GetValue(converter));
            Assert.Equal("stray end", new XmlDocument { InnerXml = xhtml }.DocumentElement.InnerText);
        }

        [Fact]
        public void FragmentConversionDropsTheAddedHtmlRootAndTextKeptOutOfCData()
        {
            var converter = NewConverter(Flag("ConvertXmlFragment") | Flag("LeaveTextWithoutConvertingToCDATA"));
            string xhtml = Convert(converter, "<b>bold<i>both</b> <style>p{}</style>", out bool isLoaded);
            Assert.True(isLoaded);
            Assert.Equal("<b>bold<i>both</i></b> <style>p{}</style>", xhtml);
        }

        [Fact]
        public void HtmlFileIsSavedAsXhtmlWithHeadTitleAndRequiredAttributes()
        {
            string file = Path.GetTempFileName();
            try
            {
                File.WriteAllText(file, "<html><p>text<img src=a.png name=pic><a name=top>x</a><script>go()</script></html>", Encoding.UTF8);
                Converter.GetMethod("Convert", Any, null, new[] { typeof(string), typeof(bool) }, null).Invoke(null, new object[] { file, false });

                var doc = new XmlDocument();
                doc.Load(file);
                var ns = new XmlNamespaceManager(doc.NameTable);
                ns.AddNamespace("x", doc.DocumentElement.NamespaceURI);
                Assert.Equal("???", doc.SelectSingleNode("/x:html/x:head/x:title", ns).InnerText);
                var img = (XmlElement)doc.SelectSingleNode("/x:html/x:body//x:img", ns);
                Assert.Equal("", img.GetAttribute("alt"));
                Assert.Equal("pic", img.GetAttribute("id"));
                Assert.Equal("top", ((XmlElement)doc.SelectSingleNode("//x:a", ns)).GetAttribute("id"));
                Assert.Equal("text/javascript", ((XmlElement)doc.SelectSingleNode("//x:script", ns)).GetAttribute("type"));
                Assert.DoesNotContain("<?xml", File.ReadAllText(file));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void AFileIsSavedInItsDeclaredCodePageWithNumericReferencesForWhatItLacks()
        {
            string file = Path.GetTempFileName();
            try
            {
                File.WriteAllText(file, "<html><head><meta http-equiv=\"Content-Type\" content=\"text/html; charset=us-ascii\"></head>" +
                    "<body><p>caf&eacute; &#x1F600;</p></body></html>", Encoding.ASCII);
                Converter.GetMethod("Convert", Any, null, new[] { typeof(string), typeof(bool) }, null).Invoke(null, new object[] { file, false });

                byte[] bytes = File.ReadAllBytes(file);
                Assert.All(bytes, b => Assert.True(b < 0x80));
                string saved = Encoding.ASCII.GetString(bytes);
                Assert.Contains("&#233;", saved);
                var doc = new XmlDocument();
                doc.LoadXml(saved);
                Assert.Equal("caf\u00e9 \U0001F600", doc.DocumentElement.LastChild.InnerText);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void ADuplicateBookmarkNameIsReportedAsAWarning()
        {
            var handlerType = Asm.GetType("C1.Win.Xhtml.AddValidationEventHandler", true);
            var log = new StringBuilder();
            Action<object, string, int, int> record = (type, message, line, col) => log.Append(type).Append(':').Append(line).Append(';');
            var parameters = Array.ConvertAll(handlerType.GetMethod("Invoke").GetParameters(), p => Expression.Parameter(p.ParameterType, p.Name));
            var handler = Expression.Lambda(handlerType, Expression.Invoke(Expression.Constant(record),
                Expression.Convert(parameters[0], typeof(object)), parameters[1], parameters[2], parameters[3]), parameters).Compile();
            var readerType = Asm.GetType("C1.Win.Xhtml.XmlTextReaderExt", true);
            var reader = (XmlReader)Activator.CreateInstance(readerType, Any, null,
                new object[] { new StringReader("<p>\n<a name=\"Top\"/>\n<a name=\"top\"/>\n<a name=\"other\"/></p>"), handler }, null);
            while (reader.Read()) { }
            Assert.Equal("Warning:3;", log.ToString());
        }

        static string CheckText(string xml, out bool corrected)
        {
            var validator = Activator.CreateInstance(Asm.GetType("C1.Win.Xhtml.XmlValidator", true), new object[] { "" });
            var customTags = Activator.CreateInstance(Asm.GetType("C1.Win.Xhtml.CustomTagSupport", true), true);
            var schemaType = Asm.GetType("C1.Win.Xhtml.XHTMLSchema", true);
            var schema = Activator.CreateInstance(schemaType, Any, null, new object[] { validator, customTags, true }, null);
            var args = new object[] { xml, false, true };
            var node = (XmlNode)schemaType.GetMethod("CheckText").Invoke(schema, args);
            corrected = (bool)args[1];
            // the ids the schema gives the elements it touched are left out
            return System.Text.RegularExpressions.Regex.Replace(node.InnerXml, " id=\"c1-id-[0-9]+\"", "");
        }

        [Fact]
        public void TheSchemaRepairsMarkupThatBreaksTheXhtmlRules()
        {
            Assert.Equal("<p>a</p><div><p>b</p></div><p>c</p>", CheckText("<p>a<div>b</div>c</p>", out bool corrected));
            Assert.True(corrected);
            Assert.Equal("<p><b>x</b></p>", CheckText("<b><p>x</p></b>", out _));
            Assert.Equal("<ul><li>text</li><li>a</li></ul>", CheckText("<ul>text<li>a</li></ul>", out _));
            Assert.Equal("<table><colgroup /><tbody><tr><td><p>1</p></td></tr></tbody></table>", CheckText("<table><td>1</td></table>", out _));
            Assert.Equal("<p>z</p>", CheckText("<p><foo>z</foo></p>", out _));
        }

        [Fact]
        public void TheSchemaLeavesValidMarkupAsItIs()
        {
            Assert.Equal("plain <i>text</i>", CheckText("plain <i>text</i>", out bool corrected));
            Assert.False(corrected);
        }

        static string ParseLength(string css)
        {
            var number = Asm.GetType("C1.Win.NormeRel.Internal.Number", true);
            var unitType = Asm.GetType("C1.Win.NormeRel.Internal.StyleUnitType", true);
            var args = new object[] { css, null, Enum.Parse(unitType, "px") };
            bool ok = (bool)number.GetMethod("TryParse").Invoke(null, args);
            return ok ? args[1].ToString() : "invalid:" + (args[1] == null ? "null" : args[1].ToString());
        }

        [Fact]
        public void StyleLengthsParseWithTheirCssUnits()
        {
            Assert.Equal("12pt", ParseLength("12pt"));
            Assert.Equal("50%", ParseLength("50%"));
            Assert.Equal("2in", ParseLength("2IN"));
            Assert.Equal("7px", ParseLength("7"));
            Assert.Equal("invalid:0%", ParseLength("wide"));
        }
    }
}
