/*
 * Adapts the shared collection editor to column lists, offering task-property and custom-field
 * columns. Custom-field columns get a generated unique name that is also used as their caption.
 * Caption is the property checked for duplicates and used as the list text.
 */
using System;

namespace C1.Win.RenvaLin.Design
{
	internal class ColumnCollectionEditor : BaseCollectionEditor
	{
		public ColumnCollectionEditor(Type type)
			: base(type)
		{
		}

		protected override Type CreateCollectionItemType()
		{
			return typeof(BaseColumn);
		}

		protected override Type[] CreateNewItemTypes()
		{
			return new Type[] { typeof(TaskPropertyColumn), typeof(CustomFieldColumn) };
		}

		/// <summary>
		/// Any type other than the two offered gives null.
		/// </summary>
		protected override object CreateInstanceDirect(Type itemType)
		{
			BaseColumn bc = null;
			if (itemType == typeof(TaskPropertyColumn))
			{
				bc = new TaskPropertyColumn();
			}
			else if (itemType == typeof(CustomFieldColumn))
			{
				bc = new CustomFieldColumn();
			}
			return bc;
		}

		/// <summary>
		/// Applies to both new and duplicated custom-field columns, but only when the edited
		/// instance is a RenvaLin, whose columns are used to make the name unique.
		/// </summary>
		protected override object CreateInstance(Type itemType)
		{
			object bc = base.CreateInstance(itemType);
			CustomFieldColumn cfCol = bc as CustomFieldColumn;
			if (cfCol != null && this.Context != null)
			{
				RenvaLin gv = this.Context.Instance as RenvaLin;
				if (gv != null)
				{
					cfCol.Name = GanttHelpers.UniqueCustomFieldName(gv.Columns);
					cfCol.Caption = cfCol.Name;
				}
			}
			return bc;
		}

		protected override object PrepareClone(object obj, object sourceObj)
		{
			var dstCol = (BaseColumn)obj;
			var srcCol = (BaseColumn)sourceObj;
			// Copying ID and view makes a restored snapshot column match the original it replaces.
			dstCol.ID = srcCol.ID;
			dstCol.SetView(srcCol.View);
			return obj;
		}

		protected override string GetUniquePropertyName()
		{
			return "Caption";
		}

		protected override string GetUniquePropertyValue(object item)
		{
			return ((BaseColumn)item).Caption;
		}

		protected override string GetDisplayText(object value)
		{
			if (value != null)
				return ((BaseColumn)value).Caption;
			return base.GetDisplayText(value);
		}
	}
}
