/*
 * Design-time support for the tool bar. ActionLists builds three smart-tag action lists once and
 * caches them, but returns none while the glyph manager is in document mode. Initialize subscribes
 * to component-changing notifications and Dispose removes that subscription, so the two must stay
 * paired. Resizing is limited to the bottom and right edges. CreateMainFloatie builds a floatie
 * with five buttons: two hide it and open dialogs, and three select the tool bar and show an
 * editing form anchored to the clicked button.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Util.Design;
using C1.Util.Design.Floaties;

namespace C1.Win.CalviNix.Design
{
	/// <summary>
	/// Summary description for C1ToolBarDesigner.
	/// </summary>
	/// <supportedPlatforms>
	///         <platform name="zzzWin" version="2.0.0"/>
	/// </supportedPlatforms>
	internal class C1ToolBarDesigner : RootBarDesigner
	{
		public C1ToolBarDesigner() : base()
		{
		}

		/// <summary>
		/// Filled on the first ActionLists read outside document mode and reused on every later
		/// read.
		/// </summary>
		private DesignerActionListCollection _actionLists;

		public override DesignerActionListCollection ActionLists 
		{
			get
            {
				// GlyphManager is checked for null before its mode is tested. In document mode
				// null is returned without creating or touching the cache, so the smart tag shows
				// no lists.
				if(GlyphManager != null && GlyphManager.IsInDocumentMode())
					return null;

				if (_actionLists == null) 
				{
					// The order of the Add calls sets the order of the lists: visual style, then
					// the tool bar properties, then commands.
					_actionLists = new DesignerActionListCollection();
					_actionLists.Add(new VisualStyleActionList(this.Component));
					_actionLists.Add(new C1ToolBarActionList(this));
					_actionLists.Add(new CommandDesignerActionList(this.Component));
				}
				return _actionLists;
			}
		}

        #region Initialize and dispose
        public override void Initialize(System.ComponentModel.IComponent component)
        {
            // The base call runs first, and the subscription happens only when the change service
            // field is not null.
            base.Initialize(component);

            // hook member changed notification events
			if (_componentChangeService != null)
			{
				_componentChangeService.ComponentChanging += new ComponentChangingEventHandler(this.OnComponentChanging);
			}
        }
		protected override void Dispose(bool disposing)
		{
			if (_componentChangeService != null)
			{
				// Removing a new delegate with the same target and method detaches the handler
				// added in Initialize.
				_componentChangeService.ComponentChanging -= new ComponentChangingEventHandler(this.OnComponentChanging);
			}
			// The handler is unhooked before the base class is disposed.
			base.Dispose (disposing);
		}
		#endregion

		#region Component notifications
		public override SelectionRules SelectionRules
		{
			get
			{
				// TopSizeable and LeftSizeable are left out, so only the bottom and right grips
				// resize the tool bar.
				return SelectionRules.Moveable | SelectionRules.Visible | SelectionRules.BottomSizeable | SelectionRules.RightSizeable;
			}
		}

		private void OnComponentChanging(object sender, ComponentChangingEventArgs e)
		{
		}
		#endregion

        #region Floatie

        protected override MainFloatie CreateMainFloatie()
        {
            // Each button gets an image, a tooltip and a Click handler. They are added in order,
            // so the floatie shows add, links, appearance, layout, misc.
            MainFloatie floatie = new MainFloatie(this);

            ToolStripButton btnAddItem = new ToolStripButton();
            btnAddItem.Image = CommandImages.TbAdd;
            btnAddItem.Click += new EventHandler(this.OnBtnAddItemClick);
            btnAddItem.ToolTipText = CommandStrings.Design.AddCmdLinkTip;
            floatie.Items.Add(btnAddItem);

            ToolStripButton btnEditLinks = new ToolStripButton();
            btnEditLinks.Image = CommandImages.TbCmdLinks;
            btnEditLinks.Click += new EventHandler(this.OnBtnEditLinksClick);
            btnEditLinks.ToolTipText = CommandStrings.Design.AddCmdLinksTip;
            floatie.Items.Add(btnEditLinks);

            ToolStripButton btnEditAppearance = new ToolStripButton();
            btnEditAppearance.Image = CommandImages.TbAppearance;
            btnEditAppearance.ToolTipText = CommandStrings.Design.EditToolBarAppearanceTip;
            btnEditAppearance.Click += new EventHandler(this.OnBtnEditAppearanceClick);
            floatie.Items.Add(btnEditAppearance);

            ToolStripButton btnEditLayout = new ToolStripButton();
            btnEditLayout.Image = CommandImages.TbLayout;
            btnEditLayout.Click += new EventHandler(this.OnBtnEditLayoutClick);
            btnEditLayout.ToolTipText = CommandStrings.Design.EditToolBarLayoutTip;
            floatie.Items.Add(btnEditLayout);

            ToolStripButton btnEditMisc = new ToolStripButton();
            btnEditMisc.Image = CommandImages.TbMisc;
            btnEditMisc.Click += new EventHandler(this.OnBtnEditMiscClick);
            btnEditMisc.ToolTipText = CommandStrings.Design.EditToolBarMiscTip;
            floatie.Items.Add(btnEditMisc);

            return floatie;
        }

        private void OnBtnAddItemClick(object sender, EventArgs e)
        {
            // The floatie is hidden before the dialog opens.
            MainFloatie.Hide();
            CalviNixLink link = null;
            BarDesignHelper.InvokeAddCommandLinkDialog((ICommandBarHost)this.Component, 
                link, true, null, null, null, CommandStrings.Strings.DsgnVerbAppend, null);
        }

        private void OnBtnEditLinksClick(object sender, EventArgs e)
        {
            MainFloatie.Hide();
            // The collection editor targets the property named by the string "CommandLinks";
            // renaming that property breaks this call.
            BarDesignHelper.InvokeCollectionEditor(this, this.Component, "CommandLinks");
        }

        private void OnBtnEditAppearanceClick(object sender, EventArgs e)
        {
            ((IBarDesigner)this).Select(this.Component);
            // The component is selected first, then the form is shown anchored to the clicked
            // button, which comes through sender. Unlike the add and links buttons, the floatie is
            // passed in rather than hidden.
            GlyphManager.Show(null, MainFloatie, sender as ToolStripItem, new ToolBarAppearanceForm(this.Component));
        }

        private void OnBtnEditLayoutClick(object sender, EventArgs e)
        {
            ((IBarDesigner)this).Select(this.Component);
            GlyphManager.Show(null, MainFloatie, sender as ToolStripItem, new ToolBarLayoutForm(this.Component));
        }

        private void OnBtnEditMiscClick(object sender, EventArgs e)
        {
            ((IBarDesigner)this).Select(this.Component);
            GlyphManager.Show(null, MainFloatie, sender as ToolStripItem, new ToolBarMiscForm(this.Component));
        }
        #endregion
    }
}
