using System.Collections.Generic;
using Newtonsoft.Json;

namespace C1.Web.Api.Report.Models
{
    /// <summary>
    /// Represents a node of Catalog, which could be a report, a folder or others.
    /// </summary>
    public class CatalogItem
    {
        private IList<CatalogItem> _items;

        public string Name { get; set; }

        public string Path { get; set; }

        /// <summary>
        /// Type is always written to JSON, even when it holds the enum's default value.
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public CatalogItemType Type { get; set; }

        /// <summary>
        /// Gets a list of child items.
        /// </summary>
        public IList<CatalogItem> Items
        {
            get
            {
                // Created on first read, so Items is never null and callers can add to it
                // directly.
                return _items ?? (_items = new List<CatalogItem>());
            }
        }
    }
}
