/*
 * Keyed by each CoveredElement's owner visual, so a visual appears at most once. Adds lane queries
 * across all members: GetFreeLane finds and reserves a lane that is free on every member.
 */
using System.Collections.Generic;
using Windows.UI.Xaml;
using C1.MisaVia;

namespace C1.Xaml.Schedule
{
    /// <summary>
    /// Represents a collection of covered elements.
    /// </summary>
    public class CoveredElementsCollection : C1ObservableKeyedCollection<FrameworkElement, CoveredElement>
    {
        #region Methods

        internal void ClearLanes()
        {
            for (int i = 0; i < Count; i++)
            {
                this[i].ClearLanes();
            }
        }

        /// <summary>
        /// Scans lanes 0 up to TotalLanes for the first one busy on no member; members with lanes
        /// {0 busy, 1 free} and {0 free, 1 free} get lane 1. If every lane is taken, a new lane is
        /// appended to each member and used. The chosen lane is then marked busy on all members.
        /// With no members -1 is returned.
        /// </summary>
        internal int GetFreeLane()
        {
            var totalLanes = TotalLanes;
            int lane = -1;
            for (int i = 0; i < totalLanes; i++)
            {
                bool found = true;
                for (int j = 0; j < Count; j++)
                {
                    if (this[j].IsBusyLane(i))
                    {
                        found = false;
                        break;
                    }
                }
                if (found)
                {
                    lane = i;
                    break;
                }
            }
            if (lane == -1)
            {
                lane = totalLanes;
                for (int j = 0; j < Count; j++)
                {
                    this[j].AddLane();
                }
            }
            for (int j = 0; j < Count; j++)
            {
                this[j].SetBusyLane(lane);
            }
            return lane;
        }
        #endregion

        #region Base class overriden members

        /// <summary>
        /// Extracts the key from the specified element.
        /// </summary>
        /// <param name="item">The element from which to extract the key.</param>
        /// <returns>The key for the specified element.</returns>
        protected override FrameworkElement GetKeyForItem(CoveredElement item)
        {
            return item.Owner;
        }
        #endregion

        #region Properties

        internal ICollection<FrameworkElement> Elements
        {
            get { return Dictionary.Keys; }
        }

        /// <summary>
        /// Largest lane count among members, or -1 when the collection is empty.
        /// </summary>
        internal int TotalLanes
        {
            get
            {
                int maxLanes = -1;
                for (int i = 0; i < Count; i++)
                {
                    int lanes = this[i].TotalLanes;
                    if (lanes > maxLanes)
                        maxLanes = lanes;
                }
                return maxLanes;
            }
        }
        #endregion

        #region Other

        /// <summary>
        /// True when the counts match and every owner appears in coll, regardless of order.
        /// </summary>
        internal bool IsEqualCollection(IList<FrameworkElement> coll)
        {
            if (Count == coll.Count)
            {
                foreach (CoveredElement e in Items)
                {
                    if (!coll.Contains(e.Owner))
                        return false;
                }
                return true;
            }
            return false;
        }

        #endregion
    }
}
