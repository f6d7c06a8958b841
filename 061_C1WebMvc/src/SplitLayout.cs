using System.Collections.Generic;
using System.ComponentModel;
using System.Collections;
using System.Web.Mvc;
using C1.Web.Mvc.Serialization;
using C1.Web.Mvc.Localization;
using C1.JsonNet;
using System.Web.UI;
using static C1.Web.Mvc.WebResources.Definitions;
using C1.Web.Mvc.WebResources;


namespace C1.Web.Mvc
{
    /// <summary>
    /// Represents a Split Layout for the <see cref="C1.Web.Mvc.LayoutDocument"/>.
    /// </summary>
    public class SplitLayout : LayoutBase
    {        
        /// <summary>
        /// Created on first read of Items; Items has no setter.
        /// </summary>
        private IList<ISplitLayoutItem> _items;       

        void Initialize()
        {
            // Kept in step with DefaultValue(LayoutOrientation.Vertical) on Orientation.
            Orientation = LayoutOrientation.Vertical;
        }
        /// <summary>
        /// Creates the instance of SplitLayout.
        /// </summary>
        /// <param name="helper">The HtmlHelper that will be used to generate the script bindings.</param>
        public SplitLayout(HtmlHelper helper)
            : base(helper)
        {
            Initialize();
        }
      
        /// <summary>
        /// Collection of ISplitLayout split groups SplitGroup used in <see cref="SplitLayout"/>.
        /// </summary>
        public IList<ISplitLayoutItem> Items 
        {
            get { return _GetItems(); }
        }

        /// <summary>
        /// Gets or sets the orientation of the split layout.
        /// </summary>
        [DefaultValue(LayoutOrientation.Vertical)]
        public LayoutOrientation Orientation 
        {
            get ; set;
        }

        private IList<ISplitLayoutItem> _GetItems()
        {
            // Never null: the first read creates an empty list, and that same list is returned
            // afterwards.
            return _items ?? (_items = new List<ISplitLayoutItem>());
        }       
    }
}
