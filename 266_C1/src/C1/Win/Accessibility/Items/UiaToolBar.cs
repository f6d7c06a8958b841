using System.Windows.Forms;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using C1.Win.Accessibility.Items.BaseInterfaces;

namespace C1.Win.Accessibility.Items
{
    /// <summary>
    /// UiaToolBar class.
    /// </summary>
    public class UiaToolBar : UiaItem, ITransformProvider, IDockProvider, IExpandCollapseProvider
    {
        private IUiaExpandCollapseProvider _uiaExpandCollapseItem;
        /// <summary>
        /// Each of these providers is optional; when one is null its pattern is not offered and its
        /// members fall back to defaults or do nothing.
        /// </summary>
        private IUiaTransformProvider _uiaTransformItem;
        private IUiaDockProvider _uiaDockItem;

        /// <summary>
        /// Returns the value for Automation ControlType.
        /// </summary>
        protected override int UiaControlType
        {
            get { return ControlType.ToolBar.Id; }
        }

        #region ITransformProvider members
        public bool CanMove
        {
            // With no transform source the toolbar reports that it can be neither moved, resized
            // nor rotated.
            get { return _uiaTransformItem == null ? false : _uiaTransformItem.CanMove; }
        }

        public bool CanResize
        {
            get { return _uiaTransformItem == null ? false : _uiaTransformItem.CanResize; }
        }

        public bool CanRotate
        {
            get { return _uiaTransformItem == null ? false : _uiaTransformItem.CanRotate; }
        }

        #endregion

        #region IDockProvider members

        public DockPosition DockPosition
        {
            // With no dock source the toolbar reports DockPosition.None.
            get { return _uiaDockItem == null ? DockPosition.None : _uiaDockItem.DockPosition; }
        }

        #endregion

        #region IExpandCollapseProvider members

        public ExpandCollapseState ExpandCollapseState
        {
            get
            {
                // With no expand/collapse source the toolbar reports Collapsed, although that
                // pattern is not offered in this case.
                if (_uiaExpandCollapseItem == null)
                    return ExpandCollapseState.Collapsed;
                else
                    return _uiaExpandCollapseItem.ExpandCollapseState;
            }
        }

        #endregion

        //constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="UiaToolBar"/> class.
        /// </summary>
        /// <param name="sourceItem">Source item that owns the toolbar.</param>
        /// <param name="sourceContainer">The container (grid) in which the toolbar is located.</param>
        /// <param name="uiaParent">UiaParent UiaItem.</param>
        /// <param name="rootControl">The root control to which this item belongs.</param>
        /// <param name="expandCollapseItem">Expand/Collapse Provider object.</param>
        /// <param name="transformItem">Transform object.</param>
        /// <param name="dockItem">Dock object.</param>
        /// <param name="uiaName">A custom name for this object.</param>
        /// <param name="itemControl">ItemControl.</param>
        /// <param name="objectToCache">Sets cache for this object.</param>
        public UiaToolBar(ISupportUia sourceItem, ISupportUiaContainer sourceContainer, UiaItem uiaParent = null, Control rootControl = null, IUiaExpandCollapseProvider expandCollapseItem = null, IUiaTransformProvider transformItem = null, IUiaDockProvider dockItem = null, string uiaName = null, Control itemControl = null, object objectToCache = null)
            : base(sourceItem, uiaParent, rootControl, sourceContainer, uiaName, itemControl, objectToCache)
        {
            _uiaExpandCollapseItem = expandCollapseItem;
            _uiaTransformItem = transformItem;
            _uiaDockItem = dockItem;
        }

        #region Pattern override

        /// <summary>
        /// Used by Microsoft UI Automation to retrieve a control pattern provider.
        /// </summary>
        /// <param name="patternId">Integer that identifies the pattern to retrieve.</param>
        /// <returns>The UiaToolBar object itself or null.</returns>
        public override object GetPatternProvider(int patternId)
        {
            // A pattern is only advertised when its backing provider was supplied, so clients
            // never get a pattern whose calls would do nothing.
            if (_uiaExpandCollapseItem != null && patternId == ExpandCollapsePatternIdentifiers.Pattern.Id)
            {
                return this;
            }
            if (_uiaTransformItem != null && patternId == TransformPatternIdentifiers.Pattern.Id)
            {
                return this;
            }
            if (_uiaDockItem != null && patternId == DockPatternIdentifiers.Pattern.Id)
            {
                return this;
            }

            return null;
        }

        #endregion

        #region IExpandCollapseProvider methods

        public void Expand()
        {
            // Calls are ignored rather than thrown when the provider is missing.
            if (_uiaExpandCollapseItem == null) return;
            ProviderExt.ExpandExt(_uiaExpandCollapseItem, this);
        }

        public void Collapse()
        {
            if (_uiaExpandCollapseItem == null) return;
            ProviderExt.CollapseExt(_uiaExpandCollapseItem, this);
        }

        #endregion

        #region IDockProvider methods

        public void SetDockPosition(DockPosition dockPosition)
        {
            if (_uiaDockItem != null) _uiaDockItem.SetDockPosition(dockPosition);
        }

        #endregion

        #region ITransformProvider methods

        public void Move(double x, double y)
        {
            if (_uiaTransformItem != null) _uiaTransformItem.Move(x, y);
        }

        public void Resize(double width, double height)
        {
            if (_uiaTransformItem != null) _uiaTransformItem.Resize(width, height);
        }

        public void Rotate(double degrees)
        {
            if (_uiaTransformItem != null) _uiaTransformItem.Rotate(degrees);
        }

        #endregion
    }
}
