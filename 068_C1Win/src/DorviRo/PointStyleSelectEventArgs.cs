using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Xml.Serialization;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Resources;

using C1.Win.DorviRoBase;
using C1.Win;
using System.Runtime.CompilerServices;

namespace C1.Win.DorviRo
{
	#region ExposedClasses
	#region DorviRo_PointStyles_Classes
	/// <summary>
	/// A class providing event argument information for a Point select event.
	/// </summary>
	public class PointStyleSelectEventArgs : EventArgs
	{
        private int _seriesIndex;
        private int _pointIndex;
        private bool _selected = false;

        /// <summary>
        /// Selected starts false; a handler can set it.
        /// </summary>
        internal PointStyleSelectEventArgs(int ctrl, int ind)
        {
            _seriesIndex = ctrl;
            _pointIndex = ind;
        }

        /// <summary>
        /// Gets the index of the selected series.
        /// Used if you want to assign custom PointStyles
        /// or know which point of series selected.
        /// </summary>
        public int SeriesIndex
        {
            get { return _seriesIndex; }
        }

        /// <summary>
        /// Gets the index of the selected point.
        /// Used if you want to assign custom PointStyles
        /// or know which point of series selected.
        /// </summary>
        public int PointIndex
        {
            get { return _pointIndex; }
        }

        /// <summary>
        /// Indicates whether this event was fired by 
        /// left mouse button ensuring selection.
        /// </summary>
        public bool Selected
        {
            // Can be set by handlers to mark the point as chosen with the left mouse button.
            get { return _selected; }
            set { _selected = value; }
        }
    }
	#endregion
	#endregion
}
