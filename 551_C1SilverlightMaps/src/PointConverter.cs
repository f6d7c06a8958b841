/*
 * Declares an internal delegate that maps one Point to another.
 */
using System.Windows;

#region ** internal delegates

namespace C1.Silverlight.Maps
{
	internal delegate Point PointConverter(Point pt);
}

#endregion
