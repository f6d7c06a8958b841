using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Runtime.InteropServices;

namespace C1.TalleRen
{
    /// <summary>
    /// Represents a grouping level in a <see cref="C1.TalleRen.Report"/>.
    /// Each group has header and footer <see cref="C1.TalleRen.Section"/>
    /// objects, data expressions for grouping and sorting data, and a property below which the
    /// data should be kept together on the same page.
    /// </summary>
    [
    ClassInterface(ClassInterfaceType.AutoDual),
    Guid("9D15A1DF-E086-4b7f-9729-C330205FDEAA"),
    DefaultProperty("GroupBy"),
    ]
	public class Group
	{
		/// <summary>
		/// The group-by text is kept as entered; the trimmed expression without a leading '=' goes
		/// in _groupByExpr.
		/// </summary>
		private string _name;
        private string _groupBy;
        private SortEnum _sort;
        private KeepTogetherEnum _keepTogether;

		internal TalleRen _ownerReport;		// -> parent report object
		/// <summary>
		/// Index starts at -1 until set; section positions are derived from it as 5 + 2 * index.
		/// </summary>
		internal int _index;				// -> my index in parent report's collection of groups

        internal string _groupByExpr;
        internal object _tag;
        internal ArrayList _pageCounts;
        internal bool _countingPages;

        // ctor binds the group to its report
        internal Group(TalleRen r)
		{
			_ownerReport = r;
            _index = -1;
            _pageCounts = new ArrayList();
		}

        private void ClearLastFieldValues()
        {
            if (_ownerReport == null)
                return;

            Section header = GetHeaderSection(false);
            // Clears cached values so totals restart per group. A field is reset if it is in
            // section 0, or in a section outside 1..4 that lies after this group's header; fields
            // summing over all keep their values.
            for (int i = 0; i < _ownerReport._fields.Count; i++) 
            {
                Field f = (Field)_ownerReport._fields[i];

                // clear all fields in Detail and inner sections, except running sums over all
                if ((int)f._section == 0 || (((int)f._section < 1 || (int)f._section > 4) && (header == null || (int)f._section > header._index))) 
                {
                    if (f._runningSum != RunningSumEnum.SumOverAll)
                    {
                        f._value = f._lastValue = null;
                        f._isDirty = true;
                    }
                }
            }
		}

        // get height of this group including all child groups (calls self recursively)
        // keepCursor means not to move records
        private double GetHeight(bool keepCursor)
        {
            // Measures the group by walking records. With keepCursor the bookmark is restored
            // afterwards; the nested calls pass false so the outer walk keeps advancing.
            if (_ownerReport == null)
                return 0;

            Layout layout = _ownerReport.GetLayout();
            DataSource ds = _ownerReport._dataSource;

            int bkmk = (keepCursor) ? ds.GetBookmark() : -1;
            double h = 0;
            Section s = GetHeaderSection();
            if (s != null) h += s.GetHeightCG();

            // find next used group
            int iGrp;
			Group next = null;
            // Groups with neither a visible header nor footer are skipped; the next used group
            // decides between nesting and detail.
            for (iGrp = _index + 1; iGrp < _ownerReport._groups.Count; iGrp++) 
            {
				next = (Group)_ownerReport._groups[iGrp];
				if (next.GetHeaderSection() != null || next.GetFooterSection() != null)
					break;
				else
					next = null;
            }

            // add detail sections
            object groupByValue = _ownerReport._script.Evaluate(_groupByExpr);
            // The group is pushed on the render stack during measuring so group-break tests see
            // it, then popped before return.
            layout._renderGroup.Add(new RenderGroup(this, ds.GetBookmark(), groupByValue));
            if (next != null)
            {
                while (!ds.EOF())
                {
                    h += next.GetHeight(false);
                    // Measuring stops once the height reaches the page height, so the result is
                    // capped near one page rather than the full group.
                    if (h >= layout._pageHeight || ds.EOF() || layout.IsGroupBreak())
                        break;
                }
            }
            else
            {
                while (!ds.EOF()) 
                {
                    s = (Section)_ownerReport._sections[(int)SectionTypeEnum.Detail];
                    if (s != null) h += s.GetHeightCG();
                    if (h >= layout._pageHeight) break;
                    
                    ds.MoveNext();
                    if (ds.EOF() || layout.IsGroupBreak())
                        break;
                }
            }

            // add group footer
            s = GetFooterSection();
            if (s != null) 
            {
                // The footer is measured on the last record of the group, then the cursor is put
                // back.
                int bkmkTemp = ds.GetBookmark();
                ds.MovePrevious();
                h += s.GetHeightCG();
                ds.SetBookmark(bkmkTemp);
            }

            //  remove group from book
            layout._renderGroup.RemoveAt(layout._renderGroup.Count - 1);

            // restore cursor position if keepCursor is true
            if (keepCursor) ds.SetBookmark(bkmk);

            // done
            return h;
        }

        // notification that one of our properties changed, update report
        internal void OnPropertyChanged()
        {
            if (_ownerReport != null)
                _ownerReport.IsDirty = true;
        }

        // Returns header or footer section of this group
        internal Section GetSection(bool header)
        {
            if (_ownerReport == null) return null;

            // Sections 0..4 are fixed; each group owns a pair after them, e.g. group 2 uses header
            // 9 and footer 10.
            int index = 5 +
                           (2 * _index) + (header ? 0 : 1);

            // A group beyond the sections list has no section, which callers treat as unused.
            if (index >= _ownerReport._sections.Count) return null;
            return (Section)_ownerReport._sections[index];
        }

        // returns header section of this group.  If visible==true, only
        // returns header section of this group Visible==true
        internal Section GetHeaderSection(bool visible)
        {
            Section s = GetSection(true);
            if (visible && s != null && !s._visible)
                return null;
            return s;
        }

        // returns footer section of this group
        internal Section GetFooterSection(bool visible)
        {
            Section s = GetSection(false);
            if (visible && s != null && !s._visible)
                return null;
            return s;
        }

        // (internal) returns header section of this group, or null if not used
        internal Section GetHeaderSection()
        {
            return GetHeaderSection(true);
        }

        // (internal) returns footer section of this group, or null if not used
        internal Section GetFooterSection()
        {
            return GetFooterSection(true);
        }

        // get space needed to fit together at the end of a page
        internal double GetSpaceNeeded()
        {
            // no keep together
            if (_keepTogether == KeepTogetherEnum.KeepNothing)
                return 0;

            // keep this group and all included headers and footers (this subtotal, first detail)
            if (_keepTogether == KeepTogetherEnum.KeepWholeGroup)
                return GetHeight();

            // keep this group and all included headers and footers (this subtotal, first detail)
            double p = 0;

            // add group headers and repeated footers
            Group g;
            Section s;
            // Sums headers of this group and all deeper groups plus repeated footers of deeper
            // groups, then one detail section: the minimum to start a group.
            for (int i = _index; i < _ownerReport._groups.Count; i++)
            {
                // get next group
                g = (Group)_ownerReport._groups[i];

                // header section for this group
                s = g.GetHeaderSection();
                if (s != null)
                    p += s.GetHeightCG();

                // footer section for this (not deepest) group
                if (i > _index) {
                    s = g.GetFooterSection();
                    if (s != null)
                        if (s.Repeat)
                            p += s.GetHeightCG();
                }
            }

            // add detail section
            s = (Section)_ownerReport._sections[(int)SectionTypeEnum.Detail];
            if (s != null)
                p += s.GetHeightCG();

            // done
            return p;
        }

        // Render the current group (recursive)
        internal void Render()
        {
            if (_ownerReport == null) return;
            Layout layout = _ownerReport.GetLayout();
            DataSource ds = _ownerReport._dataSource;

            // get GroupBy value of first record
            object groupByValue = _ownerReport._script.Evaluate(_groupByExpr);

            // add group to render book
            RenderGroup rg = new RenderGroup(this, ds.GetBookmark(), groupByValue);
            // Pushed before rendering so sections and group-break tests see the current group
            // value; popped at the end.
            layout._renderGroup.Add(rg);

            // add repeated footer if it's there
            RepeatedGroupFooter repeatedFooter = null;
            Section sFooter = GetFooterSection(false);
            // For a repeating footer the cursor scans to the group's last record so the footer can
            // be redrawn on each page break with that record's values.
            if (sFooter != null && sFooter.Repeat) 
            {
                // find last record of this group
                int bkmkTemp = ds.GetBookmark();
                while (!ds.EOF() && !layout.IsGroupBreak())
                    ds.MoveNext();
                ds.MovePrevious();
                repeatedFooter = new RepeatedGroupFooter(rg, sFooter, ds.GetBookmark());
                layout._repeatedGroupFooters.Add(repeatedFooter);
                ds.SetBookmark(bkmkTemp);
            }

            // start new page if there is not enough room for this group
            if (layout._currY > layout._pageTop && GetSpaceNeeded() > layout.GetSpaceLeft()) {
                layout.NewPage(1, true);
            }

            // done if canceled (e.g. pages per group limit reached)
            if (_ownerReport.Cancel)
                return;

            // prepare to render this group
            ClearLastFieldValues();

            // render header section
            _countingPages = true;
            Section s = GetHeaderSection(false);
            if (s != null) s.Render(false, this);
            if (_ownerReport.Cancel) return;

            // was rendered with RepeatSection set?
            rg._repeat = s != null && s.Repeat;

            // calculate footer section without rendering (only measure height)
            Section sfoot = GetFooterSection(false);
            // The footer is calculated before the details, without rendering, so it exists for
            // measurement while details print.
            if (sfoot != null)
                sfoot.Calculate();
            if (_ownerReport.Cancel) return;

            // find next group on report (with a header or footer)
            int iGrp;
            Group next = null;
            for (iGrp = _index + 1; iGrp < _ownerReport._groups.Count; iGrp++) 
            {
                next = (Group)_ownerReport._groups[iGrp];
                if (next.GetHeaderSection() != null || next.GetFooterSection() != null)
                    break;
                else
                    next = null;
            }

            // render child groups or detail records
            bool preview = false;
            if (next != null)
            {
                while (!ds.EOF()) 
                {
                    next.Render();
                    if (_ownerReport.Cancel) return;

                    // we're done with this group if we're at the end of recs or the end of page
                    if (ds.EOF() || layout.IsGroupBreak())
                        break;
                }
            }
            else
            {
                Section sDetail = _ownerReport.Sections.Detail;

                int currentRecord = 0;
                int recordsPerPage = _ownerReport.RecordsPerPage;

                bool firstTime = true;
                // Detail loop: a new page is started every RecordsPerPage records; the first
                // record never triggers one.
                do 
                {
                    if (!firstTime && currentRecord == recordsPerPage)
                    {
                        layout.NewPage();
                        currentRecord = 0;
                    }

                    firstTime = false;

                    sDetail.Render();
                    if (_ownerReport.Cancel)
                        return;

                    currentRecord++;
                    ds.MoveNext();

                    _ownerReport.GenerateProgressEvent();

                }
                while (!_ownerReport.Cancel && !ds.EOF() && !layout.IsGroupBreak());

                // Pads the last page with empty detail sections up to RecordsPerPage, rendered
                // with the bookmark moved past the end, e.g. 7 records at 5 per page draws 3
                // blanks.
                if (currentRecord != 0 || firstTime)
                {
                    if (currentRecord <= recordsPerPage)
                    {
                        int bkmkTemp = ds.GetBookmark();
                        ds.SetBookmark(Int32.MaxValue);
                        for (int i = currentRecord; i < recordsPerPage; i++)
                        {
                            if (_ownerReport.Cancel)
                                break;

                            sDetail.Render();
                        }
                        ds.SetBookmark(bkmkTemp);

                        preview = true;
                    }
                }
            }

            // The repeating footer is popped before the real footer renders, so it is not also
            // drawn as a repeat.
            if (repeatedFooter != null)
                layout._repeatedGroupFooters.RemoveAt(layout._repeatedGroupFooters.Count - 1);

            // render footer section (move cursor back to last record in group
            sFooter = GetFooterSection(false);
            if (sFooter != null) 
            {
                int bkmkTemp = ds.GetBookmark();
                ds.MovePrevious();

                // Bottom alignment reserves room for this footer plus every repeated footer still
                // marked to print.
                if (layout.GetSectionPrintAtPageBottom(sFooter))
                {
                    double genHeight = sFooter.GetHeightCG();
                    for (int i = 0; i < layout._repeatedGroupFooters.Count; i++)
                    {
                        if (layout._repeatedGroupFooters[i].Print)
                            genHeight += layout._repeatedGroupFooters[i].RenderHeight;
                    }

                    double val = layout.AlignToBottom(genHeight);

                    if (sFooter.Repeat)
                    {
                        layout._currY = val;
                        sFooter.Render();
                    }
                    else
                    {
                        // A non-repeating footer that no longer fits above the bottom position
                        // moves to a new page, and the position is worked out again there.
                        if (layout._currY > val)
                            layout.NewPage();

                        genHeight = sFooter.GetHeightCG();
                        for (int i = 0; i < layout._repeatedGroupFooters.Count; i++)
                        {
                            if (layout._repeatedGroupFooters[i].Print)
                                genHeight += layout._repeatedGroupFooters[i].RenderHeight;
                        }

                        layout._currY = layout.AlignToBottom(genHeight);
                        sFooter.Render();
                    }
                }
                else
                    sFooter.Render();
                    
                ds.SetBookmark(bkmkTemp);
            }


            // done if canceled
            if (_ownerReport.Cancel)
                return;

            // remove group from book
            layout._renderGroup.RemoveAt(layout._renderGroup.Count - 1);

            // start a new page after the padded detail records if more records follow
            if (preview && !_ownerReport.Cancel && !ds.EOF())
                layout.NewPage();
            _countingPages = false;
        }

        internal double GetHeight()
        {
            return GetHeight(true);
        }

        /// <summary>
        /// Strips surrounding spaces and one leading '=', e.g. " =Year " becomes "Year". Null or
        /// empty is stored as is.
        /// </summary>
        internal void UpdateExpression()
        {
            _groupByExpr = _groupBy;
            if (_groupBy != null && _groupBy.Length > 0)
            {
                _groupByExpr = _groupBy.Trim();
                if (_groupByExpr.Length > 0 && _groupByExpr[0] == '=')
                {
                    _groupByExpr = _groupByExpr.Substring(1).Trim();
                }
            }
        }

        /// <summary>
        /// Changes the position of this group in the <see cref="C1.TalleRen.GroupCollection"/>.
        /// </summary>
        /// <param name="newIndex">
        /// Zero-based index of this group in the new order.
        /// </param>
        /// <param name="adjustSections">
        /// Determines whether the sections of the moved group should be moved, too.
        /// </param>
        public void Move(int newIndex, bool adjustSections)
        {
            ArrayList groups = _ownerReport._groups;
            int count = groups.Count;
            if (newIndex < 0 || newIndex >= count)
                throw new ArgumentException(FenleVel.Localization.Strings.TalleRenStrings.InvalidNewIndexForGroup);

            int curIndex = groups.IndexOf(this);
            if (curIndex < 0)
                throw new ArgumentException(FenleVel.Localization.Strings.TalleRenStrings.InvalidCurrentIndexForGroup);

            if (curIndex == newIndex)
                // No need to move
                return;

            // The group list changes first; section indexes below are computed from the old and
            // new group positions.
            groups.RemoveAt(curIndex);
            groups.Insert(newIndex, this);

            if (adjustSections)
            {
                // Move the sections, too.
                ArrayList sections = _ownerReport._sections;
                int curHeaderSectionIndex = 5 + 2 * curIndex;
                int newHeaderSectionIndex = 5 + 2 * newIndex;

                Section sSection = (Section)sections[curHeaderSectionIndex];
                Section fSection = (Section)sections[curHeaderSectionIndex + 1];
                // Header and footer are removed, then inserted footer first and header second at
                // the same index, so the header ends before its footer.
                sections.Remove(sSection);
                sections.Remove(fSection);
                sections.Insert(newHeaderSectionIndex, fSection);
                sections.Insert(newHeaderSectionIndex, sSection);

                // Adjust field sections.
                ArrayList fields = _ownerReport._fields;
                for (int i = 0; i < fields.Count; i++)
                {
                    Field field = (Field)fields[i];
                    // Each field is remapped by finding where its old section now sits, using the
                    // section's stored _index as the old position.
                    for (int j = 0; j < sections.Count; j++)
                    {
                        if (((Section)sections[j])._index == (int)field._section)
                        {
                            field._section = (SectionTypeEnum)j;
                            break;
                        }
                    }
                }
            }

            _ownerReport.Normalize();
            OnPropertyChanged();
        }

        #region ** Public properties and methods

        /// <summary>
        /// Gets or sets a <see cref="string"/> value containing the name of the group.
        /// </summary>
        /// <remarks>
        /// This property is used in the <see cref="C1.TalleRen.GroupCollection.Remove(string)"/> method and the
        /// <see cref="C1.TalleRen.GroupCollection.Contains(string)"/> method of the
        /// <see cref="C1.TalleRen.GroupCollection"/> class to identify the group.
        /// </remarks>
        [
        DefaultValue(null),
        MergableProperty(false),
        ParenthesizePropertyName(true)
        ]
        public string Name
        {
            get { return _name; }
            set
            {
                if (_name == value)
                    return;

               _name = value;
               OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the data field upon which this group is based.
        /// </summary>
        [
        DefaultValue("")
        ]
        [Editor("C1.TalleRen.Design.TextFieldEditor, C1.TalleRen.4.Design, Version=4.5.20212.513", typeof(UITypeEditor))]
        public string GroupBy
		{
            get { return _groupBy; }
            set
            {
                if (_groupBy == value)
                    return;

                _groupBy = value;
                UpdateExpression();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the order in which the data in this group should be sorted.
        /// </summary>
		/// <value>One of the <see cref="C1.TalleRen.SortEnum"/> values.
		/// The default value is <see cref="C1.TalleRen.SortEnum.NoSort"/>, which means that the data is already sorted and does not
        /// need further processing.</value>
        [
        DefaultValue(SortEnum.NoSort)
        ]
        public SortEnum Sort
        {
            get { return _sort; }
            set
            {
                if (_sort == value)
                    return;

                _sort = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the how data in this group should be handled when there's a page break.
        /// </summary>
		/// <value>
		/// A value indicating whether data from this group should be kept together or split at page
        /// breaks.  The property can be set to <see cref="C1.TalleRen.KeepTogetherEnum.KeepNothing"/> to
        /// indicate that a group can be split at page breaks, or to
        /// <see cref="C1.TalleRen.KeepTogetherEnum.KeepWholeGroup"/> to
        /// indicate that the group should be kept together on a page if it fits on a page.
        /// </value>
        [
        DefaultValue(KeepTogetherEnum.KeepNothing)
        ]
        public KeepTogetherEnum KeepTogether
        {
            get { return _keepTogether; }
            set
            {
                if (_keepTogether == value)
                    return;

                _keepTogether = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets the header section of the group.
        /// </summary>
        /// <value>
		/// A <see cref="C1.TalleRen.Section"/> value representing the header section of the group.
		/// </value>
        public Section SectionHeader 
        {
            get { return GetHeaderSection(false); }
        }

        /// <summary>
        /// Gets the footer section of the group.
        /// </summary>
        /// <value>
		/// A <see cref="C1.TalleRen.Section"/> value representing the footer section of the group.
		/// </value>
        public Section SectionFooter
        {
            get { return GetFooterSection(false); }
        }

        /// <summary>
        /// Gets or sets the Tag of the Group.
        /// </summary>
        [
        DefaultValue(null),
        TypeConverter(typeof(System.ComponentModel.StringConverter))
        ]
        public object Tag
        {
            get { return _tag; }
            set
            {
                if (_tag == value)
                    return;

                _tag = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets a reference to the report that owns this group.
        /// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public TalleRen ParentReport 
		{ 
			get { return _ownerReport; } 
		}

		#endregion
	}

    internal class RenderGroup
    {
        internal Group _group;
        internal int _bkmk;
        internal object _value;
        internal bool _repeat;

        internal RenderGroup(Group group, int bkmk, object groupBy)
        {
            _group = group;
            _bkmk = bkmk;
            _value = groupBy;
            _repeat = false;
            if (_value == null)
                _value = String.Empty;
        }
    }

    internal class RepeatedGroupFooter
    {
        public RenderGroup RenderGroup;
        public Section Section;
        public int Bookmark;
        public double RenderHeight;
        public bool Print;

        internal RepeatedGroupFooter(RenderGroup renderGroup, Section section, int bookmark)
        {
            this.RenderGroup = renderGroup;
            this.Section = section;
            this.Bookmark = bookmark;
            this.RenderHeight = this.Section.GetHeightCG();
            this.Print = false;
        }
    }
}
