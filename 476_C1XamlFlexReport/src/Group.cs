#if WINFORMS
using C1.Win.BeldaTor;
using C1.Win.BeldaTor.Serialization;
#else
using C1.Xaml.Document;
using C1.Xaml.Document.Serialization;
#endif
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using G = System.Collections.Generic;
#if WINFORMS
using C1.Win.FlexReport.ScriptEngine;
using C1.Win.FlexReport;
#else
using C1.Xaml.FlexReport.ScriptEngine;
using C1.Xaml;
using C1.Xaml.FlexReport;
#endif

#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
#if !WINFORMS // 371's GroupPageInfo.cs
    internal class GroupPageInfo
    {
        // Fragments rendered for the current group
        public Group Group;
        /// <summary>
        /// The enclosing group's level, or null at the outermost level.
        /// </summary>
        public GroupPageInfo Parent;
        public RenderAreaFragment FirstFragment;
        public RenderAreaFragment LastFragment;

        /// <summary>
        /// Walks from this level up through its parents and returns null if no level renders the
        /// given group.
        /// </summary>
        public GroupPageInfo FindGroupPageInfo(Group group)
        {
            GroupPageInfo gpi = this;
            while (gpi != null && gpi.Group != group)
                gpi = gpi.Parent;
            return gpi;
        }

        public GroupPageInfo FindGroupPageInfo(string groupName)
        {
            GroupPageInfo gpi = this;
            // Group names are compared case-insensitively.
            while (gpi != null && string.Compare(gpi.Group.Name, groupName, true) != 0)
                gpi = gpi.Parent;
            return gpi;
        }

        public int GetPageNo(RenderFragment renderFragment)
        {
            // The page number within the group is 1-based, so a fragment on page index 7 of a
            // group starting at page index 5 reports page 3.
            return renderFragment.Page.PageIndex - FirstFragment.Page.PageIndex + 1;
        }

        public int GetPageCount(RenderFragment renderFragment)
        {
            // The count includes both end pages, so a group spanning page indexes 5 through 8
            // reports 4 pages.
            return LastFragment.Page.PageIndex - FirstFragment.Page.PageIndex + 1;
        }
    }
#endif

    public class Group : ReportObject, IScriptContextProvider
    {
        // Defaults
        const SortEnum c_DefSort = SortEnum.NoSort;
        const KeepTogetherEnum c_DefKeepTogether = KeepTogetherEnum.KeepNothing;


        /// <summary>
        /// One table is shared by all groups; it maps each saved element name to its write and read
        /// handlers.
        /// </summary>
        static readonly PropsTable s_PropsTable = new PropsTable();
        class PropsTable : PropsTable<Group>
        {
            const string c_GroupBy = "GroupBy";
            const string c_Sort = "Sort";
            const string c_KeepTogether = "KeepTogether";
            const string c_OutlineLabel = "OutlineLabel";
            const string c_OutlineParent = "OutlineParent";
            const string c_SortExpression = "SortExpression";
            public PropsTable()
            {
                RegisterProp
                (c_GroupBy
                    , (w, o) =>
                    {
                        w.WriteIfNotNullOrEmpty(c_GroupBy, o._groupBy);
                    }
                    , (r, o) =>
                    {
                        o._groupBy = r.ReadString();
                    }
                )
                ;
                RegisterProp
                (c_Sort
                    , (w, o) =>
                    {
                        // The default is passed so the writer can tell which value is the default;
                        // on load, an absent element leaves the field as it was.
                        w.WriteEnum(c_Sort, o._sort, c_DefSort);
                    }
                    , (r, o) =>
                    {
                        o._sort = r.ReadEnum<SortEnum>();
                    }
                )
                ;
                RegisterProp
                (c_KeepTogether
                    , (w, o) =>
                    {
                        w.WriteEnum(c_KeepTogether, o._keepTogether, c_DefKeepTogether);
                    }
                    , (r, o) =>
                    {
                        o._keepTogether = r.ReadEnum<KeepTogetherEnum>();
                    }
                )
                ;
                RegisterProp
                (c_OutlineLabel
                    , (w, o) =>
                    {
                        // The label is only written when it has something worth saving.
                        if (o._outlineLabel.ShouldSerialize())
                            w.WriteObject(c_OutlineLabel, o._outlineLabel, false, false, false);
                    }
                    , (r, o) =>
                    {
                        // The label is read into the instance created by the constructor, keeping
                        // its Owner link.
                        r.ReadObject(o._outlineLabel);
                    }
                )
                ;
                RegisterProp
                (c_OutlineParent
                    , (w, o) =>
                    {
                        w.WriteIfNotNullOrEmpty(c_OutlineParent, o._outlineParent);
                    }
                    , (r, o) =>
                    {
                        o._outlineParent = r.ReadString();
                    }
                )
                ;
                RegisterProp
                (c_SortExpression
                    , (w, o) =>
                    {
                        w.WriteIfNotNullOrEmpty(c_SortExpression, o._sortExpression);
                    }
                    , (r, o) =>
                    {
                        o._sortExpression = r.ReadString();
                    }
                )
                ;
            }
        }

        internal override IC1PropsTable GetPropsTable() { return s_PropsTable; }


        BraneLia _owner;
        string _groupBy;
        SortEnum _sort;
        KeepTogetherEnum _keepTogether;
        ScriptStringValue _outlineLabel;
        string _outlineParent;
        string _sortExpression;

        public Group()
        {
            // Init propery values here
            _outlineLabel = new ScriptStringValue() { Owner = this };
        }

        internal void BeforeRender()
        {
            // The label is deinitialized both before and after rendering, so no evaluated state
            // survives between renders.
            _outlineLabel.Deinit();
        }

        internal void AfterRender()
        {
            _outlineLabel.Deinit();
        }

        internal void ResetState()
        {
            // Clears the label's current value without touching its definition.
            _outlineLabel.ResetValue();
        }

        public override void AssignFrom(ReportObject source, bool assignName)
        {
            base.AssignFrom(source, assignName);
            Group group = source as Group;
            if (group != null)
            {
                _groupBy = group._groupBy;
                _sort = group._sort;
                _keepTogether = group._keepTogether;
                // The label is copied into the existing instance rather than shared, so it stays
                // owned by this group.
                _outlineLabel.AssignFrom(group._outlineLabel);
                _outlineParent = group._outlineParent;
                _sortExpression = group._sortExpression;
            }
        }

        /// <summary>
        /// Gets or sets the field to group by.
        /// </summary>
        [System.ComponentModel.DefaultValue("")]
        public string GroupBy
        {
            get { return _groupBy; }
            set
            {
                // Change notifications are raised only when the value actually differs.
                if (_groupBy!=value)
                {
                    _groupBy = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether grouped data should be sorted.
        /// </summary>
        [System.ComponentModel.DefaultValue(SortEnum.NoSort)]
        public SortEnum Sort
        {
            get { return _sort; }
            set
            {
                if (_sort != value)
                {
                    _sort = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the field or expression to sort grouped data by.
        /// </summary>
        public string SortExpression
        {
            get { return _sortExpression; }
            set
            {
                if (_sortExpression != value)
                {
                    _sortExpression = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether each page should contain all or part of the Group content.
        /// </summary>
        [System.ComponentModel.DefaultValue(KeepTogetherEnum.KeepNothing)]
        public KeepTogetherEnum KeepTogether
        {
            get { return _keepTogether; }
            set
            {
                if (_keepTogether != value)
                {
                    _keepTogether = value;
                    OnPropertyChanged();
                }
            }
        }

        public override BraneLia ParentReport
        {
            get { return _owner; }
            internal set { _owner = value; }
        }

        public Section SectionHeader
        {
            get
            {
                if (_owner == null)
                    return null;
                // Sections are laid out as five leading sections followed by one header/footer
                // pair per group, so group 0 uses section 5 and group 2 uses section 9.
                int index = 5 + 2 * _owner.Groups.IndexOf(this);
                // If the sections list is shorter than the groups imply, this returns null rather
                // than throwing.
                if (index >= _owner.Sections.Count)
                    return null;
                return _owner.Sections[index];
            }
        }

        public Section SectionFooter
        {
            get
            {
                if (_owner == null)
                    return null;
                // The footer is the header's neighbour, so group 2 uses section 10.
                int index = 5 + 2 * _owner.Groups.IndexOf(this) + 1;
                if (index >= _owner.Sections.Count)
                    return null;
                return _owner.Sections[index];
            }
        }

        /// <summary>
        /// Gets or sets a display label for the group header in the Acrobat bookmarks panel.
        /// </summary>
        public ScriptStringValue OutlineLabel
        {
            get { return _outlineLabel; }
            set
            {
                // The label object is never replaced; the value is copied into it, and a change is
                // raised only when SetProp reports one.
                if (_outlineLabel.SetProp(value))
                    OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the name of the parent group for this group.
        /// </summary>
        public string OutlineParent
        {
            get { return _outlineParent; }
            set
            {
                if (_outlineParent != value)
                {
                    _outlineParent = value;
                    OnPropertyChanged();
                }
            }
        }

        ReportScriptContextBase IScriptContextProvider.ScriptContext
        {
            // Only valid once the group belongs to a report; with no ParentReport this
            // dereferences null.
            get { return ParentReport.ScriptContext; }
        }

        void IScriptContextProvider.OnChanged(object sender)
        {
            // Changes reported by script values such as the label surface as property changes of
            // the group.
            OnPropertyChanged();
        }
    }
}
