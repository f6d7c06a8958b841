/*
 * Wraps one report group, held as a RenderArea, so that report scripts can read and change its
 * grouping, sorting and keep-together settings. GetSections scans the area's direct children and
 * sorts them into a group header, a group footer and the first data object. KeepTogether uses that
 * result to read or set a link from the header to the data object. GroupBy and Sort work on the
 * first grouping and sorting expressions of the area's data binding. SectionHeader and
 * SectionFooter find the matching report Section from the group's position in the report's Groups
 * collection.
 */
using System;
using System.Reflection;
using SmartAssembly.Attributes;
using C1.FenleVel.Import;
using C1.FenleVel.DataBinding;
using C1.FenleVel.Localization;
using SectionTypeEnum = C1.TalleRen.SectionTypeEnum;

namespace C1.FenleVel.Scripting.TalleRenScript.Wrappers
{
    [Obfuscation(Exclude = true, ApplyToMembers = true), DoNotObfuscateType]
	internal class Group
    {
        /// <summary>
        /// Every property of the wrapper reads or writes through this render area.
        /// </summary>
        private RenderArea	_renderArea;
        private TalleRen	_report;

		internal Group(RenderArea renderArea, TalleRen report)
		{
			_renderArea = renderArea;
			_report = report;
		}

		/// <summary>
		/// Clears the KeepTogether link on the header that GetSections finds, which undoes
		/// SetHeaderDataLink.
		/// </summary>
		private void RemoveHeaderDataLink(RenderArea ra)
		{
			RenderSection header, footer;
			RenderObject data;
			
			GetSections(out header, out data, out footer);

			if (header != null)
				header.KeepTogether = null;

			RenderArea childArea = data as RenderArea;
			if (childArea != null)
				RemoveHeaderDataLink(childArea);
		}

		/// <summary>
		/// Points the group header's KeepTogether at the first data object; nothing is linked
		/// unless both a header and data are present.
		/// </summary>
		private void SetHeaderDataLink(RenderArea ra)
		{
			RenderSection header, footer;
			RenderObject data;

			GetSections(out header, out data, out footer);

			if (header != null && data != null)
				header.KeepTogether = data;

			RenderArea childArea = data as RenderArea;
			if (childArea != null)
				SetHeaderDataLink(childArea);
		}

		/// <summary>
		/// Of the direct children, the last GroupHeader1..4 section becomes header and the last
		/// GroupFooter1..4 section becomes footer. The first child of any other kind becomes data.
		/// Example: children [GroupHeader2, Detail, GroupFooter2] give that header, data = the
		/// Detail section, and that footer. All three stay null when the area has no children.
		/// </summary>
		private void GetSections(out RenderSection header, out RenderObject data, out RenderSection footer)
		{
			header 	= null;
			data 	= null;
			footer 	= null;

			if (_renderArea.HasChildren)
			{
				foreach (RenderObject ro in _renderArea.Children)
				{
					// A child that is not a RenderSection makes rs null here and is treated as
					// data.
					RenderSection rs = ro as RenderSection;
					// Children that are not sections count as data, but only the first data
					// candidate is kept.
					if (rs == null) { if (data == null) data = ro; continue; }
					if (rs.Type == SectionTypeEnum.GroupHeader1 ||
						rs.Type == SectionTypeEnum.GroupHeader2 ||
						rs.Type == SectionTypeEnum.GroupHeader3 ||
						rs.Type == SectionTypeEnum.GroupHeader4)
						header = rs;
					else if(rs.Type == SectionTypeEnum.GroupFooter1 ||
						rs.Type == SectionTypeEnum.GroupFooter2 ||
						rs.Type == SectionTypeEnum.GroupFooter3 ||
						rs.Type == SectionTypeEnum.GroupFooter4)
						footer = rs;
					else if (data == null)
						data = ro;
				}
			}
		}

		public string Name
		{
			get { return _renderArea.Name; }
			set { _renderArea.Name = value; }
		}

		public string GroupBy
		{
			get
			{
				// With no data binding or no grouping, the getter returns an empty string.
				if (_renderArea.DataBindingDefined && 
					_renderArea.DataBinding.Grouping.Defined)
					return _renderArea.DataBinding.Grouping.Expressions[0].Text;
				return string.Empty;
			}
			// Overwrites the first grouping expression, or adds one when none exists. The same
			// text is copied into the first sort expression only when sorting is already defined,
			// so setting GroupBy by itself never turns sorting on.
			set
			{
				// Group
				if (_renderArea.DataBinding.Grouping.Defined)
					_renderArea.DataBinding.Grouping.Expressions[0].Text = value;
				else
					_renderArea.DataBinding.Grouping.Expressions.Add(value);

				// Sort
				if (_renderArea.DataBinding.Sorting.Defined)
					_renderArea.DataBinding.Sorting.Expressions[0].ExpressionText = value;

			}
		}

		public SortEnum Sort
		{
			get
			{
				if (_renderArea.DataBindingDefined && 
					_renderArea.DataBinding.Sorting.Defined)
					return _renderArea.DataBinding.Sorting.Expressions[0].Direction == SortDirectionEnum.Ascending ? 
						SortEnum.Ascending : 
						SortEnum.Descending;
				// NoSort is reported when there is no data binding or no sort expression.
				return SortEnum.NoSort;
			}
			set
			{
				switch(value)
				{
					case SortEnum.NoSort:
						// NoSort removes every sort expression, not only the first.
						_renderArea.DataBinding.Sorting.Expressions.Clear();
						break;
					case SortEnum.Ascending:
					case SortEnum.Descending:
						SortDirectionEnum direction = value == SortEnum.Ascending ?
							SortDirectionEnum.Ascending :
							SortDirectionEnum.Descending;

						if (_renderArea.DataBinding.Sorting.Defined)
							_renderArea.DataBinding.Sorting.Expressions[0].Direction = direction;
						else
							_renderArea.DataBinding.Sorting.Expressions.Add(string.Empty, direction);
						break;
				}
			}
		}

		public KeepTogetherEnum KeepTogether
		{
			get
			{
				// SplitNewPage is checked first, so KeepWholeGroup wins even if a header link
				// exists. The setter clears the link for KeepWholeGroup and resets split to
				// SplitIfNeeded for KeepFirstDetail, which keeps the three states exclusive.
				if (_renderArea.SplitVertBehavior == SplitBehaviorEnum.SplitNewPage)
					return KeepTogetherEnum.KeepWholeGroup;

				// Check data - header link
				RenderSection header, footer;
				RenderObject data;
			
				GetSections(out header, out data, out footer);

				if (header != null && data != null &&
					header.KeepTogether == data)
					return KeepTogetherEnum.KeepFirstDetail;

				return KeepTogetherEnum.KeepNothing;

			}
			set
			{
				switch(value)
				{
					case KeepTogetherEnum.KeepNothing:
					case KeepTogetherEnum.KeepWholeGroup:
						SplitBehaviorEnum split = value == KeepTogetherEnum.KeepNothing ? 
							SplitBehaviorEnum.SplitIfNeeded :
							SplitBehaviorEnum.SplitNewPage;

						_renderArea.SplitVertBehavior = split;
						RemoveHeaderDataLink(_renderArea);
						break;
					case KeepTogetherEnum.KeepFirstDetail:
						_renderArea.SplitVertBehavior = SplitBehaviorEnum.SplitIfNeeded;						
						SetHeaderDataLink(_renderArea);
						break;
				}
			}
		}

		public Section SectionHeader
		{
			get
			{
				// The group's index steps two enum values per group from GroupHeader1. For
				// example, index 2 looks up GroupHeader1 + 4.
				int groupIndex = _report.Groups.IndexOf(this);
				SectionTypeEnum ste = (SectionTypeEnum)(SectionTypeEnum.GroupHeader1 + groupIndex * 2);
				Section header = _report.Sections.FindBySectionType(ste);
				// A hidden header is returned as null, the same as a missing one.
				return header != null && header.Visible ? header : null;
			}
		}

		public Section SectionFooter
		{
			get
			{
				int groupIndex = _report.Groups.IndexOf(this);
				// The same stepping as SectionHeader, starting from GroupFooter1.
				SectionTypeEnum ste = (SectionTypeEnum)(SectionTypeEnum.GroupFooter1 + groupIndex * 2);
				Section footer = _report.Sections.FindBySectionType(ste);
				return footer != null && footer.Visible ? footer : null;
			}
		}

		public object Tag
		{
			get	{ return _renderArea.UserData;	}
			set	{ _renderArea.UserData = value;	}
		}

		public TalleRen ParentReport
		{
			get { return _report; }
		}
	}
}
