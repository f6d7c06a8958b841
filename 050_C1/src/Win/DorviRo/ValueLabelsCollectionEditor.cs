/*
 * Collection editor for value labels. It stores the items before editing and restores them on
 * cancel. For a ChartAxis owner on a Gantt chart whose axis labels are generated automatically,
 * EditValue returns the value without opening the editor. For other axis owners on a non-web
 * chart, the chart's changing_dt counter is raised while the editor is open.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms.Design;
using C1.Util;
using System.Reflection;

namespace C1.Win.DorviRo
{
	/// <summary>
	/// Collection editor for labels of axises and rectangles.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ValueLabelsCollectionEditor : C1.Win.DorviRoBase.c1CollectionEditor
	{
		/// <summary>
		/// Constructs an editor that can edit a collection of the specified type.
		/// </summary>
		/// <param name="type">The type of collection you want to edit.</param>
		public ValueLabelsCollectionEditor(Type type)
			: base(type)
		{
		}

		 /// <exclude/>
		protected override void DestroyInstance(object inst)
		{
			// After the base destroy, the item's own NotifyChanges is called through reflection.
			// Public and non-public instance methods are searched, so an internal method is found
			// too.
			base.DestroyInstance(inst);

			System.Type cltype = inst.GetType();
			System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			cltype.GetMethod("NotifyChanges", flags).Invoke(inst, null);
		}

		 /// <exclude/>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if(value is ValueLabelsCollection)
			{
				ValueLabelsCollection labels = (ValueLabelsCollection)value;

				if (labels.m_owner is ChartAxis)
				{
					ChartAxis axis = (ChartAxis)labels.m_owner;
					if( axis.AnnoMethod == AnnotationMethodEnum.ValueLabels  && axis._chart.ChartGroups[0].ChartType == Chart2DTypeEnum.Gantt &&
						axis._chart.ChartGroups[0].Gantt.AxisLabelsSource == GanttAxisLabelsSourceEnum.AutoGenerate)
					{
						return value;
					}

					// changing_dt is raised before and lowered after the edit under the same
					// non-web test, so the two stay paired.
					SaveItems(value);
					C1.Win.DorviRoBase.baseChart ch = axis._chart;
					if (!ch.m_isWeb)
						ch.changing_dt++;
					object ret = base.EditValue(context,provider,value);
					if( !ch.m_isWeb )
						ch.changing_dt--;

					return ret;
				}
			}
			
			// Owners that are not axes get the snapshot too, but the counter is left alone.
			SaveItems(value);

			return base.EditValue(context,provider,value);
		}

		/// <exclude/>
		protected override void OnCancelButtonClick(object sender, EventArgs e)
		{
			// Restores the snapshot taken in EditValue from m_value.
			RestoreItems(m_value);
		}
	}
}
