// Written from its callers (no part declares it under C1.Win.TalleRen): the report group. TalleRen.cs loads
// it (TalleRen.GroupProperties), links and compiles it and starts the top group's Generate for each run of
// records; DataSource.cs sorts the data on GroupBy/Sort; Section.LayoutAndPrinting.cs counts the blocks a group prints and
// reads its key expression for the outline. A group's header and footer are the report's sections 5 + 2 *
// index and 6 + 2 * index.
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;

using C1.Win.TalleRen.Util.ScriptEngine;

namespace C1.Win.TalleRen
{
	/// <summary>
	/// A report group: records with the same GroupBy value are printed together between the group's
	/// header and footer.
	/// </summary>
	public class Group
	{
		string _name;
		string _groupBy;
		SortEnum _sort = SortEnum.Ascending;
		KeepTogetherEnum _keepTogether;
		object _tag;

		internal TalleRen report;
		internal int index;
		internal Expression groupByExpression;	// GroupBy parsed by the report's script engine
		internal string sKeyValue;				// the GroupBy text, evaluated for the outline entry
		internal ArrayList lastValues = new ArrayList();	// the key of the run being printed
		internal ArrayList blocks = new ArrayList();		// one entry a section printed for this group
		internal bool canNext = true;			// false while the section of a block breaks the page
		internal ArrayList ListPageTops = new ArrayList();	// 109's Layout: the group's page numbers (this generation numbers no pages by group)
		internal bool PagePerGroup;				// 109's Layout: pages numbered by group (never, see ListPageTops)
		internal int startBookmark;				// the first record of the run being printed

		internal Group(TalleRen report)
		{
			this.report = report;
		}

		[DefaultValue(null), ParenthesizePropertyName(true)]
		public string Name
		{
			get { return _name; }
			set { if (_name != value) { _name = value; MarkDirty(); } }
		}

		/// <summary>The expression whose value breaks the records into groups.</summary>
		[DefaultValue(null)]
		public string GroupBy
		{
			get { return _groupBy; }
			set
			{
				if (_groupBy == value) return;
				_groupBy = value;
				groupByExpression = null;
				MarkDirty();
			}
		}

		[DefaultValue(SortEnum.Ascending)]
		public SortEnum Sort
		{
			get { return _sort; }
			set { if (_sort != value) { _sort = value; MarkDirty(); } }
		}

		[DefaultValue(KeepTogetherEnum.KeepNothing)]
		public KeepTogetherEnum KeepTogether
		{
			get { return _keepTogether; }
			set { if (_keepTogether != value) { _keepTogether = value; MarkDirty(); } }
		}

		[DefaultValue(null), TypeConverter(typeof(StringConverter))]
		public object Tag
		{
			get { return _tag; }
			set { if (_tag != value) { _tag = value; MarkDirty(); } }
		}

		public override string ToString()
		{
			return _name == null ? string.Empty : _name;
		}

		void MarkDirty()
		{
			if (report != null)
				report.IsDirty = true;
		}

		/// <summary>Parses GroupBy with the report's script engine (names bind to the report's data).</summary>
		internal void Compile()
		{
			sKeyValue = _groupBy;
			groupByExpression = null;
			if (_groupBy == null || _groupBy.Length == 0 || report == null)
				return;
			try
			{
				groupByExpression = report.ScriptRunner.ParseExpression(_groupBy);
			}
			catch (Exception ex)
			{
				report.HandleError(new ArgumentException(string.Format(CultureInfo.CurrentCulture,
					"GroupBy '{0}' of group '{1}': {2}", _groupBy, _name, ex.Message), ex), false);
			}
		}

		/// <summary>The group's key for the current record.</summary>
		internal object GetValue()
		{
			if (groupByExpression == null)
				return null;
			object v = groupByExpression.Evaluate();
			return v is DBNull ? null : v;
		}

		internal Section GetHead(bool visibleOnly)
		{
			return report.GetSection((SectionTypeEnum)(5 + 2 * index), visibleOnly);
		}

		internal Section GetFoot(bool visibleOnly)
		{
			return report.GetSection((SectionTypeEnum)(6 + 2 * index), visibleOnly);
		}

		/// <summary>Whether the current record still belongs to the run of this group and of the groups outside it.</summary>
		internal bool InGroup()
		{
			for (int i = 0; i <= index && i < report.GroupList.Count; i++)
			{
				Group g = (Group)report.GroupList[i];
				if (g.lastValues.Count == 0)
					continue;
				if (!object.Equals(g.GetValue(), g.lastValues[0]))
					return false;
			}
			return true;
		}

		/// <summary>
		/// Prints one run of records with this group's key: the header, then the inner group's runs (or the
		/// detail of each record), then the footer with the data on the run's last record. Leaves the data
		/// on the first record past the run.
		/// </summary>
		internal void Generate()
		{
			DataSource ds = report.DataSourceValue;
			Layout layout = report.GetRootLayout();

			lastValues.Clear();
			lastValues.Add(GetValue());
			startBookmark = ds.GetBookmark();
			blocks.Clear();
			SectionInfo entry = new SectionInfo(this, lastValues[0]);
			layout.aSections.Add(entry);
			try
			{
				Section head = GetHead(true);
				if (head != null)
					head.PrintSection(false, this);

				// the next group inside this one that prints something
				Group inner = null;
				for (int i = index + 1; i < report.GroupList.Count && inner == null; i++)
				{
					Group g = (Group)report.GroupList[i];
					if (g.GetHead(false) != null && g.GetHead(false).Visible || g.GetFoot(false) != null && g.GetFoot(false).Visible)
						inner = g;
				}

				Section detail = report.GetSection(SectionTypeEnum.Detail, false);
				while (!ds.EOF() && !report.Cancel && InGroup())
				{
					if (inner != null)
					{
						inner.Generate();
					}
					else
					{
						if (detail != null)
							detail.Print();
						ds.MoveNext();
					}
				}

				Section foot = GetFoot(true);
				if (foot != null && !report.Cancel)
				{
					ds.MovePrevious();
					foot.PrintSection(false, this);
					ds.MoveNext();
				}
			}
			finally
			{
				layout.aSections.Remove(entry);
			}
		}
	}
}
