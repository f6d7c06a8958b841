/*
 * Design-time behaviour for C1DockingTabPage. Initialize keeps the page's TabVisible in a shadow
 * property and makes the live page visible so it can be edited, and PreFilterProperties sends
 * Properties-window edits to that shadow. Pages can only be placed under the docking-tab designer
 * and are locked in place. Their Add Page verb is passed on to the parent tab's designer.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Win.CalviNix.Design
{
	internal class C1DockingTabPageDesigner : ParentControlDesigner
	{
		public C1DockingTabPageDesigner () : base ()
		{
		}
		#region Override Methods

		public override void Initialize(IComponent component) 
		{
			base.Initialize (component);

			_designerHost = GetService(typeof(IDesignerHost)) as IDesignerHost;
			_selectionService = GetService (typeof(ISelectionService)) as ISelectionService;

			if (component != null) 
			{
				_page = component as C1DockingTabPage;
				// The real value is saved before TabVisible is forced to true; reversing the order
				// would lose the user's setting.
				TabVisible = _page.TabVisible;
				_page.TabVisible = true;
			}
		}

		protected override void Dispose(bool disposing) 
		{	
			
			base.Dispose (disposing);
		}

		#endregion
		
		#region Public Methods
		
		/// <summary>
		/// A page may only sit inside a control handled by C1DockingTabDesigner.
		/// </summary>
		public override bool CanBeParentedTo(IDesigner parentDesigner)
		{
			return parentDesigner is C1DockingTabDesigner;
		}

		#endregion
		
		#region Public Properties

		/// <summary>
		/// Stores the TabVisible value the user set. It reads as true when nothing is stored,
		/// matching the forced live value.
		/// </summary>
		public bool TabVisible
		{
			get
			{
				return ! ShadowProperties.Contains ("TabVisible") || (bool) ShadowProperties["TabVisible"];
			}
			set
			{
				ShadowProperties["TabVisible"] = value;
			}
		}

		#endregion

		#region Public Verbs

		public override DesignerVerbCollection Verbs 
		{
			get 
			{
				if ( _verbs == null )
				{
					_verbs = new DesignerVerbCollection();

					_verbs.Add (new DesignerVerb (UiStrings.AddPageText, new EventHandler (OnVerbAddPage)));
					_verbs.Add (new DesignerVerb (UiStrings.AboutText, new EventHandler (OnVerbAbout)));
				}

				return _verbs;
			}
		}

		#endregion
		
		#region Public Methods
		
		public override void OnSetComponentDefaults()
		{
			base.OnSetComponentDefaults ();
			
			// Uses _page, so Initialize must have run with a C1DockingTabPage.
			_page.SetDefaultText ();
		}

		#endregion

		#region Protected Properties

		/// <summary>
		/// Hides the grid settings and binds TabVisible to this designer, so edits change the
		/// shadow value and not the live page.
		/// </summary>
		protected override void PreFilterProperties (IDictionary props)
		{
			base.PreFilterProperties (props);

			// Remove properties
			props.Remove ("DrawGrid");
			props.Remove ("GridSize");
			props.Remove ("SnapToGrid");
			
			// Change Descriptor			
			props["TabVisible"] = TypeDescriptor.CreateProperty (GetType (), (PropertyDescriptor) props["TabVisible"]);
		}

		protected override bool DrawGrid
		{
			get
			{
				return false;
			}
			set{}
		}

		/// <summary>
		/// Locked means the page cannot be moved or resized by hand; its bounds come from the
		/// parent tab.
		/// </summary>
		public override SelectionRules SelectionRules 
		{
			get
			{
				return SelectionRules.Locked | SelectionRules.Visible;
			}
		}
		#endregion

		#region Verbs

		/// <summary>
		/// The page adds nothing itself. The new page goes into the parent's TabPages through the
		/// parent designer's transaction, and nothing happens when the parent is not a
		/// C1DockingTab.
		/// </summary>
		internal void OnVerbAddPage (object sender, EventArgs e)
		{
			if (_page.Parent is C1DockingTab)
				C1DockingTabDesigner.GetDockingTabDesigner ((C1DockingTab) _page.Parent).OnVerbAddPage (sender, e);
		}

		private void OnVerbAbout (object sender, EventArgs e)
		{
			ProviderInfo.ShowAboutBox (Component);
		}

		#endregion

		/// <summary>
		/// Returns null when the page is unsited, has no host, or the host is still loading.
		/// </summary>
		internal static C1DockingTabPageDesigner GetDockingTabPageDesigner (C1DockingTabPage page)
		{
			// check for null
			if (page == null || page.Site == null)
				return null;

			// retrieves the Designer host
			IDesignerHost host = page.Site.GetService (typeof (IDesignerHost)) as IDesignerHost;

			if (host == null || host.Loading)
				return null;
			
			return host.GetDesigner (page) as C1DockingTabPageDesigner;
		}

		private IDesignerHost _designerHost = null;
		private ISelectionService _selectionService = null;
		private DesignerVerbCollection _verbs = null;
		private C1DockingTabPage _page = null;
	}
}
