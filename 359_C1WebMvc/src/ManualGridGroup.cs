using System.Collections.Generic;
using C1.JsonNet;
using C1.Web.Mvc.Serialization;
using SmartAssembly.Attributes;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Defines group that can contain children when LayoutMode is set to 
    /// <see cref="C1.Web.Mvc.LayoutMode.ManualGrid"/>.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscate]
    public partial class ManualGridGroup : Group
    {
        #region ctor

        /// <summary>
        /// Created on first read; this group holds only ManualGridTile items.
        /// </summary>
        private IList<ManualGridTile> _children;
        private IList<ManualGridTile> _GetChildren()
        {
            return _children ??
                   (_children = new List<ManualGridTile>());
        }
        /// <summary>
        /// Creates an instance of ManualGridGroup.
        /// </summary>
        public ManualGridGroup()
        {
            // Initialize adds no defaults; the group carries only its Children.
            Initialize();
        }
        #endregion ctor

        private void Initialize()
        {
        }

        #region object model

        /// <summary>
        /// Gets the children tiles of this <see cref="ManualGridGroup"/>.
        /// </summary>
        public IList<ManualGridTile> Children { get { return _GetChildren(); } }
        #endregion object model
    }
}
