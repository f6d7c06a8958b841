namespace C1.Web.Mvc
{
    using C1.Web.Mvc.Serialization;
    using System.Collections.Generic;

    /// <summary>
    /// Represents the Annotation object which display the polygon graphic.
    /// </summary>
    public class Polygon : Shape
    {
        private List<DataPoint> _points;
        private void Initialize()
        {
        }

        /// <summary>
        /// Gets the collection of the DataPoint such as: { x : 0, y: 0 }.
        /// </summary>

        public List<DataPoint> Points
        {
            // No setter; callers add points to the list, which is created on first read and never
            // null.
            get { return _GetPoints(); }
        }

        private List<DataPoint> _GetPoints()
        {
            return _points ?? (_points = new List<DataPoint>());
        }
    }
}
