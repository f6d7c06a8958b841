using System.CodeDom.Compiler;
using System;
using SmartAssembly.Attributes;

namespace C1.Web.Mvc
{
    /// <summary>
    /// The request for batch editing data.
    /// </summary>
    [DoNotObfuscate]
    [GeneratedCode(AssemblyInfo.Version, "")]
    public partial class CollectionViewBatchEditRequest<T> : CollectionViewRequest<T>
    {
        #region initialization
        private void Initialize()
        {
        }
        #endregion initialization
        #region Object Model
        /// <summary>
        /// Gets or sets the operating items.
        /// </summary>
        public BatchOperatingData<T> OperatingItems { get; set; }
        #endregion Object Model

    }
}
