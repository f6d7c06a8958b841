/*
 * Lets controls that expose a writable float or double property named zoomfactor (matched ignoring
 * case) zoom themselves through that property. ZoomFont finds the property for each control type
 * and caches it, sets the font to the requested size and skips the base zoom. For such controls,
 * CanZoomChildren then stops the zoom from descending into their children. ZoomBounds writes the
 * target factor to the property before the base resizes the bounds. Types without the property
 * fall back to the ZoomPolicy behavior.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace C1.Win.TouchToolKit
{
    public class ControlZoomPolicy : ZoomPolicy
    {
        /// <summary>
        /// One entry per control type. A null value records that the type has no usable zoomfactor
        /// property, so the reflection search runs once per type.
        /// </summary>
        private Dictionary<Type, PropertyDescriptor> _zoomPropertyInfos = new Dictionary<Type, PropertyDescriptor>();

        public override Type TargetType
        {
            get 
            {
                return typeof(Control); 
            }
        }

        public override void ZoomFont(Control control, ZoomFontInfo infos)
        {
            PropertyDescriptor propInfo;
            if (_zoomPropertyInfos.TryGetValue(control.GetType(), out propInfo))
            {
                if (propInfo != null)
                {
                    // The font is set straight to infos.CurrentFontSize through FontHelper rather
                    // than scaled with infos.Zoom, and the base ZoomFont is not called.
                    control.Font = FontHelper.ChangeFontSize(control.Font, infos.CurrentFontSize);
                    return;
                }
            }
            else
            {
                propInfo = TypeDescriptor.GetProperties(control).Find("zoomfactor", true);
                if (propInfo != null)
                {
                    if (propInfo.PropertyType == typeof(float) ||
                        propInfo.PropertyType == typeof(double))
                    {
                        if (propInfo.IsReadOnly == false)
                        {
                            _zoomPropertyInfos.Add(control.GetType(), propInfo);
                            control.Font = FontHelper.ChangeFontSize(control.Font, infos.CurrentFontSize);
                            return;
                        }
                    }
                }
                _zoomPropertyInfos.Add(control.GetType(), null);
            }
            base.ZoomFont(control, infos);
        }

        public override bool CanZoomChildren(Control control)
        {
            PropertyDescriptor propInfo;
            if (_zoomPropertyInfos.TryGetValue(control.GetType(), out propInfo)
                && propInfo != null)
            {
                return false;
            }
            return base.CanZoomChildren(control);
        }

        public override void ZoomBounds(Control control, ZoomBoundsInfo infos)
        {
            PropertyDescriptor propInfo;
            // The property is only in the cache after ZoomFont has run for this control's type, so
            // before that it is not set here. A setter that throws is ignored, and the bounds are
            // still zoomed.
            if (_zoomPropertyInfos.TryGetValue(control.GetType(), out propInfo)
                && propInfo != null)
            {
                try
                {
                    propInfo.SetValue(control, infos.TargetFactor);
                }
                catch { }
            }
            base.ZoomBounds(control, infos);
        }
    }
}
