// Written from its callers: the report's section and group collections, the subsections a section is made of,
// the fields of a section, and the legacy all-purpose Field; no file of this part declares them. Only the members
// the callers use.
using System;
using System.Collections.Generic;
using System.Linq;
#if WINFORMS
using C1.Win.BeldaTor;
using C1.Win.BeldaTor.Serialization;
using C1.Win.FlexReport.Rendering;
using C1.Win.Interop;
using Point = C1.Win.Interop.Point;
using Size = C1.Win.Interop.Size;
using Rect = C1.Win.Interop.Rect;
#else
using C1.Xaml.Document;
using C1.Xaml.Document.Serialization;
using C1.Xaml.FlexReport.Rendering;
using Windows.Foundation;
#endif

#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
    /// <summary>
    /// The sections of a report, indexed by <see cref="SectionTypeEnum"/>: the detail, report header and footer,
    /// page header and footer, then a header and a footer for each group.
    /// </summary>
    public class SectionCollection : ReportObjectList<Section>
    {
        private readonly BraneLia _owner;

        internal SectionCollection(BraneLia owner)
        {
            _owner = owner;
        }

        /// <summary>Gets the report.</summary>
        public override BraneLia Report
        {
            get { return _owner; }
        }

        /// <summary>Gets the section of a type.</summary>
        public Section this[SectionTypeEnum type]
        {
            get { return this[(int)type]; }
        }

        /// <summary>Gets the detail section.</summary>
        public Section Detail { get { return this[SectionTypeEnum.Detail]; } }
        /// <summary>Gets the report header.</summary>
        public Section Header { get { return this[SectionTypeEnum.Header]; } }
        /// <summary>Gets the report footer.</summary>
        public Section Footer { get { return this[SectionTypeEnum.Footer]; } }
        /// <summary>Gets the page header.</summary>
        public Section PageHeader { get { return this[SectionTypeEnum.PageHeader]; } }
        /// <summary>Gets the page footer.</summary>
        public Section PageFooter { get { return this[SectionTypeEnum.PageFooter]; } }

        internal override void AddInt(Section item)
        {
            item.ParentReport = _owner;
            Items.Add(item);
        }

        internal override void RemoveAtInt(int index)
        {
            Items[index].ParentReport = null;
            Items.RemoveAt(index);
        }

        internal override void ClearInt()
        {
            foreach (var s in Items)
                s.ParentReport = null;
            Items.Clear();
        }

        internal override void SerializeAdd(object obj)
        {
            var section = (Section)obj;
            section.ParentReport = _owner;
            Items.Add(section);
        }

        internal void Add(Section section)
        {
            AddInt(section);
        }

        internal void Clear()
        {
            ClearInt();
        }

        /// <summary>
        /// Makes the list hold the five fixed sections and one header and footer per group, each with its type,
        /// creating those that a loaded definition lacks and dropping those of groups that no longer exist.
        /// </summary>
        internal void Normalize(int groupCount)
        {
            int count = 5 + 2 * groupCount;
            while (Items.Count > count)
                RemoveAtInt(Items.Count - 1);
            for (int i = 0; i < count; i++)
            {
                var type = (SectionTypeEnum)i;
                if (i < Items.Count)
                {
                    Items[i].Type = type;
                    continue;
                }
                AddInt(new Section(_owner, type, DefaultName(type), type < SectionTypeEnum.GroupHeader1));
            }
        }

        private static string DefaultName(SectionTypeEnum type)
        {
            if (type < SectionTypeEnum.GroupHeader1)
                return type.ToString();
            int group = ((int)type - 5) / 2;
            return ((int)type % 2 == 1 ? "GroupHeader" : "GroupFooter") + group;
        }

    }

    /// <summary>The report's groups, in nesting order.</summary>
    public class GroupCollection : ReportObjectNamedList<Group>
    {
        private readonly BraneLia _owner;

        internal GroupCollection(BraneLia owner)
        {
            _owner = owner;
        }

        /// <summary>Gets the report.</summary>
        public override BraneLia Report
        {
            get { return _owner; }
        }

        internal override void AddInt(Group item)
        {
            item.ParentReport = _owner;
            Items.Add(item);
        }

        internal override void RemoveAtInt(int index)
        {
            Items[index].ParentReport = null;
            Items.RemoveAt(index);
        }

        internal override void ClearInt()
        {
            foreach (var g in Items)
                g.ParentReport = null;
            Items.Clear();
        }

        internal override void MoveInt(int index, int newIndex)
        {
            MoveItemsForGroups(index, newIndex);
        }

        /// <summary>Adds a group (its header and footer sections come from <see cref="SectionCollection.Normalize"/>).</summary>
        public void Add(Group group)
        {
            InternalAdd(group);
            _owner.Sections.Normalize(Count);
        }

        /// <summary>Removes the group at an index.</summary>
        public void RemoveAt(int index)
        {
            InternalRemoveAt(index);
            _owner.Sections.Normalize(Count);
        }

        /// <summary>The grouping of the report's data: one level a group, by its expression and sort.</summary>
        internal GroupDefList GetGroupDefList()
        {
            var defs = new GroupDefList();
            foreach (var group in Items)
            {
                defs.Add(new GroupDef
                {
                    Source = group,
                    GroupName = group.Name,
                    Expression = group.GroupBy,
                    Sorting = group.Sort,
                    SortExpression = string.IsNullOrEmpty(group.SortExpression) ? group.GroupBy : group.SortExpression,
                });
            }
            return defs;
        }

    }

    /// <summary>The subsections of a section (a section has at least one).</summary>
    public class SubSectionCollection : ReportObjectList<SubSection>
    {
        private readonly Section _owner;

        internal SubSectionCollection(Section owner)
        {
            _owner = owner;
        }

        /// <summary>Gets the section.</summary>
        public Section Owner
        {
            get { return _owner; }
        }

        /// <summary>Gets the report.</summary>
        public override BraneLia Report
        {
            get { return _owner.ParentReport; }
        }

        internal override void AddInt(SubSection item)
        {
            item.ParentSection = _owner;
            Items.Add(item);
        }

        internal override void RemoveAtInt(int index)
        {
            Items[index].ParentSection = null;
            Items.RemoveAt(index);
        }

        internal override void ClearInt()
        {
            foreach (var s in Items)
                s.ParentSection = null;
            Items.Clear();
        }

        internal override void MoveInt(int index, int newIndex)
        {
            MoveItem(index, newIndex);
        }

        /// <summary>Adds a subsection.</summary>
        public void Add(SubSection subSection)
        {
            InternalAdd(subSection);
        }
#if WINFORMS

        /// <summary>A name no subsection of the collection has ("SubSection1", "SubSection2", ...; 371's legacy import names the first one so).</summary>
        internal string GetUniqueName()
        {
            for (int n = 1; ; n++)
            {
                string name = "SubSection" + n;
                bool used = false;
                foreach (var s in Items)
                    if (string.Equals(s.Name, name, System.StringComparison.OrdinalIgnoreCase))
                        used = true;
                if (!used)
                    return name;
            }
        }
#endif

    }

    /// <summary>
    /// A horizontal band of a section: the fields placed in it are laid out, grown and shrunk together, and the
    /// band becomes one brick of the section's brick.
    /// </summary>
    public class SubSection : VisualReportObject
    {
        private const double c_DefHeight = 0d;
        private const bool c_DefVisible = true;

        private Section _section;
#if WINFORMS
        // 371's legacy import sets the first subsection's height, split behavior and auto height from the section's
        internal double _height = c_DefHeight;
        internal SplitBehavior _splitBehavior;
        internal AutoSizeBehavior _autoHeight;
#else
        private double _height = c_DefHeight;
#endif
        private bool _visible = c_DefVisible;
        private bool _printAtPageBottom;
        private double _renderHeight;

        /// <summary>Gets the section the subsection belongs to.</summary>
        public Section ParentSection
        {
            get { return _section; }
            internal set { _section = value; }
        }

        /// <summary>Gets the report.</summary>
        public override BraneLia ParentReport
        {
            get { return _section == null ? null : _section.ParentReport; }
            internal set { }
        }

        /// <summary>Gets or sets the height in twips.</summary>
        public double Height
        {
            get { return _height; }
            set
            {
                if (value == _height)
                    return;
                _height = Math.Max(0, value);
                OnPropertyChanged();
            }
        }

        /// <summary>Gets or sets whether the subsection prints.</summary>
        public bool Visible
        {
            get { return _visible; }
            set
            {
                if (value == _visible)
                    return;
                _visible = value;
                OnPropertyChanged();
            }
        }

        /// <summary>Gets or sets whether the subsection prints at the bottom of the page.</summary>
        public bool PrintAtPageBottom
        {
            get { return _printAtPageBottom; }
            set
            {
                if (value == _printAtPageBottom)
                    return;
                _printAtPageBottom = value;
                OnPropertyChanged();
            }
        }

        /// <summary>Gets the height the subsection takes in the rendered report (after its fields grew or shrank).</summary>
        public double RenderHeight
        {
            get { return _renderHeight; }
        }

        private int Index
        {
            get { return _section == null ? -1 : _section.SubSections.IndexOf(this); }
        }

#if WINFORMS
        // 371's sections prepare their subsections for a render; a subsection prepares its fields (their style caches)
        internal override void BeforeRender()
        {
            base.BeforeRender();
            foreach (var f in GetFields())
                f.BeforeRender();
        }

        internal override void AfterRender()
        {
            base.AfterRender();
            foreach (var f in GetFields())
                f.AfterRender();
        }

#endif
        /// <summary>The visible fields placed in this subsection, in z-order.</summary>
        internal IEnumerable<FieldBase> GetFields()
        {
            BraneLia report = ParentReport;
            if (report == null)
                yield break;
            int index = Index;
            foreach (FieldBase f in report.FieldList)
                if (f.Section == _section.Type && f.SubSectionIndex == index)
                    yield return f;
        }

        internal void ResetState()
        {
            OutlineLabel.ResetValue();
            Bookmark.ResetValue();
        }

        /// <summary>
        /// Measures the fields and places them: a field that grew or shrank moves the fields below it (those
        /// starting at or under its bottom) by the same amount, and the subsection's height changes by the
        /// largest such move.
        /// </summary>
        internal void CalculateSize()
        {
            var fields = GetFields().Where(f => f.Visible).OrderBy(f => f.Top).ToList();
            foreach (var f in fields)
                f.CalculateSize();
            double growth = 0;
            var moved = new List<KeyValuePair<double, double>>(); // original bottom, change of the bottom
            foreach (var f in fields)
            {
                double shift = 0;
                foreach (var m in moved)
                    if (m.Key <= f.Top + 0.5)
                        shift = Math.Max(shift, m.Value);
                f.m_RenderBounds.X = f.Left;
                f.m_RenderBounds.Y = f.Top + shift;
                double delta = shift + f.m_RenderBounds.Height - f.Height;
                moved.Add(new KeyValuePair<double, double>(f.Top + f.Height, delta));
                growth = Math.Max(growth, delta);
            }
            _renderHeight = Math.Max(0, _height + growth);
        }

        /// <summary>Builds the subsection's brick with the bricks of its fields.</summary>
        internal SubSectionBrick BuildBrick(SectionBrick sectionBrick)
        {
            var result = new SubSectionBrick(this);
            result.RenderObject = new RenderArea();
            result.RenderFragment = new RenderAreaFragment(result.RenderObject);
            sectionBrick.RenderObject.ChildObjects.Add(result.RenderObject);
            sectionBrick.RenderFragment.ChildFragments.Add(result.RenderFragment);
            result.RenderObject.BordersSplitVertMode = BordersSplitVertMode;
            result.RenderObject.BordersSplitHorzMode = BordersSplitHorzMode;
            result.SetBorder(Border);
            result.SplitBehavior = _section.SplitBehavior;
            result.GrowShrinkMode = ParentReport.GrowShrinkMode;
            result.PrintAtPageBottom = _printAtPageBottom;
            foreach (var f in GetFields())
            {
                if (!f.Visible)
                    continue;
                var fb = f.BuildBrick(result);
                result.Fields.Add(fb);
            }
            result.Bounds = new Rect(0, 0, ParentReport.Layout.Width, _renderHeight);
            result.Outline = OutlineInfo.Build(OutlineLabel, Name, OutlineParent);
            result.RenderObject.Bookmark = Bookmark.Value;
            return result;
        }

        internal void RefreshBrick(SubSectionBrick brick)
        {
            if (m_StyleCache.Style == null)
            {
                var key = new StyleKey { Border = Border, Background = Background };
                m_StyleCache.BuildStyle(key);
            }
            brick.RenderObject.Style.Parents = m_StyleCache.Style;
            foreach (var fb in brick.Fields)
            {
                if (fb.Field != null)
                    fb.Field.RefreshBrick(fb);
            }
            brick.SubSection = null;
        }

        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        /// <summary>Copies another subsection.</summary>
        public override void AssignFrom(ReportObject source, bool assignName)
        {
            base.AssignFrom(source, assignName);
            var s = source as SubSection;
            if (s != null)
            {
                _height = s._height;
                _visible = s._visible;
                _printAtPageBottom = s._printAtPageBottom;
            }
        }

        private static readonly PropsTable<SubSection> s_PropsTable = new SubSectionPropsTable();

        private class SubSectionPropsTable : PropsTable<SubSection>
        {
            public SubSectionPropsTable()
            {
                RegisterProp("Height", (w, o) => w.WriteDouble("Height", o._height, c_DefHeight), (r, o) => o._height = r.ReadDouble());
                RegisterProp("Visible", (w, o) => w.WriteBool("Visible", o._visible, c_DefVisible), (r, o) => o._visible = r.ReadBool());
                RegisterProp("PrintAtPageBottom", (w, o) => w.WriteBool("PrintAtPageBottom", o._printAtPageBottom, false), (r, o) => o._printAtPageBottom = r.ReadBool());
            }
        }
    }

    /// <summary>
    /// The fields of one section: the fields of the report's field list that carry the section's type; a field
    /// added here takes the section's type.
    /// </summary>
    internal class SectionFields : VirtualFieldCollection
    {
        private readonly Section _owner;

        internal SectionFields(Section owner)
        {
            _owner = owner;
        }

        public override BraneLia Report
        {
            get { return _owner.ParentReport; }
        }

        internal override bool IsFieldBelongsToCollection(FieldBase field)
        {
            return field.Section == _owner.Type;
        }

        internal override void AddInt(FieldBase field)
        {
            field.Section = _owner.Type;
            base.AddInt(field);
        }
    }
}

#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
    /// <summary>
    /// The legacy all-purpose field (added by <see cref="FieldCollection"/>'s obsolete Add): a text field whose
    /// value is recalculated each time its section is laid out.
    /// </summary>
    public class Field : TextField
    {
        /// <summary>Gets or sets the report the field shows as a subreport.</summary>
        public BraneLia Subreport { get; set; }

        internal void CalculateValue(bool updateRunningValue)
        {
            Text.ResetValue();
        }
    }
}
