/*
 * Exposes schema fields and view relations as PropertyDescriptor objects, so binding code can read
 * and write DataItem rows through the standard ComponentModel property model. ViewFieldDescriptor
 * maps a field to a column ordinal and reads current or original values depending on the
 * requesting view; its failures go to the owning C1DataSet's error handling.
 * RelationPropertyDescriptor turns a relation into a child InternalView, which is cached on the
 * row or, for C1Parameters, on the descriptor itself. SortComparer only stores the sort columns,
 * culture and compare options it is given.
 */
using System;
using System.Collections;
using System.ComponentModel;

namespace C1.Data
{
	class ViewFieldDescriptor : PropertyDescriptor 
	{
		/// <summary>
		/// The view that requested this descriptor; when null, reads always return current values
		/// and writes are never blocked as read-only.
		/// </summary>
		private InternalView requestor;
		private C1.Data.SchemaObjects.Field field;
		/// <summary>
		/// Resolved column reference; when null the field has no backing column, so reads return
		/// the type's default value and writes are ignored.
		/// </summary>
		private EntityItem fieldRef;
		
		internal ViewFieldDescriptor(InternalView requestor, C1.Data.SchemaObjects.Field field, EntityItem fieldRef) : base(field.Name, null) 
		{
			this.requestor = requestor;	
			this.field = field;
			this.fieldRef = fieldRef;
		}

		public override Type ComponentType 
		{
			get 
			{
				return typeof(C1DataView);
			}
		}

		public override bool IsReadOnly 
		{
			get 
			{
				return this.field.EffectiveUserReadOnly;
			}
		}

		public override Type PropertyType 
		{
			get 
			{
				// Binary fields are reported as object; every other field reports its own type.
				if (this.field.Type == typeof(byte[]))
					return typeof(object);
				return this.field.Type;
			}
		}

		public override TypeConverter Converter 
		{
			get 
			{
				// Uses the field's declared type, so a byte[] field still gets the byte[]
				// converter even though PropertyType reports object.
				return TypeDescriptor.GetConverter(this.field.Type);
			}
		}
		
		public override string DisplayName 
		{
			get 
			{
				if (this.field.Caption.Length == 0)
					return this.field.Name;
				return this.field.Caption;
			}
		}

		public override object GetValue(object component) 
		{
			if (fieldRef == null)
				return DbValueHelper.GetDefaultValue(this.field.Type);
			DataItem row = component as DataItem;
			// A component that is not a DataItem, or a detached row, reads as DBNull.
			if (row == null || row.Detached)
				return Convert.DBNull;
			try 
			{
				// With no requestor, or a view of current rows, the current value is read.
				if (requestor == null || !requestor.IsOriginalRows)
				{
					return row.GetCurrentValue(fieldRef.Ordinal);
				} 
				else 
				{
					// Views of original rows read the Original version, but an Added row has no
					// original version, so it reads the Default version instead.
					DataRowVersionEnum wanted = DataRowVersionEnum.Original;
					if (row.RowState == DataRowStateEnum.Added)
						wanted = DataRowVersionEnum.Default;
					return row.GetValueInternal(fieldRef.Ordinal, true, wanted, false);
				}
			}
			catch (Exception e) 
			{
				// The failure is reported through the data set; if that call returns, the cell
				// reads as DBNull.
				GenerateError(e, row);
				return Convert.DBNull;
			}
		}

		public override void SetValue(object component, object value) 
		{
			if (fieldRef == null)
				return;
			DataItem row = (DataItem)component;
			try
			{
				// The read-only check throws inside the try, so it reaches the data set's error
				// handling like any other failed write.
				if (requestor != null && requestor.IsReadOnly)
                    throw new DisabledOperationException(requestor.DataTable, OperationEnum.Modify);
				
				row.SetValue(fieldRef.Ordinal, value);
			}
			catch (Exception e) 
			{
				GenerateError(e, row);
			}
		}

		public override bool CanResetValue(object component) 
		{
			return false;
		}

		public override void ResetValue(object component) 
		{
		}

		public override bool ShouldSerializeValue(object component)
		{
			return false;
		}
		
		private void GenerateError(Exception e, DataItem r) 
		{
			// With no owning data set the exception is thrown on to the caller; otherwise
			// HandleError decides what happens to it.
			C1DataSet dataSet = r.Rowset.GetExtendedTable().DataSet;
			if (dataSet == null)
				throw e;
			dataSet.HandleError(DataSetEventStatusEnum.ErrorsOccured, e);
		}

	}

	class RelationPropertyDescriptor : PropertyDescriptor 
	{
		private C1DataSet dataSet;
		private C1.Data.SchemaObjects.ViewRelation viewRelation;
		/// <summary>
		/// Child view shared by all C1Parameters components, created on the first request and
		/// reused afterwards.
		/// </summary>
		private InternalView requestorRelation;
		
		internal RelationPropertyDescriptor(C1DataSet dataSet, C1.Data.SchemaObjects.ViewRelation viewRelation) : base(viewRelation.Name, null) 
		{
			this.dataSet = dataSet;	
			this.viewRelation = viewRelation;
		}

		public override Type ComponentType 
		{
			get 
			{
				return typeof(C1DataView);
			}
		}

		public override bool IsReadOnly 
		{
			get 
			{
				return true;
			}
		}

		public override Type PropertyType 
		{
			get 
			{
				return typeof(IBindingList);
			}
		}

		public override object GetValue(object component) 
		{
			if (component is C1Parameters)
			{
				if (requestorRelation == null)
				{
					requestorRelation = new InternalView(dataSet, viewRelation.Child, null, true, null, viewRelation, true);
				}
				return requestorRelation;
			}
			
			DataItem row = component as DataItem;

			// Each row keeps its child views by relation name, so repeated reads on one row return
			// the same view; a null or non-row component gets a new, uncached view on every call.
			InternalView view = (row == null) ? null : row.GetView(viewRelation.Name);
			if (view == null) 
			{
				view = new InternalView(dataSet, viewRelation.Child, null, true, row, viewRelation, false);
				if (row != null)
					row.AddView(viewRelation.Name, view);
			}
			return (view);
		}

		public override void SetValue(object component, object value) 
		{
		}

		public override bool CanResetValue(object component) 
		{
			return false;
		}

		public override void ResetValue(object component) 
		{
		}

		public override bool ShouldSerializeValue(object component)
		{
			return false;
		}
		
		internal C1.Data.SchemaObjects.ViewRelation Relation
		{
			get { return viewRelation; }
		}
	}

	partial class SortComparer : IComparer 
	{
		private KeyIndex sortColumns;
		private System.Globalization.CultureInfo ci;
		private System.Globalization.CompareOptions co;
		
		internal SortComparer(KeyIndex sortColumns, System.Globalization.CultureInfo ci, System.Globalization.CompareOptions co)
		{
			this.sortColumns = sortColumns;
			this.ci = ci;
			this.co = co;
		}
	}
}
