/*
 * Extends the axis-based chart with polar geometry: a center and radius, point and angle
 * conversion, a settable start angle, and flags for reversed direction and polar mode.
 */
using System;
using System.ComponentModel;
using C1.UWP.Core;
namespace C1.UWP.Chart
{
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public partial interface IRadarChart:IChart,IChartBase,IStyleProvider,IPalette,IBrushConverter{
    
        _Point Center { get; }
        _Point Convert(_Point pt);
        double ConvertAngle(double val);
        double Radius { get; }
        double StartAngle { get; set; }
        bool Reversed { get; }
        bool IsPolar { get; }
      
    }
}
