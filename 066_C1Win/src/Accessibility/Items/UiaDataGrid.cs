using System.Windows.Automation.Provider;
using C1.Win.Accessibility.Items.BaseInterfaces;
using System.Windows.Automation;

namespace C1.Win.Accessibility.Items {
    /// <summary>
    /// Represents Accessibility information for the C1DataGrid control.
    /// </summary>
    public class UiaDataGrid : UiaTableBase, IScrollProvider, ISelectionProvider {
        #region Fields (2) 

        /// <summary>
        /// Both optional; a null provider hides its pattern and, for scrolling, yields the defaults
        /// below.
        /// </summary>
        private IUiaScrollProvider scrollItem;
        private IUiaSelectionProvider selectionItem;

        #endregion Fields 

        #region Constructors (1) 

        /// <summary>
        /// Initializes a new instance of the <see cref="UiaDataGrid" /> class.
        /// </summary>
        /// <param name="sourceItem">The item implementing the ISupportUia interface that represents the C1DataGid control.</param>
        /// <param name="sourceContainer">Container of the inner items of the C1DataGrid control.</param>
        /// <param name="selectionItem">Selection Accessibility information.</param>
        /// <param name="table">Table Accessibility information.</param>
        /// <param name="uiaParent"><see cref="UiaItem" /> that is the Accessibility parent of the UiaDataGrid.</param>
        /// <param name="scrollItem">Scroll Accessibility information.</param>
        public UiaDataGrid(ISupportUia sourceItem, ISupportUiaContainer sourceContainer, IUiaTableProvider table, UiaItem uiaParent = null, System.Windows.Forms.Control rootControl = null, IUiaScrollProvider scrollItem = null, IUiaSelectionProvider selectionItem = null, string uiaName = null, System.Windows.Forms.Control itemControl = null, object objectToCache = null) : base(sourceItem, sourceContainer, table, uiaParent, rootControl, uiaName, itemControl, objectToCache) {
            this.scrollItem = scrollItem;
            this.selectionItem = selectionItem;
        }

        #endregion Constructors 

        #region Protected Properties (1) 

        protected override int UiaControlType {
            get { return ControlType.DataGrid.Id; }
        }

        #endregion Protected Properties 

        #region Public Methods (6) 

        /// <summary>
        /// Gets an object that supports the specified control pattern of the UiaDataGrid.
        /// </summary>
        /// <param name="patternId">Specifies the control pattern.</param>
        /// <returns>Object that supports the specified control pattern. The object is null if the control does not support the pattern.</returns>
        public override object GetPatternProvider(int patternId) {
            // Scroll and Selection are added on top of whatever patterns UiaTableBase offers.
            if (this.scrollItem != null && patternId == ScrollPattern.Pattern.Id) {
                return this;
            }
            if (this.selectionItem != null && patternId == SelectionPattern.Pattern.Id) {
                return this;
            }
            // Any other pattern id is left to UiaTableBase.
            return base.GetPatternProvider(patternId);
        }

        #endregion Public Methods 

        #region Properties (10) 

        public bool CanSelectMultiple {
            // Reached through the Selection pattern, which is offered only when selectionItem is
            // set.
            get { return this.selectionItem.CanSelectMultiple; }
        }

        public bool IsSelectionRequired {
            get { return this.selectionItem.IsSelectionRequired; }
        }

        /// <summary>
        /// Retrieves an array of proxies representing the currently selected Accessibility information.
        /// </summary>
        public IRawElementProviderSimple[] GetSelection() {
            return this.selectionItem.GetSelection();
        }

        public bool HorizontallyScrollable {
            // False without a scroll provider, so tools treat the grid as not scrollable.
            get { return this.scrollItem != null && this.scrollItem.HorizontallyScrollable; }
        }

        public double HorizontalScrollPercent {
            // -1.0 without a scroll provider, the UI Automation value for no scrolling.
            get { return (this.scrollItem != null) ? this.scrollItem.HorizontalScrollPercent : -1.0; }
        }

        public double HorizontalViewSize {
            // Also -1.0 when there is no scroll provider.
            get { return (this.scrollItem != null) ? this.scrollItem.HorizontalViewSize : -1.0; }
        }

        public bool VerticallyScrollable {
            get { return this.scrollItem != null && this.scrollItem.VerticallyScrollable; }
        }

        public double VerticalScrollPercent {
            get { return (this.scrollItem != null) ? this.scrollItem.VerticalScrollPercent : -1.0; }
        }

        public double VerticalViewSize {
            get { return (this.scrollItem != null) ? this.scrollItem.VerticalViewSize : -1.0; }
        }

        /// <summary>
        /// Scrolls the content as specified.
        /// </summary>      
        public void Scroll(ScrollAmount horizontalAmount, ScrollAmount verticalAmount) {
            // Without a scroll provider the request is ignored and nothing throws.
            if (this.scrollItem != null)
                this.scrollItem.Scroll(horizontalAmount, verticalAmount);
        }

        /// <summary>
        /// Scrolls horizontally and vertically as prescribed by specified percentage.
        /// </summary>    
        public void SetScrollPercent(double horizontalPercent, double verticalPercent) {
            // Percentages are passed through without range checks here.
            if (this.scrollItem != null)
                this.scrollItem.SetScrollPercent(horizontalPercent, verticalPercent);
        }

        #endregion Properties 
    }
}
