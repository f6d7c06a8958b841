/*
 * Provides design-time behaviour for a FenleVelPane. It keeps its own shadow copy of the Document
 * property, and whenever that document or any page settings change, it renders a short preview
 * into the pane so the design surface shows real pages. For a report, the render is capped; for
 * anything else, a SampleC1PrintDocument is shown. Component add, remove and change events link
 * other components to the pane through their PreviewPane property and adopt the first suitable
 * print document. Smart-tag handlers create preview tools, toolbars and a status strip inside
 * designer transactions, and glyphs mark rulers, gaps, margins and page bodies. Initialize must
 * run first: it sets up the action list, the sample document, the ShowToolTips shadow and the
 * DesignEvent subscription that Dispose later removes.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms.Design;
using SmartAssembly.Attributes;

using C1.FenleVel;

using C1.Win.FenleVel;
using C1.Win.FenleVel.Design;

namespace C1.Win.FenleVel.Design
{
	[DoNotObfuscateType, Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class FenleVelPaneDesigner : FenleVelPartDesignerBase
    {
		/// <summary>
		/// Set to false only at the end of Initialize; Dispose checks it so that the DesignEvent
		/// handler is removed at most once.
		/// </summary>
		private bool _disposed = true;
        /// <summary>
        /// Result of the previous GetHitTest call. The status text is rewritten only when the
        /// result flips, and AllowHitTest resets this to false.
        /// </summary>
        private bool _lastHitTest;

		//---------------------------------------------------------------------
		#region ** overrides

        protected override bool GetHitTest(Point p)
        {
            // The point arrives in screen coordinates and is converted to pane client coordinates
            // before the margin test.
            bool bResult = base.GetHitTest(p) && Control != null && MarginResizeHitTest(Control.PointToClient(p));
            // Status text changes only on a transition. For example, moving from the page body
            // onto a margin (false to true) shows MarginResizeStatus, and moving off again (true
            // to false) clears it; staying over the margin writes nothing.
            if (bResult != _lastHitTest)
            {
                GlyphManager manager = FindManager();
                if (manager != null)
                {
                    if (bResult)
                        manager.SetStatusText(DesignStrings.PreviewPane.Design.MarginResizeStatus);
                    else
                        manager.SetStatusText(string.Empty);
                }
            }
            _lastHitTest = bResult;

            return _lastHitTest;
        }

        /// <summary>
        /// True while the point is over a margin handle and page settings can be set, or while a
        /// margin drag is already running, so an ongoing drag keeps the mouse after the cursor
        /// leaves the handle. Document is null for the sample document, so the sample never allows
        /// margin resizing.
        /// </summary>
        private bool MarginResizeHitTest(Point p)
        {
            return Control != null && Document != null &&
                (
                (Control.CanSetPageSettings && Control.MarginResizeHitTest(p))
                || 
                (Control.MouseOpInProgress == MouseOpEnum.PageMarginResize)
                );
        }

		#region ** overridden methods

        /// <summary>
        /// Links any component that exposes a property named PreviewPane, found by name rather than
        /// by type. An existing link is left alone. The property is set only when its type can hold
        /// a FenleVelPane.
        /// </summary>
        private void _setPreviewPaneOn(IComponent c)
        {
            PropertyDescriptor pd = TypeDescriptor.GetProperties(c)["PreviewPane"];

            if (pd != null && pd.GetValue(c) == null && pd.PropertyType.IsAssignableFrom(typeof(FenleVelPane)))
                pd.SetValue(c, Component as FenleVelPane);
        }

        /// <summary>
        /// Reverse of _setPreviewPaneOn: clears PreviewPane only where it still refers to this
        /// pane, so links to other panes stay intact.
        /// </summary>
        private void _unsetPreviewPaneOn(IComponent c)
        {
            PropertyDescriptor pd = TypeDescriptor.GetProperties(c)["PreviewPane"];

            if (pd != null && pd.GetValue(c) == Component)
                pd.SetValue(c, null);
        }

		/// <summary>
		/// Adopts c only while no real document is set and c's type passes IsC1PrintDocumentType.
		/// Later candidates then see a non-null Document, so only the first qualifying component is
		/// taken.
		/// </summary>
		private void _setDocument(IComponent c)
		{
			if (Document != null)
				return;

			if (C1.FenleVel.Utils.IsC1PrintDocumentType(c.GetType()))
				SetValue("Document", c);
		}

		/// <summary>
		/// Drops the document link only when the component being removed is the current document.
		/// </summary>
		private void _unsetDocument(IComponent c)
		{
			if (Document == c)
				SetValue("Document", null);
		}

		/// <summary>
		/// Returns true, after showing an info message, when the pane sits inside a print preview
		/// control; the smart-tag handlers then do nothing.
		/// </summary>
		private bool _checkNested()
		{
			if (PrintPreviewControl != null)
			{
				C1.Win.FenleVel.ShowMessage.Show(C1.Win.FenleVel.ShowMessage.Level.Info, DesignStrings.PreviewPane.Design.NotSupportedInControl);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Closes this component's smart-tag panel before CreatePreview starts adding components.
		/// </summary>
		private void _hideSmartTags()
		{
			DesignerActionUIService a = GetService(typeof(DesignerActionUIService)) as DesignerActionUIService;
			if (a != null)
				a.HideUI(Component);
		}

		/// <summary>
		/// Caps for the design-time render: at most 4 pages for a TalleRen and 12 records for a
		/// FendaRioReport.
		/// </summary>
		private const int
			c_reportMaxPages = 4,
			c_rdlMaxRecords = 12;

		/// <summary>
		/// Rebuilds what the pane shows from the shadowed Document. A TalleRen or FendaRioReport is
		/// rendered under a temporary cap and assigned directly; anything else is shown through a
		/// SampleC1PrintDocument named after c's site. Any exception leaves the pane without a
		/// document. Glyph positions are then recomputed, because page layout has changed.
		/// </summary>
		private void _setSampleDocument()
		{
			if (Control == null)
				return;

			IComponent c = ShadowProperties["Document"] as IComponent;
			// Stays empty when there is no document or it has no site, so the sample gets an empty
			// name.
			string s = string.Empty;
			if (c != null && c.Site != null)
				s = c.Site.Name;

			try
			{
				if (c is C1.TalleRen.TalleRen)
				{
					C1.TalleRen.TalleRen r = (C1.TalleRen.TalleRen)c;
					// A MaxPages of 0 means no limit, so both 0 and anything above 4 become 4. For
					// example, 10 renders 4 pages, while 2 renders 2.
					int iMaxPages = r.MaxPages;

					// sample #3.2, avoid spending too long for render a useless document
					// but do not set this for rdl reports
					if (iMaxPages == 0 || iMaxPages > c_reportMaxPages)
						r.MaxPages = c_reportMaxPages;

					try
					{
						r.Render();
					}
					finally
					{
						// Restores the user's MaxPages even if Render throws, so the cap never
						// stays on the component.
						r.MaxPages = iMaxPages;
					}

					Control.Document = r;
				}
                else if (c is C1.FendaRio.Rdl2008.FendaRioReport)
                {
                    C1.FendaRio.Rdl2008.FendaRioReport r = (C1.FendaRio.Rdl2008.FendaRioReport)c;
					// Same rule for records: 0 or more than 12 becomes 12 (for example, 50 renders
					// 12 records), and the finally block restores the original value.
					int iMaxRecords = r.MaxRecords;

					// sample #3.2, avoid spending too long for render a useless document
					if (iMaxRecords == 0 || iMaxRecords > c_rdlMaxRecords)
						r.MaxRecords = c_rdlMaxRecords;

					try
					{
						r.Render();
					}
					finally
					{
						r.MaxRecords = iMaxRecords;
					}

					Control.Document = r;
                }
				else
				{
					// The existing sample is reused. Its page settings are reset to defaults
					// first, so settings from a previously linked document do not linger when c
					// supplies none.
					SampleC1PrintDocument c1PrintDocument = Control.Document as SampleC1PrintDocument;
					if (c1PrintDocument == null)
						c1PrintDocument = new SampleC1PrintDocument(s);
					else
					{
						c1PrintDocument.PageLayout.PageSettings = new C1.FenleVel.C1PageSettings();
						c1PrintDocument.SampleName = s;
					}

					// When c is a C1PrintDocument, the sample takes over its page settings, so the
					// preview matches that document's page size and margins.
					C1.FenleVel.C1PrintDocument fenleVelDocument = C1.FenleVel.Utils.AsC1PrintDocument(c);
					if (fenleVelDocument != null)
						c1PrintDocument.PageLayout.PageSettings = fenleVelDocument.PageLayout.PageSettings;

					c1PrintDocument.Generate();

					// Assigned only when the sample is a new instance; a reused sample is already
					// the pane's document and was just regenerated in place.
					if (Control.Document != c1PrintDocument)
						Control.Document = c1PrintDocument;
				}
			}
			catch
			{
				// Any failure in rendering or generating leaves the pane empty instead of throwing
				// into the designer.
				Control.Document = null;
			}

			GlyphManager gm = FindManager();
			if (gm != null)
				gm.UpdateGlyphsPositions();
		}
		#endregion

		#region ** public event handlers for action lists

		/// <summary>
		/// Smart-tag handler. It hides the tags and refuses when nested. Then, in one transaction,
		/// it announces a change to the pane, lets PreviewToolsCreator build the tools, turns
		/// IntegrateExternalTools on, refreshes glyphs of the created views, announces the change
		/// and commits.
		/// </summary>
		internal void CreatePreview(object sender, EventArgs e)
		{
			_hideSmartTags();

			if (_checkNested())
				return;

			IDesignerHost host = (IDesignerHost)GetService(typeof(IDesignerHost));
			using (DesignerTransaction t = host.CreateTransaction(DesignStrings.PreviewPane.Design.CreatePreview))
			{
				FenleVelPane fenlevel = Component as FenleVelPane;

				PreviewToolsCreator ptc = new PreviewToolsCreator(
					GetService(typeof(IDesignerHost)) as IDesignerHost,
					Component.Site.Container);

				try
				{
					ComponentChangeService.OnComponentChanging(fenlevel, null);
				}
				catch (Exception ex)
				{
					// Returning here skips Commit, so disposing the transaction cancels it.
					MessageBox.Show(ex.Message);
					return;
				}

				ptc.CreatePreview(fenlevel);

				// must set it, otherwise ShowToolTips returns false
				SetValue("IntegrateExternalTools", true);

				// The views created for the pane have their own designers; their glyph managers
				// are repositioned because the pane's layout changed.
				FenleVelToolsIntegrator ti = fenlevel.ToolsIntegrator;
				if (ti != null)
				{
					FenleVelPartDesignerBase d;

					if (ti.PreviewOutlineView != null)
					{
						d = host.GetDesigner(ti.PreviewOutlineView) as FenleVelPartDesignerBase;
                        if (d != null && d.Manager != null)
                            d.Manager.UpdateGlyphsPositions();
					}
					if (ti.PreviewOutlineView != null)
					{
						d = host.GetDesigner(ti.PreviewThumbnailView) as FenleVelPartDesignerBase;
                        if (d != null && d.Manager != null)
                            d.Manager.UpdateGlyphsPositions();
					}
					if (ti.PreviewOutlineView != null)
					{
						d = host.GetDesigner(ti.PreviewTextSearchPanel) as FenleVelPartDesignerBase;
                        if (d != null && d.Manager != null)
                            d.Manager.UpdateGlyphsPositions();
					}
				}

				ComponentChangeService.OnComponentChanged(fenlevel, null, null, null);

				t.Commit();
			}
		}

		/// <summary>
		/// Returns the first ToolStripContainer under top whose content panel holds this pane, or
		/// null. Toolbars and the status strip then go into its top or bottom panel instead of the
		/// form root.
		/// </summary>
		private ToolStripContainer _findToolStripContainer(Control top)
		{
			List<Control> ctlToolStripContainers = Util.FindChildren(top, typeof(ToolStripContainer));
			foreach (ToolStripContainer tsc in ctlToolStripContainers)
			{
				List<Control> ctlPanes = Util.FindChildren(tsc.ContentPanel, typeof(FenleVelPane));
				if (ctlPanes.Contains(Control))
					return tsc;
			}
			return null;
		}

		/// <summary>
		/// Creates the preview toolbars, named with the pane's site name as prefix, either on the
		/// root form or on the top panel of the ToolStripContainer holding the pane. Returns
		/// without committing when the root component is not a Control.
		/// </summary>
		internal void CreateToolbars(object sender, EventArgs e)
		{
			if (_checkNested())
				return;

			IDesignerHost host = (IDesignerHost)GetService(typeof(IDesignerHost));
			using (DesignerTransaction t = host.CreateTransaction(DesignStrings.PreviewPane.Design.CreateToolBars))
			{
				Control ctlRoot = host.RootComponent as Control;
				if (ctlRoot == null)
					return;

				// parent toolbars to ToolStripContainer.TopToolStripPanel
				ToolStripContainer toolstripContainer = _findToolStripContainer(ctlRoot);
				if (toolstripContainer != null)
					ctlRoot = toolstripContainer.TopToolStripPanel;

				PreviewToolsCreator ptc = new PreviewToolsCreator(
					GetService(typeof(IDesignerHost)) as IDesignerHost,
					Component.Site.Container);

				// Layout is suspended while several toolbars are added and resumed with a full
				// layout pass once they are all in place.
				ctlRoot.SuspendLayout();
				ptc.Prefix = Component.Site.Name;
				ptc.CreateToolbars(ctlRoot);
				ctlRoot.ResumeLayout(true);

				// must set it, otherwise ShowToolTips returns false
				SetValue("IntegrateExternalTools", true);

				t.Commit();
			}
		}

		/// <summary>
		/// Like CreateToolbars but for a status strip, using the bottom panel. It also brackets the
		/// creation with change notifications on the parent's Controls property.
		/// </summary>
		internal void CreateStatusBar(object sender, EventArgs e)
		{
			if (_checkNested())
				return;

			IDesignerHost host = (IDesignerHost)GetService(typeof(IDesignerHost));
			using (DesignerTransaction t = host.CreateTransaction(DesignStrings.PreviewPane.Design.CreateStatusBar))
			{
				Control ctlRoot = host.RootComponent as Control;
				if (ctlRoot == null)
					return;

				// parent statusbar to ToolStripContainer.BottomToolStripPanel
				ToolStripContainer toolstripContainer = _findToolStripContainer(ctlRoot);
				if (toolstripContainer != null)
					ctlRoot = toolstripContainer.BottomToolStripPanel;

				PreviewToolsCreator ptc = new PreviewToolsCreator(
					GetService(typeof(IDesignerHost)) as IDesignerHost,
					Component.Site.Container);

				ptc.Prefix = Component.Site.Name;

				ctlRoot.SuspendLayout();

				MemberDescriptor ctlRootProp = TypeDescriptor.GetProperties(ctlRoot)["Controls"];
				try
				{
					// If the change is refused, layout is resumed before leaving so the parent is
					// not left suspended; the transaction is then cancelled by its disposal.
					ComponentChangeService.OnComponentChanging(ctlRoot, ctlRootProp);
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message);
					ctlRoot.ResumeLayout(true);
					return;
				}
				StatusStrip ss = ptc.CreateStatus(ctlRoot);

				// it must be returned non-null
				if (ss == null)
					return;

				ComponentChangeService.OnComponentChanged(ctlRoot, ctlRootProp, null, null);

				ctlRoot.ResumeLayout(true);
				// The strip is laid out after its parent resumes, so its items are arranged at
				// their final size.
				ss.PerformLayout();

				// must set it, otherwise ShowToolTips returns false
				SetValue("IntegrateExternalTools", true);

				t.Commit();
			}
		}
		#endregion

		#region ** overridden change service events

        /// <summary>
        /// Links are made only for components added interactively; while the host is loading
        /// nothing is changed. A new component gets this pane as PreviewPane if it has an empty
        /// one, and becomes the document if none is set.
        /// </summary>
        protected override void ComponentChangeServiceComponentAdded(object sender, ComponentEventArgs e)
        {
            base.ComponentChangeServiceComponentAdded(sender, e);

            IDesignerHost host = GetService(typeof(IDesignerHost)) as IDesignerHost;
            if (host != null && !host.Loading)
            {
                // component is being added (at design time)
                _setPreviewPaneOn(e.Component);

                _setDocument(e.Component);
            }
        }

        /// <summary>
        /// A removed component is first dropped as document if it was one. When the pane itself is
        /// removed, every component in the container that points at it has PreviewPane cleared.
        /// </summary>
        protected override void ComponentChangeServiceComponentRemoving(object sender, ComponentEventArgs e)
        {
            base.ComponentChangeServiceComponentRemoving(sender, e);

            _unsetDocument(e.Component);

            if (e.Component == Component)
            {
                // the pane is being removed, lets do some cleanup
                foreach (IComponent c in Component.Site.Container.Components)
                    _unsetPreviewPaneOn(c);
            }
        }

        /// <summary>
        /// Re-renders when the shadowed document itself changes. It also re-renders when any
        /// C1PageSettings object changes while the shadow is a C1PrintDocument whose PageLayout
        /// refers back to it.
        /// </summary>
        protected override void ComponentChangeServiceComponentChanged(object sender, ComponentChangedEventArgs e)
        {
            base.ComponentChangeServiceComponentChanged(sender, e);

            if (e.Component == ShadowProperties["Document"])
            {
                _setSampleDocument();
            }
            else if (e.Component is C1PageSettings)
            {
                C1.FenleVel.C1PrintDocument d = C1.FenleVel.Utils.AsC1PrintDocument(ShadowProperties["Document"]);
                if (d != null && d.PageLayout.Document == d)
                    _setSampleDocument();
            }
        }

        #endregion
        #region ** properties display

        /// <summary>
        /// Hides layout and appearance properties that do not apply to the pane. Inside a print
        /// preview control it also hides placement and identity properties and marks Document
        /// non-browsable. Document and ShowToolTips are re-created with the designer as component
        /// type, so the property grid reads and writes this designer's shadowing properties rather
        /// than the pane's.
        /// </summary>
        protected override void PreFilterProperties(IDictionary props)
        {
            base.PreFilterProperties(props);

            props.Remove("AutoScroll");
            props.Remove("AutoScrollMargin");
            props.Remove("AutoScrollMinSize");
            props.Remove("AutoSize");
            props.Remove("AutoSizeMode");
            props.Remove("BackgroundImage");
            props.Remove("BackgroundImageLayout");
            props.Remove("Cursor");
            props.Remove("ForeColor");
            props.Remove("Font");
            props.Remove("Margin");
            props.Remove("Padding");
            props.Remove("UseWaitCursor");

            Attribute[] overrideAttributes;
            if (PrintPreviewControl != null)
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

                overrideAttributes = new Attribute[] { new BrowsableAttribute(false) };
            }
            else
                overrideAttributes = new Attribute[] { };

            PropertyDescriptor pd = (PropertyDescriptor)props["Document"];
            props["Document"] = TypeDescriptor.CreateProperty(
                GetType(), pd, overrideAttributes);

            pd = (PropertyDescriptor)props["ShowToolTips"];
            props["ShowToolTips"] = TypeDescriptor.CreateProperty(
                GetType(), pd, new Attribute[] { });
        }
        #endregion

        #region ** hit testing
        /// <summary>
        /// Resetting here makes the next margin hit in GetHitTest count as a transition, so its
        /// status text is shown again.
        /// </summary>
        internal override bool AllowHitTest(GlyphBase glyph)
        {
            _lastHitTest = false;

            return base.AllowHitTest(glyph);
        }

        /// <summary>
        /// Gives the mouse to the pane itself over margin handles and during a margin drag.
        /// </summary>
        internal override bool ControlIsHandlingMouse(Point p)
        {
            return MarginResizeHitTest(p);
        }
        #endregion
        #endregion

		//---------------------------------------------------------------------
		#region ** internal/public

		internal static bool IsTestDocument(object doc)
		{
			// Recognises the design-time sample; the Document getter uses this to report null
			// instead of the sample.
			return doc is SampleC1PrintDocument;
		}

		#region ** custom glyphs

        /// <summary>
        /// Adds glyphs for the whole pane, both rulers, both gap directions, bottom and top
        /// margins, and the page body. The status glyph is added only when the pane is not inside a
        /// print preview control.
        /// </summary>
        protected override void AddGlyphs(GlyphManager manager)
        {
			base.AddGlyphs(manager);

			manager.Glyphs.Add(new PreviewPaneGlyph(this, manager));

			manager.Glyphs.Add(new RulerGlyph(this, manager, true));
			manager.Glyphs.Add(new RulerGlyph(this, manager, false));

			manager.Glyphs.Add(new PageGapsGlyph(this, manager, true));
			manager.Glyphs.Add(new PageGapsGlyph(this, manager, false));
			manager.Glyphs.Add(new PageMarginGlyph(this, manager, HideMarginsFlags.Bottom));
			manager.Glyphs.Add(new PageMarginGlyph(this, manager, HideMarginsFlags.Top));
			manager.Glyphs.Add(new PageBodyGlyph(this, manager));

			if (PrintPreviewControl == null)
				manager.Glyphs.Add(new StatusGlyph(this, manager));
		}
		#endregion

		#region ** initialization and disposal

		/// <summary>
		/// Order matters: the action list is installed first. The sample is then rendered, which
		/// needs Control, and the pane's ShowToolTips is moved into the shadow before _disposed is
		/// cleared.
		/// </summary>
		public override void Initialize(IComponent component)
		{
			base.Initialize(component);

			C1.Win.FenleVel.FenleVelPane pane = component as C1.Win.FenleVel.FenleVelPane;

			if (PrintPreviewControl == null)
			{
				DesignerActionService das = GetService(typeof(DesignerActionService)) as DesignerActionService;
				if (das != null)
					das.Add(component, new PreviewPaneActionList(this));
			}

			// if a document has not been assigned to us, create a default one
			_setSampleDocument();

			// make sure we're disabled because of the sample document
			ShowToolTips = pane.ShowToolTips;
			// The pane's own value is kept in the shadow and the pane is forced to false, so
			// tooltips do not appear over the sample; the designer property still reports the
			// saved value.
			pane.ShowToolTips = false;

			pane.DesignEvent += new DesignEventHandler(Control_DesignEvent);

            _disposed = false;

			InitializeComplete();
		}

        /// <summary>
        /// Unhooks DesignEvent only if Initialize completed. Exceptions are swallowed, and the flag
        /// is set in finally so later calls do nothing.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                base.Dispose(disposing);

                if (!_disposed)
                {
                    _disposed = true;
                    if (Control != null)
                        Control.DesignEvent -= new DesignEventHandler(Control_DesignEvent);
                }
            }
            catch { }
            finally
            {
                _disposed = true;
            }
        }
		#endregion
		#endregion

		//---------------------------------------------------------------------
		#region ** floaties

        internal override List<ToolStripItem> MakeMainFloatieItems()
        {
            // Main floatie with printing, tooltip and export buttons; each opens its settings form
            // as a drop-down from the clicked button, tied to PreviewPaneGlyph.
            List<ToolStripItem> btnItemsList = new List<ToolStripItem>();
            ToolStripButton btnPreviewPanePrintingExport = new ToolStripButton(s_imagePreviewPanePrinting);
            btnPreviewPanePrintingExport.ToolTipText = DesignStrings.PreviewPane.Design.SetPrintOptionsToolTip;
            btnPreviewPanePrintingExport.Click += new EventHandler(btnPreviewPanePrinting_Click);
            btnItemsList.Add(btnPreviewPanePrintingExport);
            ToolStripButton btnPreviewPaneTooltip = new ToolStripButton(s_imagePreviewPaneTooltip);
            btnPreviewPaneTooltip.ToolTipText = DesignStrings.PreviewPane.Design.SetTooltipsToolTip;
            btnPreviewPaneTooltip.Click += new EventHandler(btnPreviewPaneTooltip_Click);
            btnItemsList.Add(btnPreviewPaneTooltip);
            ToolStripButton btnPreviewPaneExport = new ToolStripButton(s_imagePreviewPaneExport);
            btnPreviewPaneExport.ToolTipText = DesignStrings.PreviewPane.Design.SetExportOptionsToolTip;
            btnPreviewPaneExport.Click += new EventHandler(btnPreviewPaneExport_Click);
            btnItemsList.Add(btnPreviewPaneExport);
            return btnItemsList;
        }

        private void _showDesignDropDownForm(ToolStripItem toolStripItem, PreviewPaneFormBase form)
        {
            ShowDesignDropDownForm(toolStripItem, form, typeof(PreviewPaneGlyph));
        }

        private void btnPreviewPaneLayout_Click(object sender, EventArgs e)
        {
            _showDesignDropDownForm(sender as ToolStripItem, new PreviewPaneLayoutForm());
        }

        private void btnPreviewPaneBehavior_Click(object sender, EventArgs e)
        {
            _showDesignDropDownForm(sender as ToolStripItem, new PreviewPaneBehaviorForm());
        }

        private void btnPreviewPaneAppearance_Click(object sender, EventArgs e)
        {
            _showDesignDropDownForm(sender as ToolStripItem, new PreviewPaneAppearanceForm());
        }

        private void btnPreviewPanePrinting_Click(object sender, EventArgs e)
        {
            _showDesignDropDownForm(sender as ToolStripItem, new PreviewPanePrintingForm());
        }

        private void btnPreviewPaneTooltip_Click(object sender, EventArgs e)
        {
            _showDesignDropDownForm(sender as ToolStripItem, new PreviewPaneTooltipForm());
        }

        private void btnPreviewPaneExport_Click(object sender, EventArgs e)
        {
            _showDesignDropDownForm(sender as ToolStripItem, new PreviewPaneExportForm());
        }
		#endregion

        //------------------------------------------------------------
        #region ** design events
        void Control_DesignEvent(object sender, DesignEventArgs e)
        {
            // Brackets a document operation on the pane with change notifications on the shadowed
            // print document, so the designer records the operation as a change to it. A refused
            // change is only reported; the operation is not stopped.
            C1.FenleVel.C1PrintDocument beldaTor = C1.FenleVel.Utils.AsC1PrintDocument(ShadowProperties["Document"]);
            switch (e.DesignEventId)
            {
                case DesignEventIdEnum.DocumentOperationStarted:
                    if (beldaTor != null)
                    {
                        try
                        {
                            ComponentChangeService.OnComponentChanging(beldaTor, null);
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message);
                        }
                    }
                    break;
                case DesignEventIdEnum.DocumentOperationFinished:
                    if (beldaTor != null)
                    {
                        ComponentChangeService.OnComponentChanged(beldaTor, null, null, null);
                    }
                    break;
            }
        }
        #endregion

		//---------------------------------------------------------------------
		#region ** properties

		public FenleVelPane Control
		{
			get
			{
				return base.Control as FenleVelPane;
			}
		}

		/// <summary>
		/// Shadows the pane's document. The getter hides the sample by returning null, and the
		/// setter stores the value and re-renders at once.
		/// </summary>
		public object Document
		{
			get
			{
				object value = ShadowProperties["Document"];
				if (IsTestDocument(value))
					return null;
				return value;
			}

			set
			{
				ShadowProperties["Document"] = value;
				_setSampleDocument();
			}
		}

		/// <summary>
		/// The designer's copy of the pane's tooltip setting; the pane itself is kept false at
		/// design time.
		/// </summary>
		public bool ShowToolTips
		{
			get
			{
				return (bool)ShadowProperties["ShowToolTips"];
			}

			set
			{
				ShadowProperties["ShowToolTips"] = value;
			}
		}
		#endregion

        /// <summary>
        /// When a new pane is dropped, enables the UI and scans the container. It links every
        /// component with an empty PreviewPane property to this pane and adopts the first print
        /// document found, then lays the pane out.
        /// </summary>
        public override void InitializeNewComponent(IDictionary defaultValues)
        {
            base.InitializeNewComponent(defaultValues);

            EnableUI = true;

			if (Component.Site != null && Component.Site.Container != null && Component.Site.Container.Components != null)
			{
				foreach (IComponent c in Component.Site.Container.Components)
				{
					_setPreviewPaneOn(c);
					_setDocument(c);
				}
			}

			((Control)Component).PerformLayout();
        }
	}
}
