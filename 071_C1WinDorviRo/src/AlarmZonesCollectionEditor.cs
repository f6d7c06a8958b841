/*
 * Design-time collection editor for alarm zones that routes item creation and removal through the
 * AlarmZonesCollection being edited (m_value) and can put back the chart's images on cancel.
 * EditValue runs first: for an AlarmZonesCollection it finds the owning chart through the
 * collection's parent and records that chart's images, then hands control to the base editor. The
 * cancel handler writes the recorded array back after the base cancel step. For any other edited
 * value, creation falls back to the base editor and destruction does only the base step.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;

namespace C1.Win.DorviRo
{
    [EditorBrowsable(EditorBrowsableState.Never),Browsable(false)]
    public class AlarmZonesCollectionEditor : C1.Win.DorviRoBase.c1CollectionEditor		
    {		
        /// <summary>
        /// Stays null unless the edited value was an AlarmZonesCollection, and then the cancel
        /// handler skips the restore.
        /// </summary>
        System.Drawing.Image[] _lblImages;

        public AlarmZonesCollectionEditor(Type type)
			: base(type)
        {
            this.m_removeOldItems = true;
        }

        protected override void DestroyInstance(object inst)		
        {
            base.DestroyInstance(inst);
            // The cast requires inst to be an AlarmZone or null.
            AlarmZone sk = (AlarmZone)inst;
            if (sk != null && m_value != null)
            {
                AlarmZonesCollection sc = m_value as AlarmZonesCollection;
                if (sc != null)
                {
                    // After the base destroy step, the zone is also taken out of the collection
                    // itself.
                    sc.Remove(sk);
                }
            }
        }

        protected override object CreateInstance(Type		type)
        {
            if (type.Equals(typeof(AlarmZone)) && m_value != null)
            {
                AlarmZonesCollection sc = m_value as AlarmZonesCollection;
                if (sc != null)
                {
                    // The collection builds the zone, so it already belongs to the collection when
                    // the editor receives it.
                    return sc.AddNewZone();
                }
            }
            return base.CreateInstance (type);
        }

        protected override void OnEditObjectChanged(object value)
        {
            if (value is AlarmZonesCollection)
            {
                ((AlarmZonesCollection)value).NotifyParentChanged();
            }
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider,
            object value)
        {
            if (value is AlarmZonesCollection)
            {
                AlarmZonesCollection sc = (AlarmZonesCollection)value;
                this.m_chart = sc._parent.GetOwnerChart();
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
