using System.Windows.Automation;
using System.Windows.Forms;

namespace C1.Win.Accessibility.Items
{
    /// <summary>
    /// Exposes a title bar for accessibility clients.
    /// </summary>
    public class UiaTitleBar : UiaItem
    {
        /// <inheritdoc cref="UiaItem.UiaControlType"/>
        protected override int UiaControlType => ControlType.TitleBar.Id;

        /// <summary>
        /// Initializes a new instance of the <see cref="UiaTitleBar"/> class.
        /// </summary>
        /// <param name="sourceItem">The <see cref="ISupportUia"/> item the uia element provider represents.</param>
        /// <param name="uiaParent">Parent of uia element provider that represents sourceItem.</param>
        /// <param name="rootControl">Root control</param>
        /// <param name="sourceContainer">The <see cref="ISupportUiaContainer"/> item that contains the uia element provider.</param>
        /// <param name="uiaName">UIAutomation name</param>
        /// <param name="itemControl">Hosting control</param>
        /// <param name="objectToCache">Object used for obtaining specific accessibility properties.</param>
        public UiaTitleBar(ISupportUia sourceItem, UiaItem uiaParent = null, Control rootControl = null, ISupportUiaContainer sourceContainer = null, string uiaName = null, Control itemControl = null, object objectToCache = null) : base(sourceItem, uiaParent, rootControl, sourceContainer, uiaName, itemControl, objectToCache)
        {
        }
    }
}
