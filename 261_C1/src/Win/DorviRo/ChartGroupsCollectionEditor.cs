/*
 * Provides a design-time editor for a chart's group collection that reorders groups by changing
 * each group's DrawingOrder from the up and down buttons. EditValue records the owning chart and
 * snapshots its images before the editor runs, so OnCancelButtonClick can restore them; afterwards
 * it refreshes the context's parent by reflection.
 */
namespace C1.Win.DorviRo
{
  using System;
  using System.Data;
  using System.ComponentModel;
  using System.Drawing.Design;
  using System.Drawing;
  using System.Reflection;
  using C1.Win.DorviRoBase;

  [EditorBrowsable(EditorBrowsableState.Never)]
  public class ChartGroupsCollectionEditor : c1ReadOnlyCollectionEditor
  {
    public ChartGroupsCollectionEditor(Type type)
      : base(type)
    {
    }

    private void RaiseOnComponentChangedForChart()
    {
      if (Context != null)
        Context.OnComponentChanged();
    }

    protected override void OnUpButtonClick(object sender, System.EventArgs e)
    {
      ChartGroup item = (ChartGroup)this.GetCurrentObject();
      if (item != null)
      {
        // Up lowers DrawingOrder by one but not below zero: 1 becomes 0, and 0 stays 0.
        int drawingOrder = item.DrawingOrder;
        if (drawingOrder > 0)
          item.DrawingOrder = drawingOrder - 1;
      }
      RaiseOnComponentChangedForChart();
    }

    protected override void OnDownButtonClick(object sender, System.EventArgs e)
    {
      ChartGroup item = (ChartGroup)this.GetCurrentObject();
      if (item != null)
      {
        int drawingOrder = item.DrawingOrder;
        // Down raises the order only from 0 to 1; a value of 1 or more is left unchanged.
        if (drawingOrder < 1)
          item.DrawingOrder = drawingOrder + 1;
      }
      RaiseOnComponentChangedForChart();
    }

    private Image[] oldImages;

    public override object EditValue(ITypeDescriptorContext context, System.IServiceProvider provider, object value)
    {
      if (value is ChartGroupsCollection)
      {
        ChartGroupsCollection groups = (ChartGroupsCollection)value;
        m_chart = groups.parentGroups._chart;
        // The snapshot must be taken before base.EditValue opens the editor, because cancel
        // restores from it.
        oldImages = Designer.ChartDesignHelper.GrabImageFromChart((DorviRo)m_chart);
      }
      object val = base.EditValue(context, provider, value);
      try
      {
        // Any exception while finding or calling Refresh is ignored, so the edited value is still
        // returned.
        PropertyInfo pi = context.GetType().GetProperty("Parent");
        if (pi != null)
        {
          object parent = pi.GetValue(context, null);
          System.Reflection.MethodInfo mi = parent.GetType().GetMethod("Refresh");
          if (mi != null)
            mi.Invoke(parent, null);
        }
      }
      catch {}
      return val;
    }

    protected override void OnCancelButtonClick(object sender, EventArgs e)
    {
      base.OnCancelButtonClick(sender, e);
      if (oldImages != null && m_chart != null)
        Designer.ChartDesignHelper.RestoreImageFromChart((DorviRo)m_chart, oldImages);
    }
  }
}
