using System.ComponentModel;
using C1.Web.Mvc.Serialization;

#if ASPNETCORE
using Microsoft.AspNetCore.Mvc;
#else
using System.Web.Mvc;
#endif

namespace C1.Web.Mvc
{
    /// <summary>
    /// Provides server-side sort, group, filter, pagination capabilities and current record management capabilities to the OData data collection.
    /// </summary>
    [C1TagHelperName("c1-odata-source")]
    public class ODataCollectionViewService<T> : BaseODataCollectionViewService<T>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ODataCollectionViewService{T}"/> class.
        /// </summary>
        public ODataCollectionViewService()
        {
            Initialize();
        }

        private void Initialize()
        {

            PageOnServer = true;
            SortOnServer = true;
            FilterOnServer = true;
            DeferCommits = false;
        }

        /// <summary>
        /// Gets or sets a value indicating whether client code should page exclusively on the server. If this is set to false then client code will page exclusively on the client. The default value is <c>True</c>.
        /// </summary>
        [DefaultValue(true)]
        public bool PageOnServer { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether client code should sort exclusively on the server. If this is set to false then client code will sort exclusively on the client. The default value is <c>True</c>.
        /// </summary>
        [DefaultValue(true)]
        public bool SortOnServer { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether client code should filter exclusively on the server. If this is set to false then client code will filter exclusively on the client. The default value is <c>True</c>.
        /// </summary>
        [DefaultValue(true)]
        public bool FilterOnServer { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether client OData saves will be batched and deferred based on SaveChangesBatchSize and UpdateInterval. The default value is <c>False</c>.
        /// </summary>
        [DefaultValue(false)]
        public bool DeferCommits { get; set; }
    }
}
