using System;
using System.Linq;
using System.Collections.Generic;

namespace C1.Win.FlexReport
{
	/// <summary>
	/// Abstract base class for <see cref="FieldBase"/> collections.
	/// </summary>
	public abstract class FieldCollection : ReportObjectCollection<FieldBase>
	{
        internal override bool InternalIsReadOnly()
        {
			// These collections are never read-only.
			return false;
        }

		/// <summary>
		/// Adds a new <see cref="Field"/> of the legacy 'do-it-all' Field type.
		/// This usually is sub-optimal - in most cases it is better to create
		/// a suitable specialized field type (such as TextField) and add it to
		/// the Fields collection instead.
		/// </summary>
		/// <param name="name">The name of the field.</param>
		/// <param name="text">The text of the field.</param>
		/// <param name="left">The Left position of the field.</param>
		/// <param name="top">The Top position of the field.</param>
		/// <param name="width">The width of the field.</param>
		/// <param name="height">The height of the field.</param>
		/// <returns>The created field.</returns>
		[Obsolete("This method adds a field of the legacy 'do-it-all' Field type, which usually is sub-optimal. In most situations it is better to create a suitable specialized field type (such as TextField) and add it to the Fields collection instead.")]
		public Field Add(string name, string text, double left, double top, double width, double height)
		{
			// Zero width or height is accepted; only negative values are rejected. Position values
			// are not checked.
			if (width < 0 || height < 0)
				throw new ArgumentException(DevStrings.InvalidFieldDimensions);

			var t = new Field();
			t.Name = name;
			t.Text = text;
			t.Left = left;
			t.Top = top;
			t.Width = width;
			t.Height = height;

			InternalAdd(t);
			return t;
		}

		/// <summary>
		/// Adds a new <see cref="Field"/> of the legacy 'do-it-all' Field type.
		/// This usually is sub-optimal - in most cases it is better to create
		/// a suitable specialized field type (such as TextField) and add it to
		/// the Fields collection instead.
		/// </summary>
		/// <param name="name">The name of the field.</param>
		/// <param name="text">The text of the field.</param>
		/// <param name="rc">The rectangle of the field.</param>
		/// <returns>The created field.</returns>
		[Obsolete]
		public Field Add(string name, string text, C1.Win.Interop.Rect rc)
		{
			// Copies the rectangle's edges and size into the numeric overload, which applies the
			// same dimension check.
			return this.Add(name, text, rc.Left, rc.Top, rc.Width, rc.Height);
		}

		/// <summary>
		/// Adds a <see cref="FieldBase">field</see>.
		/// </summary>
		/// <param name="field">The field to add.</param>
		/// <returns>The added field. If 'field' already belongs to a report,
		/// a clone of it is added and returned; otherwise 'field' itself is added
		/// and returned.
		/// </returns>
		public FieldBase Add(FieldBase field)
		{
			FieldBase fieldInstanceInCollection;
			// A field that already belongs to a report is cloned, so one instance is never held by
			// two reports. Callers must use the returned instance, not the argument.
			if (field.ParentReport != null)
			{
				fieldInstanceInCollection = field.Clone();
			}
			else
			{
				fieldInstanceInCollection = field;
			}

			InternalAdd(fieldInstanceInCollection);
			return fieldInstanceInCollection;
		}

		/// <summary>
		/// Removes the item at specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the field to remove.
		/// </param>
		public void RemoveAt(int index)
		{
			InternalRemoveAt(index);
		}

		/// <summary>
		/// Removes the item at specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the field to remove.
		/// </param>
		public void Remove(int index)
		{
			InternalRemoveAt(index);
		}

		/// <summary>
		/// Removes a field with specified name from the collection.
		/// </summary>
		/// <param name="name">The name of the field to remove.</param>
		public void Remove(string name)
		{
			// An unknown name is ignored rather than reported as an error.
			var i = this.IndexByName(name);
			if (i >= 0)
			{
				InternalRemoveAt(i);
			}
		}

		/// <summary>
		/// Removes a <see cref="FieldBase">field</see> from the collection.
		/// </summary>
		/// <param name="item">The field to remove.
		/// </param>
		public void Remove(FieldBase item)
		{
			// A field not in the collection is ignored.
			var i = this.IndexOf(item);
			if (i >= 0)
			{
				InternalRemoveAt(i);
			}
		}
	}



	/// <summary>
	/// A helper class to support that collection
	/// equivalents of Report.FieldList for different report parts 
	/// (Body, Header, Footer, Watermark) can be implemented as wrappers
	/// without reinventing the wheel.
	/// 
	/// Conceptually, a FieldCollection instance isn't "associated"
	/// with anything at all. We can add, remove, search through fields
	/// without designating field collection instance for it.
	/// 
	/// The nature of connection between Report.FieldList (the main storage
	/// for field collections) and individual body/header/footer collections
	/// is that "a field belongs to an individual collection" by mere fact
	/// that this field is stored in the main list.
	/// 
	/// Therefore VirtualFieldCollection does not store its own list of fields.
	/// Instead it delegates all calls to the main list of the report
	/// (if there is any), and supplies a predicate that defines whether
	/// new fields "will be considered part of" this collection.
	/// </summary>
	internal abstract class VirtualFieldCollection : FieldCollection
	{
		/// <summary>
		/// To be defined by derived class, shall tell whether the specified
		/// field is considered a member of that collection.
		/// </summary>
		internal abstract bool IsFieldBelongsToCollection(FieldBase field);

		internal override void SerializeAdd(object obj)
		{
			// Always throws; fields join a view only through the report's main list.
			throw new InvalidOperationException();
		}

		/// <summary>
		/// Attaches the field to the report and adds it to the report's main field list.
		/// </summary>
		internal override void AddInt(FieldBase field)
		{
			var r = this.Report;
			// ParentReport is assigned even when there is no report, so a field added to a
			// detached view ends up with a null parent.
			field.ParentReport = r;
			if (r != null)
			{
				r.FieldList.Add(field);
			}
		}

		/// <summary>
		/// Detaches the field at the specified index and removes it from the report's main field list.
		/// </summary>
		internal override void RemoveAtInt(int index)
		{
			var r = this.Report;
			if (r != null)
			{
				// The view index is resolved to an actual instance before removal, because the
				// main list is indexed differently. Without a report, this does nothing.
				var field = this[index];
				if (field != null)
				{
					// The field is detached first and then removed, mirroring AddInt.
					field.ParentReport = null;
					r.FieldList.Remove(field);
				}
			}
		}

		internal override void ClearInt()
		{
			var r = this.Report;
			// Without a report, this does nothing.
			if (r == null)
				return;
			// Walks the main list from the end so that RemoveAt does not shift fields not yet
			// visited.
			var i = r.FieldList.Count - 1;
			while (i >= 0)
			{
				if (IsFieldBelongsToCollection(r.FieldList[i]))
				{
					r.FieldList[i].ParentReport = null;
					r.FieldList.RemoveAt(i);
				}
				i--;
			}
		}

		/// <summary>
		/// Return field (if any) with index in collection.
		/// </summary>
		public override FieldBase this[int index]
		{
			get
			{
				// Every failure (negative index, no report, index past the last member) throws
				// ArgumentException, not ArgumentOutOfRangeException.
				if (index < 0)
					throw new ArgumentException(string.Format(DevStrings.IndexOutOfRange, index));
		
				var report = this.Report;
				if (report == null)
					throw new ArgumentException(string.Format(DevStrings.IndexOutOfRange, index));

				// j counts only the member fields, so index is a position within this view, not
				// within the main list. With a main list of [A(body), B(header), C(body)], the
				// body view's index 1 returns C.
				int j = -1;
				foreach (var field in report.FieldList)
				{
					if (IsFieldBelongsToCollection(field))
					{
						j++;
						if (j == index)
						{
							return field;
						}
					}
				}

				throw new ArgumentException(string.Format(DevStrings.IndexOutOfRange, index));
			}
		}

		/// <summary>
		/// Number of fields in collection
		/// </summary>
		public override int Count
		{
			get
			{
				var report = this.Report;
				if (report == null)
				{
					return 0;
				}
				else
				{
					// Count rescans the whole main list on each call, and so does the indexer. A
					// loop that uses both costs about O(n²) in the main list's size.
					int n = 0;
					foreach (var @field in report.FieldList)
					{
						if (IsFieldBelongsToCollection(@field))
						{
							n++;
						}
					}
					return n;
				}
			}
		}
	}
}
