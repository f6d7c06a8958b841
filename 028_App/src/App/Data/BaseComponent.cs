/*
 * Holds three small helpers for the schema model: an abstract component whose about-box call
 * passes itself to the licensing display, a property descriptor that presents a table-view field
 * as a property of a data row, and an index-based enumerator over a table collection. The
 * descriptor takes its name, caption, type and read-only flag from the wrapped field but stores no
 * value of its own, so reads give null and writes are ignored.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using C1.Util.Licensing;
using C1.Data.SchemaObjects;

#pragma warning disable 1591

namespace C1.Data
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class BaseComponent : System.ComponentModel.Component
	{
		/// <summary>
		/// Shows the about box.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ShowAboutBox()
		{
			LicenseDisplay.ShowAboutBox(this);
		}
	}
	internal class TableViewFieldDescriptor : PropertyDescriptor
	{
		TableViewField _tvField;
		
		public TableViewFieldDescriptor(TableViewField tvField) : base(tvField.Name, (Attribute[])null)
		{
			_tvField = tvField;
		}

		public override Type ComponentType
		{
			get
			{
				return (typeof(C1DataRow));
			}
		}

		public override bool IsReadOnly
		{
			get
			{
				return _tvField.EffectiveReadOnly;
			}
		}

		public override Type PropertyType
		{
			get
			{
				// Byte-array fields are reported as plain object, while Converter below still
				// looks up the converter for the field's real byte[] type.
				if (_tvField.Type == typeof(byte[]))
				{
					return typeof(object);
				}
				return _tvField.Type;
			}
		}

		public override string DisplayName
		{
			get
			{
				if (_tvField.Caption.Length == 0)
					return _tvField.Name;
				else
					return _tvField.Caption;
			}			
		}

		public override TypeConverter Converter
		{
			get
			{
				return TypeDescriptor.GetConverter(_tvField.Type);
			}
		}

		public override object GetValue(object component)
		{
			return null;
		}

		public override void SetValue(object component, object val)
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
	}

	internal class C1DataTableCollectionEnumerator : IEnumerator
	{
		private C1DataTableCollection coll;
		private int curIdx;

		public C1DataTableCollectionEnumerator(C1DataTableCollection coll)
		{
			this.coll = coll;
			// Starts one before the first item, so the first MoveNext lands on index 0; reading
			// Current before that would ask the collection for index -1.
			this.curIdx = -1;
		}

		public bool MoveNext()
		{
			curIdx++;
			return (curIdx < coll.Count);
		}

		public void Reset()
		{
			curIdx = -1;
		}

		object IEnumerator.Current
		{
			get
			{
				return (coll[curIdx]);
			}
		}
	}

}
