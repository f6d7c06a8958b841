using System.Collections.Generic;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Represents a group tile of <see cref="ManualLayout"/>.
    /// </summary>
    public class ManualGridGroup : Group
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ManualGridGroup"/> class. 
        /// </summary>
        public ManualGridGroup()
        {
            Initialize();
        }

        /// <summary>
        /// Initializes property values using attributes if available.
        /// </summary>
        private void Initialize()
        {
        }

        /// <summary>
        /// Gets the child <see cref="ManualGridTile"/>.
        /// </summary>
        public IList<ManualGridTile> Children { get { return _GetChildren(); } }

        IList<ManualGridTile> _children;
        IList<ManualGridTile> _GetChildren()
        {
            // Created on first access and reused, so items added through Children are kept.
            return _children ?? (_children = new List<ManualGridTile>());

        }
    }
}
