/*
 * Presents a container as a UI Automation Pane that can optionally support the Scroll, Transform
 * and Dock patterns through helpers given to the constructor. GetPatternProvider advertises a
 * pattern only when its helper exists. Every member also checks its own helper, so a client that
 * calls a member directly still gets a neutral answer when the helper is null: false flags, -1 for
 * sizes and percentages, DockPosition.None, and setters or actions that do nothing.
 */
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using C1.Win.Accessibility.Items.BaseInterfaces;
using System.Windows.Forms;

namespace C1.Win.Accessibility.Items
{
    public class UiaPane : UiaItem, IScrollProvider, ITransformProvider, IDockProvider
    {
        /// <summary>
        /// Any of these three may be null; a null helper turns its pattern off and makes its
        /// members return the fallback values.
        /// </summary>
        private IUiaScrollProvider mScrollItem;
        private IUiaTransformProvider mTransformItem;
        private IUiaDockProvider mDockItem;

        protected override int UiaControlType
        {
            get
            {
                return ControlType.Pane.Id;
            }
        }

        public UiaPane(ISupportUia sourceItem,
                       ISupportUiaContainer sourceContainer = null,
                       UiaItem uiaParent = null,
                       Control rootControl = null,
                       IUiaScrollProvider scrollItem = null,
                       IUiaTransformProvider transformItem = null,
                       IUiaDockProvider dockItem = null,
                       string uiaName = null,
                       Control itemControl = null,
                       object objectToCache = null) : base(sourceItem, uiaParent, rootControl, sourceContainer, uiaName, itemControl, objectToCache)
        {
            mScrollItem = scrollItem;
            mTransformItem = transformItem;
            mDockItem = dockItem;
        }

        /// <summary>
        /// The helper checks come first, so an unknown pattern id or a missing helper both return
        /// null.
        /// </summary>
        public override object GetPatternProvider(int patternId)
        {
            if ((mScrollItem != null) && (patternId == ScrollPatternIdentifiers.Pattern.Id))
            {
                return this;
            }
            if ((mTransformItem != null) && (patternId == TransformPatternIdentifiers.Pattern.Id))
            {
                return this;
            }
            if ((mDockItem != null) && (patternId == DockPatternIdentifiers.Pattern.Id))
            {
                return this;
            }
            return null;
        }

        #region IDockProvider
        public DockPosition DockPosition
        {
            get
            {
                // DockPosition.None is the answer when no dock helper was supplied.
                return (mDockItem != null) ? mDockItem.DockPosition : DockPosition.None;
            }
        }

        /// <summary>
        /// With no dock helper the request is dropped without error.
        /// </summary>
        public void SetDockPosition(DockPosition dockPosition)
        {
            if (mDockItem != null)
            {
                mDockItem.SetDockPosition(dockPosition);
            }
        }
        #endregion

        #region IScrollProvider

        public bool HorizontallyScrollable
        {
            get
            {
                // With no scroll helper both directions report not scrollable.
                return (mScrollItem != null) ? mScrollItem.HorizontallyScrollable : false;
            }
        }

        public double HorizontalScrollPercent
        {
            get
            {
                // -1 matches the UI Automation NoScroll value, which this pattern uses for a
                // direction that cannot scroll; the same fallback is used for the view sizes and
                // the vertical percent below.
                return (mScrollItem != null) ? mScrollItem.HorizontalScrollPercent : -1;
            }
        }

        public double HorizontalViewSize
        {
            get
            {
                return (mScrollItem != null) ? mScrollItem.HorizontalViewSize : -1;
            }
        }

        public bool VerticallyScrollable
        {
            get
            {
                return (mScrollItem != null) ? mScrollItem.VerticallyScrollable : false;
            }
        }

        public double VerticalScrollPercent
        {
            get
            {
                return (mScrollItem != null) ? mScrollItem.VerticalScrollPercent : -1;
            }
        }

        public double VerticalViewSize
        {
            get
            {
                return (mScrollItem != null) ? mScrollItem.VerticalViewSize : -1;
            }
        }

        /// <summary>
        /// Scroll and SetScrollPercent both do nothing when no scroll helper was supplied.
        /// </summary>
        public void Scroll(ScrollAmount horizontalAmount, ScrollAmount verticalAmount)
        {
            if (mScrollItem != null)
            {
                mScrollItem.Scroll(horizontalAmount, verticalAmount);
            }
        }

        public void SetScrollPercent(double horizontalPercent, double verticalPercent)
        {
            if (mScrollItem != null)
            {
                mScrollItem.SetScrollPercent(horizontalPercent, verticalPercent);
            }
        }
        #endregion

        #region ITransformProvider Members

        public bool CanMove
        {
            get 
            {
                // With no transform helper, CanMove, CanResize and CanRotate are all false, and
                // Move, Resize and Rotate below do nothing.
                return (mTransformItem != null) ? mTransformItem.CanMove : false;
            }
        }

        public bool CanResize
        {
            get 
            {
                return (mTransformItem != null) ? mTransformItem.CanResize : false;
            }
        }

        public bool CanRotate
        {
            get 
            {
                return (mTransformItem != null) ? mTransformItem.CanRotate : false;
            }
        }

        public void Move(double x, double y)
        {
            if (mTransformItem != null)
            {
                mTransformItem.Move(x, y);
            }
        }

        public void Resize(double width, double height)
        {
            if (mTransformItem != null)
            {
                mTransformItem.Resize(width, height);
            }
        }

        public void Rotate(double degrees)
        {
            if (mTransformItem != null)
            {
                mTransformItem.Rotate(degrees);
            }
        }

        #endregion
    }
}
