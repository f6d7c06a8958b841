/*
 * Design-time editor for chart labels that routes label creation and removal through the
 * LabelsCollection being edited and can put back the chart's images on cancel. EditValue switches
 * the collection into its editor clear behaviour, takes the chart from it and records the chart's
 * images before the base edit. OnEditObjectChanged switches that behaviour off again and notifies
 * the owner. Cancel runs the base step and then writes the images back.
 */
using System;
using System.Security.Permissions;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;

namespace C1.Win.DorviRo
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class LabelsCollectionEditor : C1.Win.DorviRoBase.c1CollectionEditor		
    {		
        /// <summary>
        /// Null unless the edited value was a LabelsCollection; the restore on cancel is skipped in
        /// that case.
        /// </summary>
        System.Drawing.Image[] _lblImages;

        public LabelsCollectionEditor(Type type)
			: base(type)
        {
            this.m_removeOldItems = true;
        }

        protected override void DestroyInstance(object inst)		
        {
            base.DestroyInstance(inst);
            // The cast requires inst to be a Label or null.
            Label lb = (Label)inst;
            if (lb != null && m_value != null)
            {
                LabelsCollection lc = m_value as LabelsCollection;
                if (lc != null)
                {
                    // The label is also removed from the collection after the base destroy step.
                    lc.Remove(lb);
                }
            }
        }

        protected override object CreateInstance(Type		type)
        {
            if (type.Equals(typeof(Label)) && m_value != null)
			{
                LabelsCollection lc = m_value as LabelsCollection;
                if (lc != null)
                {
                    return lc.AddNewLabel();
                }
			}
            return base.CreateInstance (type);
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, 
            object value)
        {
            if (value is LabelsCollection)
            {
                LabelsCollection lc = (LabelsCollection)value;
                // Stays true from the start of editing until OnEditObjectChanged resets it.
                lc.m_useEditorClearBehavior = true;
                this.m_chart = lc._chart;
                this._lblImages = Designer.ChartDesignerUtilities.GetChartImages(this.m_chart as DorviRo);
            }
            return base.EditValue (context, provider, value);
        }

        protected override void OnEditObjectChanged(object value)
        {
            if (value != null && value is LabelsCollection)
            {
                LabelsCollection lc = (LabelsCollection)value;
                lc.m_useEditorClearBehavior = false;
                lc.NotifyOwner();
            }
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
