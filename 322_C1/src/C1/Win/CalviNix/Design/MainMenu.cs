/*
 * Provides design-time support for the main menu bar. It refuses a second C1MainMenu in the same
 * container. It shadows Wrap so the bar always wraps on the design surface while the stored value
 * is kept. It also supplies a floatie with four buttons: append a command link, edit CommandLinks,
 * and open the appearance and miscellaneous drop-down forms. The smart-tag collection is cached
 * and returned as null while the glyph manager's tool window is open.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using C1.Util.Design.Floaties;
using C1.Win.CalviNix.Localization;

namespace C1.Win.CalviNix.Design
{
	internal class C1MainMenuDesigner : RootBarDesigner
	{
		private DesignerActionListCollection _actionLists;

		/// <summary>
		/// Throws before any base initialization if another C1MainMenu is already in the container.
		/// The real Wrap value is stored as the shadow value before the control is forced to wrap.
		/// </summary>
		public override void Initialize(IComponent component)
		{
			IContainer container = component.Site.Container;
			if(container != null)
			{
				foreach(IComponent c in container.Components)
				{
					if(c != component)
					{
						if(c is C1MainMenu)
							throw new CalviNixException(DesignStrings.OnlyOneMainMenuOnForm);
					}
				}
			}
			this.Wrap = ((C1MainMenu)component).Wrap;
			((C1MainMenu)component).Wrap = true;
			base.Initialize (component);
		}
		#region Overrides
		public override DesignerActionListCollection ActionLists 
		{
			get
			{ 
				// Returning null hides the smart tag while the tool window is open. Otherwise it
				// returns one collection, built on first use.
				if(GlyphManager != null && GlyphManager.IsToolWindowOpen)
					return null;

				if(_actionLists == null)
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
				return SelectionRules.Visible | SelectionRules.Locked;
			}
		}
	
		#endregion
		public bool Wrap
		{
			get 
			{
				return !ShadowProperties.Contains("Wrap") || (bool)ShadowProperties["Wrap"];
			}
			set 
			{
				ShadowProperties["Wrap"] = value;
			}
		}

		/// <summary>
		/// Redirects Wrap to this designer's shadow property, so edits and serialization do not
		/// touch the control's forced value.
		/// </summary>
		protected override void PreFilterProperties(System.Collections.IDictionary props)
		{
			base.PreFilterProperties (props);

			props["Wrap"] = TypeDescriptor.CreateProperty(GetType(),
				(PropertyDescriptor)props["Wrap"], new Attribute[0]);
		}

		#region Pixafies

		protected override MainFloatie CreateMainFloatie()
		{
			MainFloatie mf = new MainFloatie(this);

			ToolStripButton tsb = new ToolStripButton();
			tsb.Image = ImageStore.NewLink;
			tsb.Click += new System.EventHandler(this.OnBtnAddItemClick);
			tsb.ToolTipText = DesignStrings.AddCmdLinkTip;
			mf.Items.Add(tsb);

			ToolStripButton tsb2 = new ToolStripButton();
			tsb2.Image = ImageStore.EditLinks;
			tsb2.Click += new System.EventHandler(this.OnBtnEditLinksClick);
			tsb2.ToolTipText = DesignStrings.AddCmdLinksTip;
			mf.Items.Add(tsb2);

			ToolStripButton tsb3 = new ToolStripButton();
			tsb3.Image = ImageStore.AppearanceProp;
			tsb3.Click += new System.EventHandler(this.OnBtnEditAppearanceClick);
			tsb3.ToolTipText = DesignStrings.EditMainMenuAppearanceTip;
			mf.Items.Add(tsb3);

			ToolStripButton tsb4 = new ToolStripButton();
			tsb4.Image = ImageStore.Props;
			tsb4.Click += new System.EventHandler(this.OnBtnEditMiscClick);
			tsb4.ToolTipText = DesignStrings.EditMainMenuMiscTip;
			mf.Items.Add(tsb4);

			return mf;

		}

		/// <summary>
		/// Hides the floatie, then inserts a command link with no existing link passed in, using
		/// the Append verb text.
		/// </summary>
		private void OnBtnAddItemClick(object sender, EventArgs e)
		{
			MainFloatie.Hide();
			CalviNixLink link = null;
			DesignHelper.InsertCommandLink((IBarInternal)Component, link, true, null, null, null, DesignStrings.DsgnVerbAppend, null);
		}

		private void OnBtnEditLinksClick(object sender, EventArgs e)
		{
			MainFloatie.Hide();
			DesignHelper.EditPropertyValue(this, Component, "CommandLinks");			
		}
		
		/// <summary>
		/// Selects the menu first, then drops the appearance form down from the clicked button. The
		/// misc handler below follows the same sequence.
		/// </summary>
		private void OnBtnEditAppearanceClick(object sender, EventArgs e)
		{
			((IBarDesigner)this).Select(Component);
			GlyphManager.ShowFloatieDropDown(null, MainFloatie, sender as ToolStripItem, new MainMenuAppearanceForm(Component));
		}
		
		private void OnBtnEditMiscClick(object sender, EventArgs e)
		{
			((IBarDesigner)this).Select(Component);
			GlyphManager.ShowFloatieDropDown(null, MainFloatie, sender as ToolStripItem, new MainMenuMiscForm(Component));
		}
		#endregion
	}
	internal class C1MainMenuActionList : RootBarActionList
	{
		public C1MainMenuActionList(C1MainMenuDesigner designer) : base(designer)
		{
			_bar = (C1MainMenu)designer.Component;
			_designer = designer;
		}
		public override DesignerActionItemCollection GetSortedActionItems()
		{
			return base.GetSortedActionItems();
		}
		/// <summary>
		/// Skips the write when the value is unchanged.
		/// </summary>
		public bool Wrap
		{
			get { return (bool)GetProperty("Wrap"); }
			set {
				if(value == this.Wrap) return;
				SetProperty("Wrap", value);
			}
		}
		#region Private
		C1MainMenu _bar;
		C1MainMenuDesigner _designer;
		#endregion
	}
}
