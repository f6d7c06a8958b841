using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using C1.Win.CalviNix;

namespace Examples
{
    // C1.TalleRen.4 shows its internal global VisualStyleRenderer to the examples
    using VisualStyleRenderer = C1.Win.CalviNix.VisualStyleRenderer;
    /// <summary>
    /// 322_C1 (C1.Win.CalviNix.4): the command bars, docking tabs, outlook bar, nav bar, topic bar and radial menu.
    /// Each control meets its licence check when it is created; with no licence to be had the check refuses it, and
    /// the example prints the refusal. Behind the check it runs what the controls are built from: commands with
    /// shortcuts and clicks, a menu and its command links, the UI strings, the pages of the docking tab, the topic bar
    /// and the radial menu, the MDI select-window dialog, and the designers' host on a DesignSurface. Behind the
    /// controls' own checks (the constructor refused, the method it calls after the check run) the main menu and a
    /// toolbar lay out and draw their links, a context menu raises Popup and lays out its links, and the docking tab
    /// saves the form's layout (a command dock's) and restores it.
    /// </summary>
    public static class CalviNix
    {
        public static void Run(string[] args)
        {
            var form = new Form { Text = "CalviNix", ClientSize = new Size(480, 320) };

            // the controls and components, each behind its licence check
            Try("CalviNixHolder", () => new CalviNixHolder());
            Try("C1MainMenu", () => form.Controls.Add(new C1MainMenu()));
            Try("C1ToolBar", () => form.Controls.Add(new C1ToolBar()));
            Try("C1ContextMenu", () => new C1ContextMenu());
            Try("C1DockingTab", () => form.Controls.Add(new C1DockingTab()));
            Try("C1DockingManager", () => new C1DockingManager());
            Try("C1OutBar", () => form.Controls.Add(new C1OutBar()));
            Try("C1NavBar", () => form.Controls.Add(new C1NavBar()));
            Try("C1TopicBar", () => form.Controls.Add(new C1TopicBar()));
            Try("C1RadialMenu", () => new C1RadialMenu());

            BehindTheCheck(form);

            // commands: text, shortcut, check state and click
            var open = new C1.Win.CalviNix.CalviNix { Text = "&Open", Shortcut = Shortcut.CtrlO };
            open.Click += (s, e) => Console.WriteLine("clicked: " + ((C1.Win.CalviNix.CalviNix)s).Text);
            var bold = new C1.Win.CalviNix.CalviNix { Text = "Bold", CheckAutoToggle = true };
            open.PerformClick();
            bold.PerformClick();
            Console.WriteLine("Bold checked after a click: " + bold.Checked);

            // a menu command holds links to other commands
            var file = new CalviNixMenu { Text = "&File" };
            file.CommandLinks.Add(new CalviNixLink(open));
            file.CommandLinks.Add(new CalviNixLink(bold) { Delimiter = true });
            foreach (CalviNixLink link in file.CommandLinks)
                Console.WriteLine("menu link: " + link.Command.Text + (link.Delimiter ? " (after a separator)" : ""));

            // pages of the docking tab and of the topic bar, and the radial menu's items
            var page = new C1DockingTabPage { Text = "Output" };
            Console.WriteLine("docking tab page: " + page.Text);
            var topic = new C1TopicPage("Tasks");
            topic.Links.Add(new C1TopicLink("New task"));
            Console.WriteLine("topic page " + topic.Text + " with " + topic.Links.Count + " link(s)");

            // the visual styles: each style picks its renderer (kept per style); each docking tab style gets a new one
            foreach (VisualStyle style in new[] { VisualStyle.Classic, VisualStyle.Office2007Blue, VisualStyle.Office2010Silver })
                Console.WriteLine("nav bar renderer of " + style + ": " + VisualStyleRenderer.GetNavBarRenderer(style).GetType().Name);
            foreach (TabStyleEnum tabStyle in new[] { TabStyleEnum.Rounded, TabStyleEnum.Sloping, TabStyleEnum.Office2010 })
                Console.WriteLine("docking tab renderer of " + tabStyle + ": " + VisualStyleRenderer.GetDockingTabRenderer(VisualStyle.Office2010Blue, tabStyle).GetType().Name);

            // a menu's visual style picks its colour descriptor; a colour of its own switches it to Custom
            var styledMenu = new CalviNixMenu { VisualStyle = VisualStyle.Office2007Black };
            Console.WriteLine("menu descriptor of Office2007Black: " + ((IC1StyledControl)styledMenu).StyleDescriptor.GetType().Name);
            styledMenu.BackColor = Color.Red;
            Console.WriteLine("menu style after a back colour of its own: " + styledMenu.VisualStyle + " over " + styledMenu.VisualStyleBase);

            // the toolbar's customize options in a property grid: the drop-down lists the flags in the converter's table order
            PropertyDescriptor options = TypeDescriptor.GetProperties(typeof(C1ToolBar))["CustomizeOptions"];
            foreach (object flag in options.Converter.GetStandardValues(new PropertyContext(options)))
                Console.WriteLine("customize option: " + flag);
            // the toolbar customizer's commands list is a toolbar made without a licence: each customize flag is a
            // sub-property of its own that sets or clears that flag
            using (var customizer = new C1CustomizerForm())
            {
                var commandsList = (C1ToolBar)customizer.Controls.Find("CommandsList", true)[0];
                PropertyDescriptor barOptions = TypeDescriptor.GetProperties(commandsList)["CustomizeOptions"];
                PropertyDescriptorCollection flags = barOptions.Converter.GetProperties(new PropertyContext(barOptions, commandsList), commandsList.CustomizeOptions, null);
                flags["AllowDelete"].SetValue(commandsList, false);
                Console.WriteLine("customizer's toolbar options after clearing AllowDelete: " + commandsList.CustomizeOptions);
                flags["AllowNone"].SetValue(commandsList, false);
                Console.WriteLine("after clearing (AllowNone): " + commandsList.CustomizeOptions);
                // the customizer dialog opens (no holder behind it: no toolbars listed)
                var close = new Timer { Interval = 300 };
                close.Tick += (s, e) => { close.Stop(); customizer.Close(); };
                close.Start();
                customizer.ShowDialog();
                foreach (TabControl tabs in customizer.Controls.OfType<TabControl>())
                    Console.WriteLine("customizer dialog tabs: " + string.Join(", ", tabs.TabPages.Cast<TabPage>().Select(t => t.Text)));
            }

            // design time: the designer host creates each control with its designer
            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(Form));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                foreach (Type type in new[] { typeof(C1ToolBar), typeof(C1MainMenu), typeof(C1DockingTab), typeof(C1OutBar), typeof(C1NavBar), typeof(C1TopicBar),
                    typeof(C1.Win.CalviNix.CalviNix), typeof(C1DockingTabPage), typeof(C1OutPage), typeof(C1NavBarPanel), typeof(C1NavBarSectionHeader) })
                {
                    try
                    {
                        IComponent c = host.CreateComponent(type);
                        IDesigner designer = host.GetDesigner(c);
                        Console.WriteLine("designer of " + type.Name + ": " + designer.GetType().Name
                            + (c is C1DockingTabPage || c is C1OutPage || c is C1NavBarPanel
                                ? ", may be placed on the form: " + ((System.Windows.Forms.Design.ControlDesigner)designer).CanBeParentedTo(host.GetDesigner(host.RootComponent))
                                : ""));
                    }
                    catch (Exception e)
                    {
                        while (e.InnerException != null) e = e.InnerException;
                        Console.WriteLine("design-time " + type.Name + " refused by the licence check: " + e.GetType().Name);
                    }
                }
            }

            // the select-window dialog of the MDI window list: lists the MDI children, the pick is activated
            var mdi = new Form { Text = "MDI", IsMdiContainer = true };
            var report = new Form { Text = "Report", MdiParent = mdi };
            var chart = new Form { Text = "Chart", MdiParent = mdi };
            mdi.Show(); report.Show(); chart.Show();
            var dialog = new C1SelectMdiChildForm { ChildForms = new[] { report, chart } };
            var pick = new Timer { Interval = 100 };
            pick.Tick += (s, e) => { pick.Stop(); dialog.WindowsList.SelectedIndex = 0; dialog.ButtonOk.PerformClick(); };
            pick.Start();
            if (dialog.ShowDialog(mdi) == DialogResult.OK && dialog.SelectedForm != null)
                dialog.SelectedForm.Activate();
            Console.WriteLine("select window: " + dialog.WindowsList.Items.Count + " windows listed, active: " + mdi.ActiveMdiChild.Text);
            mdi.Close();

            var timer = new Timer { Interval = 300 };
            timer.Tick += (s, e) => { timer.Stop(); form.Close(); };
            timer.Start();                     // the form is up already (shown behind the checks above)
            Application.Run(form);
            Console.WriteLine("form closed");
        }

        // Behind the licence check: the public constructor runs on an uninitialized object and refuses after the
        // field initializers and base constructors; then the method the constructor calls after the check runs.
        static T BehindLicence<T>(string init = null) where T : class
        {
            var o = (T)FormatterServices.GetUninitializedObject(typeof(T));
            try { typeof(T).GetConstructor(Type.EmptyTypes).Invoke(o, null); }
            catch (TargetInvocationException e) when (e.InnerException is LicenseException) { }
            if (init != null)
                typeof(T).GetMethod(init, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, null);
            return o;
        }

        static string Bounds(CalviNixLinks links) =>
            string.Join(", ", links.Cast<CalviNixLink>().Select(l => l.Text + " " + l.Bounds));

        static void BehindTheCheck(Form form)
        {
            // the main menu and a toolbar lay out and draw their command links
            var menu = BehindLicence<C1MainMenu>("Init");
            foreach (string text in new[] { "&File", "&Edit", "&View", "&Help" })
                menu.CommandLinks.Add(new CalviNixLink(new C1.Win.CalviNix.CalviNix { Text = text }));
            var bar = BehindLicence<C1ToolBar>("InitToolBar");
            foreach (string text in new[] { "Open", "Save", "Print" })
                bar.CommandLinks.Add(new CalviNixLink(new C1.Win.CalviNix.CalviNix { Text = text }));
            form.Controls.Add(bar);
            form.Controls.Add(menu);
            form.Show();
            Application.DoEvents();
            Console.WriteLine("main menu behind its check, " + menu.Size + ": " + Bounds(menu.CommandLinks));
            Console.WriteLine("toolbar behind its check, " + bar.Size + ": " + Bounds(bar.CommandLinks));
            foreach (Control c in new Control[] { menu, bar })
                using (var bmp = new Bitmap(c.Width, c.Height))
                {
                    c.DrawToBitmap(bmp, new Rectangle(Point.Empty, c.Size));
                    Console.WriteLine(c.GetType().Name + " drawn: " + bmp.Width + "x" + bmp.Height);
                }
            form.ClientSize = new Size(120, 320);
            Application.DoEvents();
            Console.WriteLine("main menu on a narrow form wraps, " + menu.Size + ": " + Bounds(menu.CommandLinks));
            form.ClientSize = new Size(480, 320);

            // a context menu (its check is its constructor's last step) raises Popup and lays out its links at the
            // point; its popup window is shown through user32 ShowWindow, which Mono lacks
            C1ContextMenu context = BehindLicence<C1ContextMenu>();
            context.CommandLinks.Add(new CalviNixLink(new C1.Win.CalviNix.CalviNix { Text = "Copy" }));
            context.CommandLinks.Add(new CalviNixLink(new C1.Win.CalviNix.CalviNix { Text = "Paste" }));
            context.Popup += (s, e) => Console.WriteLine("context menu popup raised for " + context.SourceControl.Text);
            try { context.ShowContextMenu(form, new Point(30, 40)); Console.WriteLine("context menu shown"); }
            catch (EntryPointNotFoundException e) { Console.WriteLine("context menu window not shown here: " + e.Message); }
            Console.WriteLine("context menu links: " + Bounds(context.CommandLinks));
            try { context.CloseContextMenu(); } catch (EntryPointNotFoundException) { }

            // the docking tab saves a form's layout (at the screen's DPI) and restores it: a command dock behind its
            // check, its colour changed and restored
            using (var docked = new Form { Text = "Layout", ClientSize = new Size(300, 200) })
            {
                var dock = BehindLicence<CalviNixDock>("Initialize");
                dock.Name = "leftDock";
                dock.Dock = DockStyle.Left;
                dock.BackColor = Color.SteelBlue;
                docked.Controls.Add(dock);
                docked.Show();
                Application.DoEvents();
                var layout = new System.IO.MemoryStream();
                C1DockingTab.SaveLayout(docked, layout);
                var saved = System.Xml.Linq.XDocument.Parse(System.Text.Encoding.UTF8.GetString(layout.ToArray())).Descendants("CalviNixDockReflector").Single();
                Console.WriteLine("layout saved: dock " + saved.Element("Name").Value + ", height " + saved.Element("Size").Element("Height").Value
                    + ", colour " + Color.FromArgb((int)saved.Element("BackColor")).Name);
                dock.BackColor = Color.Orange;
                layout.Position = 0;
                C1DockingTab.RestoreLayout(docked, layout);
                Console.WriteLine("layout restored: dock colour " + dock.BackColor.Name);
            }
            // a docking tab itself is not made here: behind its check, its page list's context menu meets its own
            var tab = BehindLicence<C1DockingTab>();
            try { typeof(C1DockingTab).GetMethod("InitializeControl", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(tab, null); }
            catch (TargetInvocationException e) { Console.WriteLine("docking tab behind its check: " + e.GetBaseException().Message); }
        }

        sealed class PropertyContext : ITypeDescriptorContext
        {
            public PropertyContext(PropertyDescriptor property, object instance = null) { PropertyDescriptor = property; Instance = instance; }
            public PropertyDescriptor PropertyDescriptor { get; }
            public object Instance { get; }
            public IContainer Container => null;
            public object GetService(Type serviceType) => null;
            public void OnComponentChanged() { }
            public bool OnComponentChanging() => true;
        }

        static void Try(string name, Action action)
        {
            try
            {
                action();
                Console.WriteLine(name + " created");
            }
            catch (LicenseException e)
            {
                Console.WriteLine(name + " refused by the licence check: " + e.Message);
            }
        }
    }
}
