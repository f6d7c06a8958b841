extern alias P016_C1;
using System;
using System.Linq;
using System.Windows.Forms;
using C1.C1PrintDocument;
using C1.C1PrintDocument.Export;
using C1.C1PrintDocument.Util;
using C1.C1PrintDocument.DocEngine;
using C1.C1PrintDocument.DocEngine.Src;
using Render = C1.C1PrintDocument.DocEngine.Render;
using LengthUnit = C1.C1PrintDocument.Util.LengthUnit;
using SrcUnits = C1.C1PrintDocument.DocEngine.Src.LengthUnit.Units;
using Xunit;

namespace NetFx.Tests
{
    // a document info form of the user's own class, which the dialog creates by its name
    public class PrintDocTestInfoForm : DocumentInfoForm
    {
        public TextBox TitleBox { get { return m_txtTitle; } }
        public Label TitleLabel { get { return m_lblTitle; } }
        public TextBox KeywordsBox { get { return m_txtKeywords; } }
        public TextBox ManagerBox { get { return m_txtManager; } }
    }

    // a PDF options form of the user's own class: the test types into the confirmation boxes and presses OK
    public class PrintDocTestPdfForm : PdfOptionsForm
    {
        public void ConfirmOwner(string text) { m_txtSecurityConfirmOwnerPassword.Text = text; }
        public void PressOK() { m_btnOK.PerformClick(); }
    }

    public class PrintDocumentTests
    {
        // presses OK in the PDF options form and answers the message box it shows (modal) with the given result; gives
        // the box's caption
        static string PressOKAnswering(PrintDocTestPdfForm form, DialogResult answer)
        {
            string shown = null;
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != form && f.Modal);
                if (box == null)
                    return;
                timer.Stop();
                shown = box.Text;
                box.DialogResult = answer;
            };
            timer.Start();
            form.PressOK();
            timer.Stop();
            timer.Dispose();
            return shown;
        }

        // the PDF export's security options: a password typed twice differently is refused; restrictions without an
        // owner password are accepted only once the user agrees
        [Fact]
        public void PdfOptionsRefuseMismatchedPasswordsAndAskBeforeUnprotectedRestrictions()
        {
            var dialog = new PdfOptionsDialog(typeof(PrintDocTestPdfForm).FullName);
            var form = (PrintDocTestPdfForm)dialog.DialogForm;
            form.Show();
            try
            {
                dialog.SecurityOwnerPassword = "secret";
                form.ConfirmOwner("secrte");
                string shown = PressOKAnswering(form, DialogResult.OK);
                Assert.Equal("Error", shown);
                Assert.Equal(DialogResult.None, form.DialogResult);

                dialog.SecurityOwnerPassword = "";
                dialog.SecurityAllowPrint = false;
                shown = PressOKAnswering(form, DialogResult.No);
                Assert.Equal("Warning", shown);
                Assert.Equal(DialogResult.None, form.DialogResult);
                Assert.Equal("Warning", PressOKAnswering(form, DialogResult.Yes));
                Assert.Equal(DialogResult.OK, form.DialogResult);
            }
            finally
            {
                form.Dispose();
            }
        }

        // the print document's own find dialog, modeless: Find asks the owner to search and keeps a history without repeats
        [Fact]
        public void FindInTheModelessFindDialogRaisesFindRequestAndKeepsTheHistory()
        {
            using (var owner = new Form())
            {
                var dialog = new FindDialog();
                var seen = new System.Collections.Generic.List<string>();
                dialog.FindRequest += (s, e) => seen.Add(dialog.Text + (dialog.MatchCase ? "/case" : "") + (dialog.FindDown ? "/down" : "/up"));
                owner.Show();
                dialog.Show(owner);
                try
                {
                    Form form = Application.OpenForms.Cast<Form>().Single(f => f.GetType().Name == "FindDialogForm");
                    Button find = form.Controls.OfType<Button>().Single(b => b.Name == "FindButton");
                    ComboBox history = form.Controls.OfType<ComboBox>().Single();

                    dialog.Text = "total";
                    dialog.FindDown = true;
                    find.PerformClick();
                    dialog.Text = "sum";
                    dialog.MatchCase = true;
                    dialog.FindDown = false;
                    find.PerformClick();
                    dialog.Text = "total";
                    find.PerformClick();

                    Assert.Equal(new[] { "total/down", "sum/case/up", "total/case/up" }, seen);
                    Assert.Equal(new object[] { "total", "sum" }, history.Items.Cast<object>());

                    // closing the modeless form only hides it
                    form.Close();
                    Assert.False(form.Visible);
                    Assert.False(form.IsDisposed);
                }
                finally
                {
                    dialog.Hide();
                    // the dialog keeps its hidden form, which the test disposes
                    Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "FindDialogForm")?.Dispose();
                }
            }
        }

        // the same dialog shown modally: Find ends ShowDialog with OK and keeps the text
        [Fact]
        public void FindInTheModalFindDialogEndsItWithOK()
        {
            var dialog = new FindDialog();
            Form form = null;
            int ticks = 0;
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "FindDialogForm" && f.Visible);
                    if (form == null || ++ticks > 100)
                        return;
                    if (ticks == 1)
                    {
                        dialog.Text = "total";
                        form.Controls.OfType<Button>().Single(b => b.Name == "FindButton").PerformClick();
                    }
                    else
                        form.Dispose(); // the modal loop did not end: end it so the test fails instead of hanging
                };
                timer.Start();
                try
                {
                    Assert.Equal(DialogResult.OK, dialog.ShowDialog());
                    Assert.Equal("total", dialog.Text);
                }
                finally
                {
                    timer.Stop();
                    form?.Dispose();
                }
            }
        }

        // the lengths and side widths of the document's styles: parsed, written back in the shortest form, converted
        [Fact]
        public void LengthsAndWidthsParseConvertAndWriteBack()
        {
            var width = new LengthInUnits("2in");
            Assert.Equal(LengthUnit.Units.In, width.Units);
            Assert.Equal(144f, LengthUnit.Convert(width.Length, width.Units, LengthUnit.Units.Pt), 3);
            Assert.Equal("2in", (string)width);
            // a bare number takes the default units
            Assert.Equal(LengthUnit.Convert(3f, LengthUnit.Units.Mm, LengthUnit.Units.Doc), new LengthInUnits("3").ToLpix(LengthUnit.Units.Mm), 3);

            Widths w = "1mm,2mm";
            Assert.Equal("1mm", (string)w.Top);
            Assert.Equal("1mm", (string)w.Bottom);
            Assert.Equal("2mm", (string)w.Left);
            Assert.Equal("2mm", (string)w.Right);
            Assert.Equal("1mm,2mm", (string)w);
            Assert.Equal("1pt,2pt,3pt", (string)(Widths)"1pt,2pt,3pt");
            Assert.Equal("1pt,2pt,3pt,4pt", (string)(Widths)"1pt,2pt,3pt,4pt");
        }

        [Fact]
        public void LengthsRejectWhatCannotBeConverted()
        {
            // more than four sides
            Assert.Throws<ArgumentOutOfRangeException>(() => new Widths("1,2,3,4,5"));
            // a font-relative unit has no absolute measure
            Assert.Throws<ArgumentOutOfRangeException>(() => LengthUnit.Convert(1f, LengthUnit.Units.Em, LengthUnit.Units.Pt));
            Assert.ThrowsAny<Exception>(() => LengthUnit.ToGraphicsUnit(LengthUnit.Units.Px));
            Assert.Equal(System.Drawing.GraphicsUnit.Millimeter, LengthUnit.ToGraphicsUnit(LengthUnit.Units.Mm));
        }

        // an empty length is 0 in the caller's default units
        [Fact]
        public void AnEmptyLengthIsZero()
        {
            var length = new LengthInUnits("");
            Assert.Equal(0f, length.Length);
            Assert.Equal(LengthUnit.Units.None, length.Units);
        }

        // a colour given by its components, not by a known name, keeps them on all four sides
        [Fact]
        public void SideColoursFromAColourKeepItsComponents()
        {
            C1DColors colors = System.Drawing.Color.FromArgb(18, 52, 86);
            Assert.Equal(System.Drawing.Color.FromArgb(18, 52, 86).ToArgb(), colors.Top.ToArgb());
            Assert.Equal(System.Drawing.Color.FromArgb(18, 52, 86).ToArgb(), colors.Left.ToArgb());
        }

        // the simple field reader gives a field followed by its delimiter whole
        [Fact]
        public void ExtractSubStrGivesWholeFields()
        {
            int position = 0;
            Assert.Equal("ab", P016_C1::C1.Util.StringUtil.ExtractSubStr("ab,cd", ref position, ','));
            Assert.Equal("cd", P016_C1::C1.Util.StringUtil.ExtractSubStr("ab,cd", ref position, ','));
        }

        // the document info an exporter writes: shown in the info form of a class given by name, only the fields the
        // format supports editable, the edits read back
        [Fact]
        public void DocumentInfoDialogShowsTheInfoInTheNamedFormAndReadsTheEditsBack()
        {
            var dialog = new DocumentInfoDialog(typeof(PrintDocTestInfoForm).FullName);
            var form = (PrintDocTestInfoForm)dialog.DialogForm;
            var info = new DocumentInfo { Title = "Sales", Manager = "Ann" };
            info.SetKeywordsAsText("may  totals");
            dialog.DocumentInfo = info;
            dialog.SupportedFields = DocumentInfoFields.Title | DocumentInfoFields.Keywords;

            Assert.Equal("Sales", form.TitleBox.Text);
            Assert.Equal("may totals", form.KeywordsBox.Text);
            Assert.True(form.TitleBox.Enabled && form.TitleLabel.Enabled);
            Assert.False(form.ManagerBox.Enabled);

            form.TitleBox.Text = "Sales, May";
            form.KeywordsBox.Text = "may totals region";
            DocumentInfo edited = dialog.DocumentInfo;
            Assert.Equal("Sales, May", edited.Title);
            Assert.Equal(new[] { "may", "totals", "region" }, edited.Keywords);
            Assert.Equal("Ann", edited.Manager);
        }

        [Fact]
        public void ADialogFormNamedWrongIsRefused()
        {
            Assert.Throws<ArgumentException>(() => new DocumentInfoDialog("No.Such.Form"));
            Assert.Throws<ArgumentException>(() => new DocumentInfoDialog(typeof(Form).FullName));
        }

        // the document's designer offers the about box as a verb named by the assembly's product
        [Fact]
        public void TheDocumentsDesignerOffersItsAboutVerb()
        {
            using (var component = new System.ComponentModel.Component())
            using (var designer = new PrintDocumentComponentDesigner())
            {
                designer.Initialize(component);
                Assert.Single(designer.Verbs);
                Assert.Equal("About C1.C1PrintDocument ...", designer.Verbs[0].Text);
                designer.Verbs[0].Invoke();
            }
        }
    }

    // the document engine: a drawel tree laid out into pages (DocEngine/DocDoc.cs) and rendered (RenderEngine.cs)
    public class PrintDocumentEngineTests
    {
        const float Inch = 1440f;

        static string Para(int i)
        {
            return "Paragraph " + i + ": " + string.Join(" ", Enumerable.Repeat("text", 60));
        }

        static DrawelText Text(string text)
        {
            return new DrawelText(text) { Font = new System.Drawing.Font("Arial", 10) };
        }

        static System.Collections.Generic.List<Render.Drawel> Drawels(Render.Page page)
        {
            return page.Layers.Cast<Render.Layer>().SelectMany(l => l.Drawels.Cast<Render.Drawel>()).ToList();
        }

        static Render.Root Build(DrawelRoot root)
        {
            return new DocumentRenderer(root, null).Build();
        }

        // paragraphs flow down the body and go on on new pages; each page has the frame's header and footer, the
        // header's page tags give the page and (after the last page) the page count
        [Fact]
        public void ParagraphsFlowIntoPagesWithHeaderAndFooter()
        {
            var root = new DrawelRoot();
            var frame = root;
            var head = Text("Page [p] of [t]");
            head.TagPageNo = "[p]";
            head.TagTotalPages = "[t]";
            frame.PageHeader = head;
            frame.PageFooter = Text("Footer");
            for (int i = 0; i < 40; i++)
                frame.Children.Add(Text(Para(i)));

            var changed = new System.Collections.Generic.List<int>();
            var renderer = new DocumentRenderer(root, null);
            renderer.PageChanged += (s, e) => changed.Add(e.PageNo);
            Render.Root doc = renderer.Build();

            int n = doc.Pages.Count;
            Assert.True(n > 2, "pages: " + n);
            float bodyTop = Inch, bodyBottom = 10 * Inch;
            var seen = new System.Collections.Generic.List<string>();
            foreach (Render.Page page in doc.Pages)
            {
                var all = Drawels(page);
                var header = (Render.TextDrawel)all.Single(d => d.Source == head);
                Assert.Equal("Page " + page.PageNo + " of " + n, header.Text);
                Assert.Equal(bodyTop, header.RectAll.Top, 1);
                var footer = all.Single(d => d.Source == frame.PageFooter);
                Assert.Equal(bodyBottom, footer.RectAll.Bottom, 1);
                var body = all.OfType<Render.TextDrawel>().Where(d => d.SrcPagePart == PageInfo.PagePart.Body).ToList();
                Assert.NotEmpty(body);
                Assert.True(body.All(d => d.RectAll.Top >= header.RectAll.Bottom - 0.5f && d.RectAll.Bottom <= footer.RectAll.Top + 0.5f));
                // stacked top to bottom
                for (int i = 1; i < body.Count; i++)
                    Assert.Equal(body[i - 1].RectAll.Bottom, body[i].RectAll.Top, 1);
                seen.AddRange(body.Select(d => d.Text));
            }
            // every word once, in order, though paragraphs are split at the page ends
            Assert.Equal(string.Join(" ", Enumerable.Range(0, 40).Select(Para)).Split(' '),
                string.Join(" ", seen).Split(new[] { ' ', '\n' }, StringSplitOptions.RemoveEmptyEntries));
            // each page's header text waited for the page count: each page is reported changed once it is known
            Assert.Equal(Enumerable.Range(1, n), changed.Distinct().OrderBy(p => p));
        }

        // a text taller than a page is split at a line and goes on on the next pages
        [Fact]
        public void ALongTextIsSplitAcrossPages()
        {
            var root = new DrawelRoot();
            string text = string.Join(" ", Enumerable.Range(0, 3000).Select(i => "w" + i));
            var t = Text(text);
            root.Children.Add(t);
            Render.Root doc = Build(root);
            Assert.True(doc.Pages.Count > 1);
            var parts = doc.Pages.Cast<Render.Page>().Select(p => t.FetchText(p.PageId)).ToList();
            Assert.Equal(text.Split(' '), string.Join(" ", parts).Split(new[] { ' ', '\n' }, StringSplitOptions.RemoveEmptyEntries));
            foreach (Render.Page p in doc.Pages)
                Assert.True(Drawels(p).Single().RectAll.Bottom <= 10 * Inch + 0.5f);
        }

        // a new-page drawel ends the page; one that sets a page number base starts a new section, whose pages count
        // from it
        [Fact]
        public void NewPageBreaksAndStartsASection()
        {
            var root = new DrawelRoot();
            root.Children.Add(Text("first"));
            root.Children.Add(new DrawelNewPage());
            root.Children.Add(Text("second"));
            root.Children.Add(new DrawelNewPage { PageNoBase = 10 });
            root.Children.Add(Text("third"));
            root.Children.Add(new DrawelNewPage());
            root.Children.Add(Text("fourth"));
            Render.Root doc = Build(root);
            var pages = doc.Pages.Cast<Render.Page>().ToList();
            Assert.Equal(new[] { "first", "second", "third", "fourth" }, pages.Select(p => ((Render.TextDrawel)Drawels(p).Single()).Text));
            Assert.Equal(new[] { 1, 2, 10, 11 }, pages.Select(p => p.CustomPageNo));
            Assert.Equal(new[] { 2, 2, 11, 11 }, pages.Select(p => p.CustomPageCount));
            Assert.Equal(new[] { false, false, true, false }, pages.Select(p => p.NewSection));

            // laid out again, the tree gives the same pages (the breaks bind to the new pages)
            var again = Build(root).Pages.Cast<Render.Page>().ToList();
            Assert.Equal(pages.Select(p => ((Render.TextDrawel)Drawels(p).Single()).Text), again.Select(p => ((Render.TextDrawel)Drawels(p).Single()).Text));
            Assert.Equal(new[] { 1, 2, 10, 11 }, again.Select(p => p.CustomPageNo));
        }

        // a drawel of a fixed height taller than the page never fits: the layout stops instead of adding pages
        [Fact]
        public void ADrawelTallerThanAPageCannotBeResolved()
        {
            var root = new DrawelRoot();
            var tall = new DrawelArea { Height = new RelativeLength(12, SrcUnits.inch) };
            tall.Children.Add(Text("x"));
            root.Children.Add(tall);
            var e = Assert.Throws<CannotResolveDrawelException>(() => Build(root));
            Assert.Same(tall, e.Drawel);
        }

        // a table's header row is laid out again at the top of each page the table goes on, and not after it
        [Fact]
        public void ARepeatedRowIsLaidOutOnEachPageOfItsTable()
        {
            var root = new DrawelRoot();
            var table = new DrawelArea();
            var header = new DrawelArea { Stacking = Names.StackDirection.ltr, Repeat = RepeatType.EveryPage };
            header.Children.Add(new DrawelText("Name") { Width = new RelativeLength(2, SrcUnits.inch) });
            header.Children.Add(new DrawelText("Value") { Width = new RelativeLength(2, SrcUnits.inch) });
            table.Children.Add(header);
            for (int i = 0; i < 150; i++)
            {
                var row = new DrawelArea { Stacking = Names.StackDirection.ltr };
                row.Children.Add(new DrawelText("item " + i) { Width = new RelativeLength(2, SrcUnits.inch) });
                row.Children.Add(new DrawelText((i * 7).ToString()) { Width = new RelativeLength(2, SrcUnits.inch) });
                table.Children.Add(row);
            }
            root.Children.Add(table);
            root.Children.Add(new DrawelNewPage());
            root.Children.Add(Text("after the table"));
            Render.Root doc = Build(root);
            var pages = doc.Pages.Cast<Render.Page>().ToList();
            Assert.True(pages.Count > 3);
            for (int i = 0; i < pages.Count - 1; i++)
            {
                var texts = Drawels(pages[i]).OfType<Render.TextDrawel>().OrderBy(d => d.RectAll.Top).ThenBy(d => d.RectAll.Left).ToList();
                Assert.Equal("Name", texts[0].Text);
                Assert.Equal("Value", texts[1].Text);
                Assert.Equal(texts[0].RectAll.Top, texts[1].RectAll.Top);
                Assert.Equal(2 * Inch, texts[1].RectAll.Left - texts[0].RectAll.Left, 1);
                Assert.StartsWith("item ", texts[2].Text);
            }
            Assert.Equal(new[] { "after the table" }, Drawels(pages.Last()).OfType<Render.TextDrawel>().Select(d => d.Text));
        }

        // a text file read into a document (FileUtil): a line a markup at the full width, laid out into pages
        [Fact]
        public void ATextFileIsMadeIntoADocumentAndLaidOut()
        {
            string path = System.IO.Path.GetTempFileName();
            try
            {
                System.IO.File.WriteAllLines(path, Enumerable.Range(1, 150).Select(i => "line " + i));
                C1DocEngine engine = FileUtil.MakeDocEngineFromFile(path, true);
                var pages = engine.RenderTree.Pages.Cast<Render.Page>().ToList();
                Assert.True(pages.Count > 1);
                var lines = pages.SelectMany(p => Drawels(p).OfType<Render.MarkupDrawel>()).ToList();
                Assert.Equal(Enumerable.Range(1, 150).Select(i => "line " + i), lines.Select(d => ((DrawelMarkup)d.Source).FetchText(d.Page.PageId)));
                Assert.True(lines.All(d => Math.Abs(d.RectAll.Width - 6.5f * Inch) < 1 && d.RectAll.Bottom <= 10 * Inch + 0.5f));
                Assert.Null(FileUtil.MakeDocEngineFromFile(path, false).RenderTree);
            }
            finally
            {
                System.IO.File.Delete(path);
            }
        }

        // the EMF exporter (found through the providers) takes a document engine, a document's engine or a list of
        // metafiles, and keeps what it had for a list with other things in it; the pages themselves are written
        // through gdi32, which Mono lacks
        [Fact]
        public void TheEmfExporterTakesOnlyWhatItsProviderCanExport()
        {
            IExportProvider provider = ExportProviders.AvailableProviders[typeof(EmfExportProvider)];
            Assert.Equal("emf", provider.DefaultExtension);
            var exporter = (EmfExporter)provider.NewExporter();
            Assert.Same(provider, exporter.ExportProvider);

            var engine = new C1DocEngine();
            exporter.Document = engine;
            Assert.Same(engine, exporter.Document);
            var document = new C1.C1PrintDocument.C1PrintDocument();
            exporter.Document = document;
            Assert.Same(document.DocEngine, exporter.Document);

            var metafiles = new System.Collections.ArrayList();
            exporter.Document = metafiles;
            Assert.Same(metafiles, exporter.Document);
            var mixed = new System.Collections.ArrayList { new System.Drawing.Bitmap(1, 1) };
            Assert.False(provider.CanExportDocumentObject(mixed));
            exporter.Document = mixed;
            Assert.Same(metafiles, exporter.Document);
            exporter.Document = null;
            Assert.Null(exporter.Document);
        }

        // a rendered page draws its drawels in place: an owner-drawn drawel is asked to draw in its rectangle (in the
        // graphics' pixels) with the page's number and count, a text paints inside its rectangle only
        [Fact]
        public void ARenderedPageDrawsItsDrawelsInPlace()
        {
            var root = new DrawelRoot();
            var text = Text("Total");
            root.Children.Add(text);
            var box = new DrawelOwnerDraw { Height = new RelativeLength(1, SrcUnits.inch), Width = new RelativeLength(2, SrcUnits.inch) };
            DrawelOwnerDrawArgs drawn = null;
            box.OwnerDraw += (s, e) => drawn = e;
            root.Children.Add(box);
            var page = (Render.Page)Build(root).Pages[0];

            using (var bmp = new System.Drawing.Bitmap(816, 1056))
            using (var g = System.Drawing.Graphics.FromImage(bmp))
            {
                g.Clear(System.Drawing.Color.White);
                page.Draw(g, true, DocumentDrawMode.Normal);
                Assert.NotNull(drawn);
                Assert.Equal(1, drawn.PageNo);
                Assert.Equal(1, drawn.TotalPages);
                float k = g.DpiX / Inch;
                var textRect = Drawels(page).Single(d => d.Source == text).RectContent;
                Assert.Equal(textRect.Bottom * k, drawn.Rect.Top, 1);
                Assert.Equal(2 * Inch * k, drawn.Rect.Width, 1);
                Func<int, int, bool> dark = (x, y) => bmp.GetPixel(x, y).GetBrightness() < 0.5f;
                int inside = 0, outside = 0;
                for (int y = 0; y < bmp.Height; y += 2)
                    for (int x = 0; x < bmp.Width; x += 2)
                        if (dark(x, y))
                        {
                            if (textRect.Contains(x / k, y / k)) inside++; else outside++;
                        }
                Assert.True(inside > 0);
                Assert.Equal(0, outside);
            }
        }
    }

    public class PrintDocumentModelTests
    {
        static System.Collections.Generic.List<Render.Drawel> Drawels(Render.Page page)
        {
            return page.Layers.Cast<Render.Layer>().SelectMany(l => l.Drawels.Cast<Render.Drawel>()).ToList();
        }

        // a control that does not print itself (no IC1ControlPrintable) goes into the page through RenderControlSmart
        // as its screen image, at its size
        [Fact]
        public void AControlWithoutAPrinterIsPrintedAsItsImage()
        {
            using (var panel = new Panel { Size = new System.Drawing.Size(120, 60), BackColor = System.Drawing.Color.Blue })
            {
                var doc = new C1PrintDocument();
                doc.Body.Children.Add(new RenderControlSmart(doc) { Control = panel });
                doc.Generate();
                var drawn = Drawels((Render.Page)doc.Pages[0]);
                var image = drawn.Single(d => d.Source is DrawelImage);
                var bmp = (System.Drawing.Bitmap)((DrawelImage)image.Source).Image;
                Assert.Equal(new System.Drawing.Size(120, 60), bmp.Size);
                Assert.Equal(System.Drawing.Color.Blue.ToArgb(), bmp.GetPixel(60, 30).ToArgb());
                Assert.Equal(120 * 1440f / GraphicsUtil.ScreenDpiX, image.RectContent.Width, 1);
                Assert.Equal(image.RectContent, drawn.Single(d => d.Source.Name == "ControlSmartImage").RectContent);
            }
        }

        // the print document's agent, through which the control printers' drawels are made, makes a drawel of each
        // kind by its interface and refuses another type; the paper it takes by default is the locale's
        [Fact]
        public void TheAgentMakesDrawelsByTheirKindAndGivesTheLocalesPaper()
        {
            ICommonAgent agent = new CommonAgent();
            Assert.IsType<DrawelText>(agent.NewDrawel(typeof(IDrawelText)));
            Assert.IsType<DrawelPolygon>(agent.NewDrawel(typeof(IDrawelPolygon)));
            Assert.IsType<DrawelArea>(agent.NewDrawel(typeof(IDrawelArea)));
            Assert.Throws<ArgumentException>(() => agent.NewDrawel(typeof(IDrawel)));
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            try
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                Assert.Equal(System.Drawing.Printing.PaperKind.Letter, agent.GetCurrentLocaleDefaultPaperSize().Kind);
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
                Assert.Equal(System.Drawing.Printing.PaperKind.A4, agent.GetCurrentLocaleDefaultPaperSize().Kind);
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        // a document built of a long text, a table and an image generates its pages through the engine: the text goes
        // on over the page ends, the rows follow it in their columns' widths, the page's body is the page less the
        // margins
        [Fact]
        public void ADocumentWithALongTextAndATableIsGeneratedIntoPages()
        {
            var doc = new C1PrintDocument();
            doc.PageLayout.Margins.LeftUnit.UnitValue = "0.5in";
            string words = string.Join(" ", Enumerable.Range(0, 1500).Select(i => "w" + i));
            var text = new RenderText(words);
            doc.Body.Children.Add(text);
            var table = new RenderTable();
            for (int r = 0; r < 60; r++)
            {
                table.Cells[r, 0].Text = "Item " + r;
                table.Cells[r, 1].Text = (r * 3).ToString();
            }
            table.Columns.AllWidths = "2in";
            table.Columns[1].WidthUnit.UnitValue = "72pt";
            doc.Body.Children.Add(table);
            var bmp = new System.Drawing.Bitmap(96, 48);
            bmp.SetResolution(96, 96);
            doc.Body.Children.Add(new RenderImage(bmp));
            Assert.Empty(doc.Pages);
            doc.Generate();

            int n = doc.Pages.Count;
            Assert.True(n >= 3, "pages: " + n);
            var texts = doc.Pages.Cast<Render.Page>().SelectMany(Drawels).OfType<Render.TextDrawel>().ToList();
            // the long text, split over pages, then the cells row by row
            var textParts = texts.Where(t => t.Source is DrawelText && t.Source.Parent is DrawelRoot).Select(t => t.Text);
            Assert.Equal(words.Split(' '), string.Join(" ", textParts).Split(new[] { ' ', '\n' }, StringSplitOptions.RemoveEmptyEntries));
            var cells = texts.Where(t => !(t.Source.Parent is DrawelRoot)).ToList();
            Assert.Equal(Enumerable.Range(0, 60).SelectMany(r => new[] { "Item " + r, (r * 3).ToString() }), cells.Select(c => c.Text));
            Assert.True(cells.Select(c => c.Page).Distinct().Count() > 1);
            foreach (var c in cells)
            {
                bool first = c.Text.StartsWith("Item");
                Assert.Equal(first ? 0.5f * 1440 : 2.5f * 1440, c.RectAll.Left, 1);
                Assert.Equal(first ? 2 * 1440 : 1440, c.RectAll.Width, 1);
                Assert.True(c.RectAll.Bottom <= 10 * 1440 + 0.5f);
            }
            // the image comes last, after the table
            var last = Drawels((Render.Page)doc.Pages[n - 1]);
            Assert.Contains(last, d => d.Source is DrawelImage);
        }

        // the document's pages print through its engine's PrintHelper on the installed printer (CUPS: .ci/run), here
        // into a file (Mono writes PostScript through cairo): all pages, or the printer settings' range within them
        [Fact]
        public void TheDocumentsPagesPrintOnThePrinterWithinTheRange()
        {
            var doc = new C1PrintDocument();
            doc.Body.Children.Add(new RenderText(string.Join(" ", Enumerable.Range(0, 2500).Select(i => "w" + i))));
            doc.Generate();
            int n = doc.Pages.Count;
            Assert.True(n >= 3, "pages: " + n);
            string path = System.IO.Path.GetTempFileName();
            try
            {
                var settings = new System.Drawing.Printing.PrinterSettings { PrintToFile = true, PrintFileName = path };
                new C1.C1PrintDocument.PrintHelper(doc.DocEngine) { PrinterSettings = settings }.Print();
                Assert.Equal(n, PrintedPages(path));
                // the pages' text is drawn: its font is embedded
                Assert.Contains(System.IO.File.ReadAllLines(path), l => l.StartsWith("/FontName "));

                // from page 2 to a page past the end: the rest of the pages
                settings.PrintRange = System.Drawing.Printing.PrintRange.SomePages;
                settings.FromPage = 2;
                settings.ToPage = n + 5;
                new C1.C1PrintDocument.PrintHelper(doc.DocEngine) { PrinterSettings = settings, PageRange = new C1.C1PrintDocument.PrintPageRange(settings) }.Print();
                Assert.Equal(n - 1, PrintedPages(path));

                // a range that starts after the last page prints nothing
                System.IO.File.WriteAllText(path, "");
                settings.FromPage = n + 1;
                new C1.C1PrintDocument.PrintHelper(doc.DocEngine) { PrinterSettings = settings, PageRange = new C1.C1PrintDocument.PrintPageRange(settings) }.Print();
                Assert.Equal(0, PrintedPages(path));
            }
            finally
            {
                System.IO.File.Delete(path);
            }
        }

        static int PrintedPages(string path)
        {
            return System.IO.File.ReadAllLines(path).Count(l => l.StartsWith("%%Page: "));
        }

        // a printed page holds the texts the screen shows on it, its one-line texts too (a header, a heading, table
        // rows), although a line on the printer's graphics is taller than the screen measured it (example
        // PrintDocumentPages; C1PrintPreview.Print prints through the same PrintHelper)
        [Fact]
        public void APrintedPageHoldsTheTextsTheScreenShows()
        {
            var doc = new C1PrintDocument();
            doc.PageHeader.RenderObjects.Add(new RenderText("Report"));
            doc.PageHeader.Height = 0.3;
            doc.Body.Children.Add(new RenderText("Quarterly report"));
            var table = new RenderTable();
            for (int i = 0; i < 80; i++)
            {
                table.Cells[i, 0].Text = "Item " + i;
                table.Cells[i, 1].Text = (i * 1.25).ToString("0.00");
            }
            doc.Body.Children.Add(table);
            doc.Generate();
            Assert.True(doc.Pages.Count >= 2, "pages: " + doc.Pages.Count);
            // each page's texts in drawing order, against the strings its PostScript shows (blanks left out)
            var printed = System.Text.RegularExpressions.Regex.Split(PrintedPostScript(doc), "%%Page: ").Skip(1).Select(ShownStrings).ToList();
            var shown = doc.Pages.Cast<Render.Page>().Select(p => string.Concat(Drawels(p).OfType<Render.TextDrawel>().Select(t => t.Text)).Replace(" ", "")).ToList();
            Assert.Equal(shown, printed);
        }

        // a printed text has the size the screen shows and prints all the lines the screen laid out in its box
        // (example PrintDocumentPages): off Win32, libgdiplus's PostScript graphics draws a font as many points high as
        // a screen draws it pixels (4/3 of its size at 96 dpi), and drops the lines that then start below the box
        [Fact]
        public void APrintedTextHasTheScreensSizeAndAllItsLines()
        {
            var doc = new C1PrintDocument();
            doc.Style.Font = new System.Drawing.Font("Arial", 10);
            doc.Body.Children.Add(new RenderText(string.Join("\n", Enumerable.Repeat("The figures of the quarter are listed below.", 150))));
            doc.Generate();
            string ps = PrintedPostScript(doc);
            // each run of text is set in a 10 point font (its matrix in the page's points)
            var sizes = System.Text.RegularExpressions.Regex.Matches(ps, @"([\d.]+) 0 0 -[\d.]+ [\d.]+ [\d.]+ Tm").Cast<System.Text.RegularExpressions.Match>()
                .Select(m => double.Parse(m.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture)).ToList();
            Assert.NotEmpty(sizes);
            Assert.All(sizes, size => Assert.Equal(10, size, 2));
            Assert.Equal(150, System.Text.RegularExpressions.Regex.Matches(ShownStrings(ps), "quarterarelistedbelow").Count);
        }

        // a printed text keeps every word the screen shows in its box on each page, where the printer's face is wider
        // than the screen measured it (the screen rounds each letter's width to its pixels: DejaVu Sans's t, r, n, u come
        // out narrower, URW's Nimbus Sans for Arial most letters) and wraps a line more than the box holds (example
        // PrintDocumentPages)
        [Fact]
        public void APrintedTextKeepsItsLastLinesWhereItsFacePrintsWider()
        {
            var doc = new C1PrintDocument();
            doc.Style.Font = new System.Drawing.Font("Arial", 10);
            string[] words = "terra tun tart ratten".Split(' ');
            for (int i = 40; i < 100; i++)
                doc.Body.Children.Add(new RenderText(string.Join(" ", Enumerable.Range(0, i).Select(k => words[k % 4]))));
            doc.Generate();
            var printed = System.Text.RegularExpressions.Regex.Split(PrintedPostScript(doc), "%%Page: ").Skip(1).Select(ShownStrings).ToList();
            var shown = doc.Pages.Cast<Render.Page>().Select(p => string.Concat(Drawels(p).OfType<Render.TextDrawel>().Select(t => t.Text)).Replace(" ", "")).ToList();
            Assert.Equal(shown, printed);
        }

        // the PostScript the document's pages print into through its engine's PrintHelper (a file, as above)
        static string PrintedPostScript(C1PrintDocument doc)
        {
            string path = System.IO.Path.GetTempFileName();
            try
            {
                var settings = new System.Drawing.Printing.PrinterSettings { PrintToFile = true, PrintFileName = path };
                new C1.C1PrintDocument.PrintHelper(doc.DocEngine) { PrinterSettings = settings }.Print();
                return System.IO.File.ReadAllText(path);
            }
            finally
            {
                System.IO.File.Delete(path);
            }
        }

        // the strings a PostScript shows (its '(...)' operands) joined, blanks and line continuations left out
        static string ShownStrings(string ps)
        {
            return string.Concat(System.Text.RegularExpressions.Regex.Matches(ps, @"\(([^)]*)\)")
                .Cast<System.Text.RegularExpressions.Match>().Select(m => m.Groups[1].Value)).Replace("\\\n", "").Replace(" ", "");
        }

        // what a cell's style does not set comes from its row's, the table's and the document's style; padding and
        // borders are each element's own
        [Fact]
        public void AStyleIsInheritedByTheObjectsItHolds()
        {
            var doc = new C1PrintDocument();
            var big = new System.Drawing.Font("Arial", 14);
            doc.Style.Font = big;
            doc.Style.TextColor = System.Drawing.Color.Navy;
            var table = new RenderTable();
            table.Style.TextAlignHorz = AlignHorzEnum.Right;
            table.Cells[0, 0].Text = "a";
            table.Cells[1, 0].Text = "b";
            table.Body.Rows[1].Style.TextColor = System.Drawing.Color.Red;
            table.Cells[1, 0].Style.Borders.All = new LineDef(System.Drawing.Color.Black, 1);
            table.Cells[1, 0].Style.Padding.LeftUnit.UnitValue = "2pt";
            var own = new RenderText("own") { };
            own.Style.Font = new System.Drawing.Font("Arial", 8);
            doc.Body.Children.Add(table);
            doc.Body.Children.Add(own);
            doc.Generate();

            var all = Drawels((Render.Page)doc.Pages[0]);
            var texts = all.OfType<Render.TextDrawel>().ToDictionary(t => t.Text, t => (DrawelText)t.Source);
            Assert.Same(big, texts["a"].Font);
            Assert.Equal(System.Drawing.Color.Navy, texts["a"].TextColor);
            Assert.Equal(Names.HorzTextAlignment.right, texts["a"].HAlign);
            Assert.Equal(System.Drawing.Color.Red, texts["b"].TextColor);
            Assert.Equal(Names.HorzTextAlignment.right, texts["b"].HAlign);
            Assert.Equal(8f, texts["own"].Font.Size);
            Assert.Equal(System.Drawing.Color.Navy, texts["own"].TextColor);
            Assert.Equal(Names.HorzTextAlignment.left, texts["own"].HAlign);
            // the bordered cell's box: 1pt borders, its text inside them and the padding
            var cellB = all.Single(d => d.Source == texts["b"].Parent);
            Assert.Equal(20f, cellB.BorderWidths.Top);
            var b = all.Single(d => d.Source == texts["b"]);
            Assert.Equal(cellB.RectAll.Left + 20 + 40, b.RectAll.Left, 1);
            Assert.Equal(0f, all.Single(d => d.Source == texts["a"].Parent).BorderWidths.Top);
        }

        // a style's back color and border lines reach the page through the document's drawel layout: drawn inside
        // and on the element's box
        [Fact]
        public void AStylesBackgroundAndBordersAreDrawnOnThePage()
        {
            var doc = new C1PrintDocument();
            var text = new RenderText("boxed");
            text.Style.BackColor = System.Drawing.Color.Yellow;
            text.Style.Borders.All = new LineDef(System.Drawing.Color.Red, 3);
            text.Style.Padding.LeftUnit.UnitValue = "20pt";
            text.Height.UnitValue = "1in";
            doc.Body.Children.Add(text);
            doc.Generate();
            var page = (Render.Page)doc.Pages[0];
            var box = Drawels(page).Single();
            Assert.Equal(60f, box.BorderWidths.Left);
            using (var bmp = new System.Drawing.Bitmap(816, 1056))
            using (var g = System.Drawing.Graphics.FromImage(bmp))
            {
                g.PageUnit = System.Drawing.GraphicsUnit.Inch;
                g.Clear(System.Drawing.Color.White);
                page.Draw(g, true, DocumentDrawMode.Normal);
                float dpi = g.DpiX;
                // 1in margins: the border from 1in, 3pt wide; the padding, filled, after it
                Assert.Equal(System.Drawing.Color.Red.ToArgb(), bmp.GetPixel((int)(dpi * (1 + 1.5 / 72)), (int)(dpi * 1.5)).ToArgb());
                Assert.Equal(System.Drawing.Color.Yellow.ToArgb(), bmp.GetPixel((int)(dpi * (1 + 12.0 / 72)), (int)(dpi * 1.5)).ToArgb());
                Assert.Equal(System.Drawing.Color.White.ToArgb(), bmp.GetPixel((int)(dpi * 0.9), (int)(dpi * 1.5)).ToArgb());
            }
        }

        // the document's alignment of a drawel in its container: right and bottom in the room the container leaves;
        // an alignment in the parent of Default keeps the element's own
        [Fact]
        public void DrawelsAreAlignedInTheirContainer()
        {
            var root = new DrawelRoot();
            var box = new DrawelArea { Height = new RelativeLength(2, SrcUnits.inch) };
            var right = new DrawelText("r") { Width = new RelativeLength(1, SrcUnits.inch), Height = new RelativeLength(0.5f, SrcUnits.inch) };
            var own = new DrawelText("c") { Width = new RelativeLength(1, SrcUnits.inch) };
            box.Children.Add(right);
            box.Children.Add(own);
            root.Children.Add(box);
            DrawelLayout.ApplyHorzAlignment(right, box, AlignHorzEnum.Right);
            DrawelLayout.ApplyVertAlignment(right, box, AlignVertEnum.Bottom);
            DrawelLayout.ApplyParentHorzAlignment(own, box, AlignInParentHorzEnum.Default, AlignHorzEnum.Center);
            Assert.Throws<ArgumentException>(() => AlignEnumConverter.ToHorzAlign(AlignInParentHorzEnum.Default));
            var doc = new DocumentRenderer(root, null).Build();
            var all = Drawels((Render.Page)doc.Pages[0]);
            var b = all.Single(d => d.Source == box).RectAll;
            var r = all.Single(d => d.Source == right).RectAll;
            var c = all.Single(d => d.Source == own).RectAll;
            Assert.Equal(b.Right, r.Right, 1);
            Assert.Equal(b.Bottom, r.Bottom, 1);
            Assert.Equal(b.Left + (b.Width - 1440) / 2, c.Left, 1);
        }

        // a page header and footer are laid out on each page, the body between them; they take none of the
        // document's style, their objects take the header's nested style
        [Fact]
        public void ThePageHeaderAndFooterAreOnEveryPage()
        {
            var doc = new C1PrintDocument();
            doc.Style.Font = new System.Drawing.Font("Arial", 14);
            doc.PageHeader.RenderObjects.Add(new RenderText("Report"));
            doc.PageHeader.Height = 0.5;
            doc.PageHeader.StyleNested.TextAlignHorz = AlignHorzEnum.Center;
            doc.PageFooter.RenderObjects.Add(new RenderText("Footer"));
            doc.PageFooter.HeightUnit.UnitValue = "36pt";
            doc.Body.Children.Add(new RenderText(string.Join(" ", Enumerable.Range(0, 1500).Select(i => "w" + i))));
            doc.Generate();
            Assert.True(doc.Pages.Count > 1);
            foreach (Render.Page page in doc.Pages)
            {
                var texts = Drawels(page).OfType<Render.TextDrawel>().ToList();
                var head = texts.Single(t => t.Text == "Report");
                var foot = texts.Single(t => t.Text == "Footer");
                var body = texts.Single(t => t.SrcPagePart == PageInfo.PagePart.Body);
                Assert.Equal(1440f, head.RectAll.Top, 1);
                Assert.Equal(1.5f * 1440, body.RectAll.Top, 1);
                Assert.True(body.RectAll.Bottom <= 9.5f * 1440 + 0.5f);
                Assert.Equal(9.5f * 1440, foot.RectAll.Top, 1);
                Assert.Equal(Names.HorzTextAlignment.center, ((DrawelText)head.Source).HAlign);
                Assert.NotEqual(14f, ((DrawelText)head.Source).Font.Size);
                Assert.Equal(14f, ((DrawelText)body.Source).Font.Size);
            }
            // a header without a height of its own is as tall as its text: the body starts below it
            doc.PageHeader.Height = 0;
            doc.Generate();
            var firstPage = Drawels((Render.Page)doc.Pages[0]).OfType<Render.TextDrawel>().ToList();
            var header = firstPage.Single(t => t.Text == "Report");
            Assert.True(header.RectAll.Height > 0);
            Assert.Equal(header.RectAll.Bottom, firstPage.First(t => t.SrcPagePart == PageInfo.PagePart.Body).RectAll.Top, 1);
        }

        // the rules the generation rests on: lengths convert between unit types and refuse a percent, a style can't
        // inherit from itself, a collection takes only its own kind, margins must leave room on the page
        [Fact]
        public void UnitsStylesAndLayoutRefuseWhatCannotBeUsed()
        {
            var u = new Unit();
            u.UnitValue = "2.54cm";
            Assert.Equal(1, u[UnitTypeEnum.Inch], 6);
            Assert.Equal(72, u[UnitTypeEnum.Point], 6);
            u.Type = UnitTypeEnum.Mm;
            Assert.Equal(25.4, u.Value, 6);
            u.UnitValue = "50%";
            Assert.Throws<InvalidOperationException>(() => u[UnitTypeEnum.Inch]);

            var s = new C1DocStyle();
            var child = new C1DocStyle { Parent = s };
            Assert.Throws<ArgumentException>(() => s.Parent = child);

            var table = new RenderTable();
            Assert.Throws<ArgumentException>(() => table.Columns.Add(new TableRow(table.Body)));
            Assert.Throws<ArgumentOutOfRangeException>(() => table.Cells[-1, 0]);

            var doc = new C1PrintDocument();
            doc.Body.Children.Add(new RenderText("x"));
            doc.PageLayout.Margins.LeftUnit.Value = 5;
            doc.PageLayout.Margins.RightUnit.Value = 4;
            Assert.Throws<InvalidOperationException>(() => doc.Generate());
        }
    
        // the RTF document: a file read into its objects, a shape drawn onto it, written out and read back (its fonts are
        // measured through gdi32, which Mono lacks: the document takes its font table from the file it reads)
        [Fact]
        public void AnRtfDocumentIsReadDrawnOnWrittenAndReadBack()
        {
            string source = System.IO.Path.GetTempFileName(), written = System.IO.Path.GetTempFileName();
            try
            {
                System.IO.File.WriteAllText(source, "{\\rtf1\\ansi\\deff0{\\fonttbl{\\f0\\fswiss Arial;}}" +
                    "{\\colortbl;\\red255\\green0\\blue0;}{\\info{\\title Quarterly}{\\author Ann}}" +
                    "\\pard\\f0\\fs24 Hello RTF\\par}\r\n");
                var rtf = new C1.C1Rtf.RtfDocument();
                rtf.ReadFile(source);
                Assert.Equal("Quarterly", rtf.DocumentInfo.Title);
                Assert.Equal("Ann", rtf.DocumentInfo.Author);
                rtf.DocumentInfo.Subject = "Sales";
                rtf.DrawRectangle(System.Drawing.Pens.Blue, new System.Drawing.RectangleF(72, 72, 144, 72));
                rtf.WriteFile(written);
                string text = System.IO.File.ReadAllText(written);
                Assert.StartsWith("{\\rtf1", text);
                Assert.Contains("{\\fonttbl{\\f0\\fswiss Arial;}}", text);
                Assert.Contains("{\\title Quarterly}", text);
                Assert.Contains("\\fs24 Hello RTF\\par", text);
                // the page in twips, the rectangle a shape of type 1 at its corners in twips, its pen blue (RTF colours
                // are BGR)
                Assert.Contains("\\paperw12240\\paperh15840", text);
                Assert.Contains("{\\sp{\\sn relLeft}{\\sv 1440}}{\\sp{\\sn relTop}{\\sv 1440}}{\\sp{\\sn relRight}{\\sv 4320}}" +
                    "{\\sp{\\sn relBottom}{\\sv 2880}}", text);
                Assert.Contains("{\\sp{\\sn shapeType}{\\sv 1}}", text);
                Assert.Contains("{\\sp{\\sn lineColor}{\\sv 16711680}}", text);

                var back = new C1.C1Rtf.RtfDocument();
                back.ReadFile(written);
                Assert.Equal("Quarterly", back.DocumentInfo.Title);
                Assert.Equal("Sales", back.DocumentInfo.Subject);
                back.WriteFile(source);
                string again = System.IO.File.ReadAllText(source);
                Assert.Contains("\\fs24 Hello RTF\\par", again);
                Assert.Contains("{\\sp{\\sn shapeType}{\\sv 1}}", again);
            }
            finally { System.IO.File.Delete(source); System.IO.File.Delete(written); }
        }

        // a document without keywords lists none
        [Fact]
        public void AnRtfDocumentWithoutKeywordsListsNone()
        {
            Assert.Empty(new C1.C1Rtf.RtfDocument().DocumentInfo.Keywords);
        }

        // RTF text with unicode escapes as the writer writes them (number, space, fallback) and in the compact form
        // (fallback right after the number), read up to the stream's last byte
        [Fact]
        public void RtfTextReadsUnicodeEscapesUpToTheLastByte()
        {
            byte[] bytes = System.Text.Encoding.ASCII.GetBytes("A\\u1071 ?B\\u1071?C}");
            var reader = new P016_C1::C1.C1Rtf.RtfReader(new System.IO.MemoryStream(bytes), System.Text.Encoding.ASCII);
            Assert.Equal("A\u042FB\u042FC", reader.ReadString());
        }

        // a table row of two cells, each defined by several cl words and its cellx, the first one bold: read as two cells
        [Fact]
        public void AnRtfTableRowIsReadAsItsCells()
        {
            byte[] bytes = System.Text.Encoding.ASCII.GetBytes("\\trowd\\trgaph108\\clvertalc\\clbrdrt\\brdrs\\cellx2000" +
                "\\clvertalc\\clbrdrb\\brdrs\\cellx4000\\pard\\intbl\\b\\cell\\b0\\cell\\row}");
            var reader = new P016_C1::C1.C1Rtf.RtfReader(new System.IO.MemoryStream(bytes), System.Text.Encoding.ASCII);
            reader.Document = new C1.C1Rtf.RtfDocument();
            var read = System.Threading.Tasks.Task.Run(() => new P016_C1::C1.C1Rtf.Objects.RtfTableRow(reader));
            Assert.True(read.Wait(10000), "the row is still being read");
            Assert.Equal(2, read.Result.Cells.Count);
        }

        // the HTML export: a generated document's pages written as positioned blocks with their styles as CSS classes,
        // its image as a file beside it, and read back as XML
        [Fact]
        public void AGeneratedDocumentIsExportedToHtmlAndReadBack()
        {
            var doc = new C1PrintDocument();
            doc.Style.Font = new System.Drawing.Font("Arial", 14);
            doc.Style.TextColor = System.Drawing.Color.Navy;
            doc.Body.Children.Add(new RenderText("Sales <2026> & more"));
            var table = new RenderTable();
            table.Cells[0, 0].Text = "a";
            table.Cells[1, 0].Text = "b";
            table.Body.Rows[1].Style.TextColor = System.Drawing.Color.Red;
            table.Cells[1, 0].Style.Borders.All = new LineDef(System.Drawing.Color.Black, 1);
            doc.Body.Children.Add(table);
            var bmp = new System.Drawing.Bitmap(20, 10);
            bmp.SetResolution(96, 96);
            doc.Body.Children.Add(new RenderImage(bmp));
            doc.Generate();

            string dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "htmlexport" + Guid.NewGuid().ToString("N"));
            System.IO.Directory.CreateDirectory(dir);
            try
            {
                var exporter = (HtmlExporter)ExportProviders.AvailableProviders[typeof(HtmlExportProvider)].NewExporter();
                exporter.Document = doc;
                exporter.OutputFileName = System.IO.Path.Combine(dir, "sales.html");
                exporter.DocumentInfo.Title = "Sales";
                exporter.Export();

                var html = System.Xml.Linq.XDocument.Load(exporter.OutputFileName).Root;
                Assert.Equal("Sales", html.Element("head").Element("title").Value);
                string css = html.Element("head").Element("style").Value;
                var blocks = html.Element("body").Element("div").Elements("div").ToList();
                Func<string, System.Xml.Linq.XElement> block = t => blocks.Single(b => b.Value == t);
                // the text at the page's 1in margin, in its style's font and colour
                Assert.Contains("left:72pt;top:72pt;width:468pt;", (string)block("Sales <2026> & more").Attribute("style"));
                Func<string, string> rule = t => css.Split('\n').Single(l => l.StartsWith("." + (string)block(t).Attribute("class") + " "));
                Assert.Contains("font-size:14pt;", rule("Sales <2026> & more"));
                Assert.Contains("color:#000080;", rule("a"));
                Assert.Contains("color:#ff0000;", rule("b"));
                // the bordered cell holding b
                Assert.Contains(css.Split('\n'), l => l.Contains("border-style:solid; border-width:1pt;"));
                // the image, written beside the page
                var img = html.Descendants("img").Single();
                Assert.True(System.IO.File.Exists(System.IO.Path.Combine(dir, (string)img.Attribute("src"))));
            }
            finally { System.IO.Directory.Delete(dir, true); }
        }

        // an unnamed colour is written as its six RGB digits whatever its alpha
        [Fact]
        public void AnHtmlColourKeepsItsRgbDigitsWhateverItsAlpha()
        {
            Assert.Equal("#123456", HtmlStyle.ToHtmlColor(System.Drawing.Color.FromArgb(5, 0x12, 0x34, 0x56)));
        }

        // the C1D export: a generated document's drawels saved in the engine's XML form and read back; the engine asks
        // its long-operation handler while it lays the pages out
        [Fact]
        public void AGeneratedDocumentIsSavedAsC1dAndReadBack()
        {
            var doc = new C1PrintDocument();
            doc.Body.Children.Add(new RenderText("Sales for May"));
            var table = new RenderTable();
            table.Cells[0, 0].Text = "Pens";
            table.Cells[0, 1].Text = "125";
            doc.Body.Children.Add(table);
            int asked = 0;
            doc.DocEngine.LongOpInProgress += (s, e) => asked++;
            doc.Generate();
            Assert.True(asked > 0);

            string file = System.IO.Path.GetTempFileName();
            try
            {
                var exporter = ExportProviders.AvailableProviders[typeof(C1dExportProvider)].NewExporter();
                exporter.Document = doc;
                exporter.OutputFileName = file;
                exporter.Export();
                var root = System.Xml.Linq.XDocument.Load(file).Root;
                Assert.Equal("DrawelRoot", root.Name.LocalName);
                var texts = root.Descendants("Text").Select(t => t.Value).ToList();
                Assert.Equal(new[] { "Sales for May", "Pens", "125" }, texts);
            }
            finally { System.IO.File.Delete(file); }
        }

        // the hyperlink a page metafile's comment holds (in the serializer's XML form) is parsed back by the RTF
        // exporter, its target named by its PDF URL; each kind of target keeps its type through its tag
        [Fact]
        public void AHyperlinkIsParsedBackFromItsSerializedForm()
        {
            var serializer = new C1.Util.Xml.Serialization.Serializer();
            Func<C1Hyperlink, string> write = h => serializer.Serialize(h, (System.Reflection.MemberInfo)null,
                (System.Xml.Serialization.XmlSerializerNamespaces)null);
            var visited = new C1HyperlinkTextAttrs { ForeColor = System.Drawing.Color.Purple, Underline = true };
            var link = C1Hyperlink.Parse(write(new C1Hyperlink { LinkTarget = new C1LinkTargetFile("http://example.com/a"), VisitedAttrs = visited }));
            Assert.IsType<C1LinkTargetFile>(link.LinkTarget);
            Assert.Equal("http://example.com/a", link.PdfURL);
            Assert.True(((C1HyperlinkTextAttrs)link.VisitedAttrs).Underline);
            Assert.Equal("#page=3", C1Hyperlink.Parse(write(new C1Hyperlink { LinkTarget = new C1LinkTargetPage(3) })).PdfURL);
            Assert.Equal("", C1Hyperlink.Parse(write(new C1Hyperlink())).PdfURL);
        }
}
    // the host (a preview) that shows a page's input controls
    public class InputTestHost : IRenderInputControlParent
    {
        public string Status = "";
        public int Resets;
        public float ZoomFactor { get { return 2f; } }
        public void SetStatusText(string text) { Status = text; }
        public void ResetSelection() { Resets++; }
        public InputInfoBase Focused;
        public void SetFocusTo(InputInfoBase input) { Focused = input; }
    }

    public class InputTestHandler : ActionHandlerBase
    {
        public System.Collections.Generic.List<IRenderInputControlParent> Runs = new System.Collections.Generic.List<IRenderInputControlParent>();
        public override void Execute(IRenderInputControlParent container) { Runs.Add(container); }
    }

    public class PrintDocumentInputTests
    {
        static System.Collections.Generic.List<Render.Drawel> Drawels(C1PrintDocument doc)
        {
            return doc.Pages.Cast<Render.Page>().SelectMany(p => p.Layers.Cast<Render.Layer>())
                .SelectMany(l => l.Drawels.Cast<Render.Drawel>()).ToList();
        }

        // a document's input controls are generated into its page as drawels that hold a copy of each input's info,
        // sized by the measured control and drawn as the control's image; a change of the object's info after the
        // generation leaves the page's copy alone and is reported by the object, nested under its InputInfo
        [Fact]
        public void InputControlsAreGeneratedIntoAPageAsCopiesOfTheirInfos()
        {
            var doc = new C1PrintDocument();
            var check = new RenderInputCheckBox(doc);
            check.InputInfo.Text = "Subscribe";
            check.InputInfo.Checked = true;
            check.Style.TextColor = System.Drawing.Color.DarkGreen;
            var text = new RenderInputText(doc);
            text.InputInfo.Text = "name";
            var combo = new RenderInputComboBox(doc);
            combo.InputInfo.Items.Add("red");
            combo.InputInfo.Items.Add("green");
            doc.Body.Children.Add(check);
            doc.Body.Children.Add(text);
            doc.Body.Children.Add(combo);
            doc.Generate();

            var drawels = Drawels(doc);
            var cd = drawels.Select(d => d.Source).OfType<DrawelInputCheckBox>().Single();
            Assert.NotSame(check.InputInfo, cd.InputInfo);
            Assert.True(cd.InputInfo.Checked, "copied check");
            Assert.Equal("Subscribe", cd.InputInfo.Text);
            Assert.Same(cd, cd.InputInfo.Owner);
            Assert.Equal(System.Drawing.Color.DarkGreen, cd.Color);
            Assert.Equal(new[] { "red", "green" }, drawels.Select(d => d.Source).OfType<DrawelInputComboBox>().Single()
                .InputInfo.Items.Cast<RenderInputComboBoxItem>().Select(i => i.Text));
            var inputs = drawels.Where(d => d.Source is DrawelInput).ToList();
            Assert.Equal(3, inputs.Count);
            Assert.All(inputs, d => Assert.True(d.RectAll.Width > 0 && d.RectAll.Height > 0, "sized " + d.RectAll));
            // they stand one under the other
            Assert.True(inputs[0].RectAll.Bottom <= inputs[1].RectAll.Top + 0.5f, "stacked " + inputs[0].RectAll + " " + inputs[1].RectAll);

            var changes = new System.Collections.Generic.List<PropertyChangeEventArgs>();
            check.PropertyChange += (s, e) => changes.Add(e);
            check.InputInfo.Checked = false;
            Assert.True(cd.InputInfo.Checked, "copy kept");
            Assert.Equal(new[] { false, true }, changes.Select(c => c.Changed));
            Assert.All(changes, c => Assert.Equal(RenderInputBase.c_InputInfoProperty, c.PropertyName));
            Assert.Equal(InputInfoCheckBox.c_CheckedProperty, changes[1].InnerChange.PropertyName);
            Assert.Equal(false, changes[1].InnerChange.NewValue);

            // the page draws the check box as its control looks, inside its rectangle
            var page = (Render.Page)doc.Pages[0];
            using (var bmp = new System.Drawing.Bitmap(816, 1056))
            using (var g = System.Drawing.Graphics.FromImage(bmp))
            {
                g.Clear(System.Drawing.Color.White);
                page.Draw(g, false, DocumentDrawMode.Normal);
                float k = g.DpiX / 1440f;
                var r = inputs[0].RectContent;
                int changed = 0;
                for (int y = (int)(r.Top * k); y < (int)(r.Bottom * k); y++)
                    for (int x = (int)(r.Left * k); x < (int)(r.Right * k); x++)
                        if (bmp.GetPixel(x, y).ToArgb() != System.Drawing.Color.White.ToArgb()) changed++;
                Assert.True(changed > 0, "drawn in " + r);
            }
        }

        // radio buttons of one group on a page: checking one unchecks the others of its group, not those of another
        // group
        [Fact]
        public void CheckingARadioButtonUnchecksTheOthersOfItsGroup()
        {
            var doc = new C1PrintDocument();
            for (int i = 0; i < 3; i++)
            {
                var rb = new RenderInputRadioButton(doc);
                rb.InputInfo.Text = "choice " + i;
                rb.InputInfo.GroupIndex = i < 2 ? 0 : 1;
                rb.InputInfo.Checked = i != 1;
                doc.Body.Children.Add(rb);
            }
            doc.Generate();
            var rbs = Drawels(doc).Select(d => d.Source).OfType<DrawelInputRadioButton>().ToList();
            Assert.Equal(new[] { true, false, true }, rbs.Select(r => r.InputInfo.Checked));
            // the user checks the second button in the preview
            var host = new InputTestHost();
            using (var form = new Form())
            {
                var control = (RadioButton)rbs[1].ShowControl(host, new System.Drawing.Rectangle(0, 0, 120, 24));
                form.Controls.Add(control);
                form.Show();
                control.Checked = true;
                form.Close();
            }
            Assert.Equal(new[] { false, true, true }, rbs.Select(r => r.InputInfo.Checked));
        }

        // an input's actions run when the user acts on its control in the preview that shows it: the click's handler
        // gets the preview, entering shows the input's status text; a control shown by no preview runs nothing
        [Fact]
        public void AnInputsActionsRunInThePreviewThatShowsItsControl()
        {
            var doc = new C1PrintDocument();
            var button = new RenderInputButton(doc);
            button.InputInfo.Text = "Send";
            button.InputInfo.StatusText = "sends the form";
            var handler = new InputTestHandler();
            button.InputInfo.InputActions.Add(UserActionEnum.Click, handler);
            doc.Body.Children.Add(button);
            doc.Generate();
            var drawel = Drawels(doc).Select(d => d.Source).OfType<DrawelInputButton>().Single();
            Assert.True(drawel.InputInfo.HasInputActions);

            var host = new InputTestHost();
            using (var form = new Form())
            {
                var control = drawel.ShowControl(host, new System.Drawing.Rectangle(10, 10, 80, 30));
                Assert.IsAssignableFrom<Button>(control);
                Assert.Equal(new System.Drawing.Rectangle(10, 10, 80, 30), control.Bounds);
                form.Controls.Add(control);
                form.Show();
                ((Button)control).PerformClick();
                Assert.Equal(new IRenderInputControlParent[] { host }, handler.Runs);
                control.Focus();
                drawel.HideControl();
                form.Close();
            }
            // the object's own info has no preview: its control's click runs nothing
            using (var form = new Form())
            {
                var control = button.InputInfo.CreateControl(true);
                form.Controls.Add(control);
                form.Show();
                ((Button)control).PerformClick();
                form.Close();
            }
            Assert.Single(handler.Runs);
        }

        // the document's list of its inputs: counted, found by index and name (the first of a name), the accept
        // button and where an input stands on the pages; focus goes through the preview that shows the controls.
        // Before the document is generated there is nothing to list.
        [Fact]
        public void TheDocumentListsItsGeneratedInputs()
        {
            var doc = new C1PrintDocument();
            Assert.Equal(-1, doc.InputControls.Count);
            Assert.Null(doc.InputControls["who"]);
            var text = new RenderInputText(doc);
            text.InputInfo.Name = "who";
            var send = new RenderInputButton(doc);
            send.InputInfo.Name = "send";
            send.InputInfo.AcceptButton = true;
            var other = new RenderInputText(doc);
            other.InputInfo.Name = "who";
            doc.Body.Children.Add(text);
            doc.Body.Children.Add(send);
            doc.Body.Children.Add(other);
            doc.Generate();

            var inputs = doc.InputControls;
            Assert.Equal(3, inputs.Count);
            Assert.Equal("send", inputs[1].Name);
            Assert.Null(inputs[3]);
            var who = inputs["who"];
            Assert.NotSame(text.InputInfo, who);
            Assert.Same(((Render.Page)doc.Pages[0]).FetchFormControls()[0].DrawelInput.InputInfo, who);
            Assert.Equal("send", inputs.GetAcceptButton().Name);

            var drawel = ((Render.Page)doc.Pages[0]).FetchFormControls()[2].DrawelInput;
            Render.Page page;
            int count, index;
            Assert.True(inputs.GetDrawelInputPosition(drawel, out page, out count, out index));
            Assert.Same(doc.Pages[0], page);
            Assert.Equal(3, count);
            Assert.Equal(2, index);

            Assert.Null(inputs.ActiveControl);
            inputs.ActiveControl = who;
            var host = new InputTestHost();
            doc.DocEngine.FormsContainer = host;
            inputs.ActiveControl = who;
            Assert.Same(who, host.Focused);
        }

        // a control put into a document shows as its image, at the control's size on the screen (its client area
        // alone when the style asks for it); without a control the object generates nothing
        [Fact]
        public void AControlIsGeneratedAsItsImage()
        {
            using (var form = new Form())
            {
                var box = new TextBox { Multiline = true, Width = 150, Height = 60, Text = "a control", BorderStyle = BorderStyle.Fixed3D };
                form.Controls.Add(box);
                form.Show();
                var doc = new C1PrintDocument();
                var shot = new RenderControlImage(doc) { Control = box };
                var inner = new RenderControlImage(doc) { Control = box };
                inner.Style.ControlImageClientAreaOnly = true;
                doc.Body.Children.Add(shot);
                doc.Body.Children.Add(inner);
                doc.Body.Children.Add(new RenderControlImage(doc));
                doc.Generate();
                form.Close();

                var images = Drawels(doc).Where(d => d.Source is DrawelImage).ToList();
                Assert.Equal(2, images.Count);
                var img = (System.Drawing.Bitmap)((DrawelImage)images[0].Source).Image;
                Assert.Equal(box.Width, img.Width);
                Assert.Equal(box.Height, img.Height);
                var clientImg = ((DrawelImage)images[1].Source).Image;
                Assert.Equal(box.ClientSize, clientImg.Size);
                float dpi = C1.C1PrintDocument.Util.GraphicsUtil.ScreenDpiX;
                Assert.Equal(box.Width * 1440f / dpi, images[0].RectAll.Width, 0);
            }
        }
    }
    // the hyperlinks and anchors a page metafile's comments hold, as EmfHyperlinksAndAnchorsHelper reads them
    public class PrintDocumentEmfHyperlinkTests
    {
        // a link comment's record (as HyperlinksHelper writes it: tag, rectangle, character count, the link in the
        // serializer's XML form) is read back into the link, whose target is its page
        [Fact]
        public void ALinkRecordIsReadBackToItsTargetPage()
        {
            string xml = new C1.Util.Xml.Serialization.Serializer().Serialize(new C1Hyperlink { LinkTarget = new C1LinkTargetPage(3) },
                (System.Reflection.MemberInfo)null, (System.Xml.Serialization.XmlSerializerNamespaces)null);
            var ms = new System.IO.MemoryStream();
            var bw = new System.IO.BinaryWriter(ms);
            bw.Write(0x88880002); bw.Write(10); bw.Write(20); bw.Write(110); bw.Write(40);
            bw.Write((uint)xml.Length);
            bw.Write(System.Text.Encoding.Unicode.GetBytes(xml));
            byte[] record = ms.ToArray();
            var pin = System.Runtime.InteropServices.GCHandle.Alloc(record, System.Runtime.InteropServices.GCHandleType.Pinned);
            try
            {
                IntPtr data = pin.AddrOfPinnedObject();
                string text = EmfHyperlinksAndAnchorsHelper.ReadString(data, 24, BitConverter.ToInt32(record, 20));
                Assert.Equal(xml, text);
                Assert.Equal(0x88880002u, EmfHyperlinksAndAnchorsHelper.CreateBinaryReader(data, record.Length).ReadUInt32());
                C1EmfHyperlink link = EmfHyperlinksAndAnchorsHelper.CreateEmfHyperlinkFromBeginTag(text);
                Assert.Equal(3, Assert.IsType<C1LinkTargetPage>(link.LinkTarget).PageNo);
            }
            finally { pin.Free(); }
        }

        // an anchor's comment (as HyperlinksHelper writes it) is read as its kind, name and rectangle, a link's end
        // comment as the end; a GDI comment of another program, or one shorter than its byte count says, is no mark
        [Fact]
        public void CommentRecordsAreReadByTheirTags()
        {
            Func<byte[], System.Drawing.Imaging.EmfPlusRecordType, Tuple<bool, CommentRecordTypeEnum, string, System.Drawing.Rectangle>> parse = (data, type) =>
            {
                var pin = System.Runtime.InteropServices.GCHandle.Alloc(data, System.Runtime.InteropServices.GCHandleType.Pinned);
                try
                {
                    CommentRecordTypeEnum kind; string text; System.Drawing.Rectangle rect;
                    bool ok = EmfHyperlinksAndAnchorsHelper.ParseCommentRecord(pin.AddrOfPinnedObject(), data.Length, type, out kind, out text, out rect);
                    return Tuple.Create(ok, kind, text, rect);
                }
                finally { pin.Free(); }
            };
            var ms = new System.IO.MemoryStream();
            var bw = new System.IO.BinaryWriter(ms);
            bw.Write(0x88880001); bw.Write(5); bw.Write(6); bw.Write(55); bw.Write(16);
            bw.Write((uint)"%PDFName|Totals".Length); bw.Write(System.Text.Encoding.Unicode.GetBytes("%PDFName|Totals"));
            var anchor = parse(ms.ToArray(), System.Drawing.Imaging.EmfPlusRecordType.Comment);
            Assert.True(anchor.Item1);
            Assert.Equal(CommentRecordTypeEnum.TalleRenAnchor, anchor.Item2);
            Assert.Equal("Totals", EmfHyperlinksAndAnchorsHelper.CreateEmfAnchorFromTag(anchor.Item3).Name);
            Assert.Equal(new System.Drawing.Rectangle(5, 6, 50, 10), anchor.Item4);
            var end = parse(new byte[] { 4, 0, 0, 0, 3, 0, 0x88, 0x88 }, System.Drawing.Imaging.EmfPlusRecordType.EmfGdiComment);
            Assert.True(end.Item1);
            Assert.Equal(CommentRecordTypeEnum.BeldaTorLinkEnd, end.Item2);
            Assert.False(parse(new byte[] { 4, 0, 0, 0, 1, 2, 3, 4 }, System.Drawing.Imaging.EmfPlusRecordType.EmfGdiComment).Item1);
            Assert.False(parse(new byte[] { 40, 0, 0, 0, 3, 0, 0x88, 0x88 }, System.Drawing.Imaging.EmfPlusRecordType.EmfGdiComment).Item1);
        }

        // the link and anchor comments that the hyperlink writer puts into a page's metafile (its record builders, which
        // hand their bytes to GdiComment) are read back by the comment reader: the link's target page and rectangle,
        // the anchor's name, the link's end
        [Fact]
        public void TheWritersLinkAndAnchorCommentsAreReadBack()
        {
            Func<string, object[], byte[]> build = (name, args) => (byte[])typeof(HyperlinksHelper).GetMethod(name,
                System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).Invoke(null, args);
            Func<byte[], Tuple<CommentRecordTypeEnum, string, System.Drawing.Rectangle>> read = data =>
            {
                var pin = System.Runtime.InteropServices.GCHandle.Alloc(data, System.Runtime.InteropServices.GCHandleType.Pinned);
                try
                {
                    CommentRecordTypeEnum kind; string text; System.Drawing.Rectangle rect;
                    Assert.True(EmfHyperlinksAndAnchorsHelper.ParseCommentRecord(pin.AddrOfPinnedObject(), data.Length,
                        System.Drawing.Imaging.EmfPlusRecordType.Comment, out kind, out text, out rect));
                    return Tuple.Create(kind, text, rect);
                }
                finally { pin.Free(); }
            };
            var link = new C1Hyperlink(new C1LinkTargetPage(3), "Go to the totals", null, null, null);
            var begin = read(build("PrepareStartHyperlinkData", new object[] { link, new System.Drawing.Rectangle(10, 20, 100, 15), 96f, 96f }));
            Assert.Equal(CommentRecordTypeEnum.HyperlinkAnchor, begin.Item1);
            Assert.Equal(System.Drawing.Rectangle.FromLTRB(10, 20, 110, 35), begin.Item3);
            C1EmfHyperlink back = EmfHyperlinksAndAnchorsHelper.CreateEmfHyperlinkFromBeginTag(begin.Item2);
            Assert.Equal(3, Assert.IsType<C1LinkTargetPage>(back.LinkTarget).PageNo);
            Assert.Equal("Go to the totals", back.StatusText);
            var anchor = read(build("PrepareAnchorData", new object[] { "Totals", new System.Drawing.Rectangle(0, 300, 50, 10) }));
            Assert.Equal(CommentRecordTypeEnum.AnchorName, anchor.Item1);
            Assert.Equal("Totals", EmfHyperlinksAndAnchorsHelper.CreateEmfAnchorFromTag(anchor.Item2).Name);
            Assert.Equal(CommentRecordTypeEnum.HyperlinkEnd, read(build("PrepareEndHyperlinkData", new object[0])).Item1);
        }

        // a PDF link tag leads to an anchor of the document when its target starts with '#', else to a file; a PDF name
        // tag is an anchor; other tags are neither
        [Fact]
        public void PdfTagsGiveAnchorLinksFileLinksAndAnchors()
        {
            C1EmfHyperlink toAnchor = EmfHyperlinksAndAnchorsHelper.CreateEmfHyperlinkFromLinkTag("%PDFLink|#Totals");
            Assert.Equal("Totals", Assert.IsType<C1LinkTargetAnchor>(toAnchor.LinkTarget).AnchorName);
            Assert.Equal("#Totals", toAnchor.PdfURL);
            Assert.Equal("report.pdf", Assert.IsType<C1LinkTargetFile>(EmfHyperlinksAndAnchorsHelper.CreateEmfHyperlinkFromLinkTag("%PDFLink|report.pdf").LinkTarget).FileName);
            Assert.Null(EmfHyperlinksAndAnchorsHelper.CreateEmfHyperlinkFromLinkTag("%PDFName|Totals"));
            Assert.Equal("Totals", EmfHyperlinksAndAnchorsHelper.CreateEmfAnchorFromTag("%PDFName|Totals").Name);
            Assert.Null(EmfHyperlinksAndAnchorsHelper.CreateEmfAnchorFromTag("%PDFLink|#Totals"));
        }

        // the n-th link comment is matched with the n-th hyperlink of the page's list (anchors between them not
        // counted), the count moving on at each match; past the last, none
        [Fact]
        public void TheNthCommentFindsTheNthHyperlinkAndAnchor()
        {
            var first = new C1EmfHyperlink("#a");
            var second = new C1EmfHyperlink(new C1LinkTargetPage(2));
            var anchor = new C1EmfAnchor { Name = "a" };
            var list = new System.Collections.ArrayList { first, anchor, second };
            int links = 0, anchors = 0;
            Assert.Same(first, EmfHyperlinksAndAnchorsHelper.FindNthHyperlink(list, ref links));
            Assert.Same(second, EmfHyperlinksAndAnchorsHelper.FindNthHyperlink(list, ref links));
            Assert.Null(EmfHyperlinksAndAnchorsHelper.FindNthHyperlink(list, ref links));
            Assert.Equal(2, links);
            Assert.Same(anchor, EmfHyperlinksAndAnchorsHelper.FindNthAnchor(list, ref anchors));
            Assert.Null(EmfHyperlinksAndAnchorsHelper.FindNthAnchor(list, ref anchors));
        }

        // a link covers the rectangles of what was drawn while it was open: a point in its area between them is not on
        // it, an empty rectangle adds nothing, and a new enumeration of the metafile starts its rectangles afresh
        [Fact]
        public void ALinkIsHitOnlyInItsRectangles()
        {
            var link = new C1EmfHyperlink("#a");
            link.AddRect(new System.Drawing.Rectangle(0, 0, 10, 10));
            link.AddRect(new System.Drawing.Rectangle(20, 0, 10, 10));
            link.AddRect(System.Drawing.Rectangle.Empty);
            Assert.Equal(new System.Drawing.Rectangle(0, 0, 30, 10), link.InternalArea);
            Assert.True(link.ContainsPoint(new System.Drawing.Point(25, 5)));
            Assert.False(link.ContainsPoint(new System.Drawing.Point(15, 5)));
            link.AttachMetafile();
            Assert.False(link.ContainsPoint(new System.Drawing.Point(5, 5)));
            Assert.Empty(link.InternalRectangles);
        }
    }
}

namespace NetFx.Tests
{
    // the XLS export's workbook writer: a page's drawing (as FieldPainter hands it over from the page metafile) laid
    // out into sheet cells by BookRenderer and saved as a BIFF8 workbook stream, read back record by record
    public class PrintDocumentXlsTests
    {
        // the records of a BIFF8 stream: type, data (CONTINUE records kept as they are)
        internal static System.Collections.Generic.List<Tuple<int, byte[]>> Records(byte[] stream)
        {
            var list = new System.Collections.Generic.List<Tuple<int, byte[]>>();
            for (int pos = 0; pos + 4 <= stream.Length; )
            {
                int type = BitConverter.ToUInt16(stream, pos), len = BitConverter.ToUInt16(stream, pos + 2);
                var data = new byte[len];
                Array.Copy(stream, pos + 4, data, 0, len);
                list.Add(Tuple.Create(type, data));
                pos += 4 + len;
            }
            return list;
        }

        // a page as FieldPainter hands it over from the page metafile: a title, and a table ruled by lines
        static C1.ZenraFen.BookRenderer DrawPage(bool detectValueTypes)
        {
            var book = new C1.ZenraFen.BookRenderer { DetectValueTypes = detectValueTypes };
            var font = new System.Drawing.Font("Arial", 10);
            book.AddText("Sales", font, System.Drawing.Brushes.Black, new System.Drawing.RectangleF(40, 20, 200, 20));
            string[,] cells = { { "Item", "Qty" }, { "Apples", "12" }, { "Pears", "7" } };
            for (int r = 0; r < 3; r++)
                for (int c = 0; c < 2; c++)
                    book.AddText(cells[r, c], font, System.Drawing.Brushes.Black, new System.Drawing.RectangleF(40 + c * 100, 60 + r * 20, 100, 20));
            for (int r = 0; r <= 3; r++)
                book.DrawLine(System.Drawing.Pens.Black, 40, 60 + r * 20, 240, 60 + r * 20);
            for (int c = 0; c <= 2; c++)
                book.DrawLine(System.Drawing.Pens.Black, 40 + c * 100, 60, 40 + c * 100, 120);
            book.BuildSheet();
            return book;
        }

        // the workbook stream SaveWorkbook writes into the compound file's "Workbook" stream (the compound file is
        // made by ole32, on Windows only)
        static byte[] WorkbookStream(C1.ZenraFen.BookRenderer book)
        {
            var wb = (C1.ZenraFen.Workbook)typeof(C1.ZenraFen.BookRenderer).GetField("_book",
                System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(book);
            var ms = new System.IO.MemoryStream();
            wb.SaveTo(ms);
            return ms.ToArray();
        }

        [Fact]
        public void APageIsLaidOutIntoCellsAndWrittenAsABiff8Workbook()
        {
            byte[] data = WorkbookStream(DrawPage(true));
            var records = Records(data);
            Assert.Equal(0x0809, records[0].Item1);
            Assert.Equal(5, BitConverter.ToUInt16(records[0].Item2, 2));          // the workbook globals
            var sheetEntry = records.Single(r => r.Item1 == 0x0085);
            Assert.Equal("Sheet1", System.Text.Encoding.Unicode.GetString(sheetEntry.Item2, 8, 12));
            int offset = BitConverter.ToInt32(sheetEntry.Item2, 0);
            Assert.Equal(0x0809, BitConverter.ToUInt16(data, offset));
            Assert.Equal(0x10, BitConverter.ToUInt16(data, offset + 6));           // a worksheet starts there

            // read back through the writer's own reader: the shared strings, then the sheet's cells
            var back = new C1.ZenraFen.Workbook();
            var stream = new System.IO.MemoryStream(data);
            var reader = new P016_C1::C1.ZenraFen.BiffReader(stream);
            do reader.ReadRecordHeader(); while (reader.RecordType != P016_C1::C1.ZenraFen.RecordType.SST);
            back.SharedStrings.ReadFrom(reader);
            Assert.Equal(new[] { "Sales", "Item", "Qty", "Apples", "Pears" }, back.SharedStrings.Cast<string>());
            var sheet = new C1.ZenraFen.Sheet(back) { StreamOffset = (uint)offset };
            sheet.Load(stream);
            // the title in its own row, merged over the table's two columns; the table's cells below it, the
            // quantities detected as numbers
            Assert.Equal("Sales", sheet[0, 1].Value);
            Assert.Equal(new object[] { "Item", "Qty", "Apples", 12.0, "Pears", 7.0 },
                new[] { sheet[1, 1], sheet[1, 2], sheet[2, 1], sheet[2, 2], sheet[3, 1], sheet[3, 2] }.Select(c => c.Value));
            var title = sheet.MergedCells.Cast<C1.ZenraFen.CellRange>().Single();
            Assert.Equal(new[] { 0, 0, 1, 2 }, new[] { title.FirstRow, title.LastRow, title.FirstColumn, title.LastColumn });
        }

        // with value detection off a number's text stays text
        [Fact]
        public void WithoutValueDetectionNumbersStayText()
        {
            var records = Records(WorkbookStream(DrawPage(false)));
            Assert.DoesNotContain(records, r => r.Item1 == 0x0203);                 // no NUMBER record
            Assert.Equal(7, BitConverter.ToInt32(records.Single(r => r.Item1 == 0x00FC).Item2, 4));
        }

        // a percentage is detected as a number, a hundredth of the text's
        [Fact]
        public void APercentageIsStoredAsANumber()
        {
            var book = new C1.ZenraFen.BookRenderer { DetectValueTypes = true };
            book.AddText("25%", new System.Drawing.Font("Arial", 10), System.Drawing.Brushes.Black, new System.Drawing.RectangleF(40, 20, 100, 20));
            book.BuildSheet();
            var number = Records(WorkbookStream(book)).Single(r => r.Item1 == 0x0203);
            Assert.Equal(0.25, BitConverter.ToDouble(number.Item2, 6));
        }

        // a cloned record list is a list of its own
        [Fact]
        public void AClonedRecordListIsIndependent()
        {
            var list = new P016_C1::C1.ZenraFen.RecordList();
            list.Add("first");
            var clone = (P016_C1::C1.ZenraFen.RecordList)list.Clone();
            clone[0] = "changed";
            clone.Add("second");
            Assert.Equal(new object[] { "first" }, list.Cast<object>());
            Assert.Equal(2, clone.Count);
        }

        // shared strings past one record's 8224 bytes continue in CONTINUE records, a string split there carrying
        // its own options byte; the reader joins them
        [Fact]
        public void LongSharedStringsContinueInContinueRecords()
        {
            var sst = new P016_C1::C1.ZenraFen.SharedStringTable();
            for (int i = 0; i < 600; i++)
                sst.AddUnique("string number " + i.ToString("D4"));
            var ms = new System.IO.MemoryStream();
            var writer = new C1.ZenraFen.RecordWriter(ms);
            sst.WriteTo(writer);
            var records = Records(ms.ToArray());
            Assert.Equal(0x00FC, records[0].Item1);
            Assert.True(records.Count > 2 && records.Skip(1).All(r => r.Item1 == 0x003C));
            Assert.True(records.All(r => r.Item2.Length <= 8224));

            var back = new P016_C1::C1.ZenraFen.SharedStringTable();
            var reader = new P016_C1::C1.ZenraFen.BiffReader(new System.IO.MemoryStream(ms.ToArray()));
            reader.ReadRecordHeader();
            back.ReadFrom(reader);
            Assert.Equal(sst.Cast<string>(), back.Cast<string>());
        }

        // the exporter is one of the document's export providers, and refuses options out of their ranges
        [Fact]
        public void TheXlsExporterRefusesOptionsOutOfRange()
        {
            IExportProvider provider = ExportProviders.AvailableProviders[typeof(XlsExportProvider)];
            Assert.Equal("xls", provider.DefaultExtension);
            var exporter = (XlsExporter)provider.NewExporter();
            Assert.Same(provider, exporter.ExportProvider);
            Assert.Throws<ArgumentException>(() => exporter.FontDegree = 3f);
            Assert.Throws<ArgumentException>(() => exporter.Tolerance = 11);
            Assert.Equal(-1f, exporter.FontDegree);
            Assert.Equal(4, exporter.Tolerance);
        }

        // a provider looked up by the format it reports: the RTF format is the RTF provider's alone
        [Fact]
        public void TheRtfFormatIsReportedByTheRtfProviderAlone()
        {
            var rtf = ExportProviders.AvailableProviders.Cast<ExportProvider>().Where(p => p.Format == FormatEnum.RTF);
            Assert.IsType<RtfExportProvider>(Assert.Single(rtf));
        }

        // a provider that can export some of a document's pages takes them as a list of page metafiles
        [Fact]
        public void AProviderThatExportsSomePagesTakesThemAsMetafiles()
        {
            foreach (ExportProvider p in ExportProviders.AvailableProviders)
                if (p.CanExportSomePages)
                    Assert.True(p.CanExportDocumentObject(new System.Collections.ArrayList()), p.GetType().Name);
        }
    }
}
