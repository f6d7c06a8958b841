using System.ComponentModel;
using System.ComponentModel.Design;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using C1.Web.UI.Controls.C1Calendar;
using C1.Web.UI.Controls.C1GridView;
using C1.Web.UI.Controls.C1MultiPage;
using C1.Web.UI.Controls.C1TabStrip;
using Xunit;

namespace NetFx.Tests
{
	public class WebUIDesignTests
	{
		// the property grid's part: the converter named on the control's property, found by its type name
		static TypeConverter ConverterOf(object control, string property)
		{
			var converter = TypeDescriptor.GetProperties(control)[property].Converter;
			Assert.Equal("C1.Web.UI.Design.3", converter.GetType().Assembly.GetName().Name);
			return converter;
		}

		[Fact]
		public void TabStripOffersTheMultiPagesBesideIt()
		{
			// the controls of one naming container, as a designed page holds them
			var page = new Page();
			var strip = new C1TabStrip { ID = "tabs" };
			page.Controls.Add(new C1MultiPage { ID = "pages1" });
			page.Controls.Add(new Label { ID = "label" });
			page.Controls.Add(strip);
			page.Controls.Add(new C1MultiPage { ID = "pages2" });

			var converter = ConverterOf(strip, "MultiPageID");
			// the designers' own context over the selected control
			var context = (ITypeDescriptorContext)System.Activator.CreateInstance(converter.GetType().Assembly.GetType("C1.Web.UI.Design.TypeDescriptorContext"), strip);
			Assert.True(converter.GetStandardValuesSupported(context));
			Assert.False(converter.GetStandardValuesExclusive(context));
			Assert.Equal(new[] { "pages1", "pages2" }, converter.GetStandardValues(context).Cast<string>().ToArray());
			// no context (no selected control): no list
			Assert.False(converter.GetStandardValuesSupported(null));
			Assert.Null(converter.GetStandardValues(null));
		}

		[Fact]
		public void FormatPropertiesOfferTheirFormatsAndAcceptOthers()
		{
			var title = ConverterOf(new C1Calendar(), "CalendarTitle");
			Assert.True(title.GetStandardValuesSupported(null));
			Assert.False(title.GetStandardValuesExclusive(null));
			Assert.Contains("{0:MMMM yyyy}", title.GetStandardValues(null).Cast<string>());

			var format = ConverterOf(new C1BoundField(), "DataFormatString");
			Assert.False(format.GetStandardValuesExclusive(null));
			Assert.Equal(new[] { "{0:c}", "{0:#}", "{0:0}", "{0:0.00}", "{0:#,##0.00}", "{0:0%}", "{0:0.00%}" },
				format.GetStandardValues(null).Cast<string>().ToArray());
		}
			// the tab strip's item editor as the designer opens it: its tree of tabs, then the toolbar's Copy and Paste,
		// which carry a tab through the strip's serializer and append the copy to the strip
		[Fact]
		public void TabStripEditorCopiesAndPastesATab()
		{
			var strip = new C1TabStrip { ID = "Tabs1" };
			strip.Tabs.Add(new C1Tab { Text = "Home", Value = "h" });
			strip.Tabs.Add(new C1Tab { Text = "News", Value = "n" });
			using (var editor = new C1.Web.UI.Design.C1TabStripDesignerForm(strip))
			{
				editor.Show();                                // shown (not modal): the tree raises its selection events
				var tree = (System.Windows.Forms.TreeView)editor.Controls.Find("treeView", true).Single();
				var root = tree.Nodes[0];
				Assert.Equal(new[] { "Home", "News" }, root.Nodes.Cast<System.Windows.Forms.TreeNode>().Select(n => n.Text));
				var tools = (System.Windows.Forms.ToolStrip)editor.Controls.Find("toolStrip", true).Single();

				tools.Items["Paste"].PerformClick();          // nothing copied yet: nothing pasted
				Assert.Equal(2, strip.Tabs.Count);

				tree.SelectedNode = root.Nodes[1];
				tools.Items["Copy"].PerformClick();
				tree.SelectedNode = root;                     // the strip itself takes no paste
				tools.Items["Paste"].PerformClick();
				Assert.Equal(2, strip.Tabs.Count);
				var home = root.Nodes[0];
				tree.SelectedNode = home;                     // pasted under a tab: a copy among its own tabs
				tools.Items["Paste"].PerformClick();
				Assert.Equal(2, strip.Tabs.Count);
				C1Tab pasted = strip.Tabs[0].Tabs.Cast<C1Tab>().Single();
				Assert.Equal("News", pasted.Text);
				Assert.Equal("n", pasted.Value);
				Assert.NotSame(strip.Tabs[1], pasted);
				Assert.Equal("News", home.Nodes[0].Text);

				tree.SelectedNode = root.Nodes[1];
				tools.Items["Cut"].PerformClick();            // cut: copied, then removed from the strip
				Assert.Equal(new[] { "Home" }, strip.Tabs.Cast<C1Tab>().Select(x => x.Text));
				Assert.Single(root.Nodes);
			}
		}

		// an item editor shown (not modal, so that its tree raises its selection events): its tree and its toolbar
		static System.Windows.Forms.TreeView ShowEditor(System.Windows.Forms.Form editor, out System.Windows.Forms.ToolStrip tools)
		{
			editor.Show();
			tools = (System.Windows.Forms.ToolStrip)editor.Controls.Find("toolStrip", true).Single();
			return (System.Windows.Forms.TreeView)editor.Controls.Find("treeView", true).Single();
		}

		// the accordion's item editor: its tree of panes, then Copy and Paste through the accordion's serializer, which
		// gives the pasted pane a free ID, and Cut
		[Fact]
		public void AccordionEditorCopiesPastesAndCutsAPane()
		{
			var accordion = new C1.Web.UI.Controls.C1Accordion.C1Accordion { ID = "Acc1" };
			accordion.Panes.Add(new C1.Web.UI.Controls.C1Accordion.C1AccordionPane(accordion) { ID = "Home" });
			accordion.Panes.Add(new C1.Web.UI.Controls.C1Accordion.C1AccordionPane(accordion) { ID = "News", ButtonImageUrl = "news.gif" });
			using (var editor = new C1.Web.UI.Design.C1AccordionDesignerForm(accordion, null))
			{
				System.Windows.Forms.ToolStrip tools;
				var tree = ShowEditor(editor, out tools);
				var root = tree.Nodes[0];
				Assert.Equal(new[] { "Home", "News" }, root.Nodes.Cast<System.Windows.Forms.TreeNode>().Select(n => n.Text));

				tree.SelectedNode = root.Nodes[1];
				tools.Items["Copy"].PerformClick();
				tree.SelectedNode = root;                     // pasted on the accordion: appended
				tools.Items["Paste"].PerformClick();
				Assert.Equal(3, accordion.Panes.Count);
				var pasted = accordion.Panes[2];
				Assert.Equal("news.gif", pasted.ButtonImageUrl);
				Assert.NotEqual("News", pasted.ID);          // the copied ID is taken: a free one
				Assert.Equal(pasted.ID, root.Nodes[2].Text);

				tree.SelectedNode = root.Nodes[0];
				tools.Items["Cut"].PerformClick();
				Assert.Equal(new[] { "News", pasted.ID }, accordion.Panes.Cast<C1.Web.UI.Controls.C1Accordion.C1AccordionPane>().Select(p => p.ID));
			}
		}

		// the menu's item editor: its tree of items of each kind, Copy and Paste through the menu's serializer (a copied
		// item keeps its submenu), and Cut, which removes the item from its owner
		[Fact]
		public void MenuEditorCopiesPastesAndCutsItems()
		{
			var menu = new C1.Web.UI.Controls.C1Menu.C1Menu { ID = "Menu1" };
			menu.Items.Add(new C1.Web.UI.Controls.C1Menu.C1MenuItemHeader { Text = "Title" });
			var file = new C1.Web.UI.Controls.C1Menu.C1MenuItem { Text = "File" };
			menu.Items.Add(file);
			file.Items.Add(new C1.Web.UI.Controls.C1Menu.C1MenuItem { Text = "Open" });
			file.Items.Add(new C1.Web.UI.Controls.C1Menu.C1MenuItemSeparator());
			using (var editor = new C1.Web.UI.Design.C1MenuDesignerForm(menu, null))
			{
				System.Windows.Forms.ToolStrip tools;
				var tree = ShowEditor(editor, out tools);
				var root = tree.Nodes[0];
				Assert.Equal(new[] { "Title", "File" }, root.Nodes.Cast<System.Windows.Forms.TreeNode>().Select(n => n.Text));
				Assert.Equal(new[] { "Open", "Separator" }, root.Nodes[1].Nodes.Cast<System.Windows.Forms.TreeNode>().Select(n => n.Text));

				tree.SelectedNode = root.Nodes[1];
				tools.Items["Copy"].PerformClick();
				tree.SelectedNode = root;
				tools.Items["Paste"].PerformClick();
				Assert.Equal(3, menu.Items.Count);
				var pasted = (C1.Web.UI.Controls.C1Menu.C1MenuItem)menu.Items[2];
				Assert.NotSame(file, pasted);
				Assert.Equal("File", pasted.Text);
				Assert.Equal("Open", ((C1.Web.UI.Controls.C1Menu.C1MenuItem)pasted.Items[0]).Text);
				Assert.IsType<C1.Web.UI.Controls.C1Menu.C1MenuItemSeparator>(pasted.Items[1]);
				Assert.Equal(2, root.Nodes[2].Nodes.Count);

				tree.SelectedNode = root.Nodes[1].Nodes[0];   // an item of a submenu: cut from its owner
				tools.Items["Cut"].PerformClick();
				Assert.IsType<C1.Web.UI.Controls.C1Menu.C1MenuItemSeparator>(file.Items.Cast<object>().Single());
			}
		}

		// the menu's bindings editor, as its designer opens it: it edits copies; OK puts them in the menu, Cancel does not
		[Fact]
		public void MenuBindingsEditorAddsAndRemovesBindingsOnOkOnly()
		{
			// Mono's System.Design lacks the data field lists (DataSourceViewSchemaConverter) the bindings' fields
			// name, which the editor's property grid asks for: here the grid is shown no properties of a binding
			var hidden = new NoProperties();
			TypeDescriptor.AddProvider(hidden, typeof(C1.Web.UI.Controls.C1Menu.C1MenuItemBinding));
			try { EditMenuBindings(); }
			finally { TypeDescriptor.RemoveProvider(hidden, typeof(C1.Web.UI.Controls.C1Menu.C1MenuItemBinding)); }
		}

		class NoProperties : TypeDescriptionProvider
		{
			class Descriptor : CustomTypeDescriptor
			{
				public override PropertyDescriptorCollection GetProperties() { return PropertyDescriptorCollection.Empty; }
				public override PropertyDescriptorCollection GetProperties(System.Attribute[] attributes) { return PropertyDescriptorCollection.Empty; }
			}
			public override ICustomTypeDescriptor GetTypeDescriptor(System.Type objectType, object instance) { return new Descriptor(); }
		}

		static void EditMenuBindings()
		{
			var menu = new C1.Web.UI.Controls.C1Menu.C1Menu { ID = "Menu1" };
			var first = new C1.Web.UI.Controls.C1Menu.C1MenuItemBinding { TextField = "t" };
			menu.DataBindings.Add(first);
			using (var editor = new C1.Web.UI.Design.C1MenuBindingsEditorForm())
			{
				editor.SetComponent(menu);
				editor.Show();
				var list = (System.Windows.Forms.ListBox)editor.Controls.Find("bindings", true).Single();
				Assert.Equal("t", ((C1.Web.UI.Controls.C1Menu.C1MenuItemBinding)list.Items[0]).TextField);
				((System.Windows.Forms.Button)editor.Controls.Find("add", true).Single()).PerformClick();
				((C1.Web.UI.Controls.C1Menu.C1MenuItemBinding)list.SelectedItem).TextField = "name";
				list.SelectedIndex = 0;
				((System.Windows.Forms.Button)editor.Controls.Find("remove", true).Single()).PerformClick();
				Assert.Same(first, menu.DataBindings.Single());   // nothing applied yet
				((System.Windows.Forms.Button)editor.Controls.Find("ok", true).Single()).PerformClick();
			}
			Assert.Equal("name", menu.DataBindings.Single().TextField);
			Assert.Throws<System.ArgumentException>(() => new C1.Web.UI.Design.C1MenuBindingsEditorForm().SetComponent(new Label()));
		}

		// the toolbar's item editor: its tree of items, Copy and Paste of a group through the toolbar's serializer, which
		// loads the copy with every part and its own items (LayoutType.IncludeNested), and Cut
		[Fact]
		public void ToolBarEditorCopiesAGroupWithItsItemsAndCutsAnItem()
		{
			var bar = new C1.Web.UI.Controls.C1ToolBar.C1ToolBar { ID = "Bar1" };
			var group = new C1.Web.UI.Controls.C1ToolBar.C1ToolBarGroup();
			bar.Items.Add(group);
			group.Items.Add(new C1.Web.UI.Controls.C1ToolBar.C1ToolBarButton { Text = "Open", CommandName = "open" });
			group.Items.Add(new C1.Web.UI.Controls.C1ToolBar.C1ToolBarButton { Text = "Save" });
			bar.Items.Add(new C1.Web.UI.Controls.C1ToolBar.C1ToolBarButton { Text = "Help" });
			using (var editor = new C1.Web.UI.Design.C1ToolBarDesignerForm(bar))
			{
				System.Windows.Forms.ToolStrip tools;
				var tree = ShowEditor(editor, out tools);
				var root = tree.Nodes[0];
				Assert.Equal("Bar1", root.Text);
				Assert.Equal(new[] { "Open", "Save" }, root.Nodes[0].Nodes.Cast<System.Windows.Forms.TreeNode>().Select(n => n.Text));

				tree.SelectedNode = root.Nodes[0];
				tools.Items["Copy"].PerformClick();
				tree.SelectedNode = root;
				tools.Items["Paste"].PerformClick();
				Assert.Equal(3, bar.Items.Count);
				var pasted = Assert.IsType<C1.Web.UI.Controls.C1ToolBar.C1ToolBarGroup>(bar.Items[2]);
				Assert.NotSame(group, pasted);
				var buttons = pasted.Items.Cast<C1.Web.UI.Controls.C1ToolBar.C1ToolBarButton>().ToArray();
				Assert.Equal(new[] { "Open", "Save" }, buttons.Select(b => b.Text));
				Assert.Equal("open", buttons[0].CommandName);   // a behavior setting, loaded with the rest
				Assert.Equal(2, root.Nodes[2].Nodes.Count);

				tree.SelectedNode = root.Nodes[0].Nodes[0];
				tools.Items["Cut"].PerformClick();            // cut from its group
				Assert.Equal(new[] { "Save" }, group.Items.Cast<C1.Web.UI.Controls.C1ToolBar.C1ToolBarButton>().Select(b => b.Text));
			}
		}

		// the tree view's item editor: its tree of nodes, then Copy and Paste through the tree's serializer and Cut
		[Fact]
		public void TreeViewEditorCopiesPastesAndCutsANode()
		{
			var treeView = new C1.Web.UI.Controls.C1TreeView.C1TreeView { ID = "Tree1" };
			treeView.Nodes.Add(new C1.Web.UI.Controls.C1TreeView.C1TreeViewNode("Home") { Value = "h" });
			treeView.Nodes.Add(new C1.Web.UI.Controls.C1TreeView.C1TreeViewNode("News") { Value = "n" });
			using (var editor = new C1.Web.UI.Design.C1TreeViewDesignerForm(treeView))
			{
				editor.Show();
				var tree = (System.Windows.Forms.TreeView)editor.Controls.Find("treeView", true).Single();
				var root = tree.Nodes[0];
				Assert.Equal(new[] { "Home", "News" }, root.Nodes.Cast<System.Windows.Forms.TreeNode>().Select(n => n.Text));
				var tools = (System.Windows.Forms.ToolStrip)editor.Controls.Find("toolStrip", true).Single();

				tree.SelectedNode = root.Nodes[1];
				tools.Items["Copy"].PerformClick();
				var home = root.Nodes[0];
				tree.SelectedNode = home;                     // pasted under a node: a copy among its own nodes
				tools.Items["Paste"].PerformClick();
				Assert.Equal(2, treeView.Nodes.Count);
				var pasted = treeView.Nodes[0].Nodes.Cast<C1.Web.UI.Controls.C1TreeView.C1TreeViewNode>().Single();
				Assert.Equal("News", pasted.Text);
				Assert.Equal("n", pasted.Value);
				Assert.NotSame(treeView.Nodes[1], pasted);
				Assert.Same(treeView, pasted.TreeView);

				tree.SelectedNode = root.Nodes[1];
				tools.Items["Cut"].PerformClick();            // cut: copied, then removed from the tree
				Assert.Equal(new[] { "Home" }, treeView.Nodes.Cast<C1.Web.UI.Controls.C1TreeView.C1TreeViewNode>().Select(x => x.Text));
				Assert.Single(root.Nodes);
			}
		}
			// the page designer's part for the client handler editor: the page's script blocks
		class PageDesigner : System.Web.UI.Design.WebFormsRootDesigner
		{
			public System.Collections.Generic.List<System.Web.UI.Design.ClientScriptItem> Scripts = new System.Collections.Generic.List<System.Web.UI.Design.ClientScriptItem>();
			public override System.Web.UI.Design.ClientScriptItemCollection GetClientScriptsInDocument() { return new System.Web.UI.Design.ClientScriptItemCollection(Scripts.ToArray()); }
			public override void AddClientScriptToDocument(System.Web.UI.Design.ClientScriptItem scriptItem) { Scripts.Add(scriptItem); }
			public override string DocumentUrl { get { return ""; } }
			public override bool IsDesignerViewLocked { get { return false; } }
			public override bool IsLoading { get { return false; } }
			public override System.Web.UI.Design.WebFormsReferenceManager ReferenceManager { get { return null; } }
			public override string AddControlToDocument(Control newControl, Control referenceControl, System.Web.UI.Design.ControlLocation location) { return null; }
			protected override void GetControlViewAndTag(Control control, out System.Web.UI.Design.IControlDesignerView view, out System.Web.UI.Design.IControlDesignerTag tag) { view = null; tag = null; }
			public override void RemoveClientScriptFromDocument(string clientScriptId) { }
			public override void RemoveControlFromDocument(Control control) { }
		}

		class ControlDesigner : System.Web.UI.Design.ControlDesigner { }

		// the designer host's part: the page and its control, their designers, the change service and the property
		// grid's drop-down, where the "user" picks an entry of the editor's list
		class Host : IDesignerHost, ISite, ITypeDescriptorContext, IComponentChangeService, System.Windows.Forms.Design.IWindowsFormsEditorService
		{
			public Page Page = new Page();
			public PageDesigner PageDesigner = new PageDesigner();
			public ControlDesigner Designer;
			public Control Control;
			public string[] Shown;
			public System.Func<string[], int> User;
			public Host(Control control, string property)
			{
				Control = control;
				control.Site = this;
				Page.Controls.Add(control);
				// Mono's web ControlDesigner is not implemented: the designer is made without its constructor and given
				// its control as Initialize would
				Designer = (ControlDesigner)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(ControlDesigner));
				typeof(System.ComponentModel.Design.ComponentDesigner).GetField("_component", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(Designer, control);
				PropertyDescriptor = TypeDescriptor.GetProperties(control)[property];
			}
			public object GetService(System.Type serviceType) { return serviceType.IsInstanceOfType(this) ? this : null; }
			public IDesigner GetDesigner(IComponent component) { return component == Page ? (IDesigner)PageDesigner : component == Control ? Designer : null; }
			public IComponent RootComponent { get { return Page; } }
			public object Instance { get { return Control; } }
			public PropertyDescriptor PropertyDescriptor { get; private set; }
			public void DropDownControl(System.Windows.Forms.Control control)
			{
				var list = (System.Windows.Forms.ListBox)control;
				Shown = list.Items.Cast<object>().Select(o => o.ToString()).ToArray();
				list.SelectedIndex = User(Shown);
			}
			public void CloseDropDown() { }
			public System.Windows.Forms.DialogResult ShowDialog(System.Windows.Forms.Form dialog) { return System.Windows.Forms.DialogResult.None; }
			public IComponent Component { get { return Control; } }
			public IContainer Components;
			public IContainer Container { get { return Components; } }
			public bool DesignMode { get { return true; } }
			public string Name { get; set; }
			public bool Loading { get { return false; } }
			public bool InTransaction { get { return false; } }
			public string RootComponentClassName { get { return "Page"; } }
			public string TransactionDescription { get { return null; } }
			public event System.EventHandler Activated, Deactivated, LoadComplete;
			public event DesignerTransactionCloseEventHandler TransactionClosed, TransactionClosing;
			public event System.EventHandler TransactionOpened, TransactionOpening;
			public void Activate() { }
			public IComponent CreateComponent(System.Type componentClass) { return null; }
			public IComponent CreateComponent(System.Type componentClass, string name) { return null; }
			public DesignerTransaction CreateTransaction() { return null; }
			public DesignerTransaction CreateTransaction(string description) { return null; }
			public void DestroyComponent(IComponent component) { }
			public System.Type GetType(string typeName) { return System.Type.GetType(typeName); }
			public void AddService(System.Type serviceType, object serviceInstance) { }
			public void AddService(System.Type serviceType, object serviceInstance, bool promote) { }
			public void AddService(System.Type serviceType, ServiceCreatorCallback callback) { }
			public void AddService(System.Type serviceType, ServiceCreatorCallback callback, bool promote) { }
			public void RemoveService(System.Type serviceType) { }
			public void RemoveService(System.Type serviceType, bool promote) { }
			public bool OnComponentChanging() { return true; }
			public void OnComponentChanged() { }
			public event ComponentEventHandler ComponentAdded, ComponentAdding, ComponentRemoved, ComponentRemoving;
			public event ComponentChangedEventHandler ComponentChanged;
			public event ComponentChangingEventHandler ComponentChanging;
			public event ComponentRenameEventHandler ComponentRename;
			public void OnComponentChanged(object component, MemberDescriptor member, object oldValue, object newValue) { Changed = component; }
			// what the designer last heard as changed; the property grid's word that it set the edited property
			public object Changed;
			public void PropertySet() { ComponentChanged(this, new ComponentChangedEventArgs(Control, PropertyDescriptor, null, null)); }
			public void OnComponentChanging(object component, MemberDescriptor member) { }
		}

		static object EditHandler(Host host)
		{
			var editor = (System.Drawing.Design.UITypeEditor)host.PropertyDescriptor.GetEditor(typeof(System.Drawing.Design.UITypeEditor));
			Assert.Equal("C1ClientHandlerUITypeEditor", editor.GetType().Name);
			return editor.EditValue(host, host, "");
		}

		[Fact]
		public void ClientHandlerEditorListsThePagesScriptFunctions()
		{
			var host = new Host(new C1.Web.UI.Controls.C1ProgressBar.C1ProgressBar { ID = "Bar1" }, "OnClientBeforeProgressChanging");
			host.PageDesigner.Scripts.Add(new System.Web.UI.Design.ClientScriptItem(
				"function b_changing(sender, e) { }\n// function commented() { }\n/* function inBlock() { } */\nvar s = \"function inQuotes(\";\nfunction a_changing() { }",
				null, "javascript", "text/javascript", "s1"));
			host.PageDesigner.Scripts.Add(new System.Web.UI.Design.ClientScriptItem("function external() { }", "lib.js", "javascript", "text/javascript", "s2"));
			host.PageDesigner.Scripts.Add(new System.Web.UI.Design.ClientScriptItem("function vb() { }", null, "vbscript", "text/vbscript", "s3"));
			host.User = shown => System.Array.IndexOf(shown, "b_changing");
			Assert.Equal("b_changing", EditHandler(host));
			// the new handler's entry first, then the page's own functions, sorted; none in comments, strings, files or VBScript
			Assert.Equal(new[] { "a_changing", "b_changing" }, host.Shown.Skip(1).ToArray());
			// nothing picked: the value stays
			host.User = shown => -1;
			Assert.Equal("", EditHandler(host));
		}

		[Fact]
		public void ClientHandlerEditorAddsANewHandlerUnderAFreeName()
		{
			// one editor serves the property of every progress bar: first a drop-down closed on another bar
			var other = new Host(new C1.Web.UI.Controls.C1ProgressBar.C1ProgressBar { ID = "Bar0" }, "OnClientBeforeProgressChanging");
			other.User = shown => -1;
			EditHandler(other);
			var host = new Host(new C1.Web.UI.Controls.C1ProgressBar.C1ProgressBar { ID = "Bar1" }, "OnClientBeforeProgressChanging");
			host.PageDesigner.Scripts.Add(new System.Web.UI.Design.ClientScriptItem("function Bar1_OnClientBeforeProgressChanging() { }", null, "javascript", "text/javascript", "VelteNorClientScript1"));
			host.User = shown => 0;
			Assert.Equal("Bar1_OnClientBeforeProgressChanging1", EditHandler(host));
			var added = host.PageDesigner.Scripts.Last();
			// named for this bar (not the one edited before), with the property's client arguments and the next free script ID
			Assert.Equal("VelteNorClientScript2", added.Id);
			Assert.Equal("\nfunction Bar1_OnClientBeforeProgressChanging1(sender, eventargs){\n  //\r\n  // Put your code here.\r\n  //\n};\n", added.Text);
		}

		[Fact]
		public void ANewHandlerRaisesItsControlAsChangedOnceThePropertyIsSet()
		{
			var host = new Host(new C1.Web.UI.Controls.C1ProgressBar.C1ProgressBar { ID = "Bar2" }, "OnClientBeforeProgressChanging");
			host.User = shown => 0;
			Assert.Equal("Bar2_OnClientBeforeProgressChanging", EditHandler(host));
			// the designer is told that the bar changed, so that it writes the bar's client setup again
			host.PropertySet();
			Assert.Same(host.Control, host.Changed);
		}

		// A designer as a design surface makes it from its control's [Designer] attribute: the surface's host finds the
		// type the attribute names, and makes it (non-public constructor too, as TypeDescriptor.CreateDesigner does).
		// Mono's web ControlDesigner constructor is not implemented: the designer's constructor runs to there, then the
		// designer is given its control as Initialize would.
		static System.Web.UI.Design.ControlDesigner DesignerOf(IDesignerHost host, Control control)
		{
			var attribute = (DesignerAttribute)TypeDescriptor.GetAttributes(control)[typeof(DesignerAttribute)];
			var type = host.GetType(attribute.DesignerTypeName);
			var designer = (System.Web.UI.Design.ControlDesigner)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(type);
			var all = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;
			var e = Assert.Throws<System.Reflection.TargetInvocationException>(() => type.GetConstructor(all, null, System.Type.EmptyTypes, null).Invoke(designer, null));
			Assert.IsType<System.NotImplementedException>(e.InnerException);
			typeof(ComponentDesigner).GetField("_component", all).SetValue(designer, control);
			return designer;
		}

		// the designer's own smart-tag list, as its ActionLists adds it after the base's (Mono's base ActionLists is not
		// implemented)
		static DesignerActionList ListOf(System.Web.UI.Design.ControlDesigner designer, string listType)
		{
			return (DesignerActionList)System.Activator.CreateInstance(designer.GetType().Assembly.GetType(listType, true),
				System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, new object[] { designer }, null);
		}

		// The slider's, web schedule's and upload's designers, named by their controls, come from the design assembly; each
		// one's smart tag offers its control's properties (the slider's without a second thumb) and sets them. The
		// schedule storages' DataMember editor is named without its assembly: the host resolves it by its name, as a
		// designer host that loads the design assembly does.
		[Fact]
		public void SliderAndScheduleDesignersAndTheDataMemberEditorAreFoundByTheirControls()
		{
			using (var surface = new DesignSurface())
			{
				var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
				var slider = new C1.Web.UI.Controls.C1Slider.C1Slider { ID = "slider1" };
				var list = ListOf(DesignerOf(host, slider), "C1.Web.UI.Design.C1SliderDesigner+C1SliderDesignerActionList");
				var items = list.GetSortedActionItems().OfType<DesignerActionPropertyItem>().Select(i => i.MemberName).ToArray();
				Assert.Equal(new[] { "ShowDecrementButton", "ShowThumbButton", "ShowIncrementButton" }, items.Take(3));
				Assert.All(items, name => Assert.NotNull(TypeDescriptor.GetProperties(list)[name]));
				TypeDescriptor.GetProperties(list)["ShowThumbButton"].SetValue(list, false);
				Assert.False(slider.ShowThumbButton);

				var schedule = new C1.Web.UI.Controls.MisaVia.MisaVia { ID = "schedule1" };
				list = ListOf(DesignerOf(host, schedule), "C1.Web.UI.Design.MisaViaActionList");
				Assert.Contains("GetDialogsTemplates", list.GetSortedActionItems().OfType<DesignerActionMethodItem>().Select(i => i.MemberName));
				TypeDescriptor.GetProperties(list)["ShowWorkTimeOnly"].SetValue(list, true);
				Assert.True(schedule.ShowWorkTimeOnly);

				var upload = new C1.Web.UI.Controls.C1Upload.C1Upload { ID = "upload1" };
				list = ListOf(DesignerOf(host, upload), "C1.Web.UI.Design.C1UploadActionList");
				TypeDescriptor.GetProperties(list)["ShowTooltip"].SetValue(list, true);
				Assert.True(upload.ShowFullPathToolTip);

				System.ResolveEventHandler resolve = (sender, e) =>
					e.Name.StartsWith("C1.Web.UI.Design.") && typeof(C1.Web.UI.Design.C1CalendarDesigner).Assembly.GetType(e.Name) != null ? typeof(C1.Web.UI.Design.C1CalendarDesigner).Assembly : null;
				System.AppDomain.CurrentDomain.TypeResolve += resolve;
				try
				{
					var editor = TypeDescriptor.GetProperties(schedule.DataStorage.AppointmentStorage)["DataMember"].GetEditor(typeof(System.Drawing.Design.UITypeEditor));
					Assert.Equal("C1.Web.UI.Design.C1DataMemberEditor", editor.GetType().FullName);
				}
				finally
				{
					System.AppDomain.CurrentDomain.TypeResolve -= resolve;
				}
			}
		}

		// The calendar's WebSchedule editor (MisaViaEditor) lists the page's web schedules, with an empty entry first,
		// and returns the one picked; the calendar designer's smart tag sets the property through its descriptor and
		// resets the day format to the calendar's own default.
		[Fact]
		public void CalendarDesignerPicksAWebScheduleAndResetsTheDayFormat()
		{
			var calendar = new C1Calendar { ID = "cal1" };
			var host = new Host(calendar, "WebSchedule");
			host.Components = new System.ComponentModel.Container();
			// the page's web schedules (318's, made as a page makes them: their licence is checked at PreRender)
			host.Components.Add(new C1.Web.UI.Controls.MisaVia.MisaVia { ID = "schedule1" });
			host.Components.Add(new Label { ID = "label1" });
			host.Components.Add(new C1.Web.UI.Controls.MisaVia.MisaVia { ID = "schedule2" });
			var editor = (System.Drawing.Design.UITypeEditor)host.PropertyDescriptor.GetEditor(typeof(System.Drawing.Design.UITypeEditor));
			Assert.Equal("MisaViaEditor", editor.GetType().Name);
			host.User = shown => System.Array.IndexOf(shown, "schedule1");
			Assert.Equal("schedule1", editor.EditValue(host, host, ""));
			Assert.Equal(new[] { "", "schedule1", "schedule2" }, host.Shown);
			host.User = shown => -1;
			Assert.Equal("schedule1", editor.EditValue(host, host, "schedule1"));

			// the designer made as the host above makes its own (Mono's web ControlDesigner is not implemented)
			var designer = (C1.Web.UI.Design.C1CalendarDesigner)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(C1.Web.UI.Design.C1CalendarDesigner));
			typeof(ComponentDesigner).GetField("_component", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(designer, calendar);
			var list = System.Activator.CreateInstance(typeof(C1.Web.UI.Design.C1CalendarDesigner).Assembly.GetType("C1.Web.UI.Design.C1CalendarActionList", true),
				System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, new object[] { designer }, null);
			var properties = TypeDescriptor.GetProperties(list);
			Assert.Equal("MisaViaEditor", properties["WebSchedule"].GetEditor(typeof(System.Drawing.Design.UITypeEditor)).GetType().Name);
			properties["WebSchedule"].SetValue(list, "schedule1");
			Assert.Equal("schedule1", calendar.WebSchedule);
			calendar.MonthDayFormat = MonthDayFormat.ZeroPadding;
			Assert.True(properties["MonthDayFormat"].CanResetValue(list));
			properties["MonthDayFormat"].ResetValue(list);
			Assert.Equal(MonthDayFormat.NoPadding, calendar.MonthDayFormat);
		}
	}
}
