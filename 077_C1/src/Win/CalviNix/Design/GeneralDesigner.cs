using System;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Reflection;
using C1.Win.CalviNix.Design;
using C1.Util.Licensing;

namespace C1.Win.CalviNix.Design{
#pragma warning disable 1591	// Missing XML comment for publicly visible type or member

	// This class provides designer "verbs" (menu items) including the "About" verb.
	internal class GeneralDesigner : ComponentDesigner{
		#region fields
		DesignerVerbCollection _verbs;
		#endregion
		#region properties
		public override DesignerVerbCollection Verbs{
			get{
				if (_verbs == null)
				{
					// We are doing the initialization of the menu on demand because
					// the design object only has a ~valid Component property~ after
					// the first access.
                    _verbs = new DesignerVerbCollection();
					// The base verbs come first, and About is appended after them.
					_verbs.AddRange(base.Verbs);
                    // The component's type name fills the placeholder in the localized About text.
                    _verbs.Add(new DesignerVerb(string.Format(C1.Win.CalviNix.CommandStrings.Strings.DsgnVerbAbout, Component.GetType().Name),
                        new EventHandler(OnVerbAbout)));

				}
  				return _verbs;
			}
		}
		#endregion properties

		#region methods

		private void OnVerbAbout(object sender, EventArgs e){
			ProviderInfo.ShowAboutBox(Component);
		}

		#endregion
	}

	/// <summary>
	/// Designer Action List that offers the About box.
	/// </summary>
	internal class CommandDesignerActionList : DesignerActionList{
		#region fields
		DesignerActionItemCollection _actions;
		bool _includeAsDesignerVerb;
		#endregion fields

		#region constructors
		public CommandDesignerActionList(IComponent component) : base(component){
		}

		/// <summary>
		/// When true, the About item also appears as a designer verb on the component's context
		/// menu.
		/// </summary>
		public CommandDesignerActionList(IComponent component, bool includeAsDesignerVerb) : base(component){
			this._includeAsDesignerVerb = includeAsDesignerVerb;
		}
		#endregion constructors

		#region helpers
		void ShowAboutBox(){
			ProviderInfo.ShowAboutBox(Component);
		}
		#endregion helpers

		#region overrides
		public override DesignerActionItemCollection GetSortedActionItems(){
			if (_actions == null)
			{
				// We are doing the initialization of the menu on demand because
				// the design object only has a ~valid Component property~ after
				// the first access.
				_actions = new DesignerActionItemCollection();
				// DesignerActionMethodItem finds "ShowAboutBox" by name through reflection, so
				// renaming that private method breaks the item without a compile error.
				_actions.Add(new DesignerActionMethodItem(this, "ShowAboutBox",
					string.Format(CommandStrings.Strings.DsgnVerbAbout, Component.GetType().Name), "About", 
					_includeAsDesignerVerb));
			}
			return _actions;
		}
		#endregion
	}

	/// <summary>
	/// Designer verb that shows the About box.
	/// </summary>
	internal class CommandAboutVerb : DesignerVerb{
        static IComponent _component;
		public CommandAboutVerb(IComponent component) : base(
			string.Format(CommandStrings.Strings.DsgnVerbAbout,component.GetType().Name), new EventHandler(OnVerbAbout))
		{
			_component = component;
		}

		private static void OnVerbAbout(object sender, EventArgs e){
			ProviderInfo.ShowAboutBox(CommandAboutVerb._component);
		}
	}

#pragma warning restore 1591
}
