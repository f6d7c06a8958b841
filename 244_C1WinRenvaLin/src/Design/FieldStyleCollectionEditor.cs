/*
 * Design-time collection editor for FieldStyle items that creates each new entry with FieldStyle's
 * parameterless constructor and builds its list label.
 */
using System;

namespace C1.Win.RenvaLin.Design
{
	[SmartAssembly.Attributes.DoNotObfuscateType]
	[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
	internal class FieldStyleCollectionEditor : BaseCollectionEditor
	{
		public FieldStyleCollectionEditor(Type type)
			: base(type)
		{
		}

		protected override Type CreateCollectionItemType()
		{
			return typeof(FieldStyle);
		}

		protected override Type[] CreateNewItemTypes()
		{
			return new Type[]{ typeof(FieldStyle) };
		}
		protected override object CreateInstanceDirect(Type itemType)
		{
			return new FieldStyle();
		}

		protected override string GetDisplayText(object value)
		{
			if (value != null)
			{
				FieldStyle fs = value as FieldStyle;
				// A custom field is labeled with its FieldName, and any other field with the name
				// of its StyleField member.
				return fs.Field == StyleField.CustomField ? fs.FieldName : fs.Field.ToString();
			}
			return base.GetDisplayText(value);
		}
	}
}
