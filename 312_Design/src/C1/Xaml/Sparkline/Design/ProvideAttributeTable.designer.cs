namespace C1.Xaml.Sparkline.Design
{
    public class ProvideAttributeTable : ProvideAttributeTableBase
    {
        protected override void AttributeTableHook()
        {
            Main<C1Sparkline>(null);
            AddCustomAttributes<C1Sparkline>(x => x.ShowFirst, System.ComponentModel.CategoryAttribute.Appearance);
            AddCustomAttributes<C1Sparkline>(x => x.ShowHigh, System.ComponentModel.CategoryAttribute.Appearance);
            AddCustomAttributes<C1Sparkline>(x => x.ShowLast, System.ComponentModel.CategoryAttribute.Appearance);
            AddCustomAttributes<C1Sparkline>(x => x.ShowLow, System.ComponentModel.CategoryAttribute.Appearance);
            AddCustomAttributes<C1Sparkline>(x => x.ShowMarkers, System.ComponentModel.CategoryAttribute.Appearance);
            AddCustomAttributes<C1Sparkline>(x => x.ShowNegative, System.ComponentModel.CategoryAttribute.Appearance);
            AddCustomAttributes<C1Sparkline>(x => x.DisplayEmptyCellsAs, System.ComponentModel.CategoryAttribute.Appearance);
            AddCustomAttributes<C1Sparkline>(x => x.DisplayHidden, System.ComponentModel.CategoryAttribute.Appearance);
            AddCustomAttributes<C1Sparkline>(x => x.DisplayXAxis, System.ComponentModel.CategoryAttribute.Appearance);
            AddCustomAttributes<C1Sparkline>(x => x.NegativeColor, System.ComponentModel.CategoryAttribute.Appearance);
            AddCustomAttributes<C1Sparkline>(x => x.LowMarkerColor, System.ComponentModel.CategoryAttribute.Appearance);
            AddCustomAttributes<C1Sparkline>(x => x.HighMarkerColor, System.ComponentModel.CategoryAttribute.Appearance);
            AddCustomAttributes<C1Sparkline>(x => x.SeriesColor, System.ComponentModel.CategoryAttribute.Appearance);
            AddCustomAttributes<C1Sparkline>(x => x.MarkersColor, System.ComponentModel.CategoryAttribute.Appearance);
            AddCustomAttributes<C1Sparkline>(x => x.MaxAxisType, System.ComponentModel.CategoryAttribute.Appearance);
            AddCustomAttributes<C1Sparkline>(x => x.MinAxisType, System.ComponentModel.CategoryAttribute.Appearance);
            AddCustomAttributes<C1Sparkline>(x => x.LineWeight, System.ComponentModel.CategoryAttribute.Appearance);
            AddCustomAttributes<C1Sparkline>(x => x.ManualMin, System.ComponentModel.CategoryAttribute.Appearance);
            AddCustomAttributes<C1Sparkline>(x => x.ManualMax, System.ComponentModel.CategoryAttribute.Appearance);
            AddCustomAttributes<C1Sparkline>(x => x.FirstMarkerColor, System.ComponentModel.CategoryAttribute.Appearance);
            AddCustomAttributes<C1Sparkline>(x => x.LastMarkerColor, System.ComponentModel.CategoryAttribute.Appearance);
            AddCustomAttributes<C1Sparkline>(x => x.AxisColor, System.ComponentModel.CategoryAttribute.Appearance);
            AddCustomAttributes<C1Sparkline>(x => x.SparklineType, System.ComponentModel.CategoryAttribute.Appearance);
            AddCustomAttributes<C1Sparkline>(x => x.Data, System.ComponentModel.CategoryAttribute.Appearance);
            AddCustomAttributes<C1Sparkline>(x => x.DateAxisData, System.ComponentModel.CategoryAttribute.Appearance);
        }
    }
}
