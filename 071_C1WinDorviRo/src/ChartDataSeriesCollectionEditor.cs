/*
 * Design-time editor for a chart's data series that can undo an edit session by snapshot and
 * clears away label styles no longer in use. EditValue saves every series as a string and records
 * each series' data-label style name. It then runs the base editor with the chart's change counter
 * raised and the collection flagged as in the editor. Cancel rebuilds the collection from the
 * snapshot. New series are created by the collection, and their style names are added to the same
 * list so they can be cleaned up too.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;

namespace C1.Win.DorviRo
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ChartDataSeriesCollectionEditor : C1.Win.DorviRoBase.c1CollectionEditor
    {
        private ChartDataSeriesCollection _cdsc = null;
        /// <summary>
        /// Snapshot of each series as saved at the start of EditValue; null means there is nothing
        /// to restore.
        /// </summary>
        private string[] ss = null;
        /// <summary>
        /// Style names in use at the start plus those of series created during the session; set to
        /// null once the cleanup has run.
        /// </summary>
        private System.Collections.Generic.List<string> dataLabelStyleNames;

        public ChartDataSeriesCollectionEditor(Type type)
            : base(type)
        {
        }
        protected override void OnEditObjectChanged(object value)
        {
            if (value != null && value is ChartDataSeriesCollection)
            {
                ((ChartDataSeriesCollection)value).NotifyChanges();
            }
        }
        protected override object CreateInstance(Type type)
        {
            if (type.Equals(typeof(ChartDataSeries)) && m_value != null)
            {
                // Assumes m_value is a ChartDataSeriesCollection whenever it is non-null.
                ChartDataSeries c = ((ChartDataSeriesCollection)m_value).AddNewSeries();
                if (this.dataLabelStyleNames != null)
                    this.dataLabelStyleNames.Add(c.m_dlabel.StyleName);
                // On runtime major version 2 or later, new series start with an empty label.
                if (Environment.Version.Major >= 2)
                    c.Label = "";
                return c;
            }
            return base.CreateInstance(type);
        }
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider,
            object value)
        {
            ss = null;
            if (value is ChartDataSeriesCollection)
            {
                this.dataLabelStyleNames = new System.Collections.Generic.List<string>();
                _cdsc = ((ChartDataSeriesCollection)value);
                // The style context is fetched before editing so that obsolete styles can be
                // removed from it afterwards.
                C1.Util.Styles.StyleContext context1 = ((C1.Win.DorviRoBase.baseChart)_cdsc._parent._chart).m_ctrlStyle.utilStyle().GetContext();
                if (_cdsc.Count > 0)
                {
                    ss = new string[_cdsc.Count];
                    for (int i = 0; i < _cdsc.Count; i++)
                    {
                        ss[i] = _cdsc[i].SaveToString();
                        this.dataLabelStyleNames.Add(_cdsc[i].m_dlabel.StyleName);
                    }
                }
                else
                    ss = new string[0];
                C1.Win.DorviRoBase.baseChart cc = _cdsc._parent._chart;
                // For non-web charts the counter is raised for the length of the base edit and
                // lowered after it, under the same test, so the two calls balance.
                if (!cc.m_isWeb) cc.changing_dt++;
                _cdsc._inCollectionEditor = true;
                object res = base.EditValue(context, provider, value);
                _cdsc._inCollectionEditor = false;
                if (!cc.m_isWeb) cc.changing_dt--;
                // Example: the series start with styles A and B, a series with style C is added
                // and the B series is deleted. The list is A, B, C; removing the names still in
                // use (A and C) leaves B, and only B is removed from the context.
                if (this.dataLabelStyleNames != null)
                {
                    //calculate which styles are obsoleted and then remove them from the style context
                    System.Collections.Generic.List<string> temp = this.dataLabelStyleNames;
                    this.dataLabelStyleNames = null;
                    for (int i = 0; i < _cdsc.Count; i++) {
                        string styleName = _cdsc[i].m_dlabel.StyleName;
                        if (temp.Contains(styleName))
                            temp.Remove(styleName);
                    }
                    foreach (string styleName in temp)
                        context1.RemoveStyle(styleName);
                }
                return res;
            }
            // Values that are not a ChartDataSeriesCollection are edited with no snapshot and no
            // style cleanup.
            return base.EditValue(context, provider, value);
        }
        protected override void OnCancelButtonClick(object sender, EventArgs e)
        {
            if (m_value is ChartDataSeriesCollection)
            {
                ChartDataSeriesCollection cdsc = (ChartDataSeriesCollection)m_value;
                if (ss != null)
                {
                    // Cancel replaces every series with fresh ones loaded from the snapshot. If
                    // the collection was empty at the start the snapshot is empty, so series added
                    // during editing are removed.
                    cdsc.Clear();
                    for (int i = 0; i < ss.Length; i++)
                    {
                        ChartDataSeries cds = new ChartDataSeries();
                        cds.LoadFromString(ss[i]);
                        cdsc.Add(cds);
                    }
                    // Clearing the snapshot means a second cancel does nothing.
                    ss = null;
                }
            }
        }
        protected override bool CanRemoveInstance(object inst)
        {
            // Only on runtime major versions below 2 does this remove the series from the
            // collection; it always reports that removal is allowed.
            if (Environment.Version.Major < 2 && _cdsc != null && inst is ChartDataSeries)
                _cdsc.Remove((ChartDataSeries)inst);
            return true;
        }

        protected override void DestroyInstance(object inst)
        {
            base.DestroyInstance(inst);
        }
    }
}
