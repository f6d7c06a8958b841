/*
 * Holds a report's Section wrappers, filled through the internal Add and ordered by Sort, and
 * finds them by index, section type or name. Type and name lookups return the first match. The
 * indexers and shortcut properties throw when nothing matches, whereas FindBySectionType returns
 * null, and Group.SectionHeader relies on that null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using SmartAssembly.Attributes;
using C1.TalleRen;
using C1.FenleVel.Localization;

namespace C1.FenleVel.Scripting.TalleRenScript.Wrappers
{
    [Obfuscation(Exclude = true, ApplyToMembers = true), DoNotObfuscateType]
	internal class SectionCollection : ICollection
	{
		private List<Section>	_list;

		internal SectionCollection()
		{
			_list = new List<Section>();
		}

		internal void Add(Section item)
		{
			_list.Add(item);
		}

		internal void Sort(IComparer<Section> comparer)
		{
			_list.Sort(comparer);
		}

		/// <summary>
		/// A linear search that returns the first section of the given type, or null if there is
		/// none.
		/// </summary>
		internal Section FindBySectionType(SectionTypeEnum sectionType)
		{
			foreach(Section section in _list)
				if (section.Type == sectionType)
					return section;
			return null;
		}

		public bool Contains( Section s )
		{
			return _list.Contains(s);
		}

		//
		// Indexer
		//
		public Section this[int index]
		{
			get {return _list[index];}
		}

		/// <summary>
		/// The same lookup as FindBySectionType, but it throws a localized Exception instead of
		/// returning null.
		/// </summary>
		public Section this[SectionTypeEnum index]
		{
			get 
			{
				Section section = FindBySectionType(index);
				if (section != null)
					return section;
				throw new Exception(string.Format(Strings.SectionCollection.Errors.SectionNotExists, index));
			}
		}

		//
		// Get 
		//
		public Section this[string name]
		{
			get 
			{ 
				// Compares names ignoring case under the current culture; with duplicate names the
				// first one wins, and an unknown name throws.
				foreach(Section section in _list)
				{
					if (string.Compare(section.Name, name, true, CultureInfo.CurrentCulture) == 0)
						return section;
				}
				throw new Exception(string.Format(Strings.SectionCollection.Errors.SectionNotFound, name));
			}
		}


		/// <summary>
		/// Detail, Header, Footer, PageHeader and PageFooter all go through the type indexer, so
		/// each one throws when the report lacks that section.
		/// </summary>
		public Section Detail
		{
			get { return this[SectionTypeEnum.Detail]; }
		}

		public Section Header
		{
			get { return this[SectionTypeEnum.Header]; }
		}

		public Section Footer
		{
			get { return this[SectionTypeEnum.Footer]; }
		}

		public Section PageHeader
		{
			get { return this[SectionTypeEnum.PageHeader]; }
		}

		public Section PageFooter
		{
			get { return this[SectionTypeEnum.PageFooter]; }
		}
		//
		// Count
		//
		public int Count
		{
			get {return _list.Count;}
		}



		#region ICollection Members

		void ICollection.CopyTo(Array array, int index)
		{
			((ICollection)_list ).CopyTo( array, index );
		}

		int ICollection.Count
		{
			get {return _list.Count;}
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
			return ((IEnumerable)_list ).GetEnumerator();
		}

		#endregion
	}
}
