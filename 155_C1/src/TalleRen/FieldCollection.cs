using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;

namespace C1.TalleRen
{
	/// <summary>
	/// A collection of <see cref="C1.TalleRen.Field"/> objects associated with a
	/// <see cref="C1.TalleRen.Report"/> or a <see cref="C1.TalleRen.Section"/>.
	/// </summary>
	public class FieldCollection : ICollection
	{
		/// <summary>
		/// Fields are not stored here; all live in the report's single list, and a section
		/// collection is a filtered view of it by section index.
		/// </summary>
		TalleRen _ownerReport;
        Section _ownerSection;

        /// <summary>
        /// Report-level collection with no owner section: indexes map straight onto the report
        /// list.
        /// </summary>
        internal FieldCollection(TalleRen report)
        {
            _ownerReport = report;
            _ownerSection = null;
        }

        internal FieldCollection(Section section)
        {
            _ownerReport = section._ownerReport;
            _ownerSection = section;
        }

        // clone field into this section or report
        private Field AddClone(Field sourceField)
        {
            Field f = (Field)sourceField.Clone();
            if (_ownerSection != null)
            {
                f._section = (SectionTypeEnum)_ownerSection._index;
            }
            f._ownerReport = _ownerReport;
            _ownerReport._fields.Add(f);
            _ownerReport.IsDirty = true;
            return f;
        }

        // get index into the main fields collection
        internal int GetIndex(int index)
        {
            return GetIndex(index, true);
        }

        /// <summary>
        /// Maps a position within this section to a position in the report list by counting
        /// matching fields, e.g. section fields at report positions 2 and 7 give 1 -&gt; 7. Out of
        /// range throws or returns -1.
        /// </summary>
        internal int GetIndex(int index, bool throwOnError)
        {
            if (_ownerSection == null)
                return index;

            int fIndex = 0;
            for (int i = 0; i < _ownerReport._fields.Count; i++) {
                if ((int)((Field)_ownerReport._fields[i])._section == _ownerSection._index) {
                    if (fIndex == index)
                        return i;
                    fIndex++;
                }
            }

            if (throwOnError) {
                throw new IndexOutOfRangeException(
                    String.Format(FenleVel.Localization.Strings.FieldCollection.Errors.InvalidFieldIndex, index));
            }
            return -1;
        }

        internal int GetIndex(string name)
        {
            return GetIndex(name, true);
        }

        /// <summary>
        /// Name match ignores case under the current culture; the first match in report order wins
        /// if names repeat. Returns the report-list index, not the section-local one.
        /// </summary>
        internal int GetIndex(string name, bool throwOnError)
        {
            for (int i = 0; i < _ownerReport._fields.Count; i++)
            {
                Field f = (Field)_ownerReport._fields[i];
                if (_ownerSection == null || (int)f._section == _ownerSection._index)
                {
                    if (String.Compare(f._name, name, true, CultureInfo.CurrentCulture) == 0)
                        return i;
                }
            }

            if (throwOnError)
                throw new ArgumentException(String.Format(FenleVel.Localization.Strings.FieldCollection.Errors.FieldNotFound, name));
            return -1;
        }

        /// <summary>
        /// Gets a <see cref="C1.TalleRen.Field"/> at the specified index.
        /// </summary>
        public Field this[int index]
		{
			get { return (Field)_ownerReport._fields[GetIndex(index)]; }
		}
        /// <summary>
        /// Gets a <see cref="C1.TalleRen.Field"/> with the specified name.
        /// </summary>
        public Field this[string name]
		{
			get { return (Field)_ownerReport._fields[GetIndex(name)]; }
		}

        /// <summary>
        /// Gets the number of <see cref="C1.TalleRen.Field"/> objects in the collection.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int Count
        {
            // Section count walks the whole report list each time, so loops that use Count and the
            // indexer are quadratic.
            get {
                if (_ownerSection == null)
                    return _ownerReport._fields.Count;

                int count = 0;
                for (int i = 0; i < _ownerReport._fields.Count; i++) {
                    if ((int)((Field)_ownerReport._fields[i])._section == _ownerSection._index)
                        count++;
                }
                return count;
            }
        }

        /// <summary>
        /// Creates a new field from given values, adds it to the collection, and returns it.
        /// </summary>
        /// <param name="name">Name of the field.</param>
        /// <param name="text">Text of the field.</param>
        /// <param name="left">Left of the field.</param>
        /// <param name="top">Top of the field.</param>
        /// <param name="width">Width of the field.</param>
        /// <param name="height">Height of the field.</param>
        /// <returns>Returns a reference to the new field.</returns>
		public Field Add(string name, string text, double left, double top, double width, double height)
		{
            // Zero sizes are allowed; only negative width or height is rejected.
            if (width < 0 || height < 0)
                throw new ArgumentException(FenleVel.Localization.Strings.TalleRenStrings.InvalidFieldDimensions);

			Field field = new Field(_ownerReport);

            field.Name = name;
			field.Text = text;
			field.Left = left;
			field.Top = top;
			field.Width = width;
			field.Height = height;

            field.Font = _ownerReport.Font;
            // A report-level add stores section -1, which matches no section index.
            field._section = (SectionTypeEnum)(_ownerSection != null ? _ownerSection._index : -1);

			_ownerReport._fields.Add(field);
            _ownerReport.IsDirty = true;
			return field;
		}

        /// <summary>
        /// Creates a new field from given values, adds it to the collection, and returns it.
        /// </summary>
        /// <param name="name">Name of the field.</param>
        /// <param name="text">Text of the field.</param>
        /// <param name="rc">Rectangle object whose Left, Top, Width, and Height properties
        /// define the position and size of the field (in twips).</param>
        /// <returns>Returns a reference to the new field.</returns>
        public Field Add(string name, string text, Rectangle rc)
		{
			return Add(name, text, rc.Left, rc.Top, rc.Width, rc.Height);
		}

        /// <summary>
        /// Adds a field to the collection, and returns it.
        /// </summary>
        /// <param name="field"><see cref="C1.TalleRen.Field"/> to add.</param>
        /// <returns>Returns a reference to the new field.</returns>
        public Field Add(Field field)
        {
            // Fields already attached to a report are cloned, so one instance never sits in two
            // reports.
            if (field._ownerReport != null) {
                return AddClone(field);
            }

            field._ownerReport = _ownerReport;
            _ownerReport._fields.Add(field);
            // An explicit font on the added field is kept; only a missing one takes the report
            // font.
            if (field.Font == null) field.Font = _ownerReport.Font;
            if (_ownerSection != null)
                field._section = (SectionTypeEnum)_ownerSection._index;
            _ownerReport.IsDirty = true;
            return field;
        }

		/// <summary>
        /// Removes the field at the specified index.
		/// </summary>
		public void RemoveAt(int index)
		{
			Remove(index);
		}

        /// <summary>
        /// Removes the field at the specified index.
        /// </summary>
        public void Remove(int index)
		{
            // Index is section-local and translated first; an invalid index throws before anything
            // is removed.
            _ownerReport._fields.RemoveAt(GetIndex(index));
            _ownerReport.IsDirty = true;
		}

        /// <summary>
        /// Removes the field with the specified name.
        /// </summary>
        public void Remove(string name)
		{
            _ownerReport._fields.RemoveAt(GetIndex(name));
            _ownerReport.IsDirty = true;
		}

        /// <summary>
        /// Removes the specified field.
        /// </summary>
        public void Remove(Field f)
        {
            // Removes the instance from the report list regardless of which section it belongs to;
            // no error if absent.
            _ownerReport._fields.Remove(f);
            _ownerReport.IsDirty = true;
        }

        #region ** IEnumerable and ICollection interfaces

        /// <summary>
        /// Determines whether the collection contains a field with the specified name.
        /// </summary>
        public bool Contains(string name)
        {
            return GetIndex(name, false) > -1;
        }

        /// <summary>
        /// Determines whether the collection contains the specified instance of a field.
        /// </summary>
        public bool Contains(Field f)
        {
            // Membership needs both presence in the report list and, for a section view, a
            // matching section index.
            if (!this._ownerReport._fields.Contains(f))
                return false;
            if (this._ownerSection != null && (int)f._section != this._ownerSection._index)
                return false;
            return true;
        }

        // uses public Count and indexer to return this[index] for each item
        IEnumerator IEnumerable.GetEnumerator()
        {
            // A section view enumerates a snapshot list, so changes during enumeration do not
            // affect it; the report view enumerates the live list.
            if (_ownerSection != null) {
                // just enumerate items in this section
                ArrayList list = new ArrayList();
                for (int i = 0; i < Count; i++) {
                    list.Add(this[i]);
                }
                return list.GetEnumerator();
            }
            return _ownerReport._fields.GetEnumerator();
        }

        // just forward all ICollection members to internal array
        bool ICollection.IsSynchronized
        {
            get
            {
                // Sync members describe the shared report list, not a section snapshot.
                return _ownerReport._fields.IsSynchronized;
            }
        }
        object ICollection.SyncRoot
        {
            get
            {
                return _ownerReport._fields.SyncRoot;
            }
        }
        void ICollection.CopyTo(Array array, int index)
        {
            if (_ownerSection != null) {
                ArrayList list = new ArrayList();
                for (int i = 0; i < Count; i++) {
                    list.Add(this[i]);
                }
                list.CopyTo(array, index);
                return;
            }
            _ownerReport._fields.CopyTo(array, index);
        }
        // strongly-typed version of ICollection.CopyTo
        public void CopyTo(Field [] array, int index)
        {
            ((ICollection)this).CopyTo(array, index);
        }

        #endregion
    }
}
