using System;

namespace C1.Win.FlexReport.Chart
{
    ///<summary>
    /// Describes the collection of <see cref="Chart3DPoint"/> points.
    ///</summary>
    public class Chart3DPointsCollection : ChartObjectCollection<Chart3DPoint>
    {
        /// <summary>
        /// Owning series; fixed at construction and never reassigned here.
        /// </summary>
        private readonly Chart3DPointSeries _parent;

        internal Chart3DPointsCollection(Chart3DPointSeries parent)
        {
            _parent = parent;
        }

        /// <summary>
        /// Gets the parent object.
        /// </summary>
        internal Chart3DPointSeries Parent
        {
            get { return _parent; }
        }

        /// <summary>
        /// Deserialization path: routes through InternalAdd so loaded points get the same ownership
        /// check and Parent assignment as Add.
        /// </summary>
        internal override void SerializeAdd(object obj)
        {
            Chart3DPoint p = (Chart3DPoint)obj;
            InternalAdd(p);
        }

        internal override void OnInsertComplete(int index, Chart3DPoint point)
        {
            // A point may belong to only one collection at a time; inserting a point that still
            // has a Parent throws instead of silently moving it.
            if (point.Parent != null)
                throw new ArgumentException(string.Format(DevStrings.ChartFieldExceptionItemNotBelong, "Point"));

            base.OnInsertComplete(index, point);
            // Parent is set only after the base insert completes, so a failed insert leaves the
            // point unowned.
            point.Parent = this;
        }

        internal override void OnRemoveComplete(int index, Chart3DPoint point)
        {
            base.OnRemoveComplete(index, point);
            // Clearing Parent lets the removed point be added to another collection later.
            point.Parent = null;
        }

        internal override void OnClear()
        {
            // The loop runs after base.OnClear, so it only reaches points still enumerable here;
            // this releases their ownership.
            base.OnClear();

            // notify each point that it no longer belongs to this collection
            foreach (Chart3DPoint p in this)
                p.Parent = null;
        }

        /// <summary>
        /// Adds a new object to the collection.
        /// </summary>
        /// <param name="point">Object to add to the collection.</param>
        public void Add(Chart3DPoint point)
        {
            InternalAdd(point);
        }

        /// <summary>
        /// Adds a new point to the collection.
        /// </summary>
        /// <returns>The added point.</returns>
        public Chart3DPoint AddNewPoint()
        {
            var point = new Chart3DPoint();
            Add(point);
            return point;
        }

        /// <summary>
        /// Removes an item at the specified index.
        /// </summary>
        /// <param name="index">Index where to remove item.</param>
        public void RemoveAt(int index)
        {
            InternalRemoveAt(index);
        }

        /// <summary>
        /// Removes a point from the collection.
        /// </summary>
        /// <param name="point">The point to remove.</param>
        public void Remove(Chart3DPoint point)
        {
            // Removing a point not in the collection is a no-op rather than an error.
            int index = IndexOf(point);
            if (index >= 0)
                RemoveAt(index);
        }

        /// <summary>
        /// Removes all elements from the collection.
        /// </summary>
        /// <remarks>This method is an O(n) operation, where n is Count.</remarks>
        public void Clear()
        {
            InternalClear();
        }
    }
}
