// Written from their callers (TalleRen.cs, Section.LayoutAndPrinting.cs, DataSource.cs, PrintDoc.cs): the report's field and
// group collections. As SectionCollection does, they own no storage: each reads the report's own list
// (a section's fields are the report's fields of that section's type), so changes there show here at once.
using System;
using System.Collections;
using System.Globalization;

namespace C1.Win.TalleRen
{
	/// <summary>
	/// The fields of a report, or of one of its sections.
	/// </summary>
	public class FieldCollection : IEnumerable
	{
		readonly TalleRen _report;
		readonly Section _section;

		internal FieldCollection(TalleRen report)
		{
			_report = report;
		}

		internal FieldCollection(Section section)
		{
			_section = section;
			_report = section.parentReport;
		}

		// the fields this collection shows
		ArrayList List()
		{
			if (_report == null || _report.FieldList == null)
				return new ArrayList();
			if (_section == null)
				return _report.FieldList;
			ArrayList list = new ArrayList();
			foreach (Field f in _report.FieldList)
				if ((int)f.Section == _section.sectionType)
					list.Add(f);
			return list;
		}

		public int Count
		{
			get { return List().Count; }
		}

		public Field this[int index]
		{
			get { return (Field)List()[index]; }
		}

		/// <summary>The field of the given name (not case-sensitive); an unknown name throws.</summary>
		public Field this[string name]
		{
			get
			{
				foreach (Field f in List())
					if (string.Compare(f.Name, name, true, CultureInfo.CurrentCulture) == 0)
						return f;
				throw new ArgumentException(string.Format("Field '{0}' not found.", name));
			}
		}

		public IEnumerator GetEnumerator()
		{
			return List().GetEnumerator();
		}
	}

	/// <summary>
	/// The groups of a report.
	/// </summary>
	public class GroupCollection : IEnumerable
	{
		readonly TalleRen _report;

		internal GroupCollection(TalleRen report)
		{
			_report = report;
		}

		public int Count
		{
			get { return _report.GroupList.Count; }
		}

		public Group this[int index]
		{
			get { return (Group)_report.GroupList[index]; }
		}

		public IEnumerator GetEnumerator()
		{
			return _report.GroupList.GetEnumerator();
		}
	}
}
