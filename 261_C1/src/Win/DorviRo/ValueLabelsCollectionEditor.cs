/*
 * Provides the design-time editor for a ValueLabelsCollection. When the collection's owner is an
 * Axis2 that is annotated by Values on a chart whose first chart group is a Gantt chart labelled
 * from Resources, the editor returns the collection without opening a dialog. Otherwise it calls
 * SaveItems and then runs the base editor. For non-web charts, chartPropsEditorCount is raised
 * while the dialog is open.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms;
using System.Reflection;
using C1.Win.DorviRo;
using C1.Win.DorviRoBase;

namespace C1.Win.DorviRo
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ValueLabelsCollectionEditor : c1CollectionEditor
	{
		public ValueLabelsCollectionEditor(Type type)
			: base(type)
		{
		}

		protected override void DestroyInstance(object inst)
		{
			base.DestroyInstance(inst);

			Type t = inst.GetType();

			BindingFlags bF = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			// The binding flags also match non-public instance methods, so NotifyChanges on the
			// item can be private or internal.
			t.GetMethod("NotifyChanges", bF).Invoke(inst, null);
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (value is ValueLabelsCollection)
			{
				ValueLabelsCollection vlC = (ValueLabelsCollection)value;

				if (vlC.owner is Axis2)
				{
					Axis2 vl = (Axis2)vlC.owner;
					// Only ChartGroups[0] is checked. For example, a Values-annotated axis on a
					// Gantt chart whose labels come from resources returns the collection
					// unchanged.
					if (vl.AnnotationMethod() == AnnotationMethodEnum.Values && vl.GetChart().ChartGroups[0].ChartType == Chart2DTypeEnum.Gantt && vl.GetChart().ChartGroups[0].Gantt.AxisLabelsSource == GanttAxisLabelsSourceEnum.Resources)
						return value;
					else 
					{
						this.SaveItems(value);
						C1.Win.DorviRoBase.baseChart chart = vl.GetChart();
						// The count is raised and lowered under the same m_isWeb test, so the two
						// changes stay paired around the dialog.
						if(!chart.m_isWeb)
							chart.chartPropsEditorCount++;
						object ret = base.EditValue(context, provider, value);
						if(!chart.m_isWeb)
							chart.chartPropsEditorCount--;
						return ret;
					}
				}
			}

			// Any other value, including a collection with no Axis2 owner, still gets SaveItems
			// before the base dialog opens.
			this.SaveItems(value);
			return base.EditValue(context, provider, value);
		}

		protected override void OnCancelButtonClick(object sender, EventArgs e)
		{	
			// m_value comes from the base editor and is passed to RestoreItems to undo the edit.
			RestoreItems(m_value);
		}
	}
}
