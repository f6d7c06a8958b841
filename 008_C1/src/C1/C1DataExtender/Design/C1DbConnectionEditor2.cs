using System;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.Reflection;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Data;
using System.Drawing.Design;
using System.Data.Common;
using System.Data;
using ChooseDataSetActionList = C1.C1DataExtender.Design.C1ViewSetDesigner.ChooseDataSetActionList;

namespace C1.C1DataExtender.Design
{
	/// <summary>
	/// The UI type editor that allows user to visually build the connection string for the IDbConnection
	/// property.
	/// </summary>
	public class C1DbConnectionEditor2 : UITypeEditor
    {
		/// <summary>
		/// Gets the editor style used by the EditValue method.
		/// </summary>
		/// <param name="context">
		/// The type descriptor context object. You can use this object to get additional
		/// information about the environment this UITypeEditor is invoked from, such as a
		/// grid control in the Properties window.
		/// </param>
		/// <returns>An enumeration indicating the editing style.</returns>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // The drop-down style hosts the provider's own ConnectionString editor under the
            // property.
            return UITypeEditorEditStyle.DropDown;
        }

		/// <summary>
		/// Retrieve an object representing the editor's UI and the contents of the object
		/// being edited.
		/// </summary>
		/// <param name="context">
		/// The type descriptor context object. You can use this object to get additional
		/// information about the environment this UITypeEditor is invoked from, such as a
		/// grid control in the Properties window.
		/// </param>
		/// <param name="provider">The service provider object.</param>
		/// <param name="value">The value of the object to edit.</param>
		/// <returns>
		/// Return the new value for the object. typically this method returns the same
		/// object as the value argument.
		/// </returns>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider,
			object value)
        {
			// Works both from the property grid on a C1DataViewSet and from
			// ChooseDataSetActionList, whose Component is expected to be the view set.
			if (context == null || !(context.Instance is C1DataViewSet) &&
				!(context.Instance is ChooseDataSetActionList))
					return value;
			C1DataViewSet viewSet = context.Instance is C1DataViewSet ? (C1DataViewSet)context.Instance :
				((ChooseDataSetActionList)context.Instance).Component as C1DataViewSet;
			if (viewSet == null)
				return value;
			DbConnection conn = viewSet.Connection;
			DbConnection oldConn = conn;
			// With no connection yet, one of the ConnectionProvider type is created so that its
			// ConnectionString editor can be found. It is assigned to the view set only if the
			// editor returns a non-empty string.
			if (conn == null)
			{
				DbProviderFactory factory = DbProviderFactories.GetFactory(viewSet.ConnectionProvider);
				if (factory != null)
					conn = factory.CreateConnection();
			}
			if (conn == null)
				return value;
			// The editor is the one declared by an EditorAttribute on the provider's
			// ConnectionString property, found by reflection. Only the first such attribute is
			// used.
			PropertyInfo pConnString = conn.GetType().GetProperty("ConnectionString");
		    if (pConnString != null) {
			    object[] customAttributes = pConnString.GetCustomAttributes(typeof(EditorAttribute), true);
                if (customAttributes != null && customAttributes.Length > 0)
                {
                    EditorAttribute edAttr = customAttributes[0] as EditorAttribute;
                    if (edAttr != null)
                    {
                        UITypeEditor editor = null;
                        Type editorType = Type.GetType(edAttr.EditorTypeName, false);
                        if (editorType != null)
                            editor = Activator.CreateInstance(editorType) as UITypeEditor;
                        if (editor != null)
                        {
							// The wrapper presents conn as the instance and ConnectionString as
							// the property, so the provider's editor works on that connection
							// rather than on the view set.
							ConnectionStringDescriptorContext ctxtWrapper = new ConnectionStringDescriptorContext(context, conn, "ConnectionString");
							string newConnStr = (string)editor.EditValue(ctxtWrapper, provider, conn.ConnectionString);
							if (!StringHelper.IsEmpty(newConnStr))
							{
								// An existing connection is not assigned here; the returned string
								// becomes the new property value. An empty result leaves the value
								// as it was.
								if (oldConn == null) {
                                    conn.ConnectionString = newConnStr;
									viewSet.Connection = conn;
								}
							    return newConnStr;					
							}
						}
                    }
                }
            }
            return value;
        }
    }

}
