/*
 * Keeps the polygon elements of a chart for hit testing. Callers add PolygonElement instances, and
 * FindNearest scans them for the closest element within a distance limit. It returns that
 * element's group and series through ref and out parameters.
 */
using System.Collections;
using System.Collections.Generic;
using C1.Win.DorviRo;

namespace C1.Win.DorviRo
{
	internal class ChartElementList : ArrayList
	{
		public ChartElementList()
		{
		}

		public ChartElementList(int capacity)
			: base(capacity)
		{
		}

		public PolygonElement GetElement(int index)
		{
			return (PolygonElement)(base[index]);
		}

		public void AddElements(PolygonElement[] objs)
		{
			base.AddRange(objs);
		}

		public bool FindNearest(
			int X, 
			int Y, 
			double hitValue, 
			ref int chartGroup, 
			out int series, 
			out int subclassIndex)
		{
			// hitValue is the distance limit and tightens to each closer match. A nonnegative
			// chartGroup restricts matches to elements whose anchorX equals it. A negative
			// chartGroup searches all groups and reports the group found. The scan returns early
			// when ChartPainter.GetHitIndex maps a match's distance to 0. chartGroup is left
			// unchanged when nothing is found.
			bool foundIt = false;
			PolygonElement subclass = null;

			series = -1;
			subclassIndex = -1;

			if (chartGroup >= 0)
			{
				foreach(PolygonElement subObj in this)
				{
					subclass = subObj as PolygonElement;
					double val = subclass.DistanceTo(X, Y);
					if (val < hitValue && subclass.anchorX == chartGroup)
					{
						foundIt = true;
						hitValue = val;
						subclassIndex = C1.Win.DorviRoBase.ChartPainter.GetHitIndex(val);
						chartGroup = subclass.anchorX;
						// The series is read through a cast to ChartElement2, so every element
						// that matches must be one.
						series = ((ChartElement2)subclass).anchorY;
						if (subclassIndex == 0)
						{
							return foundIt;
						}
					}
				}
			}
			else
			{
				// in the case of chartGroup < 0
				foreach(PolygonElement cb in this)
				{
					double val =cb.DistanceTo(X, Y);
					if (val < hitValue)
					{
						foundIt = true;
						hitValue = val;
						subclassIndex = C1.Win.DorviRoBase.ChartPainter.GetHitIndex(val);
						chartGroup = cb.anchorX;
						series = ((ChartElement2)cb).anchorY;
						if (subclassIndex == 0)
						{
							return foundIt;
						}
					}
				}
			}

			return foundIt;
		}
	}
}
