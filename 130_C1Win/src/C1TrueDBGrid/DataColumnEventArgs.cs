/*
 * Event arguments that hold one C1DataColumn; only code in this assembly can create them.
 */
namespace C1.Win.C1TrueDBGrid
{
    using System;

    public class DataColumnEventArgs : System.EventArgs
    {
        private C1DataColumn column = null;
        internal DataColumnEventArgs(C1DataColumn dc)
        {
            column = dc;
        }
	}
}
