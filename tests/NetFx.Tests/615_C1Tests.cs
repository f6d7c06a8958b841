using System.ComponentModel;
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
	}
}
