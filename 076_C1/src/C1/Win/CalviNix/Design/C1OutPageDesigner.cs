/*
 * Design-time support for an out page inside an out bar. The page stays visible on the design
 * surface, while its PageVisible setting lives in a designer shadow property that the grid edits.
 * Dropping a toolbar onto an empty page wraps the drop and the toolbar setup in one transaction.
 * The page's add-page verbs forward to the designer of the parent out bar.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Win.CalviNix.Design
{
	internal class C1OutPageDesigner : System.Windows.Forms.Design.ParentControlDesigner
	{
		private IDesignerHost _host = null;
		private ISelectionService _ss = null;
		private DesignerVerbCollection _verbs = null;
		public override void Initialize(IComponent component)
		{
			_page = component as C1OutPage;
			base.Initialize (component);
			_host = (IDesignerHost)GetService(typeof(IDesignerHost));
			_ss = (ISelectionService)GetService(typeof(ISelectionService));
			// The page's real PageVisible is copied into the shadow property before the page is
			// forced visible, so hiding a page never hides it from the designer.
			if (_page != null)
			{
				PageVisible = _page.PageVisible;
				_page.PageVisible = true;
			}		
		}
		protected override void PreFilterProperties(System.Collections.IDictionary props)
		{
			base.PreFilterProperties (props);
			props.Remove("DrawGrid");
			props.Remove("GridSize");
			props.Remove("SnapToGrid");
			// Replacing the descriptor with one on this designer type routes PageVisible reads and
			// writes to the shadow property.
			props["PageVisible"] = TypeDescriptor.CreateProperty(this.GetType(), 
				(PropertyDescriptor)props["PageVisible"], new Attribute[0]);
		}

		public bool PageVisible
		{
			// With no shadow value stored, the page counts as visible.
			get { return !ShadowProperties.Contains("PageVisible") || 
					  (bool)ShadowProperties["PageVisible"]; }
			set { ShadowProperties["PageVisible"] = value; }
		}
		public override void OnSetComponentDefaults()
		{
			base.OnSetComponentDefaults(); 
			_page.SetDefaults();
		} 
		protected override void OnDragDrop(DragEventArgs de)
		{
			// The transaction applies only when a toolbar is dropped onto a page that sits in an
			// out bar and has no controls yet; the drop and SetToolBarProps then undo as one step.
			bool isAddToolBar = 
				(_ss.PrimarySelection is C1ToolBar)
				&& (_page.Parent is C1OutBar)
				&& (_page.Controls.Count == 0);
			if (isAddToolBar)
			{
				using (DesignerTransaction t = _host.CreateTransaction(UiStrings.DropToolbarLabel))
				{
					base.OnDragDrop (de); 
					C1OutBarDesigner.SetToolBarProps(
						(C1ToolBar)_ss.PrimarySelection, _page);
					t.Commit();
				}
			}
			else
			{
				base.OnDragDrop (de);
			}
		}
		
		public override bool CanBeParentedTo(IDesigner parentDesigner)
		{
			return parentDesigner is C1OutBarDesigner;
		}
		public override SelectionRules SelectionRules
		{
			get
			{
				// Locked with no move or sizing flags, so the page can be selected but not dragged
				// or resized.
				return
					SelectionRules.Visible
					| SelectionRules.Locked;

			}
		}
		public override DesignerVerbCollection Verbs
		{
			get
			{
				// Built once per designer and reused.
				if (_verbs == null)
				{
					_verbs = new DesignerVerbCollection();
					_verbs.Add (new DesignerVerb(UiStrings.AddPageWithToolbarText, 
						new EventHandler(OnVerbAddToolBar)));
					_verbs.Add (new DesignerVerb(UiStrings.AddEmptyPageText, 
						new EventHandler(OnVerbAddPage)));
					_verbs.Add (new DesignerVerb(UiStrings.AboutText,
						new EventHandler(OnVerbAbout)));
				}
				return _verbs;
			}
		}
		internal void OnVerbAddPage(object sender, EventArgs e)
		{
			if (_page.Parent is C1OutBar)
			{
				C1OutBarDesigner designer = 
					C1OutBarDesigner.GetOutBarDesigner((C1OutBar)_page.Parent);
				designer.OnVerbAddPage(sender, e);
			}
		}
		internal void OnVerbAddToolBar(object sender, EventArgs e)
		{
			if (_page.Parent is C1OutBar)
			{
				C1OutBarDesigner designer = 
					C1OutBarDesigner.GetOutBarDesigner((C1OutBar)_page.Parent);
				designer.OnVerbAddToolBar(sender, e);
			}
		}
		internal static C1OutPageDesigner GetOutPageDesigner(C1OutPage page)
		{
			if (page == null || page.Site == null)
			{
				return null;
			}
			// obtain the designer host:
			IDesignerHost host = page.Site.GetService(typeof(
				System.ComponentModel.Design.IDesignerHost)) 
				as System.ComponentModel.Design.IDesignerHost;
			// Returns null while the host is still loading, and also when the page's designer is
			// of another type.
			if (host != null && !host.Loading)
			{
				return host.GetDesigner(page) as C1OutPageDesigner;
			}
			return null;
		}
		void OnVerbAbout(object sender, System.EventArgs e)
		{
			ProviderInfo.ShowAboutBox(this.Component);
		}
		private C1OutPage _page = null;
	}
}
