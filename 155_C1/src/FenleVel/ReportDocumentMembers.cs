// In no part: members of the document's classes that the RDL report side calls and 015's classes lack, written
// from their callers: C1Page.ID (155's FendaRioReport and FendaRioPrintDocument key their per-page header and
// footer records by it) and RenderTable's split settings (155's Tablix renderer: RowsSplitBehavior,
// ColsSplitBehavior, SuppressReresolvingHorz).
using System.ComponentModel;
using System.Threading;

namespace C1.FenleVel
{
    public partial class C1Page
    {
        private static long s_lastId;
        private long _id;

        /// <summary>A number no other page of the process has, given on first use.</summary>
        [Browsable(false)]
        public long ID
        {
            get
            {
                if (_id == 0)
                    _id = Interlocked.Increment(ref s_lastId);
                return _id;
            }
        }
    }

    public partial class RenderTable
    {
        private SplitBehaviorEnum _rowsSplitBehavior = SplitBehaviorEnum.SplitIfNeeded;
        private SplitBehaviorEnum _colsSplitBehavior = SplitBehaviorEnum.SplitIfNeeded;
        private bool _suppressReresolvingHorz;

        /// <summary>How the table's rows split between pages where a row gives no rule of its own.</summary>
        [DefaultValue(SplitBehaviorEnum.SplitIfNeeded)]
        public SplitBehaviorEnum RowsSplitBehavior
        {
            get { return _rowsSplitBehavior; }
            set { _rowsSplitBehavior = value; }
        }

        /// <summary>How the table's columns split between pages where a column gives no rule of its own.</summary>
        [DefaultValue(SplitBehaviorEnum.SplitIfNeeded)]
        public SplitBehaviorEnum ColsSplitBehavior
        {
            get { return _colsSplitBehavior; }
            set { _colsSplitBehavior = value; }
        }

        /// <summary>Whether the table's widths, once resolved, are kept when it is resolved again (the RDL tablix
        /// sizes its columns once).</summary>
        [DefaultValue(false)]
        public bool SuppressReresolvingHorz
        {
            get { return _suppressReresolvingHorz; }
            set { _suppressReresolvingHorz = value; }
        }
    }
}
