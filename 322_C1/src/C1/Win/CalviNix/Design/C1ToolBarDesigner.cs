/*
 * Provides design-time support for the toolbar control. The designer supplies a cached smart-tag
 * action list set and builds a main floatie, a floating button strip whose buttons do one of three
 * things: insert a command link, open the CommandLinks collection editor, or drop down an
 * appearance, layout or miscellaneous form anchored to the clicked button. These handlers work
 * through the GlyphManager and MainFloatie members of the base class. The companion action list
 * reads and writes five toolbar properties through its base class's GetProperty/SetProperty
 * helpers.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using System.ComponentModel.Design;
using C1.Util.Design.Floaties;
using System.ComponentModel;

namespace C1.Win.CalviNix.Design
{
	internal class C1ToolBarDesigner : RootBarDesigner
	{
		/// <summary>
		/// Built on the first request and reused afterwards, so the three action lists are created
		/// once per designer.
		/// </summary>
		private DesignerActionListCollection _actionLists;

		public override DesignerActionListCollection ActionLists
		{
			get
			{
				// Returning null while a floatie tool window is open keeps the smart-tag panel
				// from showing next to it; the cached collection is kept for later calls.
				if (GlyphManager != null && GlyphManager.IsToolWindowOpen)
					return null;
				if (_actionLists == null)
				{
					DesignerActionListCollection lists = new DesignerActionListCollection();
					lists.Add(new VisualStyleActionList(this.Component));			// VisualStyle
					lists.Add(new C1ToolBarActionList(this));
					lists.Add(new CommandDesignerActionList(this.Component));
					_actionLists = lists;
				}
				return _actionLists;
			}
		}

		public override void Initialize(IComponent component)
		{
			base.Initialize(component);

			// Subscribed only when the base class obtained a change service; Dispose unsubscribes
			// under the same check so the handler does not outlive the designer.
			if( _componentChangeService != null )
				_componentChangeService.ComponentChanging += new ComponentChangingEventHandler(OnComponentChanging);
		}

		protected override void Dispose(bool disposing)
		{
			if( _componentChangeService != null )
				_componentChangeService.ComponentChanging -= new ComponentChangingEventHandler(OnComponentChanging);

			base.Dispose (disposing);
		}

		public override SelectionRules SelectionRules
		{
			get
			{
				// Top and left edges are not sizeable, so the toolbar can only be resized by
				// dragging its bottom or right edge.
				return SelectionRules.Moveable | SelectionRules.Visible | SelectionRules.BottomSizeable | SelectionRules.RightSizeable;
			}
		}

		private void OnComponentChanging(object sender, ComponentChangingEventArgs e)
		{
		}

		protected override MainFloatie CreateMainFloatie()
		{
			// Buttons are added in display order: new link, edit links, appearance, layout, misc;
			// each tooltip comes from the localized design strings.
			MainFloatie toolbarFloatie = new MainFloatie(this);	
			ToolStripButton	tsbNewLink = new ToolStripButton();
			tsbNewLink.Image = ImageStore.NewLink;
			tsbNewLink.Click += new EventHandler(OnBtnAddItemClick);
			tsbNewLink.ToolTipText = Localization.DesignStrings.AddCmdLinkTip;
			toolbarFloatie.Items.Add(tsbNewLink);

			ToolStripButton tsbEditLinks = new ToolStripButton();
			tsbEditLinks.Image = ImageStore.EditLinks;
			tsbEditLinks.Click += new EventHandler(OnBtnEditLinksClick);
			tsbEditLinks.ToolTipText = Localization.DesignStrings.AddCmdLinksTip;
			toolbarFloatie.Items.Add(tsbEditLinks);

			ToolStripButton tsbAppear = new ToolStripButton();
			tsbAppear.Image = ImageStore.AppearanceProp;
            tsbAppear.ToolTipText = Localization.DesignStrings.EditToolBarAppearanceTip;
			tsbAppear.Click += new EventHandler(OnBtnEditAppearanceClick);
			toolbarFloatie.Items.Add(tsbAppear);

			ToolStripButton tsbLayout = new ToolStripButton();
			tsbLayout.Image = ImageStore.Layout;
			tsbLayout.Click += new EventHandler(OnBtnEditLayoutClick);
            tsbLayout.ToolTipText = Localization.DesignStrings.EditToolBarLayoutTip;
			toolbarFloatie.Items.Add(tsbLayout);

			ToolStripButton tsbMisc = new ToolStripButton();
			tsbMisc.Image = ImageStore.Props;
			tsbMisc.Click += new EventHandler(OnBtnEditMiscClick);
			tsbMisc.ToolTipText = Localization.DesignStrings.EditToolBarMiscTip;
			toolbarFloatie.Items.Add(tsbMisc);

			return toolbarFloatie;
		}

		private void OnBtnAddItemClick(object sender, EventArgs e)
		{
			// The floatie is hidden before the insert; the link argument passed to the helper is
			// null and the caption is the append verb text.
			MainFloatie.Hide();
			CalviNixLink cmdLink = null;
			DesignHelper.InsertCommandLink(
				((IBarInternal)this.Component), cmdLink, true, null, null, null, Localization.DesignStrings.DsgnVerbAppend, null);
		}

		private void OnBtnEditLinksClick(object sender, EventArgs e)
		{
			MainFloatie.Hide();
			DesignHelper.EditPropertyValue(this, Component, "CommandLinks");
		}

		private void OnBtnEditAppearanceClick(object sender, EventArgs e)
		{
			((IBarDesigner)this).Select((object)Component);
			// The toolbar is selected first so the property grid matches the form; the drop-down
			// is anchored to the clicked button, which is null if the sender is not a
			// ToolStripItem.
			GlyphManager.ShowFloatieDropDown(null, MainFloatie, sender as ToolStripItem, new ToolBarAppearanceForm(this.Component));
		}

		private void OnBtnEditLayoutClick(object sender, EventArgs e)
		{
            ((IBarDesigner)this).Select((object)Component);
			GlyphManager.ShowFloatieDropDown(null, MainFloatie, sender as ToolStripItem, new ToolBarLayoutForm(this.Component));
		}

		private void OnBtnEditMiscClick(object sender, EventArgs e)
		{
			((IBarDesigner)this).Select((object)Component);
			GlyphManager.ShowFloatieDropDown(null, MainFloatie, sender as ToolStripItem, new ToolBarMiscForm(this.Component));
		}

	}

	#region ToolBarActionList

	internal class C1ToolBarActionList : RootBarActionList
	{
		private C1ToolBar	_bar;
		private C1ToolBarDesigner _designer;
		/// <summary>
		/// The designer's component is cast to C1ToolBar, so a designer for any other component
		/// type makes this constructor throw InvalidCastException.
		/// </summary>
		public C1ToolBarActionList( C1ToolBarDesigner designer ) : base( designer )
		{
			_bar = (C1ToolBar)designer.Component;
			_designer = designer;
		}
		#region OVERRIDES
		public override DesignerActionItemCollection GetSortedActionItems()
		{
			return base.GetSortedActionItems();
		}
		#endregion

		public ButtonLookFlags ButtonLookHorz
		{
			get
			{ 
				return (ButtonLookFlags)GetProperty("ButtonLookHorz");
			}
			set
			{
				// The base helper is called only when the new value differs from the current one;
				// every property below follows the same pattern.
				if ( value != ButtonLookHorz )
					SetProperty("ButtonLookHorz", value);
			}
		}

		public ButtonLookFlags ButtonLookVert
		{
			get
			{ 
				return (ButtonLookFlags)GetProperty("ButtonLookVert");
			}
			set
			{
				if ( value != ButtonLookVert )
					SetProperty("ButtonLookVert", value);
			}
		}

		public bool CustomizeButton
		{
			get
			{ 
				return (bool)GetProperty("CustomizeButton");
			}
			set
			{
				if ( value != CustomizeButton )
					SetProperty("CustomizeButton", value);
			}
		}

		public int MinButtonSize
		{
			get
			{ 
				// The boxed value is unboxed as int, so the underlying property must be exactly of
				// type int.
				return (int)GetProperty("MinButtonSize");
			}
			set 
			{
				if ( value != MinButtonSize )
					SetProperty("MinButtonSize", value);
			}
		}

		public bool Wrap
		{
			get
			{ 
				return (bool)GetProperty("Wrap");
			}
			set
			{
				if ( value != Wrap )
					SetProperty("Wrap", value);
			}
		}
	}

	#endregion
}
