/*
 * Holds one set of DataPoint values produced by a SplineInterpolator built in the constructor.
 * GetPoints fetches the interpolator's points once and caches them; ReversePoints and SaveState
 * act on that cached array, so GetPoints must run first. SaveState snapshots the points and both
 * flags, and GetInvalidFlag and GetGapFlag report the snapshot rather than the live values.
 */
using System;

namespace C1.Win.DorviRo
{
	internal partial class PointFilterState
	{
		private SplineInterpolator interpolator = null;
		private DataPoint[] savedPoints = null;
		private bool preserveOrder = false;
		private bool nonMonotonic = false;
		private bool savedNonMonotonic = false;
		private bool savedPreserveOrder = false;
		public PointFilterState()
		{
		}

		public PointFilterState(DataPoint[] source, bool keepOrder)
		{
			interpolator = new SplineInterpolator(source, keepOrder);
			nonMonotonic = interpolator.IsNonMonotonic();
			preserveOrder = interpolator.IsPreserveOrder();
		}
		public DataPoint[] GetPoints()
		{
			if (points == null)
			{
				points = interpolator.GetPoints();
			}
			return points;
		}
		private DataPoint[] points = null;

		public DataPoint[] GetSavedPoints()
		{
			return savedPoints;
		}

		public bool GetInvalidFlag()
		{
			return savedNonMonotonic;
		}

		public bool GetGapFlag()
		{
			return savedPreserveOrder;
		}
		private bool[] visibilityFlags = null;
		/// <summary>
		/// Created on first call with one true entry per cached point, and stays null when there
		/// are no points; IsVisible treats null as all visible.
		/// </summary>
		public bool[] GetVisibilityFlags()
		{
			if (visibilityFlags == null)
			{
				DataPoint[] current = GetPoints();
				if (current != null)
				{

					int count = current.Length;
					visibilityFlags = (bool[])System.Array.CreateInstance(typeof(bool), count);
					for (int index = 0; index < count; index++)
					{
						visibilityFlags[index] = true;
					}
				}
			}
			return visibilityFlags;
		}

		public bool IsVisible(int index)
		{
			if (visibilityFlags == null)
			{
				return true;
			}
			return visibilityFlags[index];
		}
		public bool GetHasInvalid()
		{
			return nonMonotonic;
		}

		public void ReversePoints()
		{
			int count = points.Length;
			for (int low = 0, high = count - 1; high > low; low++, high--)
			{
				DataPoint temp = points[low];
				points[low] = points[high];
				points[high] = temp;
			}
		}

		public void SaveState()
		{
			// Array Clone makes a shallow copy, so reversing the cached array afterwards does not
			// reorder the snapshot.
			savedPoints = (DataPoint[])points.Clone();
			savedPreserveOrder = preserveOrder;
			savedNonMonotonic = nonMonotonic;
		}
		/// <summary>
		/// Forwards to the three-argument overload with no override flags.
		/// </summary>
		public void Initialize(DataPoint[] source, bool keepOrder)
		{
			Initialize(source, keepOrder, (bool[])null);
		}
		/// <summary>
		/// Returns false when overrides is given and marks this index, and otherwise returns value;
		/// value true with overrides[index] true gives false.
		/// </summary>
		private bool GetEffectiveFlag(bool value, bool[] overrides, int index)
		{
			if (overrides != null)
			{
				if (overrides[index])
				{
					return false;
				}
			}
			return value;
		}
	}
}
