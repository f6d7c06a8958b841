// Written from its caller (plan106.md P5, package dforms-a): 418's FenleVelPaneDesigner (CreatePreview, CreateToolbars,
// CreateStatusBar, the pane's smart-tag commands) makes the companion tools of a FenleVelPane on the design surface
// with it. It stands in no part. Each tool is made by the designer host (so it is sited, named, serialized and undone
// with the designer's transaction); tool bar items carry the "FenleVelActionEnum.X" tags and the status items the tags
// of 378's FenleVelToolsIntegrator, which binds them to the pane once IntegrateExternalTools is set.
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.FenleVel.Design
{
	internal class PreviewToolsCreator
	{
		private readonly IDesignerHost _host;
		private readonly IContainer _container;
		private string _prefix = string.Empty;

		// the tool bars: each a name and its actions (null: a separator)
		private static readonly object[][] s_toolBars = new object[][]
		{
			new object[] { "File", FenleVelActionEnum.FileOpen, FenleVelActionEnum.FileSave, FenleVelActionEnum.PageSetup, FenleVelActionEnum.Print, FenleVelActionEnum.Reflow },
			new object[] { "Page", FenleVelActionEnum.PrintLayout, null, FenleVelActionEnum.PageSingle, FenleVelActionEnum.PageContinuous, FenleVelActionEnum.PageFacing, FenleVelActionEnum.PageFacingContinuous },
			new object[] { "Navigation", FenleVelActionEnum.GoFirst, FenleVelActionEnum.GoPrev, FenleVelActionEnum.GoPageLabel, FenleVelActionEnum.GoPageNumber, FenleVelActionEnum.GoPageCount, FenleVelActionEnum.GoNext, FenleVelActionEnum.GoLast, null, FenleVelActionEnum.HistoryPrev, FenleVelActionEnum.HistoryNext },
			new object[] { "Zoom", FenleVelActionEnum.ZoomOut, FenleVelActionEnum.ZoomFactor, FenleVelActionEnum.ZoomIn, null, FenleVelActionEnum.ZoomInTool, FenleVelActionEnum.ZoomOutTool },
			new object[] { "Text", FenleVelActionEnum.HandTool, FenleVelActionEnum.SelectTextTool, null, FenleVelActionEnum.Find },
		};

		public PreviewToolsCreator(IDesignerHost host, IContainer container)
		{
			if (host == null)
				throw new ArgumentNullException("host");
			_host = host;
			_container = container ?? host.Container;
		}

		/// <summary>The start of the created tools' names (the pane's site name).</summary>
		public string Prefix
		{
			get { return _prefix; }
			set { _prefix = value ?? string.Empty; }
		}

		/// <summary>
		/// Puts the thumbnail and outline views (in tabs at the left, with a splitter) and the text search panel (at
		/// the right) beside the pane in its parent, each bound to the pane.
		/// </summary>
		public void CreatePreview(FenleVelPane pane)
		{
			if (pane == null)
				throw new ArgumentNullException("pane");
			Control parent = pane.Parent;
			if (parent == null)
				throw new InvalidOperationException("The preview pane has no parent to put its tools in.");
			Prefix = pane.Site != null ? pane.Site.Name : Prefix;
			parent.SuspendLayout();
			try
			{
				TabControl tabs = (TabControl)Create(typeof(TabControl), "Tabs");
				tabs.Dock = DockStyle.Left;
				tabs.Width = 160;
				TabPage thumbPage = (TabPage)Create(typeof(TabPage), "ThumbnailsPage");
				thumbPage.Text = "Thumbnails";
				TabPage outlinePage = (TabPage)Create(typeof(TabPage), "OutlinePage");
				outlinePage.Text = "Outline";
				tabs.TabPages.Add(thumbPage);
				tabs.TabPages.Add(outlinePage);

				FenleVelThumbnailView thumbs = (FenleVelThumbnailView)Create(typeof(FenleVelThumbnailView), "ThumbnailView");
				thumbs.Dock = DockStyle.Fill;
				thumbs.PreviewPane = pane;
				thumbPage.Controls.Add(thumbs);
				FenleVelOutlineView outline = (FenleVelOutlineView)Create(typeof(FenleVelOutlineView), "OutlineView");
				outline.Dock = DockStyle.Fill;
				outline.PreviewPane = pane;
				outlinePage.Controls.Add(outline);

				Splitter splitter = (Splitter)Create(typeof(Splitter), "Splitter");
				splitter.Dock = DockStyle.Left;
				FenleVelTextSearchPanel search = (FenleVelTextSearchPanel)Create(typeof(FenleVelTextSearchPanel), "TextSearchPanel");
				search.Dock = DockStyle.Right;
				search.PreviewPane = pane;

				// docked controls lay out from the last added: the pane fills what the others leave
				pane.Dock = DockStyle.Fill;
				parent.Controls.Add(splitter);
				parent.Controls.Add(tabs);
				parent.Controls.Add(search);
				pane.BringToFront();
			}
			finally
			{
				parent.ResumeLayout(true);
			}
		}

		/// <summary>Puts the preview's tool bars (file, page, navigation, zoom, text) at the top of the parent.</summary>
		public ToolStrip[] CreateToolbars(Control parent)
		{
			if (parent == null)
				throw new ArgumentNullException("parent");
			ToolStrip[] strips = new ToolStrip[s_toolBars.Length];
			// docked at the top in reverse order, so the first tool bar ends up at the top
			for (int i = s_toolBars.Length - 1; i >= 0; i--)
			{
				object[] def = s_toolBars[i];
				ToolStrip ts = (ToolStrip)Create(typeof(ToolStrip), (string)def[0] + "ToolStrip");
				ts.Dock = DockStyle.Top;
				for (int j = 1; j < def.Length; j++)
					ts.Items.Add(CreateItem(def[j]));
				parent.Controls.Add(ts);
				strips[i] = ts;
			}
			return strips;
		}

		/// <summary>Puts the preview's status bar (its status text and progress bar) at the bottom of the parent.</summary>
		public StatusStrip CreateStatus(Control parent)
		{
			if (parent == null)
				throw new ArgumentNullException("parent");
			StatusStrip ss = (StatusStrip)Create(typeof(StatusStrip), "StatusStrip");
			ss.Dock = DockStyle.Bottom;
			ToolStripStatusLabel label = (ToolStripStatusLabel)Create(typeof(ToolStripStatusLabel), "StatusLabel");
			label.Tag = FenleVelToolsIntegrator.c_PreviewStatusLabelTag;
			label.Spring = true;
			label.TextAlign = ContentAlignment.MiddleLeft;
			ToolStripProgressBar progress = (ToolStripProgressBar)Create(typeof(ToolStripProgressBar), "ProgressBar");
			progress.Tag = FenleVelToolsIntegrator.c_PreviewProgressBarTag;
			ss.Items.Add(label);
			ss.Items.Add(progress);
			parent.Controls.Add(ss);
			return ss;
		}

		// a tool bar item of an action: the page number a text box, the zoom factor a combo box, the page labels
		// labels, the others buttons; its tag names its action and its text the action's name
		private ToolStripItem CreateItem(object action)
		{
			if (action == null)
				return (ToolStripItem)Create(typeof(ToolStripSeparator), "Separator");
			FenleVelActionEnum a = (FenleVelActionEnum)action;
			Type type;
			switch (a)
			{
				case FenleVelActionEnum.GoPageNumber: type = typeof(ToolStripTextBox); break;
				case FenleVelActionEnum.ZoomFactor: type = typeof(ToolStripComboBox); break;
				case FenleVelActionEnum.GoPageLabel:
				case FenleVelActionEnum.GoPageCount: type = typeof(ToolStripLabel); break;
				default: type = typeof(ToolStripButton); break;
			}
			ToolStripItem item = (ToolStripItem)Create(type, a.ToString());
			item.Tag = "FenleVelActionEnum." + a.ToString();
			if (item is ToolStripButton)
			{
				item.Text = a.ToString();
				item.DisplayStyle = ToolStripItemDisplayStyle.Text;
			}
			else if (a == FenleVelActionEnum.GoPageLabel)
				item.Text = "Page";
			return item;
		}

		// a component of the host with the prefix and name (made unique among the container's components)
		private IComponent Create(Type type, string name)
		{
			string baseName = _prefix + name;
			string unique = baseName;
			for (int n = 1; _container != null && _container.Components[unique] != null; n++)
				unique = baseName + n;
			return _host.CreateComponent(type, unique);
		}
	}
}
