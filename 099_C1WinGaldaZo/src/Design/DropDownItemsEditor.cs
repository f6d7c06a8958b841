/*
 * Collection editor for drop-down items that names each new item and shows it by its Text property
 * when that property exists.
 */
using System;
using System.Reflection;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;

namespace C1.Win.GaldaZo.Design
{
	/// <summary>
	/// DropDownItemsEditor.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = true), SmartAssembly.Attributes.DoNotObfuscateType()]
	class DropDownItemsEditor : CollectionEditor
	{
		public DropDownItemsEditor(Type type) : base(type)
		{
		}

        protected override CollectionForm CreateCollectionForm()
		{
 			// Signals a component change before the form opens.
 			if (Context != null)
		        Context.OnComponentChanged();
			return base.CreateCollectionForm();
		}

		protected override object CreateInstance(Type itemType)
		{
			object newItem = base.CreateInstance (itemType);

			//set default value
			string name = TypeDescriptor.GetComponentName(newItem);
			PropertyInfo TextProperty = itemType.GetProperty("Text");
			if(TextProperty != null)
				TextProperty.SetValue( newItem, name, null );
			return newItem;
		}

		protected override string GetDisplayText(object value)
		{
			Type itemType = value.GetType();
			PropertyInfo textProperty = itemType.GetProperty("Text");

			// The type name is the fallback label for items without a Text property.
			string displayText = itemType.Name;

			if(textProperty != null)
				displayText = (string)textProperty.GetValue(value, null);

			return displayText;
		}
	}
}
