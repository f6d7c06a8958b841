/*
 * Design-time editor for point styles that saves the items before editing and restores them on
 * cancel. When the property being edited belongs to a ChartData, the owning chart's change counter
 * is raised for non-web charts during the base edit and lowered afterwards. New PointStyle items
 * are constructed here and added to the collection before they are returned.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;

    namespace C1.Win.DorviRo
    {
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class PointStylesCollectionEditor : C1.Win.DorviRoBase.c1CollectionEditor
	{
		public PointStylesCollectionEditor() : base(typeof(PointStylesCollection))
		{
		}
        protected override bool CanRemoveInstance(object inst)
        {
            if (Environment.Version.Major < 2 && m_value is PointStylesCollection && inst is PointStyle)
                ((PointStylesCollection)m_value).Remove((PointStyle)inst);
            return true;
        }
        protected override object CreateInstance(Type type)
		{
            if (m_value != null)
			{
				// Casts directly, so m_value must be a PointStylesCollection when it is non-null.
				PointStylesCollection psc = (PointStylesCollection)m_value;
				if (type.Equals(typeof(PointStyle)))
					{
						PointStyle ps = new PointStyle();
						psc.Add(ps);
						return ps;
					}
				}
				return base.CreateInstance(type);
			}

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider,
            object value)
        {
            DorviRo cc = null;
            // Without a context, or when the instance is not ChartData, no chart counter is
            // touched.
            if (context != null)
            {
                ChartData cd = (context.Instance as ChartData);
                if (cd != null)
                {
                    cc = cd._chart;
                    if (!cc.m_isWeb) cc.changing_dt++;
                }
            }
            this.SaveItems(value);
            object res = base.EditValue(context, provider, value);
            if (cc != null)
            {
                if (!cc.m_isWeb) cc.changing_dt--;
            }
            return res;
        }

        protected override void OnEditObjectChanged(object value)
        {
            if (value != null && value is PointStylesCollection)
            {
                ((PointStylesCollection)value).NotifyChanges();
            }
        }

        protected override void OnCancelButtonClick(object sender, EventArgs e)
        {
            // Restores from the SaveItems call made in EditValue, without running the base cancel
            // step.
            this.RestoreItems(m_value);
        }
	}
}
