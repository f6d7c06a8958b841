#if MVC5
using System.ComponentModel;
using System.Web.Mvc;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Extends <see cref="CollectionViewService{T}"/> to create client data collection view to consume OData service.
    /// </summary>
    /// <typeparam name="T">The type of item contained in underlying collection view.</typeparam>
    public class ODataCollectionViewService<T> : BaseODataCollectionViewService<T>
    {
        internal override string ClientClass
        {
            get
            {
                return "ODataCollectionView";
            }
        }

        internal ODataCollectionViewService( HtmlHelper helper ) : 
            base( helper )
        {
            this.Initialize();
        }

        private void Initialize()
        {
            this.PageOnServer = true;
            this.SortOnServer = true;
            this.FilterOnServer = true;
            this.DeferCommits = false;
        }

        /// <summary>
        /// Gets or sets a value indicating whether paging is performed server side.
        /// </summary>
        [DefaultValue( true )]
        public bool PageOnServer { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether sorting is performed server side.
        /// </summary>
        [DefaultValue( true )]
        public bool SortOnServer { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether filtering is performed server side.
        /// </summary>
        [DefaultValue(true)]
        public bool FilterOnServer { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether commits are deferred until SaveChanges is called.
        /// </summary>
        [DefaultValue( false )]
        public bool DeferCommits { get; set; }
    }
}
#endif
