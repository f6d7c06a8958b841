/*
 * Provides design-time support for a docking tab page. The designer stores the page's real
 * TabVisible value as a shadow property and forces the control's own TabVisible to true, so the
 * tab always shows on the design surface. It also supplies a popup floatie with a properties
 * button, and passes add-page and UI-enable decisions to the designer of the parent C1DockingTab.
 * Initialize must run first, because it caches the host service, the selection service and the
 * page before it builds the floatie. The smart-tag lists and verbs are built once and are returned
 * as null while the parent's glyph controller has its tool window open.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using C1.Util.Design.Floaties;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using System.Windows.Forms;
using C1.Util.Licensing;
using C1.Win.CalviNix.Localization;

namespace C1.Win.CalviNix.Design
{
	internal class C1DockingTabPageDesigner : ParentControlDesigner, IBarDesignerHost, IFloatieHost, IServiceProvider, IInheritanceInfo
	{
		#region Overrides
		/// <summary>
		/// Stores the page's current TabVisible in the shadow property before it sets the control's
		/// value to true. Swapping these two steps would lose the value the user set.
		/// </summary>
		public override void Initialize(IComponent component)
		{
			base.Initialize(component);
			_designerHost = this.GetService(typeof(IDesignerHost)) as IDesignerHost;
			_selectionService = this.GetService(typeof (ISelectionService)) as ISelectionService;
			if(component != null)
			{
				_page = component as C1DockingTabPage;
				this.TabVisible = _page.TabVisible;
				_page.TabVisible = true;
			}

			InitializeFloatieSupport();

			if(_designerHost != null)
			{
				_designerHost.LoadComplete += new EventHandler(DesignerHostLoadComplete);
			}
		}

		/// <summary>
		/// The floatie is released only on an explicit dispose, and the field is cleared so a
		/// second dispose does nothing.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && _popupFloatie != null)
			{
				_popupFloatie.Dispose();
				_popupFloatie = null;
			}
			base.Dispose(disposing);
		}

		#region Floatie

		object IServiceProvider.GetService(Type serviceType)
		{
			return this.GetService(serviceType);
		}

		Control IFloatieHost.Control
		{
			get
			{
				return _page;
			}
		}

		/// <summary>
		/// Returns true when the page itself is the primary selection, or when the parent docking
		/// tab is selected and its SelectedTab is this page. For example, if the C1DockingTab is
		/// selected while another page is current, this returns false. The cast at the end holds
		/// because EnableUI has already returned false for any parent that is not a C1DockingTab.
		/// </summary>
		bool IFloatieHost.ControlSelected
		{
			get
			{
				if (!((IBarDesignerHost)this).EnableUI)
					return false;

				object obj = null;
				if (_selectionService != null)
					obj = _selectionService.PrimarySelection;
				
				if (obj == _page)
					return true;

				if (obj == null)
					return false;

				if (obj != _page.Parent)
					return false;

				return ((C1DockingTab)_page.Parent).SelectedTab == _page;
			}
		}

		Form IFloatieHost.OwnerForm
		{
			get
			{
				return _page.FindForm();
			}
		}

		IDesignerEventService IFloatieHost.DesignerEventService
		{
			get
			{
				return  this.GetService(typeof(IDesignerEventService)) as IDesignerEventService;
			}
		}

		/// <summary>
		/// Converts the screen mouse position into page client coordinates before testing it
		/// against the client rectangle.
		/// </summary>
		bool IFloatieHost.InsideOwner
		{
			get
			{
				return _page.ClientRectangle.Contains(_page.PointToClient(Control.MousePosition));
			}
		}

		/// <summary>
		/// Places the floatie 4 pixels right of and below the control's display-area origin,
		/// converted to screen coordinates. For a display rectangle at (0,0), the floatie sits at
		/// the screen point for control point (4,4).
		/// </summary>
		Point IFloatieHost.Position
		{
			get 
			{
				Point p = Control.DisplayRectangle.Location;
				p.Offset(4, 4);
				return Control.PointToScreen(p);
			}
		}

		double IFloatieHost.Opacity
		{
			get 
			{
				return 1.0;
			}
		}

		void IFloatieHost.OnFloatieShowing()
		{
		}

		void IFloatieHost.OnFloatieHidden()
		{
		}

		#endregion

		#region IBarDesignerHost Members
		ComponentDesigner IBarDesignerHost.Designer
		{
			get 
			{
				return this;
			}
		}

		IServiceProvider IBarDesignerHost.Provider
		{
			get 
			{
				return this;
			}
		}

		ISelectionService IBarDesignerHost.SelectionService
		{
			get 
			{
				return this._selectionService;
			}
		}

		/// <summary>
		/// UI is off whenever the page is not inside a C1DockingTab. Otherwise the page follows the
		/// enable flag held by the parent tab's designer.
		/// </summary>
		bool IBarDesignerHost.EnableUI
		{
			get
			{
				if(!(_page.Parent is C1DockingTab))
					return false;
				
				return C1DockingTabDesigner.GetDockingTabDesigner((C1DockingTab)_page.Parent)._enableUI;
			}
		}
	
		/// <summary>
		/// Glyphs are hit-tested only when UI is enabled and the page is not an inherited read-only
		/// component. Beyond that, DesignHelper must report the page, its parent, or a child of
		/// either as selected.
		/// </summary>
		bool IBarDesignerHost.AllowHitTest(GlyphBase glyph)
		{
			if(!((IBarDesignerHost)this).EnableUI ||
				InheritanceAttribute == InheritanceAttribute.InheritedReadOnly)
				return false;

			return DesignHelper.IsControlOrChildSelected(_page) || DesignHelper.IsControlOrChildSelected(_page.Parent);
		}

		BehaviorService IBarDesignerHost.BehaviorService
		{
			get 
			{
				return this.BehaviorService;
			}
		}
		#endregion

		InheritanceAttribute IInheritanceInfo.InheritanceAttribute
		{
			get
			{
				return this.InheritanceAttribute;
			}
		}
		#endregion

		/// <summary>
		/// The handler only unsubscribes itself, so it runs at most once per subscription.
		/// </summary>
		private void DesignerHostLoadComplete(object sender, System.EventArgs e)
		{
			this._designerHost.LoadComplete -= new System.EventHandler(this.DesignerHostLoadComplete);
		}

		#region Pixafies

		private void InitializeFloatieSupport()
		{
			CreatePopupFloatie();
		}
		
		/// <summary>
		/// Returns the glyph controller that the parent docking tab's designer owns. It returns
		/// null when there is no page or the parent has no such designer.
		/// </summary>
		private GlyphController Manager 
		{
			get
			{
				if(this._page == null)
					return null;
				
				C1DockingTabDesigner designer = C1DockingTabDesigner.GetDockingTabDesigner((C1DockingTab)_page.Parent);
				if(designer == null)
					return null;

				return designer.Manager;
			}
		}

		#region PopupFloatie

		private static readonly Point s_dtOffset = new Point(2, 24);

		/// <summary>
		/// Builds a floatie with a single button, which opens the tab page properties form.
		/// </summary>
		private void CreatePopupFloatie()
		{
			_popupFloatie = new PopupFloatie(this);

			ToolStripButton tsb = new ToolStripButton();
			tsb.Image = ImageStore.Props;
			tsb.Click += new System.EventHandler(this.OnBtnPropsClick);
			tsb.ToolTipText = DesignStrings.EditTabPageTip;
			_popupFloatie.Items.Add(tsb);
		}

		/// <summary>
		/// Drops the TabPagePropsForm down from the clicked floatie button through the parent's
		/// glyph controller. It does nothing when the page is not inside a C1DockingTab.
		/// </summary>
		private void OnBtnPropsClick(object sender, System.EventArgs e)
		{
			if(_page.Parent is C1DockingTab)
				Manager.ShowFloatieDropDown(null, _popupFloatie, sender as ToolStripItem, new TabPagePropsForm(_page));
		}
		#endregion

		#endregion

		#region Overrides
		/// <summary>
		/// Returning null while the tool window is open hides the smart tag. Otherwise the same
		/// cached collection is returned, with the visual style, page and command lists in that
		/// order.
		/// </summary>
		public override DesignerActionListCollection ActionLists 
		{
			get 
			{
				if(Manager != null && Manager.IsToolWindowOpen)
					return null;

				if(_actionLists == null)
				{
					_actionLists = new DesignerActionListCollection();
					_actionLists.Add(new VisualStyleActionList(Component));
					_actionLists.Add(new C1DockingTabPageActionList(this));
					_actionLists.Add(new CommandDesignerActionList(Component));
				}
				return _actionLists;
			}
		}

		public override bool CanBeParentedTo(IDesigner parentDesigner)
		{
			return (parentDesigner is C1DockingTabDesigner);
		}
		#endregion
		
		/// <summary>
		/// Removes the grid properties and redirects TabVisible to this designer's property. Edits
		/// and serialization then go to the shadow value rather than to the control, whose value is
		/// held at true during design.
		/// </summary>
		protected override void PreFilterProperties(System.Collections.IDictionary props)
		{
			base.PreFilterProperties (props);

			props.Remove("DrawGrid");
			props.Remove("GridSize");
			props.Remove("SnapToGrid");

			props["TabVisible"] = TypeDescriptor.CreateProperty(GetType(),
				(PropertyDescriptor)props["TabVisible"], new Attribute[0]);
		}
		/// <summary>
		/// The grid is never drawn, and assignments to DrawGrid are ignored.
		/// </summary>
		protected override bool DrawGrid
		{
			get
			{
				return false;
			}
			set
			{
			}
		}
		/// <summary>
		/// Reads as true until a shadow value has been stored.
		/// </summary>
		public bool TabVisible
		{
			get 
			{
				return !ShadowProperties.Contains("TabVisible") || (bool)ShadowProperties["TabVisible"];
			}
			set 
			{
				ShadowProperties["TabVisible"] = value;
			}
		}
		
		/// <summary>
		/// Runs only for a newly created page. After base initialization, it gives the page its
		/// default text.
		/// </summary>
		public override void InitializeNewComponent(IDictionary defaultValues) 
		{
			base.InitializeNewComponent(defaultValues);
			_page.SetDefaultText();
		}

		/// <summary>
		/// The page can be shown selected but cannot be moved or resized by the user.
		/// </summary>
		public override SelectionRules SelectionRules
		{
			get
			{
				return SelectionRules.Visible | SelectionRules.Locked;
			}
		}

		public override DesignerVerbCollection Verbs 
		{
			get 
			{
				if(Manager != null && Manager.IsToolWindowOpen)
					return null;

				if(_verbs == null)
				{
					_verbs = new DesignerVerbCollection();

					_verbs.Add(new DesignerVerb(DesignStrings.DsgnVerbAddPage, new System.EventHandler(OnVerbAddPage)));
					_verbs.Add(new CommandAboutVerb(this.Component));
				}
				
				return _verbs;
			}
		}

		/// <summary>
		/// Forwards the add-page request to the parent docking tab's designer. Nothing happens when
		/// the page is not inside a C1DockingTab.
		/// </summary>
		internal void OnVerbAddPage(object sender, System.EventArgs e)
		{
			if(_page.Parent is C1DockingTab)
				C1DockingTabDesigner.GetDockingTabDesigner((C1DockingTab)_page.Parent).OnVerbAddPage(sender, e);
		}

		/// <summary>
		/// Returns null when the page is not sited, has no designer host, or the host is still
		/// loading.
		/// </summary>
		internal static C1DockingTabPageDesigner GetDockingTabPageDesigner(C1DockingTabPage page)
		{
			if(page == null || page.Site == null)
				return null;
			
			IDesignerHost host = page.Site.GetService(typeof(IDesignerHost)) as IDesignerHost;
			if(host == null || host.Loading)
				return null;

			return host.GetDesigner(page) as C1DockingTabPageDesigner;
		}

		
		#region Private
		private DesignerActionListCollection _actionLists;
		private IDesignerHost _designerHost;
		private ISelectionService _selectionService;
		private DesignerVerbCollection _verbs;
		private C1DockingTabPage _page;
		PopupFloatie _popupFloatie;

		#endregion
	}

	#region Action List

	/// <summary>
	/// Reads and writes page properties through TypeDescriptor descriptors, which are the same ones
	/// the property grid uses, rather than assigning the control directly.
	/// </summary>
	internal class C1DockingTabPageActionList : DesignerActionList
	{
		public C1DockingTabPageActionList(C1DockingTabPageDesigner designer) : base(designer.Component)
		{
			_page = (C1DockingTabPage)designer.Component;
			_designer = designer;
		}
		/// <summary>
		/// Only the AddPage method item is listed.
		/// </summary>
		public override DesignerActionItemCollection GetSortedActionItems()
		{
			DesignerActionItemCollection	c = new DesignerActionItemCollection();
			c.Add(new DesignerActionMethodItem(this, "AddPage",
				DesignStrings.AddPage, "Verbs",
				DesignStrings.AddTabPageTip,
				false));

			return c;
		}


		/// <summary>
		/// Returns null when the page exposes no property with the given name.
		/// </summary>
		private object GetProperty(string propertyName)
		{
			PropertyDescriptor prop = TypeDescriptor.GetProperties(_page)[propertyName];
			if (prop != null) 
				return prop.GetValue(_page);

			return null;
		}

		private void SetProperty(string propertyName, object value)
		{
			PropertyDescriptor prop = TypeDescriptor.GetProperties(_page)[propertyName];
			if (prop != null) 
				prop.SetValue(_page, value);
		}
		
		public void AddPage()
		{
			_designer.OnVerbAddPage(this, System.EventArgs.Empty);
		}

		/// <summary>
		/// Each setter below returns early when the value is unchanged, so no write through the
		/// descriptor happens.
		/// </summary>
		public string Text
		{
			get {return (string)GetProperty("Text");}
			set {
				if(value == this.Text) return;
				SetProperty("Text", value);
			}
		}

		public string CaptionText
		{
			get {return (string)GetProperty("CaptionText");}
			set {
				if(value == this.CaptionText) return;
				SetProperty("CaptionText", value);
			}
		}
		public Color TabBackColor
		{
			get {return (Color)GetProperty("TabBackColor");}
			set {
				if(value == this.TabBackColor) return;
				SetProperty("TabBackColor", value);
			}
		}
		public Color TabBackColorSelected
		{
			get {return (Color)GetProperty("TabBackColorSelected");}
			set {
				if(value == this.TabBackColorSelected) return;
				SetProperty("TabBackColorSelected", value);
			}
		}
		public Color TabForeColorSelected
		{
			get {return (Color)GetProperty("TabForeColorSelected");}
			set {
				if(value == this.TabForeColorSelected) return;
				SetProperty("TabForeColorSelected", value);
			}
		}
		#region Private
		private C1DockingTabPage _page;
		private C1DockingTabPageDesigner _designer;
		#endregion
	}

	#endregion
}
