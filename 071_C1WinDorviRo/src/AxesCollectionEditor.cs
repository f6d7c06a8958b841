/*
 * Design-time editor for a chart area's axes, built on a preordered read-only collection editor.
 * EditValue takes the chart from the collection's chart area and records its images before the
 * base edit, and cancelling writes those images back after the base cancel handling.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;

namespace C1.Win.DorviRo
{
    public class AxesCollectionEditor : C1.Win.DorviRoBase.c1PreorderedReadOnlyCollectionEditor
    {
        /// <summary>
        /// Null unless the edited value was an AxesCollection, in which case cancel restores
        /// nothing.
        /// </summary>
        System.Drawing.Image[] _lblImages;

        public AxesCollectionEditor(Type type) : base(type){}

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, 
            object value)
        {
            if (value is AxesCollection)
            {
                AxesCollection lc = (AxesCollection)value;
                this.m_chart = lc.chartArea.GetChart();
                this._lblImages = Designer.ChartDesignerUtilities.GetChartImages(this.m_chart as DorviRo);
            }
            return base.EditValue (context, provider, value);
        }
        protected override void OnCancelButtonClick(object sender, EventArgs e)
        {
            base.OnCancelButtonClick(sender, e);
            if (_lblImages != null && m_chart != null)
            {
                Designer.ChartDesignerUtilities.SetChartImages(m_chart as DorviRo, _lblImages);
            }
        }
    }

}
