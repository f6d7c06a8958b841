using System.Linq.Expressions;
using C1.Web.Mvc.Serialization;
using C1.JsonNet;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Represents the class that is used to specify common properties used by input controls.
    /// </summary>
    public abstract class InputBase : Control
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="T:C1.Web.Mvc.InputBase"/> class.
        /// </summary>
        protected InputBase()
        {
            // Nothing is initialized here, so derived controls set their own defaults in their
            // constructors.
            Initialize();
        }

        private void Initialize()
        {
        }
    }
}
