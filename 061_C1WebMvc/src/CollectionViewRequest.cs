using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using C1.JsonNet;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Defines the data model for CollectionView request data.
    /// </summary>
    public class CollectionViewRequest<T>
    {
        /// <summary>
        /// Never called; numeric fields default to 0 and Top to null.
        /// </summary>
        void Initialize()
        {
            
        }
        /// <summary>
        /// Gets or sets the command type.
        /// </summary>
        public CollectionView.CommandType Command { get; set; }

        /// <summary>
        /// Gets or sets the index of requested page.
        /// </summary>
        public int PageIndex { get; set; }

        /// <summary>
        /// Gets or sets the page size.
        /// </summary>
        public int PageSize { get; set; }
        /// <summary>
        /// Gets or sets the sort descriptions.
        /// </summary>
        public IList<SortDescription> SortDescriptions { get; set; }
        /// <summary>
        /// Gets or sets the number of records to skip.
        /// </summary>
        public int Skip { get; set; }
        /// <summary>
        /// Gets or sets the number of records to take.
        /// </summary>
        public int? Top { get; set; }
        /// <summary>
        /// Gets or sets the column name.
        /// </summary>
        public string Column { get; set; }
        /// <summary>
        /// Indicates whether the distinct value will be applied.
        /// </summary>
        public bool Distinct { get; set; }

        /// <summary>
        /// Keys are case-insensitive, so "Foo" and "foo" refer to the same entry; assigning a new
        /// Hashtable through the setter replaces it and drops this case-insensitivity.
        /// </summary>
        Hashtable _extraRequestData = CollectionsUtil.CreateCaseInsensitiveHashtable();
        /// <summary>
        /// Gets a hashtable containing custom properties of request data.
        /// </summary>
        public Hashtable ExtraRequestData {
            get { return _extraRequestData; }
            set { _extraRequestData = value; }
        }
    }
}
