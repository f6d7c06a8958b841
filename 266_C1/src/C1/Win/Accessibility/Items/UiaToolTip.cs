using System.Windows.Forms;
using System.Windows.Automation;
using System.Windows.Automation.Provider;


namespace C1.Win.Accessibility.Items
{
    /// <summary>
    /// Tooltip element; no item control is passed to the base, so it is described only through its
    /// source item.
    /// </summary>
    public class UiaToolTip : UiaItem
    {
        /// <summary>
        /// Returns the value for Automation ControlType.
        /// </summary>
        protected override int UiaControlType
        {
            get { return ControlType.ToolTip.Id; }
        }

        #region Constructor(s)
        /// <summary>
        /// Allows to create a UiaToolTip object.
        /// </summary>
        /// <param name="sourceItem">Source item that owns the tooltip.</param>
        /// <param name="uiaParent">UiaParent UiaItem.</param>
        /// <param name="rootControl">The root control to which this item belongs.</param>
        /// <param name="uiaName">A custom name for this object.</param>
        /// <param name="objectToCache">Sets cache for this object.</param>
        /// <param name="sourceContainer">Source container (grid) where the item is located.</param>
        public UiaToolTip(ISupportUia sourceItem, UiaItem uiaParent = null, Control rootControl = null, string uiaName = null, object objectToCache = null, ISupportUiaContainer sourceContainer = null)
            : base(sourceItem,  uiaParent, rootControl, sourceContainer, uiaName, null, objectToCache)
        {
        }
        #endregion
    }
}
