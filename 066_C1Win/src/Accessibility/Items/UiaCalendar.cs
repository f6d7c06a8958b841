using System.Windows.Automation;
using System.Windows.Automation.Provider;
using C1.Win.Accessibility.Items.BaseInterfaces;

namespace C1.Win.Accessibility.Items {
    /// <summary>
    /// Represents Accessibility information for a calendar control.
    /// </summary>
    public class UiaCalendar : UiaDataGrid {

        #region Constructors (1) 

        /// <summary>
        /// Initializes a new instance of the <see cref="UiaCalendar" /> class.
        /// </summary>
        /// <param name="sourceItem">The item implementing the ISupportUia interface that represents the calendar control.</param>
        /// <param name="table">Table Accessibility information.</param>
        /// <param name="sourceContainer">Container of the inner items of the calendar control.</param>
        /// <param name="uiaParent"><see cref="UiaItem" /> that is the Accessibility parent of the UiaCalendar.</param>
        /// <param name="scrollItem">Scroll Accessibility information.</param>
        /// <param name="selectionItem">Selection Accessibility information.</param>
        public UiaCalendar(ISupportUia sourceItem, IUiaTableProvider table, ISupportUiaContainer sourceContainer, UiaItem uiaParent = null, System.Windows.Forms.Control rootControl = null, IUiaScrollProvider scrollItem = null, IUiaSelectionProvider selectionItem = null, string uiaName = null, System.Windows.Forms.Control itemControl = null, object objectToCache = null) : base(sourceItem, sourceContainer, table, uiaParent, rootControl, scrollItem, selectionItem, uiaName, itemControl, objectToCache) {
        }

        #endregion Constructors 

        #region Protected Properties (1) 

        /// <summary>
        /// Only the reported type differs from the data grid; table, scroll and selection patterns
        /// come from UiaDataGrid unchanged.
        /// </summary>
        protected override int UiaControlType {
            // With null scroll or selection providers those patterns are simply not offered, as in
            // the grid.
            get { return ControlType.Calendar.Id; }
        }

        #endregion Protected Properties 
    }
}
