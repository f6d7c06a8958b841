// Moved from part 085_C1 (src/ZenraFen/ShapeCollection.2.cs), where nothing used it: the workbook
// library's shape collection, made public as XLSheet.Shapes needs.
using System;
using System.Collections;

namespace C1.ZenraFen
{
	/// <summary>
	/// Represents a collection of <see cref="XLShape"/> objects.
	/// </summary>
	public class ShapeCollection : CollectionBase
	{
		#region Fields

		private XLSheet _sheet;

		#endregion

		#region ** constructor

		/// <summary>
		/// Initializes a new instance of <see cref="ShapeCollection"/>.
		/// </summary>
		internal ShapeCollection (XLSheet sheet)
		{
			_sheet = sheet;
		}
		#endregion

		#region ** object model

		/// <summary>
		/// Gets a value indicating whether the <see cref="ShapeCollection"/> is read-only.
		/// </summary>
		private bool IsReadOnly
		{
			get { return false; }
		}

		/// <summary>
		/// Gets the shape at the specified index.
		/// </summary>
		public XLShape this [int index]
		{
			get { return (XLShape)this.List[index]; }
		}

		/// <summary>
		/// Gets the sheet that owns this shape collection.
		/// </summary>
		public XLSheet Sheet
		{
			get { return _sheet; }
		}

		/// <summary>
		/// Determines whether a specified shape is in the <see cref="ShapeCollection"/>.
		/// </summary>
		/// <param name="shape">The <see cref="XLShape"/> to locate in the <see cref="ShapeCollection"/>.</param>
		/// <returns>True if the item is found in the <see cref="ShapeCollection"/>; otherwise, False.</returns>
		public bool Contains (XLShape shape)
		{
			// Membership is by Id, not by reference, so a different shape object with the same Id
			// counts as contained.
			return this.Contains (shape.Id);
		}

		/// <summary>
		/// Determines whether a specified shape is in the <see cref="ShapeCollection"/>.
		/// </summary>
		/// <param name="id">The id of <see cref="XLShape"/> to locate in the <see cref="ShapeCollection"/>.</param>
		/// <returns>True if the item is found in the <see cref="ShapeCollection"/>; otherwise, False.</returns>

		public bool Contains (int id)
		{
			return (this.IndexOf(id) == -1) ? false : true;
		}

		/// <summary>
		/// Returns the index of the specified shape in the <see cref="ShapeCollection"/>.
		/// </summary>
		/// <param name="shape">The <see cref="XLShape"/> to locate in the <see cref="ShapeCollection"/>.</param>
		/// <returns>The zero-based index of <paramref name="shape"/> in the <see cref="ShapeCollection"/> if the item is found, or -1 otherwise.</returns>
		public int IndexOf (XLShape shape)
		{
			return this.IndexOf(shape.Id);
		}

		/// <summary>
		/// Returns the index of the shape with the specified id in the <see cref="ShapeCollection"/>.
		/// </summary>
		/// <param name="id">The id of the <see cref="XLShape"/> to locate in the <see cref="ShapeCollection"/>.</param>
		/// <returns>The zero-based index of the shape with <paramref name="id"/> in the <see cref="ShapeCollection"/> if the item is found, or -1 otherwise.</returns>
		public int IndexOf (int id)
		{
			// This is a linear scan that returns the first match, so if Ids repeat, only the
			// earliest one is found or removed.
			for (int index = 0; index < this.Count; index++)
			{
				if (this[index].Id == id) return index;
			}
			return -1;
		}

		/// <summary>
		/// Removes the first occurrence of a specific shape from the <see cref="ShapeCollection"/>.
		/// </summary>
		/// <param name="shape">The <see cref="XLShape"/> to locate in the <see cref="ShapeCollection"/> to remove.</param>
		/// <returns>True if the item is removed; otherwise, False.</returns>
		public bool Remove (XLShape shape)
		{
			// A null shape gives false, while Contains and IndexOf with a null shape throw when
			// they read Id.
			if (shape == null) return false;
			// The shape itself is removed first; new shapes all share the Id -1.
			int index = this.List.IndexOf(shape);
			if (index >= 0)
			{
				this.RemoveAt(index);
				return true;
			}
			return this.Remove (shape.Id);
		}

		/// <summary>
		/// Removes a specific shape from the <see cref="ShapeCollection"/>.
		/// </summary>
		/// <param name="id">The id of <see cref="XLShape"/> to locate in the <see cref="ShapeCollection"/> to remove.</param>
		/// <returns>True if the item is removed; otherwise, False.</returns>
		public bool Remove (int id)
		{
			int index = this.IndexOf(id);
			if (index < 0) return false;
			this.RemoveAt(index);
			return true;
		}

		/// <summary>
		/// Appends <paramref name="shape"/> to the end of the <see cref="ShapeCollection"/>.
		/// </summary>
		/// <param name="shape">The <see cref="XLShape"/> to append to the end of the <see cref="ShapeCollection"/>.</param>
		/// <returns>The object appended at the end of the collection.</returns>
		public XLShape Add (XLShape shape)
		{
			return this.Insert(this.Count, shape);
		}

		/// <summary>
		/// Inserts a shape into the <see cref="ShapeCollection"/> at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which value should be inserted.</param>
		/// <param name="shape">The <see cref="XLShape"/> to insert.</param>
		/// <returns>The object inserted at the <paramref name="index"/> in the collection.</returns>
		public virtual XLShape Insert(int index, XLShape shape)
		{
            // An empty shape is not added, and null is returned instead of the shape. Callers of
            // Add must allow for that.
            if (shape.IsEmpty) return null;

			// The duplicate check runs only for shapes that already belong to some sheet. A new
			// shape is not checked for a matching Id.
			if (shape.Sheet != null && this.Contains (shape))
			{
                string msg = "Graphic canvas shape is already a member of this sheet.";
                throw new ArgumentException(msg);
			}
			// The shape takes this collection's sheet before it is stored, which transfers
			// ownership.
			shape._sheet = _sheet;
			this.List.Insert(index, shape);
			return shape;
        }

		internal ShapeCollection Clone(XLSheet sheet)
		{
			ShapeCollection sc = new ShapeCollection(sheet);
			// Each shape is cloned and added through Add, so the copies belong to the new sheet,
			// and empty clones are dropped.
			foreach(XLShape shape in this)
				sc.Add(shape.Clone());
			return sc;
		}
		#endregion
	}
}
