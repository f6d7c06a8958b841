/*
 * Smart-tag list that shows a VisualStyle editor when the component has that property, plus an
 * About entry; the list is built once and cached.
 */
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Reflection;

using C1.Util.Licensing;

using C1.Win.GaldaZo.Localization;

namespace C1.Win.GaldaZo.Design
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType()]
	internal class InputDesignerActionList : DesignerActionList
	{
		DesignerActionItemCollection _actions;
		public InputDesignerActionList(IComponent component)
			: base(component)
		{
		}

		public VisualStyle VisualStyle
		{
			get
			{
				// Reads and writes go through the property descriptor, so this works for any
				// component that exposes VisualStyle; the panel lists it only when that property
				// exists.
				return (VisualStyle)TypeDescriptor.GetProperties(Component)["VisualStyle"].GetValue(Component);
			}
			set
			{
				TypeDescriptor.GetProperties(Component)["VisualStyle"].SetValue(Component, value);
			}
		}

		private void ShowAboutBox()
		{
			ProviderInfo.ShowAboutBox(Component);
		}
		public override DesignerActionItemCollection GetSortedActionItems()
		{
			if (_actions == null)
			{
				_actions = new DesignerActionItemCollection();

				if (TypeDescriptor.GetProperties(Component)["VisualStyle"] != null)
				{
					_actions.Add(new DesignerActionPropertyItem("VisualStyle", DesignStrings.StrVisualStyle, "Design"));
				}

				// The method item finds ShowAboutBox by its name, so renaming that method breaks
				// the entry.
				_actions.Add(new DesignerActionMethodItem(this, "ShowAboutBox", GenericControlDesigner.GetAboutVerbCaption(Component.GetType().Name), "Information"));
			}
			return _actions;
		}
	}
}
