using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms.Design;

using C1.Win.C1DynamicHelp;
using C1.Win.C1DynamicHelp.Const;
using C1.Util.Licensing;
using SmartAssembly.Attributes;

namespace C1.Win.C1DynamicHelp.Design
{
	/// <summary>
	/// Provides a list of user definable actions displayed by the C1DynamicHelp designer.
	/// </summary>
	[DoNotObfuscateType]
	[System.Reflection.ObfuscationAttribute(Exclude = true, ApplyToMembers = true)]
	internal class DynamicHelpDesignerActionList : DesignerActionList
	{
		private C1DynamicHelp _dynamicHelp;
		private DesignerActionUIService designerActionUISvc;
		/// <summary>
		/// Initializes a new instance of the <see cref="DynamicHelpDesignerActionList"/> class. 
		/// </summary>
		/// <param name="component">The associated <see cref="C1DynamicHelp"/> control to provide action items for.</param>
		public DynamicHelpDesignerActionList(IComponent component)
			:
			base(component)
		{
			try
			{
				// The cast throws InvalidCastException if the component is not a C1DynamicHelp.
				_dynamicHelp = (C1DynamicHelp)component;
				designerActionUISvc = GetService(typeof(DesignerActionUIService)) as DesignerActionUIService;
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}
		private PropertyDescriptor GetPropertyByName(String propName)
		{
			PropertyDescriptor prop = TypeDescriptor.GetProperties(_dynamicHelp)[propName];
			// The property name is passed as the ArgumentException parameter name.
			if (prop == null) throw new ArgumentException(Strings.NoMatchingProperty, propName);
			return prop;
		}
		[System.ComponentModel.Editor(typeof(HelpFileNameEditor), typeof(UITypeEditor))]
		public String HelpSource
		{
			get { return _dynamicHelp.HelpSource; }
			set 
			{
				// The value is set through the PropertyDescriptor rather than directly, so change
				// notifications and serialization see the edit.
				GetPropertyByName("HelpSource").SetValue(_dynamicHelp, value);
				// Redraws the smart-tag panel so it shows the new value.
				designerActionUISvc.Refresh(Component);
			} 
		}
		public HelpTopicTrigger DefaultTrigger
		{
			get { return _dynamicHelp.DefaultTrigger; }
			set 
			{
				GetPropertyByName("DefaultTrigger").SetValue(_dynamicHelp, value);
				designerActionUISvc.Refresh(Component);
			}
		}
		/// <summary>
		/// Returns a collection of <see cref="DesignerActionItem"/> objects contained in the list.
		/// </summary>
		/// <returns>
		///  A <see cref="DesignerActionItemCollection"/> containing the items in the list.
		/// </returns>
		public override DesignerActionItemCollection GetSortedActionItems()
		{
			DesignerActionItemCollection items = new DesignerActionItemCollection();
			items.Add(
				new DesignerActionPropertyItem("HelpSource", "HelpSource", "", Strings.HelpSourceDesc));
			items.Add(
				new DesignerActionPropertyItem("DefaultTrigger", "DefaultTrigger", "", Strings.DefaultTriggerDesc));
			items.Add(
				new DesignerActionMethodItem(this, "ShowAboutBox", Strings.AboutBox, "Information", true));
			return items;

		}

		// shows about box
		private void ShowAboutBox()
		{
			ProviderInfo.ShowAboutBox(_dynamicHelp);
		}
	}
}
