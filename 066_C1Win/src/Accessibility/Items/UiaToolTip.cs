using System.Windows.Automation;
using System.Windows.Forms;

namespace C1.Win.Accessibility.Items
{
    /// <summary>
    /// Exposes a tool tip for accessibility clients.
    /// </summary>
    public class UiaToolTip : UiaItem
    {
        /// <inheritdoc cref="UiaItem.UiaControlType"/>
        protected override int UiaControlType => ControlType.ToolTip.Id;

        /// <summary>
        /// Initializes a new instance of the <see cref="UiaToolTip"/> class.
        /// </summary>
        /// <param name="sourceItem">The <see cref="ISupportUia"/> item the uia element provider represents.</param>
        /// <param name="uiaParent">Parent of uia element provider that represents sourceItem.</param>
        /// <param name="rootControl">Root control</param>
        /// <param name="uiaName">UIAutomation name</param>
        /// <param name="objectToCache">Object used for obtaining specific accessibility properties.</param>
        /// <param name="sourceContainer">The <see cref="ISupportUiaContainer"/> item that contains the uia element provider.</param>
        public UiaToolTip(ISupportUia sourceItem, UiaItem uiaParent = null, Control rootControl = null, string uiaName = null, object objectToCache = null, ISupportUiaContainer sourceContainer = null) : base(sourceItem, uiaParent, rootControl, sourceContainer, uiaName, null, objectToCache)
        {
        }
    }
}
