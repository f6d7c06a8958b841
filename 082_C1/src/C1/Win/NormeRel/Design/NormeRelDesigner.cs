/*
 * Supplies design-time support for the NormeRel control. The designer adds an About verb and
 * builds one cached collection holding two action lists: a default list with its own About item,
 * and a localization list. It also hides two auto-scroll properties from the property grid. While
 * a newly dropped NormeRel receives its default values, the designer keeps the control's bsl flag
 * raised. Both About entries pass the designed component to ProviderInfo.ShowAboutBox.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Win.Localization;
using C1.Win.Localization.Design;
using C1.Win.NormeRel.Localization;
using C1.Util.Licensing;

namespace C1.Win.NormeRel.Design
{
	/// <summary>
	/// Designer for the editor control.
	/// </summary>
	internal class NormeRelDesigner : ControlDesigner
	{
		/// <summary>
		/// Built on the first read of ActionLists and returned unchanged on every later read.
		/// </summary>
		private DesignerActionListCollection _actions;

		private void ShowAboutBox(object sender, EventArgs e)
		{
			C1.Util.Licensing.ProviderInfo.ShowAboutBox(Component);
		}

		// initialize the designer
		public override void Initialize(System.ComponentModel.IComponent component)
		{           
			// MUST call BASE class initialize!
			base.Initialize(component);

			// The caption comes from the localized "About" resource in DesignStrings; "About <type
			// name>" is supplied as the fallback text.
			this.Verbs.Add(new DesignerVerb(StringsManager.GetCustomString(typeof(DesignStrings), "About", string.Format("About {0}", component.GetType().Name)), new EventHandler(ShowAboutBox)));
		}

		public override void InitializeNewComponent(IDictionary defaultValues)
		{
			NormeRel c1e = Control as NormeRel;
			// If the designed control is not a NormeRel, default initialization runs without
			// touching the flag.
			if (c1e == null)
			{
				base.InitializeNewComponent(defaultValues);
				return;
			}

			// bsl is true only while base initialization runs; the finally block clears it even if
			// that call throws.
			c1e.bsl = true;
			try
			{
				base.InitializeNewComponent(defaultValues);
			}
			finally
			{
				c1e.bsl = false;
			}
		}

		// return Action list
		public override DesignerActionListCollection ActionLists
		{
			get
			{
				if (_actions == null)
				{
					_actions = new DesignerActionListCollection();

					// default action list
					_actions.Add(new NormeRelActionList(
						this, 
						(ISelectionService)GetService(typeof(ISelectionService))
						)
						);

					// localization action list
					_actions.Add(new LocalizeActionList(Component, this));
				}
				return _actions;
			}
		}

		// hide size properties
		protected override void PostFilterProperties(IDictionary properties)
		{
			base.PostFilterProperties(properties);
			// Removing these keys during post-filtering drops both properties from what the
			// designer exposes.
			properties.Remove("AutoScrollMargin");
			properties.Remove("AutoScrollMinSize");
		}
	}
	/// <summary>
	/// Default action list for NormeRel.
	/// </summary>
	internal class NormeRelActionList : DesignerActionList
	{
		// data
		private DesignerActionItemCollection _actions;

		// ** ctor
		public NormeRelActionList(NormeRelDesigner owner, ISelectionService selectionService) : base(owner.Component)
		{
		}

		// ** ctor
		public NormeRelActionList(NormeRelDesigner owner) : base(owner.Component)
		{
		}

		// return list of actions
		public override DesignerActionItemCollection GetSortedActionItems()
		{
			if (_actions == null)
			{
				_actions = new DesignerActionItemCollection();

				// DesignerActionMethodItem finds the method by name, so "ShowAboutBox" must match
				// the public method below; "Information" is the item's category.
				_actions.Add(new DesignerActionMethodItem(this, "ShowAboutBox", StringsManager.GetCustomString(typeof(DesignStrings), "About", string.Format("About {0}", Component.GetType().Name)), "Information"));
			}
			return _actions;
		}

		public void ShowAboutBox()
		{
			C1.Util.Licensing.ProviderInfo.ShowAboutBox(Component);
		}
	}
}
