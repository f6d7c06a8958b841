/*
 * Offers the string array editor for a lines property only while the edited object's TextDetached
 * property is true.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Reflection;
using C1.Win.GaldaZo;

namespace C1.Win.GaldaZo.Design
{
	[Obfuscation(Exclude = true, ApplyToMembers = true), SmartAssembly.Attributes.DoNotObfuscateType()]
	class LinesPropertyArrayEditor : UITypeEditor
	{
		#region UITypeEditor Members		
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			if (context != null)
			{
				object objContext = context.Instance;
                // A multiple selection (object[]) or a false TextDetached yields None, which hides
                // the editor button in the property grid.
                if (objContext != null && !(objContext is object[]) && Util.GetValueOfBooleanProperty(objContext, "TextDetached"))
					return UITypeEditorEditStyle.Modal;
			}
			return UITypeEditorEditStyle.None;
		}		

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// Delegates to whatever editor is registered for string[]; without one, the base
			// leaves the value unchanged.
			object editor = TypeDescriptor.GetEditor(typeof(string[]),typeof(UITypeEditor));
			if(editor != null && editor is UITypeEditor)
				return ((UITypeEditor)editor).EditValue(context, provider, value);		

			return base.EditValue(context, provider, value);
		}

		#endregion
	}
}
