/*
 * Typed ArrayList wrappers: ElementList holds chart elements for hit testing and pruning, and
 * PieSegmentList holds pie segments; each adds a casting indexer over the base list.
 */
using System.Collections;

namespace C1.Win.DorviRo
{
	/// <summary>
	/// base array for all polygons on surface
	/// </summary>
	internal class ElementList : System.Collections.ArrayList
	{
		[System.Runtime.CompilerServices.IndexerNameAttribute("Item")]
		public new ChartElement2 this [int index]
		{
			get
			{
				return (ChartElement2)base[index];
			}
		}
		public void AddRange(ChartElement2[] pbs)
		{
			foreach(ChartElement2 pb in pbs)
			{
				if(pb != null)
				{
					Add(pb);
				}
			}
		}
		/// <summary>
		/// Keeps the nearest element whose DistanceTo is below dist; dist shrinks with each match,
		/// so a later element must be strictly closer to replace it. A rounded distance of 0 stops
		/// the scan, and the outputs stay -1 when nothing qualifies.
		/// </summary>
		public bool HitTest(double x, double y, double dist, out int csvi, out int p, out double dist3d)
		{
			bool temp = false;
			csvi = -1;
			p = -1;
			dist3d = -1;
			foreach(ChartElement2 pb in this)
			{
				double tmpDist = pb.DistanceTo((float)x, (float)y);
				if(tmpDist < dist)
				{
					temp = true;
					dist = tmpDist;
					dist3d = C1.Win.DorviRoBase.ChartPainter.Round(tmpDist);
					csvi = pb.anchorX;
					p = pb.anchorY;
					if(dist3d == 0) break;
				}
			}
			return temp;
		}
		public void RemoveMarked()
		{
			// Walks backward so RemoveAt never shifts an index still to be visited.
			for(int i = Count - 1; i >= 0; i--)
			{
				if(this[i].markedForRemoval)
				{
					RemoveAt(i);
				}
			}
		}
	}

	/// <summary>
	/// base array for all new bars on surface
	/// All elements should be type of PieSegment
	/// </summary>
	internal class PieSegmentList : System.Collections.ArrayList
	{
		[System.Runtime.CompilerServices.IndexerNameAttribute("Item")]
		public new PieSegment this [int index]
		{
			get
			{
				return (PieSegment)base[index];
			}
		}
	}
}
