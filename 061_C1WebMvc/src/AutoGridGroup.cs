using System.Collections.Generic;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Represents a group tile of <see cref="AutoLayout"/>.
    /// </summary>
    public class AutoGridGroup : Group
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AutoGridGroup"/> class. 
        /// </summary>
        public AutoGridGroup()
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
        /// Gets the child <see cref="AutoGridTile"/>.
        /// </summary>
        public IList<AutoGridTile> Children { get { return _GetChildren(); } }

        IList<AutoGridTile> _children;
        IList<AutoGridTile> _GetChildren()
        {
            // Created on first access, so Children is never null.
            return _children ?? (_children = new List<AutoGridTile>());

        }

    }
}
