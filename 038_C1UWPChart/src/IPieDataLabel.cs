/*
 * Declares pie label settings; it matches IChartDataLabel except that Position uses
 * PieLabelPosition, whose values are None, Inside, Center and Outside.
 */
using System.ComponentModel;
using C1.UWP.Core;
using C1.UWP;
namespace C1.UWP.Chart
{
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
	public partial interface IPieDataLabel:IStyleProvider{
         string Content { get; set; }
        PieLabelPosition Position { get; set; }
        bool Border { get; set; }
        bool ConnectingLine { get; set; }
        int Offset { get; set; }
      
    }
}
