/*
 * Defines property-grid editors for the chart's collections and for its view. The collection
 * editors build on c1CollectionEditor or c1PreorderedReadOnlyCollectionEditor, and several of them
 * set m_chart to the owning chart, reached through the collection's owner chain, before calling
 * the base EditValue. Some take a snapshot before the dialog opens and put it back on Cancel,
 * using SaveItems/RestoreItems, a serialized string or cloned styles. Others tell the collection
 * or the removed items about changes through NotifyChanges, calcStyles or rebuildFromSeries.
 * Chart3DViewEditor instead opens the chart wizard modally on one tab.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

using System.ComponentModel;
using C1.Win.VeldeRixBase;

namespace C1.Win.VeldeRix
{
	#region Editors

	#region Ext editors

	[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
	public class BarColorCollectionEditor : c1CollectionEditor
	{
		public BarColorCollectionEditor(System.Type type)
			: base(type)
		{
		}

        /// <summary>
        /// After the base removes an item, NotifyChanges is looked up by reflection on the item's
        /// runtime type, public or not, and invoked with no arguments. Each item type must
        /// therefore define a parameterless instance NotifyChanges.
        /// </summary>
        protected override void DestroyInstance(object inst)
		{
			base.DestroyInstance(inst);
			Type type = inst.GetType();
			System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Instance |
				System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public;
			System.Reflection.MethodInfo m = type.GetMethod("NotifyChanges", flags);
			m.Invoke(inst, null);
		}
		
		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, System.IServiceProvider provider, object value)
		{
			// The items are saved before the dialog opens so that Cancel can restore them from
			// m_value.
			SaveItems(value);
			return base.EditValue(context, provider, value);
		}

		protected override void OnCancelButtonClick(object sender, EventArgs e)
		{
			RestoreItems(m_value);
		}
	}

	[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
	public class Chart3DDataLabelsCollectionEditor : c1CollectionEditor
	{
		public Chart3DDataLabelsCollectionEditor(System.Type type) : base(type)
		{
		}

		/// <summary>
		/// The save happens for any value, but the chart's changing_dt counter is raised around the
		/// dialog only when the collection's owner is a Chart3DGroups and the chart is not a web
		/// chart. In every other case the base editor runs without the counter.
		/// </summary>
		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			SaveItems(value);
			Chart3DDataLabelsCollection obj = value as Chart3DDataLabelsCollection;
			if (obj != null)
			{
				Chart3DGroups groups = obj.m_owner as Chart3DGroups;
				if (groups != null)
				{
					baseChart chart = groups.chart;
					if (!chart.m_isWeb)
						chart.changing_dt++;
					object res = base.EditValue(context, provider, value);
					if (!chart.m_isWeb)
						chart.changing_dt--;
					return res;
				}
			}
			return base.EditValue(context, provider, value);
		}

		protected override void OnCancelButtonClick(object sender, EventArgs e)
		{
			RestoreItems(m_value);
		}
	}

	[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
	public class Chart3DAxisLabelsCollectionEditor : c1CollectionEditor
	{
		public Chart3DAxisLabelsCollectionEditor(System.Type type)
			: base(type)
		{
		}

		protected override void DestroyInstance(object inst)
		{
			base.DestroyInstance(inst);
			Type type = inst.GetType();
			System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Instance |
				System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public;
			System.Reflection.MethodInfo m = type.GetMethod("NotifyChanges", flags);
			m.Invoke(inst, null);
		}

		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, System.IServiceProvider provider, object value)
		{
			SaveItems(value);
			return base.EditValue(context, provider, value);
		}

		protected override void OnCancelButtonClick(object sender, EventArgs e)
		{
			RestoreItems(m_value);
		}
	}

	[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
	public class Chart3DStylesCollectionEditor : c1CollectionEditor
	{
		public Chart3DStylesCollectionEditor(System.Type type)
			: base(type) { }

		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// The owning chart comes from a Chart3DGroups owner when there is one, otherwise from
			// Parent. If neither exists, m_chart keeps whatever value it had before.
			if (value is Chart3DStylesCollection)
			{
				Chart3DStylesCollection coll = (Chart3DStylesCollection)value;
				Chart3DGroups groups = coll.Owner as Chart3DGroups;
				if (groups != null)
					m_chart = groups.chart;
				else if (coll.Parent != null)
					m_chart = coll.Parent.chart;
			}

			return base.EditValue(context, provider, value);
		}
	}
	
	[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
	public class Chart3DColorsCollectionEditor : c1CollectionEditor
	{
		public Chart3DColorsCollectionEditor(System.Type type) : base(type)
		{
		}

		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object obj)
		{
			if (obj is Chart3DColorsCollection)
			{
				Chart3DColorsCollection coll = (Chart3DColorsCollection)obj;
				// The chart is reached through styles, contour, owner and parent in turn, so every
				// link in that chain must be non-null.
				m_chart = coll.m_styles.m_contour.Owner.Parent.chart;
			}

			object res = base.EditValue(context, provider, obj);
			Chart3DColorsCollection coll2 = null;
			if (res is Chart3DColorsCollection)
				coll2 = (Chart3DColorsCollection)res;

			// After the edit the derived styles are recalculated from the returned collection so
			// that they match the new colors.
			if (coll2 != null)
				coll2.m_styles.calcStyles();
			return res;
		}
	}

	[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
	public class Chart3DContourStylesCollectionEditor : c1CollectionEditor
	{
		public Chart3DContourStylesCollectionEditor(System.Type type)
			: base(type)
		{
		}

		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object obj)
		{
			if (obj is Chart3DContourStylesCollection)
			{
				Chart3DContourStylesCollection coll = (Chart3DContourStylesCollection)obj;
				m_chart = coll.m_contour.Owner.Parent.chart;
			}

			return base.EditValue(context, provider, obj);
		}
    }
    #endregion

	#region Read-only for developer editors

	[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
	public class Chart3DGroupsCollectionEditor : c1PreorderedReadOnlyCollectionEditor
	{
		public Chart3DGroupsCollectionEditor(System.Type type) : base(type)
		{
		}

		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (value is Chart3DGroupsCollection)
			{
				Chart3DGroupsCollection coll = (Chart3DGroupsCollection)value;
				// The read-only editor still needs the owning chart, taken from the collection's
				// parent.
				m_chart = coll.Parent.chart;
			}

			return base.EditValue(context, provider, value);
		}
	}

	[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
	public class ActionCollectionEditor : c1PreorderedReadOnlyCollectionEditor
	{
		/// <summary>
		/// Holds the collection being edited and its serialized state from Save, taken when the
		/// dialog opens.
		/// </summary>
		ActionCollection m_coll;
		string m_saved;

		public ActionCollectionEditor(Type type)
			: base(type)
		{
		}
		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			m_coll = value as ActionCollection;
			if (m_coll != null)
				m_saved = m_coll.Save();

			return base.EditValue(context, provider, value);
		}

		/// <summary>
		/// On Cancel the collection is cleared and rebuilt from the saved string, but only when a
		/// snapshot exists; the snapshot is dropped either way.
		/// </summary>
		protected override void OnCancelButtonClick(object sender, EventArgs e)
		{
			if ((m_coll != null) && (m_saved != null))
			{
				m_coll.Reset();
				m_coll.Load(m_saved);
			}

			// clean saved data in any case
			m_saved = null;
		}
		
	}

	[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
	public class Chart3DAxisCollectionEditor : c1PreorderedReadOnlyCollectionEditor
	{
		public Chart3DAxisCollectionEditor(System.Type type) : base(type)
		{
		}

		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (value is Chart3DAxisCollection)
			{
				Chart3DAxisCollection coll = (Chart3DAxisCollection)value;
				// The chart is reached through the collection's area.
				m_chart = coll.m_area.m_chart;
			}

			return base.EditValue(context, provider, value);
		}
	}
	#endregion

	#region General collection editors

	[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
	public class Chart3DLabelsCollectionEditor : c1CollectionEditor
	{
		public Chart3DLabelsCollectionEditor(System.Type type) : base(type)
		{
		}

		/// <summary>
		/// After the base removal, the label is notified of the change, disposed, and then given an
		/// empty Name, in that order. The reflected NotifyChanges, Dispose and Name members must
		/// exist on the item type.
		/// </summary>
		protected override void DestroyInstance(object inst)
		{
			base.DestroyInstance(inst);
			Type type = inst.GetType();
			System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Instance |
				System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public;
			System.Reflection.MethodInfo notify = type.GetMethod("NotifyChanges", flags);
			System.Reflection.MethodInfo m = type.GetMethod("Dispose");

			notify.Invoke(inst, null);
			m.Invoke(inst, null);

			System.Reflection.PropertyInfo p = type.GetProperty("Name", flags);
			p.SetValue(inst, "", null);
		}


		/// <summary>
		/// New Chart3DLabel items are created through the edited collection's AddNewLabel so they
		/// belong to that collection; any other type, or a missing collection, falls back to the
		/// base factory.
		/// </summary>
		protected override object CreateInstance(Type type)
		{
			if (type.Equals(typeof(Chart3DLabel)) && m_value != null)
			{
				Chart3DLabelsCollection coll = m_value as Chart3DLabelsCollection;
				if (coll != null)
					return coll.AddNewLabel();
			}
			return base.CreateInstance(type);
		}

		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (value is Chart3DLabelsCollection)
			{
				Chart3DLabelsCollection coll = (Chart3DLabelsCollection)value;
				// The editor-specific clear behavior is switched on both here and whenever the
				// edited object changes, so it is set for whichever collection the dialog ends up
				// showing.
				coll.m_useEditorClearBehavior = true;
				m_chart = coll.mChart;
			}
			return base.EditValue(context, provider, value);
		}

		protected override void OnEditObjectChanged(object value)
		{
			if ((value != null) && (value is Chart3DLabelsCollection))
				((Chart3DLabelsCollection)value).m_useEditorClearBehavior = true;
			base.OnEditObjectChanged(value);
		}
	}

	[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
	public class Chart3DContourLevelsCollectionEditor : c1PreorderedReadOnlyCollectionEditor
	{
		/// <summary>
		/// Snapshot of the levels taken when the dialog opens: cloned styles and level values by
		/// index, plus the flag the Cancel button sets.
		/// </summary>
		Chart3DContourLevelsCollection _coll = null;
		Chart3DContourStyle[] _styles = null;
		Double[] _vals = null;
		bool _cancel = false;
		
		public Chart3DContourLevelsCollectionEditor(Type type)
			: base(type)
		{
		}

		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object obj)
		{
			// The cancel flag is reset for each edit, so a Cancel from an earlier session cannot
			// trigger a restore.
			_cancel = false;
			if (obj is Chart3DContourLevelsCollection)
			{
				_coll = (Chart3DContourLevelsCollection)obj;
				int count = _coll.Count;
				_styles = new Chart3DContourStyle[count];
				_vals = new Double[count];
				for (int i = 0; i < count; i++)
				{
					// Styles are cloned through ICloneable so that edits in the dialog cannot
					// change the snapshot.
					_styles[i] = (Chart3DContourStyle)((ICloneable)_coll[i].Style).Clone();
					_vals[i] = _coll[i].Level;
				}
			}

			object res = base.EditValue(context, provider, obj);
			
			// After a cancelled dialog, only the indices present in both the current collection
			// and the snapshot are restored. For example, with 5 levels saved and 3 left, Math.Min
			// gives 3 and only levels 0 to 2 get back their fill, line color, pattern, thickness
			// and level.
			if (_cancel && (_coll != null) && (_styles != null))
			{
				int count = Math.Min(_coll.Count, _styles.Length);
				for (int i = 0; i < count; i++)
				{
					_coll[i].Style.FillColor = _styles[i].FillColor;
					_coll[i].Style.LineStyle.Color = _styles[i].LineStyle.Color;
					_coll[i].Style.LineStyle.Pattern = _styles[i].LineStyle.Pattern;
					_coll[i].Style.LineStyle.Thickness = _styles[i].LineStyle.Thickness;
					// The level is written to the m_level field, not through the Level property.
					_coll[i].m_level = _vals[i];
				}
			}

			Chart3DContourLevelsCollection coll2 = null;
			if (res is Chart3DContourLevelsCollection)
				coll2 = (Chart3DContourLevelsCollection)res;

			// NotifyChanges runs on the returned collection whether the dialog was accepted or
			// cancelled.
			if (coll2 != null)
                coll2.NotifyChanges();
			return res;
		}

		protected override void OnCancelButtonClick(object sender, EventArgs e)
		{
			_cancel = true;
		}
	}

	[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
	public class Chart3DPointSeriesCollectionEditor : c1CollectionEditor
	{
		public Chart3DPointSeriesCollectionEditor(System.Type type) : base(type)
		{
		}

		/// <summary>
		/// Each change of the edited series collection rebuilds its owning set from the series and
		/// notifies the set. Nothing happens when the collection has no set.
		/// </summary>
		protected override void OnEditObjectChanged(object value)
		{
			if ((value != null) && (value is Chart3DPointSeriesCollection))
			{
				Chart3DPointSeriesCollection coll = (Chart3DPointSeriesCollection)value;
				if (coll.m_set != null)
				{
					coll.m_set.rebuildFromSeries();
					coll.m_set.NotifyChanges();
				}
			}
		}

		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (value is Chart3DPointSeriesCollection)
			{
				Chart3DPointSeriesCollection coll = (Chart3DPointSeriesCollection)value;
				// The chart is reached through the set's parent control.
				m_chart = coll.m_set.m_parent.mCtrl;
			}
			return base.EditValue(context, provider, value);
		}

		protected override void DestroyInstance(object inst)
		{
			base.DestroyInstance(inst);
			// A removed point series has its label cleared after the base removal.
			if (inst is Chart3DPointSeries)
				((Chart3DPointSeries)inst).m_label = "";
		}
    }
    #endregion
	#endregion

    #region UITypeEditors

	[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
	public class Chart3DViewEditor : System.Drawing.Design.UITypeEditor
	{
		/// <summary>
		/// Editor service obtained on each EditValue call and used to show the wizard as a modal
		/// dialog.
		/// </summary>
		System.Windows.Forms.Design.IWindowsFormsEditorService edSvc;

		/// <summary>
		/// The view object is edited in place by the wizard and returned unchanged. The dialog
		/// opens only when the context, its instance, the provider, the editor service, the view,
		/// its area and the area's chart are all present.
		/// </summary>
		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if ((context != null) && (context.Instance != null) && (provider != null))
			{
				edSvc = (System.Windows.Forms.Design.IWindowsFormsEditorService)provider.GetService(typeof(System.Windows.Forms.Design.IWindowsFormsEditorService));
				if (edSvc != null)
				{
					Chart3DView view = null;
					if (value is Chart3DView)
						view = (Chart3DView)value;
					if ((view != null) && (view.m_area!=null) && (view.m_area.mChart!=null))
					{
						// The chart's Repaint flag is saved before the wizard opens at tab index 2
						// and restored after the grid entry collapses.
						bool repaint = view.m_area.mChart.Repaint;
						edSvc.ShowDialog(ChartDesigner.CreateWizard(view.m_area.mChart, 2));
						c1PreorderedReadOnlyCollectionEditor.CollapseGridEntry(context);
						view.m_area.mChart.Repaint = repaint;
					}
				}
			}
			return value;
		}

		/// <summary>
		/// The modal button is offered only when there is an instance to edit; otherwise the base
		/// style applies.
		/// </summary>
		public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
		{
			if ((context != null) && (context.Instance != null))
			{
				return System.Drawing.Design.UITypeEditorEditStyle.Modal;
			}
			return base.GetEditStyle(context);
		}
	}

    #endregion

}
