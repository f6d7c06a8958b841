/*
 * Chooses at design time between the framework's data member field editor and its data member list
 * editor, and forwards the edit to the chosen one. The choice depends on the namespace of the
 * object held in the edited component's data source property.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Reflection;
using System.Globalization;

namespace C1.Win.GaldaZo.Design
{
	[Obfuscation(Exclude = true, ApplyToMembers = true), SmartAssembly.Attributes.DoNotObfuscateType()]
	class DataMemberListOrFieldFieldEditor : UITypeEditor
	{
		#region UITypeEditor Members

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			string ns = GetNameSpace( context );
			if(ns != null)
			{
				// e.g. a source from namespace C1.Data.Schema gets the field editor, and one from
				// System.Data gets the list editor.
				UITypeEditor editor = Activator.CreateInstance(Type.GetType((ns == "C1.Data" || ns.StartsWith("C1.Data.")) ? "System.Windows.Forms.Design.DataMemberFieldEditor, System.Design" : "System.Windows.Forms.Design.DataMemberListEditor, System.Design"), BindingFlags.Default, null, null, CultureInfo.InvariantCulture) as UITypeEditor;
				if( editor != null )
					return ( editor.EditValue( context, provider, value ) );
			}
			return value;
		}

		/// <summary>
		/// Name of the property read by GetNameSpace; it is virtual so a derived editor can point
		/// at another property.
		/// </summary>
		protected virtual string DataSourcePropName
		{
			get { return "DataSource"; }
		}


		private string GetNameSpace(ITypeDescriptorContext context)
		{
			object objContext = context.Instance;
			if(objContext == null)
				return null;

			PropertyInfo pi = objContext.GetType().GetProperty(DataSourcePropName);
			if(pi == null)
				return null;

			object v = pi.GetValue(objContext, BindingFlags.Default, null, null, CultureInfo.InvariantCulture);
			if(v == null)
				return null;
			
			return v.GetType().Namespace;
		}
		#endregion
	}
}
