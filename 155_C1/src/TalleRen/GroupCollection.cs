using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.InteropServices;

namespace C1.TalleRen
{
	/// <summary>
	/// A collection of <see cref="C1.TalleRen.Group"/> objects associated with a
	/// <see cref="C1.TalleRen.TalleRen"/>.
	/// </summary>
	[
	ClassInterface(ClassInterfaceType.AutoDual),
	Guid("56E85081-9916-4940-9492-95DB29A50A2B")
	]
	public class GroupCollection : ICollection
	{
        /// <summary>
        /// Groups live in the report's list; this class only wraps it.
        /// </summary>
        internal TalleRen _ownerReport;

		internal GroupCollection(TalleRen report)
        {
            _ownerReport = report;
        }

        // get index of group with given name
        internal int GetIndex(string name, bool throwOnError)
        {
            for (int i = 0; i < _ownerReport._groups.Count; i++) 
            {
                Group g = (Group)_ownerReport._groups[i];
                if (String.Compare(name, g.Name, true, CultureInfo.CurrentCulture) == 0)
                    return i;
            }
            if (throwOnError)
                throw new ArgumentException(
                    String.Format(FenleVel.Localization.Strings.GroupCollection.Errors.GroupNotFound, name));
            return -1;
        }

        internal int GetIndex(string name)
        {
            return GetIndex(name, true);
        }

        // notification that one of our properties changed, update report
        internal void OnPropertyChanged()
        {
            if (_ownerReport != null)
                _ownerReport.IsDirty = true;
        }

        /// <summary>
        /// Adds a group to the collection.
        /// </summary>
        public Group Add(string name, string groupBy, SortEnum sort)
        {
            // add new group to collection
            Group g = new Group(_ownerReport);

			// Properties are set before adding, so the expression is ready when Normalize builds
			// the sections for the new group.
			g.Name = name;
			g.GroupBy = groupBy;
			g.Sort = sort;

            // update our group collection
            _ownerReport._groups.Add(g);

			// update sections collection
			_ownerReport.Normalize();

			OnPropertyChanged();
			return g;
        }

        /// <summary>
        /// Removes the group at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the group to remove.</param>
        public void Remove(int index)
        {
            // Index and name lookups throw when the group is missing, before anything changes.
            Remove(_ownerReport.Groups[index]);
			OnPropertyChanged();
		}

        /// <summary>
        /// Removes the group with the specified name.
        /// </summary>
        /// <param name="name">The name of the <see cref="C1.TalleRen.Group"/> to remove.</param>
        public void Remove(string name)
        {
            Remove(_ownerReport.Groups[name]);
			OnPropertyChanged();
		}

        /// <summary>
        /// Removes the specified group.
        /// </summary>
        /// <param name="group">The group to remove.</param>
        public void Remove(Group group)
        {
            // remember removed group index
            int gIndex = _ownerReport._groups.IndexOf(group);
            if (gIndex < 0)
                return;

            // remove sections
            int sIndex = 5 + gIndex * 2;
            int fIndex = sIndex + 1;

            // remove fields in removed sections
            int count = _ownerReport._fields.Count;
            // Fields of the removed pair are deleted, adjusting i and count to stay in step with
            // the list; fields in later sections shift down by 2 to match the removed pair.
            for (int i = 0; i < count; i++) {
                Field f = (Field)_ownerReport._fields[i];
                int section = (int)f._section;
                if (section > fIndex) {
                    f._section = (SectionTypeEnum)(section - 2);
                } else if (section == sIndex || section == fIndex) {
                    _ownerReport._fields.RemoveAt(i);
                    count--;
                    i--;
                }
            }

            // remove sections
            _ownerReport._sections.RemoveAt(fIndex);
            _ownerReport._sections.RemoveAt(sIndex);

            // remove group
			_ownerReport._groups.Remove(group);

            // Runs after the removals so the remaining sections are rebuilt against the shorter
            // group list.
            _ownerReport.Normalize();

			OnPropertyChanged();
		}

        /// <summary>
        /// Determines whether the collection contains a group with the specified name.
        /// </summary>
        /// <param name="name">Name of the group.</param>
        /// <returns>Returns <b>true</b> if the collection contains a group with the specified
        /// name, otherwise returns <b>false</b>.</returns>
        public bool Contains(string name)
        {
            return GetIndex(name, false) > -1;
        }

        /// <summary>
        /// Determines whether the collection contains the specified instance of a group.
        /// </summary>
        /// <param name="g">The group to be located within the collection.</param>
        /// <returns>Returns <b>true</b> if the collection contains the specified instance of
        /// the group, otherwise <b>false</b>.</returns>
        public bool Contains(Group g)
        {
            return _ownerReport._groups.Contains(g);
        }

        /// <summary>
        /// Gets a <see cref="C1.TalleRen.Group"/> at the specified index.
        /// </summary>
        public Group this[int index]
        {
            get { return ((Group)_ownerReport._groups[index]); }
        }

        /// <summary>
        /// Gets a <see cref="C1.TalleRen.Group"/> with the specified name.
        /// </summary>
        public Group this[string name]
        {
            get { return this[GetIndex(name)]; }
        }

        /// <summary>
        /// Gets the number of <see cref="C1.TalleRen.Group"/> objects in the collection.
        /// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int Count
        {
            get { return _ownerReport._groups.Count; }
        }

        #region ** IEnumerable and ICollection interfaces

        // just forward all ICollection members to internal array
        bool ICollection.IsSynchronized
        {
            get { return _ownerReport._groups.IsSynchronized; }
        }
        object ICollection.SyncRoot
        {
            get { return _ownerReport._groups.SyncRoot; }
        }
        void ICollection.CopyTo(Array array, int index)
        {
            _ownerReport._groups.CopyTo(array, index);
        }
        // strongly-typed version of ICollection.CopyTo
        public void CopyTo(Group [] array, int index)
        {
            _ownerReport._groups.CopyTo(array, index);
        }
        IEnumerator IEnumerable.GetEnumerator()
        {
            return _ownerReport._groups.GetEnumerator();
        }

        #endregion
    }
}
