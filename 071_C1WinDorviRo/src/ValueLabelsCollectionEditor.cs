/*
 * Collection editor for value labels. It saves the items with SaveItems before editing so that
 * Cancel can restore them, and it calls NotifyChanges on each item it destroys. ImageLabelEditor
 * passes straight through to ImageEditor.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Resources;

namespace C1.Win.DorviRo
{
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class ValueLabelsCollectionEditor : C1.Win.DorviRoBase.c1CollectionEditor
	{
		public ValueLabelsCollectionEditor(Type type) : base(type)
		{ }
		protected override void DestroyInstance(object inst)
		{
			base.DestroyInstance(inst);
			Type catType = inst.GetType();
			BindingFlags f = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;
			// NotifyChanges is looked up by reflection on the item's runtime type, whether public
			// or not.
			catType.GetMethod("NotifyChanges", f).Invoke(inst, null);
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (value is ValueLabelsCollection)
			{
				ValueLabelsCollection vlc = (ValueLabelsCollection)value;
				if (vlc.m_owner is ChartAxis)
				{
					ChartAxis ca = (ChartAxis)vlc.m_owner;
					// All three conditions must hold for the editor to be skipped; the value is
					// then returned unchanged.
					if (ca.AnnoMethod == AnnotationMethodEnum.CoordinateList &&
						ca._chart.ChartGroups[0].ChartType == Chart2DTypeEnum.GanttXYPlot &&
						ca._chart.ChartGroups[0].Gantt.AxisLabelsSource == AxisLabelsSourceEnum.ValueLabels)
					{
						// value labels collection should be read-only in this case
						return value;
					}

					SaveItems(value);
					C1.Win.DorviRoBase.baseChart ch = ca._chart;
					// For non-web charts changing_dt is raised for the length of the edit and
					// lowered once the editor returns.
					if (!ch.m_isWeb)
						ch.changing_dt ++;
					object ret = base.EditValue(context, provider, value);
					if (!ch.m_isWeb)
						ch.changing_dt --;
					return ret;
				}
			}			
			// Collections not owned by a ChartAxis are edited with the same save-and-restore but
			// without the counter.
			SaveItems(value);
			return base.EditValue (context, provider, value);
		}

		protected override void OnCancelButtonClick(object sender, EventArgs e)
		{
			RestoreItems(m_value);
		}
	}


	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class ImageLabelEditor : ImageEditor
	{
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			return base.EditValue(context, provider, value);
		}
	}

}
