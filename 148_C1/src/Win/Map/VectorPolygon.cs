using System;
using C1.FlexMap;

namespace C1.Win.Map
{
    /// <summary>
    /// The polygon element.
    /// </summary>
    public class VectorPolygon : VectorItem
    {
        /// <summary>
        /// Gets the type of this vector element.
        /// </summary>
        public override VectorType Type
        {
            get { return VectorType.Polygon; }
        }
    }
}
