using System.Collections.Generic;
using System.Collections;
using System.Web.Mvc;
using C1.Web.Mvc.Serialization;
using C1.Web.Mvc.WebResources;
using C1.JsonNet;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Represents a Manual grid layout for the GroupPanel.
    /// </summary>
    public class ManualGridLayout : GridLayout
    {
        /// <summary>
        /// Created on first read of Items; Items has no setter, so groups are added to this list
        /// directly.
        /// </summary>
        private IList<ManualGridGroup> _items;

        #region Ctors
        void Initialize()
        {
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Collection of ManualGridGroup used in Group Panel.
        /// </summary>
        public IList<ManualGridGroup> Items 
        {
            get { return _GetItems(); }
        }
 
        /// <summary>
        /// Creates one of the <see cref="ManualGridLayout"/> controls.
        /// </summary>
        /// <param name="helper">The System.Web.Mvc.HtmlHelper object to use.</param>
        public ManualGridLayout(HtmlHelper helper)
            : base(helper)
        {
            Initialize();
        }

        #endregion
        #region Implementation

        private IList<ManualGridGroup> _GetItems()
        {
            // Never null: the first read creates an empty list, and later reads return that same
            // instance.
            return _items ?? (_items = new List<ManualGridGroup>());
        }
       
        #endregion
    }
}
