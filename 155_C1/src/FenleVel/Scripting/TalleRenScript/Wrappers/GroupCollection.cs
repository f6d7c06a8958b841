/*
 * Holds a report's Group wrappers in the order they were added through the internal Add, and
 * returns them by position or by name. Group.SectionHeader and SectionFooter use IndexOf here to
 * turn a group into a section type, so the order of Add calls decides which sections each group
 * maps to.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using SmartAssembly.Attributes;
using C1.FenleVel.Localization;

namespace C1.FenleVel.Scripting.TalleRenScript.Wrappers
{
    [Obfuscation(Exclude = true, ApplyToMembers = true), DoNotObfuscateType]
	internal class GroupCollection : ICollection
	{
		private List<Group>	_list;

		internal GroupCollection()
		{
			_list = new List<Group>();
		}
		//
		// GetIndex
		//
		private int GetIndex(string name, bool throwOnError)
		{
			for (int i=0; i<_list.Count; i++)
			{
				if (string.Compare(name, ((Group)_list[i]).Name, true, CultureInfo.CurrentCulture) == 0)
					return i;
			}
			if (throwOnError)
				throw new ArgumentException(string.Format(Strings.GroupCollection.Errors.GroupNotFound, name));
			return -1;
		}

		private int GetIndex(string name)
		{
			return GetIndex(name, true);
		}

		//
		// Add
		//
		internal void Add(Group item)
		{
			_list.Add(item);
		}
		//
		// IndexOf
		//
		internal int IndexOf(Group item)
		{
			return _list.IndexOf(item);
		}


		#region ICollection Members

		void ICollection.CopyTo(Array array, int index)
		{
			((ICollection)_list).CopyTo(array, index);
		}

		int ICollection.Count
		{
			get { return _list.Count; }
		}

		bool ICollection.IsSynchronized
		{
			get { return ((ICollection)_list).IsSynchronized; }
		}

		object ICollection.SyncRoot
		{
			get { return ((ICollection)_list).SyncRoot; }
		}

		#endregion

		#region IEnumerable Members

		IEnumerator IEnumerable.GetEnumerator()
		{
			return ((IEnumerable)_list).GetEnumerator();
		}

		#endregion

		//
		// Indexer
		//
		public Group this[int index]
		{
			get { return _list[index]; }
		}

		//
		// Get 
		//
		public Group this[string name]
		{
			// An unknown name throws from GetIndex instead of returning null.
			get { return this[GetIndex(name)]; }
		}

		//
		// Count
		//
		public int Count
		{
			get { return _list.Count; }
		}
	}
}
