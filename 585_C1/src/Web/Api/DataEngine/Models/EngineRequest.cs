using System.Collections.Generic;

namespace C1.Web.Api.DataEngine.Models
{
	/// <summary>
	/// Base parameter for ueries data and so on.
	/// </summary>
	public class EngineRequest
	{  
		/// <summary>
		/// path separator in the json path
		/// </summary>
		private const char PATH_SEPARATOR = '/';

		/// <summary>
		/// Gets or sets the analysis token.
		/// </summary>
		/// <value>
		/// The analysis token.
		/// </value>
		internal string AnalysisToken { get; set; }


        /// <summary>
        /// Gets or sets the <see cref="View"/> contains <see cref="Field"/> information. 
        /// </summary>
        /// <value>
		/// Request to get data information for the view.
		/// </value>
        [Newtonsoft.Json.JsonConverter(typeof(ViewConverter))]
        public Dictionary<string, object> View { get; set; }


        /// <summary>
        /// Gets or sets the name of the field.
        /// </summary>
        /// <value>
        /// The name of the field.
        /// </value>
        internal string FieldName { get; set; }

		/// <summary>
		/// Gets or sets the cmd.
		/// </summary>
		/// <value>
		/// The cmd.
		/// </value>
		internal EngineCommand Command { get; set; }

	    /// <summary>
	    /// Set from the route by the controller rather than from the request body, since it is
	    /// internal.
	    /// </summary>
	    internal string DataSourceKey { get; set; }
	}
}
