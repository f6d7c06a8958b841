using System;
using System.Drawing.Design;
using C1.Util.Localization;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using C1.Win.GaldaZo;
using System.ComponentModel;

namespace C1.Win.GaldaZo.Design
{
    // Editor used to edit arrays of Strings (convenience editor used for NumericEdit's TextDetached collection)
    internal class LinesPropertyArrayEditor : System.Drawing.Design.UITypeEditor
    {
		#region Construction

		public LinesPropertyArrayEditor()
		{ }

		#endregion

		#region Type Editor Interface

		public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
		{
			if ( context != null )
			{ 
				object instance = context.Instance;
				// The editor is offered only when the single selected instance reports
				// TextDetached as true; a multi-selection arrives as object[] and shows no editor.
				if ( instance != null && !(instance is object[]) && global::TextHelper.GetBooleanPropertyValue( instance, "TextDetached" ) )
				{ // Only show for a DetachedTextControl item
					return System.Drawing.Design.UITypeEditorEditStyle.Modal;
				}
			}
			// For collection objetcs and non-C1DetachedText items, no editor
			return System.Drawing.Design.UITypeEditorEditStyle.None;
		}

		/// <summary>
		/// Always forwards to the registered string[] editor regardless of edit style; if none
		/// exists, the value comes back unchanged.
		/// </summary>
		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, System.IServiceProvider provider, object value)
		{
			// Return a string[] editor allowing to modify content
			object objEditor = TypeDescriptor.GetEditor(typeof(string[]), typeof(UITypeEditor));
			if ( objEditor != null && objEditor is UITypeEditor )
			{
				return ((UITypeEditor)objEditor).EditValue(context, provider, value); 
			}
			return base.EditValue(context, provider, value);
		}

		#endregion
	}
}
