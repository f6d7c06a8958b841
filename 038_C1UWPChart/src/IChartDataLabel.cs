/*
 * Declares the data label settings for an axis-based chart: content, position, border, connecting
 * line and an integer offset; IPieDataLabel mirrors it with a pie position type.
 */
using System.ComponentModel;
using C1.UWP.Core;
using C1.UWP;
namespace C1.UWP.Chart
{
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public partial interface IChartDataLabel:IStyleProvider
    {
    
        string Content { get; set; }
        ChartLabelPosition Position { get; set; }
        bool Border { get; set; }
        bool ConnectingLine { get; set; }
        int Offset { get; set; }
        
       
    }
}
