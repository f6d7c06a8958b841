using System.Windows.Automation;

namespace C1.Win.Accessibility.Items {
    /// <summary>
    /// Represents Accessibility information for a group of items.
    /// </summary>
    public class UiaGroup : UiaItem {

        #region Constructors (1) 

        /// <summary>
        /// Initializes a new instance of the <see cref="UiaGroup" /> class.
        /// </summary>
        /// <param name="sourceItem">The item implementing the ISupportUia interface that represents the group.</param>
        /// <param name="sourceContainer">The item implementing the ISupportUiaContainer interface that contains the grouped items.</param>
        public UiaGroup(ISupportUia sourceItem, ISupportUiaContainer sourceContainer, UiaItem uiaParent = null, System.Windows.Forms.Control rootControl = null, string uiaName = null, System.Windows.Forms.Control itemControl = null, object objectToCache = null) : base(sourceItem, uiaParent, rootControl, sourceContainer, uiaName, itemControl, objectToCache) {
        }

        #endregion Constructors 

        #region Properties (1) 

        /// <summary>
        /// Gets the UiaGroup Accessibility control identifier.
        /// </summary>
        protected override int UiaControlType {
            // Only the control type is overridden; patterns and children are whatever UiaItem
            // provides for the given source and container.
            get { return ControlType.Group.Id; }
        }

        #endregion Properties 
    }
}
