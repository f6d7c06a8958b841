/*
 * Design-time editor for trend lines whose new items are created by the TrendLinesCollection
 * itself. EditValue saves the items and, for non-web charts, raises the chart's change counter
 * until the base edit returns. Cancel restores the saved items. On runtime major versions below 2,
 * removal also takes the trend line out of the collection.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Security.Permissions;

namespace C1.Win.DorviRo
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class TrendLinesCollectionEditor : C1.Win.DorviRoBase.c1CollectionEditor
    {
        public TrendLinesCollectionEditor(Type type)
            : base(type)
        {
        }
        /// <summary>
        /// The link demand means every direct caller must hold the full-trust permission set.
        /// </summary>
        [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
        protected override object CreateInstance(Type type)
        {
            if (type.Equals(typeof(TrendLine)) && m_value is TrendLinesCollection)
            {
                return ((TrendLinesCollection)m_value).AddNewTrendLine();
            }
            return base.CreateInstance(type);
        }
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider,
            object value)
        {
            this.SaveItems(value);
            TrendLinesCollection cc = value as TrendLinesCollection;
            DorviRo chart = null;
            if (cc != null)
            {
                // The chart is reached through the collection's ChartData; a
                // non-TrendLinesCollection value skips the counter.
                chart = cc.ChartData._chart;
                if (!chart.m_isWeb) chart.changing_dt++;
            }
            object res = base.EditValue(context, provider, value);
            if (chart != null)
            {
                if (!chart.m_isWeb) chart.changing_dt--;
            }
            return res;
        }

        protected override void OnEditObjectChanged(object value)
        {
            if (value != null && value is TrendLinesCollection)
            {
                ((TrendLinesCollection)value).NotifyChanges();
            }
        }
        protected override bool CanRemoveInstance(object inst)
        {
            // Removal is always allowed; only older runtimes remove the item here.
            if (Environment.Version.Major < 2 && m_value is TrendLinesCollection && inst is TrendLine)
                ((TrendLinesCollection)m_value).Remove((TrendLine)inst);
            return true;
        }
        protected override void OnCancelButtonClick(object sender, EventArgs e)
        {
            this.RestoreItems(m_value);
        }
    }
}
