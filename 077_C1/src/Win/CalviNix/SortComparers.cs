/*
 * Three IComparer classes sort CalviNixLink objects in ascending order by subtracting keys:
 * Percent, then Index, then SortOrder; Index, then SortOrder; or SortOrder alone.
 */
using System;
using System.Collections;
namespace C1.Win.CalviNix{
	class CommandLinkPercentComparer : IComparer
	{
		int IComparer.Compare(object x, object y) {
			CalviNixLink left = (CalviNixLink) x;
			CalviNixLink right = (CalviNixLink) y;
			// A negative difference puts left first. For example, a Percent of 3 against 5 gives
			// -2.
			if (left.Percent == right.Percent) {
				if (left.Index == right.Index) {
					return left.SortOrder - right.SortOrder;
				}
				return left.Index - right.Index;
			}
			return left.Percent - right.Percent;
		}
	}

	class CommandLinkIndexComparer : IComparer
	{
		int IComparer.Compare(object x, object y) {
			CalviNixLink left = (CalviNixLink) x;
			CalviNixLink right = (CalviNixLink) y;
			// Links with equal Index values fall back to SortOrder as the tiebreak.
			if (left.Index == right.Index) {
				return left.SortOrder - right.SortOrder;
			}
			return left.Index - right.Index;
		}
	}

	class CommandLinkSortOrderComparer : IComparer
	{
		int IComparer.Compare(object x, object y) {
			// Casts throw InvalidCastException if the list holds anything but CalviNixLink.
			CalviNixLink left = (CalviNixLink) x;
			CalviNixLink right = (CalviNixLink) y;
			return left.SortOrder - right.SortOrder;
		}
	}
}
