/*
 * Gives expressions access to report item values through links that calculate lazily. A link
 * computes its item's value with the item's Calculate and the link's ReportContext on the first
 * Value read, caches it, and keeps it until ResetValue. ReportItemLinks holds links in insertion
 * order, finds a link by its item and clears every cached value at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.FendaRio.Rdl2008.Scripting;

namespace C1.FendaRio.Rdl2008.Scripting
{
    /// <summary>
    /// Base class for report item links
    /// </summary>
    internal abstract class ReportItemLinkBase : ReportItemBase
    {
        #region abstract

        internal abstract string Name { get; }

        /// <summary>
        /// Returns the linked report item.
        /// </summary>
        internal abstract IValueReportItem Item { get; }

        internal abstract bool ValueCalculated { get; }

        internal abstract void Calculate();

        internal abstract void ResetValue();
        #endregion

        /// <summary>
        /// Context passed to the item's Calculate; it needs to be set before Value is first read.
        /// </summary>
        ReportContextBase _reportContext;

        internal ReportContextBase ReportContext
        {
            get { return _reportContext; }
            set { _reportContext = value; }
        }

        bool _crosstab;

        internal bool Crosstab
        {
            get { return _crosstab; }
            set { _crosstab = value; }
        }
    }

    /// <summary>
    /// ReportItem link for expressions
    /// </summary>
    internal class ReportItemLink : ReportItemLinkBase
    {
        IValueReportItem _item;
        bool _valueCalculated;
        object _value;

        #region construction/init
        internal ReportItemLink(IValueReportItem item)
        {
            _item = item;
        }
        #endregion

        #region abstract override
        internal override IValueReportItem Item
        {
            get { return _item; }
        }

        internal override bool ValueCalculated
        {
            get { return _valueCalculated; }
        }

        internal override string Name
        {
            get { return _item.Name; }
        }

        /// <summary>
        /// Calculates at most once between resets; a null result is still cached because the flag,
        /// not the value, marks completion.
        /// </summary>
        internal override void Calculate()
        {
            if (_valueCalculated)
                return;

            _item.Calculate(ReportContext, out _value);
            _valueCalculated = true;
        }

        /// <summary>
        /// Clearing the flag makes the next Value read calculate again.
        /// </summary>
        internal override void ResetValue()
        {
            _valueCalculated = false;
            _value = null;
        }
        #endregion

        /// <summary>
        /// Gets the value of a text box.
        /// </summary>
        public override object Value
        {
            get
            {
                // Each read goes through Calculate, which returns immediately once a value is
                // cached.
                Calculate();
                return _value;
            }
        }

    }

    /// <summary>
    /// Collection of ReportItem links
    /// </summary>
    internal class ReportItemLinks
    {
        List<ReportItemLinkBase> _data = new List<ReportItemLinkBase>();

        /// <summary>
        /// Report items that do not implement IValueReportItem get no link, and null is returned.
        /// </summary>
        public ReportItemLink Add(ReportItem ri)
        {
            var vri = ri as IValueReportItem;
            if (vri == null)
                return null;

            var ril = new ReportItemLink(vri);
            Add(ril);
            return ril;
        }

        public void Add(ReportItemLinkBase ril)
        {
            _data.Add(ril);
        }

        /// <summary>
        /// Linear search by reference; if an item was linked more than once, the earliest link is
        /// returned.
        /// </summary>
        public ReportItemLinkBase FindByItem(IValueReportItem item)
        {
            foreach (var link in _data)
            {
                if (link.Item == item)
                    return link;
            }

            return null;
        }

        public bool Contains(ReportItemLinkBase ril)
        {
            return _data.Contains(ril);
        }

        /// <summary>
        /// Used to invalidate every cached value so each link recalculates on its next read.
        /// </summary>
        public void ResetValues()
        {
            foreach (ReportItemLinkBase link in _data)
            {
                link.ResetValue();
            }
        }

        public int Count
        {
            get { return _data.Count; }
        }

        public ReportItemLinkBase this[int index]
        {
            get { return _data[index]; }
        }
    }
}
