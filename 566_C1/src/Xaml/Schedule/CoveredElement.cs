/*
 * Tracks, for one visual element, which layout lanes are taken by the appointments drawn over it.
 * Lane indexes are dictionary keys kept contiguous from 0, each valued 0 for free or 1 for busy,
 * so TotalLanes is the highest index plus one.
 */
using System;
using Windows.UI.Xaml;
using C1.MisaVia;
using System.Collections.Generic;

namespace C1.Xaml.Schedule
{
    /// <summary>
    /// Represents an element covered by the CoverElementPane.
    /// </summary>
    public class CoveredElement : DependencyObject
    {
        #region Private data

        private FrameworkElement _owner;
        private Dictionary<int, int> _lanes = new Dictionary<int, int>();
        #endregion

        #region ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="CoveredElement"/> class.
        /// </summary>
        public CoveredElement(FrameworkElement owner)
        {
            if (owner == null)
                throw new ArgumentNullException("owner");
            _owner = owner;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the owner of this object.
        /// </summary>
        /// <value>
        /// The owner.
        /// </value>
        public FrameworkElement Owner
        {
            get { return _owner; }
        }
        #endregion

        #region Methods

        internal void ClearLanes()
        {
            _lanes.Clear();
        }

        /// <summary>
        /// Asking about a lane beyond the current count first pads the dictionary up to it, so a
        /// query can grow TotalLanes.
        /// </summary>
        internal bool IsBusyLane(int laneNumber)
        {
            if (!_lanes.ContainsKey(laneNumber))
                AddLane(laneNumber);
            return _lanes[laneNumber] == 1;
        }

        /// <summary>
        /// Returns false if the lane is already busy. Otherwise the IsBusyLane call has already
        /// created the key, and the lane is marked busy.
        /// </summary>
        internal bool SetBusyLane(int number)
        {
            if (IsBusyLane(number))
                return false;
            if (_lanes.ContainsKey(number))
                _lanes[number] = 1;
            else
            {
                for (int i = _lanes.Count - 1; i < number; i++)
                    _lanes.Add(i, 0);
                _lanes.Add(number, 1);
            }
            return true;
        }

        internal void AddLane()
        {
            _lanes.Add(_lanes.Count, 0);
        }

        /// <summary>
        /// Adds free lanes up to and including number; a number below the count adds nothing.
        /// </summary>
        internal void AddLane(int number)
        {
            for (int i = _lanes.Count; i <= number; i++)
                _lanes.Add(i, 0);
        }

        internal int TotalLanes
        {
            get
            {
                return _lanes.Count;
            }
        }



        #endregion
    }
}
