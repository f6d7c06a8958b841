using System.Collections.Generic;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Grid layout whose groups are listed by hand in Items.
    /// </summary>
    public class ManualGridLayout : GridLayout, ISupportUpdater
    {
        IList<ManualGridGroup> _items;

        private void Initialize()
        {
        }

        /// <summary>
        /// Items is read-only. Callers fill the returned list instead of replacing it, so the tag
        /// helper does not treat it as an attribute.
        /// </summary>
        [C1TagHelperIsAttribute(false)]
        public IList<ManualGridGroup> Items
        {
            get { return this._GetItems(); }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ManualGridLayout"/> class.
        /// </summary>
        public ManualGridLayout()
        {
            this.Initialize();
        }

        private IList<ManualGridGroup> _GetItems()
        {
            // Created on first access, so Items never returns null.
            return this._items ?? (this._items = new System.Collections.Generic.List<ManualGridGroup>());
        }

        /// <summary>
        /// Parsed component control which is familiar with <see cref="C1.Web.Mvc.Master"/>
        /// </summary>
        [C1Ignore]
        [System.ComponentModel.Browsable(false)]
        public MVCControl ParsedSetting { get; set; }
    }
}
