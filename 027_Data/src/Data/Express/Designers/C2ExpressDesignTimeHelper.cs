/*
 * Holds design-time editors for Express tables and fields. ListPair pairs a stored value with its
 * display text, and ToString returns that text so list controls show it. The field collection
 * editor finds the C1ExpressTable and its site, either directly or through reflection, and hands
 * editing to ExpressDesignerHelpers.EditFields. The field type editors fill a drop-down with the
 * type names of a FieldTypes set that each subclass chooses.
 */
using System;
using System.ComponentModel;
using System.Resources;
using System.Reflection;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;

using Interop.Msdasc;
using ADODB;

using C1.Data;
using C1.Data.Design;
using C1.Data.SchemaObjects;
using C1.Data.Express.InternalImpl;

namespace C1.Data.Express.Designers
{
	#region ** ListPair
	public class ListPair
	{
		private object _value;
		private string _strVal = "";

		public ListPair(object value, string strVal)
		{
			_value = value;
			_strVal = strVal;
		}

		public override string ToString()
		{
			return _strVal;
		}

		public object Value
		{
			get
			{
				return _value;
			}
		}
		public string StringValue
		{
			get
			{
				return _strVal;
			}
		}
	}
	#endregion //** ListPair

	#region ** C1ExpressFieldCollectionEditor
	public class C1ExpressFieldCollectionEditor: CollectionEditor
	{
		public C1ExpressFieldCollectionEditor(Type type) : base(type)
		{
		}

		/// <summary>
		/// An instance that is not a table must expose InternalExpressTable, and then its own Site
		/// property is used. If no table is found, null is returned.
		/// </summary>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			ISite site = null;
			C1ExpressTable table = context.Instance as C1ExpressTable;
			if (table == null)
			{
				PropertyInfo propInfoInternalTable = context.Instance.GetType().GetProperty("InternalExpressTable");
				if (propInfoInternalTable != null)
				{
					table = propInfoInternalTable.GetValue(context.Instance, null) as C1ExpressTable;
					site = (ISite)context.Instance.GetType().GetProperty("Site").GetValue(context.Instance, null);
				}
			}
			else
			{
				site = table.Site;
			}
			if (table != null)
			{
				ExpressDesignerHelpers.EditFields(table, site);
				// Fields is returned whether the dialog was confirmed or cancelled, because a
				// cancel already restores the schema inside EditFields.
				return table.Fields;
			}
			return null;
		}
	}
	#endregion //** C1ExpressFieldCollectionEditor

	//----------------------------------------------------------------
	#region ** C1ExpressFieldTypeEditorBase	
	public abstract class C1ExpressFieldTypeEditorBase : C1ExpressDropDownEditor
	{
		protected abstract FieldTypes Types
		{
			get;
		}

		protected internal override void FillListControl()
		{	
			base.FillListControl();

			for (int i=0; i<Types.Count; i++)
			{
				AddListItem(Types.GetTypeNameAt(i));
			}
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (!DropDownAvailable(context, provider))
			{
				return value;
			}
			
			// A field with a non-empty DbTableName keeps its type, so the list is offered only for
			// fields without one. The cast assumes the instance is a C1ExpressField.
			if (((C1ExpressField)context.Instance).DbTableName.Length > 0)
			{
				return value;
			}

			this.FillListControl();
			return DisplayValue(value);
		}
	}
	#endregion //** C1ExpressFieldTypeEditorBase
    
	//----------------------------------------------------------------
	#region ** C1ExpressFieldTypeEditor	
	public class C1ExpressFieldTypeEditor : C1ExpressFieldTypeEditorBase 
	{
		public C1ExpressFieldTypeEditor()
		{
		}

		protected override FieldTypes Types
		{
			get
			{
				return FieldTypes.DotNetFieldTypes;
			}
		}
	}
	#endregion //** C1ExpressFieldTypeEditor

}
