/*
 * Design-time editor for chart groups whose up and down buttons change a group's DrawingOrder
 * instead of moving items in the list. Each button press is followed by a component-changed notice
 * to the designer. EditValue records the chart's images before the base edit so that cancel can
 * write them back. After the edit it calls a "Refresh" method, found through reflection, on the
 * context's "Parent" object.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Win.DorviRo
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ChartGroupsCollectionEditor : C1.Win.DorviRoBase.c1ReadOnlyCollectionEditor
    {
        System.Drawing.Image[] _lblImages;

        public ChartGroupsCollectionEditor(Type type)
            : base(type)
        {
        }
        private void UpdateDesigner()
        {
            // Does nothing when there is no designer context.
            if (Context != null) Context.OnComponentChanged();
        }
        protected override void OnUpButtonClick(System.Object sender, System.EventArgs e)
        {
            {
                ChartGroup cg = (ChartGroup)this.GetCurrentObject();
                if (cg != null)
                {
                    int dw = cg.DrawingOrder;
                    // Only lowers a positive order, so it never goes below zero.
                    if (dw > 0) cg.DrawingOrder = dw - 1;
                }
            }
            UpdateDesigner();
        }

        protected override void OnDownButtonClick(System.Object sender, System.EventArgs e)
        {
            {
                ChartGroup cg = (ChartGroup)this.GetCurrentObject();
                if (cg != null)
                {
                    int dw = cg.DrawingOrder;
                    // Only raises an order below 1. Example: 0 becomes 1, and a second press
                    // leaves 1 unchanged.
                    if (dw < 1) cg.DrawingOrder = dw + 1;
                }
            }
            UpdateDesigner();
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider,
            object value)
        {
            object res;
            if (value is ChartGroupsCollection)
            {
                ChartGroupsCollection cc = (ChartGroupsCollection)value;
                this.m_chart = cc.Owner._chart;
                this._lblImages = Designer.ChartDesignerUtilities.GetChartImages(this.m_chart as DorviRo);
            }
            res = base.EditValue(context, provider, value);
            try
            {
                // Reflection is used because Parent and Refresh are looked up by name on whatever
                // type the context is. Any exception, including one from a null context or a null
                // Parent value, is swallowed, so a refresh failure never changes the returned
                // value.
                PropertyInfo pi = context.GetType().GetProperty("Parent");
                if (pi != null)
                {
                    object o = pi.GetValue(context, null);
                    MethodInfo mi = o.GetType().GetMethod("Refresh");
                    if (mi != null)
                        mi.Invoke(o, null);
                }
            }
            catch { }
            return res;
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
