using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using C1.FenleVel;
using C1.FenleVel.Design;
using System.Reflection;
using C1.Util.Design.Floaties;

namespace C1.Win.FenleVel.Design
{
	/// <summary>
	/// Control designer for <see cref="C1.Win.FenleVel.C1PrintPreviewControl"/>.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class C1PrintPreviewControlDesigner : FenleVelDesignerBase
	{
		#region private

		private void _enableDesignMode(IComponent c, string name)
		{
			INestedContainer nested = GetService(typeof(INestedContainer)) as INestedContainer;
			if (nested == null)
			{
				return;
			}

			// only if not already in.
			foreach (object component in nested.Components)
			{
				if (component == c)
				{
					return;
				}
			}

			nested.Add(c, name);
		}

		private void _disableDesignMode(IComponent c)
		{
			INestedContainer nested = GetService(typeof(INestedContainer)) as INestedContainer;
			if (nested == null)
			{
				return;
			}

			// only if already in.
			foreach (object component in nested.Components)
			{
				if (component == c)
				{
					nested.Remove(c);
					return;
				}
			}
		}

		private void ToolStripItemRemoved(object sender, ToolStripItemEventArgs e)
		{
			// Items whose tag maps to a known preview action are built-in buttons with their own
			// glyphs. Only user-added items (Undefined action) get or lose a
			// ToolStripUserItemGlyph here. Manager is null inside the print preview dialog, so
			// nothing is tracked there.
			if (Manager == null || FenleVelAction.ActionFromTag((string)e.Item.Tag) != FenleVelAction.Undefined)
			{
				return;
			}

			int idx = 0;
			foreach (GlyphBase b in Manager.Glyphs)
			{
				ToolStripUserItemGlyph tg = b as ToolStripUserItemGlyph;
				if (tg != null)
				{
					if (tg.Item == e.Item)
					{
						// The index counts every glyph, not only user-item glyphs, so it matches
						// the position in Manager.Glyphs. Removing inside the foreach is followed
						// at once by break, so enumeration never resumes over the changed list.
						Manager.Glyphs.RemoveAt(idx);
						break;
					}
				}
				idx++;
			}
		}
		private void ToolStripItemAdded(object sender, ToolStripItemEventArgs e)
		{
			// Same filter as removal: built-in action items are skipped so they never get a second
			// glyph.
			if (Manager == null || FenleVelAction.ActionFromTag((string)e.Item.Tag) != FenleVelAction.Undefined)
			{
				return;
			}
			ToolStripUserItemGlyph newGlyph = new ToolStripUserItemGlyph(this, Manager, e.Item);
			// Position is computed before the glyph joins the manager, so it never appears at a
			// stale location.
			newGlyph.UpdatePosition();
			Manager.Glyphs.Add(newGlyph);
		}

		private void SubscribeToolStripEvents(ToolStrip toolStrip)
		{
			toolStrip.ItemAdded += ToolStripItemAdded;
			toolStrip.ItemRemoved += ToolStripItemRemoved;
		}
		private void UnsubscribeToolStripEvents(ToolStrip toolStrip)
		{
			toolStrip.ItemAdded -= ToolStripItemAdded;
			toolStrip.ItemRemoved -= ToolStripItemRemoved;
		}

		private int IndexInGroups(FenleVelActionFlags[] items, FenleVelActionFlags item)
		{
			if (items == null)
			{
				return -1;
			}

			for (int i = 0; i < items.Length; i++)
			{
				if (items[i] == item)
				{
					return i;
				}
			}

			return -1;
		}

		private void AddToolStrip(C1PrintPreviewControl.PreviewToolBar toolBar, FenleVelActionFlags[] groups)
		{
			if (toolBar == null || toolBar.ToolStrip == null)
			{
				return;
			}

			// The toolbar glyph is added before its item glyphs, so it precedes them in
			// Manager.Glyphs.
			Manager.Glyphs.Add(new ToolBarGlyph(this, Manager, toolBar));

			for (int idx = 0; idx < toolBar.ToolStripItems.Count; idx++)
			{
				Manager.Glyphs.Add(new ToolStripItemGlyph(this, Manager, toolBar.ToolStripItems[idx]));
			}

			foreach (System.Windows.Forms.ToolStripItem item in toolBar.ToolStrip.Items)
			{
				// The indexer returns null for items that are not among the toolbar's built-in
				// items. Those are user items placed on the strip and get the user-item glyph.
				if (toolBar.ToolStripItems[item] == null)
				{
					Manager.Glyphs.Add(new ToolStripUserItemGlyph(this, Manager, item));
				}
			}

			// Subscribing keeps user-item glyphs in step with items added or removed later.
			// Dispose unsubscribes all five standard strips, so every strip subscribed here must
			// be one of those five.
			SubscribeToolStripEvents(toolBar.ToolStrip);
		}
		private void AddToolStrip(C1PrintPreviewControl.PreviewToolBar toolBar)
		{
			AddToolStrip(toolBar, null);
		}
		private void AddToolStrip(C1PrintPreviewControl.PreviewToolBar toolBar, FenleVelActionFlags group)
		{
			AddToolStrip(toolBar, new FenleVelActionFlags[] { group });
		}

		/// <summary>
		/// Makes the main floatie for the control.
		/// </summary>
		protected override MainFloatie MakeMainFloatie()
		{
			MainFloatie mfloat = new MainFloatie(this);
			ToolStripButton btnImageSet = new ToolStripButton();
			btnImageSet.Image = s_imageSetImage;
			btnImageSet.Click += btnImageSet_Click;
			btnImageSet.ToolTipText = Strings.PrintPreviewControl.Design.ImageSetToolTip;
			mfloat.Items.Add(btnImageSet);
			ToolStripButton btnItemVisibility = new ToolStripButton();
			btnItemVisibility.Image = s_imageItemVisibility;
			btnItemVisibility.Click += btnItemVisibility_Click;
			btnItemVisibility.ToolTipText = Strings.PrintPreviewControl.Design.PanelVisibilityToolTip;
			mfloat.Items.Add(btnItemVisibility);
            ToolStripButton btnToolbarsvisible = new ToolStripButton();
            btnToolbarsvisible.Image = s_imageToolbars;
            btnToolbarsvisible.Click += btnToolbarsVisible_Click;
            btnToolbarsvisible.ToolTipText = Strings.PrintPreviewControl.Design.ToolbarVisibilityToolTip;
            mfloat.Items.Add(btnToolbarsvisible);

			// add preview pane items.
			IDesignerHost dh = GetService(typeof(IDesignerHost)) as IDesignerHost;
			if (dh != null)
			{
				// The preview pane's own floatie items come after the control's three buttons and
				// before the localize button, so localize is always last.
				FenleVelPaneDesigner pd = dh.GetDesigner(Control.PreviewPane) as FenleVelPaneDesigner;
				if (pd != null)
				{
					List<ToolStripItem> prevItems = pd.MakeMainFloatieItems();
					mfloat.Items.AddRange(prevItems.ToArray());
				}
			}

			// localize
			ToolStripButton btnLocalize = new ToolStripButton();
			btnLocalize.Image = s_imageLocalize;
			btnLocalize.ToolTipText = Strings.PrintPreviewControl.Design.LocalizeToolTip;
			btnLocalize.Click += localize_Click;
			mfloat.Items.Add(btnLocalize);

			return mfloat;
		}
		private void btnImageSet_Click(object sender, EventArgs e)
		{
			// Each drop-down is anchored to the control glyph and to the floatie button that was
			// clicked.
			Manager.ShowFormAsFloatieDropDown(Manager.FindGlyph(typeof(PreviewControlGlyph)), MainFloatie, sender as ToolStripItem, new PreviewControlImagesForm());
		}
		private void btnItemVisibility_Click(object sender, EventArgs e)
		{
			Manager.ShowFormAsFloatieDropDown(Manager.FindGlyph(typeof(PreviewControlGlyph)), MainFloatie, sender as ToolStripItem, new PreviewControlLayoutForm());
		}
        private void btnToolbarsVisible_Click(object sender, EventArgs e)
        {
            Manager.ShowFormAsFloatieDropDown(Manager.FindGlyph(typeof(PreviewControlGlyph)), MainFloatie, sender as ToolStripItem, new ToolBarForm2(Control.ToolBars));
        }
        private void localize_Click(object sender, EventArgs e)
		{
			if (Manager != null)
			{
				// Any open floatie drop-down is closed first so it does not stay over the localize
				// UI.
				Manager.HideDropDown();
			}
			try
			{
				// The flag stays set only while the localize UI runs. The finally block clears it
				// even if Localize throws.
				MainFloatie.InOwnerDropDown = true;
				C1.Win.Localization.Design.LocalizeActionList.Localize(this);
			}
			finally
			{
				MainFloatie.InOwnerDropDown = false;
			}
		}

		#endregion

		#region protected

		internal override GlyphManager CreateGlyphManager()
		{
			// Inside the print preview dialog no glyph manager is created, so Manager is null
			// there. Code that uses Manager either checks for null or runs only when not inside
			// the dialog.
			if (IsInsidePrintPreviewDialog)
			{
				return null;
			}
			return base.CreateGlyphManager();
		}

		internal override bool AllowHitTest(GlyphBase glyph)
		{
			object comp = PrimarySelection;
			C1PrintPreviewControl preview = Control;
			// Glyph hit testing is active only while the control itself, one of its exposed inner
			// panels, or an item on one of the five standard toolbars is selected.
			if (comp == preview ||
				comp == preview.PreviewPane ||
				comp == preview.PreviewTextSearchPanel ||
				comp == preview.ContentPanel)
			{
				return true;
			}
			ToolStripItem item = comp as ToolStripItem;
			if (item == null)
			{
				return false;
			}
			return item.Owner == preview.ToolBars.File.ToolStrip ||
				item.Owner == preview.ToolBars.Page.ToolStrip ||
				item.Owner == preview.ToolBars.Navigation.ToolStrip ||
				item.Owner == preview.ToolBars.Zoom.ToolStrip ||
				item.Owner == preview.ToolBars.Text.ToolStrip;
		}

		internal TabControl FindNavigationTabControl()
		{
			Control navPanel = Control.PreviewNavigationPanel;
			
			// default pane is not visible = no tabs to show.
			if (navPanel == null || !navPanel.Visible || navPanel.Width <= 0 || navPanel.Height <= 0)
			{
				return null;
			}
			TabControl tc = navPanel as TabControl;
			// not a TabControl; e.g., Panel
			if (tc == null)
			{
				// When the panel is not itself a TabControl, the first TabControl among its
				// children is used. If there is none, the result is null.
				List<Control> cs = Util.FindChildren(navPanel, typeof(TabControl));
				if (cs.Count > 0)
				{
					tc = cs[0] as TabControl;
				}
			}
			return tc;
		}

		/// <summary>
		/// Initializes a designer.
		/// </summary>
		/// <param name="component">A component to initialize.</param>
		public override void Initialize(IComponent component)
		{
			base.Initialize(component);

			// Glyphs are added only when a glyph manager exists, which is outside the dialog.
			if (!IsInsidePrintPreviewDialog && Manager != null)
			{
				// add preview control glyph
				Manager.Glyphs.Add(new PreviewControlGlyph(this, Manager));
				// thumbnail view rename
				Manager.Glyphs.Add(new InplaceTabTextEditGlyph(this, Manager, 0, "ThumbnailViewCaption"));
				// outline view rename
				Manager.Glyphs.Add(new InplaceTabTextEditGlyph(this, Manager, 1, "OutlineViewCaption"));

				// standard toolbars
				AddToolStrip(Control.ToolBars.File);
				// Only Navigation and Zoom pass a group flag; the others use the overload that
				// passes null.
				AddToolStrip(Control.ToolBars.Page);
				AddToolStrip(Control.ToolBars.Navigation, FenleVelActionFlags.GoPage);
				AddToolStrip(Control.ToolBars.Zoom, FenleVelActionFlags.ZoomFactor);
				AddToolStrip(Control.ToolBars.Text);

				// add status glyph
				Manager.Glyphs.Add(new StatusGlyph(this, Manager));

			}

			// enable design mode for the panels etc.
			try
			{
				// Adding the inner panels to the nested container makes them selectable and
				// editable on the design surface. _enableDesignMode skips a component already
				// added, so repeated calls add nothing twice.
				_enableDesignMode(Control.ContentPanel, "ContentPanel");
				_enableDesignMode(Control.PreviewPane, "PreviewPane");
				_enableDesignMode(Control.PreviewOutlineView, "OutlineView");
				_enableDesignMode(Control.PreviewThumbnailView, "ThumbnailView");
				_enableDesignMode(Control.PreviewTextSearchPanel, "PreviewTextSearchPanel");

				// The progress bar is shown full at design time so its appearance can be seen and
				// edited.
				Control.PreviewPane.ToolsIntegrator.PreviewProgressBar.Value = 100;
				Control.PreviewPane.ToolsIntegrator.PreviewProgressBar.Visible = true;

				// turn off the search panel.
				Control.PreviewTextSearchPanel.Visible = false;
			}
			catch
			{
			}

			// add action list
			DesignerActionService ds = GetService(typeof(DesignerActionService)) as DesignerActionService;
			if (ds != null)
			{
				// Action lists are added only when the service is available; without it the
				// designer still initializes.
				ds.Add(component, new UiActionList(this));
				ds.Add(component, new C1.Win.Localization.Design.LocalizeActionList(this.Component, this));
				ds.Add(component, DesignerUtil.MakeAboutActionList(this.Component, this.Control.PreviewPane));
			}

			InitializeComplete();
		}

		/// <summary>
		/// Handles <see cref="IComponentChangeService.ComponentRemoving"/> event of a different designer.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event arguments.</param>
		protected override void ComponentChangeServiceComponentRemoving(object sender, ComponentEventArgs e)
		{
			if (e.Component == this.Component)
			{
				// Nested panels are removed before the base handler runs, while Control and its
				// panels are still reachable.
				_disableDesignMode(Control.PreviewPane);
				_disableDesignMode(Control.PreviewTextSearchPanel);
				_disableDesignMode(Control.PreviewThumbnailView);
				_disableDesignMode(Control.PreviewOutlineView);
				_disableDesignMode(Control.ContentPanel);
			}

			base.ComponentChangeServiceComponentRemoving(sender, e);
		}

		/// <summary>
		/// Determines whether the case supports the indicated control.
		/// </summary>
		/// <param name="control">The control instance to test.</param>
		/// <returns>False in all cases.</returns>
		public override bool CanParent(Control control)
		{
			// The control cannot host child controls dropped on it at design time.
			return false;
		}

		/// <summary>
		/// Determines whether the case supports the indicated control.
		/// </summary>
		/// <param name="designer">The designer to verify if it can be parented.</param>
		/// <returns>False in all cases.</returns>
		public override bool CanParent(ControlDesigner designer)
		{
			return false;
		}

		/// <summary>
		/// Gets or sets the <see cref="C1PrintPreviewControl.Document"/>.
		/// </summary>
		public object Document 
		{ 
			get 
			{
				try
				{
					IDesignerHost dh = GetService(typeof(IDesignerHost)) as IDesignerHost;
					if (dh == null)
					{
						return null;
					}
					if (Control == null || Control.PreviewPane == null)
					{
						return null;
					}
					FenleVelPaneDesigner pd = dh.GetDesigner(Control.PreviewPane) as FenleVelPaneDesigner;
					// With no pane designer the document is read straight from the pane.
					if (pd == null) // in C1PrintDocument designer?
					{
						return Control.PreviewPane.Document;
					}
					return pd.Document;
				}
				catch
				{
					// Any failure reads as no document rather than an exception into the property
					// grid.
					return null;
				}
			}
			set 
			{
				try
				{
					IDesignerHost dh = GetService(typeof(IDesignerHost)) as IDesignerHost;
					FenleVelPaneDesigner pd = dh.GetDesigner(Control.PreviewPane) as FenleVelPaneDesigner;
					pd.Document = value;
				}
				catch
				{
					// Any failure on the designer route (no host, no pane designer) falls back to
					// setting the pane's document directly.
					Control.PreviewPane.Document = value;
				}
			}
		}

		/// <summary>
		/// Gets a <see cref="C1PrintPreviewControl"/> associated with the designer.
		/// </summary>
		public new C1PrintPreviewControl Control
		{
			get
			{
				return (C1PrintPreviewControl)base.Control;
			}
		}

		/// <summary>
		/// Gets a designer for the <see cref="FenleVelPane"/> associated with the control.
		/// </summary>
		public FenleVelPaneDesigner PreviewPaneDesigner
		{
			get
			{
				IDesignerHost dh = (IDesignerHost)GetService(typeof(IDesignerHost));
				return dh.GetDesigner(Control.PreviewPane) as FenleVelPaneDesigner;
			}
		}
		/// <summary>
		/// Gets or sets a flag whether UI layout is available or should it be hidden.
		/// </summary>
		public override bool EnableUI    
		{
			get
			{
				FenleVelPaneDesigner pd = PreviewPaneDesigner;
				// Reports false when the preview pane has no designer.
				return pd != null ? pd.EnableUI : false;
			}
			set
			{
				FenleVelPaneDesigner pd = PreviewPaneDesigner;
				// With no pane designer, setting EnableUI has no effect.
				if (pd != null)
				{
					pd.EnableUI = value;
				}
			}
		}

		/// <summary>
		/// Disposes the designer.
		/// </summary>
		/// <param name="disposing">Value indicating whether disposing is in progress.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && Control != null)
			{
				// These must match the strips subscribed in AddToolStrip, so the handlers no
				// longer reference this designer after disposal.
				UnsubscribeToolStripEvents(Control.ToolBars.File.ToolStrip);
				UnsubscribeToolStripEvents(Control.ToolBars.Page.ToolStrip);
				UnsubscribeToolStripEvents(Control.ToolBars.Navigation.ToolStrip);
				UnsubscribeToolStripEvents(Control.ToolBars.Zoom.ToolStrip);
				UnsubscribeToolStripEvents(Control.ToolBars.Text.ToolStrip);
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Handles <see cref="Control.DragEnter"/> event.
		/// </summary>
		/// <param name="de">A drag event arguments object.</param>
		protected override void OnDragEnter(DragEventArgs de)
		{
			// Refusing every drag keeps toolbox items and controls from being dropped onto the
			// preview control.
			de.Effect = DragDropEffects.None;
		}

		/// <summary>
		/// Gets a parent control for the given component.
		/// </summary>
		/// <param name="component">A component being parented.</param>
		/// <returns>Always null.</returns>
		protected override Control GetParentForComponent(IComponent component)
		{
			// With no parent control and no created components, toolbox items cannot be added into
			// this control.
			return null;
		}

		/// <summary>
		/// Called when a tool is being created onto the design surface.
		/// </summary>
		/// <param name="tool">Item to create.</param>
		/// <param name="x">X coordinate of the bounds being added.</param>
		/// <param name="y">Y coordinate of the bounds being added.</param>
		/// <param name="width">Width of the bounds being added.</param>
		/// <param name="height">Height of the bounds being added.</param>
		/// <param name="hasLocation">A value indicating whether a location is specified in the bounds.</param>
		/// <param name="hasSize">A value indicating whether size is specified in the bounds.</param>
		/// <returns>An empty array.</returns>
		protected override IComponent[] CreateToolCore(ToolboxItem tool, int x, int y, int width, int height, bool hasLocation, bool hasSize)
		{
			// Tools created onto this control produce no components.
			return new IComponent[] { };
		}

		/// <summary>
		/// Allows a designer to change or remove items from the set of properties that it exposes through a TypeDescriptor.
		/// </summary>
		/// <param name="props">An <see cref="IDictionary"/> containing the properties for the class of the component.</param>
		protected override void PreFilterProperties(IDictionary props)
		{
			base.PreFilterProperties(props);
			
			Attribute[] avec = null;

			// limited interface in the print preview dialog.
			if (IsInsidePrintPreviewDialog)
			{
				// standard props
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
				// Inside the dialog, Document is also hidden from the grid and is set through the
				// dialog's own Document property instead.
				avec = new Attribute[] { new BrowsableAttribute(false) };
			}
			else
			{
				// standard props
				avec = new Attribute[] { };
			}

			PropertyDescriptor pd;
			pd = (PropertyDescriptor)props["Document"];
			// Re-creating the descriptor on the designer type routes reads and writes of Document
			// through this designer's Document property, and so to the preview pane designer.
			props["Document"] = 
				TypeDescriptor.CreateProperty(GetType(), pd, avec);
			props["Document"] = 
				TypeDescriptor.CreateProperty(GetType(), pd, avec);
		}
		
		protected override bool AllowControlLasso
		{
			get 
			{ 
				// Lasso selection is off, so dragging on the surface does not select inner parts.
				return false;
			}
		}

		#endregion

	}

    /// <summary>
    /// Control designer for <see cref="C1.Win.FenleVel.C1PrintPreviewDialog"/>.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class C1PrintPreviewDialogDesigner : ComponentDesigner
    {
        /// <summary>
        /// Initializes a designer.
        /// </summary>
        /// <param name="component">A component to initialize.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Initialize(IComponent component)
	    {
		    base.Initialize (component);

            INestedContainer nested = GetService(typeof(INestedContainer)) as INestedContainer;
            if (nested != null)
            {
                // make control's designer visible.
                nested.Add(PrintPreviewDialog.PrintPreviewControl, "PrintPreviewControl");
            }

            // add about action list
            DesignerActionService ds = GetService(typeof(DesignerActionService)) as DesignerActionService;
            if (ds != null)
            {
                // The about list is built from the dialog's preview pane, the same pane the
                // control designer uses for its about list.
                ds.Add(component, DesignerUtil.MakeAboutActionList(component, this.PrintPreviewDialog.PrintPreviewControl.PreviewPane));
            }
        }

        private C1PrintPreviewDialog PrintPreviewDialog
        {
            get { return this.Component as C1PrintPreviewDialog; }
        }

        /// <summary>
        /// Initializes the new component.
        /// </summary>
        /// <param name="defaultValues">The default values.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void InitializeNewComponent(System.Collections.IDictionary defaultValues)
        {
            base.InitializeNewComponent(defaultValues);
        }

        /// <summary>
        /// Initializes the existing component.
        /// </summary>
        /// <param name="defaultValues">The default values.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void InitializeExistingComponent(System.Collections.IDictionary defaultValues)
        {
            base.InitializeExistingComponent(defaultValues);
        }

        /// <summary>
        /// Allows a designer to change or remove items from the set of properties that it exposes through a TypeDescriptor.
        /// </summary>
        /// <param name="props">An <see cref="IDictionary"/> containing the properties for the class of the component.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void PreFilterProperties(IDictionary props)
        {
            base.PreFilterProperties(props);

            // remove unneeded props.
            props.Remove("AcceptButton");
            props.Remove("AccessibleDescription");
            props.Remove("AccessibleName");
            props.Remove("AccessibleRole");
            props.Remove("AllowDrop");
            props.Remove("Anchor");
            props.Remove("AutoScroll");
            props.Remove("AutoScrollMargin");
            props.Remove("AutoScrollMinSize");
            props.Remove("AutoSize");
            props.Remove("AutoSizeMode");
            props.Remove("AutoValidate");
            props.Remove("BackgroundImage");
            props.Remove("BackgroundImageLayout");
            props.Remove("CancelButton");
            props.Remove("CausesValidation");
            props.Remove("ContextMenuStrip");
            props.Remove("Cursor");
            props.Remove("Dock");
            props.Remove("Enabled");
            props.Remove("Font");
            props.Remove("ForeColor");
            props.Remove("IsMdiContainer");
            props.Remove("MainMenuStrip");
            props.Remove("UseWaitCursor");
            props.Remove("Visible");

            Attribute[] attrs = new Attribute[] { };
            PropertyDescriptor pd;
            pd = (PropertyDescriptor)props["Document"];
            // The dialog's Document is routed through this designer, which passes it on to the
            // control designer.
            props["Document"] =
                TypeDescriptor.CreateProperty(GetType(), pd, attrs);
        }

		/// <summary>
		/// Gets or sets the <see cref="C1PrintPreviewControl.Document"/>.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public object Document
        {
            get
            {
                try
                {
                    IDesignerHost dh = GetService(typeof(IDesignerHost)) as IDesignerHost;
                    C1PrintPreviewControlDesigner pd = dh.GetDesigner(PrintPreviewDialog.PrintPreviewControl) as C1PrintPreviewControlDesigner;
                    // A missing host or control designer throws here and falls through to the
                    // control's own Document.
                    return pd.Document;
                }
                catch
                {
                    return PrintPreviewDialog.PrintPreviewControl.Document;
                }
            }
            set
            {
                try
                {
                    IDesignerHost dh = GetService(typeof(IDesignerHost)) as IDesignerHost;
                    C1PrintPreviewControlDesigner pd = dh.GetDesigner(PrintPreviewDialog.PrintPreviewControl) as C1PrintPreviewControlDesigner;
                    pd.Document = value;
                }
                catch
                {
                    // Any failure on the designer route sets the document on the preview control
                    // directly.
                    PrintPreviewDialog.PrintPreviewControl.Document = value;
                }
            }
        }
    }

}
