using System.Collections.Generic;
using Newtonsoft.Json;

namespace C1.Web.Api.DataEngine.Models
{
    /// <summary>
    /// Class for Engine Request
    /// </summary>
    public class EngineRequest
    {
        /// <summary>
        /// Analysis token
        /// </summary>
        internal string AnalysisToken { get; set; }
        
        private const char PATH_SEPARATOR = '/';

        /// <summary>
        /// The definition of the current view
        /// </summary>
        [JsonConverter(typeof(ViewConverter))]
        public Dictionary<string, object> View { get; set; }
        
        internal string FieldName { get; set; }

        internal EngineCommand Command { get; set; }

        internal string DataSourceKey { get; set; }
    }
}
