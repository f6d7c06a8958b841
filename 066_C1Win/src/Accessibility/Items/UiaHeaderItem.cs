using System.Windows.Automation.Provider;
using System.Windows.Automation;
using C1.Win.Accessibility.Items.BaseInterfaces;

namespace C1.Win.Accessibility.Items {
    /// <summary>
    /// Represents Accessibility information for the header item of the C1DataGrid control.
    /// </summary>
    public class UiaHeaderItem : UiaItem, ITransformProvider, IInvokeProvider {

        #region Fields (2) 

        /// <summary>
        /// Both optional and independent; each one enables only its own pattern.
        /// </summary>
        private IUiaTransformProvider transformItem;
        private IUiaInvokeProvider invokeItem;

        #endregion Fields 

        #region Constructors (1) 

        /// <summary>
        /// Initializes a new instance of the <see cref="UiaHeaderItem" /> class.
        /// </summary>
        /// <param name="sourceItem">The item implementing the ISupportUia interface that represents the header item of the C1DataGrid.</param>
        /// <param name="transformItem">Transform Accessibility information.</param>
        /// <param name="uiaParent"><see cref="UiaItem" /> that is the Accessibility parent of the UiaHeaderItem.</param>
        /// <param name="rootControl">C1DataGrid control.</param>
        /// <param name="sourceContainer">Container witch stores data items.</param>
        /// <param name="invokeItem">Invoke Accessibility information</param>
        public UiaHeaderItem(ISupportUia sourceItem, UiaItem uiaParent = null, System.Windows.Forms.Control rootControl = null, ISupportUiaContainer sourceContainer = null, IUiaTransformProvider transformItem = null, IUiaInvokeProvider invokeItem = null, string uiaName = null, System.Windows.Forms.Control itemControl = null, object objectToCache = null)
            : base(sourceItem, uiaParent, rootControl, sourceContainer, uiaName, itemControl, objectToCache) {
            this.transformItem = transformItem;
            this.invokeItem = invokeItem;
        }

        #endregion Constructors 

        #region Protected Properties (1) 

        /// <summary>
        /// Gets the UiaHeaderItem Accessibility control identifier. 
        /// </summary>
        protected override int UiaControlType {
            // HeaderItem, the type UiaHeader requires of all its inner items.
            get { return ControlType.HeaderItem.Id; }
        }

        #endregion Protected Properties 

        #region Public Methods (5) 

        /// <summary>
        /// Gets an object that supports the specified control pattern of the UiaHeaderItem.
        /// </summary>
        /// <param name="patternId">Specifies the control pattern.</param>
        /// <returns>Object that supports the specified control pattern. The object is null if the control does not support the pattern.</returns>
        public override object GetPatternProvider(int patternId) {
            // Transform and Invoke are checked separately, so an item can offer either, both or
            // neither.
            if (patternId == TransformPattern.Pattern.Id && this.transformItem != null) {
                return this;
            }

            if (patternId == InvokePattern.Pattern.Id && this.invokeItem != null) {
                return this;
            }
            return null;
        }

        public void Invoke() {
            // Goes through InvokeExt, so the Invoked event follows the action; reached through the
            // Invoke pattern, which needs invokeItem set.
            this.invokeItem.InvokeExt(this);
        }

        #endregion Public Methods 

        #region Properties (3) 

        public bool CanMove {
            // Reached through the Transform pattern, which is offered only when transformItem is
            // set.
            get { return this.transformItem.CanMove; }
        }

        public bool CanResize {
            get { return this.transformItem.CanResize; }
        }

        public bool CanRotate {
            get { return this.transformItem.CanRotate; }
        }

        /// <summary>
        /// Moves top left corner of the UiaHeaderItem to the new position.
        /// </summary>
        public void Move(double x, double y) {
            // Passed through unchanged; no event is raised for moves, resizes or rotations.
            this.transformItem.Move(x, y);
        }

        /// <summary>
        /// Required for ITransformProvider interface.
        /// </summary>
        public void Resize(double width, double height) {
            this.transformItem.Resize(width, height);
        }

        /// <summary>
        /// Required for ITransformProvider interface.
        /// </summary>
        public void Rotate(double degrees) {
            this.transformItem.Rotate(degrees);
        }

        #endregion Properties 
    }
}
