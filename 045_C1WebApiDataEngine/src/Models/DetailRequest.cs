using C1.Web.Api.DataEngine.Utils;

namespace C1.Web.Api.DataEngine.Models
{
    /// <summary>
    /// Class for Detail Request
    /// </summary>
    public class DetailRequest : EngineRequestWithPaging
    {
        /// <summary>
        /// The key returned from the grouping, such as customers or products, for which you want view details. 
        /// </summary>
        public object[] Keys { get; set; }
    }
}
