/*
 * Exposes a pane to UI Automation with the Pane control type and optional Scroll, Transform and
 * Dock patterns, each backed by a provider passed to the constructor. GetPatternProvider
 * advertises a pattern only when its provider exists. Every member also guards against a missing
 * provider: getters fall back to neutral values and actions do nothing. The object therefore still
 * answers if a client calls a member of a pattern it was never offered, rather than failing on a
 * null provider.
 */
using C1.Win.Accessibility.Items.BaseInterfaces;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.Windows.Forms;

namespace C1.Win.Accessibility.Items
{
    /// <summary>
    /// Represents a pane item (in C1ComboBox, for example)
    /// </summary>
    public class UiaPane : UiaItem, IScrollProvider, ITransformProvider, IDockProvider
    {
        /// <inheritdoc />
        protected override int UiaControlType => ControlType.Pane.Id;

        /// <summary>
        /// Source of scroll state and actions; when null, both Scrollable flags are false, the
        /// percents and view sizes report ScrollPattern.NoScroll, and Scroll and SetScrollPercent
        /// do nothing.
        /// </summary>
        private IUiaScrollProvider _scrollItem;
        /// <summary>
        /// Source of move, resize and rotate; when null, CanMove, CanResize and CanRotate are
        /// false, and Move, Resize and Rotate do nothing.
        /// </summary>
        private IUiaTransformProvider _transformItem;
        /// <summary>
        /// Source of docking; when null, DockPosition reports DockPosition.None and SetDockPosition
        /// does nothing.
        /// </summary>
        private IUiaDockProvider _dockItem;

        /// <summary>
        /// sourceItem is the only required argument; a pane built with no providers exposes no
        /// patterns.
        /// </summary>
        public UiaPane(ISupportUia sourceItem, ISupportUiaContainer sourceContainer = null, UiaItem uiaParent = null, Control rootControl = null, IUiaScrollProvider scrollItem = null, IUiaTransformProvider transformItem = null, IUiaDockProvider dockItem = null, string uiaName = null, Control itemControl = null, object objectToCache = null) : base(sourceItem, uiaParent, rootControl, sourceContainer, uiaName, itemControl, objectToCache)
        {
            _scrollItem = scrollItem;
            _transformItem = transformItem;
            _dockItem = dockItem;
        }

        /// <inheritdoc />
        public override object GetPatternProvider(int patternId)
        {
            // Returning this, not the provider, keeps UI Automation talking to this element, which
            // then forwards each call.
            if (_scrollItem != null && patternId == ScrollPatternIdentifiers.Pattern.Id)
                return this;

            if (_transformItem != null && patternId == TransformPatternIdentifiers.Pattern.Id)
                return this;

            if (_dockItem != null && patternId == DockPatternIdentifiers.Pattern.Id)
                return this;

            // Null for any other id, or for a pattern whose provider is missing.
            return null;
        }

        #region DockPattern

        /// <inheritdoc />
        public DockPosition DockPosition => _dockItem == null ? DockPosition.None : _dockItem.DockPosition;

        /// <inheritdoc />
        public void SetDockPosition(DockPosition dockPosition) => _dockItem?.SetDockPosition(dockPosition);

        #endregion

        #region ScrollPattern

        /// <inheritdoc />
        public bool HorizontallyScrollable => _scrollItem == null ? false : _scrollItem.HorizontallyScrollable;

        /// <inheritdoc />
        public double HorizontalScrollPercent => _scrollItem == null ? ScrollPattern.NoScroll : _scrollItem.HorizontalScrollPercent;

        /// <inheritdoc />
        public double HorizontalViewSize => _scrollItem == null ? ScrollPattern.NoScroll : _scrollItem.HorizontalViewSize;

        /// <inheritdoc />
        public bool VerticallyScrollable => _scrollItem == null ? false : _scrollItem.VerticallyScrollable;

        /// <inheritdoc />
        public double VerticalScrollPercent => _scrollItem == null ? ScrollPattern.NoScroll : _scrollItem.VerticalScrollPercent;

        /// <inheritdoc />
        public double VerticalViewSize => _scrollItem == null ? ScrollPattern.NoScroll : _scrollItem.VerticalViewSize;

        /// <inheritdoc />
        public void Scroll(ScrollAmount horizontalAmount, ScrollAmount verticalAmount) => _scrollItem?.Scroll(horizontalAmount, verticalAmount);

        /// <inheritdoc />
        public void SetScrollPercent(double horizontalPercent, double verticalPercent) => _scrollItem?.SetScrollPercent(horizontalPercent, verticalPercent);

        #endregion

        #region TransformPattern

        /// <inheritdoc />
        public bool CanMove => _transformItem == null ? false : _transformItem.CanMove;

        /// <inheritdoc />
        public bool CanResize => _transformItem == null ? false : _transformItem.CanResize;

        /// <inheritdoc />
        public bool CanRotate => _transformItem == null ? false : _transformItem.CanRotate;

        /// <inheritdoc />
        public void Move(double x, double y) => _transformItem?.Move(x, y);

        /// <inheritdoc />
        public void Resize(double width, double height) => _transformItem?.Resize(width, height);

        /// <inheritdoc />
        public void Rotate(double degrees) => _transformItem?.Rotate(degrees);

        #endregion
    }
}
