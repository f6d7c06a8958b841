using C1.Web.Mvc.TagHelpers;
using System.Text.Encodings.Web;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Razor;
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.Olap.TagHelpers
{
    /// <summary>
    /// Defines the CubeServiceTagHelper.
    /// </summary>
    [HtmlTargetElement("c1-cube-service")]
    public class CubeServiceTagHelper : SettingTagHelper<CubeService>
    {
        /// <summary>
        /// This is the collection name under which this setting is registered with its parent.
        /// </summary>
        private string _collectionName = "CubeServices";
        protected override string CollectionName => _collectionName;

        /// <summary>
        /// Gets or sets the URL of the OLAP server.
        /// </summary>
        /// <remarks>
        /// This should include the full path to your OLAP server such as 
        /// https://services.odata.org/OData/OData.svc/
        /// The C1PivotEngine object formats the request as an OLAP XML for 
        /// Analysis request and issues the request to the server. It then 
        /// parses the response into the appropriate data structures for the 
        /// C1PivotEngine, C1PivotField and C1DataCell objects.
        /// </remarks>
        public string Url
        {
            // No format check is made. The string is stored exactly as written in markup, and null
            // means unset.
            get { return InnerHelper.GetPropertyValue<string>("Url", null); }
            set { InnerHelper.SetPropertyValue("Url", value); }
        }
        
        /// <summary>
        /// Gets or sets the name of the cube on the OLAP server that the 
        /// C1CubeService uses.
        /// </summary>
        /// <remarks>
        /// If you specify a Cube that is not available on the server, 
        /// the C1CubeService object generates errors.
        /// </remarks>
        public string Cube
        {
            // Stored as is. An unknown cube name is only reported later by the service, as the
            // remarks note.
            get { return InnerHelper.GetPropertyValue<string>("Cube", null); }
            set { InnerHelper.SetPropertyValue("Cube", value); }
        }
        
        /// <summary>
        /// Gets or sets the name of the OLAP server's default catalog.
        /// </summary>
        public string Catalog
        {
            get { return InnerHelper.GetPropertyValue<string>("Catalog", null); }
            set { InnerHelper.SetPropertyValue("Catalog", value); }
        }
        
        /// <summary>
        /// Gets or sets a user name to access the data cube.
        /// </summary>
        public string User
        {
            get { return InnerHelper.GetPropertyValue<string>("User", null); }
            set { InnerHelper.SetPropertyValue("User", value); }
        }
        
        /// <summary>
        /// Gets or sets a password to access the data cube.
        /// </summary>
        public string Password
        {
            // Kept in the same property store as the other settings, as a plain string.
            get { return InnerHelper.GetPropertyValue<string>("Password", null); }
            set { InnerHelper.SetPropertyValue("Password", value); }
        }
    }
}
