using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml;
using C1.Win.Ribbon;
using System.Windows.Forms;
using Xunit;

namespace NetFx.Tests
{
    // The designer's property grid with its reset/description menu, over a component on a DesignSurface.
    public class RibbonDesignTests
    {
        static PropertyGrid NewGrid()
        {
            var type = Type.GetType("C1.Win.Ribbon.Design.PropertyGridWithContextMenu, C1.Win.Ribbon.4.8", true);
            return (PropertyGrid)Activator.CreateInstance(type, true);
        }

        static GridItem Find(GridItem item, string label)
        {
            if (item.Label == label && item.GridItemType == GridItemType.Property) return item;
            foreach (GridItem child in item.GridItems)
            {
                var found = Find(child, label);
                if (found != null) return found;
            }
            return null;
        }

        [Fact]
        public void ContextMenuResetsTheSelectedPropertyThroughTheChangeService()
        {
            using (var surface = new DesignSurface())
            using (var form = new Form())
            {
                surface.BeginLoad(typeof(Form));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                var timer = (Timer)host.CreateComponent(typeof(Timer));
                timer.Interval = 500;
                var changes = (IComponentChangeService)host.GetService(typeof(IComponentChangeService));
                object oldValue = null, newValue = null;
                changes.ComponentChanged += (s, e) => { oldValue = e.OldValue; newValue = e.NewValue; };

                var grid = NewGrid();
                grid.Site = timer.Site;
                grid.Dock = DockStyle.Fill;
                form.Controls.Add(grid);
                form.Show();
                grid.SelectedObject = timer;
                var root = grid.SelectedGridItem;
                while (root.Parent != null) root = root.Parent;
                Find(root, "Interval").Select();

                var menu = grid.ContextMenuStrip;
                Assert.Equal(new[] { "&Reset", "&Description" }, menu.Items.OfType<ToolStripMenuItem>().Select(i => i.Text));
                menu.Items[0].PerformClick();

                Assert.Equal(100, timer.Interval);
                Assert.Equal(500, oldValue);
                Assert.Equal(100, newValue);
            }
        }
            [Fact]
        public void OpeningTheMenuEnablesResetOnlyForAChangedPropertyAndDescriptionTogglesTheHelpPane()
        {
            using (var form = new Form())
            {
                var timer = new Timer { Interval = 500 };
                var grid = NewGrid();
                grid.Dock = DockStyle.Fill;
                form.Controls.Add(grid);
                form.Show();
                grid.SelectedObject = timer;
                var root = grid.SelectedGridItem;
                while (root.Parent != null) root = root.Parent;
                Find(root, "Interval").Select();

                var menu = grid.ContextMenuStrip;
                menu.Show(grid, new System.Drawing.Point(5, 5));
                Assert.True(menu.Items[0].Enabled);
                menu.Close();
                menu.Items[0].PerformClick();
                Assert.Equal(100, timer.Interval);
                menu.Show(grid, new System.Drawing.Point(5, 5));
                Assert.False(menu.Items[0].Enabled);
                menu.Close();

                bool help = grid.HelpVisible;
                menu.Items[2].PerformClick();
                Assert.Equal(!help, grid.HelpVisible);
            }
        }
    }

    // The ribbon (C1Ribbon) and the status bar check their licence first, and it refuses; what runs behind it is
    // the item model they show: tabs, groups, buttons and the other items, their clicks, lists and XML.
    public class RibbonItemTests
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        static string SaveXml(RibbonItem item)
        {
            var sw = new StringWriter();
            using (var w = XmlWriter.Create(sw, new XmlWriterSettings { OmitXmlDeclaration = true }))
                typeof(RibbonItem).GetMethod("Save", All).Invoke(item, new object[] { w });
            return sw.ToString();
        }

        static RibbonItem LoadXml(string xml)
        {
            var doc = new XmlDocument();
            doc.LoadXml(xml);
            var create = typeof(RibbonItemCollectionBase).GetMethod("CreateItem", BindingFlags.Static | BindingFlags.NonPublic);
            return (RibbonItem)create.Invoke(null, new object[] { doc.DocumentElement, null });
        }

        [Fact]
        public void LicenceCheckRefusesTheRibbonAndTheStatusBarAlsoAtDesignTime()
        {
            Assert.Throws<LicenseException>(() => new C1Ribbon());
            Assert.Throws<LicenseException>(() => new C1StatusBar());
            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(Form));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                var e = Record.Exception(() => host.CreateComponent(typeof(C1Ribbon)));
                while (e?.InnerException != null) e = e.InnerException;
                Assert.IsType<LicenseException>(e);
            }
        }

        [Fact]
        public void ButtonInAGroupOfATabRaisesClickUnlessDisabled()
        {
            var tab = new RibbonTab("Home");
            var group = tab.Groups.Add("Clipboard");
            var paste = group.Items.Add("Paste");
            Assert.Same(tab, group.Tab);
            paste.Name = "paste";
            Assert.Same(paste, group.Items["paste"]);
            int clicks = 0;
            paste.Click += (s, e) => clicks++;
            paste.PerformClick();
            Assert.Equal(1, clicks);
            paste.Enabled = false;
            paste.PerformClick();
            Assert.Equal(1, clicks);
            Assert.Throws<ArgumentOutOfRangeException>(() => group.Items["Cut"]);
        }

        [Fact]
        public void ToggleButtonsFlipAndOnlyOneOfAToggleGroupStaysPressed()
        {
            var group = new RibbonToggleGroup();
            var left = new RibbonToggleButton("Left");
            var right = new RibbonToggleButton("Right");
            group.Items.AddRange(new RibbonItem[] { left, right });
            int changes = 0;
            left.PressedChanged += (s, e) => changes++;
            left.PerformClick();
            Assert.True(left.Pressed);
            right.PerformClick();
            Assert.True(right.Pressed);
            Assert.False(left.Pressed);
            Assert.Equal(2, changes);
            right.PerformClick();
            Assert.Null(group.PressedButton);
            group.AllowNoneSelected = false;
            left.PerformClick();
            left.PerformClick();
            Assert.Same(left, group.PressedButton);

            var box = new RibbonCheckBox();
            box.PerformClick();
            Assert.True(box.Checked);
        }

        [Fact]
        public void AnItemStandsInOneListAndTheListsTakeOnlyTheirKind()
        {
            var tab = new RibbonTab("Home");
            var first = tab.Groups.Add("First");
            var second = tab.Groups.Add("Second");
            var button = first.Items.Add("Bold");
            second.Items.Add(button);
            Assert.Empty(first.Items);
            Assert.Same(second, ((RibbonItem)button).GetType().GetProperty("Owner", All).GetValue(button));
            Assert.Throws<ArgumentException>(() => ((System.Collections.IList)tab.Groups).Add(new RibbonButton("x")));
            Assert.Throws<ArgumentException>(() => second.Items.Add(button));
            button.Dispose();
            Assert.Empty(second.Items);

            var bar = new RibbonTrackBar { Maximum = 10 };
            bar.Value = 20;
            Assert.Equal(10, bar.Value);
        }

        [Fact]
        public void TabSavesToXmlAndLoadsBackWithItsGroupsAndItems()
        {
            var tab = new RibbonTab("Home") { Name = "home" };
            var group = tab.Groups.Add("Font");
            group.Items.Add(new RibbonToggleButton("Bold") { Name = "bold", Pressed = true });
            group.Items.Add(new RibbonSeparator());
            group.Items.Add(new RibbonTrackBar { Name = "zoom", Maximum = 50, Value = 30, Enabled = false });
            var colours = new RibbonGallery { Text = "Colours" };
            colours.Items.Add(new RibbonGalleryItem { Name = "red", Text = "Red" });
            group.Items.Add(colours);
            string xml = SaveXml(tab);

            var copy = (RibbonTab)LoadXml(xml);
            Assert.Equal("home", copy.Name);
            Assert.Equal("Home", copy.Text);
            var items = copy.Groups[0].Items;
            Assert.Equal("Font", copy.Groups[0].Text);
            Assert.True(((RibbonToggleButton)items[0]).Pressed);
            Assert.IsType<RibbonSeparator>(items[1]);
            var zoom = (RibbonTrackBar)items[2];
            Assert.Equal(30, zoom.Value);
            Assert.False(zoom.Enabled);
            Assert.Equal("Red", Assert.IsType<RibbonGalleryItem>(Assert.Single(((RibbonGallery)items[3]).Items.Cast<RibbonItem>())).Text);
            Assert.Equal(xml, SaveXml(copy));
        }

        [Fact]
        public void QuickAccessToolbarShowsCopiesThatClickTheirItemsAndLeaveWithThem()
        {
            var qat = (RibbonQat)Activator.CreateInstance(typeof(RibbonQat), All, null, new object[] { null }, null);
            var tab = new RibbonTab("Home");
            var group = tab.Groups.Add("Clipboard");
            var paste = group.Items.Add("Paste");
            int clicks = 0;
            paste.Click += (s, e) => clicks++;

            qat.Items.Add(paste);
            qat.Items.Add(group);
            Assert.True(qat.Items.Contains(paste));
            var copy = qat.Items[0];
            Assert.NotSame(paste, copy);
            Assert.Same(group, typeof(RibbonItem).GetProperty("Owner", All).GetValue(paste));
            Assert.Single(group.Items);
            Assert.Equal("Paste", copy.Text);
            copy.PerformClick();
            Assert.Equal(1, clicks);
            paste.Text = "Paste Special";
            Assert.Equal("Paste Special", copy.Text);
            Assert.Equal("Clipboard", qat.Items[1].Text);

            // as the item designers take a copy off: detach it, remove it, dispose of it
            int index = qat.Items.IndexOf(paste);
            typeof(RibbonItem).GetMethod("Detach", All).Invoke(copy, null);
            qat.Items.RemoveAt(index);
            copy.Dispose();
            Assert.Single(qat.Items);
            Assert.False(qat.Items.Contains(paste));
            Assert.Single(group.Items);
            Assert.False(paste.IsDisposed);

            qat.Items.Add(paste);
            typeof(RibbonQat).GetMethod("RemoveCopiesOf", All).Invoke(qat, new object[] { group });
            Assert.Empty(qat.Items);
            Assert.False(paste.IsDisposed);
        }
    }

    // The ribbon control behind its licence check: the constructor is run on a blank object, the check refuses,
    // and the test goes on with what the constructor does after it (InitializeRibbon).
    public class RibbonControlTests
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal static C1Ribbon NewRibbon()
        {
            var ribbon = (C1Ribbon)FormatterServices.GetUninitializedObject(typeof(C1Ribbon));
            var e = Assert.Throws<TargetInvocationException>(() => typeof(C1Ribbon).GetConstructor(Type.EmptyTypes).Invoke(ribbon, null));
            Assert.IsType<LicenseException>(e.InnerException);
            typeof(C1Ribbon).GetMethod("InitializeRibbon", All).Invoke(ribbon, null);
            return ribbon;
        }

        static Rectangle BoundsOf(RibbonItem item)
        {
            var el = typeof(RibbonItem).GetProperty("XRibbonElement", All).GetValue(item);
            return (Rectangle)el.GetType().GetProperty("ClientBounds", All).GetValue(el);
        }

        static void Click(C1Ribbon ribbon, Point pt)
        {
            typeof(C1Ribbon).GetMethod("OnMouseClick", All).Invoke(ribbon, new object[] { new MouseEventArgs(MouseButtons.Left, 1, pt.X, pt.Y, 0) });
        }

        static Point Centre(Rectangle r) => new Point(r.X + r.Width / 2, r.Y + r.Height / 2);

        [Fact]
        public void TabIsLaidOutInRowsAndAClickFindsItsItemByHitTesting()
        {
            using (var form = new Form { Width = 600, Height = 300 })
            {
                var ribbon = NewRibbon();
                var home = ribbon.Tabs.Add("Home");
                var insert = ribbon.Tabs.Add("Insert");
                var clipboard = home.Groups.Add("Clipboard");
                var paste = clipboard.Items.Add("Paste");
                var cut = clipboard.Items.Add("Cut");
                var font = home.Groups.Add("Font");
                var bold = font.Items.Add("Bold");
                var table = insert.Groups.Add("Tables").Items.Add("Table");
                int clicks = 0;
                paste.Click += (s, e) => clicks++;
                form.Controls.Add(ribbon);
                form.Show();

                Assert.Same(home, ribbon.SelectedTab);
                Rectangle h = BoundsOf(home), i = BoundsOf(insert), p = BoundsOf(paste), c = BoundsOf(cut), b = BoundsOf(bold);
                Assert.True(h.Right <= i.Left && h.Top == i.Top);           // tab headers side by side
                Assert.True(p.Top >= h.Bottom && c.Top >= p.Bottom);       // the group's items below, in a column
                Assert.True(b.Left > Math.Max(p.Right, c.Right));          // the next group to the right
                Assert.True(BoundsOf(table).IsEmpty);                      // the other tab's items are not laid out

                Click(ribbon, Centre(p));
                Assert.Equal(1, clicks);
                Click(ribbon, new Point(ribbon.Width - 2, ribbon.Height - 2));
                Assert.Equal(1, clicks);
                paste.Enabled = false;
                Click(ribbon, Centre(p));
                Assert.Equal(1, clicks);

                // a click on a tab header selects the tab and lays its groups out in place of the other's
                Click(ribbon, Centre(i));
                Assert.Same(insert, ribbon.SelectedTab);
                Assert.True(BoundsOf(paste).IsEmpty);
                Assert.Equal(p.Location, BoundsOf(table).Location);

                // minimized, only the tab row stays
                int height = ribbon.Height;
                ribbon.Minimized = true;
                Assert.True(ribbon.Height < height);
                Assert.True(BoundsOf(table).IsEmpty);
                Assert.False(BoundsOf(home).IsEmpty);
            }
        }

        [Fact]
        public void GroupsWiderThanTheRibbonScrollWithTheContentAreasButtons()
        {
            using (var form = new Form { Width = 220, Height = 300 })
            {
                var ribbon = NewRibbon();
                var home = ribbon.Tabs.Add("Home");
                var items = Enumerable.Range(1, 4).Select(n => home.Groups.Add("Group " + n).Items.Add("A long command " + n)).ToList();
                int clicks = 0;
                items[3].Click += (s, e) => clicks++;
                form.Controls.Add(ribbon);
                form.Show();

                Rectangle first = BoundsOf(items[0]), last = BoundsOf(items[3]);
                Assert.True(last.Right > ribbon.Width);
                // the right end of the groups' row is the next button: a click there scrolls, it clicks no item
                var next = new Point(ribbon.Width - 4, first.Top + 4);
                for (int i = 0; i < 50 && BoundsOf(items[3]).Right > ribbon.Width; i++)
                    Click(ribbon, next);
                Assert.Equal(0, clicks);
                Assert.True(BoundsOf(items[0]).Left < first.Left);
                Click(ribbon, Centre(BoundsOf(items[3])));
                Assert.Equal(1, clicks);
                using (var bitmap = new Bitmap(ribbon.Width, ribbon.Height))
                    ribbon.DrawToBitmap(bitmap, new Rectangle(Point.Empty, ribbon.Size));   // paints, clipped, with both scroll buttons
                // a click where the first item was, now scrolled out of view, clicks nothing
                int before = clicks;
                items[0].Click += (s, e) => clicks++;
                Click(ribbon, new Point(first.Left + 2, first.Top + 2));
                Assert.Equal(before, clicks);
            }
        }

        [Fact]
        public void StatusBarPanesStandAtTheirEdgesAndAClickFindsTheirItem()
        {
            using (var form = new Form { Width = 400, Height = 200 })
            {
                var bar = (C1StatusBar)FormatterServices.GetUninitializedObject(typeof(C1StatusBar));
                var e = Assert.Throws<TargetInvocationException>(() => typeof(C1StatusBar).GetConstructor(Type.EmptyTypes).Invoke(bar, null));
                Assert.IsType<LicenseException>(e.InnerException);
                typeof(C1StatusBar).GetMethod("InitializeStatusBar", All).Invoke(bar, null);
                var ready = new RibbonLabel { Text = "Ready" };
                var page = new RibbonButton("Page 1");
                var zoom = new RibbonButton("100%");
                bar.LeftPaneItems.AddRange(new RibbonItem[] { ready, page });
                bar.RightPaneItems.Add(zoom);
                int clicks = 0;
                zoom.Click += (s, a) => clicks++;
                page.Click += (s, a) => clicks += 10;
                form.Controls.Add(bar);
                form.Show();

                Rectangle r = BoundsOf(ready), p = BoundsOf(page), z = BoundsOf(zoom);
                Assert.True(r.Left < 4 && p.Left > r.Right - 1);
                Assert.True(z.Right > bar.ClientSize.Width - 4 && z.Right <= bar.ClientSize.Width);
                typeof(C1StatusBar).GetMethod("OnMouseClick", All).Invoke(bar, new object[] { new MouseEventArgs(MouseButtons.Left, 1, z.X + 2, z.Y + 2, 0) });
                Assert.Equal(1, clicks);
                typeof(C1StatusBar).GetMethod("OnMouseClick", All).Invoke(bar, new object[] { new MouseEventArgs(MouseButtons.Left, 1, (p.Right + z.Left) / 2, 2, 0) });
                Assert.Equal(1, clicks);
                page.Visible = false;
                Assert.True(BoundsOf(page).IsEmpty);
                form.Width = 500;
                Assert.True(BoundsOf(zoom).Left > z.Left);
            }
        }

        [Fact]
        public void RibbonSavesToAFileAndLoadsItBackInPlaceOfItsItems()
        {
            var file = Path.GetTempFileName();
            try
            {
                var ribbon = NewRibbon();
                var home = ribbon.Tabs.Add("Home");
                home.Name = "home";
                var group = home.Groups.Add("Clipboard");
                var paste = group.Items.Add("Paste");
                paste.Name = "paste";
                var toggle = new RibbonToggleButton { Name = "bold", Text = "Bold", Pressed = true };
                group.Items.Add(toggle);
                ribbon.Qat.Items.Add(paste);
                ribbon.Minimized = true;
                ribbon.Save(file);

                var other = NewRibbon();
                other.Tabs.Add("Old");
                Assert.True(other.Load(file));
                Assert.True(other.Minimized);
                var tab = Assert.Single(other.Tabs.Cast<RibbonTab>());
                Assert.Equal("home", tab.Name);
                var items = tab.Groups[0].Items;
                Assert.Equal(new[] { "Paste", "Bold" }, items.Cast<RibbonItem>().Select(x => x.Text));
                Assert.True(((RibbonToggleButton)items[1]).Pressed);
                // the toolbar's copy points at the loaded item, not at a new one
                int clicks = 0;
                items[0].Click += (s, e) => clicks++;
                other.Qat.Items[0].PerformClick();
                Assert.Equal(1, clicks);

                File.WriteAllText(file, "<notRibbon/>");
                Assert.False(other.Load(file));
                File.WriteAllText(file, "<ribbon");
                Assert.False(other.Load(file));
                Assert.Equal("home", Assert.Single(other.Tabs.Cast<RibbonTab>()).Name);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }

    // The ribbon's style: its sets of brushes, colours, constants, flags and fonts (RibbonStyle.cs) and the change
    // notification the ribbon repaints on.
    public class RibbonStyleTests
    {
        [Fact]
        public void StyleRaisesChangedOncePerChangeOrUpdateAndBrushesFollowTheirColours()
        {
            var style = new RibbonStyle();
            int changes = 0;
            style.StyleChanged += (s, e) => changes++;
            style.ColorSet[StyleColor.FormBackground] = Color.Red;
            style.ColorSet[StyleColor.FormBackground] = Color.Red;
            Assert.Equal(1, changes);
            Assert.Equal(Color.Red, ((SolidBrush)style.ColorSet.GetBrush(StyleColor.FormBackground)).Color);
            style.ColorSet[StyleColor.FormBackground] = Color.Green;
            Assert.Equal(Color.Green, ((SolidBrush)style.ColorSet.GetBrush(StyleColor.FormBackground)).Color);

            style.BeginUpdate();
            style.ConstSet[StyleConst.FormTitleHeight] = 30;
            style.FlagSet[StyleFlag.TooltipShadow] = true;
            style.BrushSet.SetColor(StyleBrush.FormActive, Color.Blue);
            style.BrushSet.SetColor(StyleBrush.None, Color.Blue);
            Assert.Equal(2, changes);
            style.EndUpdate();
            Assert.Equal(3, changes);
            Assert.Equal(30, style.ConstSet[StyleConst.FormTitleHeight]);
            Assert.True(style.FlagSet[StyleFlag.TooltipShadow]);
            Assert.Equal(Color.Blue, style.BrushSet.GetColor(StyleBrush.FormActive));
            Assert.Equal(Color.Empty, style.BrushSet.GetColor(StyleBrush.None));

            style.FontSet[StyleFont.FormTitle].Bold = true;
            Assert.Equal(4, changes);
            using (var font = style.FontSet[StyleFont.FormTitle].GetFont(new Font(FontFamily.GenericSansSerif, 9f)))
                Assert.True(font.Bold);

            style.Dispose();
            style.ColorSet[StyleColor.FormBackground] = Color.Red;
            Assert.Equal(4, changes);
        }
    }

    // The design-time main floatie: a button that opens it to its commands and one that closes it again.
    public class RibbonFloatieTests
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        [Fact]
        public void MainFloatieOpensToItsCommandsAndClosesBackToItsOpenButton()
        {
            var type = typeof(C1Ribbon).Assembly.GetType("C1.Util.Design.Floaties.MainFloatie", true);
            using (var floatie = (Form)Activator.CreateInstance(type, All, null, new object[] { null }, null))
            {
                var strip = (ToolStrip)type.GetProperty("ToolStrip").GetValue(floatie);
                var isOpen = type.GetProperty("IsOpen");
                ToolStripItem open = strip.Items[0], close = strip.Items[1];
                strip.Items.Add(new ToolStripButton("Edit"));

                open.PerformClick();
                Assert.True((bool)isOpen.GetValue(floatie));
                Assert.False(open.Available);
                Assert.True(close.Available && strip.Items[2].Available);

                close.PerformClick();
                Assert.False((bool)isOpen.GetValue(floatie));
                Assert.True(open.Available);
                Assert.False(close.Available || strip.Items[2].Available);
                Assert.False((bool)type.GetProperty("ShowHelp").GetValue(floatie));
            }
        }
    }

    // The item designers and collection editors on a design surface (items are components with no licence check).
    public class RibbonDesignSurfaceTests
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        static object Call(object o, string name, params object[] args) =>
            o.GetType().GetMethods(All).First(m => m.Name == name && m.GetParameters().Length == args.Length).Invoke(o, args);

        /// <summary>The context an editor is opened in: the property of a component on the design surface.</summary>
        class EditorContext : ITypeDescriptorContext
        {
            readonly IServiceProvider _host;
            public EditorContext(IServiceProvider host, object instance, PropertyDescriptor pd) { _host = host; Instance = instance; PropertyDescriptor = pd; }
            public IContainer Container => null;
            public object Instance { get; }
            public PropertyDescriptor PropertyDescriptor { get; }
            public void OnComponentChanged() { }
            public bool OnComponentChanging() => true;
            public object GetService(Type t) => _host.GetService(t);
        }

        /// <summary>
        /// Puts the editor in the state its EditValue gives it before it shows its form (Mono's collection form asks
        /// for the item kinds before any context is set, so the form itself is not opened).
        /// </summary>
        static void Open(UITypeEditor editor, EditorContext context)
        {
            foreach (var f in typeof(CollectionEditor).GetFields(All))
                if (f.FieldType == typeof(ITypeDescriptorContext) || f.FieldType == typeof(IServiceProvider))
                    f.SetValue(editor, context);
        }

        [Fact]
        public void GroupItemsEditorOffersCommandKindsMakesSitedItemsAndCommitsTheList()
        {
            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(Form));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                var group = (RibbonGroup)host.CreateComponent(typeof(RibbonGroup));
                var cut = (RibbonButton)host.CreateComponent(typeof(RibbonButton));
                group.Items.Add(cut);
                var pd = TypeDescriptor.GetProperties(group)["Items"];
                var editor = (UITypeEditor)pd.GetEditor(typeof(UITypeEditor));
                Assert.Equal("RibbonItemCollectionEditor", editor.GetType().Name);
                Open(editor, new EditorContext(host, group, pd));

                var kinds = (Type[])Call(editor, "CreateNewItemTypes");
                Assert.Contains(typeof(RibbonToggleButton), kinds);
                Assert.DoesNotContain(typeof(RibbonTab), kinds);
                var made = (RibbonItem)Call(editor, "CreateInstance", typeof(RibbonToggleButton));
                Assert.NotNull(made.Site);
                Assert.Contains(made, host.Container.Components.Cast<IComponent>());
                Assert.False(string.IsNullOrEmpty(made.Text));
                Assert.Equal(made.Text, Call(editor, "GetDisplayText", made));

                Call(editor, "SetItems", group.Items, new object[] { made });
                Assert.Equal(new RibbonItem[] { made }, group.Items.Cast<RibbonItem>());
            }
        }

        [Fact]
        public void GalleryItemsEditorOffersGalleryItemsOnlyAndNamesUntitledOnesByTheirKind()
        {
            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(Form));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                var gallery = (RibbonGallery)host.CreateComponent(typeof(RibbonGallery));
                var pd = TypeDescriptor.GetProperties(gallery)["Items"];
                var editor = (UITypeEditor)pd.GetEditor(typeof(UITypeEditor));
                Assert.Equal("RibbonGalleryItemCollectionEditor", editor.GetType().Name);
                Open(editor, new EditorContext(host, gallery, pd));

                Assert.Equal(new[] { typeof(RibbonGalleryItem) }, (Type[])Call(editor, "CreateNewItemTypes"));
                var made = (RibbonGalleryItem)Call(editor, "CreateInstance", typeof(RibbonGalleryItem));
                Assert.Contains(made, host.Container.Components.Cast<IComponent>());
                made.Text = "";
                made.Name = "";
                Assert.Equal("GalleryItem", Call(editor, "GetDisplayText", made));
                made.Name = "red";
                Assert.Equal("red [GalleryItem]", Call(editor, "GetDisplayText", made));
                made.Text = "Red";
                Assert.Equal("Red", Call(editor, "GetDisplayText", made));
                Assert.Null(Call(editor, "GetObjectsFromInstance", new object[] { null }));

                Call(editor, "SetItems", gallery.Items, new object[] { made });
                Assert.Same(made, Assert.Single(gallery.Items.Cast<RibbonItem>()));
                Assert.Throws<ArgumentException>(() => gallery.Items.Add(new RibbonButton("Paste")));
            }
        }

        [Fact]
        public void ItemDesignersCarryTheirChildrenAndTheQatFlag()
        {
            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(Form));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                var tab = (RibbonTab)host.CreateComponent(typeof(RibbonTab));
                var group = (RibbonGroup)host.CreateComponent(typeof(RibbonGroup));
                var menu = (RibbonMenu)host.CreateComponent(typeof(RibbonMenu));
                var open = (RibbonButton)host.CreateComponent(typeof(RibbonButton));
                tab.Groups.Add(group);
                group.Items.Add(menu);
                menu.Items.Add(open);
                menu.Items.Add(new RibbonButton("not sited"));

                Assert.Equal(new object[] { group }, ((ComponentDesigner)host.GetDesigner(tab)).AssociatedComponents.Cast<object>());
                Assert.Equal(new object[] { menu }, ((ComponentDesigner)host.GetDesigner(group)).AssociatedComponents.Cast<object>());
                Assert.Equal(new object[] { open }, ((ComponentDesigner)host.GetDesigner(menu)).AssociatedComponents.Cast<object>());

                var flag = TypeDescriptor.GetProperties(open)["CanBeAddedToQat"];
                Assert.True((bool)flag.GetValue(open));
                flag.SetValue(open, false);
                Assert.False((bool)typeof(RibbonItem).GetProperty("CanBeAddedToQat", All).GetValue(open));
                Assert.True(TypeDescriptor.GetProperties(open)["ShowInQat"].DesignTimeOnly);
            }
        }

        /// <summary>The property grid's editor service: a modal editor's form is shown as a dialog.</summary>
        class EditorService : IServiceProvider, IWindowsFormsEditorService
        {
            public object GetService(Type t) => t == typeof(IWindowsFormsEditorService) ? this : null;
            public DialogResult ShowDialog(Form dialog) => dialog.ShowDialog();
            public void DropDownControl(Control control) { }
            public void CloseDropDown() { }
        }

        static System.Collections.Generic.IEnumerable<C1.Framework.Element> Tree(C1.Framework.Element e) =>
            new[] { e }.Concat(e.HasChildren ? e.Children.OfType<C1.Framework.Element>().SelectMany(Tree) : new C1.Framework.Element[0]);

        // a click of the left button on an element of a form's element view
        static void Click(Control parent, Func<C1.Framework.Element, bool> which)
        {
            var view = parent.Controls.OfType<C1.Framework.XView>().Single();
            view.Refresh();
            var r = view.GetBounds(Tree(view.Element).First(which));
            var m = new MouseEventArgs(MouseButtons.Left, 1, r.X + r.Width / 2, r.Y + r.Height / 2, 0);
            foreach (var handler in new[] { "OnMouseDown", "OnMouseUp" })
                typeof(C1.Framework.XView).GetMethod(handler, All).Invoke(view, new object[] { m });
        }

        [Fact]
        public void TheIconSetEditorAddsAnIconPickedInItsIconPicker()
        {
            using (var surface = new DesignSurface())
            using (var editorTimer = new Timer { Interval = 100 })
            using (var pickerTimer = new Timer { Interval = 100 })
            {
                surface.BeginLoad(typeof(Form));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                var paste = (RibbonButton)host.CreateComponent(typeof(RibbonButton));
                var pd = TypeDescriptor.GetProperties(paste)["IconSet"];
                Form Shown(string name) => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().Name == name);
                string picked = null;
                // in the picker: the Font tab, its first icon, OK
                pickerTimer.Tick += (s, e) =>
                {
                    var picker = Shown("IconsPickerForm");
                    if (picker == null) return;
                    pickerTimer.Stop();
                    var panel = picker.Controls[0];
                    Click(panel, el => el.GetType() == typeof(C1.Framework.RadioButtonElement) && ((C1.Framework.ButtonElement)el).Text == "Font");
                    Click(panel, el => el.GetType().Name == "IconButtonElement" && el.Visible);
                    picked = ((C1.Framework.C1Icon)picker.GetType().GetProperty("SelectedC1Icon", All).GetValue(picker))?.Key;
                    ((Button)picker.Controls.Find("btnOk", true).Single()).PerformClick();
                };
                // in the editor: the 16 x 16 placeholder opens the picker; then OK
                editorTimer.Tick += (s, e) =>
                {
                    var dialog = Shown("IconSetEditorForm");
                    if (dialog == null) return;
                    editorTimer.Stop();
                    pickerTimer.Start();
                    Click(dialog.Controls.Find("mainPanel", true).Single(), el => el.GetType().Name == "NewIconView");
                    ((Button)dialog.Controls.Find("btnOk", true).Single()).PerformClick();
                };
                editorTimer.Start();
                var value = ((UITypeEditor)pd.GetEditor(typeof(UITypeEditor))).EditValue(new EditorContext(host, paste, pd), new EditorService(), paste.IconSet);
                Assert.Same(paste.IconSet, value);
                Assert.Equal("Skip Back", picked);
                var icon = Assert.Single(paste.IconSet.Cast<C1.Framework.C1Icon>());
                Assert.Equal("Skip Back", icon.Key);
                Assert.Equal(new Size(16, 16), icon.Size);
            }
        }
    }

    // The ribbon form's layer (C1RibbonForm itself does not load on Mono: its OnDpiChanged override names a Form
    // member Mono lacks). What the form hands on to the ribbon, the key tips it drives, the tab switch of its mouse
    // wheel, the caption buttons' glyphs and the QAT's shortcut numbers are reached as the form calls them.
    public class RibbonFormLayerTests
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        static object Call(object target, string name, params object[] args)
        {
            var type = target as Type ?? target.GetType();
            var m = type.GetMethods(All).First(x => x.Name == name && x.GetParameters().Length == args.Length);
            return m.Invoke(target is Type ? null : target, args);
        }

        static object Get(object target, string name)
        {
            var type = target as Type ?? target.GetType();
            return type.GetProperty(name, All).GetValue(target is Type ? null : target);
        }

        [Fact]
        public void TheFormsStateReachesTheRibbonAndAnMdiActivationKeepsItActive()
        {
            var ribbon = RibbonControlTests.NewRibbon();
            Call(ribbon, "m_bo", null, true, FormWindowState.Normal, FormBorderStyle.Sizable, null, "Report.txt",
                false, true, true, true, false, true, true);
            Assert.Equal("Report.txt", Get(ribbon, "DocumentTitle"));
            Assert.True((bool)Get(ribbon, "FormActive"));
            Assert.Equal(new[] { false, true, true, true, false, true, true }, (bool[])Get(ribbon, "CaptionButtons"));

            typeof(RibbonBase).GetProperty("p_ab", All).SetValue(ribbon, true);
            Call(ribbon, "m_bu", false);
            Assert.True((bool)Get(ribbon, "FormActive"));
            typeof(RibbonBase).GetProperty("p_ab", All).SetValue(ribbon, false);
            Call(ribbon, "m_bu", false);
            Assert.False((bool)Get(ribbon, "FormActive"));

            using (var child = new Form { Text = "Child 1" })
            {
                Call(ribbon, "m_bz", child);
                Assert.Equal("Child 1", Get(ribbon, "MdiChildText"));
                Call(ribbon, "m_ca");
                Assert.Equal("", Get(ribbon, "MdiChildText"));
            }
            Call(ribbon, "m_bp");
            Assert.Null(Get(ribbon, "FormHost"));
        }

        // plays the ribbon form's part for the layer's internal host interface: records the calls
        class FormHostProxy : System.Runtime.Remoting.Proxies.RealProxy
        {
            public readonly System.Collections.Generic.List<string> Calls = new System.Collections.Generic.List<string>();
            public FormHostProxy(Type t) : base(t) { }
            public override System.Runtime.Remoting.Messaging.IMessage Invoke(System.Runtime.Remoting.Messaging.IMessage msg)
            {
                var call = (System.Runtime.Remoting.Messaging.IMethodCallMessage)msg;
                Calls.Add(call.MethodName);
                var ret = ((MethodInfo)call.MethodBase).ReturnType;
                return new System.Runtime.Remoting.Messaging.ReturnMessage(ret == typeof(void) ? null : Activator.CreateInstance(ret), null, 0, null, call);
            }
        }

        [Fact]
        public void MdiChildWindowButtonsFollowTheFormsBoxesAndActOnTheActiveChildThroughTheFormHost()
        {
            var ribbon = RibbonControlTests.NewRibbon();
            var type = typeof(C1Ribbon).Assembly.GetType("RibbonWindowButtons", true);
            var buttons = (C1.Framework.Element)Activator.CreateInstance(type, All, null, new object[] { ribbon }, null);
            Func<C1.Framework.ButtonElement[]> shown = () => buttons.Children.Cast<C1.Framework.ButtonElement>().ToArray();
            using (var form = new Form())
            {
                Call(buttons, "AddWindowButtons", form);
                Assert.Equal(new[] { "Minimize Window", "Restore Window", "Close" }, shown().Select(b => b.ToolTipText));
                form.MinimizeBox = false;
                Call(buttons, "AddWindowButtons", form);
                Assert.Equal(new[] { "Restore Window", "Close" }, shown().Select(b => b.ToolTipText));
                form.ControlBox = false;
                Call(buttons, "AddWindowButtons", form);
                Assert.Empty(shown());
                form.ControlBox = true;
                form.MinimizeBox = true;
                Call(buttons, "AddWindowButtons", form);
            }
            var close = shown()[2];
            var minimize = shown()[0];
            var restore = shown()[1];
            // without a form host a click does nothing
            close.PerformClick();

            var hostType = typeof(C1Ribbon).Assembly.GetType("C1.Win.Ribbon.IRibbonFormHost", true);
            var proxy = new FormHostProxy(hostType);
            Call(ribbon, "m_bo", proxy.GetTransparentProxy(), true, FormWindowState.Maximized, FormBorderStyle.Sizable, null, "Report",
                false, true, true, true, false, true, true);
            proxy.Calls.Clear();
            minimize.PerformClick();
            restore.PerformClick();
            close.PerformClick();
            Assert.Equal(new[] { "twyi", "paun", "eevq" }, proxy.Calls);
        }

        [Fact]
        public void AltAloneShowsTheKeyTipsAndAnotherKeyOrASecondAltDoesNot()
        {
            var ribbon = RibbonControlTests.NewRibbon();
            var tips = Get(ribbon, "p_ac");
            Func<bool> shown = () => (bool)Get(tips, "Shown");

            Assert.False((bool)Call(tips, "bcn"));
            Call(tips, "hxd");
            Assert.True(shown());
            Assert.True((bool)Call(tips, "bcn"));   // a second Alt hides them and is used up
            Assert.False(shown());

            Call(tips, "bcn");
            Call(tips, "dcx");                       // Alt+F: no key tips on the release
            Call(tips, "hxd");
            Assert.False(shown());

            Call(tips, "urh");                       // F10 down, then up
            Call(tips, "srl");
            Assert.True(shown());
            Assert.True((bool)Call(ribbon, "m_bh")); // F10 again: the ribbon uses it to hide them
            Assert.False(shown());
        }

        [Fact]
        public void TheStatusBarsKeyTipsToggleWithAltAndGoWithEscapeOrF10()
        {
            var bar = (C1StatusBar)FormatterServices.GetUninitializedObject(typeof(C1StatusBar));
            Assert.Throws<TargetInvocationException>(() => typeof(C1StatusBar).GetConstructor(Type.EmptyTypes).Invoke(bar, null));
            typeof(C1StatusBar).GetMethod("InitializeStatusBar", All).Invoke(bar, null);
            Func<bool> shown = () => (bool)Get(bar, "p_c");
            var msg = new Message();
            var args = new object[] { msg, Keys.Escape };

            Call(bar, "m_p");
            Assert.True(shown());
            Assert.True((bool)typeof(StatusBarBase).GetMethod("m_u", All).Invoke(bar, args));
            Assert.False(shown());
            Assert.False((bool)typeof(StatusBarBase).GetMethod("m_u", All).Invoke(bar, args)); // nothing to hide: not used
            Call(bar, "m_p");
            Assert.True((bool)Call(bar, "m_t"));
            Assert.False((bool)Call(bar, "m_t"));
        }

        [Fact]
        public void TheMouseWheelOverTheTabsSelectsTheNextVisibleTab()
        {
            var ribbon = RibbonControlTests.NewRibbon();
            var home = ribbon.Tabs.Add("Home");
            var hidden = ribbon.Tabs.Add("Hidden");
            hidden.Visible = false;
            var view = ribbon.Tabs.Add("View");
            ribbon.SelectedTab = home;

            Call(ribbon, "m_bg", true, false);
            Assert.Same(view, ribbon.SelectedTab);
            Call(ribbon, "m_bg", true, false);
            Assert.Same(view, ribbon.SelectedTab);
            Call(ribbon, "m_bg", true, true);
            Assert.Same(home, ribbon.SelectedTab);
            Call(ribbon, "m_bg", false, false);
            Assert.Same(home, ribbon.SelectedTab);
        }

        static Type Renderer => typeof(RibbonBase).Assembly.GetType("C1.Win.Ribbon.PathIconRenderer", true);

        static Bitmap Render(C1.Framework.C1PathIcon icon, int dpi, bool rtl)
        {
            var r = Activator.CreateInstance(Renderer, All, null, new object[] { icon, 96 }, null);
            Renderer.GetProperty("Color", All).SetValue(r, Color.Red);
            Renderer.GetProperty("DeviceDpi", All).SetValue(r, dpi);
            Renderer.GetProperty("RightToLeft", All).SetValue(r, rtl);
            return (Bitmap)Call(r, "GetImage");
        }

        [Fact]
        public void ACaptionButtonGlyphIsDrawnInItsColourAtTheFormsDpi()
        {
            var style = new RibbonStyle();
            var close = style.GlyphSet.CreateIcon(StyleGlyph.CloseButton);
            var image = Render(close, 96, false);
            Assert.Equal(new Size(10, 10), image.Size);
            // the cross: its centre is drawn in the colour, the middle of an edge is not
            Assert.Equal(Color.Red.ToArgb(), image.GetPixel(5, 5).ToArgb() | unchecked((int)0xFF000000));
            Assert.True(image.GetPixel(5, 5).A > 0);
            Assert.Equal(0, image.GetPixel(5, 0).A);
            Assert.Equal(new Size(20, 20), Render(close, 192, false).Size);

            // right to left mirrors the glyph: a left half-square moves to the right
            var half = new C1.Framework.C1PathIcon { Data = "M0,0 H5 V10 H0 Z", Size = new Size(10, 10) };
            Assert.True(Render(half, 96, false).GetPixel(1, 5).A > 0);
            Assert.Equal(0, Render(half, 96, true).GetPixel(1, 5).A);
            Assert.True(Render(half, 96, true).GetPixel(8, 5).A > 0);

            var bad = new C1.Framework.C1PathIcon { Data = "M0,0 L5", Size = new Size(10, 10) };
            var e = Assert.Throws<TargetInvocationException>(() => Render(bad, 96, false));
            Assert.IsType<FormatException>(e.InnerException);
        }

        [Fact]
        public void QatShortcutsCountTheToolbarsButtonsFromOneThenDownFromNineThenLetters()
        {
            var ribbon = RibbonControlTests.NewRibbon();
            var group = ribbon.Tabs.Add("Home").Groups.Add("Edit");
            for (int i = 0; i < 46; i++)
                ribbon.Qat.Items.Add(group.Items.Add("B" + i));
            var util = typeof(RibbonBase).Assembly.GetType("C1.Win.Ribbon.RibbonUtil", true);
            Func<int, string> key = i => (string)Call(util, "GetQatShortcutKey", ribbon.Qat.Items[i]);
            Assert.Equal("1", key(0));
            Assert.Equal("9", key(8));
            Assert.Equal("09", key(9));
            Assert.Equal("01", key(17));
            Assert.Equal("0A", key(18));
            Assert.Equal("0Z", key(43));
            Assert.Equal("", key(44));
        }

        [Fact]
        public void ThemeColoursAreTakenByTheirStyleNamesAndARefreshDropsThem()
        {
            var style = new RibbonStyle();
            int changes = 0;
            style.StyleChanged += (s, e) => changes++;
            var holder = Activator.CreateInstance(typeof(RibbonBase).Assembly.GetType("C1.Win.Ribbon.ThemeHolder", true), All, null,
                new object[] { new ThemeColors { FormTextActiveColor = Color.Teal } }, null);
            style.BeginUpdate();
            Call(typeof(RibbonBase).Assembly.GetType("C1.Win.Ribbon.ThemeApplier", true), "m_a", style, holder);
            style.EndUpdate();
            Assert.Equal(Color.Teal, style.ColorSet[StyleColor.FormTextActiveColor]);
            Assert.Equal(1, changes);

            style.Update(ThemeColor.Green, ThemeLightness.Black);
            Assert.Equal(2, changes);
            Call(style, "Refresh", ThemeColor.Green, ThemeLightness.Black, false);
            Assert.NotEqual(Color.Teal, style.ColorSet[StyleColor.FormTextActiveColor]);
            Assert.Equal(ThemeLightness.Black, Get(style, "p_b"));
        }

        public class ThemeColors
        {
            public Color FormTextActiveColor { get; set; }
            public Color NotAStyleColor { get; set; } = Color.Pink;
        }
    }

    // The QAT items editor: the toolbar's Items property opens QatItemsEditorForm (a modal dialog, answered here by a
    // timer): the ribbon's items stand in its tree, those already on the toolbar are listed and greyed, a picked item
    // is added, and OK puts copies of the listed items on the toolbar in the list's order.
    public class QatItemsEditorTests
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        class Context : ITypeDescriptorContext
        {
            public Context(object instance) { Instance = instance; }
            public IContainer Container => null;
            public object Instance { get; }
            public PropertyDescriptor PropertyDescriptor => null;
            public void OnComponentChanged() { }
            public bool OnComponentChanging() => true;
            public object GetService(Type t) => null;
        }

        static TreeNode Find(TreeNodeCollection nodes, string text)
        {
            foreach (TreeNode n in nodes)
            {
                if (n.Text.StartsWith(text + " [")) return n;
                var found = Find(n.Nodes, text);
                if (found != null) return found;
            }
            return null;
        }

        static T Field<T>(object o, string name) => (T)o.GetType().GetField(name, All).GetValue(o);

        [Fact]
        public void ThePickedItemJoinsTheToolbarAfterTheOnesAlreadyOnIt()
        {
            var ribbon = RibbonControlTests.NewRibbon();
            var group = ribbon.Tabs.Add("Home").Groups.Add("Clipboard");
            var paste = group.Items.Add("Paste");
            paste.Name = "paste";
            var cut = group.Items.Add("Cut");
            cut.Name = "cut";
            ribbon.Qat.Items.Add(paste);

            var editor = (UITypeEditor)TypeDescriptor.GetProperties(ribbon.Qat)["Items"].GetEditor(typeof(UITypeEditor));
            Assert.Equal("QatItemsUITypeEditor", editor.GetType().Name);
            Assert.Equal(UITypeEditorEditStyle.Modal, editor.GetEditStyle(null));

            string[] listed = null;
            bool pasteGreyed = false;
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                var dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "QatItemsEditorForm");
                if (dialog == null || !dialog.Visible) return;
                timer.Stop();
                var tree = Field<TreeView>(dialog, "treeView1");
                var list = Field<ListBox>(dialog, "listBox1");
                pasteGreyed = Find(tree.Nodes, "paste").ForeColor == SystemColors.GrayText;
                tree.SelectedNode = Find(tree.Nodes, "cut");
                Field<Button>(dialog, "btnAddExisting").PerformClick();
                Field<Button>(dialog, "btnAddExisting").PerformClick(); // a second add of the same item is refused
                listed = list.Items.Cast<object>().Select(x => x.ToString()).ToArray();
                Field<Button>(dialog, "btnOK").PerformClick();
            };
            timer.Start();
            editor.EditValue(new Context(ribbon.Qat), new ServiceContainer(), ribbon.Qat.Items);
            timer.Dispose();

            Assert.True(pasteGreyed);
            Assert.Equal(new[] { "paste [RibbonButton]", "cut [RibbonButton]" }, listed);
            Assert.Equal(new[] { "Paste", "Cut" }, ribbon.Qat.Items.Cast<RibbonItem>().Select(i => i.Text));
            int clicks = 0;
            cut.Click += (s, e) => clicks++;
            ribbon.Qat.Items[1].PerformClick();
            Assert.Equal(1, clicks);
        }
    }
    // The design hub (ServiceHolder) over a ribbon on a design surface, and a floatie form of the designer editing
    // an item through it. Mono's DesignSurface lacks several services the hub asks for; the test adds them as the
    // designer host would (BehaviorService and DesignerActionUIService are made through their non-public
    // constructors, as the host makes them).
    public class RibbonDesignHubTests
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly Assembly Ribbon = typeof(C1Ribbon).Assembly;

        class EventService : IDesignerEventService
        {
            public IDesignerHost ActiveDesigner { get; set; }
            public DesignerCollection Designers => new DesignerCollection(new IDesignerHost[] { ActiveDesigner });
            public event ActiveDesignerEventHandler ActiveDesignerChanged { add { } remove { } }
            public event DesignerEventHandler DesignerCreated { add { } remove { } }
            public event DesignerEventHandler DesignerDisposed { add { } remove { } }
            public event EventHandler SelectionChanged { add { } remove { } }
        }

        class SerializationService : System.ComponentModel.Design.Serialization.IDesignerSerializationService
        {
            public ICollection Deserialize(object serializationData) => new object[0];
            public object Serialize(ICollection objects) => null;
        }

        class BindingService : IEventBindingService
        {
            public string CreateUniqueMethodName(IComponent component, EventDescriptor e) => component.Site.Name + "_" + e.Name;
            public ICollection GetCompatibleMethods(EventDescriptor e) => new string[0];
            public EventDescriptor GetEvent(PropertyDescriptor property) => null;
            public PropertyDescriptorCollection GetEventProperties(EventDescriptorCollection events) => PropertyDescriptorCollection.Empty;
            public PropertyDescriptor GetEventProperty(EventDescriptor e) => null;
            public bool ShowCode() => false;
            public bool ShowCode(int lineNumber) => false;
            public bool ShowCode(IComponent component, EventDescriptor e) => false;
        }

        /// <summary>
        /// The ribbon's site on the surface, answering too the services Mono's surface lacks. (They are kept out of
        /// the surface's container: Mono's BehaviorService does not implement Dispose, which the container calls.)
        /// </summary>
        class HostSite : ISite
        {
            readonly ISite _site;
            readonly System.Collections.Generic.Dictionary<Type, object> _services = new System.Collections.Generic.Dictionary<Type, object>();
            public HostSite(ISite site, IDesignerHost host)
            {
                _site = site;
                _services[typeof(IMenuCommandService)] = new MenuCommandService(host);
                _services[typeof(System.Windows.Forms.Design.Behavior.BehaviorService)] = Activator.CreateInstance(typeof(System.Windows.Forms.Design.Behavior.BehaviorService), true);
                _services[typeof(DesignerActionUIService)] = Activator.CreateInstance(typeof(DesignerActionUIService), true);
                // Mono's DesignerActionService constructor is not implemented: the hub only holds the service
                _services[typeof(DesignerActionService)] = FormatterServices.GetUninitializedObject(typeof(DesignerActionService));
                _services[typeof(IDesignerEventService)] = new EventService { ActiveDesigner = host };
                _services[typeof(System.ComponentModel.Design.Serialization.IDesignerSerializationService)] = new SerializationService();
                _services[typeof(IEventBindingService)] = new BindingService();
            }
            public IComponent Component => _site.Component;
            public IContainer Container => _site.Container;
            public bool DesignMode => _site.DesignMode;
            public string Name { get => _site.Name; set => _site.Name = value; }
            public object GetService(Type t) => _site.GetService(t) ?? (_services.TryGetValue(t, out var o) ? o : null);
        }

        static void AddHostServices(Component c, IDesignerHost host) => c.Site = new HostSite(c.Site, host);

        static object CreateHub(C1Ribbon ribbon) =>
            Ribbon.GetType("C1.Win.Ribbon.Design.ServiceHolder").GetMethod("CreateInstance", All).Invoke(null, new object[] { ribbon, null });

        [Fact]
        public void TextFloatieFormEditsAnItemThroughTheHubAndTheChangeService()
        {
            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(Form));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                var ribbon = RibbonControlTests.NewRibbon();
                host.Container.Add(ribbon, "c1Ribbon1");
                AddHostServices(ribbon, host);
                var tab = new RibbonTab("Home");
                var group = new RibbonGroup { Text = "Clipboard" };
                var paste = new RibbonButton("Paste");
                ribbon.Tabs.Add(tab);
                tab.Groups.Add(group);
                group.Items.Add(paste);
                host.Container.Add(paste, "pasteButton");

                var hub = CreateHub(ribbon);
                Assert.NotNull(hub);
                Assert.Same(ribbon, hub.GetType().GetProperty("XView", All).GetValue(hub));

                var changed = new System.Collections.Generic.List<string>();
                var cs = (IComponentChangeService)host.GetService(typeof(IComponentChangeService));
                cs.ComponentChanged += (s, e) => { if (e.Component == paste) changed.Add(e.Member.Name); };

                var form = (Form)Activator.CreateInstance(Ribbon.GetType("C1.Win.Ribbon.Design.TextFloatieForm"), All, null, new object[] { paste }, null);
                try
                {
                    form.GetType().GetMethod("InitFloatieForm", All).Invoke(form, new[] { hub });
                    TextBox Box(string name) => (TextBox)form.GetType().GetField(name, All).GetValue(form);
                    Assert.Equal("Paste", Box("txtItemText").Text);
                    Assert.Equal("", Box("txtItemDescription").Text);

                    Box("txtItemText").Text = "Paste Special";
                    Box("txtItemDescription").Text = "Choose the format";
                    Box("txtItemToolTip").Text = "Paste with options";
                    // Enter in a text box commits the three values
                    var enter = new KeyPressEventArgs('\r');
                    form.GetType().GetMethod("txtItem_KeyPress", All).Invoke(form, new object[] { Box("txtItemText"), enter });
                    Assert.True(enter.Handled);
                }
                finally
                {
                    form.Dispose();
                }

                Assert.Equal("Paste Special", paste.Text);
                Assert.Equal("Choose the format", paste.Description);
                Assert.Equal("Paste with options", paste.ToolTip);
                Assert.Equal(new[] { "Description", "Text", "ToolTip" }, changed);
            }
        }

        [Fact]
        public void TopToolBarFloatieAddsAButtonInOneTransactionThroughTheChangeService()
        {
            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(Form));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                var ribbon = RibbonControlTests.NewRibbon();
                host.Container.Add(ribbon, "c1Ribbon1");
                AddHostServices(ribbon, host);
                var hub = CreateHub(ribbon);
                var bar = ribbon.TopToolBar;

                var events = new System.Collections.Generic.List<string>();
                var cs = (IComponentChangeService)host.GetService(typeof(IComponentChangeService));
                cs.ComponentChanging += (s, e) => { if (e.Component == bar) events.Add("changing " + e.Member.Name); };
                cs.ComponentChanged += (s, e) => { if (e.Component == bar) events.Add("changed " + e.Member.Name); };
                host.TransactionClosed += (s, e) => events.Add("transaction " + (e.TransactionCommitted ? "committed" : "cancelled"));

                var ownerType = Ribbon.GetType("C1.Win.Ribbon.Design.TopToolBarFloatieOwner");
                var owner = Activator.CreateInstance(ownerType, All, null, new object[] { bar }, null);
                ownerType.GetMethod("InitFloatie", All).Invoke(owner, new[] { hub });
                try
                {
                    // the floatie's actions menu: Add Button
                    ownerType.GetMethod("addButtonMenuItem_Click", All).Invoke(owner, new object[] { null, EventArgs.Empty });
                }
                finally
                {
                    ((IDisposable)owner).Dispose();
                }

                var added = Assert.IsType<RibbonButton>(Assert.Single(bar.Items.Cast<RibbonItem>()));
                Assert.Equal("Button", added.Text);
                Assert.Equal(new[] { "changing Items", "changed Items", "transaction committed" }, events);
            }
        }

        [Fact]
        public void ToggleButtonEditorFormPressesTheButtonAndNamesItsToggleGroupThroughTheOtherHub()
        {
            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(Form));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                var ribbon = RibbonControlTests.NewRibbon();
                host.Container.Add(ribbon, "c1Ribbon1");
                AddHostServices(ribbon, host);
                var group = ribbon.Tabs.Add("Home").Groups.Add("Font");
                var bold = new RibbonToggleButton { Text = "Bold" };
                group.Items.Add(bold);
                host.Container.Add(bold, "boldButton");
                var changed = new System.Collections.Generic.List<string>();
                var cs = (IComponentChangeService)host.GetService(typeof(IComponentChangeService));
                cs.ComponentChanged += (s, e) => { if (e.Component == bold) changed.Add(e.Member.Name + "=" + e.NewValue); };

                // the version of the hub the control designers of src/ use (RibbonDesignSupport)
                var support = Ribbon.GetType("RibbonDesignSupport").GetMethod("Create", All).Invoke(null, new object[] { ribbon, null });
                Assert.NotNull(support);
                var form = (Form)Activator.CreateInstance(Ribbon.GetType("ToggleButtonEditorForm"), All, null, new object[] { bold }, null);
                try
                {
                    form.GetType().GetMethod("AttachHost", All).Invoke(form, new[] { support });
                    T Field<T>(string name) => (T)form.GetType().GetField(name, All).GetValue(form);
                    Assert.False(Field<CheckBox>("chkPressed").Checked);
                    Assert.True(Field<TextBox>("txtToggleGroupName").Enabled);

                    Field<CheckBox>("chkPressed").Checked = true;
                    Field<TextBox>("txtToggleGroupName").Text = "style";
                    form.GetType().GetMethod("txtToggleGroupName_KeyPress", All).Invoke(form, new object[] { null, new KeyPressEventArgs('\r') });
                }
                finally
                {
                    form.Dispose();
                }
                Assert.True(bold.Pressed);
                Assert.Equal("style", bold.ToggleGroupName);
                Assert.Equal(new[] { "Pressed=True", "ToggleGroupName=style" }, changed);
            }
        }

        [Fact]
        public void RadioButtonFloatieFormPressesTheButtonReleasingItsGroupAndRenamesTheGroupOnEnter()
        {
            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(Form));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                var ribbon = RibbonControlTests.NewRibbon();
                host.Container.Add(ribbon, "c1Ribbon1");
                AddHostServices(ribbon, host);
                var group = ribbon.Tabs.Add("Home").Groups.Add("View");
                var list = new RibbonRadioButton { Text = "List", ToggleGroupName = "view", Pressed = true };
                var grid = new RibbonRadioButton { Text = "Grid", ToggleGroupName = "view" };
                var wrap = new RibbonRadioButton { Text = "Wrap", ToggleGroupName = "text", Pressed = true };
                group.Items.Add(list);
                group.Items.Add(grid);
                group.Items.Add(wrap);
                host.Container.Add(grid, "gridButton");
                var changed = new System.Collections.Generic.List<string>();
                var cs = (IComponentChangeService)host.GetService(typeof(IComponentChangeService));
                cs.ComponentChanged += (s, e) => { if (e.Component == grid) changed.Add(e.Member.Name + "=" + e.NewValue); };

                var support = Ribbon.GetType("RibbonDesignSupport").GetMethod("Create", All).Invoke(null, new object[] { ribbon, null });
                var form = (Form)Activator.CreateInstance(Ribbon.GetType("RadioButtonFloatieForm"), All, null, new object[] { grid }, null);
                try
                {
                    form.GetType().GetMethod("AttachHost", All).Invoke(form, new[] { support });
                    T Field<T>(string name) => (T)form.GetType().GetField(name, All).GetValue(form);
                    Assert.Equal("view", Field<TextBox>("txtToggleGroupName").Text);
                    Assert.False(Field<CheckBox>("chkPressed").Checked);
                    Assert.True(Field<CheckBox>("chkEnabled").Checked);

                    Field<CheckBox>("chkPressed").Checked = true;
                    Assert.True(grid.Pressed);
                    Assert.False(list.Pressed);
                    Assert.True(wrap.Pressed);

                    Field<TextBox>("txtToggleGroupName").Text = "layout";
                    Assert.Equal("view", grid.ToggleGroupName);
                    form.GetType().GetMethod("OnSubPropertyKeyPress", All).Invoke(form, new object[] { null, new KeyPressEventArgs('\r') });
                    Assert.Equal("layout", grid.ToggleGroupName);
                    // a second Enter without an edit writes nothing
                    form.GetType().GetMethod("OnSubPropertyKeyPress", All).Invoke(form, new object[] { null, new KeyPressEventArgs('\r') });
                }
                finally
                {
                    form.Dispose();
                }
                Assert.Equal(new[] { "Pressed=True", "ToggleGroupName=layout" }, changed);
            }
        }

        [Fact]
        public void ComboMiscFloatieFormsSetTheDropDownStyleAndAlignmentAndLeaveATextBoxsStyleAlone()
        {
            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(Form));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                var ribbon = RibbonControlTests.NewRibbon();
                host.Container.Add(ribbon, "c1Ribbon1");
                AddHostServices(ribbon, host);
                var group = ribbon.Tabs.Add("Home").Groups.Add("Font");
                var combo = new RibbonComboBox { MaxLength = 40 };
                var box = new RibbonTextBox();
                group.Items.Add(combo);
                group.Items.Add(box);
                host.Container.Add(combo, "fontCombo");
                host.Container.Add(box, "sizeBox");
                var changed = new System.Collections.Generic.List<string>();
                var cs = (IComponentChangeService)host.GetService(typeof(IComponentChangeService));
                cs.ComponentChanged += (s, e) => changed.Add(((IComponent)e.Component).Site.Name + "." + e.Member.Name + "=" + e.NewValue);

                // the ServiceHolder hub's form on the combo box: its values are read, then Editable and the alignment set
                var form = (Form)Activator.CreateInstance(Ribbon.GetType("C1.Win.Ribbon.Design.ComboEditMiscFloatieForm"), All, null, new object[] { combo }, null);
                try
                {
                    form.GetType().GetMethod("InitFloatieForm", All).Invoke(form, new[] { CreateHub(ribbon) });
                    T Field<T>(string name) => (T)form.GetType().GetField(name, All).GetValue(form);
                    Assert.True(Field<CheckBox>("chkEditable").Checked);
                    Assert.Equal(40m, Field<NumericUpDown>("numMaxLength").Value);
                    Assert.Equal(0, Field<ComboBox>("cbAlignment").SelectedIndex);
                    Field<CheckBox>("chkEditable").Checked = false;
                    Field<ComboBox>("cbAlignment").SelectedIndex = 1;
                }
                finally
                {
                    form.Dispose();
                }
                Assert.Equal(RibbonComboBoxStyle.DropDownList, combo.DropDownStyle);
                Assert.Equal(HorizontalAlignment.Right, combo.TextAlign);

                // the other hub's form on a text box: no drop-down style to edit, the other values are
                var support = Ribbon.GetType("RibbonDesignSupport").GetMethod("Create", All).Invoke(null, new object[] { ribbon, null });
                var floatie = (Form)Activator.CreateInstance(Ribbon.GetType("ComboEditMiscFloatie"), All, null, new object[] { box }, null);
                try
                {
                    floatie.GetType().GetMethod("AttachHost", All).Invoke(floatie, new[] { support });
                    T Field<T>(string name) => (T)floatie.GetType().GetField(name, All).GetValue(floatie);
                    Assert.Null(floatie.GetType().GetField("_dropDownStyleProperty", All).GetValue(floatie));
                    Field<CheckBox>("_chkEditable").Checked = false;
                    Field<NumericUpDown>("_numMaxLength").Value = 12;
                }
                finally
                {
                    floatie.Dispose();
                }
                Assert.Equal(12, box.MaxLength);
                Assert.Equal(new[] { "fontCombo.DropDownStyle=DropDownList", "fontCombo.TextAlign=Right", "sizeBox.MaxLength=12" }, changed);
            }
        }

        [Fact]
        public void QatFloatieOfTheOtherHubAddsAComboBoxInOneTransactionAndItsSettingsFormDisablesTheQat()
        {
            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(Form));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                var ribbon = RibbonControlTests.NewRibbon();
                host.Container.Add(ribbon, "c1Ribbon1");
                AddHostServices(ribbon, host);
                var qat = ribbon.Qat;
                var support = Ribbon.GetType("RibbonDesignSupport").GetMethod("Create", All).Invoke(null, new object[] { ribbon, null });
                var events = new System.Collections.Generic.List<string>();
                var cs = (IComponentChangeService)host.GetService(typeof(IComponentChangeService));
                cs.ComponentChanged += (s, e) => { if (e.Component == qat) events.Add("changed " + e.Member.Name + "=" + e.NewValue); };
                host.TransactionClosed += (s, e) => events.Add("transaction " + (e.TransactionCommitted ? "committed" : "cancelled"));

                var ownerType = Ribbon.GetType("QatAddItemFloatie");
                var owner = Activator.CreateInstance(ownerType, All, null, new object[] { qat }, null);
                try
                {
                    ownerType.GetMethod("Attach", All).Invoke(owner, new[] { support });
                    ownerType.GetMethod("AddComboBox", All).Invoke(owner, new object[] { null, EventArgs.Empty });
                }
                finally
                {
                    ((IDisposable)owner).Dispose();
                }
                Assert.IsType<RibbonComboBox>(Assert.Single(qat.Items.Cast<RibbonItem>()));
                Assert.Equal(new[] { "transaction committed" }, events);

                // the toolbar's settings form (its misc button shows it)
                var form = (Form)Activator.CreateInstance(Ribbon.GetType("QatFloatieInfo"), All, null, new object[] { qat }, null);
                try
                {
                    form.GetType().GetMethod("AttachHost", All).Invoke(form, new[] { support });
                    var enabled = ((CheckBox[])form.GetType().BaseType.GetField("_boxes", All).GetValue(form))[0];
                    Assert.True(enabled.Checked);
                    enabled.Checked = false;
                }
                finally
                {
                    form.Dispose();
                }
                Assert.False(qat.Enabled);
            }
        }

        [Fact]
        public void SettingsFormResetLinkShowsWhileASettingDiffersAndPutsThemAllBack()
        {
            var ribbon = RibbonControlTests.NewRibbon();
            var button = new RibbonButton();
            var support = Ribbon.GetType("RibbonDesignSupport").GetMethod("Create", All).Invoke(null, new object[] { ribbon, null });
            var form = (Form)Activator.CreateInstance(Ribbon.GetType("FloatieTarget"), All, null, new object[] { button }, null);
            try
            {
                var attach = form.GetType().GetMethod("AttachHost", All);
                var link = (LinkLabel)form.GetType().BaseType.BaseType.GetField("resetLink", All).GetValue(form);
                attach.Invoke(form, new[] { support });
                Assert.False(link.Enabled); // every setting at its default

                button.Visible = false;
                form.GetType().GetMethod("RefreshState", All).Invoke(form, null);
                Assert.True(link.Enabled);

                button.Enabled = false;
                form.GetType().GetMethod("OnResetLinkClicked", All).Invoke(form, new object[] { link, null });
                Assert.True(button.Enabled);
                Assert.True(button.Visible);
                Assert.False(link.Enabled);
            }
            finally
            {
                form.Dispose();
            }
        }

        [Fact]
        public void ElementsTreeListsTheTabsAndItemsAndHidesAnUncheckedItemThroughItsProperty()
        {
            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(Form));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                var ribbon = RibbonControlTests.NewRibbon();
                host.Container.Add(ribbon, "c1Ribbon1");
                AddHostServices(ribbon, host);
                ribbon.Tabs.Add("Home").Groups.Add("Clipboard").Items.Add(new RibbonButton("Paste"));
                var zoom = new RibbonButton("Zoom");
                ribbon.Tabs.Add("View").Groups.Add("Zoom").Items.Add(zoom);
                host.Container.Add(zoom, "zoomButton");
                var changed = new System.Collections.Generic.List<string>();
                var cs = (IComponentChangeService)host.GetService(typeof(IComponentChangeService));
                cs.ComponentChanged += (s, e) => { if (e.Component == zoom) changed.Add(e.Member.Name + "=" + e.NewValue); };
                var support = Ribbon.GetType("RibbonDesignSupport").GetMethod("Create", All).Invoke(null, new object[] { ribbon, null });

                var form = (Form)Activator.CreateInstance(Ribbon.GetType("ElementsTreeForm"), All, null, new object[] { ribbon }, null);
                try
                {
                    form.GetType().GetMethod("AttachHost", All).Invoke(form, new[] { support });
                    var tree = (TreeView)form.GetType().GetField("elementsTree", All).GetValue(form);
                    TreeNode Find(TreeNodeCollection nodes, object tag)
                    {
                        foreach (TreeNode n in nodes)
                            if (n.Tag == tag || Find(n.Nodes, tag) != null)
                                return n.Tag == tag ? n : Find(n.Nodes, tag);
                        return null;
                    }
                    var node = Find(tree.Nodes, zoom);
                    Assert.NotNull(Find(tree.Nodes, ribbon.Tabs[0]));
                    Assert.True(node.Checked);
                    node.Checked = false;
                    form.GetType().GetMethod("ProcessCheck", All).Invoke(form, new object[] { node });
                }
                finally
                {
                    form.Dispose();
                }
                Assert.False(zoom.Visible);
                Assert.Equal(new[] { "Visible=False" }, changed);
            }
        }

        [Fact]
        public void GroupFloatieAddsAndRemovesTheLauncherThroughTheChangeServiceAndSwapsItsButtons()
        {
            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(Form));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                var ribbon = RibbonControlTests.NewRibbon();
                host.Container.Add(ribbon, "c1Ribbon1");
                AddHostServices(ribbon, host);
                var group = ribbon.Tabs.Add("Home").Groups.Add("Font");
                host.Container.Add(group, "fontGroup");
                var hub = CreateHub(ribbon);
                var changed = new System.Collections.Generic.List<string>();
                var cs = (IComponentChangeService)host.GetService(typeof(IComponentChangeService));
                cs.ComponentChanged += (s, e) => { if (e.Component == group) changed.Add(e.Member.Name + "=" + e.NewValue); };

                var ownerType = Ribbon.GetType("C1.Win.Ribbon.Design.GroupFloatieOwner");
                var owner = Activator.CreateInstance(ownerType, All, null, new object[] { group }, null);
                ownerType.GetMethod("InitFloatie", All).Invoke(owner, new[] { hub });
                try
                {
                    var baseType = ownerType.BaseType;
                    ToolStripButton Button(string name) => (ToolStripButton)baseType.GetField(name, All).GetValue(owner);
                    baseType.GetMethod("OnAddLauncherButtonClick", All).Invoke(owner, new object[] { null, EventArgs.Empty });
                    Assert.True(group.HasLauncherButton);
                    Assert.False(Button("_addLauncher").Available);
                    Assert.True(Button("_removeLauncher").Available);
                    baseType.GetMethod("OnRemoveLauncherButtonClick", All).Invoke(owner, new object[] { null, EventArgs.Empty });
                    Assert.False(group.HasLauncherButton);
                    Assert.True(Button("_addLauncher").Available);
                }
                finally
                {
                    ((IDisposable)owner).Dispose();
                }
                Assert.Equal(new[] { "HasLauncherButton=True", "HasLauncherButton=False" }, changed);
            }
        }

        [Fact]
        public void TrackBarFloatieFormShowsAndSetsItsSettingsThroughTheChangeService()
        {
            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(Form));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                var ribbon = RibbonControlTests.NewRibbon();
                host.Container.Add(ribbon, "c1Ribbon1");
                AddHostServices(ribbon, host);
                var bar = new RibbonTrackBar();
                ribbon.Tabs.Add("View").Groups.Add("Zoom").Items.Add(bar);
                host.Container.Add(bar, "zoomBar");
                var hub = CreateHub(ribbon);
                var changed = new System.Collections.Generic.List<string>();
                var cs = (IComponentChangeService)host.GetService(typeof(IComponentChangeService));
                cs.ComponentChanged += (s, e) => { if (e.Component == bar) changed.Add(e.Member.Name + "=" + e.NewValue); };

                var form = (Form)Activator.CreateInstance(Ribbon.GetType("C1.Win.Ribbon.Design.TrackBarFloatieForm"), All, null, new object[] { bar }, null);
                try
                {
                    form.GetType().GetMethod("InitFloatieForm", All).Invoke(form, new[] { hub });
                    var box = (NumericUpDown)form.GetType().GetProperty("Item", All).GetValue(form, new object[] { "TickFrequency" });
                    Assert.Equal(1, (int)box.Value);
                    box.Value = 5;
                    Assert.Equal(5, bar.TickFrequency);
                    Assert.Contains("TickFrequency=5", changed);
                }
                finally
                {
                    form.Dispose();
                }
            }
        }

        // the src/ hub's item floatie (RibbonItemDesigner) and the separator's, which wires its toolbar buttons to the
        // base's handlers: add puts the item on the QAT in a committed transaction and swaps the buttons, remove takes
        // it off again
        [Fact]
        public void ItemFloatiesOfTheOtherHubAddTheirItemToTheQatAndRemoveItInTransactions()
        {
            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(Form));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                var ribbon = RibbonControlTests.NewRibbon();
                host.Container.Add(ribbon, "c1Ribbon1");
                AddHostServices(ribbon, host);
                var group = ribbon.Tabs.Add("Home").Groups.Add("Clipboard");
                var paste = new RibbonButton { Text = "Paste" };
                var separator = new RibbonSeparator();
                group.Items.Add(paste);
                group.Items.Add(separator);
                host.Container.Add(paste, "pasteButton");
                host.Container.Add(separator, "separator1");
                var support = Ribbon.GetType("RibbonDesignSupport").GetMethod("Create", All).Invoke(null, new object[] { ribbon, null });
                var transactions = new System.Collections.Generic.List<bool>();
                host.TransactionClosed += (s, e) => transactions.Add(e.TransactionCommitted);

                foreach (var (typeName, item) in new (string, RibbonItem)[] { ("RibbonItemDesigner", paste), ("RibbonSeparatorFloatie", separator) })
                {
                    var ownerType = Ribbon.GetType(typeName);
                    var owner = Activator.CreateInstance(ownerType, All, null, new object[] { item }, null);
                    try
                    {
                        ownerType.GetMethod("Attach", All).Invoke(owner, new[] { support });
                        ownerType.GetMethod("CreateFloatie", All).Invoke(owner, null);
                        ToolStripButton Button(string name) => (ToolStripButton)typeof(C1Ribbon).Assembly.GetType("RibbonItemDesigner").GetField(name, All).GetValue(owner);
                        Button("addToQatButton").PerformClick();
                        Assert.True(ribbon.Qat.Items.Contains(item));
                        Assert.False(Button("addToQatButton").Visible);
                        Button("removeFromQatButton").PerformClick();
                        Assert.False(ribbon.Qat.Items.Contains(item));
                    }
                    finally
                    {
                        ((IDisposable)owner).Dispose();
                    }
                }
                Assert.Equal(new[] { true, true, true, true }, transactions);
            }
        }

        // the src/ hub's drop target of a group's items: a new item goes where the floatie was opened, after the items
        // that stand above that point in its column (or left of it), in the change service's notifications
        [Fact]
        public void GroupDropTargetInsertsANewItemAfterTheItemsAboveOrLeftOfTheFloatiesPoint()
        {
            using (var form = new Form { Width = 600, Height = 300 })
            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(Form));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                var ribbon = RibbonControlTests.NewRibbon();
                host.Container.Add(ribbon, "c1Ribbon1");
                AddHostServices(ribbon, host);
                var group = ribbon.Tabs.Add("Home").Groups.Add("Clipboard");
                var paste = group.Items.Add("Paste");
                var cut = group.Items.Add("Cut");
                form.Controls.Add(ribbon);
                form.Show();
                var changed = new System.Collections.Generic.List<string>();
                var cs = (IComponentChangeService)host.GetService(typeof(IComponentChangeService));
                cs.ComponentChanged += (s, e) => { if (e.Component == group) changed.Add(e.Member.Name); };
                var support = Ribbon.GetType("RibbonDesignSupport").GetMethod("Create", All).Invoke(null, new object[] { ribbon, null });
                var ownerType = Ribbon.GetType("GroupCursorDropTarget");
                var owner = Activator.CreateInstance(ownerType, All, null, new object[] { group }, null);
                var copy = new RibbonButton { Text = "Copy" };
                var painter = new RibbonButton { Text = "Format Painter" };
                Rectangle BoundsOf(RibbonItem item)
                {
                    var el = typeof(RibbonItem).GetProperty("XRibbonElement", All).GetValue(item);
                    return (Rectangle)el.GetType().GetProperty("ClientBounds", All).GetValue(el);
                }
                bool InsertAt(Point client, RibbonItem item)
                {
                    ownerType.GetField("point", All).SetValue(owner, ribbon.PointToScreen(client));
                    return (bool)ownerType.GetMethod("TryInsertItem", All).Invoke(owner, new object[] { item });
                }
                try
                {
                    ownerType.GetMethod("Attach", All).Invoke(owner, new[] { support });
                    Rectangle c = BoundsOf(cut);
                    Assert.True(BoundsOf(paste).Bottom <= c.Top);   // one column: Paste above Cut

                    // in Cut's place: below Paste, before Cut
                    Assert.True(InsertAt(new Point(c.X + 2, c.Y + 2), copy));
                    // right of every item: at the end
                    int right = group.Items.Cast<RibbonItem>().Max(i => BoundsOf(i).Right);
                    Assert.True(InsertAt(new Point(right + 4, c.Y + 2), painter));
                }
                finally
                {
                    ((IDisposable)owner).Dispose();
                }
                Assert.Equal(new RibbonItem[] { paste, copy, cut, painter }, group.Items.Cast<RibbonItem>());
                Assert.Equal(new[] { "Items", "Items" }, changed);
            }
        }

        // the src/ hub's floatie of the top tool bar (RibbonTopToolBarDesigner): its add commands put a new item of
        // their kind on the tool bar in one committed transaction
        [Fact]
        public void TopToolBarFloatieOfTheOtherHubAddsItsItemKindsInCommittedTransactions()
        {
            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(Form));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                var ribbon = RibbonControlTests.NewRibbon();
                host.Container.Add(ribbon, "c1Ribbon1");
                AddHostServices(ribbon, host);
                var support = Ribbon.GetType("RibbonDesignSupport").GetMethod("Create", All).Invoke(null, new object[] { ribbon, null });
                var transactions = new System.Collections.Generic.List<bool>();
                host.TransactionClosed += (s, e) => transactions.Add(e.TransactionCommitted);

                var ownerType = Ribbon.GetType("C1.Win.Ribbon.Designer.RibbonTopToolBarDesigner");
                var owner = Activator.CreateInstance(ownerType, All, null, new object[] { ribbon.TopToolBar }, null);
                try
                {
                    ownerType.GetMethod("Attach", All).Invoke(owner, new[] { support });
                    ownerType.GetMethod("CreateFloatie", All).Invoke(owner, null);
                    ownerType.GetMethod("OnAddButton", All).Invoke(owner, new object[] { null, EventArgs.Empty });
                    ownerType.GetMethod("OnAddCheckBox", All).Invoke(owner, new object[] { null, EventArgs.Empty });
                }
                finally
                {
                    ((IDisposable)owner).Dispose();
                }
                Assert.Equal(new[] { typeof(RibbonButton), typeof(RibbonCheckBox) }, ribbon.TopToolBar.Items.Cast<RibbonItem>().Select(i => i.GetType()));
                Assert.Equal(new[] { true, true }, transactions);
            }
        }

        // the image floatie form of the hub (527's ButtonImageFloatieForm): it shows the item's own large image with
        // "None" selected, and choosing "None" takes the large icon out of the item's icon set through the change
        // service, leaving the small one
        [Fact]
        public void ImageFloatieFormShowsTheItemsImageAndNoneRemovesOnlyTheLargeIcon()
        {
            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(Form));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                var ribbon = RibbonControlTests.NewRibbon();
                host.Container.Add(ribbon, "c1Ribbon1");
                AddHostServices(ribbon, host);
                var paste = new RibbonButton { Text = "Paste" };
                ribbon.Tabs.Add("Home").Groups.Add("Clipboard").Items.Add(paste);
                host.Container.Add(paste, "pasteButton");
                var large = new Bitmap(32, 32);
                paste.IconSet.Add(new C1.Framework.C1BitmapIcon { Size = new Size(32, 32), Source = large });
                paste.IconSet.Add(new C1.Framework.C1BitmapIcon { Size = new Size(16, 16), Source = new Bitmap(16, 16) });
                var hub = CreateHub(ribbon);
                var changed = new System.Collections.Generic.List<string>();
                var cs = (IComponentChangeService)host.GetService(typeof(IComponentChangeService));
                cs.ComponentChanged += (s, e) => { if (e.Component == paste) changed.Add(e.Member.Name); };

                var form = (Form)Activator.CreateInstance(Ribbon.GetType("C1.Win.Ribbon.Design.ButtonImageFloatieForm"), All, null, new object[] { paste }, null);
                try
                {
                    form.GetType().GetMethod("InitFloatieForm", All).Invoke(form, new[] { hub });
                    T Field<T>(string name) => (T)form.GetType().GetField(name, All).GetValue(form);
                    var combo = Field<ComboBox>("largePresetImageCombo");
                    Assert.Equal(0, combo.SelectedIndex);
                    Assert.Equal("None", combo.SelectedItem.ToString());
                    Assert.Same(large, Field<PictureBox>("pictureBox1").Image);
                    form.GetType().GetMethod("largePresetImageCombo_SelectedIndexChanged", All).Invoke(form, new object[] { null, EventArgs.Empty });
                }
                finally
                {
                    form.Dispose();
                }
                Assert.False(paste.IconSet.Contains(new Size(32, 32)));
                Assert.True(paste.IconSet.Contains(new Size(16, 16)));
                Assert.Equal(new[] { "IconSet" }, changed);
            }
        }

        static C1StatusBar NewStatusBar()
        {
            var bar = (C1StatusBar)FormatterServices.GetUninitializedObject(typeof(C1StatusBar));
            var e = Assert.Throws<TargetInvocationException>(() => typeof(C1StatusBar).GetConstructor(Type.EmptyTypes).Invoke(bar, null));
            Assert.IsType<LicenseException>(e.InnerException);
            typeof(C1StatusBar).GetMethod("InitializeStatusBar", All).Invoke(bar, null);
            return bar;
        }

        /// <summary>A site on the surface's host that is no member of its container (Mono's host would make the
        /// bar's designer, whose Initialize stops there in ControlDesigner.InheritanceAttribute, not implemented).</summary>
        class SurfaceSite : ISite
        {
            readonly IDesignerHost _host;
            public SurfaceSite(IComponent c, IDesignerHost host) { Component = c; _host = host; }
            public IComponent Component { get; }
            public IContainer Container => _host.Container;
            public bool DesignMode => true;
            public string Name { get; set; } = "c1StatusBar1";
            public object GetService(Type t) => _host.GetService(t);
        }

        [Fact]
        public void StatusBarDesignerKeepsOneFloatieOwnerAPaneAndCarriesTheBarsLinkedComponents()
        {
            // C1StatusBarDesigner is the bar's designer
            var attr = (DesignerAttribute)TypeDescriptor.GetAttributes(typeof(C1StatusBar))[typeof(DesignerAttribute)];
            var designerType = Type.GetType(attr.DesignerTypeName, true);
            Assert.Equal("C1.Win.Ribbon.Design.C1StatusBarDesigner", designerType.FullName);
            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(Form));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                var bar = NewStatusBar();
                bar.Site = new HostSite(new SurfaceSite(bar, host), host);
                var images = new ImageList();
                bar.SmallImageList = images;
                var sited = new RibbonLabel { Text = "Ready" };
                bar.LeftPaneItems.Add(sited);
                host.Container.Add(sited, "readyLabel");
                bar.RightPaneItems.Add(new RibbonLabel { Text = "unsited" });

                var designer = (ComponentDesigner)Activator.CreateInstance(designerType, true);
                // what Initialize sets before the base's InheritanceAttribute (which Mono lacks): the bar and its hub
                designerType.GetField("_statusBar", All).SetValue(designer, bar);
                var hub = Ribbon.GetType("RibbonDesignSupport").GetMethod("Create", All).Invoke(null, new object[] { bar, designer });
                Assert.NotNull(hub);
                designerType.GetField("_sh", All).SetValue(designer, hub);

                var addPane = designerType.GetMethod("AddStatusBarPaneFloatieOwner", All);
                addPane.Invoke(designer, new object[] { false });
                addPane.Invoke(designer, new object[] { true });
                // a second owner for the left pane replaces the first
                var first = ((IList)designerType.GetProperty("FloatieOwners", All).GetValue(designer))[0];
                addPane.Invoke(designer, new object[] { false });
                var owners = ((IList)designerType.GetProperty("FloatieOwners", All).GetValue(designer)).Cast<object>().ToArray();
                Assert.Equal(new[] { "StatusBarPaneDesigner", "StatusBarPaneDesigner" }, owners.Select(o => o.GetType().Name).ToArray());
                Assert.DoesNotContain(first, owners);
                // copying the bar carries its image list and its sited items only
                Assert.Equal(new object[] { images, sited }, designer.AssociatedComponents.Cast<object>().ToArray());
                designerType.GetMethod("ClearFloatieOwners", All).Invoke(designer, null);
            }
        }

        [Fact]
        public void StatusBarTemplateSavesBothPanesAndLoadsThemBackButRefusesAnotherFile()
        {
            var bar = NewStatusBar();
            bar.LeftPaneItems.Add(new RibbonLabel { Text = "Ready" });
            bar.RightPaneItems.Add(new RibbonButton("Zoom"));
            var path = Path.Combine(Path.GetTempPath(), "si18_statusBar_" + Guid.NewGuid().ToString("N") + ".xml");
            try
            {
                bar.Save(path);
                var other = NewStatusBar();
                other.LeftPaneItems.Add(new RibbonButton("old"));
                Assert.True(other.Load(path));
                Assert.Equal("Ready", Assert.IsType<RibbonLabel>(Assert.Single(other.LeftPaneItems.Cast<RibbonItem>())).Text);
                Assert.Equal("Zoom", Assert.IsType<RibbonButton>(Assert.Single(other.RightPaneItems.Cast<RibbonItem>())).Text);

                File.WriteAllText(path, "<ribbon/>");
                Assert.False(other.Load(path));
                Assert.Equal("Ready", ((RibbonItem)other.LeftPaneItems[0]).Text);
            }
            finally
            {
                File.Delete(path);
            }
        }

        /// <summary>The ribbon's designer with the control and hub its Initialize sets (on Mono Initialize stops in
        /// ControlDesigner.InheritanceAttribute, not implemented).</summary>
        static C1Ribbon NewRibbonDesigner(DesignSurface surface, out IDesignerHost host, out ComponentDesigner designer)
        {
            surface.BeginLoad(typeof(Form));
            host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
            var ribbon = RibbonControlTests.NewRibbon();
            host.Container.Add(ribbon, "c1Ribbon1");
            AddHostServices(ribbon, host);
            designer = NewRibbonDesigner(ribbon);
            return ribbon;
        }

        static ComponentDesigner NewRibbonDesigner(C1Ribbon ribbon)
        {
            var type = Ribbon.GetType("C1.Win.Ribbon.Design.C1RibbonDesigner", true);
            var designer = (ComponentDesigner)Activator.CreateInstance(type, true);
            type.GetField("_ribbon", All).SetValue(designer, ribbon);
            var hub = Ribbon.GetType("RibbonDesignSupport").GetMethod("Create", All).Invoke(null, new object[] { ribbon, designer });
            Assert.NotNull(hub);
            type.GetField("_sh", All).SetValue(designer, hub);
            return designer;
        }

        [Fact]
        public void RibbonDesignerGivesANewRibbonATabWithAGroupAndAddsAContextualTabGroupInOneTransaction()
        {
            using (var surface = new DesignSurface())
            {
                var ribbon = NewRibbonDesigner(surface, out var host, out var designer);

                // a new ribbon: its tool bars are made and it gets one tab with one group, selected; only once
                ribbon.GetType().GetMethod("InitializeDefaultElements", All).Invoke(ribbon, null);
                var layout = designer.GetType().GetMethod("CreateInitialLayout", All);
                layout.Invoke(designer, null);
                layout.Invoke(designer, null);
                var tab = Assert.Single(ribbon.Tabs.Cast<RibbonTab>());
                Assert.Single(tab.Groups.Cast<RibbonGroup>());
                Assert.Same(tab, ribbon.SelectedTab);

                var events = new System.Collections.Generic.List<string>();
                var cs = (IComponentChangeService)host.GetService(typeof(IComponentChangeService));
                cs.ComponentChanged += (s, e) => events.Add("changed " + e.Member.Name);
                host.TransactionClosed += (s, e) => events.Add("transaction " + (e.TransactionCommitted ? "committed" : "cancelled"));
                designer.GetType().GetMethod("OnAddContextualTabGroupClick", All).Invoke(designer, new object[] { null, EventArgs.Empty });
                var tabGroup = Assert.Single(ribbon.ContextualTabGroups.Cast<RibbonContextualTabGroup>());
                var newTab = Assert.Single(tabGroup.Tabs.Cast<RibbonTab>());
                Assert.Single(newTab.Groups.Cast<RibbonGroup>());
                Assert.Same(newTab, ribbon.SelectedTab);
                Assert.Equal(new[] { "changed ContextualTabGroups", "changed Tabs", "changed Groups", "transaction committed" }, events);

                // copying the ribbon carries the components that hold its toolbar, menu and tool bars
                var linked = designer.AssociatedComponents.Cast<object>().ToList();
                Assert.Equal(new object[] { ribbon.Qat, ribbon.ApplicationMenu, ribbon.TopToolBar, ribbon.BottomToolBar, ribbon.ConfigToolBar }, linked.Take(5));
                // as the floaties' owner: no floatie while nothing of the ribbon is selected
                Assert.False((bool)designer.GetType().GetProperty("HasSelection", All).GetValue(designer));
            }
        }

        [Fact]
        public void TheFloatiesTimerRunsOnWhileAnOwnedFloatieStaysAfterAnOwnerlessOneCloses()
        {
            using (var surface = new DesignSurface())
            {
                NewRibbonDesigner(surface, out var host, out var designer);
                var type = Ribbon.GetType("C1.Util.Design.Floaties.MainFloatie", true);
                var timer = (System.Windows.Forms.Timer)type.BaseType.BaseType.GetField("s_timer", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
                using (var owned = (Form)Activator.CreateInstance(type, All, null, new object[] { designer }, null))
                {
                    Assert.True(timer.Enabled);
                    // the main floatie made without an owner (as the tests above do) closes first
                    ((Form)Activator.CreateInstance(type, All, null, new object[] { null }, null)).Dispose();
                    Assert.True(timer.Enabled);
                }
            }
        }

        [Fact]
        public void RibbonAndStatusBarDesignersOfferLocalizeLastOnTheirSmartTags()
        {
            using (var surface = new DesignSurface())
            {
                NewRibbonDesigner(surface, out var host, out var designer);
                var lists = designer.ActionLists.Cast<DesignerActionList>().Select(l => l.GetType().FullName).ToArray();
                Assert.Equal("C1.Win.Ribbon.Design.C1RibbonDesigner+RibbonActionList", lists.First());
                Assert.Equal("C1.Win.Localization.Design.LocalizeActionList", lists.Last());

                var bar = NewStatusBar();
                bar.Site = new HostSite(new SurfaceSite(bar, host), host);
                var type = Ribbon.GetType("C1.Win.Ribbon.Design.C1StatusBarDesigner", true);
                var barDesigner = (ComponentDesigner)Activator.CreateInstance(type, true);
                type.GetField("_statusBar", All).SetValue(barDesigner, bar);
                type.GetField("_sh", All).SetValue(barDesigner, Ribbon.GetType("RibbonDesignSupport").GetMethod("Create", All).Invoke(null, new object[] { bar, barDesigner }));
                var localize = barDesigner.ActionLists.Cast<DesignerActionList>().Last();
                Assert.Equal("C1.Win.Localization.Design.LocalizeActionList", localize.GetType().FullName);
                Assert.Equal("Localize", ((DesignerActionMethodItem)Assert.Single(localize.GetSortedActionItems().Cast<DesignerActionItem>())).MemberName);
            }
        }

        [Fact]
        public void HubIsNotMadeWithoutADesignerServiceOrASite()
        {
            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(Form));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                var ribbon = RibbonControlTests.NewRibbon();
                Assert.Null(CreateHub(ribbon));
                host.Container.Add(ribbon, "c1Ribbon1");
                // Mono's surface alone lacks the behaviour and action services the hub needs
                Assert.Null(CreateHub(ribbon));
                AddHostServices(ribbon, host);
                Assert.NotNull(CreateHub(ribbon));
            }
        }
    }

    // The drop-down items (split button, menu) and the application menu with its right pane, which the ribbon keeps
    // through its XML (the drop-down popups are not built: 527's BasePopupForm layer stays out).
    public class RibbonDropDownTests
    {
        [Fact]
        public void SplitButtonMenuAndApplicationMenuKeepTheirItemsThroughSaveAndLoad()
        {
            var file = Path.GetTempFileName();
            try
            {
                var ribbon = RibbonControlTests.NewRibbon();
                var group = ribbon.Tabs.Add("Home").Groups.Add("Clipboard");
                var paste = new RibbonSplitButton { Text = "Paste" };
                paste.Items.Add("Paste Special");
                group.Items.Add(paste);
                var menu = new RibbonMenu { Text = "Format" };
                menu.Items.Add(new RibbonToggleButton("Bold") { Pressed = true });
                group.Items.Add(menu);
                ribbon.ApplicationMenu.Items.Add("Open");
                ribbon.ApplicationMenu.RightPaneItems.Add(new RibbonLabel { Text = "Recent" });
                ribbon.Save(file);

                var other = RibbonControlTests.NewRibbon();
                Assert.True(other.Load(file));
                var items = other.Tabs[0].Groups[0].Items;
                Assert.Equal("Paste Special", Assert.Single(((RibbonSplitButton)items[0]).Items.Cast<RibbonItem>()).Text);
                Assert.True(((RibbonToggleButton)Assert.Single(((RibbonMenu)items[1]).Items.Cast<RibbonItem>())).Pressed);
                Assert.Equal("Open", Assert.Single(other.ApplicationMenu.Items.Cast<RibbonItem>()).Text);
                Assert.IsType<RibbonLabel>(Assert.Single(other.ApplicationMenu.RightPaneItems.Cast<RibbonItem>()));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
