using System.CodeDom.Compiler;
using System;
using SmartAssembly.Attributes;
using C1.JsonNet;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Provides a member to store item data and error message of operation.
    /// </summary>
    [DoNotObfuscate]
    [GeneratedCode(AssemblyInfo.Version, "")]
    public partial class CollectionViewItemResult<T> : OperationResult
    {
        #region initialization
        private void Initialize()
        {
        }
        #endregion initialization
        #region Object Model
        /// <summary>
        /// Gets or sets the item data. It could be the record data or other information.
        /// </summary>
        [JsonConverter(typeof(PascalCaseJsonConverter))]
        public T Data { get; set; }
        #endregion Object Model
    }
}
