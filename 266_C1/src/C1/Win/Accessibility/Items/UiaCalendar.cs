using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.Windows.Forms;
using C1.Win.Accessibility.Items.BaseInterfaces;

namespace C1.Win.Accessibility.Items
{
    /// <summary>
    /// Represents the Calendar control in Microsoft UI Automation.
    /// </summary>
    public class UiaCalendar : UiaDataGrid
    {
        /// <summary>
        /// The UI Automation identifier that represents the type of control for an Automation element.
        /// </summary>
        protected override int UiaControlType => ControlType.Calendar.Id;

        /// <summary>
        /// Initializes a new instance of the <see cref="UiaCalendar"/> class.
        /// </summary>
        public UiaCalendar(ISupportUia sourceItem, IUiaTableProvider table, ISupportUiaContainer sourceContainer, UiaItem uiaParent = null, Control rootControl = null,
            IUiaScrollProvider scrollItem = null, IUiaSelectionProvider selectionItem = null, string uiaName = null, Control itemControl = null, object objectToCache = null)
            : base(sourceItem, sourceContainer, table, uiaParent, rootControl, scrollItem, selectionItem, uiaName, itemControl, objectToCache)
        {
        }
    }
}
