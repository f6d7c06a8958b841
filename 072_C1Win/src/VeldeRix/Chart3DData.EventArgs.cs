/*
 * Declares a data-free event-args type and the delegate signature that handlers use.
 */
using System;

namespace C1.Win.VeldeRix
{
	public class Chart3DDataEventArgs : EventArgs
	{
        public Chart3DDataEventArgs() : base() { }
    }

    public delegate void DataChangeEventHandler(object sender, Chart3DDataEventArgs e);

}
