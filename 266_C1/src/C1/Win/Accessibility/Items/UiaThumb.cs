/*
 * Presents a draggable thumb to UI Automation as a Thumb whose move, resize and rotate behaviour
 * comes from a required helper. GetPatternProvider always offers the Transform pattern. Every
 * capability read and action is forwarded to the helper unchanged, without null checks.
 */
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using C1.Win.Accessibility.Items.BaseInterfaces;
using System.Windows.Forms;

namespace C1.Win.Accessibility.Items
{
    public class UiaThumb : UiaItem, ITransformProvider
    {
        /// <summary>
        /// Required and read by every member without a null check.
        /// </summary>
        private IUiaTransformProvider mTransformItem;

        protected override int UiaControlType
        {
            get
            {
                return ControlType.Thumb.Id;
            }
        }

        public UiaThumb(ISupportUia sourceItem,
                        IUiaTransformProvider transformItem,
                        UiaItem uiaParent = null,
                        Control rootControl = null,
                        string uiaName = null,
                        Control itemControl = null,
                        object objectToCache = null,
                        ISupportUiaContainer sourceContainer = null) : base(sourceItem, uiaParent, rootControl, sourceContainer, uiaName, itemControl, objectToCache)
        {
            mTransformItem = transformItem;
        }

        public override object GetPatternProvider(int patternId)
        {
            // Offered without checking the helper; any other pattern id gives null.
            if (patternId == TransformPatternIdentifiers.Pattern.Id)
            {
                return this;
            }
            return null;
        }

        #region ITransformProvider Members

        public bool CanMove
        {
            get
            { return mTransformItem.CanMove; }
        }

        public bool CanResize
        {
            get { return mTransformItem.CanResize; }
        }

        public bool CanRotate
        {
            get { return mTransformItem.CanRotate; }
        }

        public void Move(double x, double y)
        {
            // The coordinates are passed through unchanged; Resize and Rotate do the same with
            // their arguments.
            mTransformItem.Move(x, y);
        }

        public void Resize(double width, double height)
        {
            mTransformItem.Resize(width, height);
        }

        public void Rotate(double degrees)
        {
            mTransformItem.Rotate(degrees);
        }

        #endregion
    }
}
