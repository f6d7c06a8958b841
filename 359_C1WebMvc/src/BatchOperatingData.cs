using System.CodeDom.Compiler;
using System;
using SmartAssembly.Attributes;
using System.Collections.Generic;
using C1.JsonNet;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Provides information about the edit changes.
    /// </summary>
    [DoNotObfuscate]
    [GeneratedCode(AssemblyInfo.Version, "")]
    public partial class BatchOperatingData<T> 
    {

        #region initialization
        private void Initialize()
        {
        }
        #endregion initialization
        #region Object Model
        /// <summary>
        /// Gets or sets the created items.
        /// </summary>
        [JsonConverter(typeof(PascalCaseJsonConverter))]
        public IList<T> ItemsCreated { get; set; }

        /// <summary>
        /// Gets or sets the updated items.
        /// </summary>
        [JsonConverter(typeof(PascalCaseJsonConverter))]
        public IList<T> ItemsUpdated { get; set; }
     
        /// <summary>
        /// Gets or sets the deleted items.
        /// </summary>
        [JsonConverter(typeof(PascalCaseJsonConverter))]
        public IList<T> ItemsDeleted { get; set; }

        #endregion Object Model
    }
}
