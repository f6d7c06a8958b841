using System;
using System.Data;
using System.Collections;
using System.ComponentModel;

using Metafile.Util.Localization;
using Localizer = Metafile.Util.Localization.C1Localizer;
using C1.Util.Localization;

namespace C1.Win.TalleRen
{
	/// <summary>
	/// Represents the collection of sections in a report.
	/// </summary>
	public class SectionCollection : ICollection
	{
		/// <summary>
		/// The collection owns no storage; every member reads the report's own section list, so
		/// changes there show here at once.
		/// </summary>
		internal TalleRen report;

		internal SectionCollection(TalleRen report)
		{
			this.report = report;
		}

		/// <summary>
		/// Gets a value indicating whether access to the collection is synchronized (thread safe).
		/// </summary>
		bool ICollection.IsSynchronized
		{
			get { return report.SectionList.IsSynchronized; }
		}

		/// <summary>
		/// Gets an object that can be used to synchronize access to the collection.
		/// </summary>
		object ICollection.SyncRoot
		{
			get { return report.SectionList.SyncRoot; }
		}
		
		/// <summary>
		/// Copies the elements of the collection to an Array, starting at a particular Array index.
		/// </summary>
		/// <param name="array">The one-dimensional Array that is the destination of the elements copied from collection. The Array must have zero-based indexing.</param>
		/// <param name="index">The zero-based index in array at which copying begins.</param>
		void ICollection.CopyTo(Array array, int index)
		{
			report.SectionList.CopyTo(array, index);
		}

		/// <summary>
		/// Copies the sections of the collection to an array, starting at a particular index.
		/// </summary>
		/// <param name="array">The one-dimensional Array that is the destination of the elements copied from collection.</param>
		/// <param name="index">The zero-based index in array at which copying begins.</param>
		public void CopyTo(Section[] array, int index)
		{
			report.SectionList.CopyTo(array, index);
		}

		/// <summary>
		/// Gets an enumerator that can iterate through the collection.
		/// </summary>
		/// <returns>An enumerator for the entire collection.</returns>
		IEnumerator IEnumerable.GetEnumerator()
		{
			return report.SectionList.GetEnumerator();
		}

		/// <summary>
		/// Gets the Section object at a given index.
		/// </summary>
		public Section this[int index]
		{
			get { return (Section)report.SectionList[index]; }
		}

		/// <summary>
		/// Gets the Section object of SectionType.
		/// </summary>
		public Section this[SectionTypeEnum index]
		{
			get 
			{ 
				// The enum value is used directly as the list index, so this lookup relies on
				// sections being stored in type order.
				return (Section)report.SectionList[(int)index]; 
			}
		}

		/// <summary>
		/// Gets the Section object with a given name.
		/// </summary>
		public Section this[string name]
		{
			get 
			{ 
				// Names are matched without case in the current culture, and the first match wins
				// when names repeat.
				for (int i = 0; i < report.SectionList.Count; i++)
				{
					Section s = (Section)report.SectionList[i];
					if (string.Compare(name, s.Name, true, System.Globalization.CultureInfo.CurrentCulture) == 0)
						return s;
				}
                string s1 = Localizer.GetString("Section '{0}' not found.");
                s1 = string.Format(s1, name);
                // An unknown name throws an ArgumentException instead of returning null, so check
                // the name first if it may be missing.
                throw new ArgumentException(s1);
			}
		}

		/// <summary>
		/// Gets the Section object of SectionType Detail.
		/// </summary>
		public Section Detail { get { return this[SectionTypeEnum.Detail]; } }

		/// <summary>
		/// Gets the Section object of SectionType Header.
		/// </summary>
		public Section Header { get { return this[SectionTypeEnum.Header]; } }

		/// <summary>
		/// Gets the Section object of SectionType Footer.
		/// </summary>
		public Section Footer { get { return this[SectionTypeEnum.Footer]; } }

		/// <summary>
		/// Gets the Section object of SectionType PageHeader.
		/// </summary>
		public Section PageHeader { get { return this[SectionTypeEnum.PageHeader]; } }

		/// <summary>
		/// Gets the Section object of SectionType PageFooter.
		/// </summary>
		public Section PageFooter { get { return this[SectionTypeEnum.PageFooter]; } }

		/// <summary>
		/// Gets the number of sections in the collection.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public int Count
		{
			get { return report.SectionList.Count; }
		}

		/// <summary>
		/// Determines whether the collection contains the specified section.
		/// </summary>
		public bool Contains(Section s)
		{
			// Membership is checked with the section list's own Contains, which compares objects
			// and not names.
			return report.SectionList.Contains(s);
		}
	}
}
