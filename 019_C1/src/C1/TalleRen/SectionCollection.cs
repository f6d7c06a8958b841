using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;

using C1.FenleVel;
using C1.FenleVel.Localization;

namespace C1.TalleRen

{
	/// <summary>
	/// The SectionCollection class represents an ordered collection of <see cref="Section"/> objects within a <see cref="TalleRen" />.
	/// The <see cref="TalleRen" /> uses collection of sections to compose report.
	/// </summary>
	public class SectionCollection : ICollection
	{
		/// <summary>
		/// The collection holds no items of its own; every member reads the owner's _sections list,
		/// so changes to the report's list show here at once.
		/// </summary>
		internal TalleRen Report;
		internal SectionCollection(TalleRen owner)
		{
			Report = owner;
		}
		/// <summary>
		/// Copies the elements of the SectionCollection to a one-dimensional Array instance at the specified index
		/// </summary>
		/// <param name="array">The one-dimensional Array that is the destination of the elements copied from ICollection.</param>
		/// <param name="index">The zero-based index in array at which copying begins.</param>
		public void CopyTo(Section[] array, int index)
		{
			Report._sections.CopyTo(array, index);
		}
		/// <summary>
		/// Determines whether a <see cref="TalleRen.Section"/> in the <see cref="C1.TalleRen.SectionCollection" />.
		/// </summary>
		/// <param name="section">Section.</param>
		/// <returns>Returns true if the SectionCollection contains the section, otherwise false.</returns>
		public bool Contains(Section section)
		{
			return Report._sections.Contains(section);
		}
		/// <summary>
		/// Gets the <see cref="C1.TalleRen.Section" /> object at the specified index. 
		/// </summary>
		public Section this[int index]
		{
			get { return (Section)Report._sections[index]; }
		}

		/// <summary>Gets the specified report Section.</summary>
		public Section this[SectionTypeEnum index]
		{
			// Relies on the sections list being stored in SectionTypeEnum order, so the enum's
			// integer value is the list position; an index past the end throws from the list
			// rather than returning null.
			get { return (Section)Report._sections[(int)index]; }
		}

		/// <summary>Gets a <see cref="TalleRen.Section" /> with the specified name
		/// in the <see cref="C1.TalleRen.SectionCollection" />.
		/// </summary>
		/// <param name="name">The Name of the Section to retrieve.</param>
		/// <returns>Section object with the specified Name.</returns>
		/// <exception cref="ArgumentException"></exception>
		public Section this[string name]
		{
			get
			{
				int i;
				for(i = 0; i < Report._sections.Count; ++i)
				{
					Section x = (Section)Report._sections[i];
					// Comparison ignores case under the current culture, so the match can differ
					// between cultures for some letters. The first section whose name matches wins
					// when names repeat; a null name compares less than any non-null name, so it
					// matches only a section whose Name is null.
					if(string.Compare(name, x.Name, true, System.Globalization.CultureInfo.CurrentCulture)==0)
						return x;
				}
				// Reached only when no section matched, including when the collection is empty;
				// the caller gets an ArgumentException rather than null.
				string msg = string.Format(Strings.SectionCollection.Errors.SectionNotFound, name);
				throw new ArgumentException(msg);
			}
		}
		/// <summary>Gets the detail section</summary>
		public Section Detail { get { return this[SectionTypeEnum.Detail]; } }
		/// <summary>Gets the header section</summary>
		public Section Header { get { return this[SectionTypeEnum.Header]; } }
		/// <summary>Gets the footer section</summary>
		public Section Footer { get { return this[SectionTypeEnum.Footer]; } }
		/// <summary>Gets the page header section</summary>
		public Section PageHeader { get { return this[SectionTypeEnum.PageHeader]; } }
		/// <summary>Gets the page footer section</summary>
		public Section PageFooter { get { return this[SectionTypeEnum.PageFooter]; } }

		/// <summary>
		/// Gets the number of items in the collection.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int Count { get { return Report._sections.Count; } }
		#region ICollection interface
		bool ICollection.IsSynchronized
		{
			get { return Report._sections.IsSynchronized; }
		}

		object ICollection.SyncRoot
		{
			get { return Report._sections.SyncRoot; }
		}

		void ICollection.CopyTo(Array a, int b)
		{
			Report._sections.CopyTo(a,b);
		}
		#endregion

		#region IEnumerable Members

		/// <summary>
		/// Enumerates the owner's list directly, so changing that list during a foreach breaks the
		/// enumeration.
		/// </summary>
		IEnumerator IEnumerable.GetEnumerator()
		{
			return Report._sections.GetEnumerator();
		}

		#endregion
	}//SectionCollection
}
