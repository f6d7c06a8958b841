using System.Windows.Forms;
using System.Windows.Automation;
using System.Windows.Automation.Provider;

namespace C1.Win.Accessibility.Items
{
    /// <summary>
    /// UiaTitleBar class.
    /// </summary>
    public class UiaTitleBar : UiaItem
    {
        /// <summary>
        /// Returns the value for Automation ControlType.
        /// </summary>
        protected override int UiaControlType
        {
            // Screen readers announce this element as a title bar; it exposes no control patterns
            // of its own beyond what the base item provides.
            get { return ControlType.TitleBar.Id; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UiaTitleBar"/> class.
        /// </summary>
        /// <param name="sourceItem">Source item that owns the title bar.</param>
        /// <param name="uiaParent">UiaParent UiaItem.</param>
        /// <param name="rootControl">The root control to which this item belongs.</param>
        /// <param name="sourceContainer">Source container (grid) where the item is located.</param>
        /// <param name="uiaName">A custom name for this object.</param>
        /// <param name="itemControl">ItemControl.</param>
        /// <param name="objectToCache">Sets cache for this object.</param>
        public UiaTitleBar(ISupportUia sourceItem, UiaItem uiaParent = null, Control rootControl = null, ISupportUiaContainer sourceContainer = null, string uiaName = null, Control itemControl = null, object objectToCache = null)
            : base(sourceItem, uiaParent, rootControl, sourceContainer, uiaName, itemControl, objectToCache)
        {
        }
    }
}
