/*
 * Builds the UI Automation header item element, such as one column header, with optional Transform
 * and Invoke patterns. Each pattern is offered by GetPatternProvider only when its source was
 * given, and every other pattern id returns null. Transform calls and flags are forwarded
 * unchanged to the transform source. Invoke hands this element to the invoke source's InvokeExt,
 * so that source knows which header was activated.
 */
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.Windows.Forms;
using System.Runtime.Versioning;
using C1.Win.Accessibility.Items.BaseInterfaces;

namespace C1.Win.Accessibility.Items
{
    public class UiaHeaderItem : UiaItem, ITransformProvider, IInvokeProvider
    {
        private IUiaTransformProvider _transformItem;
        private IUiaInvokeProvider _invokeItem;

        protected override int UiaControlType => ControlType.HeaderItem.Id;

        public UiaHeaderItem(ISupportUia sourceItem, UiaItem uiaParent = null, Control rootControl = null, ISupportUiaContainer sourceContainer = null,
            IUiaTransformProvider transformItem = null, IUiaInvokeProvider invokeItem = null, string uiaName = null, Control itemControl = null, object objectToCache = null)
            : base(sourceItem, uiaParent, rootControl, sourceContainer, uiaName, itemControl, objectToCache)
        {
            _transformItem = transformItem;
            _invokeItem = invokeItem;
        }

        public override object GetPatternProvider(int patternId)
        {
            if (patternId == TransformPattern.Pattern.Id && _transformItem != null)
                return this;
            if (patternId == InvokePattern.Pattern.Id && _invokeItem != null)
                return this;

            return null;
        }

        public void Invoke()
        {
            // Passes this element so the invoke source can tell which header item was activated.
            _invokeItem.InvokeExt(this);
        }

        #region ITransformProvider
        public bool CanMove => _transformItem.CanMove;

        public bool CanResize => _transformItem.CanResize;

        public bool CanRotate => _transformItem.CanRotate;

        public void Move(double x, double y)
        {
            _transformItem.Move(x, y);
        }

        public void Resize(double width, double height)
        {
            _transformItem.Resize(width, height);
        }

        public void Rotate(double degrees)
        {
            _transformItem.Rotate(degrees);
        }
        #endregion
    }
}
