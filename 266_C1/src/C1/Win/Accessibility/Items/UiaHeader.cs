/*
 * Builds the UI Automation header element, which may offer the Transform pattern through an
 * optional transform source. It also requires that its children are all header items. The check
 * runs in DoInitialize, after the base has set things up, so ChildItems is read only once
 * initialization has run. GetPatternProvider offers Transform only when the source is set and
 * returns null otherwise. Move, Resize and Rotate and the capability flags are passed straight to
 * that source.
 */
using System;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.Windows.Forms;
using System.Runtime.Versioning;
using C1.Win.Accessibility.Items.BaseInterfaces;

namespace C1.Win.Accessibility.Items
{
    public class UiaHeader : UiaItem, ITransformProvider
    {
        private IUiaTransformProvider _transformItem;

        protected override int UiaControlType => ControlType.Header.Id;

        public UiaHeader(ISupportUia sourceItem, ISupportUiaContainer sourceContainer = null, UiaItem uiaParent = null, Control rootControl = null, IUiaTransformProvider transformItem = null, string uiaName = null, Control itemControl = null, object objectToCache = null)
            : base(sourceItem, uiaParent, rootControl, sourceContainer, uiaName, itemControl, objectToCache)
        {
            _transformItem = transformItem;
        }

        protected override void DoInitialize()
        {
            base.DoInitialize();
            // Any child that is not a UiaHeaderItem makes initialization throw. A header with no
            // children passes.
            foreach (var item in ChildItems)
            {
                if (!(item is UiaHeaderItem))
                    throw new Exception("All inner items must be of the UiaHeaderItem type.");
            }
        }
        public override object GetPatternProvider(int patternId)
        {
            // Null is returned for every other pattern instead of deferring to the base.
            if (patternId == TransformPattern.Pattern.Id && _transformItem != null)
                return this;
            return null;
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
