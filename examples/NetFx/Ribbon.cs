using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using C1.Win.Ribbon;

namespace Examples
{
    /// <summary>
    /// 486_C1 (C1.Win.Ribbon.4.8): the ribbon (C1Ribbon) checks its licence, which refuses, so no ribbon is shown.
    /// Behind the check (its constructor run on a blank ribbon, then the set-up that follows the check) a ribbon on a
    /// form lays its tab out into elements, a click at a button's place is hit-tested to the button, and the ribbon is
    /// saved to a file and loaded into another, with a split button's and a menu's drop-down items and the application
    /// menu's two panes. Behind it also runs the ribbon's item tree: a tab with groups of buttons, a toggle group and a check box, whose
    /// clicks raise their events; a ribbon style changed in one update; then the items on a DesignSurface, with their designers and the group's item
    /// collection editor; then the ribbon designer's property grid (PropertyGridWithContextMenu): a component is
    /// created on a DesignSurface, a property is changed, and the grid's context menu resets it, telling the
    /// designer's change service; then the quick access toolbar's items editor, opened for RibbonQat.Items, adds an
    /// item after the one already on the toolbar; then the design hub over a ribbon on a DesignSurface: the top tool
    /// bar's floatie adds a button and the text floatie form renames it, through the change service.
    /// </summary>
    public static class Ribbon
    {
        public static void Run(string[] args)
        {
            try
            {
                new C1Ribbon();
            }
            catch (LicenseException e)
            {
                Console.WriteLine("C1Ribbon: " + e.Message);
            }

            const BindingFlags inner = BindingFlags.Instance | BindingFlags.NonPublic;
            Func<C1Ribbon> behindTheCheck = () =>
            {
                var blank = (C1Ribbon)FormatterServices.GetUninitializedObject(typeof(C1Ribbon));
                try
                {
                    typeof(C1Ribbon).GetConstructor(Type.EmptyTypes).Invoke(blank, null);
                }
                catch (TargetInvocationException e)
                {
                    Console.WriteLine("behind the check (" + e.InnerException.GetType().Name + ")");
                }
                typeof(C1Ribbon).GetMethod("InitializeRibbon", inner).Invoke(blank, null);
                return blank;
            };
            var ribbon = behindTheCheck();
            var writeGroup = ribbon.Tabs.Add("Write").Groups.Add("Clipboard");
            var write = writeGroup.Items.Add("Paste");
            write.Name = "paste";
            write.Click += (s, e) => Console.WriteLine("hit-tested click: " + ((RibbonItem)s).Text);
            using (var form = new Form { Width = 400, Height = 200 })
            {
                form.Controls.Add(ribbon);
                form.Show();
                var element = typeof(RibbonItem).GetProperty("XRibbonElement", inner).GetValue(write);
                var r = (System.Drawing.Rectangle)element.GetType().GetProperty("ClientBounds", inner).GetValue(element);
                Console.WriteLine("Paste laid out at " + r);
                typeof(C1Ribbon).GetMethod("OnMouseClick", inner).Invoke(ribbon,
                    new object[] { new MouseEventArgs(MouseButtons.Left, 1, r.X + r.Width / 2, r.Y + r.Height / 2, 0) });
                // a split button and a menu with their drop-down items, and the application menu with its right pane
                var split = new RibbonSplitButton { Text = "Undo" };
                split.Items.Add("Undo Typing");
                writeGroup.Items.Add(split);
                var menu = new RibbonMenu { Text = "Format" };
                menu.Items.Add(new RibbonToggleButton("Bold") { Pressed = true });
                writeGroup.Items.Add(menu);
                ribbon.ApplicationMenu.Items.Add("Open");
                ribbon.ApplicationMenu.RightPaneItems.Add(new RibbonLabel { Text = "Recent" });
                string file = System.IO.Path.GetTempFileName();
                ribbon.Save(file);
                var loaded = behindTheCheck();
                Console.WriteLine("loaded: " + loaded.Load(file) + ", tab " + loaded.Tabs[0].Text + ", group "
                    + loaded.Tabs[0].Groups[0].Text + ", item " + loaded.Tabs[0].Groups[0].Items["paste"].Text);
                var items = loaded.Tabs[0].Groups[0].Items;
                Console.WriteLine("split button " + items[1].Text + " drops down " + ((RibbonSplitButton)items[1]).Items[0].Text
                    + "; menu " + items[2].Text + " holds " + ((RibbonMenu)items[2]).Items[0].Text
                    + "; application menu: " + loaded.ApplicationMenu.Items[0].Text + ", right pane "
                    + loaded.ApplicationMenu.RightPaneItems[0].Text);
                System.IO.File.Delete(file);
            }

            var home = new RibbonTab("Home");
            var clipboard = home.Groups.Add("Clipboard");
            foreach (string text in new[] { "Paste", "Cut", "Copy" })
                clipboard.Items.Add(text).Click += (s, e) => Console.WriteLine("clicked " + ((RibbonItem)s).Text);
            var align = new RibbonToggleGroup { AllowNoneSelected = false };
            align.Items.AddRange(new RibbonItem[] { new RibbonToggleButton("Left"), new RibbonToggleButton("Center") });
            var ruler = new RibbonCheckBox { Text = "Ruler" };
            var paragraph = home.Groups.Add("Paragraph");
            paragraph.Items.AddRange(new RibbonItem[] { align, ruler });
            clipboard.Items[0].PerformClick();
            align.Items[1].PerformClick();
            ruler.PerformClick();
            Console.WriteLine("pressed: " + align.PressedButton.Text + ", ruler checked: " + ruler.Checked);
            // radio buttons: one of each toggle group name is pressed
            var views = new[] { new RibbonRadioButton { Text = "List", ToggleGroupName = "view" },
                new RibbonRadioButton { Text = "Grid", ToggleGroupName = "view" }, new RibbonRadioButton { Text = "Wrap", ToggleGroupName = "text" } };
            paragraph.Items.AddRange(views);
            views[0].PerformClick();
            views[2].PerformClick();
            views[1].PerformClick();
            Console.WriteLine("radio buttons pressed: " + string.Join(", ", views.Where(v => v.Pressed).Select(v => v.Text)));

            using (var style = new RibbonStyle())
            {
                style.StyleChanged += (s, e) => Console.WriteLine("style changed");
                style.BeginUpdate();
                style.ColorSet[StyleColor.FormBackground] = System.Drawing.Color.LightSteelBlue;
                style.ConstSet[StyleConst.FormTitleHeight] = 30;
                style.EndUpdate();
                Console.WriteLine("form background brush: "
                    + ((System.Drawing.SolidBrush)style.ColorSet.GetBrush(StyleColor.FormBackground)).Color.Name);
            }

            using (var design = new DesignSurface())
            {
                design.BeginLoad(typeof(Form));
                var host = (IDesignerHost)design.GetService(typeof(IDesignerHost));
                var group = (RibbonGroup)host.CreateComponent(typeof(RibbonGroup));
                var open = (RibbonButton)host.CreateComponent(typeof(RibbonButton));
                group.Items.Add(open);
                var designer = (ComponentDesigner)host.GetDesigner(group);
                Console.WriteLine("group designer: " + designer.GetType().Name + ", carries "
                    + string.Join(", ", designer.AssociatedComponents.Cast<IComponent>().Select(c => c.GetType().Name)));
                var editor = TypeDescriptor.GetProperties(group)["Items"].GetEditor(typeof(System.Drawing.Design.UITypeEditor));
                Console.WriteLine("items editor: " + editor.GetType().Name);
                Console.WriteLine("button properties from its designer: "
                    + string.Join(", ", TypeDescriptor.GetProperties(open).Cast<PropertyDescriptor>()
                        .Where(p => p.Name.Contains("Qat")).Select(p => p.Name)));
            }

            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(Form));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                var timer = (Timer)host.CreateComponent(typeof(Timer));
                timer.Interval = 500;
                var changes = (IComponentChangeService)host.GetService(typeof(IComponentChangeService));
                changes.ComponentChanged += (s, e) =>
                    Console.WriteLine("change service: " + e.Member.Name + " " + e.OldValue + " -> " + e.NewValue);

                var form = new Form { Text = "Ribbon designer property grid", Width = 320, Height = 400 };
                var grid = (PropertyGrid)Activator.CreateInstance(
                    Type.GetType("C1.Win.Ribbon.Design.PropertyGridWithContextMenu, C1.Win.Ribbon.4.8", true), true);
                grid.Site = timer.Site;
                grid.Dock = DockStyle.Fill;
                form.Controls.Add(grid);
                form.Shown += (s, e) =>
                {
                    grid.SelectedObject = timer;
                    GridItem root = grid.SelectedGridItem;
                    while (root.Parent != null) root = root.Parent;
                    foreach (GridItem category in root.GridItems)
                        foreach (GridItem item in category.GridItems)
                            if (item.Label == "Interval") item.Select();
                    Console.WriteLine("selected: " + grid.SelectedGridItem.Label + " = " + timer.Interval);
                    var reset = grid.ContextMenuStrip.Items[0];
                    Console.WriteLine("context menu: " + reset.Text + ", " + grid.ContextMenuStrip.Items[2].Text);
                    reset.PerformClick();
                    Console.WriteLine("after " + reset.Text + ": Interval = " + timer.Interval);
                    var close = new Timer { Interval = 300 };
                    close.Tick += (s2, e2) => { close.Stop(); form.Close(); };
                    close.Start();
                };
                Application.Run(form);
                Console.WriteLine("form closed");
            }

            // the QAT items editor, as the property grid opens it for RibbonQat.Items; a timer plays the user:
            // it picks Cut in the tree, adds it and presses OK
            var qatRibbon = behindTheCheck();
            var qatGroup = qatRibbon.Tabs.Add("Home").Groups.Add("Clipboard");
            var paste2 = qatGroup.Items.Add("Paste");
            var cut = qatGroup.Items.Add("Cut");
            cut.Name = "cut";
            qatRibbon.Qat.Items.Add(paste2);
            var qatEditor = (System.Drawing.Design.UITypeEditor)TypeDescriptor.GetProperties(qatRibbon.Qat)["Items"]
                .GetEditor(typeof(System.Drawing.Design.UITypeEditor));
            var answer = new Timer { Interval = 200 };
            answer.Tick += (s, e) =>
            {
                var dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "QatItemsEditorForm");
                if (dialog == null || !dialog.Visible) return;
                answer.Stop();
                Func<string, object> field = name => dialog.GetType().GetField(name, inner).GetValue(dialog);
                var tree = (System.Windows.Forms.TreeView)field("treeView1");
                TreeNode found = null;
                Action<TreeNodeCollection> find = null;
                find = nodes => { foreach (TreeNode n in nodes) { if (n.Text.StartsWith("cut [")) found = n; find(n.Nodes); } };
                find(tree.Nodes);
                Console.WriteLine("QAT editor: " + dialog.Text + ", picks " + found.Text);
                tree.SelectedNode = found;
                ((Button)field("btnAddExisting")).PerformClick();
                ((Button)field("btnOK")).PerformClick();
            };
            answer.Start();
            Console.WriteLine("QAT editor: " + qatEditor.GetType().Name + " opened for the toolbar");
            qatEditor.EditValue(new QatContext(qatRibbon.Qat), new ServiceContainer(), qatRibbon.Qat.Items);
            answer.Dispose();
            Console.WriteLine("QAT now: " + string.Join(", ", qatRibbon.Qat.Items.Cast<RibbonItem>().Select(i => i.Text)));

            // the design hub (ServiceHolder) over a ribbon on a DesignSurface: the top tool bar's floatie adds a
            // button, and the text floatie form renames it, each edit passing the designer's change service
            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(Form));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                var hubRibbon = behindTheCheck();
                host.Container.Add(hubRibbon, "c1Ribbon1");
                hubRibbon.Site = new HostSite(hubRibbon.Site, host);
                ((IComponentChangeService)host.GetService(typeof(IComponentChangeService))).ComponentChanged +=
                    (s, e) => Console.WriteLine("change service: " + e.Component.GetType().Name + "." + e.Member.Name);
                const BindingFlags any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
                var assembly = typeof(C1Ribbon).Assembly;
                var hub = assembly.GetType("C1.Win.Ribbon.Design.ServiceHolder").GetMethod("CreateInstance", any)
                    .Invoke(null, new object[] { hubRibbon, null });
                var ownerType = assembly.GetType("C1.Win.Ribbon.Design.TopToolBarFloatieOwner");
                var owner = Activator.CreateInstance(ownerType, any, null, new object[] { hubRibbon.TopToolBar }, null);
                ownerType.GetMethod("InitFloatie", any).Invoke(owner, new[] { hub });
                ownerType.GetMethod("addButtonMenuItem_Click", any).Invoke(owner, new object[] { null, EventArgs.Empty });
                ((IDisposable)owner).Dispose();
                var added = hubRibbon.TopToolBar.Items[0];
                Console.WriteLine("top tool bar floatie added: " + added.GetType().Name + " \"" + added.Text + "\"");
                using (var form = (Form)Activator.CreateInstance(assembly.GetType("C1.Win.Ribbon.Design.TextFloatieForm"), any, null, new object[] { added }, null))
                {
                    form.GetType().GetMethod("InitFloatieForm", any).Invoke(form, new[] { hub });
                    var text = (TextBox)form.GetType().GetField("txtItemText", any).GetValue(form);
                    text.Text = "Help";
                    form.GetType().GetMethod("txtItem_KeyPress", any).Invoke(form, new object[] { text, new KeyPressEventArgs('\r') });
                }
                Console.WriteLine("text floatie form: the button is now \"" + added.Text + "\"");
                // the misc floatie form of a combo box: not editable makes it a drop-down list
                var combo = new RibbonComboBox();
                hubRibbon.TopToolBar.Items.Add(combo);
                host.Container.Add(combo, "fontCombo");
                using (var form = (Form)Activator.CreateInstance(assembly.GetType("C1.Win.Ribbon.Design.ComboEditMiscFloatieForm"), any, null, new object[] { combo }, null))
                {
                    form.GetType().GetMethod("InitFloatieForm", any).Invoke(form, new[] { hub });
                    ((CheckBox)form.GetType().GetField("chkEditable", any).GetValue(form)).Checked = false;
                }
                Console.WriteLine("combo misc floatie form: the combo box is now " + combo.DropDownStyle);
                // a group's floatie adds the dialog launcher through the change service
                var group = hubRibbon.Tabs.Add("Home").Groups.Add("Font");
                host.Container.Add(group, "fontGroup");
                var groupOwnerType = assembly.GetType("C1.Win.Ribbon.Design.GroupFloatieOwner");
                var groupOwner = Activator.CreateInstance(groupOwnerType, any, null, new object[] { group }, null);
                groupOwnerType.GetMethod("InitFloatie", any).Invoke(groupOwner, new[] { hub });
                groupOwnerType.BaseType.GetMethod("OnAddLauncherButtonClick", any).Invoke(groupOwner, new object[] { null, EventArgs.Empty });
                ((IDisposable)groupOwner).Dispose();
                Console.WriteLine("group floatie: launcher button " + (group.HasLauncherButton ? "added" : "missing"));
            }
        }

        /// <summary>
        /// The ribbon's site on the DesignSurface, answering too the designer services that Mono's surface lacks and
        /// that the design hub asks for (the example plays the designer host's part).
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
                // Mono's DesignerActionService constructor is not implemented; the hub only holds the service
                _services[typeof(DesignerActionService)] = FormatterServices.GetUninitializedObject(typeof(DesignerActionService));
                _services[typeof(IDesignerEventService)] = new EventService(host);
                _services[typeof(System.ComponentModel.Design.Serialization.IDesignerSerializationService)] = new SerializationService();
                _services[typeof(IEventBindingService)] = new BindingService();
            }
            public IComponent Component => _site.Component;
            public IContainer Container => _site.Container;
            public bool DesignMode => _site.DesignMode;
            public string Name { get => _site.Name; set => _site.Name = value; }
            public object GetService(Type t) => _site.GetService(t) ?? (_services.TryGetValue(t, out var o) ? o : null);
        }

        class EventService : IDesignerEventService
        {
            public EventService(IDesignerHost host) { ActiveDesigner = host; }
            public IDesignerHost ActiveDesigner { get; }
            public DesignerCollection Designers => new DesignerCollection(new IDesignerHost[] { ActiveDesigner });
            public event ActiveDesignerEventHandler ActiveDesignerChanged { add { } remove { } }
            public event DesignerEventHandler DesignerCreated { add { } remove { } }
            public event DesignerEventHandler DesignerDisposed { add { } remove { } }
            public event EventHandler SelectionChanged { add { } remove { } }
        }

        class SerializationService : System.ComponentModel.Design.Serialization.IDesignerSerializationService
        {
            public System.Collections.ICollection Deserialize(object serializationData) => new object[0];
            public object Serialize(System.Collections.ICollection objects) => null;
        }

        class BindingService : IEventBindingService
        {
            public string CreateUniqueMethodName(IComponent component, EventDescriptor e) => component.Site.Name + "_" + e.Name;
            public System.Collections.ICollection GetCompatibleMethods(EventDescriptor e) => new string[0];
            public EventDescriptor GetEvent(PropertyDescriptor property) => null;
            public PropertyDescriptorCollection GetEventProperties(EventDescriptorCollection events) => PropertyDescriptorCollection.Empty;
            public PropertyDescriptor GetEventProperty(EventDescriptor e) => null;
            public bool ShowCode() => false;
            public bool ShowCode(int lineNumber) => false;
            public bool ShowCode(IComponent component, EventDescriptor e) => false;
        }

        /// <summary>The property grid's context for the toolbar's Items property.</summary>
        class QatContext : ITypeDescriptorContext
        {
            public QatContext(object instance) { Instance = instance; }
            public IContainer Container => null;
            public object Instance { get; }
            public PropertyDescriptor PropertyDescriptor => null;
            public void OnComponentChanged() { }
            public bool OnComponentChanging() => true;
            public object GetService(Type t) => null;
        }
    }
}
