using System.CodeDom.Compiler;
using System;
using SmartAssembly.Attributes;
using System.Collections.Generic;
using C1.JsonNet;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc
{
    /// <summary>
    /// The request for editing data.
    /// </summary>
    [DoNotObfuscate]
    [GeneratedCode(AssemblyInfo.Version, "")]
    public partial class CollectionViewEditRequest<T> : CollectionViewRequest<T>
    {
        #region initialization
        private void Initialize()
        {
        }
        #endregion initialization
        #region Object Model
        /// <summary>
        /// Gets or sets the operating items with operation type.
        /// </summary>
        [JsonConverter(typeof(PascalCaseJsonConverter))]
        public IList<T> OperatingItems { get; set; }
        #endregion Object Model
    }
}
