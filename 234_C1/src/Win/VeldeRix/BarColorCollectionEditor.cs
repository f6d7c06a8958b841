/*
 * Design-time editors for the chart's collections and its view. Each collection editor records
 * state in EditValue before handing off to the base editor's EditValue. That state is either items
 * saved with SaveItems, a settings string or cloned styles kept in fields, or the owning chart
 * assigned to m_chart. Several editors also override OnCancelButtonClick to put the recorded state
 * back, or to flag that it must be put back. Three editors override DestroyInstance to call the
 * removed item's NotifyChanges through reflection. Chart3DViewEditor instead shows a modal wizard
 * for the chart that owns the view.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Reflection;

using C1.Win.DorviRoBase;

namespace C1.Win.VeldeRix
{
	[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
	public class BarColorCollectionEditor : c1CollectionEditor
	{
		public BarColorCollectionEditor(Type type) : base(type)
		{}

		/// <summary>
		/// Runs after an item is removed in the dialog; the base cleanup happens first, then the
		/// item's own NotifyChanges.
		/// </summary>
		protected override void DestroyInstance(object inst)
		{
			base.DestroyInstance(inst);
			Type t = inst.GetType();
			// Public and non-public instance flags are both given so that NotifyChanges is found
			// whatever its access level on the item's runtime type.
			BindingFlags bf = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public;
			t.GetMethod("NotifyChanges", bf).Invoke(inst, null);
		}
		
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// SaveItems must run before base.EditValue opens the dialog, so that RestoreItems on
			// Cancel has the items as they were before editing.
			SaveItems(value);
			return base.EditValue(context, provider, value);
		}

		protected override void OnCancelButtonClick(object sender, EventArgs e)
		{
			// Puts the items saved in EditValue back into m_value; the base cancel handler is not
			// called here.
			RestoreItems(m_value);
		}
	}

	[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
	public class Chart3DDataLabelsCollectionEditor : c1CollectionEditor
	{
		public Chart3DDataLabelsCollectionEditor(Type type) : base(type)
		{}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			SaveItems(value);
			// Only labels whose notifyTarget is a Chart3DGroups get special handling; any other
			// value goes straight to the base editor at the end.
			Chart3DDataLabelsCollection labels = value as Chart3DDataLabelsCollection;
			if(labels != null)
			{
				Chart3DGroups groups = labels.notifyTarget as Chart3DGroups;
				if(groups != null)
				{
					baseChart chart = groups.chart;
					// The owning chart's updateDepth is raised for the whole dialog session and
					// lowered after it returns. Both steps are skipped when m_isWeb is set, so the
					// counter stays balanced.
					if(!chart.m_isWeb)
						chart.updateDepth++;
					object obj =  base.EditValue(context, provider, value);
					if(!chart.m_isWeb)
						chart.updateDepth--;
					return obj;
				}
			}
			return base.EditValue(context, provider, value);
		}

		protected override void OnCancelButtonClick(object sender, EventArgs e)
		{
			RestoreItems(m_value);
		}
	}

    #region Chart3DAxisLabelsCollectionEditor
    [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
	public class Chart3DAxisLabelsCollectionEditor : c1CollectionEditor
	{
		public Chart3DAxisLabelsCollectionEditor(Type type) : base(type)
		{}

		protected override void DestroyInstance(object inst)
		{
			base.DestroyInstance(inst);
			Type t = inst.GetType();
			BindingFlags bf = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public;
			t.GetMethod("NotifyChanges", bf).Invoke(inst, null);
		}
		
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			SaveItems(value);
			return base.EditValue(context, provider, value);
		}

		protected override void OnCancelButtonClick(object sender, EventArgs e)
		{
			RestoreItems(m_value);
		}
	}
	#endregion
	
    #region Chart3DStylesEditor
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
	public class Chart3DStylesCollectionEditor : c1CollectionEditor
	{
		public Chart3DStylesCollectionEditor(Type type) : base(type)
		{}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if(value is Chart3DStylesCollection)
			{
				Chart3DStylesCollection coll = (Chart3DStylesCollection)value;
				// The chart comes from the owning groups when there are any, otherwise from
				// Parent; if neither exists, m_chart keeps whatever value it already had.
				Chart3DGroups groups = coll.Owner as Chart3DGroups;
				if(groups != null)
					m_chart = groups.chart;
				else if(coll.Parent != null)
					m_chart = coll.Parent.chart;
			}
			return base.EditValue (context, provider, value);
		}
	}
	#endregion
	
	#region Chart3DColorsEditor
	[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
	public class Chart3DColorsCollectionEditor : c1CollectionEditor
	{
		public Chart3DColorsCollectionEditor(Type type) : base(type)
		{}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object obj)
		{
			if(obj is Chart3DColorsCollection)
			{
                Chart3DColorsCollection coll = (Chart3DColorsCollection)obj;
                // Walks from the colors' contour styles up through two Owner links and Parent to
                // reach the chart.
                m_chart = coll.ContourStyles.Owner.Owner.Parent.chart;
			}
            object val = base.EditValue (context, provider, obj);
            Chart3DColorsCollection col = null;
            // Once the dialog closes, the contour styles of the returned collection are rebuilt.
            // Nothing is rebuilt when the result is null or not a Chart3DColorsCollection.
            if (val is Chart3DColorsCollection)
            {
                col = (Chart3DColorsCollection)val;
            }
            if (col != null)
            {
                col.ContourStyles.Rebuild();
            }
			return val;
		}
	}
	#endregion

	#region Chart3DContourStylesEditor
	[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
	public class Chart3DContourStylesCollectionEditor : c1CollectionEditor
	{
		public Chart3DContourStylesCollectionEditor(Type type) : base(type)
		{}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object obj)
		{
			if(obj is Chart3DContourStylesCollection)
			{
				Chart3DContourStylesCollection coll = (Chart3DContourStylesCollection)obj;
				// Reaches the chart through two Owner links and Parent, the same chain the colors
				// editor ends with.
				m_chart = coll.Owner.Owner.Parent.chart;
			}
			return base.EditValue (context, provider, obj);
		}
	}
	#endregion
	
	#region Chart3DGroupsEditor
	[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
	public class Chart3DGroupsCollectionEditor : c1PreorderedReadOnlyCollectionEditor
	{
		public Chart3DGroupsCollectionEditor(Type type) : base(type)
		{}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (value is Chart3DGroupsCollection)
			{
				Chart3DGroupsCollection coll = (Chart3DGroupsCollection)value;
				m_chart = coll.Parent.chart;
			}
			return base.EditValue (context, provider, value);
		}
	}
	#endregion


    #region ActionCollectionEditor
    [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
    public class ActionCollectionEditor : c1PreorderedReadOnlyCollectionEditor
    {
        /// <summary>
        /// The collection being edited, kept so that a Cancel click can reach it after EditValue
        /// has handed off to the base.
        /// </summary>
        private ActionCollection m_actions;
        /// <summary>
        /// Settings string taken before the dialog opens; null means there is nothing to restore.
        /// </summary>
        private string m_oldActions;

        public ActionCollectionEditor(Type type)
            : base(type)
        {
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            //Just keep reference to editing action collection
            m_actions = (value as ActionCollection);

            if (m_actions != null)
            {
                // Just store copy of current settings for cancel case
                m_oldActions = m_actions.ToSettingsString();
            }
            return base.EditValue(context, provider, value);
        }

        protected override void OnCancelButtonClick(object sender, EventArgs e)
        {
            if (m_actions != null && m_oldActions != null)
            {
                // Defaults are reset first, so the saved string is applied to a reset collection
                // rather than on top of the edited one.
                m_actions.ResetDefaults();
                m_actions.ApplySettings(m_oldActions); //Restore old actions
            }
            // Cleared so that a later Cancel with no new snapshot changes nothing.
            m_oldActions = null;
        }
    }
    #endregion

    #region Chart3DAxisCollectionEditor
    /// <summary>
    /// Specifies the implementation of editor for Chart3DAxisCollection editing.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
	public class Chart3DAxisCollectionEditor : c1PreorderedReadOnlyCollectionEditor
	{
		public Chart3DAxisCollectionEditor(Type type) : base(type)
		{}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if(value is Chart3DAxisCollection)
			{
				Chart3DAxisCollection coll = (Chart3DAxisCollection)value;
				// For axes the chart is taken from the owning area's mChart.
				m_chart = coll.Area.mChart;
			}
			return base.EditValue (context, provider, value);
		}
	}
	#endregion


	#region Chart3DLabelsCollectionEditor
	/// <summary>
	/// Specifies the implementation of editor for Chart3DLabelsCollection editing.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
	public class Chart3DLabelsCollectionEditor : c1CollectionEditor
	{
		public Chart3DLabelsCollectionEditor(Type type) : base(type)
		{}

		/// <summary>
		/// The removed label gets NotifyChanges, then its public Dispose, and then its Name is
		/// cleared. All three calls go through reflection on the runtime type.
		/// </summary>
		protected override void DestroyInstance(object inst)
		{
			base.DestroyInstance(inst);
			Type t = inst.GetType();
			BindingFlags bf = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public;
			t.GetMethod("NotifyChanges", bf).Invoke(inst, null);
			t.GetMethod("Dispose").Invoke(inst, null);
			t.GetProperty("Name", bf).SetValue(inst, "", null);
		}
		
		protected override object CreateInstance(Type type)
		{
			//custom creation
			if (type.Equals(typeof(Chart3DLabel)) && m_value != null)
			{
				Chart3DLabelsCollection coll = m_value as Chart3DLabelsCollection;
				if (coll != null)
				{
					return coll.AddNewLabel();
				}
			}
			return base.CreateInstance(type);
		}
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if(value is Chart3DLabelsCollection)
			{
				Chart3DLabelsCollection coll = (Chart3DLabelsCollection)value;
				// suppressItemDispose is set before the dialog opens and set again in
				// OnEditObjectChanged, so it holds on whichever collection the dialog is editing.
				coll.suppressItemDispose = true;
				m_chart = coll.mChart;
			}
			return base.EditValue (context, provider, value);
		}

		protected override void OnEditObjectChanged(object value)
		{
			if(value != null && value is Chart3DLabelsCollection)
			{
				((Chart3DLabelsCollection)value).suppressItemDispose = true;
			}
			base.OnEditObjectChanged (value);
		}
	}
	#endregion

	#region Chart3DContourLevelsEditor
	[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
	public class Chart3DContourLevelsCollectionEditor : c1PreorderedReadOnlyCollectionEditor
	{
		/// <summary>
		/// Snapshot taken in EditValue: the collection plus, by index, a cloned style and a level
		/// value for each entry.
		/// </summary>
		private Chart3DContourLevelsCollection mLevels;
		private Chart3DContourStyle[] mStyles;
		private double[] mLevelValues;
		private bool mCanceled = false;

		public Chart3DContourLevelsCollectionEditor(Type type) : base(type)
		{}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object obj)
		{
			// Reset each session, so a Cancel from an earlier dialog does not trigger a restore.
			mCanceled = false;
			
			if(obj is Chart3DContourLevelsCollection)
			{
				mLevels = (Chart3DContourLevelsCollection)obj;
				// With 3 levels, both arrays get length 3, and entry i holds a clone of level i's
				// style and its Level value.
				int n = mLevels.Count;
				mStyles = new Chart3DContourStyle[n];
				mLevelValues = new double[n];
				for(int i=0; i<n; i++)
				{
					mStyles[i] = (Chart3DContourStyle)((ICloneable)mLevels[i].Style).Clone();
					mLevelValues[i] = mLevels[i].Level;
				}
			}
			object val = base.EditValue (context, provider, obj);

			//if cancel pressed
			if(mCanceled && mLevels != null && mStyles != null)
			{
				// Restoring is by index and only over the shorter length: if 3 levels were saved
				// and 2 remain, only levels 0 and 1 are restored.
				int count = Math.Min(mLevels.Count, mStyles.Length);
				for(int i=0; i<count; i++)
				{
					// Only fill color, the line color, pattern and thickness, and the level value
					// are copied back; nothing else on the cloned style is restored.
					mLevels[i].Style.FillColor = mStyles[i].FillColor;
					mLevels[i].Style.LineStyle.Color = mStyles[i].LineStyle.Color;
					mLevels[i].Style.LineStyle.Pattern = mStyles[i].LineStyle.Pattern;
					mLevels[i].Style.LineStyle.Thickness = mStyles[i].LineStyle.Thickness;
					mLevels[i].level = mLevelValues[i];
				}
			}

			Chart3DContourLevelsCollection coll = null;
			if(val is Chart3DContourLevelsCollection)
			{
				coll = (Chart3DContourLevelsCollection)val;
			}
			if(coll != null)
			{
				// Levels are sorted whenever the dialog closes, on OK and on Cancel alike.
				coll.SortLevels();
			}
			return val;
		}

		protected override void OnCancelButtonClick(object sender, EventArgs e)
		{
			// Only sets the flag; the values are put back in EditValue once base.EditValue
			// returns.
			mCanceled = true;
		}

	}
	#endregion

	#region Chart3DPointSeriesCollectionEditor
	/// <summary>
	/// Specifies the implementation of editor for Chart3DPointSeriesCollection editing.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
	public class Chart3DPointSeriesCollectionEditor : c1CollectionEditor
	{
		public Chart3DPointSeriesCollectionEditor(Type type) : base(type)
		{}

		protected override void OnEditObjectChanged(object value)
		{
			// After the edited object changes, the owning data rebuilds all points and notifies.
			// Nothing happens when owner is null.
			if(value != null && value is Chart3DPointSeriesCollection)
			{
				Chart3DPointSeriesCollection coll = (Chart3DPointSeriesCollection)value;
				if(coll.owner != null)
				{
					coll.owner.RebuildAllPoints();
					coll.owner.NotifyChanges();
				}
			}
		}
		
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if(value is Chart3DPointSeriesCollection)
			{
				Chart3DPointSeriesCollection coll = (Chart3DPointSeriesCollection)value;
				// The chart is reached through the series owner's parentData.
				m_chart = coll.owner.parentData.mCtrl;
			}
			return base.EditValue(context, provider, value);
		}
		protected override void DestroyInstance(object inst)
		{
			base.DestroyInstance(inst);
			// After base cleanup, a removed series has its label cleared.
			if(inst is Chart3DPointSeries)
				((Chart3DPointSeries)inst).label = "";
		}
	}
	#endregion
	
	#region Chart3DViewEditor
	[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
	public class Chart3DViewEditor : UITypeEditor
	{
		IWindowsFormsEditorService edSvc = null;
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) 
		{
			// Without a context instance and a provider, or without the editor service, no dialog
			// is shown and the value comes back unchanged.
			if (context != null && context.Instance != null && provider != null) 
			{
				edSvc = (IWindowsFormsEditorService) provider.GetService(typeof(IWindowsFormsEditorService));
				if (edSvc != null) 
				{
					Chart3DView view = null;
					if(value is Chart3DView)
						view = (Chart3DView)value;

					if(view != null && view.ChartArea != null && view.ChartArea.mChart != null)
					{
						// The chart's Repaint setting is saved before the wizard runs and put back
						// afterwards, whatever the wizard did to it.
						bool repaint = view.ChartArea.mChart.Repaint;
						edSvc.ShowDialog((Form)ChartDesigner.CreateWizardAt(view.ChartArea.mChart, 2));
						// The change is reported after every wizard session, whatever the dialog
						// returned.
						if (context != null) context.OnComponentChanged();
						view.ChartArea.mChart.Repaint = repaint;
					}
				}
			}
			// The same view object is returned; the wizard's edits are made on the chart itself.
			return value;
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) 
		{
			if (context != null && context.Instance != null) 
			{
				// Modal makes the property grid show an ellipsis button that calls EditValue;
				// without a context instance the base style is used.
				return UITypeEditorEditStyle.Modal;
			} 
			return base.GetEditStyle(context);
		}	
	}
	#endregion
}
