/*
 * Opens a modal array editor matched to the ItemType of a PostValidation instance. String items
 * use the editor registered for string[], and any other item type uses a CustomArrayEditor built
 * for that type.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Reflection;
using C1.Win.GaldaZo;

namespace C1.Win.GaldaZo.Design
{
	[Obfuscation(Exclude = true, ApplyToMembers = true), SmartAssembly.Attributes.DoNotObfuscateType()]
	class MultitypeArrayEditor : UITypeEditor
	{
		#region UITypeEditor Members
		
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}
		
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (context != null)
			{
				object objContext = context.Instance;
				if(objContext != null && objContext is PostValidation)
				{
					Type at = ((PostValidation)objContext).ItemType;
					if(at != typeof(string))
					{
						// e.g. an ItemType of Decimal gives an editor that returns a decimal[].
						return new CustomArrayEditor(at).EditValue(context, provider, value);
					}
					else
					{
						object editor = TypeDescriptor.GetEditor(typeof(string[]),typeof(UITypeEditor));
						if(editor != null && editor is UITypeEditor)
						{
							return ((UITypeEditor)editor).EditValue(context, provider, value);
						}
					}
				}
			}
			// Other instances, or a missing string[] editor, fall through to the base, which
			// returns the value unchanged.
			return base.EditValue(context, provider, value);
		}

		#endregion
	}
}
