using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using SmartAssembly.Attributes;
using System.Reflection;
using PreviewToolBar = C1.Win.FenleVel.C1PrintPreviewControl.PreviewToolBar;

namespace C1.Win.FenleVel.Design
{
    #region FenleVelTextSearchPanelDesigner

    [DoNotObfuscateType]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class FenleVelTextSearchPanelDesigner : FenleVelPartDesignerBase
    {
        /// <summary>
		/// Выполняет начальную инициализацию элемента,
		/// авязывает визуальные глифы для редактирования.
		/// </summary>
		/// <param name="component"></param>
		public override void Initialize(IComponent component)
		{
			base.Initialize(component);
			InitializeComplete();
		}

		/// <summary>
		/// Возвращает панель поиска для которой создается дизайнер.
		/// </summary>
		public FenleVelTextSearchPanel Control
		{
			get { return this.Component as FenleVelTextSearchPanel; }
		}

		/// <summary>
		/// Добавляет глифы 
		/// </summary>
		/// <param name="manager">Глиф - менеджер</param>
		protected override void AddGlyphs(GlyphManager manager)
		{
			base.AddGlyphs(manager);
			manager.Glyphs.Add(new TextSearchPanelGlyph(this, manager));
			// Each glyph edits the caption of one child control and writes to the named property
			// of the panel.
			manager.Glyphs.Add(new InplaceChildControlTextEditGlyph(this, manager, Control.SearchButton, "SearchButtonText"));
			manager.Glyphs.Add(new InplaceChildControlTextEditGlyph(this, manager, Control.HideButton, "HideButtonText"));
			manager.Glyphs.Add(new InplaceChildControlTextEditGlyph(this, manager, Control.FindWhatLabel, "FindWhatText"));
			manager.Glyphs.Add(new InplaceChildControlTextEditGlyph(this, manager, Control.MatchCaseCheckBox, "MatchCaseText"));
			manager.Glyphs.Add(new InplaceChildControlTextEditGlyph(this, manager, Control.MatchWordCheckBox, "MatchWordText"));
			manager.Glyphs.Add(new InplaceChildControlTextEditGlyph(this, manager, Control.SearchUpCheckBox, "SearchUpText"));
			
            // Column 0 edits the text column caption and column 1 the page column caption of the
            // results list.
            manager.Glyphs.Add(new InplaceListViewCaptionTextEditGlyph(this, manager, Control.SearchResultsListView, 0, "TextCaptionText"));
            manager.Glyphs.Add(new InplaceListViewCaptionTextEditGlyph(this, manager, Control.SearchResultsListView, 1, "PageCaptionText"));
		}
    }


#if FENLEVEL_DESIGN_COPIES // a copy of 106_C1WinFenleVel/src/Design's class, built there (never defined)
    /// <summary>
    /// Floatie for the search panel, with buttons for appearance and behavior.
    /// </summary>
    internal class TextSearchPanelGlyph : CustomizableControlGlyph
    {
        public TextSearchPanelGlyph(FenleVelDesignerBase designer, GlyphManager manager)
            : base(designer, manager)
        {
        }

        public override string StatusText
        {
            get { return DesignStrings.TextSearch.Design.StatusText; }
        }

        protected override C1.Util.Design.Floaties.PopupFloatie MakeFloatie()
        {
            C1.Util.Design.Floaties.PopupFloatie floatie = new C1.Util.Design.Floaties.PopupFloatie(this);

            // Appearance
            ToolStripButton ddb = new ToolStripButton(FenleVelDesignerBase.s_imagePreviewPaneAppearance);
            ddb.Click += new EventHandler(btnTextSearchPanelAppearance_Click);
            ddb.ToolTipText = DesignStrings.TextSearch.Design.AppearanceToolTip;
            floatie.Items.Add(ddb);

            // Behavior
            ddb = new ToolStripButton(FenleVelDesignerBase.s_imagePreviewPaneBehavior);
            ddb.Click += new EventHandler(btnTextSearchPanelBehavior_Click);
            ddb.ToolTipText = DesignStrings.TextSearch.Design.BehaviorToolTip;
            floatie.Items.Add(ddb);

            return floatie;
        }

        void btnTextSearchPanelAppearance_Click(object sender, EventArgs e)
        {
            this.Manager.ShowFormAsFloatieDropDown(this, this.Floatie, sender as ToolStripItem, new TextSearchPanelAppearanceForm());
        }


        void btnTextSearchPanelBehavior_Click(object sender, EventArgs e)
        {
            this.Manager.ShowFormAsFloatieDropDown(this, this.Floatie, sender as ToolStripItem, new TextSearchPanelBehaviorForm());
        }
    }
#endif
    #endregion

    #region FenleVelThumbnailsDesigner

    [DoNotObfuscateType]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class FenleVelThumbnailViewDesigner : FenleVelPartDesignerBase
    {
        /// <summary>
		/// Выполняет начальную инициализацию элемента,
		/// авязывает визуальные глифы для редактирования.
		/// </summary>
		/// <param name="component"></param>
		public override void Initialize(IComponent component)
		{
			base.Initialize(component);
			InitializeComplete();
		}

		/// <summary>
		/// Возвращает панель миниатюр, для которой создается дизайнер.
		/// </summary>
		public FenleVelThumbnailView Control
		{
			get { return this.Component as FenleVelThumbnailView; }
		}

		/// <summary>
		/// Добавляет глифы 
		/// </summary>
		/// <param name="manager">Глиф - менеджер</param>
		protected override void AddGlyphs(GlyphManager manager)
		{
			base.AddGlyphs(manager);
			manager.Glyphs.Add(new ThumbnailViewGlyph(this, manager));
		}
    }


#if FENLEVEL_DESIGN_COPIES // a copy of 106_C1WinFenleVel/src/Design's class, built there (never defined)
    /// <summary>
    /// Floatie for the thumbnail view, with buttons for appearance and behavior.
    /// </summary>
    internal class ThumbnailViewGlyph : CustomizableControlGlyph
    {
        public ThumbnailViewGlyph(FenleVelDesignerBase designer, GlyphManager manager)
            : base(designer, manager)
        {
        }

        public override string StatusText
        {
            get { return DesignStrings.Thumbnails.Design.StatusText; }
        }

        protected override C1.Util.Design.Floaties.PopupFloatie MakeFloatie()
        {
            C1.Util.Design.Floaties.PopupFloatie floatie = new C1.Util.Design.Floaties.PopupFloatie(this);

            // Appearance
            ToolStripButton ddb = new ToolStripButton(FenleVelDesignerBase.s_imagePreviewPaneAppearance);
            ddb.Click += new EventHandler(btnThumbnailViewAppearance_Click);
            ddb.ToolTipText = DesignStrings.Thumbnails.Design.AppearanceToolTip;
            floatie.Items.Add(ddb);

            // Behavior
            ddb = new ToolStripButton(FenleVelDesignerBase.s_imagePreviewPaneBehavior);
            ddb.Click += new EventHandler(btnThumbnailViewBehavior_Click);
            ddb.ToolTipText = DesignStrings.Thumbnails.Design.BehaviorToolTip;
            floatie.Items.Add(ddb);

            return floatie;
        }

        void btnThumbnailViewAppearance_Click(object sender, EventArgs e)
        {
            this.Manager.ShowFormAsFloatieDropDown(this, this.Floatie, sender as ToolStripItem, new ThumbnailViewAppearanceForm());
        }


        void btnThumbnailViewBehavior_Click(object sender, EventArgs e)
        {
            this.Manager.ShowFormAsFloatieDropDown(this, this.Floatie, sender as ToolStripItem, new ThumbnailViewBehaviorForm());
        }
    }
#endif
    #endregion

    #region FenleVelOutlineViewDesigner

    [DoNotObfuscateType]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class FenleVelOutlineViewDesigner : FenleVelPartDesignerBase
    {
        public override void Initialize(IComponent component)
        {
            base.Initialize(component);
            InitializeComplete();
        }

        protected override void AddGlyphs(GlyphManager manager)
        {
            base.AddGlyphs(manager);
            manager.Glyphs.Add(new OutlineViewGlyph(this, manager));
        }
    }
    #endregion

    #region C1PrintPreviewControlDesigner
#if FENLEVEL_DESIGN_COPIES // a copy of 106_C1WinFenleVel/src/Design's class, built there (never defined)
    [DoNotObfuscateType]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class C1PrintPreviewControlDesigner : FenleVelDesignerBase
	{
		#region Private logic

		// .Components in C1PrintPreviewControl.ContentPanel
		private void _enableDesignMode(IComponent c, string name)
		{
			INestedContainer cont = GetService(typeof(INestedContainer)) as INestedContainer;
			if (cont == null) return;

			// A component that is already in the nested container is skipped, so calling this
			// twice for the same part adds it only once.
			foreach (object o in cont.Components)
				if (o == c) return;
			cont.Add(c, name);
		}
		private void _disableDesignMode(IComponent c)
		{
			INestedContainer cont = GetService(typeof(INestedContainer)) as INestedContainer;
			if (cont == null) return;

			// Only a component that is actually in the nested container is removed; one that is
			// missing is ignored.
			foreach (object o in cont.Components)
				if (o == c)
				{
					cont.Remove(c);
					return;
				}
		}

		// user item added, removed
		private void ToolStripItemRemoved(object sender,  System.Windows.Forms.ToolStripItemEventArgs e)
		{
            // Items tagged with a known preview action already have a ToolStripItemGlyph, so only
            // user items lose a glyph here; the first matching ToolStripUserItemGlyph is removed.
            if (this.Manager != null && FenleVelAction.ActionFromTag((string)e.Item.Tag) == FenleVelAction.None)
            {
                for (int i = 0; i < this.Manager.Glyphs.Count; i++)
                {
                    ToolStripUserItemGlyph usrItemGlyph = this.Manager.Glyphs[i] as ToolStripUserItemGlyph;
                    if (usrItemGlyph != null && usrItemGlyph.Item == e.Item)
                    {
                        this.Manager.Glyphs.RemoveAt(i);
                        break;
                    }
                }
            }
		}
		private void ToolStripItemAdded(object sender,  System.Windows.Forms.ToolStripItemEventArgs e)
		{
			if (this.Manager == null) return;
            // Standard action items get their glyphs in AddToolStrip, so only untagged user items
            // get a ToolStripUserItemGlyph here.
            if (FenleVelAction.ActionFromTag((string)e.Item.Tag) != FenleVelAction.None)
                return;

			ToolStripUserItemGlyph gl = new ToolStripUserItemGlyph(this, this.Manager, e.Item);
			// The position is computed before the glyph is added, so it is placed correctly when
			// it first appears.
			gl.UpdatePosition();
			this.Manager.Glyphs.Add(gl);
		}
		private void SubscribeToolStripEvents(ToolStrip toolStrip)
		{
			toolStrip.ItemAdded += new ToolStripItemEventHandler(this.ToolStripItemAdded);
			toolStrip.ItemRemoved += new ToolStripItemEventHandler(this.ToolStripItemRemoved);
		}
		private void UnsubscribeToolStripEvents(ToolStrip toolStrip)
		{
			toolStrip.ItemAdded -= new ToolStripItemEventHandler(this.ToolStripItemAdded);
			toolStrip.ItemRemoved -= new ToolStripItemEventHandler(this.ToolStripItemRemoved);
		}

		// возвращает индекс item в groups (-1 - не найден)
		private int IndexInGroups(FenleVelActionFlags[] items, FenleVelActionFlags item)
		{
			// Returns -1 both for a null array and for an item that is not present.
			if (items == null) return -1;

			for (int i = 0; i < items.Length; i++)
				if (items[i] == item) return i;

			return -1;
		}

		// Добавляем ToolStrip
		private void AddToolStrip(C1PrintPreviewControl.PreviewToolBar toolBar, FenleVelActionFlags[] groups)
		{
			// The groups argument is not used below; the overloads only differ in what they pass
			// for it.
			if (toolBar == null || toolBar.ToolStrip == null) return;

			// вешаем глиф для toolStrip
			this.Manager.Glyphs.Add(new ToolBarGlyph(this, this.Manager, toolBar));

			// Standart items
			for (int i = 0; i < toolBar.ToolStripItems.Count; i++)
				this.Manager.Glyphs.Add(new ToolStripItemGlyph(this, this.Manager, toolBar.ToolStripItems[i]));

			// User items
			foreach (ToolStripItem item in toolBar.ToolStrip.Items)
				if (toolBar.ToolStripItems[item] == null)
					this.Manager.Glyphs.Add(new ToolStripUserItemGlyph(this, this.Manager, item));

			// events on ItemAdded, ItemRemoved
			this.SubscribeToolStripEvents(toolBar.ToolStrip);
		}
		private void AddToolStrip(C1PrintPreviewControl.PreviewToolBar toolBar)
		{
			this.AddToolStrip(toolBar, null);
		}
        private void AddToolStrip(C1PrintPreviewControl.PreviewToolBar toolBar, FenleVelActionFlags group)
		{
			this.AddToolStrip(toolBar, new FenleVelActionFlags[] { group });
		}

		protected override C1.Util.Design.Floaties.MainFloatie MakeMainFloatie()
		{
			C1.Util.Design.Floaties.MainFloatie floatie = new C1.Util.Design.Floaties.MainFloatie(this);
			// ImageSet
			System.Windows.Forms.ToolStripButton imgSetBtn = new ToolStripButton();
			imgSetBtn.Image = FenleVelDesignerBase.s_imageSetImage;
			imgSetBtn.Click += new EventHandler(btnImageSet_Click);
			imgSetBtn.ToolTipText = DesignStrings.PrintPreviewControl.Design.ImageSetToolTip;
			floatie.Items.Add(imgSetBtn);
			// ItemVisibility
			System.Windows.Forms.ToolStripButton itemVisBtn = new ToolStripButton();
			itemVisBtn.Image = FenleVelDesignerBase.s_imageItemVisibility;
			itemVisBtn.Click += new EventHandler(btnItemVisibility_Click);
			itemVisBtn.ToolTipText = DesignStrings.PrintPreviewControl.Design.PanelVisibilityToolTip;
			floatie.Items.Add(itemVisBtn);
			// ToolbarsVisible
			System.Windows.Forms.ToolStripButton toolbarsVisBtn = new ToolStripButton();
			toolbarsVisBtn.Image = FenleVelDesignerBase.s_imageToolbars;
			toolbarsVisBtn.Click += new EventHandler(btnToolbarsVisible_Click);
			toolbarsVisBtn.ToolTipText = DesignStrings.PrintPreviewControl.Design.ToolbarVisibilityToolTip;
			floatie.Items.Add(toolbarsVisBtn);
			// PreviewPane ToolStrip
			IDesignerHost host;
			host = this.GetService(typeof(IDesignerHost)) as IDesignerHost;
			if (host != null)
			{
				FenleVelPaneDesigner previewPaneDesigner;
				List<ToolStripItem> items;

				previewPaneDesigner = host.GetDesigner(this.Control.PreviewPane) as FenleVelPaneDesigner;
				if (previewPaneDesigner != null)
				{
					items = previewPaneDesigner.MakeMainFloatieItems();
					floatie.Items.AddRange(items.ToArray());
				}
			}
			// Localize
			System.Windows.Forms.ToolStripButton localizeBtn = new ToolStripButton();
			localizeBtn.Image = FenleVelDesignerBase.s_imageLocalize;
			localizeBtn.ToolTipText = DesignStrings.PrintPreviewControl.Design.LocalizeToolTip;
			localizeBtn.Click += new System.EventHandler(localize_Click);
			floatie.Items.Add(localizeBtn);

			return floatie;
		}


		// Image set
		void btnImageSet_Click(object sender, EventArgs e)
		{
			// The drop-down is anchored to the PreviewControlGlyph, which exists only outside a
			// preview dialog.
			this.Manager.ShowFormAsFloatieDropDown(this.Manager.FindGlyph(typeof(PreviewControlGlyph)),
				this.MainFloatie, sender as ToolStripItem, new PreviewControlImagesForm());
		}

		// Item visibility
		void btnItemVisibility_Click(object sender, EventArgs e)
		{
			this.Manager.ShowFormAsFloatieDropDown(this.Manager.FindGlyph(typeof(PreviewControlGlyph)),
				this.MainFloatie, sender as ToolStripItem, new PreviewControlLayoutForm());
		}
		// Toolbars visible
		void btnToolbarsVisible_Click(object sender, EventArgs e)
		{
			this.Manager.ShowFormAsFloatieDropDown(this.Manager.FindGlyph(typeof(PreviewControlGlyph)),
				this.MainFloatie, sender as ToolStripItem, new ToolBarForm2(this.Control.ToolBars));
		}		

		// Localize
		void localize_Click(object sender, EventArgs e)
		{
			// hide dropdown window
			if (this.Manager != null)
				this.Manager.HideDropDown();

			// show special form
			try
			{
				// InOwnerDropDown is set while the localize form is open and is always reset
				// afterwards, even if Localize throws.
				this.MainFloatie.InOwnerDropDown = true;
                C1.FenleVel.Design.LocalizeActionList.Localize(this);
            }
			finally
			{
				this.MainFloatie.InOwnerDropDown = false;
			}
		}
		#endregion 

		// create GlyphManager (hide in PrintPreviewDialog)
		internal override C1.Win.FenleVel.Design.GlyphManager CreateGlyphManager()
		{
			// Returning null here turns off all adorners while the control is hosted in a preview
			// dialog; members that use Manager must allow for it being null.
			if (this.IsInsidePrintPreviewDialog) return null;
			return base.CreateGlyphManager();
		}

		// flag - AllowHitTest
		internal override bool AllowHitTest(GlyphBase glyph)
		{
			object primarySelection = PrimarySelection;
			C1PrintPreviewControl preview = this.Control;

			// Hit testing is allowed only while the control, one of its panes or an item of one of
			// the five built-in toolbars is the primary selection.
			if (primarySelection == preview || primarySelection == preview.PreviewPane ||
				primarySelection == preview.PreviewTextSearchPanel || primarySelection == preview.ContentPanel)
				return true;
			ToolStripItem item = primarySelection as ToolStripItem;
			if (item == null)
				return false;
			return
				item.Owner == ((PreviewToolBar)preview.ToolBars.File).ToolStrip ||
				item.Owner == ((PreviewToolBar)preview.ToolBars.Page).ToolStrip ||
				item.Owner == ((PreviewToolBar)preview.ToolBars.Navigation).ToolStrip ||
				item.Owner == ((PreviewToolBar)preview.ToolBars.Zoom).ToolStrip ||
				item.Owner == ((PreviewToolBar)preview.ToolBars.Text).ToolStrip;
		}

		// find TabControl in NavigationPanel
		internal TabControl FindNavigationTabControl()
		{
			Control c = this.Control.PreviewNavigationPanel;

			// A navigation panel that is hidden or has no size gives null, so the caption glyphs
			// have no tab control to work with.
			if (c == null || !c.Visible || c.Width <= 0 || c.Height <= 0)
				return null;

			TabControl tabControl = c as TabControl;
			if (tabControl == null)
			{
				var tabControlList = C1.Win.FenleVel.Util.FindChildren(c, typeof(TabControl));

				// When the panel is not itself a TabControl, the first TabControl found among its
				// children is used.
				if (tabControlList.Count > 0)
				    tabControl = tabControlList[0] as TabControl;
			}

			return tabControl;
		}

		// Initialize object
		public override void Initialize(IComponent component)
		{
			base.Initialize(component);
			// Inside a print preview dialog CreateGlyphManager returns null, so none of the glyphs
			// are added and toolbar item events are never subscribed.
			if (!this.IsInsidePrintPreviewDialog)
			{
				this.Manager.Glyphs.Add(new PreviewControlGlyph(this, this.Manager));
				// Tab index 0 edits ThumbnailViewCaption and index 1 edits OutlineViewCaption, so
				// these indexes must follow the tab order in the navigation panel.
				this.Manager.Glyphs.Add(new InplaceTabTextEditGlyph(this, this.Manager, 0, "ThumbnailViewCaption"));
                this.Manager.Glyphs.Add(new InplaceTabTextEditGlyph(this, this.Manager, 1, "OutlineViewCaption"));

				AddToolStrip((PreviewToolBar)this.Control.ToolBars.File);
				AddToolStrip((PreviewToolBar)this.Control.ToolBars.Page);
				// The Navigation and Zoom toolbars pass their go-to-page box and zoom combo box as
				// a group, and the other toolbars pass none.
				AddToolStrip((PreviewToolBar)this.Control.ToolBars.Navigation, FenleVelActionFlags.GoToPageTextBox);
				AddToolStrip((PreviewToolBar)this.Control.ToolBars.Zoom, FenleVelActionFlags.ZoomFactorComboBox);
				AddToolStrip((PreviewToolBar)this.Control.ToolBars.Text);

				this.Manager.Glyphs.Add(new StatusGlyph(this, this.Manager));
			}

			try
			{
				// ContentPanel, the pane, both navigation views and the search panel are added to
				// the nested container so they can be selected and edited on their own; a failure
				// here or in the property setup below is swallowed, so the designer still finishes
				// initializing.
				_enableDesignMode(this.Control.ContentPanel, "ContentPanel");		// холст видимый всегда - для вложенных контролов
				_enableDesignMode(this.Control.PreviewPane, "PreviewPane");			// панель просмотра доступна - документ становится видимым
				_enableDesignMode(this.Control.PreviewOutlineView, "OutlineView");	// аналогично для панели навигации
				_enableDesignMode(this.Control.PreviewThumbnailView, "ThumbnailView");
				_enableDesignMode(this.Control.PreviewTextSearchPanel, "PreviewTextSearchPanel");

				// демонстрируем возможности установкой свойств
				this.Control.PreviewPane.ToolsIntegrator.PreviewProgressBar.Value = 100;
				this.Control.PreviewPane.ToolsIntegrator.PreviewProgressBar.Visible = true;

				((System.Windows.Forms.Control)this.Control.PreviewTextSearchPanel).Visible = false;
			}
			catch
			{
			}

			DesignerActionService svc = GetService(typeof(DesignerActionService)) as DesignerActionService;
			if (svc != null)
			{
				svc.Add(component, new UiActionList(this));
				svc.Add(component, new C1.FenleVel.Design.LocalizeActionList(this.Component, this));
				svc.Add(component, DesignerUtil.MakeAboutActionList(this.Component, this.Control.PreviewPane));
			}

			InitializeComplete();
		}


		protected override void ComponentChangeServiceComponentRemoving(object sender, ComponentEventArgs e)
		{
			// The parts are taken out of the nested container only when this control itself is
			// removed, before the base class handles the removal.
			if (e.Component == this.Component)
			{
				_disableDesignMode(this.Control.PreviewPane);
				_disableDesignMode(this.Control.PreviewTextSearchPanel);
				_disableDesignMode(this.Control.PreviewThumbnailView);
				_disableDesignMode(this.Control.PreviewOutlineView);
				_disableDesignMode(this.Control.ContentPanel);
			}
			base.ComponentChangeServiceComponentRemoving(sender, e);
		}

		// запрет на вставку контролом элементов
		public override bool CanParent(Control control)
		{
			return false;
		}
		public override bool CanParent(ControlDesigner designer)
		{
			return false;
		}

		// прокладка - документ
		public object Document
		{
			get
			{
				try
				{
					IDesignerHost host;
					FenleVelPaneDesigner pane;

					host = this.GetService(typeof(IDesignerHost)) as IDesignerHost;
					if (host == null) return null;

					// The getter returns null for a missing host, control or pane and for any
					// exception, and never throws.
					if (this.Control == null || this.Control.PreviewPane == null) return null;
					pane = host.GetDesigner(this.Control.PreviewPane) as FenleVelPaneDesigner;
					if (pane == null)
						return this.Control.PreviewPane.Document;
					else
						return pane.Document;
				}
				catch
				{
					return null;
				}
			}
			set
			{
				// If there is no host or pane designer, the null reference throws and the catch
				// sets Document on the pane itself.
				try
				{
					IDesignerHost host;
					FenleVelPaneDesigner pane;
					host = this.GetService(typeof(IDesignerHost)) as IDesignerHost;
                    pane = host.GetDesigner(this.Control.PreviewPane) as FenleVelPaneDesigner;
					pane.Document = value;
				}
				catch
				{
					this.Control.PreviewPane.Document = value;
				}
			}
		}

		/// <summary>
		/// Возвращает связанный с дизайнером PrintPreviewControl.
		/// </summary>
		public C1PrintPreviewControl Control
		{
			get { return (C1PrintPreviewControl)base.Control; }
        }
        /// <summary>
        /// Возвращает связанный с дизайнером контрола PreviewPaneDesigner.
        /// </summary>
        public FenleVelPaneDesigner PreviewPaneDesigner
        {
            get
            {
                IDesignerHost host = (IDesignerHost)GetService(typeof(IDesignerHost));
                // This cast throws if the service is missing, whereas the Document getter allows a
                // null host.
                return host.GetDesigner(this.Control.PreviewPane) as FenleVelPaneDesigner;
            }
        }

        public override bool EnableUI
        {
            get
            {
                var d = this.PreviewPaneDesigner;
                // EnableUI is false while no pane designer is found, and setting it then has no
                // effect.
                return d != null && d.EnableUI;
            }
            set
            {
                var d = this.PreviewPaneDesigner;
                if (d != null) d.EnableUI = value;
            }
        }

        #region Overrides
        // определить Dispose для отписки от событий
        protected override void Dispose(bool disposing)
        {
            // The toolbar casts here match those in Initialize, so the five toolstrips that were
            // subscribed are the ones unsubscribed.
            if (disposing && this.Control != null)
            {
                this.UnsubscribeToolStripEvents(((PreviewToolBar)this.Control.ToolBars.File).ToolStrip);
                this.UnsubscribeToolStripEvents(((PreviewToolBar)this.Control.ToolBars.Page).ToolStrip);
                this.UnsubscribeToolStripEvents(((PreviewToolBar)this.Control.ToolBars.Navigation).ToolStrip);
                this.UnsubscribeToolStripEvents(((PreviewToolBar)this.Control.ToolBars.Zoom).ToolStrip);
                this.UnsubscribeToolStripEvents(((PreviewToolBar)this.Control.ToolBars.Text).ToolStrip);
            }

            base.Dispose(disposing);
        }
        
        protected override void OnDragEnter(DragEventArgs de)
        {
            // Every drag is refused, so nothing can be dropped onto the control.
            de.Effect = DragDropEffects.None;
        }

		protected override Control GetParentForComponent(IComponent component)
		{
			return null;
		}

		protected override IComponent[] CreateToolCore(ToolboxItem tool, int x, int y, int width, int height,
			bool hasLocation, bool hasSize)
		{
			// запретить создание
			return new System.ComponentModel.IComponent[0];
		}

        protected override void PreFilterProperties(System.Collections.IDictionary props)
        {
            base.PreFilterProperties(props);

            Attribute[] attrs;

            // IsInsidePrintPreviewDialog
            if (this.IsInsidePrintPreviewDialog)
            {
                props.Remove("Name");
                props.Remove("Anchor");
                props.Remove("Location");
                props.Remove("Size");
                props.Remove("Dock");
                props.Remove("Locked");
                props.Remove("MaximumSize");
                props.Remove("MinimumSize");
                props.Remove("Modifiers");
                props.Remove("GenerateMember");
                props.Remove("Visible");
                props.Remove("Enabled");
                props.Remove("TabIndex");

                attrs = new Attribute[] { new BrowsableAttribute(false) };
            }
            else
            {
                attrs = new Attribute[] { };
            }

            // new property Document
            PropertyDescriptor prop = (PropertyDescriptor)props["Document"];
            // Document is exposed again as a property of this designer, so reads and writes go
            // through the pane designer.
            props["Document"] = TypeDescriptor.CreateProperty(this.GetType(), prop, attrs);
        }

        protected override bool AllowControlLasso
        {
            get
            {
                return false;
            }
        }

        #endregion
	}
#endif
    abstract class PreviewGlyphBase : CustomizableAreaGlyph
    {
        public PreviewGlyphBase(FenleVelDesignerBase designer, GlyphManager manager)
            :base(designer, manager)
        {

        }

        public new C1PrintPreviewControlDesigner Designer { get { return (C1PrintPreviewControlDesigner)base.Designer; } }
        public new C1PrintPreviewControl Control { get { return this.Designer.Control; } }      
        
    }
    #region PreviewControlGlyph

    class PreviewControlGlyph : GlyphBase
    {
        public PreviewControlGlyph(FenleVelDesignerBase designer, GlyphManager manager)
            : base(designer, manager)
        {
        }

        protected override Rectangle[] GetAreas()
        {
            // With no control there is no area to show, so null is returned.
            if (this.Control == null)
                return null;

            return new Rectangle[]
            {
                this.ControlToAdornerWindow(this.Control.ClientRectangle)
            };
        }
    }
    #endregion
    #endregion
}
