/*
 * Provides design-time support for an outlook-style bar and its pages: smart-tag panels, designer
 * verbs, drag-and-drop handling and a pages collection editor. Both the bar's panel and the page
 * designer route their add-page and add-toolbar commands to the bar's designer, so one
 * implementation serves every entry point. The panels read and write component properties through
 * TypeDescriptor property descriptors instead of assigning them directly. The collection editor
 * brackets bulk page replacement with BeginUpdate and EndUpdate.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Win.CalviNix.Design
{
	/// <summary>
	/// Smart-tag panel for the bar. Each method item names a public method of this class by string,
	/// and the property item names EnableUI the same way, so renaming any of these members breaks
	/// the panel without a compile error.
	/// </summary>
	internal class C1OutBarActionList : DesignerActionList
	{
		private C1OutBar _outbar;
		private C1OutBarDesigner _designer;

		public C1OutBarActionList(C1OutBarDesigner designer) : 
			base(designer.Component)
		{
			_outbar = (C1OutBar)designer.Component;
			_designer = designer;
		}

		public override DesignerActionItemCollection GetSortedActionItems()
		{
			DesignerActionItemCollection items = new DesignerActionItemCollection();
			items.Add(new DesignerActionMethodItem(
				this, "AddPage", CommandStrings.Design.AddOutPageBlankTip, "Verbs",
				CommandStrings.Design.AddOutPageBlankTip, false));
			items.Add(new DesignerActionMethodItem(
				this, "AddToolbar", CommandStrings.Design.AddOutPageToolbarTip, "Verbs",
				CommandStrings.Design.AddOutPageToolbarTip, false));
			items.Add(new DesignerActionMethodItem(
				this, "EditPages", CommandStrings.Design.EditPages, "Verbs", 
				CommandStrings.Design.EditOutPagesTip, false));
			items.Add(new DesignerActionPropertyItem(
				"EnableUI", CommandStrings.Design.EnableSmartDesigner, "Appearance",
				string.Empty));
			return items;
		}

		/// <summary>
		/// Returns null when the bar has no property with that name, so the ImageList getter yields
		/// null instead of throwing.
		/// </summary>
		private object GetProperty(string propertyName)
		{
			PropertyDescriptor pd =
				TypeDescriptor.GetProperties(_outbar)[propertyName];
			return pd == null ? null : pd.GetValue(_outbar);
		}

		/// <summary>
		/// Does nothing when the bar has no property with that name.
		/// </summary>
		private void SetProperty(string propertyName, object value)
		{
			PropertyDescriptor pd =
				TypeDescriptor.GetProperties(_outbar)[propertyName];
			if (pd != null)
				pd.SetValue(_outbar, value);
		}

		public void AddPage()
		{
			_designer.OnVerbAddPage(this, EventArgs.Empty);
		}

		public void AddToolbar()
		{
			_designer.OnVerbAddToolBar(this, EventArgs.Empty);
		}

		public void EditPages()
		{
			BarDesignHelper.EditValue(_designer, Component, "Pages");
		}

		/// <summary>
		/// The flag is stored on the designer instance, not on the bar control, so it does not
		/// become a property of the bar.
		/// </summary>
		public bool EnableUI
		{
			get
			{
				return _designer._enableUI;
			}
			set
			{
				if (value != EnableUI)
				{
					_designer._enableUI = value;
				}
			}
		}

		public ImageList ImageList
		{
			get
			{
				return (ImageList)GetProperty("ImageList");
			}
			set
			{
				// The comparison is by reference, so assigning the same ImageList instance again
				// skips SetProperty.
				if (value != ImageList)
					SetProperty("ImageList", value);
			}
		}

	}

	internal class C1OutPageDesigner : ParentControlDesigner
	{
		private DesignerActionListCollection _actionLists;
		private IDesignerHost _host;
		private ISelectionService _ss;
		private DesignerVerbCollection _verbs;
		private C1OutPage _page;

		public override void Initialize(IComponent component)
		{
			_page = component as C1OutPage;
			base.Initialize(component);

			this._host = this.GetService(typeof(IDesignerHost)) as IDesignerHost;
			this._ss = this.GetService(typeof(ISelectionService)) as ISelectionService;
		}

		#region Design Time UI
		/// <summary>
		/// Returns null while the parent bar's manager reports it is in designer mode, which hides
		/// this page's smart tag. Once the list is built it is cached, so later calls only decide
		/// whether to return it.
		/// </summary>
		public override DesignerActionListCollection ActionLists
		{
			get
			{
				// If the page's parent has no bar designer, obdes is null and the action lists are
				// shown.
				C1OutBarDesigner obdes = BarDesignHelper.GetDesigner(_page.Parent) as C1OutBarDesigner;
				if (obdes != null && obdes.Manager != null && obdes.Manager.IsInDesigner())
					return null;
				if (_actionLists == null)
				{
					_actionLists = new DesignerActionListCollection();
					_actionLists.Add(new VisualStyleActionList(Component));
					_actionLists.Add(new C1OutPageActionList(this));
					_actionLists.Add(new CommandDesignerActionList(Component));
				}
				return _actionLists;
			}
		}
		#endregion

		/// <summary>
		/// Removes the grid properties that ParentControlDesigner contributes from the page's
		/// property list.
		/// </summary>
		protected override void PreFilterProperties(IDictionary props)
		{
			base.PreFilterProperties(props);
			props.Remove("DrawGrid");
			props.Remove("GridSize");
			props.Remove("SnapToGrid");
		}

		public override void InitializeNewComponent(IDictionary defaultValues)
		{
			base.InitializeNewComponent(defaultValues);
			_page.InitNew();
		}

		/// <summary>
		/// Special case for dropping a toolbar onto an empty page that sits inside a bar. The drop
		/// and the toolbar setup share one transaction, so a single undo reverts both.
		/// </summary>
		protected override void OnDragDrop(DragEventArgs de)
		{
			if (_ss.PrimarySelection is C1ToolBar && _page.Parent is C1OutBar &&
				_page.Controls.Count == 0)
			{
				using (DesignerTransaction trans = _host.CreateTransaction(
					CommandStrings.Strings.DsgnDropTbarTrans))
				{
					// The base drop runs first so the toolbar already exists on the page before
					// SetToolBarProps configures it.
					base.OnDragDrop(de);
					// set up the toolbar.
					C1OutBarDesigner.SetToolBarProps((C1ToolBar)_ss.PrimarySelection, _page);
					// If anything throws before this line, disposing the uncommitted transaction
					// cancels it.
					trans.Commit();
				}
			}
			else
				base.OnDragDrop(de);
		}

		/// <summary>
		/// Limits pages to parents that are handled by a bar designer.
		/// </summary>
		public override bool CanBeParentedTo(IDesigner parentDesigner)
		{
			return (parentDesigner is C1OutBarDesigner);
		}

		/// <summary>
		/// Keeps the page selectable but gives it no move or resize handles.
		/// </summary>
		public override System.Windows.Forms.Design.SelectionRules SelectionRules 
		{
			get	{ return SelectionRules.Visible | SelectionRules.Locked; }
		}

		public override DesignerVerbCollection Verbs
		{
			get
			{
				if (_verbs == null)
				{
					_verbs = new DesignerVerbCollection();
					_verbs.Add(new DesignerVerb(CommandStrings.Strings.DsgnVerbAddTbar,
						new EventHandler(OnVerbAddToolBar)));
					_verbs.Add(new DesignerVerb(CommandStrings.Strings.DsgnVerbAddEmptyPage,
						new EventHandler(OnVerbAddPage)));
					_verbs.Add(new CommandAboutVerb(Component));
				}
				return _verbs;
			}
		}

		/// <summary>
		/// Forwards the command to the parent bar's designer. Does nothing when the page's parent
		/// is not a C1OutBar.
		/// </summary>
		internal void OnVerbAddPage(object sender, EventArgs e)
		{
			if (_page.Parent is C1OutBar)
				C1OutBarDesigner.GetOutBarDesigner(((C1OutBar)_page.Parent)).OnVerbAddPage(sender, e);
		}

		internal void OnVerbAddToolBar(object sender, EventArgs e)
		{
			if (_page.Parent is C1OutBar)
				C1OutBarDesigner.GetOutBarDesigner(((C1OutBar)_page.Parent)).OnVerbAddToolBar(sender, e);
		}

		/// <summary>
		/// Returns null for an unsited page, when there is no designer host, or while the host is
		/// still loading, so callers must handle null during load.
		/// </summary>
		internal static C1OutPageDesigner GetOutPageDesigner(C1OutPage page)
		{
			if (page == null || page.Site == null)
				return null;
			IDesignerHost host = page.Site.GetService(typeof(IDesignerHost)) as IDesignerHost;
			if (host == null || host.Loading)
				return null;
			return host.GetDesigner(page) as C1OutPageDesigner;
		}
	}

	/// <summary>
	/// Smart-tag panel for a single page. Its method and property items bind to the members of this
	/// class by name, as in the bar's panel.
	/// </summary>
	internal class C1OutPageActionList : DesignerActionList
	{
		private C1OutPage _page;
		private C1OutPageDesigner _designer;

		public C1OutPageActionList(C1OutPageDesigner designer) : 
			base(designer.Component)
		{
			_page = (C1OutPage)designer.Component;
			_designer = designer;
		}

		public override DesignerActionItemCollection GetSortedActionItems()
		{
			DesignerActionItemCollection items = new DesignerActionItemCollection();
			items.Add(new DesignerActionMethodItem(
				this, "AddPage", CommandStrings.Design.AddOutPageBlankTip, "Verbs",
				CommandStrings.Design.AddOutPageBlankTip, false));
			items.Add(new DesignerActionMethodItem(
				this, "AddToolbar", CommandStrings.Design.AddOutPageToolbarTip, "Verbs",
				CommandStrings.Design.AddOutPageToolbarTip, false));
			items.Add(new DesignerActionPropertyItem(
				"Text", "Text", "Appearance", 
				CommandStrings.Strings.DsgnOutPgTextDesc));
			return items;
		}

		private object GetProperty(string propertyName)
		{
			PropertyDescriptor pd =
				TypeDescriptor.GetProperties(_page)[propertyName];
			return pd == null ? null : pd.GetValue(_page);
		}

		private void SetProperty(string propertyName, object value)
		{
			PropertyDescriptor pd =
				TypeDescriptor.GetProperties(_page)[propertyName];
			if (pd != null)
				pd.SetValue(_page, value);
		}

		public void AddPage()
		{
			_designer.OnVerbAddPage(this, EventArgs.Empty);
		}

		public void AddToolbar()
		{
			_designer.OnVerbAddToolBar(this, EventArgs.Empty);
		}

		public string Text
		{
			get
			{
				return (string)GetProperty("Text");
			}
			set
			{
				// String equality is used here, so assigning the same text again skips
				// SetProperty.
				if (value != Text)
					SetProperty("Text", value);
			}
		}
	}

	#region Pages Editor
	/// <summary>
	/// Collection editor for the bar's pages.
	/// </summary>
	internal class C1OutPagesCollectionEditor : CollectionEditor
	{
		public C1OutPagesCollectionEditor(Type type) : base(type) {}
	
		/// <summary>
		/// Suspends page updates while the base editor swaps in the edited items, so the control
		/// processes the new set once at EndUpdate. Any other edit value is returned unchanged, and
		/// the items are not applied.
		/// </summary>
		protected override object SetItems(object editValue, object[] value)
		{
			if (editValue is C1OutPages)
			{
				((C1OutPages)editValue).BeginUpdate();
				editValue = base.SetItems(editValue, value);
				((C1OutPages)editValue).EndUpdate();
			}
			return editValue;
		}
	}
	#endregion Pages Editor
}
