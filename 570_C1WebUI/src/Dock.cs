using System.Drawing.Design;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
using C1.Web.UI.Utils;

namespace C1.Web.UI
{
    /// <summary>
    /// An enumration to determine which side of container GaldaZo will stick.
    /// </summary>
    public enum Dock
    {
        /// <summary>
        /// Do not stick.
        /// </summary>
        None,
        /// <summary>
        /// Dock and stretch to the top of its container.
        /// </summary>
        Top,
        /// <summary>
        /// Dock and stretch to the left of its container.
        /// </summary>
        Left,
        /// <summary>
        /// Dock and stretch to the bottom of its container.
        /// </summary>
        Bottom,
        /// <summary>
        /// Dock and stretch to the right of its container.
        /// </summary>
        Right,
        /// <summary>
        /// Dock and stretch to fit its container
        /// </summary>
        Fill,
    }
}
