using System;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using C1.Win.Localization;
using C1.Win.Accessibility.Items.BaseInterfaces;

namespace C1.Win.Accessibility.Items {
    /// <summary>
    /// Represents Accessibility information for the C1DataGrid control header.
    /// </summary>
    public class UiaHeader : UiaItem, ITransformProvider {

        #region Fields (1) 

        /// <summary>
        /// Optional; when null the Transform pattern is not offered, and the header then offers no
        /// pattern at all.
        /// </summary>
        private IUiaTransformProvider transformItem;

        #endregion Fields 

        #region Constructors (1) 

        /// <summary>
        /// Initializes a new instance of the <see cref="UiaHeader" /> class.
        /// </summary>
        /// <param name="sourceItem">The item implementing the ISupportUia interface that represents the header of the C1DataGrid.</param>
        /// <param name="sourceContainer">Container that contains columns aka. header items.</param>
        /// <param name="transformItem">ITransformProvider Accessibility object.</param>
        /// <param name="uiaParent"><see cref="UiaItem" /> that is Accessibility parent of the UiaHeader.</param>
        /// <param name="uiaName">Required Accessibility name of the UiaHeader.</param>
        /// <param name="rootControl">The C1DataGrid control.</param>
        public UiaHeader(ISupportUia sourceItem, ISupportUiaContainer sourceContainer = null, UiaItem uiaParent = null, System.Windows.Forms.Control rootControl = null, IUiaTransformProvider transformItem = null, string uiaName = null, System.Windows.Forms.Control itemControl = null, object objectToCache = null) 
            : base(sourceItem, uiaParent, rootControl, sourceContainer, uiaName, itemControl, objectToCache) {
            this.transformItem = transformItem;
        }

        #endregion Constructors 

        #region Protected Properties (1) 

        /// <summary>
        /// Gets the UiaHeader Accessibility control identifier.
        /// </summary>
        protected override int UiaControlType {
            // Header, while the columns beneath it report HeaderItem.
            get { return ControlType.Header.Id; }
        }

        #endregion Protected Properties 

        #region Public Methods (3) 

        /// <summary>
        /// The base runs first so InnerItems is read after it; any child that is not a
        /// UiaHeaderItem makes initialization throw.
        /// </summary>
        protected override void DoInitialize() {
            base.DoInitialize();
            // An empty InnerItems passes the check.
            foreach (var item in this.InnerItems) {
                if (!(item is UiaHeaderItem)) {
                    throw new Exception("All inner items must be of the UiaHeaderItem type.");
                }
            }
        }

        /// <summary>
        /// Gets an object that supports the specified control pattern of the UiaHeader.
        /// </summary>
        /// <param name="patternId">Specifies the control pattern.</param>
        /// <returns>Object that supports the specified control pattern. The object is null if the control does not support the pattern.</returns>
        public override object GetPatternProvider(int patternId) {
            // Transform is the only pattern; with no transformItem the header offers none.
            if (patternId == TransformPattern.Pattern.Id && this.transformItem != null) {
                return this;
            }
            return null;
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
        /// Moves top left corner of the UiaHeader to the new position.
        /// </summary>
        public void Move(double x, double y) {
            // Coordinates and sizes are passed through unchanged; no bounds checks are made and no
            // event is raised here.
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
