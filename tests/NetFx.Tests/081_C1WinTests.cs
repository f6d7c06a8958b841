using System;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using System.Xml;
using Xunit;

namespace NetFx.Tests
{
    // The editor control, its tool strips and dialogs are built; the control and the tool strips check their licence
    // in their constructors, and with no licence to be had they refuse, so their own jobs are tested behind that
    // refusal. What runs of C1.Win.NormeRel.4 is the XHTML layer the editor loads and saves documents through: the
    // HTML to XHTML converter over the SGML reader, the validator with its XHTML DTDs, the file conversion with its
    // head/body/title fix-up, the encoder that writes characters a code page lacks as numeric references, the XHTML
    // schema that repairs the structure of the markup the formatting, list and table commands produce, and the
    // helpers of saving (file name checks, media URIs) and formatting (CSS value lists). Its classes are internal,
    // so they are reached by name.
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

        internal static string CheckText(string xml, out bool corrected, bool keepIds = false)
        {
            var validator = Activator.CreateInstance(Asm.GetType("C1.Win.Xhtml.XmlValidator", true), new object[] { "" });
            var customTags = Activator.CreateInstance(Asm.GetType("C1.Win.Xhtml.CustomTagSupport", true), true);
            var schemaType = Asm.GetType("C1.Win.Xhtml.XHTMLSchema", true);
            var schema = Activator.CreateInstance(schemaType, Any, null, new object[] { validator, customTags, true }, null);
            var args = new object[] { xml, false, true };
            var node = (XmlNode)schemaType.GetMethod("CheckText").Invoke(schema, args);
            corrected = (bool)args[1];
            // the ids the schema gives the elements it touched are left out
            return keepIds ? node.InnerXml : System.Text.RegularExpressions.Regex.Replace(node.InnerXml, " id=\"c1-id-[0-9]+\"", "");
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
            // a length as ToString writes it, read back whole, also where the decimal separator is a comma
            Assert.Equal("1.5px", ParseLength("1.5px"));
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            try
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
                Assert.Equal("1.5px", ParseLength("1.5"));
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        // The tool strips check their licence first; with no licence to be had, they refuse.
        [Fact]
        public void TheToolStripsRefuseToStartWithoutALicence()
        {
            Assert.Throws<System.ComponentModel.LicenseException>(() => new C1.Win.NormeRel.ToolStrips.NormeRelToolStripMain());
            Assert.Throws<System.ComponentModel.LicenseException>(() => new C1.Win.NormeRel.ToolStrips.NormeRelToolStripTable());
        }

        internal static object NewValidator(out Type type)
        {
            type = Asm.GetType("C1.Win.Xhtml.XmlValidator", true);
            return Activator.CreateInstance(type, new object[] { "" });
        }

        static System.Collections.IList Validate(string xml, out bool valid)
        {
            // the editor validates a document it has loaded, so the validator has written its DTD
            var validator = NewValidator(out Type type);
            type.GetMethod("GetSchemaElement").Invoke(validator, new object[] { "p" });
            var args = new object[] { xml, null };
            valid = (bool)type.GetMethod("Validate", Any).Invoke(validator, args);
            return (System.Collections.IList)args[1];
        }

        internal const string Head = "<html xmlns=\"http://www.w3.org/1999/xhtml\"><head><title>t</title></head><body>";

        [Fact]
        public void TheValidatorChecksADocumentAgainstTheXhtmlDtd()
        {
            var errors = Validate(Head + "<p>a&nbsp;<b>b</b></p><table><tr><td>1</td></tr></table></body></html>", out bool valid);
            Assert.True(valid);
            Assert.Empty(errors);

            // a list item outside a list and an unknown element break the DTD: each is reported with its line
            errors = Validate(Head + "<p>x</p>\n<li>loose</li><blink>y</blink></body></html>", out valid);
            Assert.False(valid);
            Assert.NotEmpty(errors);
            var line = errors[0].GetType().GetField("Line", Any);
            Assert.Contains(errors.Cast<object>(), e => (int)line.GetValue(e) == 2);
        }

        // The error list's copy, which its Copy item's Ctrl+C shortcut runs without the menu opening, copies nothing when no error
        // is selected.
        [Fact]
        public void TheErrorListCopiesNothingWhenNoErrorIsSelected()
        {
            var errors = Validate(Head + "<p>x</p>\n<li>loose</li></body></html>", out bool valid);
            var gridType = Asm.GetType("C1.Win.NormeRel.Internal.ValidateErrorGrid", true);
            using (var grid = (System.Windows.Forms.ListView)Activator.CreateInstance(gridType, true))
            {
                gridType.GetMethod("Fill").Invoke(grid, new object[] { errors });
                Assert.NotEmpty(grid.Items);
                Assert.Empty(grid.SelectedItems);
                gridType.GetMethod("CopySelectedItemsToClipboard", Any).Invoke(grid, null);
            }
        }

        [Fact]
        public void LoadingWithAutofixRepairsWhatTheDtdRejects()
        {
            var validator = NewValidator(out Type type);
            var doc = new XmlDocument();
            var mode = Enum.Parse(Asm.GetType("C1.Win.Xhtml.ConvertExtraWhitespacesMode", true), "Remove");
            var load = type.GetMethod("LoadXmlDocument", new[] { typeof(XmlDocument), typeof(string), typeof(bool), typeof(bool), mode.GetType() });
            string broken = Head + "<p>one<div>two</div></p><table><td>cell</td></table></body></html>";

            Assert.False((bool)load.Invoke(validator, new object[] { doc, broken, false, true, mode }));
            Assert.True((bool)load.Invoke(validator, new object[] { doc = new XmlDocument(), broken, true, true, mode }));
            var ns = new XmlNamespaceManager(doc.NameTable);
            ns.AddNamespace("h", "http://www.w3.org/1999/xhtml");
            Assert.Null(doc.SelectSingleNode("//h:p/h:div", ns));
            Assert.NotNull(doc.SelectSingleNode("//h:table/h:tbody/h:tr/h:td", ns));
            Assert.Empty(Validate(doc.OuterXml, out bool valid));
            Assert.True(valid);
        }

        static bool FileNameIsAccepted(string name, out Exception error)
        {
            var args = new object[] { name, null };
            bool ok = (bool)Asm.GetType("C1.Win.NormeRel.Internal.IO", true).GetMethod("IsWellFormedFileName", Any, null,
                new[] { typeof(string), typeof(Exception).MakeByRefType() }, null).Invoke(null, args);
            error = (Exception)args[1];
            return ok;
        }

        [Fact]
        public void ASaveFileNameIsCheckedBeforeTheDocumentIsWritten()
        {
            Assert.True(FileNameIsAccepted("page.htm", out Exception error));
            Assert.Null(error);
            Assert.False(FileNameIsAccepted("CON.htm", out error));
            Assert.Equal("FileNameIsDeviceException", error.GetType().Name);
            Assert.False(FileNameIsAccepted("pages" + Path.DirectorySeparatorChar + "a.htm", out error));
            Assert.Equal("FileNameContainsDirectoryException", error.GetType().Name);
        }

        [Fact]
        public void MediaOfTheDocumentIsReferencedRelativeToItsFolder()
        {
            var works = Asm.GetType("C1.Win.NormeRel.Internal.FileWorks", true);
            string dir = Path.Combine(Path.GetTempPath(), "normerel doc");
            string image = Path.Combine(dir, "img", "a b.png");
            Assert.Equal("img/a%20b.png", works.GetMethod("GetUriFromPath", new[] { typeof(string), typeof(string) }).Invoke(null, new object[] { dir, image }));
            Assert.Equal(image, works.GetMethod("GetPathFromUri").Invoke(null, new object[] { Path.Combine(dir, "page.htm"), "img/a%20b.png" }));
            Assert.Null(works.GetMethod("GetPathFromUri").Invoke(null, new object[] { Path.Combine(dir, "page.htm"), "http://example.org/a.png" }));
            Assert.True((bool)works.GetMethod("IsPathWithinPath").Invoke(null, new object[] { image, dir }));
            Assert.False((bool)works.GetMethod("IsPathWithinPath").Invoke(null, new object[] { Path.GetTempPath(), dir }));
        }

        static string EditProperty(string method, string property, string value)
        {
            var args = new object[] { property, value };
            Asm.GetType("C1.Win.NormeRel.Internal.Common", true).GetMethod(method, Any).Invoke(null, args);
            return (string)args[0];
        }

        [Fact]
        public void TextDecorationValuesAreAddedAndRemovedOneByOne()
        {
            // the underline and strikethrough buttons keep the other's value in text-decoration
            Assert.Equal("underline", EditProperty("AddValueToProperty", "none", "underline"));
            Assert.Equal("underline line-through", EditProperty("AddValueToProperty", "underline", "line-through"));
            Assert.Equal("underline", EditProperty("AddValueToProperty", "underline", "underline"));
            Assert.Equal("line-through", EditProperty("RemoveValueFromProperty", "underline line-through", "underline"));
            Assert.Null(EditProperty("RemoveValueFromProperty", "underline", "underline"));
        }

        [Fact]
        public void TheFileFormatAndXhtmlTypeFollowTheFileAndItsDoctype()
        {
            var common = Asm.GetType("C1.Win.NormeRel.Internal.Common", true);
            Assert.Equal("RTF", common.GetMethod("GetDocumentFormat", Any).Invoke(null, new object[] { "letter.RTF" }).ToString());
            Assert.Equal("XHTML", common.GetMethod("GetDocumentFormat", Any).Invoke(null, new object[] { "page.html" }).ToString());
            var xhtmlType = Asm.GetType("C1.Win.Xhtml.XhtmlType", true);
            var detect = common.GetMethod("DetectXhtmlType", Any);
            object strict = Enum.Parse(xhtmlType, "Strict");
            Assert.Equal("Transitional", detect.Invoke(null, new object[] {
                "<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"x.dtd\"><html/>", strict }).ToString());
            Assert.Equal("Strict", detect.Invoke(null, new object[] { "<html/>", strict }).ToString());
        }

        [Fact]
        public void TheTableDialogReadsTheTableAndTellsWhenItsPropertiesChange()
        {
            var doc = new XmlDocument();
            doc.LoadXml("<html xmlns=\"http://www.w3.org/1999/xhtml\"><body><table border=\"2\" cellpadding=\"3\" width=\"50%\">" +
                "<caption>Prices</caption><tbody><tr><td>a</td><td>b</td><td>c</td></tr><tr><td colspan=\"3\">d</td></tr></tbody></table></body></html>");
            var itemType = typeof(C1.Win.NormeRel.UICustomization.XHTMLTableItem);
            var item = (C1.Win.NormeRel.UICustomization.XHTMLTableItem)Activator.CreateInstance(itemType, Any, null, new object[] { null }, null);
            itemType.GetMethod("LoadXml", Any).Invoke(item, new object[] { doc.GetElementsByTagName("table")[0] });

            Assert.Equal(2, item.RowCount);
            Assert.Equal(3, item.ColumnCount);
            Assert.Equal(2, item.Border);
            Assert.Equal(3, item.CellPadding);
            Assert.Equal("Prices", item.Caption);
            var changed = itemType.GetProperty("DataChanged", Any);
            Assert.False((bool)changed.GetValue(item));
            item.RowCount = 4;
            Assert.True((bool)changed.GetValue(item));
        }
            // The style editor's length box (319_C1Win's NumericUnitControl): its up/down buttons step the CSS length,
        // starting from 1 in the default unit, and stop at zero unless negatives are allowed; its unit list follows the
        // length it is given.
        [Fact]
        public void TheStyleEditorsLengthBoxStepsTheValueAndStopsAtZero()
        {
            var boxType = Asm.GetType("C1.Win.NormeRel.Internal.NumericUnitControl", true);
            using (var form = new System.Windows.Forms.Form())
            {
                var box = (System.Windows.Forms.Control)Activator.CreateInstance(boxType, true);
                form.Controls.Add(box);
                var buttons = (System.Windows.Forms.UpDownBase)boxType.GetField("_upDownButtons", Any).GetValue(box);
                Assert.NotEqual(IntPtr.Zero, buttons.Handle);   // the buttons raise their clicks through BeginInvoke
                var unitBox = (System.Windows.Forms.ComboBox)boxType.GetField("_comboBoxUnit", Any).GetValue(box);
                var numberProp = boxType.GetProperty("Number", Any);
                int changes = 0;
                boxType.GetEvent("NumberChanged", Any).AddMethod.Invoke(box, new object[] { (EventHandler)((s, e) => { Assert.Same(box, s); changes++; }) });
                Action press = System.Windows.Forms.Application.DoEvents;

                Assert.False(unitBox.Enabled);
                buttons.UpButton(); press();
                object number = numberProp.GetValue(box);
                Assert.Equal("1px", number.GetType().GetMethod("GetCssValue").Invoke(number, null));
                Assert.True(unitBox.Enabled);
                Assert.Equal("px", number.GetType().GetProperty("Unit").GetValue(number).ToString());

                buttons.DownButton(); press();
                buttons.DownButton(); press();
                Assert.Equal(0.0, (double)number.GetType().GetProperty("Value").GetValue(number));
                boxType.GetProperty("AllowNegativeNumbers").SetValue(box, true);
                buttons.DownButton(); press();
                Assert.Equal(-1.0, (double)number.GetType().GetProperty("Value").GetValue(number));
                Assert.True(changes >= 3);

                var parse = number.GetType().GetMethod("Parse", new[] { typeof(string) });
                numberProp.SetValue(box, parse.Invoke(null, new object[] { "12pt" }));
                Assert.Equal(0, unitBox.SelectedIndex);
            }
        }

        // The designer opens the style editor's abstract property editor through 319_C1Win's type description provider,
        // which hands it the concrete class that the base's ConcreteControlClass attribute names.
        [Fact]
        public void TheDesignerCreatesTheConcreteClassOfTheAbstractStyleEditorControl()
        {
            var abstractType = Asm.GetType("C1.Win.NormeRel.Internal.StylePropertyEditorControlBase", true);
            var concreteType = Asm.GetType("C1.Win.NormeRel.Internal.StylePropertyEditorControlBaseStub", true);
            Assert.True(abstractType.IsAbstract);
            Assert.Same(concreteType, System.ComponentModel.TypeDescriptor.GetReflectionType(abstractType));
            var created = System.ComponentModel.TypeDescriptor.CreateInstance(null, abstractType, null, null);
            Assert.IsType(concreteType, created);
            ((IDisposable)created).Dispose();
        }

        // A style property box of the style editor (081's TextBoxStylePropertyControl over 319_C1Win's length box and
        // state box): typed text becomes the length, the length box's buttons write it back as text, and a click on the
        // state marker of a specified value puts the saved default back.
        [Fact]
        public void AStylePropertyBoxJoinsItsTextLengthBoxAndStateMarker()
        {
            var boxType = Asm.GetType("C1.Win.NormeRel.Internal.TextBoxStylePropertyControl", true);
            var box = (System.Windows.Forms.Control)Activator.CreateInstance(boxType, true);
            boxType.GetProperty("CanBeNumeric").SetValue(box, true);
            boxType.GetMethod("Init").Invoke(box, new object[] { "", "" });
            var text = (System.Windows.Forms.TextBox)boxType.GetField("_textBoxPropertyValue", Any).GetValue(box);
            var lengthBox = boxType.GetField("_numericUnitControl", Any).GetValue(box);
            var stateBox = (System.Windows.Forms.Control)boxType.GetField("_inheritedStylePropertyStateBox", Any).GetValue(box);
            var state = stateBox.GetType().GetProperty("State");
            Assert.Equal("None", state.GetValue(stateBox).ToString());

            text.Text = "12";
            Assert.Equal("12px", lengthBox.GetType().GetProperty("Number").GetValue(lengthBox).ToString());
            Assert.Equal("Specified", state.GetValue(stateBox).ToString());

            var buttons = (System.Windows.Forms.UpDownBase)lengthBox.GetType().GetField("_upDownButtons", Any).GetValue(lengthBox);
            Assert.NotEqual(IntPtr.Zero, buttons.Handle);
            buttons.UpButton();
            System.Windows.Forms.Application.DoEvents();
            Assert.Equal("13px", boxType.GetProperty("TextPropertyValue").GetValue(box));

            var picture = (System.Windows.Forms.Control)stateBox.GetType().GetField("_pictureBox", Any).GetValue(stateBox);
            typeof(System.Windows.Forms.Control).GetMethod("OnClick", Any).Invoke(picture, new object[] { EventArgs.Empty });
            Assert.Equal("", text.Text);
            Assert.Equal("None", state.GetValue(stateBox).ToString());
            box.Dispose();
        }
            // The table commands (insert, merge, split, delete) work on the document's table model: 081's Table reads the
        // rows and the spans of the XHTML table and rewrites its cells.
        internal static object NewTable(XmlDocument doc) =>
            Activator.CreateInstance(Asm.GetType("C1.Win.NormeRel.Internal.Table", true), Any, null, new object[] { doc.GetElementsByTagName("td")[0] }, null);

        internal static string Rows(XmlDocument doc) => string.Join("|", doc.GetElementsByTagName("tr").Cast<XmlNode>().Select(tr =>
            string.Join(",", tr.ChildNodes.Cast<XmlNode>().Select(td => td.InnerText.Trim() +
                (((XmlElement)td).HasAttribute("colspan") ? "c" + ((XmlElement)td).GetAttribute("colspan") : "") +
                (((XmlElement)td).HasAttribute("rowspan") ? "r" + ((XmlElement)td).GetAttribute("rowspan") : "")))));

        static XmlDocument TableDoc(string rows)
        {
            var doc = new XmlDocument();
            doc.LoadXml("<html xmlns=\"http://www.w3.org/1999/xhtml\"><body><table><col /><col /><tbody>" + rows + "</tbody></table></body></html>");
            return doc;
        }

        // A row is inserted below the first and a column before the second (with its col element); the top left two by
        // two cells merge into one spanning cell that keeps their text, split back into single cells, and a column and a
        // row are deleted.
        [Fact]
        public void TableCommandsInsertMergeSplitAndDeleteCells()
        {
            var doc = TableDoc("<tr><td>a</td><td>b</td></tr><tr><td>c</td><td>d</td></tr>");
            object table = NewTable(doc);
            var type = table.GetType();
            Func<string, object[], object> call = (name, args) => type.GetMethod(name).Invoke(table, args);

            call("InsertRow", new object[] { 0, false });
            call("InsertColumn", new object[] { 1, true });
            Assert.Equal("a,,b|,,|c,,d", Rows(doc));
            Assert.Equal(3, doc.GetElementsByTagName("col").Count);
            call("RecalculateTable", new object[] { false });
            Assert.Equal(3, type.GetProperty("RowCount").GetValue(table));
            Assert.Equal(3, type.GetProperty("ColumnCount").GetValue(table));

            call("MergeCells", new object[] { 0, 0, 1, 1 });
            Assert.Equal("ac2r2,b||c,,d", Rows(doc));
            call("SplitCell", new object[] { 0, 0 });
            Assert.Equal("a,,b|,,|c,,d", Rows(doc));

            call("DeleteColumn", new object[] { 0 });
            Assert.Equal(",b|,|,d", Rows(doc));
            Assert.Equal(2, doc.GetElementsByTagName("col").Count);
            call("DeleteRow", new object[] { 0 });
            Assert.Equal(",|,d", Rows(doc));
        }

        // The table's alignment and style commands: a cell's alignment is written as its align/valign attributes (the
        // default removes them), a style class is set once and cleared; a node outside a table has no table model.
        [Fact]
        public void TableCellsTakeAlignmentAndStyleClassAndANodeOutsideATableIsRefused()
        {
            var doc = TableDoc("<tr><td>a</td><td>b</td></tr>");
            object table = NewTable(doc);
            object cell = table.GetType().GetMethod("GetCell").Invoke(table, new object[] { doc.GetElementsByTagName("td")[1] });
            var cellType = Asm.GetType("C1.Win.NormeRel.Internal.TableItemBase", true);
            var td = (XmlElement)doc.GetElementsByTagName("td")[1];

            cellType.GetProperty("HAlignment").SetValue(cell, C1.Win.NormeRel.UICustomization.HorizontalAlignment.Center);
            cellType.GetProperty("VAlignment").SetValue(cell, C1.Win.NormeRel.UICustomization.VerticalAlignment.Bottom);
            Assert.Equal("center", td.GetAttribute("align"));
            Assert.Equal("bottom", td.GetAttribute("valign"));
            cellType.GetProperty("HAlignment").SetValue(cell, C1.Win.NormeRel.UICustomization.HorizontalAlignment.Default);
            Assert.False(td.HasAttribute("align"));

            cellType.GetMethod("ApplyStyle").Invoke(cell, new object[] { "price" });
            Assert.Equal("price", td.GetAttribute("class"));
            Assert.False((bool)cellType.GetMethod("CanApply").Invoke(cell, new object[] { "price" }));
            cellType.GetMethod("ClearFormat").Invoke(cell, null);
            Assert.False(td.HasAttribute("class"));

            var e = Assert.Throws<TargetInvocationException>(() => Activator.CreateInstance(table.GetType(), Any, null, new object[] { doc.DocumentElement }, null));
            Assert.IsType<ArgumentException>(e.InnerException);
        }

        // Deleting the second row of a cell that spans two rows shortens its span instead of leaving a hole; merging
        // the cells of a row makes one cell spanning both columns.
        [Fact]
        public void DeletingARowShortensTheSpanThatCrossesItAndMergedCellsKeepTheirText()
        {
            var doc = TableDoc("<tr><td rowspan=\"2\">a</td><td>b</td></tr><tr><td>d</td></tr><tr><td>e</td><td>f</td></tr>");
            object table = NewTable(doc);
            table.GetType().GetMethod("DeleteRow").Invoke(table, new object[] { 1 });
            Assert.Equal("a,b|e,f", Rows(doc));
            // the merged cell keeps the text of both cells
            table.GetType().GetMethod("MergeCells").Invoke(table, new object[] { 1, 0, 1, 1 });
            Assert.Equal("a,b|efc2", Rows(doc));
        }
    }

    // 280_C1's tool strip commands, built into the editor's assembly beside 081's adapters: the style, font family and
    // font size combo boxes are filled from their command's registry, a combo without an editor is blanked, and the
    // border split button's drop-down lists the six sides, each tagged with its bit.
    public class NormeRelToolStripCommandTests
    {
        static readonly Assembly Asm = Assembly.Load("C1.Win.NormeRel.4");
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
        static readonly Type Combos = Asm.GetType("C1.Win.NormeRel.ToolStrips.ComboBoxCommands", true);
        static readonly Type Borders = Asm.GetType("C1.Win.NormeRel.ToolStrips.BorderSplitButtons", true);

        static object Command(string type, string name) => Enum.Parse(Asm.GetType("C1.Win.NormeRel.ToolStrips." + type, true), name);

        [Fact]
        public void StyleAndFontSizeCombosAreFilledFromTheirCommands()
        {
            var combo = new System.Windows.Forms.ToolStripComboBox();
            combo.Items.Add("stale");
            Combos.GetMethod("FillComboBox", Any).Invoke(null, new[] { combo, Command("CommandComboBox", "Style") });
            Assert.Equal(11, combo.Items.Count);
            Assert.Equal("(None)", combo.Items[0]);
            Assert.Equal("Heading 2 <h2>", combo.Items[3]);

            Combos.GetMethod("FillComboBox", Any).Invoke(null, new[] { combo, Command("CommandComboBox", "FontSize") });
            Assert.Equal(8, combo.Items.Count);
            Assert.Equal("1 (8 pt)", combo.Items[1]);

            // no filler for None: the combo is left empty, not with the old entries
            Combos.GetMethod("FillComboBox", Any).Invoke(null, new[] { combo, Command("CommandComboBox", "None") });
            Assert.Empty(combo.Items);
        }

        [Fact]
        public void StyleItemNamesItsTagBetweenAngleBracketsAndAComboWithoutEditorIsBlanked()
        {
            var extract = Combos.GetMethod("ExtractTagName", Any);
            Assert.Equal("h1", extract.Invoke(null, new object[] { "Heading 1 <h1>" }));
            Assert.Equal("", extract.Invoke(null, new object[] { "(None)" }));
            Assert.Equal("", extract.Invoke(null, new object[] { "a > b <c" }));

            var combo = new System.Windows.Forms.ToolStripComboBox();
            combo.Items.Add("x");
            combo.Text = "x";
            Combos.GetMethod("SyncComboBoxWithSelection", Any).Invoke(null, new[] { null, combo, Command("CommandComboBox", "Style") });
            Assert.Equal("", combo.Text);
            Assert.Equal(-1, combo.SelectedIndex);
        }

        [Fact]
        public void BorderSplitButtonListsEachSideWithItsBit()
        {
            var button = new System.Windows.Forms.ToolStripSplitButton();
            Borders.GetMethod("RefreshSplitButton", Any).Invoke(null, new[] { button, Command("CommandSplitButton", "Border") });
            Assert.Equal(6, button.DropDownItems.Count);
            Assert.Equal(new[] { 1, 2, 4, 8, 16, 32 }, button.DropDownItems.Cast<System.Windows.Forms.ToolStripItem>().Select(i => System.Convert.ToInt32(i.Tag)).ToArray());
            Assert.Equal(1, button.Tag);
            Assert.False(string.IsNullOrEmpty(button.ToolTipText));

            // None has no populate handler: its drop-down is emptied
            Borders.GetMethod("RefreshSplitButton", Any).Invoke(null, new[] { button, Command("CommandSplitButton", "None") });
            Assert.Empty(button.DropDownItems);
        }

        [Fact]
        public void ButtonShowsItsShortcutInTheTooltipAndDoesNothingWithoutAnEditor()
        {
            var commands = Asm.GetType("C1.Win.NormeRel.ToolStrips.ToolStripCommands", true);
            var button = new System.Windows.Forms.ToolStripButton();
            commands.GetMethod("UpdateButton", Any).Invoke(null, new[] { button, Command("CommandButton", "Bold") });
            Assert.Equal("Bold", button.Text);
            Assert.EndsWith("(Ctrl+B)", button.ToolTipText);
            Assert.NotNull(button.Image);

            // no editor: every button disabled and not pressed, executing is a no-op
            Assert.False((bool)commands.GetMethod("IsEnabled", Any).Invoke(null, new[] { null, Command("CommandButton", "Bold") }));
            Assert.False((bool)commands.GetMethod("IsActive", Any).Invoke(null, new[] { null, Command("CommandButton", "Bold") }));
            commands.GetMethod("ExecuteCommand", Any).Invoke(null, new[] { null, true, Command("CommandButton", "Bold") });
        }

        [Fact]
        public void ColorPickersStartWithTheirDefaultColour()
        {
            var commands = Asm.GetType("C1.Win.NormeRel.ToolStrips.ColorPickerCommands", true);
            var init = commands.GetMethod("InitializeColorPicker", Any);
            var fore = new C1.Win.NormeRel.ToolStrips.C1ToolStripColorPicker();
            init.Invoke(null, new[] { fore, Command("CommandColorPicker", "ForeColor") });
            Assert.Equal(System.Drawing.Color.Red, fore.Color);
            Assert.NotNull(fore.Image);
            var back = new C1.Win.NormeRel.ToolStrips.C1ToolStripColorPicker();
            init.Invoke(null, new[] { back, Command("CommandColorPicker", "ParagraphBackColor") });
            Assert.Equal(System.Drawing.Color.Yellow, back.Color);
            // None has no image and keeps the picker's own colour
            var none = new C1.Win.NormeRel.ToolStrips.C1ToolStripColorPicker();
            var before = none.Color;
            init.Invoke(null, new[] { none, Command("CommandColorPicker", "None") });
            Assert.Null(none.Image);
            Assert.Equal(before, none.Color);
            Assert.False((bool)commands.GetMethod("CanExecuteColorCommand", Any).Invoke(null, new[] { null, Command("CommandColorPicker", "ForeColor") }));
        }
    }
    // The item dialogs of the UI customization: the image dialog reads the img element's sizes (a percentage, pixels,
    // a value that does not parse switches the size off, a missing one is taken from the local image file) and writes
    // them back; the hyperlink dialog maps its target; the bookmark dialog refuses a name with other characters than letters, digits and ".-_:" and a name
    // that another live bookmark of the document has. The editor control stops at its browser base on Mono, so the
    // dialogs are given an editor with its document layer only (081's EditorXmlDocument), unsaved.
    public class NormeRelItemDialogTests
    {
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;

        static T NewItem<T>(object editor) =>
            (T)Activator.CreateInstance(typeof(T), Any, null, new[] { editor }, null);

        // an unsaved editor with its document layer only (FileName null: sources are written as entered)
        internal static object DocumentOnlyEditor(out XmlDocument doc)
        {
            var asm = typeof(C1.Win.NormeRel.UICustomization.XHTMLItemBase).Assembly;
            var editor = System.Runtime.Serialization.FormatterServices.GetUninitializedObject(asm.GetType("C1.Win.NormeRel.NormeRel", true));
            var docType = asm.GetType("C1.Win.NormeRel.Internal.EditorXmlDocument", true);
            var editorDoc = Activator.CreateInstance(docType, editor);
            editor.GetType().GetField("_editorXmlDocument", Any).SetValue(editor, editorDoc);
            docType.GetMethod("Lock", Any).Invoke(editorDoc, null);
            doc = (XmlDocument)docType.GetProperty("Document", Any).GetValue(editorDoc);
            return editor;
        }

        static void Load(object item, XmlNode node) =>
            typeof(C1.Win.NormeRel.UICustomization.XHTMLItemBase).GetMethod("LoadXml", Any).Invoke(item, new object[] { node });

        [Fact]
        public void TheImageDialogReadsItsSizesAndTakesAMissingOneFromTheImageFile()
        {
            string dir = Path.Combine(Path.GetTempPath(), "nr_img_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string file = Path.Combine(dir, "pic.png");
            using (var bmp = new System.Drawing.Bitmap(40, 30))
                bmp.Save(file, System.Drawing.Imaging.ImageFormat.Png);
            try
            {
                var editor = DocumentOnlyEditor(out XmlDocument doc);
                doc.LoadXml("<body xmlns=\"http://www.w3.org/1999/xhtml\"><img src=\"pic.png\" alt=\"Logo\" width=\"50%\"/>" +
                    "<img src=\"none.png\" alt=\"\" width=\"wide\" height=\"120\"/></body>");
                var imgs = doc.GetElementsByTagName("img");

                // the relative source is read from the folder of the document being edited
                var item = NewItem<C1.Win.NormeRel.UICustomization.XHTMLImageItem>(editor);
                item.DocumentName = Path.Combine(dir, "page.htm");
                Load(item, imgs[0]);
                Assert.True(item.UseWidth);
                Assert.Equal(C1.Win.NormeRel.UICustomization.SizeType.Percent, item.WidthType);
                Assert.Equal(50, item.WidthValue);
                // no height attribute: the height of the file's image
                Assert.False(item.UseHeight);
                Assert.Equal(30, item.HeightValue);
                Assert.Equal("Logo", item.Alternate);

                // written back: pixels, and no height attribute while the size is off
                item.WidthType = C1.Win.NormeRel.UICustomization.SizeType.Pixel;
                item.WidthValue = 200;
                typeof(C1.Win.NormeRel.UICustomization.XHTMLImageItem).GetMethod("BuildXml", Any).Invoke(item, null);
                Assert.Equal("200", ((XmlElement)imgs[0]).GetAttribute("width"));
                Assert.False(((XmlElement)imgs[0]).HasAttribute("height"));
                Assert.Equal("pic.png", ((XmlElement)imgs[0]).GetAttribute("src"));

                var other = NewItem<C1.Win.NormeRel.UICustomization.XHTMLImageItem>(editor);
                other.DocumentName = Path.Combine(dir, "page.htm");
                Load(other, imgs[1]);
                Assert.False(other.UseWidth);
                Assert.True(other.UseHeight);
                Assert.Equal(C1.Win.NormeRel.UICustomization.SizeType.Pixel, other.HeightType);
                Assert.Equal(120, other.HeightValue);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        // The flash movie dialog reads a movie wrapped in a paragraph through the object inside it.
        [Fact]
        public void TheFlashMovieDialogReadsAMovieWrappedInAParagraph()
        {
            var editor = DocumentOnlyEditor(out XmlDocument doc);
            doc.LoadXml("<body xmlns=\"http://www.w3.org/1999/xhtml\"><p><object width=\"120\" height=\"80\" title=\"Intro\">" +
                "<param name=\"movie\" value=\"intro.swf\"/></object></p></body>");
            var item = NewItem<C1.Win.NormeRel.UICustomization.XHTMLFlashMovieItem>(editor);
            Load(item, doc.GetElementsByTagName("p")[0]);
            Assert.Equal(120, item.WidthValue);
            Assert.Equal("intro.swf", item.Data);
        }

        // The hyperlink dialog: in HTML5 a target is kept as a "c1"-prefixed rel, read back as the target; a known target
        // is shown by its description and set back from it; an empty address is written as "#".
        [Fact]
        public void TheHyperlinkDialogReadsTheHtml5TargetFromRelAndWritesTheLinkBack()
        {
            var editor = DocumentOnlyEditor(out XmlDocument doc);
            doc.LoadXml("<body xmlns=\"http://www.w3.org/1999/xhtml\"><a href=\"a.htm\" rel=\"c1_blank\" title=\"A\">go</a>" +
                "<a href=\"b.htm\" rel=\"c1_top\">b</a></body>");
            var links = doc.GetElementsByTagName("a");
            var type = typeof(C1.Win.NormeRel.UICustomization.XHTMLHyperlinkItem);
            var targetInt = type.GetProperty("TargetInt", Any);

            editor.GetType().GetField("_xhtmlType", Any).SetValue(editor, C1.Win.Xhtml.XhtmlType.HTML5);
            var item = NewItem<C1.Win.NormeRel.UICustomization.XHTMLHyperlinkItem>(editor);
            Load(item, links[0]);
            Assert.Equal("_blank", targetInt.GetValue(item));
            Assert.NotEqual("_blank", item.Target);            // its description
            Assert.Equal("go", item.Text);
            item.Target = item.Target;                         // the description maps back to the target
            Assert.Equal("_blank", targetInt.GetValue(item));
            item.Target = "main";                              // any other name is a frame's name
            item.Href = "";
            type.GetMethod("BuildXml", Any).Invoke(item, null);
            var a = (XmlElement)links[0];
            Assert.Equal("#", a.GetAttribute("href"));
            Assert.Equal("main", a.GetAttribute("target"));
            Assert.False(a.HasAttribute("rel"));
            Assert.Equal("A", a.GetAttribute("title"));

            // outside HTML5 the rel is only a rel
            editor.GetType().GetField("_xhtmlType", Any).SetValue(editor, C1.Win.Xhtml.XhtmlType.Transitional);
            var plain = NewItem<C1.Win.NormeRel.UICustomization.XHTMLHyperlinkItem>(editor);
            Load(plain, links[1]);
            Assert.Equal("", targetInt.GetValue(plain));
        }

        [Fact]
        public void TheBookmarkDialogRefusesAnInvalidOrDuplicateName()
        {
            var editor = DocumentOnlyEditor(out XmlDocument doc);
            doc.LoadXml("<html xmlns=\"http://www.w3.org/1999/xhtml\"><body><p><a name=\"intro\">Intro</a></p>" +
                "<p><a name=\"outro\">End</a><a href=\"#intro\">top</a></p></body></html>");

            var item = NewItem<C1.Win.NormeRel.UICustomization.XHTMLBookmarkItem>(editor);
            Assert.Equal(new[] { "intro", "outro" }, item.Bookmarks.Select(b => b.Name).ToArray());
            Load(item, doc.GetElementsByTagName("a")[0]);
            Assert.Equal("Intro", item.Text);
            Assert.True(item.Bookmarks[0].IsSelected);

            item.Name = "sec 1";
            Assert.Throws<C1.Win.NormeRel.UICustomization.InvalidBookmarkNameException>(() => item.CheckCurrentBookmark());
            item.Name = "OUTRO";
            Assert.Throws<C1.Win.NormeRel.UICustomization.ExistingBookmarkException>(() => item.CheckCurrentBookmark());
            // its own name, trimmed, and a name with the allowed punctuation pass
            item.Name = " Intro ";
            item.CheckCurrentBookmark();
            Assert.Equal("Intro", item.Name);
            item.Name = "sec-1.2_a:b";
            item.CheckCurrentBookmark();
            // the name of a bookmark being removed may be taken again
            item.Bookmarks[1].Remove();
            item.Name = "outro";
            item.CheckCurrentBookmark();
        }
    }

    // The editor's tab strip, its undo of the head section and its tag glyph table, on plain input.
    public class NormeRelTabsUndoAndGlyphTests
    {
        static readonly Assembly Asm = Assembly.Load("C1.Win.NormeRel.4");
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;

        // Ctrl+Tab and Ctrl+Shift+Tab on a strip with no pages, and removing a page while no page is selected (all
        // hidden), leave the strip as it is.
        [Fact]
        public void TheTabStripSwitchesAndRemovesPagesWithNoPageSelected()
        {
            var stripType = Asm.GetType("C1.Win.NormeRel.Internal.DragTabControl", true);
            using (var strip = (System.Windows.Forms.Control)Activator.CreateInstance(stripType, true))
            {
                stripType.GetMethod("NextPage").Invoke(strip, null);
                stripType.GetMethod("PreviousPage").Invoke(strip, null);

                var pages = stripType.GetProperty("TabPages").GetValue(strip);
                var add = pages.GetType().GetMethod("Add", new[] { typeof(string) });
                var item = pages.GetType().GetProperty("Item");
                foreach (string text in new[] { "One", "Two", "Three" })
                    add.Invoke(pages, new object[] { text });
                for (int i = 0; i < 3; i++)
                {
                    var page = item.GetValue(pages, new object[] { i });
                    page.GetType().GetProperty("TabVisible").SetValue(page, false);
                }
                Assert.Equal(-1, stripType.GetProperty("SelectedIndex").GetValue(strip));

                pages.GetType().GetMethod("Remove").Invoke(pages, new[] { item.GetValue(pages, new object[] { 0 }) });
                Assert.Equal(2, ((System.Collections.ICollection)pages).Count);
                Assert.Equal(-1, stripType.GetProperty("SelectedIndex").GetValue(strip));
            }
        }

        // Ctrl+Tab with no page selected, on a strip whose only page hides its tab, returns instead of searching without
        // end; a page set in place of another takes its place in the strip and gets the selection.
        [Fact]
        public void TheTabStripSkipsHiddenTabsAndTakesAPageSetInPlace()
        {
            var stripType = Asm.GetType("C1.Win.NormeRel.Internal.DragTabControl", true);
            using (var strip = (System.Windows.Forms.Control)Activator.CreateInstance(stripType, true))
            {
                var pages = stripType.GetProperty("TabPages").GetValue(strip);
                var item = pages.GetType().GetProperty("Item");
                pages.GetType().GetMethod("Add", new[] { typeof(string) }).Invoke(pages, new object[] { "One" });
                var one = (System.Windows.Forms.Control)item.GetValue(pages, new object[] { 0 });
                one.GetType().GetProperty("TabVisible").SetValue(one, false);
                Assert.Equal(-1, stripType.GetProperty("SelectedIndex").GetValue(strip));
                // run aside, so a search without end fails the test instead of hanging it
                var next = new System.Threading.Thread(() => stripType.GetMethod("NextPage").Invoke(strip, null)) { IsBackground = true };
                next.Start();
                Assert.True(next.Join(5000));

                var two = (System.Windows.Forms.Control)Activator.CreateInstance(one.GetType(), "Two");
                item.SetValue(pages, two, new object[] { 0 });
                Assert.Same(strip, two.Parent);
                Assert.Null(one.Parent);
                Assert.Equal(0, stripType.GetProperty("SelectedIndex").GetValue(strip));
                one.Dispose();
            }
        }

        // Undo puts a removed head back from its saved version; editing that head afterwards must not change the
        // saved version, so the next undo to it brings back the head as it was saved.
        [Fact]
        public void UndoingAHeadRemovalTwiceRestoresTheSavedHeadBothTimes()
        {
            var docType = Asm.GetType("C1.Win.NormeRel.Internal.EditorXmlDocument", true);
            var editorDoc = Activator.CreateInstance(docType, Any, null, new object[] { null }, null);
            docType.GetMethod("Lock", Any).Invoke(editorDoc, null);
            var doc = (XmlDocument)docType.GetProperty("Document", Any).GetValue(editorDoc);
            doc.LoadXml("<html><head><title>Saved</title></head><body><p>text</p></body></html>");
            string version = (string)docType.GetMethod("SaveVersion", Any).Invoke(editorDoc, new object[] { "Edit", true, false });
            var restore = docType.GetMethod("RestoreVersion", Any);

            doc.DocumentElement.RemoveChild(doc.DocumentElement["head"]);
            restore.Invoke(editorDoc, new object[] { version });
            Assert.Equal("Saved", doc.DocumentElement["head"]["title"].InnerText);

            doc.DocumentElement["head"]["title"].InnerText = "Edited";
            doc.DocumentElement.RemoveChild(doc.DocumentElement["head"]);
            restore.Invoke(editorDoc, new object[] { version });
            Assert.Equal("Saved", doc.DocumentElement["head"]["title"].InnerText);
        }

        // The glyph table is read again when the glyph folder changes: a tag takes the image of the new folder.
        [Fact]
        public void TagGlyphsAreReadAgainFromANewFolder()
        {
            string root = Path.Combine(Path.GetTempPath(), "nr_glyph_" + Guid.NewGuid().ToString("N"));
            string first = Path.Combine(root, "first"), second = Path.Combine(root, "second");
            try
            {
                foreach (var dir in new[] { first, second })
                {
                    Directory.CreateDirectory(dir);
                    using (var bmp = new System.Drawing.Bitmap(16, 12))
                        bmp.Save(Path.Combine(dir, "p.png"), System.Drawing.Imaging.ImageFormat.Png);
                }
                var glyphType = Asm.GetType("C1.Win.NormeRel.Internal.EditingGlyphSupport", true);
                var glyphs = Activator.CreateInstance(glyphType, true);
                glyphType.GetProperty("Info").SetValue(glyphs,
                    "<glyphs><glyph><tag-name>p</tag-name><open-tag-image>p.png</open-tag-image></glyph></glyphs>");
                glyphType.GetProperty("Path").SetValue(glyphs, first);
                var table = (System.Collections.Generic.Dictionary<string, string>)glyphType.GetField("_tagsResources", Any).GetValue(glyphs);
                Assert.Contains(Path.Combine(first, "p.png"), table["p"]);

                glyphType.GetProperty("Path").SetValue(glyphs, second);
                Assert.Single(table);
                Assert.Contains(Path.Combine(second, "p.png"), table["p"]);
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }

        // Glyphs set before a document has loaded the browser (as the designer's code does) wait for it; the close
        // button survives a click whose handler closes the form that holds it.
        [Fact]
        public void GlyphsBeforeLoadAndACloseClickThatClosesTheForm()
        {
            var glyphType = Asm.GetType("C1.Win.NormeRel.Internal.EditingGlyphSupport", true);
            var glyphs = Activator.CreateInstance(glyphType, true);
            glyphType.GetProperty("Active").SetValue(glyphs, true);
            Assert.True((bool)glyphType.GetProperty("Active").GetValue(glyphs));

            using (var form = new System.Windows.Forms.Form())
            {
                var host = new System.Windows.Forms.Panel { Size = new System.Drawing.Size(100, 100) };
                form.Controls.Add(host);
                var buttonType = Asm.GetType("C1.Win.Util.ToolTipCloseButton", true);
                var button = Activator.CreateInstance(buttonType, host);
                buttonType.GetProperty("Visible").SetValue(button, true);
                buttonType.GetProperty("Location").SetValue(button, new System.Drawing.Point(10, 10));
                buttonType.GetEvent("Click").AddEventHandler(button, new EventHandler((s, e) => form.Close()));
                form.Show();
                var click = new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.Left, 1, 12, 12, 0);
                typeof(System.Windows.Forms.Control).GetMethod("OnMouseDown", Any).Invoke(host, new object[] { click });
                typeof(System.Windows.Forms.Control).GetMethod("OnMouseUp", Any).Invoke(host, new object[] { click });
                Assert.True(host.IsDisposed);
            }
        }
    }

    // The editor's table model, schema, length parser, shortcuts, range and style sheet reader on input they once got
    // wrong (the mends of 280_C1's files, in the classes built from 081_C1Win).
    public class NormeRelMendedJobsTests
    {
        static readonly Assembly Asm = Assembly.Load("C1.Win.NormeRel.4");
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;

        static XmlDocument Doc(string table)
        {
            var doc = new XmlDocument();
            doc.LoadXml("<html xmlns=\"http://www.w3.org/1999/xhtml\"><body>" + table + "</body></html>");
            return doc;
        }

        static object Call(object target, string name, params object[] args) => target.GetType().GetMethod(name).Invoke(target, args);

        static string Children(XmlNode table) => string.Join(",", table.ChildNodes.Cast<XmlNode>().Select(n => n.LocalName));

        // The col elements are fitted to the columns: the rows after them stay, and a table without any gets them
        // after its caption.
        [Fact]
        public void FittingTheColElementsKeepsTheRowsAndFillsATableWithoutCols()
        {
            var doc = Doc("<table><col /><col /><col /><tbody><tr><td>a</td><td>b</td></tr></tbody></table>");
            Call(NormeRelXhtmlTests.NewTable(doc), "RecalculateTable", true);
            Assert.Equal("col,col,tbody", Children(doc.GetElementsByTagName("table")[0]));
            Assert.Equal("a,b", NormeRelXhtmlTests.Rows(doc));

            doc = Doc("<table><caption>c</caption><tbody><tr><td>a</td><td>b</td></tr></tbody></table>");
            Call(NormeRelXhtmlTests.NewTable(doc), "RecalculateTable", true);
            Assert.Equal("caption,col,col,tbody", Children(doc.GetElementsByTagName("table")[0]));
        }

        // Columns inserted one after another, beside a cell spanning two rows, keep the grid aligned: the new cell
        // spans the same rows, and a later column can be deleted.
        [Fact]
        public void ColumnsInsertedOneAfterAnotherKeepTheGridAligned()
        {
            var doc = Doc("<table><col /><col /><tbody><tr><td rowspan=\"2\">a</td><td>b</td></tr><tr><td>d</td></tr></tbody></table>");
            object table = NormeRelXhtmlTests.NewTable(doc);
            Call(table, "InsertColumn", 0, false);
            Call(table, "InsertColumn", 2, false);
            Assert.Equal("ar2,r2,b,|d,", NormeRelXhtmlTests.Rows(doc));
            Call(table, "DeleteColumn", 3);
            Assert.Equal("ar2,r2,b|d", NormeRelXhtmlTests.Rows(doc));
            Assert.Equal(3, doc.GetElementsByTagName("col").Count);
        }

        // Deleting a row that holds a cell spanning columns shortens once each cell that crosses the row from above,
        // wherever the table model keeps its placeholders.
        [Fact]
        public void DeletingARowShortensEachSpanThatCrossesIt()
        {
            var doc = Doc("<table><tbody><tr><td>p</td><td colspan=\"2\">q</td><td rowspan=\"2\">x</td></tr><tr><td colspan=\"3\">a</td></tr></tbody></table>");
            Call(NormeRelXhtmlTests.NewTable(doc), "DeleteRow", 1);
            Assert.Equal("p,qc2,x", NormeRelXhtmlTests.Rows(doc));

            doc = Doc("<table><tbody><tr><td>p</td><td>q</td><td rowspan=\"3\">x</td></tr><tr><td colspan=\"2\">a</td></tr>" +
                "<tr><td>r</td><td>s</td></tr></tbody></table>");
            Call(NormeRelXhtmlTests.NewTable(doc), "DeleteRow", 1);
            Assert.Equal("p,q,xr2|r,s", NormeRelXhtmlTests.Rows(doc));
        }

        // The schema keeps a column's span, and a document loaded with its fixes gets a missing colgroup after the
        // table's caption.
        [Fact]
        public void TheSchemaKeepsColumnSpansAndPutsTheColgroupAfterTheCaption()
        {
            Assert.Contains("<col span=\"2\" />", NormeRelXhtmlTests.CheckText("<table><colgroup><col span=\"2\" /></colgroup><tbody><tr><td><p>1</p></td><td><p>2</p></td></tr></tbody></table>", out _));

            var validator = NormeRelXhtmlTests.NewValidator(out Type validatorType);
            var mode = Enum.Parse(Asm.GetType("C1.Win.Xhtml.ConvertExtraWhitespacesMode", true), "Remove");
            var doc = new XmlDocument();
            validatorType.GetMethod("LoadXmlDocument", new[] { typeof(XmlDocument), typeof(string), typeof(bool), typeof(bool), mode.GetType() }).Invoke(validator,
                new object[] { doc, NormeRelXhtmlTests.Head + "<table><caption>c</caption><tr><td>1</td></tr></table></body></html>", true, true, mode });
            Assert.Equal("caption,colgroup,tbody", Children(doc.GetElementsByTagName("table")[0]));
        }

        // An unknown tag removed from the top of a fragment leaves the elements after it checked and repaired, and a
        // second element with the same temporary id gets a fresh one.
        [Fact]
        public void TheSchemaRepairsWhatFollowsARemovedTagAndRenumbersADuplicateId()
        {
            Assert.Equal("<ul><li>t</li><li>b</li></ul>", NormeRelXhtmlTests.CheckText("<blink>a</blink><ul>t<li>b</li></ul>", out _));
            Assert.Equal("<p id=\"c1-id-1\">a</p><p id=\"c1-id-2\">b</p>",
                NormeRelXhtmlTests.CheckText("<p id=\"c1-id-1\">a</p><p id=\"c1-id-1\">b</p>", out _, true));
        }

        // A document title the user set is kept when the editor ends its initialization.
        [Fact]
        public void AUserSetTitleIsKeptAtTheEndOfInitialization()
        {
            var editor = NormeRelItemDialogTests.DocumentOnlyEditor(out XmlDocument doc);
            editor.GetType().GetField("_defaultTitle", Any).SetValue(editor, "Document Title");
            doc.LoadXml("<html xmlns=\"http://www.w3.org/1999/xhtml\"><head><title>Price list</title></head><body><p>a</p></body></html>");
            editor.GetType().GetMethod("SetDocumentTitle", Any).Invoke(editor, null);
            Assert.Equal("Price list", doc.GetElementsByTagName("title")[0].InnerText);
        }

        // A length of more digits than a CSS length box takes, or a decimal one, is not read as the digits it ends with.
        [Fact]
        public void ALongLengthIsNotReadAsItsLastDigits()
        {
            var args = new object[] { "1000px", 0, null };
            Assert.False((bool)Asm.GetType("C1.Win.NormeRel.Internal.StyleParseHelper", true).GetMethod("ParseCssLength").Invoke(null, args));
            args = new object[] { "1.5em", 0, null };
            Assert.False((bool)Asm.GetType("C1.Win.NormeRel.Internal.StyleParseHelper", true).GetMethod("ParseCssLength").Invoke(null, args));
            args = new object[] { "100px", 0, null };
            Assert.True((bool)Asm.GetType("C1.Win.NormeRel.Internal.StyleParseHelper", true).GetMethod("ParseCssLength").Invoke(null, args));
            Assert.Equal(100, args[1]);
        }

        // Ctrl+Insert copies and Ctrl+Shift+Insert pastes: no keystroke runs both buttons.
        [Fact]
        public void CopyAndPasteHaveTheirOwnInsertShortcuts()
        {
            var test = Asm.GetType("C1.Win.NormeRel.ToolStrips.ToolStripsShortcutManager", true).GetMethod("TestKeystroke", Any);
            Func<bool, bool, string, bool> key = (ctrl, shift, command) => (bool)test.Invoke(null, new object[] { ctrl, false, shift,
                System.Windows.Forms.Keys.Insert, Enum.Parse(Asm.GetType("C1.Win.NormeRel.ToolStrips.CommandButton", true), command) });
            Assert.True(key(true, false, "Copy"));
            Assert.False(key(true, true, "Copy"));
            Assert.True(key(true, true, "Paste"));
        }

        // A change of case stops at the end of the selection.
        [Fact]
        public void AChangeOfCaseStopsAtTheEndOfTheSelection()
        {
            var editor = NormeRelItemDialogTests.DocumentOnlyEditor(out XmlDocument doc);
            doc.LoadXml("<html xmlns=\"http://www.w3.org/1999/xhtml\"><body><p>hello world</p></body></html>");
            XmlNode text = doc.GetElementsByTagName("p")[0].FirstChild;

            var pointerType = Asm.GetType("C1.Win.NormeRel.C1TextPointer", true);
            Func<int, object> at = offset => Activator.CreateInstance(pointerType, Any, null, new object[] { editor, text, offset, null, null }, null);
            var range = Activator.CreateInstance(Asm.GetType("C1.Win.NormeRel.Range", true), Any, null, new object[] { editor, at(0), at(4) }, null);
            range.GetType().GetMethod("ChangeCase", new[] { Asm.GetType("C1.Win.NormeRel.Internal.CharCasing", true), typeof(System.Globalization.CultureInfo) })
                .Invoke(range, new object[] { Enum.Parse(Asm.GetType("C1.Win.NormeRel.Internal.CharCasing", true), "UpperCase"), System.Globalization.CultureInfo.InvariantCulture });
            Assert.Equal("HELLo world", text.Value);
        }

        // A range over an element's only text covers that text, and its markup escapes a less-than sign and an
        // ampersand in it.
        [Fact]
        public void ARangeOverAnElementsOnlyTextCoversItWithItsMarkupEscaped()
        {
            var editor = NormeRelItemDialogTests.DocumentOnlyEditor(out XmlDocument doc);
            doc.LoadXml("<html xmlns=\"http://www.w3.org/1999/xhtml\"><body><p>1 &lt; 2 &amp; 3</p></body></html>");
            var range = Activator.CreateInstance(Asm.GetType("C1.Win.NormeRel.Range", true), Any, null, new object[] { editor }, null);
            range.GetType().GetMethod("MoveToNodeText").Invoke(range, new object[] { doc.GetElementsByTagName("p")[0] });
            Assert.Equal("<p>1 &lt; 2 &amp; 3</p>", range.GetType().GetProperty("HtmlText").GetValue(range));
        }

        // Moving back to a word start from the start of a word reaches the start of the word before it.
        [Fact]
        public void MovingBackToAWordStartFromAWordStartReachesThePreviousWord()
        {
            var editor = NormeRelItemDialogTests.DocumentOnlyEditor(out XmlDocument doc);
            doc.LoadXml("<html xmlns=\"http://www.w3.org/1999/xhtml\"><body><p>say hello world</p></body></html>");
            var pointer = Activator.CreateInstance(Asm.GetType("C1.Win.NormeRel.C1TextPointer", true), Any, null,
                new object[] { editor, doc.GetElementsByTagName("p")[0].FirstChild, 10, null, null }, null);
            pointer.GetType().GetMethod("Move", new[] { typeof(C1.Win.NormeRel.MoveUnit), typeof(int) }).Invoke(pointer, new object[] { C1.Win.NormeRel.MoveUnit.StartOfWord, -1 });
            Assert.Equal(4, pointer.GetType().GetProperty("Offset").GetValue(pointer));
        }

        // Custom tag info that begins with an XML declaration is read, and the rules inside a media block of a style
        // sheet keep their braces while their custom tag names are converted.
        [Fact]
        public void CustomTagInfoAfterADeclarationIsReadAndAMediaBlockKeepsItsRules()
        {
            var tagsType = Asm.GetType("C1.Win.Xhtml.CustomTagSupport", true);
            var tags = Activator.CreateInstance(tagsType, true);
            tagsType.GetMethod("Load", Any).Invoke(tags, new object[] { "<?xml version=\"1.0\"?><customization><elements><block>" +
                "<element name=\"memo\" /></block></elements></customization>" });
            var toHtml = Enum.Parse(Asm.GetType("C1.Win.Xhtml.CustomTagSupport+ConvertMode", true), "ToHTML");
            var css = (string)tagsType.GetMethod("ConvertStyleSheet", Any, null, new[] { typeof(string), toHtml.GetType() }, null).Invoke(tags, new object[] { "@media print { memo { color: red } p { margin: 0 } }", toHtml });
            Assert.Equal("@media print { c1\\:memo { color: red } p { margin: 0 } }", css);
        }

        // Pasted HTML keeps the line breaks of the text in an inline element inside pre.
        [Fact]
        public void PastedTextInAnInlineElementInsidePreKeepsItsLineBreaks()
        {
            var validator = NormeRelXhtmlTests.NewValidator(out Type validatorType);
            validatorType.GetMethod("GetSchemaElement").Invoke(validator, new object[] { "p" });
            var doc = new XmlDocument();
            doc.LoadXml("<div><pre><b>a\nb</b>\tc</pre></div>");
            validatorType.GetMethod("PostProcessPastedNode", Any).Invoke(validator, new object[] { doc.DocumentElement,
                Enum.Parse(Asm.GetType("C1.Win.Xhtml.ConvertExtraWhitespacesMode", true), "Allow"), "" });
            Assert.Equal("<pre><b>a\nb</b>\tc</pre>", doc.DocumentElement.InnerXml);
        }

        // Two style sheets that import each other are read once each instead of without end.
        [Fact]
        public void StyleSheetsThatImportEachOtherAreReadOnce()
        {
            string dir = Path.Combine(Path.GetTempPath(), "nr_css_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                File.WriteAllText(Path.Combine(dir, "a.css"), "@import url(\"b.css\");\np { color: red }\n");
                File.WriteAllText(Path.Combine(dir, "b.css"), "@import url(\"a.css\");\nh1 { color: blue }\n");
                var tags = Activator.CreateInstance(Asm.GetType("C1.Win.Xhtml.CustomTagSupport", true), true);
                var css = (string)tags.GetType().GetMethod("GetImportCSSString", Any, null, new[] { typeof(string), typeof(string) }, null)
                    .Invoke(tags, new object[] { "a.css", dir });
                Assert.Equal("h1 { color: blue }\np { color: red }\n", css);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }

    // The source view and the editor's small helpers on input they once got wrong (081_C1Win's
    // Internal files).
    public class NormeRelSourceViewTests
    {
        static readonly Assembly Asm = Assembly.Load("C1.Win.NormeRel.4");
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;

        // A comment whose second line is indented deeper than the comment's level and whose third line is not: each
        // line is written where it belongs, and the positions the view maps the selection through count every
        // character written.
        [Fact]
        public void ASourceViewCommentIndentedDeeperThanItsLevelKeepsThePositions()
        {
            var editor = NormeRelItemDialogTests.DocumentOnlyEditor(out XmlDocument doc);
            editor.GetType().GetField("_xmlValidator", Any).SetValue(editor, NormeRelXhtmlTests.NewValidator(out _));
            // the element sets the editor's constructor gives it
            var common = Asm.GetType("C1.Win.Xhtml.Common", true);
            foreach (string set in new[] { "Block", "Inline", "Empty" })
                editor.GetType().GetField(set + "XHTMLElements", Any).SetValue(editor, common.GetField("Standard" + set + "XHTMLElements", Any).GetValue(null));
            doc.LoadXml("<html xmlns=\"http://www.w3.org/1999/xhtml\"><body><!--a\n          b\nc\nd--></body></html>");
            var infoType = Asm.GetType("C1.Win.NormeRel.Internal.XmlNodeInfo", true);
            var infos = (System.Collections.IDictionary)Activator.CreateInstance(typeof(System.Collections.Generic.Dictionary<,>).MakeGenericType(typeof(XmlNode), infoType));
            var builderType = Asm.GetType("C1.Win.NormeRel.Internal.SourceHTMLBuilder", true);
            var builder = Activator.CreateInstance(builderType, editor);
            string html = (string)builderType.GetMethod("Execute").Invoke(builder, new object[] { doc, infos, null, null });

            // what the view shows: each nbsp, br and paragraph end is one character
            string body = html.Substring(html.IndexOf("<body>") + 6);
            string shown = System.Net.WebUtility.HtmlDecode(System.Text.RegularExpressions.Regex.Replace(
                System.Text.RegularExpressions.Regex.Replace(body, "&nbsp;|<br />|</p>", "_"), "<[^>]*>", ""));
            Assert.Equal(shown.Length, (long)infoType.GetProperty("End").GetValue(infos[doc.DocumentElement]));
        }

        // An outline entry put at a deeper level under a selected top-level entry, then back at level 1, goes after that
        // entry at the top level.
        [Fact]
        public void AnOutlineEntryUnderATopLevelSelectionGoesBackToTheTopLevel()
        {
            using (var view = new System.Windows.Forms.TreeView())
            {
                view.Nodes.Add("one");
                view.Nodes.Add("two");
                view.SelectedNode = view.Nodes[0];
                var positionType = Asm.GetType("C1.Win.NormeRel.Internal.InsertPosition", true);
                var position = Activator.CreateInstance(positionType, view);
                positionType.GetMethod("Update").Invoke(position, new object[] { 2 });
                Assert.Same(view.Nodes[0].Nodes, positionType.GetProperty("Nodes").GetValue(position));
                positionType.GetMethod("Update").Invoke(position, new object[] { 1 });
                Assert.Same(view.Nodes, positionType.GetProperty("Nodes").GetValue(position));
                Assert.Equal(1, positionType.GetProperty("Index").GetValue(position));
            }
        }

        // The style editor's background image box shows a style's url(...) value as the bare address, writes it back
        // wrapped once, and gives the formatting the bare address, which the formatting wraps itself.
        [Fact]
        public void TheBackgroundImageBoxShowsAStyleUrlOnceUnwrapped()
        {
            var boxType = Asm.GetType("C1.Win.NormeRel.Internal.TextBoxStylePropertyControl", true);
            using (var box = (System.Windows.Forms.Control)Activator.CreateInstance(boxType, true))
            {
                boxType.GetProperty("IsURL").SetValue(box, true);
                boxType.GetMethod("Init").Invoke(box, new object[] { "", "" });
                boxType.GetProperty("PropertyValue").SetValue(box, "url('images/bg.png')");
                Assert.Equal("images/bg.png", ((System.Windows.Forms.TextBox)boxType.GetField("_textBoxPropertyValue", Any).GetValue(box)).Text);
                Assert.Equal("url('images/bg.png')", boxType.GetProperty("TextPropertyValue").GetValue(box));
                Assert.Equal("images/bg.png", boxType.GetProperty("PropertyValue").GetValue(box));
            }
        }

        // A typed tag whose quoted attribute value holds a space has that one attribute, with its whole value.
        [Fact]
        public void TheSourceHighlighterKeepsAQuotedValueWithASpaceInOneAttribute()
        {
            var editor = NormeRelItemDialogTests.DocumentOnlyEditor(out _);
            editor.GetType().GetField("_xmlValidator", Any).SetValue(editor, NormeRelXhtmlTests.NewValidator(out _));
            var highlighterType = Asm.GetType("C1.Win.NormeRel.Internal.SourceHTMLHighlighter", true);
            var highlighter = System.Runtime.Serialization.FormatterServices.GetUninitializedObject(highlighterType);
            highlighterType.GetField("_editor", Any).SetValue(highlighter, editor);
            var tagType = highlighterType.GetNestedType("HTMLTag", Any);
            var tag = Activator.CreateInstance(tagType, Any, null, new object[] { highlighter, "<p title=\"two words\" class=\"x\">", 0 }, null);

            var attributes = ((System.Collections.IEnumerable)tagType.GetProperty("Attributes").GetValue(tag)).Cast<object>().ToList();
            Func<object, string, string> text = (attribute, part) =>
            {
                var value = attribute.GetType().GetProperty(part).GetValue(attribute);
                return (string)value.GetType().GetProperty("Value").GetValue(value);
            };
            Assert.Equal(new[] { "title", "class" }, attributes.Select(a => text(a, "Name")));
            Assert.Equal("\"two words\"", text(attributes[0], "Value"));
        }

        // The source view reloaded with markup the XHTML conversion fails on (none at all) leaves its browser's change
        // notifications as they were: a lock taken afterwards still holds them back. (The view's designer code sets up
        // the ActiveX browser, which Mono lacks, so the view gets a bare browser.)
        [Fact]
        public void AFailedSourceViewReloadLeavesTheChangeNotificationLockBalanced()
        {
            var viewType = Asm.GetType("C1.Win.NormeRel.Internal.SourceEditorBrowser", true);
            var view = System.Runtime.Serialization.FormatterServices.GetUninitializedObject(viewType);
            using (var browser = (C1.Win.NormeRel.Internal.C1WebBrowserBase)Activator.CreateInstance(typeof(C1.Win.NormeRel.Internal.C1WebBrowserBase), true))
            {
                viewType.GetField("_editor", Any).SetValue(view, browser);
                Assert.ThrowsAny<Exception>(() => viewType.GetMethod("Reload", new[] { typeof(string) }).Invoke(view, new object[] { null }));
                browser.LockNotifyChanges();
                Assert.Equal(1, typeof(C1.Win.NormeRel.Internal.C1WebBrowserBase).GetField("_lockNotifyChanges", Any).GetValue(browser));
                browser.UnlockNotifyChanges();
            }
        }

        // An application's own resource manager translating the colour names: each read takes the UI culture then
        // in force, also after the culture changed.
        class ColorNames : System.Resources.ResourceManager
        {
            public override string GetString(string name, System.Globalization.CultureInfo culture) =>
                name == "Colors.SystemColors.Control" ? "Control-" + culture.Name : null;
        }

        [Fact]
        public void TheDesignStringsFollowTheUICultureWhenItChanges()
        {
            var thread = System.Threading.Thread.CurrentThread;
            var culture = thread.CurrentUICulture;
            C1.Win.NormeRel.Localization.DesignStrings.ResourceManager = new ColorNames();
            try
            {
                thread.CurrentUICulture = new System.Globalization.CultureInfo("fr-FR");
                Assert.Equal("Control-fr-FR", C1.Win.NormeRel.Localization.DesignStrings.Colors.SystemColors.Control);
                thread.CurrentUICulture = new System.Globalization.CultureInfo("de-DE");
                Assert.Equal("Control-de-DE", C1.Win.NormeRel.Localization.DesignStrings.Colors.SystemColors.Control);
            }
            finally
            {
                thread.CurrentUICulture = culture;
                C1.Win.NormeRel.Localization.DesignStrings.ResourceManager = null;
            }
        }
    }
}
