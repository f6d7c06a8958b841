using System.Web.Mvc;
using System.ComponentModel.DataAnnotations;
using C1.Web.Mvc.Serialization;
using C1.JsonNet;
using System.Drawing.Design;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Represents the calculated field.
    /// </summary>
    public class CalculatedField
    {
        /// <summary>
        /// Empty and never called in this class, so Name and Expression start as null until
        /// assigned.
        /// </summary>
        private void Initialize()
        {
        }

		/// <summary>
		/// Gets or sets calculated field name.
		/// </summary>
		[C1Ignore]
		public string Name { get; set; }
		
		/// <summary>
		/// Gets or sets calculated field expression.
		/// </summary>
		[C1Ignore]
		public string Expression { get; set; }
	}
}
