using System.Collections.Generic;
using System.ComponentModel;
using C1.JsonNet;
using C1.Web.Mvc.Serialization;
using SmartAssembly.Attributes;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Defines group that can contain children when LayoutMode is set to <see cref="C1.Web.Mvc.LayoutMode.Split"/>.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscate]
    public partial class SplitGroup : Group, ISplitLayoutItem
    {
        #region ctor

        /// <summary>
        /// Holds both SplitGroup and SplitTile via the shared interface, so split groups can nest;
        /// created on first read.
        /// </summary>
        private IList<ISplitLayoutItem> _children;
        private IList<ISplitLayoutItem> _GetChildren()
        {
            return _children ??
                   (_children = new List<ISplitLayoutItem>());
        }

        /// <summary>
        /// Creates an instance of SplitGroup.
        /// </summary>
        public SplitGroup()
        {
            Initialize();
        }
        #endregion ctor

        private void Initialize()
        {
            // Vertical is the default and must match the DefaultValue attribute.
            Orientation = LayoutOrientation.Vertical;
        }

        #region object model

        /// <summary>
        /// Gets or sets the orientation of the Columns in the Group.
        /// </summary>
        [DefaultValue(LayoutOrientation.Vertical)]
        public LayoutOrientation Orientation { get; set; }

        /// <summary>
        /// Gets or sets the size of the group.
        /// </summary>
        public string Size { get; set; }

        /// <summary>
        /// Gets the children of this <see cref="SplitGroup"/>.
        /// </summary>
        public IList<ISplitLayoutItem> Children { get { return _GetChildren(); } }
        #endregion object model
    }
}
