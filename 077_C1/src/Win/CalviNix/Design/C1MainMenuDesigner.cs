/*
 * Designs the main menu component. Initialize refuses a second main menu in the same container. It
 * also saves the control's Wrap value in a designer shadow property and forces the control to
 * wrap, and PreFilterProperties then points the Wrap property at that shadow value. The smart-tag
 * lists are built once and cached, and selection is locked against resizing. A floating toolbar
 * offers buttons to add a link, open the links editor, or show the appearance and miscellaneous
 * tool forms.
 */
namespace C1.Win.CalviNix.Design {
	using System;
	using System.Windows.Forms;
	using System.Windows.Forms.Design;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Collections;
	using System.Drawing;
	using System.Resources;
	using C1.Win.CalviNix;
	using C1.Util.Design;
	using C1.Util.Design.Floaties;

	internal class C1MainMenuDesigner : RootBarDesigner
	{
		public override void Initialize(IComponent component)
		{
			// check how many mainmenus we have on a form
			IContainer cont = component.Site.Container;
			if (cont != null)
			{
				foreach(IComponent comp in cont.Components)
				{
					// Skips the component being initialized; any other main menu throws before
					// base.Initialize runs.
					if (comp != component && comp is C1MainMenu)
						throw new CalviNixException(CommandStrings.Strings.OnlyOneMainMenuOnForm);
				}
			}

			// Saving first matters: assigning true before reading would store true and lose the
			// control's real setting.
			Wrap = ((C1MainMenu)component).Wrap;
			((C1MainMenu)component).Wrap = true;

			base.Initialize(component);
		}

		private DesignerActionListCollection _actionLists;

		/// <summary>
		/// Gets the design-time action lists supported by the component associated with the designer.
		/// </summary>
		/// <returns>
		/// The design-time action lists supported by the component associated with the designer.
		/// </returns>
		public override DesignerActionListCollection ActionLists 
		{
			get
			{
				// While the glyph manager has suspended the designer, no lists are returned and
				// the cache is left unbuilt.
				if (GlyphManager != null && GlyphManager.IsDesignerSuspended())
					return null;

				if (_actionLists == null)
				{
					_actionLists = new DesignerActionListCollection();
					_actionLists.Add(new VisualStyleActionList(Component));
					_actionLists.Add(new C1MainMenuActionList(this));
					_actionLists.Add(new CommandDesignerActionList(Component, false));
				}

				return _actionLists;  
			}
		}

		public override SelectionRules SelectionRules 
		{
			get
			{
				// Visible - we want to be able to click on the main menu
				// Locked - nothing should be resized
				return SelectionRules.Visible | SelectionRules.Locked;
			}
		}

		public bool Wrap
		{
			// With no stored shadow value this reports true. Once Initialize has stored the
			// control's original value, that value is returned.
			get { return !ShadowProperties.Contains("Wrap") || (bool)ShadowProperties["Wrap"]; }
			set { ShadowProperties["Wrap"] = value; }
		}

		protected override void PreFilterProperties(IDictionary props)
		{
			base.PreFilterProperties (props);
			// Replaces the Wrap descriptor with one on the designer type, so reads and writes of
			// Wrap reach the shadow value instead of the control's forced true.
			props["Wrap"] = TypeDescriptor.CreateProperty(GetType(), (PropertyDescriptor)props["Wrap"]);
		}

		protected override MainFloatie CreateMainFloatie()
		{
			MainFloatie floatie = new MainFloatie(this);

			ToolStripButton btnAdd = new ToolStripButton();
			btnAdd.Image = CommandImages.MenuItem;
			btnAdd.Click += new EventHandler(OnBtnAddItemClick);
			btnAdd.ToolTipText = CommandStrings.Design.AddCmdLinkTip;
			floatie.Items.Add(btnAdd);

			ToolStripButton btnEditLinks = new ToolStripButton();
			btnEditLinks.Image = CommandImages.AddMenuItems;
			btnEditLinks.Click += new EventHandler(OnBtnEditLinksClick);
			btnEditLinks.ToolTipText = CommandStrings.Design.AddCmdLinksTip;
			floatie.Items.Add(btnEditLinks);

			ToolStripButton btnEditAppearance = new ToolStripButton();
			btnEditAppearance.Image = CommandImages.EditAppearance;
			btnEditAppearance.Click += new EventHandler(OnBtnEditAppearanceClick);
			btnEditAppearance.ToolTipText = CommandStrings.Design.EditMainMenuAppearanceTip;
			floatie.Items.Add(btnEditAppearance);

			ToolStripButton btnEditMisc = new ToolStripButton();
			btnEditMisc.Image = CommandImages.EditMisc;
			btnEditMisc.Click += new EventHandler(OnBtnEditMiscClick);
			btnEditMisc.ToolTipText = CommandStrings.Design.EditMainMenuMiscTip;
			floatie.Items.Add(btnEditMisc);

			return floatie;
		}


		private void OnBtnAddItemClick(object sender, EventArgs e)
		{
			MainFloatie.Hide();
			CalviNixLink link = null;
			
			BarDesignHelper.AddCommandLink((ICommandBarHost)this.Component, link, true, null, null, null, CommandStrings.Strings.DsgnVerbAppend, null);
		}

		private void OnBtnEditLinksClick(object sender, EventArgs e)
		{
			MainFloatie.Hide();
			BarDesignHelper.DoVerbShowEditor(this, this.Component, "CommandLinks");
		}

		private void OnBtnEditAppearanceClick(object sender, EventArgs e)
		{
			((IBarDesigner)this).Select(Component);
			// Selects the menu first, then opens the tool form anchored to the clicked toolbar
			// item; no adorner glyph is given.
			this.GlyphManager.ShowBaseToolForm((AdornerGlyph)null, this.MainFloatie, sender as ToolStripItem, new MainMenuAppearanceForm(this.Component));
		}

		private void OnBtnEditMiscClick(object sender, EventArgs e)
		{
			((IBarDesigner)this).Select(Component);
			this.GlyphManager.ShowBaseToolForm((AdornerGlyph)null, this.MainFloatie, sender as ToolStripItem, new MainMenuMiscForm(this.Component));
		}

	}
}
