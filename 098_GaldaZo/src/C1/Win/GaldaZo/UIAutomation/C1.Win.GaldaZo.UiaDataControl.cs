/*
 * Presents a C1DbNavigator as a ToolBar fragment root whose children are its visible C1Label,
 * C1TextBox and HighlightingToolBar controls. GetEmbeddedFragmentRoots builds that child list in
 * Controls order. ElementProviderFromPoint hit-tests over the same list, while GetFocus scans
 * Controls directly with the same filter. Child elements come from each control's UiaElement
 * property, and the navigator itself offers no control patterns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Automation.Provider;
using System.Windows.Automation;
using C1.Win.Accessibility;
using System.Windows.Forms;

namespace C1.Win.GaldaZo.UIAutomation
{
    internal class NavigatorProvider : UiaControl, IRawElementProviderFragmentRoot
    {
        private C1DbNavigator _ctrl;
        internal NavigatorProvider(C1DbNavigator ctrl)
            : base(ctrl)
        {
            _ctrl = ctrl;
        }
        #region ** IRawElementProviderFragment
        public override object GetPropertyValue(int propertyId)
        {
            if (propertyId == AutomationElementIdentifiers.ControlTypeProperty.Id)
            {
                return ControlType.ToolBar.Id;
            }
            if (propertyId == AutomationElementIdentifiers.NameProperty.Id)
            {
                // Drops the first two characters of the control name; a name shorter than two
                // characters gives an empty name.
                return _ctrl.Name.Length < 2 ? string.Empty : _ctrl.Name.Substring(2);
            }
            return base.GetPropertyValue(propertyId);
        }
        public override IRawElementProviderSimple[] GetEmbeddedFragmentRoots()
        {
            // The order follows _ctrl.Controls. Hidden children and children of any other type are
            // left out, and the result is an empty array, not null, when none qualify.
            List<IRawElementProviderSimple> rlt = new List<IRawElementProviderSimple>();
            foreach (Control item in _ctrl.Controls)
            {
                if (!item.Visible)
                {
                    continue;
                }

                var lbl = item as C1Label;
                if (lbl != null)
                {
                    rlt.Add(lbl.UiaElement);
                }
                var txt = item as C1TextBox;
                if (txt != null)
                {
                    rlt.Add(txt.UiaElement);
                }
                var tb = item as HighlightingToolBar;
                if (tb != null)
                {
                    rlt.Add(tb.UiaElement);
                }
            }

            return rlt.ToArray();

        }

        public override object GetPatternProvider(int patternId)
        {
            return null;
        }
        #endregion

        #region ** IRawElementProviderFragmentRoot
        /// <summary>
        /// The point is in screen coordinates, matching BoundingRectangle. When rectangles overlap,
        /// the first child in list order that contains the point wins; null means no visible child
        /// was hit.
        /// </summary>
        public IRawElementProviderFragment ElementProviderFromPoint(double x, double y)
        {
            var items = GetEmbeddedFragmentRoots();
            foreach (IRawElementProviderFragment item in items)
            {
                if (item.BoundingRectangle.Contains(x, y))
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first visible label, text box or toolbar whose own Focused is true. It
        /// returns null when focus is anywhere else, and Focused is read on the direct child only.
        /// </summary>
        public IRawElementProviderFragment GetFocus()
        {
            foreach (Control item in _ctrl.Controls)
            {
                if (!item.Visible)
                {
                    continue;
                }

                var lbl = item as C1Label;
                if (lbl != null && item.Focused)
                {
                    return (IRawElementProviderFragment)lbl.UiaElement;
                }

                C1TextBox tb = item as C1TextBox;
                if (tb != null && item.Focused)
                {
                    return (IRawElementProviderFragment)tb.UiaElement;
                }
                HighlightingToolBar htb = item as HighlightingToolBar;
                if (htb != null && item.Focused)
                {
                    return (IRawElementProviderFragment)htb.UiaElement;
                }
            }
            return null;
        }

        #endregion
    }
}
