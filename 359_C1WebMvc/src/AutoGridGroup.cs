using System.Collections.Generic;
using C1.JsonNet;
using C1.Web.Mvc.Serialization;
using SmartAssembly.Attributes;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Defines group that can contain children when LayoutMode is set to 
    /// <see cref="C1.Web.Mvc.LayoutMode.AutoGrid"/>.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscate]
    public partial class AutoGridGroup : Group
    {
        #region ctor

        /// <summary>
        /// Created on first read so Children is never null; only AutoGridTile items can be added.
        /// </summary>
        private IList<AutoGridTile> _children;
        private IList<AutoGridTile> _GetChildren()
        {
            return _children ??
                   (_children = new List<AutoGridTile>());
        }

        /// <summary>
        /// Creates an instance of AutoGridGroup.
        /// </summary>
        public AutoGridGroup()
        {
            // Initialize sets nothing; the group is defined only by its Children.
            Initialize();
        }
        #endregion ctor

        private void Initialize()
        {
        }

        #region object model

        /// <summary>
        /// Gets the children tiles of this <see cref="AutoGridGroup"/>.
        /// </summary>
        public IList<AutoGridTile> Children { get { return _GetChildren(); } }
        #endregion object model

    }
}
