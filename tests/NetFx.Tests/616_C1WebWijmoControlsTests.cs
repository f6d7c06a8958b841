using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Web.UI;
using System.Web.UI.Design;
using C1.Web.Wijmo.Controls.C1FileExplorer;
using C1.Web.Wijmo.Controls.C1TileList;
using Xunit;

namespace NetFx.Tests
{
	public class WijmoControlsTests
	{
		public class Item
		{
			public string Name { get; set; }
			public string Icon { get; set; }
			public string Tip { get; set; }
		}

		// bound to a list, not a data source control: its pages and filter are the page's to handle
		static C1TileList BoundTileList(bool paging, List<string> events)
		{
			var list = new C1TileList { ID = "tl", ClientIDMode = ClientIDMode.Static, AllowPaging = paging, PageSize = 2,
				TextField = "Name", IconField = "Icon", TooltipField = "Tip" };
			list.DataSource = new[] { "Alpha", "Beta", "Gamma", "Delta", "Epsilon" }
				.Select(n => new Item { Name = n, Icon = n + ".png", Tip = "tip " + n }).ToList();
			list.DataBind();
			list.PageIndexChanging += (s, e) => events.Add("changing " + e.NewPageIndex);
			list.Filtering += (s, e) => events.Add("filtering");
			list.Filtered += (s, e) => events.Add("filtered");
			return list;
		}

		static string Render(Control control)
		{
			var sw = new StringWriter();
			control.RenderControl(new HtmlTextWriter(sw));
			return sw.ToString();
		}

		[Fact]
		public void TileListRendersOnePageOfBoundTilesAndItsOptions()
		{
			var list = BoundTileList(true, new List<string>());
			list.PageIndex = 1;
			string html = Render(list);
			Assert.Contains("alt=\"Gamma\"", html);
			Assert.Contains("src=\"Delta.png\"", html);
			Assert.Contains("title=\"tip Delta\"", html);
			Assert.DoesNotContain("Beta", html);
			Assert.DoesNotContain("Epsilon", html);
			Assert.Contains("wijmo-wijtilelist-pager", html);
			// the hidden state field carries the widget options, defaults left out
			Assert.Contains("id=\"tl_data\"", html);
			Assert.Contains("&quot;pageIndex&quot;:1", html);
			Assert.Contains("&quot;pageCount&quot;:3", html);
			Assert.DoesNotContain("pageSize", html.Replace("&quot;pageSize&quot;:2", ""));
			Assert.Contains("$('#tl').c1tilelist({", list.GetWidgetScript());
		}

		[Fact]
		public void TileListRestoresPostedStateAndRaisesItsEvents()
		{
			var events = new List<string>();
			var list = BoundTileList(true, events);
			var form = new NameValueCollection { { "tl_data", "{\"pageIndex\":0,\"filter\":\"a\",\"pageCount\":9}" } };
			Assert.False(((IPostBackDataHandler)list).LoadPostData("tl", form));
			Assert.Equal("a", list.FilterText);
			Assert.Equal(new[] { "changing 0" }, events);
			string html = Render(list);
			// "Epsilon" holds no "a": four tiles in two pages, the first shown
			Assert.Contains("alt=\"Beta\"", html);
			Assert.DoesNotContain("Gamma", html);
			Assert.Equal(new[] { "changing 0", "filtering", "filtered" }, events);
			Assert.Equal(2, list.PageCount);
		}

		[Fact]
		public void TileListPageIndexRulesAndCancel()
		{
			var unhandled = new C1TileList { ID = "tl", DataSource = new[] { "a" } };
			Assert.Throws<System.Web.HttpException>(() => unhandled.PageIndex = 1);
			var events = new List<string>();
			var list = BoundTileList(true, events);
			Assert.Throws<ArgumentOutOfRangeException>(() => list.PageIndex = -1);
			Assert.Throws<ArgumentOutOfRangeException>(() => list.PageSize = 0);
			list.PageIndexChanging += (s, e) => e.Cancel = true;
			list.PageIndex = 2;
			Assert.Equal(0, list.PageIndex);
			// a vetoed filter is not applied, and Filtered is not raised
			list.Filtering += (s, e) => e.Cancel = true;
			list.FilterText = "Beta";
			Render(list);
			Assert.Equal("", list.FilterText);
			Assert.DoesNotContain("filtered", events);
		}

		[Fact]
		public void TileListCallbackFiltersAndReturnsMarkupWithOptions()
		{
			var list = BoundTileList(false, new List<string>());
			var handler = (ICallbackEventHandler)list;
			handler.RaiseCallbackEvent("{\"filter\":\"Beta\"}");
			string result = handler.GetCallbackResult();
			Assert.StartsWith("{\"tileListMarkup\":", result);
			Assert.Contains("Beta", result);
			Assert.DoesNotContain("Gamma", result);
			Assert.Contains("\"tileListOptions\":\"{", result);
			Assert.Contains("\\\"filter\\\":\\\"Beta\\\"", result);
			// a comma or colon in the text is kept
			handler.RaiseCallbackEvent("{\"filter\":\"a,b:c\"}");
			Assert.Equal("a,b:c", list.FilterText);
		}

		// The site of a control on a design surface: maps application-relative urls into a folder.
		class FolderSite : ISite, IWebApplication, IProjectItem
		{
			readonly string root;
			string url;
			public FolderSite(string root) { this.root = root; }
			public IComponent Component { get { return null; } }
			public IContainer Container { get { return null; } }
			public bool DesignMode { get { return true; } }
			public string Name { get; set; }
			public object GetService(Type t) { return t == typeof(IWebApplication) ? this : null; }
			public IProjectItem RootProjectItem { get { return this; } }
			public IProjectItem GetProjectItemFromUrl(string u) { return new FolderSite(root) { url = u }; }
			public Configuration OpenWebConfiguration(bool isReadOnly) { return null; }
			public string AppRelativeUrl { get { return url; } }
			string IProjectItem.Name { get { return Path.GetFileName(url); } }
			public IProjectItem Parent { get { return null; } }
			public string PhysicalPath { get { return Path.Combine(root, url.TrimStart('~', '/')); } }
		}

		[Fact]
		public void FileExplorerActionsWorkOnTheSiteFolder()
		{
			string root = Path.Combine(Path.GetTempPath(), "wijfe" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(root, "docs"));
			File.WriteAllText(Path.Combine(root, "docs", "file10.txt"), "x");
			File.WriteAllText(Path.Combine(root, "docs", "file9.txt"), "xy");
			File.WriteAllText(Path.Combine(root, "docs", "pic.png"), "p");
			try
			{
				var owner = new Control { Site = new FolderSite(root) };
				var actions = new FileExplorerAction(owner);
				Assert.True(actions.CreateDirectory("~/docs", "sub").Success);
				Assert.False(actions.CreateDirectory("~/docs", "sub").Success);
				// folders first, numbers compared by value, the pattern keeps only .txt files
				var items = actions.GetItems("~/docs", new[] { "*.TXT" });
				Assert.Equal(new[] { "sub", "file9.txt", "file10.txt" }, items.Select(i => i.Name));
				Assert.Equal(2L, items[1].Size);
				Assert.True(actions.Copy(new[] { "~/docs/file9.txt" }, "~/docs/sub").Success);
				Assert.True(File.Exists(Path.Combine(root, "docs", "sub", "file9.txt")));
				// a folder is not copied into its own subfolder
				Assert.False(actions.Copy(new[] { "~/docs" }, "~/docs/sub").Success);
				Assert.False(Directory.Exists(Path.Combine(root, "docs", "sub", "docs")));
				Assert.False(actions.Rename("~/docs/file10.txt", "file10.doc", false).Success);
				Assert.True(actions.Rename("~/docs/file10.txt", "renamed.txt", false).Success);
				Assert.True(actions.Move(new[] { "~/docs/renamed.txt" }, "~/docs/sub").Success);
				Assert.False(actions.Move(new[] { "~/docs/missing.txt" }, "~/docs/sub").Success);
				Assert.True(actions.Delete(new[] { "~/docs/sub" }).Success);
				Assert.Equal(new[] { "file9.txt", "pic.png" }, actions.GetItems("~/docs", new string[0]).Select(i => i.Name));
			}
			finally
			{
				Directory.Delete(root, true);
			}
		}
	}
}
