using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.Accessibility.Items;
using C1.Win.C1ScrollBar;
using C1.Win.GaldaZo;
using C1.Win.SuperTooltip;
using C1.Win.Themes;
using Xunit;
using Strings = NetFx.Tests.LocalizerData.Strings;

namespace NetFx.Tests
{
    public class C1FrameworkTests
    {
        class Bar : C1VScrollBar
        {
            public void Click(int x, int y)
            {
                var e = new MouseEventArgs(MouseButtons.Left, 1, x, y, 0);
                OnMouseDown(e);
                OnMouseUp(e);
            }
        }

        class Label : C1SuperLabelBase
        {
            public void Click(int x, int y) => OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
        }

        // A theme as the theme library hands it in: getters by key.
        class Theme
        {
            public bool HasValue(string key) => key.EndsWith("UseSystemStyle") || key.EndsWith("SmoothTransitions");
            public bool GetBool(string key) => false;
        }

        class Themed
        {
            public System.Collections.Generic.Dictionary<string, object> Values = new System.Collections.Generic.Dictionary<string, object>();
            public bool HasValue(string key) => Values.ContainsKey(key);
            public Color GetColor(string key) => (Color)Values[key];
            public Padding GetThickness(string key) => (Padding)Values[key];
        }

        // a control library's theme style: the bar with its thumb under C1ScrollBar\
        class BarStyle : BaseC1FrameworkStyle
        {
            public BarStyle(BaseThemeProvider p, string name = "C1ScrollBar") : base(p, name) { if (p != null) { Root = name; Thumb = new BarStyle(null, "Thumb"); } }
            public Color BackColor { get => (Color)GetProperty("BackColor"); set => SetProperty(value, "BackColor"); }
            public Thickness Padding { get => (Thickness)GetProperty("Padding"); set => SetProperty(value, "Padding"); }
            public BarStyle Thumb { get => (BarStyle)GetProperty("Thumb"); set => SetProperty(value, "Thumb"); }
        }

        class BarTheme : BaseThemeProvider
        {
            protected override BaseStyle CreateEmptyTheme() => new BarStyle(this);
        }

        static T OnForm<T>(T control) where T : Control
        {
            var form = new Form { ClientSize = new Size(300, 300) };
            form.Controls.Add(control);
            form.Show();
            control.Refresh();
            Application.DoEvents();
            return control;
        }

        [Fact]
        public void ScrollBarArrowsAndTrackStepWithinTheRange()
        {
            var bar = OnForm(new Bar { Height = 200, Maximum = 100, SmallChange = 1, LargeChange = 10, Value = 40 });
            bar.Click(bar.Width / 2, bar.Height - 3);
            Assert.Equal(41, bar.Value);
            bar.Click(bar.Width / 2, 3);
            Assert.Equal(40, bar.Value);
            bar.Click(bar.Width / 2, bar.Height - 30);
            Assert.Equal(50, bar.Value);
            bar.Value = 91;                                  // the last position a user reaches
            bar.Click(bar.Width / 2, bar.Height - 3);
            Assert.Equal(91, bar.Value);
            Assert.Throws<ArgumentOutOfRangeException>(() => bar.Value = 101);
            bar.FindForm().Close();
        }

        // Each item of the list box is in view where its element's bounds in the view lie within the client area.
        static int[] InView(C1ListBox list) => System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Where(
            System.Linq.Enumerable.Range(0, list.Items.Count), i => list.ClientRectangle.Contains(list.GetBounds(list.Element.Children[i]))));

        // Whether any pixel of the bitmap satisfies the predicate.
        static bool AnyPixel(Bitmap b, Func<Color, bool> p) => System.Linq.Enumerable.Any(System.Linq.Enumerable.Range(0, b.Width * b.Height), i => p(b.GetPixel(i % b.Width, i / b.Width)));

        [Fact]
        public void ListBoxShowsItsItemsAndScrollsThroughThem()
        {
            var list = new C1ListBox { Dock = DockStyle.Fill };
            for (int i = 0; i < 30; i++)
                list.Items.Add("Item " + i);
            OnForm(list).FindForm().ClientSize = new Size(200, 100);
            Application.DoEvents();
            Assert.Equal(list.Element.Height, list.ScrollSize.Height);
            Assert.Equal(0, InView(list)[0]);
            using (var bmp = new Bitmap(list.Width, list.Height))
            {
                list.DrawToBitmap(bmp, new Rectangle(Point.Empty, list.Size));
                Assert.True(AnyPixel(bmp, c => c.GetBrightness() < 0.5f));
            }

            // a page down, to the last item, past the end (held at the end) and back up a page
            list.ScrollVertical(false, false);
            Assert.Equal(-list.ClientSize.Height, list.ScrollPosition.Y);
            list.ScrollIntoView(list.Element.Children[29]);
            Assert.Equal(29, InView(list)[InView(list).Length - 1]);
            list.ScrollPosition = new Point(0, -10000);
            Assert.Equal(list.ClientSize.Height - list.ScrollSize.Height, list.ScrollPosition.Y);
            list.ScrollVertical(true, false);
            Assert.Equal(2 * list.ClientSize.Height - list.ScrollSize.Height, list.ScrollPosition.Y);

            // items that fit take the view back to the top
            while (list.Items.Count > 2)
                list.Items.RemoveAt(2);
            Application.DoEvents();
            Assert.Equal(Point.Empty, list.ScrollPosition);
            Assert.Equal(new[] { 0, 1 }, InView(list));
            list.FindForm().Close();
        }

        [Fact]
        public void ScrollBarTakesItsThemeSettings()
        {
            var bar = new Bar();
            bar.ThemeChanged(new Theme());
            Assert.False(bar.UseSystemStyle);
            Assert.False(bar.SmoothTransitions);
        }

        [Fact]
        public void ThemeStyleHoldsTheThemeKeepsValuesSetInCodeAndHandsThemOn()
        {
            var theme = new Themed();
            theme.Values["C1ScrollBar\\Background"] = Color.Navy;   // the background brush node
            theme.Values["C1ScrollBar\\Padding"] = new Padding(2);
            theme.Values["C1ScrollBar\\Thumb\\BackColor"] = Color.Red;
            var provider = new BarTheme();
            var style = (BarStyle)provider.CurrentTheme;
            int changes = 0;
            provider.PropertyChanged += (s, e) => changes++;
            provider.ApplyTheme(theme);
            Assert.Equal(1, changes);
            Assert.Equal(Color.Red, style.Thumb.BackColor);
            C1.Framework.Style handed = style.GetStyle();
            Assert.Equal(Color.Navy, handed.BackColor);
            Assert.Equal(2, handed.Padding.Left);
            style.Thumb.BackColor = Color.Green;             // a nested change reaches the provider
            Assert.Equal(2, changes);
            theme.Values["C1ScrollBar\\Thumb\\BackColor"] = Color.Blue;
            theme.Values["C1ScrollBar\\Background"] = Color.Gray;
            provider.ApplyTheme(theme);
            Assert.Equal(Color.Green, style.Thumb.BackColor);
            Assert.Equal(Color.Gray, style.BackColor);
            Assert.False(style.IsDefault);
            style.Reset();
            Assert.Equal(Color.Blue, style.Thumb.BackColor);
            Assert.True(style.IsDefault);
            provider.ApplyTheme(null);
            Assert.Equal(Color.Empty, style.BackColor);
        }

        [Fact]
        public void SuperLabelRendersHtmlAndRaisesLinkClickOnlyOnTheLink()
        {
            var label = OnForm(new Label { Size = new Size(300, 150), Text = "<a href='x.html' target='t'>link</a><p><b>bold</b> text</p>" });
            string href = null;
            label.LinkClicked += (s, e) => href = e.HRef + "|" + e.Target;
            Size size = label.Measure();
            Assert.True(size.Width > 10 && size.Height > 20);
            label.Click(200, 140);
            Assert.Null(href);
            label.Click(5, 5);
            Assert.Equal("x.html|t", href);
            label.FindForm().Close();
        }

        // the super label's style sheet (266's CssStyleParser): three padding values set top, sides and bottom; a zero
        // font size keeps the running font; a comment holding an asterisk is left out of the rules
        [Fact]
        public void SuperLabelReadsThreePaddingValuesAZeroFontSizeAndAStarredComment()
        {
            var plain = OnForm(new Label { Size = new Size(300, 150), Text = "<div>text</div>" });
            var padded = OnForm(new Label { Size = new Size(300, 150), Text = "<div style='padding:0px 0px 40px'>text</div>" });
            Size p = plain.Measure(), q = padded.Measure();
            Assert.True(q.Height >= p.Height + 35 && q.Width < p.Width + 5, p + " " + q);
            var zero = OnForm(new Label { Size = new Size(300, 150), Text = "<div style='font-size:0'>text</div>" });
            Assert.Equal(p, zero.Measure());
            var commented = OnForm(new Label { Size = new Size(300, 150), Text = "<style>/** big */ div { padding: 40px }</style><div>text</div>" });
            Assert.True(commented.Measure().Height >= p.Height + 35);
            foreach (var l in new[] { plain, padded, zero, commented }) l.FindForm().Close();
        }

        // An anchor with a name and no href, in a block or in a span, is plain text, not a blue link.
        [Fact]
        public void SuperLabelShowsANamedAnchorWithoutHrefAsPlainText()
        {
            var label = OnForm(new Label { Size = new Size(200, 50), BackColor = Color.White, Text = "<a name='n'>named</a> <span><a name='m'>anchor</a></span>" });
            using (var bmp = new Bitmap(label.Width, label.Height))
            {
                label.DrawToBitmap(bmp, new Rectangle(Point.Empty, label.Size));
                Assert.True(AnyPixel(bmp, c => c.GetBrightness() < 0.5f));
                Assert.False(AnyPixel(bmp, c => c.B > 150 && c.R < 100 && c.G < 100));
            }
            label.FindForm().Close();
        }

        // The images of an image list, one without a key and two under one key, each come to the label's images.
        [Fact]
        public void SuperLabelTakesEachImageOfAnImageList()
        {
            using (var list = new ImageList())
            {
                foreach (var (key, color) in new[] { ((string)null, Color.Red), ("x", Color.Lime), ("x", Color.Blue) })
                {
                    var bmp = new Bitmap(16, 16);
                    using (var g = Graphics.FromImage(bmp)) g.Clear(color);
                    if (key == null) list.Images.Add(bmp); else list.Images.Add(key, bmp);
                }
                var label = new Label();
                label.Images.Add(list);
                Assert.Equal(3, label.Images.Count);
                Assert.NotNull(label.Images[0].Image);
                Assert.True(((Bitmap)label.Images[0].Image).GetPixel(8, 8).R > 200);
                Assert.True(((Bitmap)label.Images[2].Image).GetPixel(8, 8).B > 200);
            }
        }

        // A tag.class rule matched by the element's first class holds while its later class matches none.
        [Fact]
        public void SuperLabelKeepsATagClassRuleOfAnEarlierClass()
        {
            var plain = OnForm(new Label { Size = new Size(300, 150), Text = "<div class='a b'>text</div>" });
            var classed = OnForm(new Label { Size = new Size(300, 150), Text = "<style>div.a { padding: 40px }</style><div class='a b'>text</div>" });
            Assert.True(classed.Measure().Height >= plain.Measure().Height + 35);
            foreach (var l in new[] { plain, classed }) l.FindForm().Close();
        }

        // The super label's HTML (266's tokenizer, table and style sheet): an apostrophe inside a double-quoted
        // attribute value does not swallow the text after the tag; a collapsed-border table whose second row is short,
        // or whose first cell comes before any row tag, is shown; a three-digit hex colour doubles each digit.
        [Fact]
        public void SuperLabelReadsQuotesShortTableRowsAndShortHexColours()
        {
            var plain = OnForm(new Label { Size = new Size(300, 150), Text = "<div>text</div>" });
            var quoted = OnForm(new Label { Size = new Size(300, 150), Text = "<div title=\"it's\">text</div>" });
            Assert.Equal(plain.Measure(), quoted.Measure());
            const string collapse = "<style>table { border-collapse: collapse }</style>";
            var ragged = OnForm(new Label { Size = new Size(300, 150), Text = collapse + "<table><tr><td>a</td><td>b</td></tr><tr><td>c</td></tr></table>" });
            var early = OnForm(new Label { Size = new Size(300, 150), Text = collapse + "<table><td>a</td></table>" });
            Assert.True(ragged.Measure().Height > plain.Measure().Height && early.Measure().Height > 0);
            var white = OnForm(new Label { Size = new Size(100, 40), BackColor = Color.Black, Text = "<div style='background-color:#fff'>text</div>" });
            using (var bmp = new Bitmap(white.Width, white.Height))
            {
                white.DrawToBitmap(bmp, new Rectangle(Point.Empty, white.Size));
                Assert.True(AnyPixel(bmp, c => c.ToArgb() == Color.White.ToArgb()));
            }
            foreach (var l in new[] { plain, quoted, ragged, early, white }) l.FindForm().Close();
        }

        static int Inked(C1Icon icon, int size)
        {
            IconElement e = IconElement.CreateElement(icon);
            e.Size = new Size(size, size);
            using (var bmp = new Bitmap(size, size))
            using (var g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                e.Layout(g);
                e.Render(g, new Rectangle(0, 0, size, size));
                int n = 0;
                for (int y = 0; y < size; y++)
                    for (int x = 0; x < size; x++)
                        if (bmp.GetPixel(x, y).ToArgb() != Color.White.ToArgb()) n++;
                return n;
            }
        }

        [Fact]
        public void VectorIconsScaleToTheSizeAsked()
        {
            // A relative path filling its 10x10 view box covers the whole element.
            var square = new C1PathIcon("sq", new Size(10, 10), Color.Black, "m 0,0 h 10 v 10 h -10 z") { ViewBox = new Rectangle(0, 0, 10, 10) };
            Assert.Equal(20 * 20, Inked(square, 20));
            // A view box twice the path's size leaves three quarters empty.
            var quarter = new C1PathIcon("q", new Size(20, 20), Color.Black, "M 0,0 L 10,0 10,10 0,10 Z") { ViewBox = new Rectangle(0, 0, 20, 20) };
            Assert.InRange(Inked(quarter, 20), 10 * 10, 11 * 11);
            var triangle = new C1PolygonIcon("tri") { Points = new[] { new PointF(0, 0), new PointF(10, 0), new PointF(0, 10) }, Color = Color.Black, Size = new Size(10, 10) };
            int small = Inked(triangle, 10), big = Inked(triangle, 40);
            Assert.InRange(big, small * 12, small * 20);
            // The template circle (arcs) covers about pi/4 of its square.
            Assert.InRange(Inked(new C1PathIcon("c", new Size(12, 12), Color.Black, C1IconTemplate.ErrorInfoCircle), 12), 90, 144);
        }

        [Fact]
        public void IconSetKeepsOneIconASizeAndNeedsTheSize()
        {
            var set = new IconSet { new C1PathIcon("a", new Size(16, 16), Color.Black, "M 0,0 L 1,1") };
            Assert.Throws<ArgumentException>(() => set.Add(new C1PathIcon("b", new Size(16, 16), Color.Black, "M 0,0 L 1,1")));
            Assert.Throws<ArgumentException>(() => set.Add(new C1PathIcon("c")));
            Assert.Equal("a", set[new Size(16, 16)].Key);
        }

        // Icons without a key, an image list, a font or text compare unequal to (or equal with) others instead of throwing.
        [Fact]
        public void IconsWithoutKeyImageListOrFontCompareWithoutThrowing()
        {
            Assert.False(new C1BitmapIcon().Equals(new C1BitmapIcon("k", new Size(16, 16), Color.Empty, null)));
            Assert.False(new C1BitmapIcon().Equals(new C1BitmapIcon { ImageList = new ImageList() }));
            Assert.False(new C1FontIcon().Equals(new C1FontIcon { Key = "k" }));
            Assert.True(new C1FontIcon().Equals(new C1FontIcon()));
        }

        // A composite icon holding another composite icon goes through XML with both levels.
        [Fact]
        public void CompositeIconWithANestedCompositeGoesThroughXml()
        {
            var inner = new C1CompositeIcon { Key = "inner" };
            inner.Icons.Add(new C1PathIcon("p", new Size(16, 16), Color.Black, "M 0,0 L 1,1"));
            var outer = new C1CompositeIcon { Key = "outer" };
            outer.Icons.Add(inner);
            var sb = new System.IO.StringWriter();
            using (var w = System.Xml.XmlWriter.Create(sb))
                outer.WriteXml(w);
            var doc = new System.Xml.XmlDocument();
            doc.LoadXml(sb.ToString());
            var copy = new C1CompositeIcon();
            copy.ReadXml(doc.DocumentElement);
            Assert.Equal("inner", Assert.IsType<C1CompositeIcon>(Assert.Single(copy.Icons)).Key);
        }

        // A polygon icon with no points draws nothing instead of failing its layout.
        [Fact]
        public void PolygonIconWithoutPointsDrawsNothing()
        {
            Assert.Equal(0, Inked(new C1PolygonIcon("none") { Points = new PointF[0], Color = Color.Black, Size = new Size(10, 10) }, 10));
        }
    
        [Fact]
        public void ButtonItemAnswersForTheElementAndInvokesIt()
        {
            const int ControlTypeProperty = 30003, NameProperty = 30005, IsEnabledProperty = 30010, InvokePattern = 10000, TogglePattern = 10015;
            var button = new ButtonElement("OK");
            int clicks = 0;
            button.Click += (s, e) => clicks++;
            var item = new UiaButton(button, button, null, "OK button");
            item.Initialize();
            Assert.Equal("OK button", item.GetPropertyValue(NameProperty));
            Assert.Equal(50000, item.GetPropertyValue(ControlTypeProperty));
            Assert.Null(item.GetPatternProvider(TogglePattern));
            dynamic invoke = item.GetPatternProvider(InvokePattern);
            invoke.Invoke();
            Assert.Equal(1, clicks);
            button.Enabled = false;
            Assert.Equal(false, item.GetPropertyValue(IsEnabledProperty));
        }

        // A text range moves backward by a negative count, and an insertion point at the text end moves back a word.
        [Fact]
        public void TextRangeMovesBackward()
        {
            var type = typeof(UiaTextRangeProvider);
            var ctor = System.Linq.Enumerable.Single(type.GetConstructors(), c => c.GetParameters()[3].ParameterType == typeof(TextBox));
            var move = type.GetMethod("Move");
            var byUnit = type.GetMethod("MoveEndpointByUnit");
            var getText = type.GetMethod("GetText");
            object character = Enum.Parse(move.GetParameters()[0].ParameterType, "Character");
            object word = Enum.Parse(move.GetParameters()[0].ParameterType, "Word");
            object start = Enum.Parse(byUnit.GetParameters()[0].ParameterType, "Start");
            object range = ctor.Invoke(new object[] { "one two", 4, 5, null, null });
            Assert.Equal(-2, move.Invoke(range, new object[] { character, -2 }));
            Assert.Equal("e", getText.Invoke(range, new object[] { -1 }));
            object caret = ctor.Invoke(new object[] { "one two", 7, 7, null, null });
            Assert.Equal(-1, byUnit.Invoke(caret, new object[] { start, word, -1 }));
            Assert.EndsWith("two", (string)getText.Invoke(caret, new object[] { -1 }));
        }

        // An edit item that records the point its character is looked up at.
        class EditAt : System.Runtime.Remoting.Proxies.RealProxy
        {
            public Point Asked;
            public EditAt() : base(typeof(IUiaEdit)) { }
            public override System.Runtime.Remoting.Messaging.IMessage Invoke(System.Runtime.Remoting.Messaging.IMessage msg)
            {
                var call = (System.Runtime.Remoting.Messaging.IMethodCallMessage)msg;
                if (call.MethodName == "GetCharIndexFromPosition") Asked = (Point)call.Args[0];
                return new System.Runtime.Remoting.Messaging.ReturnMessage(call.MethodName == "get_Value" ? (object)"abc" : 1, null, 0, call.LogicalCallContext, call);
            }
        }

        // An edit item's range at a screen point looks the character up at that point within the item.
        [Fact]
        public void EditItemRangeFromPointLooksWithinTheItem()
        {
            var edit = new EditAt();
            var item = new UiaEdit(new Element { Bounds = new Rectangle(100, 50, 80, 20) }, (IUiaEdit)edit.GetTransparentProxy());
            var rangeFromPoint = typeof(UiaEdit).GetMethod("RangeFromPoint");
            rangeFromPoint.Invoke(item, new[] { Activator.CreateInstance(rangeFromPoint.GetParameters()[0].ParameterType, 105.0, 55.0) });
            Assert.Equal(new Point(5, 5), edit.Asked);
        }

        // A check list emptied and filled again shows an item asked checked as checked.
        [Fact]
        public void CheckListFilledAgainShowsTheItemChecked()
        {
            var list = new ListBoxElement();
            list.AddItem("a", true);
            list.ClearItems();
            list.AddItem("a", true);
            Assert.True(((CheckBoxButtonElement)list.Items[0]).Checked);
        }

        // A style copies the locked default style and stays editable.
        [Fact]
        public void StyleCopiesTheLockedDefaultStyle()
        {
            var style = new Style();
            style.Copy(Style.DefaultStyle);
            Assert.False(style.Locked);
            Assert.Equal(Style.DefaultStyle.Font, style.Font);
        }

        // A tab element without pages takes the focus.
        [Fact]
        public void TabElementWithoutPagesTakesFocus()
        {
            var tabs = new TabElement(new Style());
            tabs.OnGotFocus(EventArgs.Empty);
        }

        // A code range spanning two gaps keeps the ranges past its end.
        [Fact]
        public void CodeRangeOverTwoGapsKeepsTheRangesPastIt()
        {
            var set = new C1.Win.Util.CodeRanges();
            set.Add('a', 'c');
            set.Add('k', 'm');
            set.Add('x', 'z');
            set.Add('e', 'p');
            Assert.Equal("abcefghijklmnopxyz", new string(set.GetGlyphs()));
        }
            class KeyListener
        {
            readonly string name; readonly System.Collections.Generic.List<string> log; readonly bool handles;
            public KeyListener(string name, System.Collections.Generic.List<string> log, bool handles) { this.name = name; this.log = log; this.handles = handles; }
            public void On(object sender, KeyEventArgs e) { log.Add(name + ":" + e.KeyCode); e.Handled = handles; }
        }

        // The keyboard hook's procedure hands a key to its listeners High, then Medium or unranked, then Low, and stops
        // (answering 1, so the key goes no further) at the first one that handles it.
        [Fact]
        public void KeyboardHookHandsKeysOnByPriorityAndStopsWhenHandled()
        {
            var hookType = typeof(ButtonElement).Assembly.GetType("C1.Framework.Forms.KeyboardHook");
            var priority = hookType.Assembly.GetType("C1.Framework.Forms.HookPriority");
            var proc = hookType.GetMethod("CoreHookProc", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            Func<string, bool, System.Collections.Generic.List<string>> run = (eventName, highHandles) =>
            {
                var log = new System.Collections.Generic.List<string>();
                var hook = Activator.CreateInstance(hookType, true);
                var low = new KeyListener("low", log, true);
                var high = new KeyListener("high", log, highHandles);
                var unranked = new KeyListener("unranked", log, false);
                foreach (var l in new[] { low, unranked, high })
                    hookType.GetEvent(eventName).AddEventHandler(hook, new KeyEventHandler(l.On));
                hookType.GetMethod("SetPriority").Invoke(hook, new object[] { low, Enum.ToObject(priority, 2) });
                hookType.GetMethod("SetPriority").Invoke(hook, new object[] { high, Enum.ToObject(priority, 0) });
                IntPtr lParam = eventName == "KeyUp" ? new IntPtr(unchecked((int)0x80000000)) : IntPtr.Zero;
                Assert.Equal(1, proc.Invoke(hook, new object[] { 0, new IntPtr((int)Keys.A), lParam }));
                return log;
            };
            Assert.Equal(new[] { "high:A", "unranked:A", "low:A" }, run("KeyDown", false));
            Assert.Equal(new[] { "high:A" }, run("KeyDown", true));
            Assert.Equal(new[] { "high:A", "unranked:A", "low:A" }, run("KeyUp", false));
        }
        // Begins printing an element print document of the arguments; `print` gets a function printing its next letter page.
        static void PrintOnLetterSheets(object[] args, Action<Func<System.Drawing.Printing.PrintPageEventArgs>> print)
        {
            var docType = typeof(Element).Assembly.GetType("C1.Framework.ElementPrintDocument") ?? typeof(Element).Assembly.GetType("ElementPrintDocument");
            var flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;
            var doc = (System.Drawing.Printing.PrintDocument)Activator.CreateInstance(docType, flags, null, args, null);
            docType.GetMethod("OnBeginPrint", flags).Invoke(doc, new object[] { new System.Drawing.Printing.PrintEventArgs() });
            using (var bmp = new Bitmap(850, 1100))
            using (var g = Graphics.FromImage(bmp))
                print(() =>
                {
                    var e = new System.Drawing.Printing.PrintPageEventArgs(g, new Rectangle(50, 50, 750, 1000), new Rectangle(0, 0, 850, 1100), new System.Drawing.Printing.PageSettings());
                    docType.GetMethod("OnPrintPage", flags).Invoke(doc, new object[] { e });
                    return e;
                });
        }

            // The element print document cuts a tall element into page-high slices and prints one a page.
        [Fact]
        public void ElementPrintDocumentPrintsATallElementOnSeveralPages()
        {
            var element = new ColumnPanel();
            for (int i = 0; i < 5; i++)
                element.Children.Add(new Element { Size = new Size(400, 500) });
            int pages = 0;
            PrintOnLetterSheets(new object[] { element }, printPage =>
            {
                System.Drawing.Printing.PrintPageEventArgs e;
                do
                {
                    e = printPage();
                    pages++;
                } while (e.HasMorePages && pages < 10);
            });
            Assert.Equal(3, pages);
        }

        // A header and footer that fill the margin area leave no room for the element: the job ends instead of
        // cutting zero-high slices for ever.
        [Fact]
        public void ElementPrintDocumentEndsWhenHeaderAndFooterFillThePage()
        {
            var element = new ColumnPanel();
            element.Children.Add(new Element { Size = new Size(400, 500) });
            var header = new ColumnPanel();
            header.Children.Add(new Element { Size = new Size(100, 500) });
            var footer = new ColumnPanel();
            footer.Children.Add(new Element { Size = new Size(100, 500) });
            PrintOnLetterSheets(new object[] { element, header, footer }, printPage =>
            {
                var job = System.Threading.Tasks.Task.Run(printPage);
                Assert.True(job.Wait(TimeSpan.FromSeconds(20)));
                Assert.False(job.Result.HasMorePages);
            });
        }

        // A row spread over its width with a hidden child between the visible ones puts the last child at the right edge.
        [Fact]
        public void RowSpreadWithAHiddenChildEndsAtTheRightEdge()
        {
            var row = new RowPanel(new C1.Framework.Style { HorizontalAlignment = Alignment.Spread }) { Size = new Size(100, 20) };
            var last = new Element { Size = new Size(10, 10) };
            row.Children.Add(new Element { Size = new Size(10, 10) });
            row.Children.Add(new Element { Size = new Size(10, 10), Visible = false });
            row.Children.Add(last);
            using (var bmp = new Bitmap(100, 20))
            using (var g = Graphics.FromImage(bmp))
                row.Layout(g);
            Assert.Equal(row.ContentBounds.Right, last.Bounds.Right);
        }

        // A row holding a cell past the grid's last column is laid out; its cells in the columns take their places.
        [Fact]
        public void GridPanelLaysOutARowWithACellPastItsColumns()
        {
            var grid = new GridPanel(1, 1);
            var first = new Element { Size = new Size(20, 10) };
            grid.Rows[0][0].Element = first;
            grid.Rows[0][1].Element = new Element { Size = new Size(20, 10) };
            using (var bmp = new Bitmap(100, 100))
            using (var g = Graphics.FromImage(bmp))
                grid.Layout(g);
            Assert.Equal(grid.Columns[0].Left, first.Left);
        }

        // A cell that a column span covered shows again once the span is removed and the grid is laid out again.
        [Fact]
        public void GridPanelShowsACellAgainWhenItsSpanIsRemoved()
        {
            var grid = new GridPanel(1, 2);
            grid[0, 0].Element = new Element { Size = new Size(20, 10) };
            var second = new Element { Size = new Size(20, 10) };
            grid[0, 1].Element = second;
            grid[0, 0].ColSpan = 2;
            using (var bmp = new Bitmap(100, 100))
            using (var g = Graphics.FromImage(bmp))
            {
                grid.Layout(g);
                Assert.False(second.Visible);
                grid[0, 0].ColSpan = 1;
                grid.SetDirty(true);
                grid.Layout(g);
            }
            Assert.True(second.Visible);
        }

        // Content that is neither text nor image is formatted with the style it is rendered with, also for an element
        // without a style of its own.
        [Fact]
        public void ElementWithoutItsOwnStyleRendersANumber()
        {
            var e = new Element();
            using (var bmp = new Bitmap(60, 30))
            using (var g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                e.RenderContent(new C1.Framework.Style(), g, 42, new Rectangle(0, 0, 60, 30));
                Assert.True(AnyPixel(bmp, c => c.GetBrightness() < 0.5f));
            }
        }

        // A repeat button whose interval is zero is pressed and released.
        [Fact]
        public void RepeatButtonWithAZeroIntervalIsPressed()
        {
            var button = new RepeatButtonElement((C1.Framework.Style)null) { Interval = 0 };
            int clicks = 0;
            button.Click += (s, e) => clicks++;
            button.OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
            button.OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
            Assert.Equal(1, clicks);
        }
            [AttributeUsage(AttributeTargets.Class)]
        class EndUserLocalizeOptionsAttribute : Attribute
        {
            public EndUserLocalizeOptionsAttribute(params string[] properties) { Properties = properties; }
            public EndUserLocalizeOptionsAttribute(bool exclude) { Exclude = exclude; }
            public string[] Properties { get; }
            public bool Exclude { get; }
        }
        [EndUserLocalizeOptions("Text", "Caption")] class CaptionedButton : Button { public string Caption { get; set; } }
        [EndUserLocalizeOptions(true)] class HiddenButton : Button { }

        // The localizer asks which properties of a component an end user localizes: the options attribute that the
        // component's type carries comes first, then the rule table (a button's Text; a text box never).
        [Fact]
        public void LocalizerPicksPropertiesByOptionsAttributeThenByRule()
        {
            var rules = typeof(Element).Assembly.GetType("LocalizableTypeRules");
            Func<object, string[]> names = c => (string[])rules.GetMethod("GetLocalizableProperties").Invoke(null, new object[] { c.GetType(), c });
            Assert.Equal(new[] { "Text" }, names(new Button()));
            Assert.Null(names(new TextBox()));
            Assert.Equal(new[] { "Text", "Caption" }, names(new CaptionedButton()));
            Assert.Null(names(new HiddenButton()));
        }
            // The localizer's storage counts, for each culture, the strings that hold text (Rank) and those changed since
        // they were read (Id): a new value counts once its text is first set, the same text again changes nothing,
        // and clearing the Modified state uncounts it.
        [Fact]
        public void LocalizerStorageCountsFilledAndChangedStringsOfACulture()
        {
            var asm = typeof(Element).Assembly;
            Type entryType = asm.GetType("CultureEntry"), valueType = asm.GetType("StringValue"), listType = asm.GetType("StringValueList");
            var entry = Activator.CreateInstance(entryType, new object[] { new System.Globalization.CultureInfo("de-DE"), 0, 0 });
            Func<string, int> count = name => (int)entryType.GetField(name).GetValue(entry);
            var list = Activator.CreateInstance(listType);
            var created = Activator.CreateInstance(valueType, new object[] { entry });
            listType.GetMethod("AddValue").Invoke(list, new[] { created });
            Assert.Equal(0, count("Rank"));
            var text = valueType.GetProperty("Text");
            text.SetValue(created, "Hallo");
            text.SetValue(created, "Hallo");
            Assert.Equal(1, count("Rank"));
            Assert.Equal(1, count("Id"));
            listType.GetMethod("AddValue").Invoke(list, new[] { Activator.CreateInstance(valueType, new object[] { entry, "Welt" }) });
            Assert.Equal(2, count("Rank"));
            Assert.Equal(1, count("Id"));
            var state = valueType.GetProperty("State");
            state.SetValue(created, Enum.ToObject(state.PropertyType, (int)state.GetValue(created) & ~16));
            Assert.Equal(0, count("Id"));
        }
    }

    // 266's translation editor (StringsDesigner, opened by LocalizeActionList): Visual Studio's automation object is
    // not here, so the editor is made as DoOpenDesigner makes it once it has found the project, over this assembly's
    // strings, with no project to load translations from.
    public class LocalizerTests
    {
        const System.Reflection.BindingFlags Any = System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static;
        static readonly System.Reflection.Assembly Framework = typeof(C1VScrollBar).Assembly;

        static object Field(object o, string name) => o.GetType().GetField(name, Any).GetValue(o);

        [Fact]
        public void TranslatorAddsCultureAndTypesText()
        {
            var editorType = Framework.GetType("C1.Win.Localization.Design.StringsDesigner", true);
            var find = editorType.GetMethod("FindStringsType", Any);
            Assert.Same(typeof(Strings), find.Invoke(null, new object[] { typeof(Strings).Assembly, "NetFx.Tests.LocalizerData" }));
            var resources = Activator.CreateInstance(Framework.GetType("AssemblyResources", true), Any, null,
                new object[] { Activator.CreateInstance(Framework.GetType("C1.Win.Localization.Design.Reference", true)), typeof(Strings).Assembly, typeof(Strings) }, null);
            using (var editor = (Form)Activator.CreateInstance(editorType, Any, null, new object[] { resources, null }, null))
            {
                var tree = (TreeView)Field(editor, "_tree");
                var grid = (DataGridView)Field(editor, "_grid");
                // the root and the nested strings class's group; the string without options is not offered
                Assert.Equal(new[] { "Errors" }, System.Linq.Enumerable.Select(System.Linq.Enumerable.Cast<TreeNode>(tree.Nodes[0].Nodes), n => n.Text));
                Assert.Equal(2, grid.Rows.Count);
                Assert.Equal("Hello", grid.Rows[0].Cells[0].Value);
                Assert.Equal("Errors.Failed", grid.Rows[1].Cells[0].Value);
                Assert.Equal("Failed", grid.Rows[1].Cells[1].Value);

                editorType.GetMethod("AddCulture", Any).Invoke(editor, new object[] { System.Globalization.CultureInfo.GetCultureInfo("de-DE") });
                Assert.Equal(3, grid.Columns.Count);
                Assert.Equal("", grid.Rows[1].Cells[2].Value);
                var root = Field(editor, "_root");
                Assert.False((bool)root.GetType().GetProperty("IsDirty").GetValue(root));

                grid.Rows[1].Cells[2].Value = "Fehlgeschlagen";
                Assert.True((bool)root.GetType().GetProperty("IsDirty").GetValue(root));
                // the group shows the text typed for its string
                tree.SelectedNode = tree.Nodes[0].Nodes[0];
                Assert.Equal(1, grid.Rows.Count);
                Assert.Equal("Fehlgeschlagen", grid.Rows[0].Cells[2].Value);
                // a project-less editor has nothing to write: closing asks nothing once saved
                Assert.True((bool)editorType.GetMethod("Save", Any).Invoke(editor, null));
            }
        }
    }
}

namespace NetFx.Tests.LocalizerData
{
    // The strings that a control assembly offers its translators: the localizer reads the options attribute by name.
    public class EndUserLocalizeOptionsAttribute : System.Attribute { }

    public static class Strings
    {
        [EndUserLocalizeOptions] public static string Hello => "Hello";
        public static string Hidden => "not offered";
        public static class Errors
        {
            [EndUserLocalizeOptions] public static string Failed => "Failed";
        }
    }
}

namespace NetFx.Tests
{
    // 271_C1's mends as they stand in the built copies of the framework.
    public class FrameworkCopiesTests
    {
        // An icon over an image list given as a plain list, its index left unset, shows no image instead of failing.
        [Fact]
        public void BitmapIconOverAListWithoutIndexShowsNoImage()
        {
            using (var bmp = new Bitmap(8, 8))
            {
                var icon = new C1BitmapIcon { ImageList = new System.Collections.Generic.List<Image> { bmp } };
                Assert.Null(((BitmapIconElement)IconElement.CreateElement(icon)).Source);
            }
        }

        // Hot keys turned off are no longer shown, and the style handed to the element stays as it was.
        [Fact]
        public void HotKeysTurnedOffAreNotShown()
        {
            var style = new Style();
            var prefix = style.HotkeyPrefix;
            var html = new C1.Framework.Html.HtmlElement(style, "&File", false) { ShowHotKeys = true };
            Assert.Equal(System.Drawing.Text.HotkeyPrefix.Show, html.Style.HotkeyPrefix);
            Assert.Equal(prefix, style.HotkeyPrefix);
            html = new C1.Framework.Html.HtmlElement(null, "&File", false) { ShowHotKeys = true };
            html.ShowHotKeys = false;
            Assert.NotEqual(System.Drawing.Text.HotkeyPrefix.Show, html.Style.HotkeyPrefix);
        }

        // A paragraph open inside a preformatted block ends at the block's end tag, which it leaves to the block, so
        // the division after the block is not taken into it.
        [Fact]
        public void ParagraphInsidePreLeavesThePreEndTag()
        {
            var html = new C1.Framework.Html.HtmlElement(null, "<pre><p>a</pre><div>b</div>", false);
            Assert.Equal(new[] { "pre", "div" }, System.Linq.Enumerable.Select(System.Linq.Enumerable.OfType<C1.Framework.Html.HtmlDiv>(html.Children), d => d.OriginalTag));
        }

        // A brush set in two slots and then replaced in one still paints the other.
        [Fact]
        public void BrushSharedByTwoSlotsOutlivesItsReplacementInOne()
        {
            using (var style = new C1.Win.C1ScrollBar.Style.ScrollBarStyle())
            using (var bmp = new Bitmap(4, 4))
            using (var g = Graphics.FromImage(bmp))
            {
                var brushes = style.BrushSet;
                var shared = new SolidBrush(Color.Red);
                brushes.SetBrush(C1.Win.C1ScrollBar.Style.StyleBrush.HBackground, shared);
                brushes.SetBrush(C1.Win.C1ScrollBar.Style.StyleBrush.VBackground, shared);
                brushes.SetBrush(C1.Win.C1ScrollBar.Style.StyleBrush.HBackground, new SolidBrush(Color.Blue));
                g.FillRectangle(brushes.GetBrush(C1.Win.C1ScrollBar.Style.StyleBrush.VBackground, new Rectangle(0, 0, 4, 4)), 0, 0, 4, 4);
                Assert.Equal(Color.Red.ToArgb(), bmp.GetPixel(1, 1).ToArgb());
            }
        }

        class DropDownView : XView
        {
            protected override AccessibleObject CreateAccessibilityInstance() => new C1.Framework.Accessibility.DropDownAccessibleObject(this);
        }

        class AccessibleItem : Element, C1.Framework.Accessibility.IAccessibleElement
        {
            AccessibleObject _accessible;
            Element C1.Framework.Accessibility.IAccessibleElement.Element => this;
            AccessibleObject C1.Framework.Accessibility.IAccessibleElement.AccessibleObject => _accessible ?? (_accessible = new C1.Framework.Accessibility.ElementAccessibleObject(this));
            AccessibleRole C1.Framework.Accessibility.IAccessibleElement.Role => AccessibleRole.ListItem;
            string C1.Framework.Accessibility.IAccessibleElement.Name => "item";
            string C1.Framework.Accessibility.IAccessibleElement.Value { get; set; }
            AccessibleStates C1.Framework.Accessibility.IAccessibleElement.State => AccessibleStates.None;
            System.Collections.Generic.List<C1.Framework.Accessibility.IAccessibleElement> C1.Framework.Accessibility.IAccessibleElement.Children => null;
            string C1.Framework.Accessibility.IAccessibleElement.DefaultAction => null;
            void C1.Framework.Accessibility.IAccessibleElement.DoDefaultAction() { }
            void C1.Framework.Accessibility.IAccessibleElement.Focus() { }
        }

        // An element on a drop-down whose root holds no accessible elements has no sibling to move to.
        [Fact]
        public void ElementOnADropDownWithoutElementsHasNoSibling()
        {
            using (var view = new DropDownView())
            {
                var item = new AccessibleItem();
                view.Element = item;
                var accessible = ((C1.Framework.Accessibility.IAccessibleElement)item).AccessibleObject;
                Assert.IsType<C1.Framework.Accessibility.DropDownAccessibleObject>(accessible.Parent);
                Assert.Null(accessible.Navigate(AccessibleNavigation.Next));
            }
        }
    }
}
