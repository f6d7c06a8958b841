/*
 * Presents a C1DbNavigator to UI Automation as a ToolBar and as the fragment root for its
 * children. Each query walks the navigator's Controls in order and skips hidden children. It keeps
 * only C1Label, C1TextBox and HighlightingToolBar children, whose UiaElement objects are reported
 * as embedded roots, hit-tested by point, or returned when focused. No control pattern is offered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.Windows.Forms;

using C1.Win.Accessibility;
using C1.Win.GaldaZo;
using C1.Win.GaldaZo.UIAutomation;

/// <summary>
/// Provides UI Automation support for the database navigator.
/// Its visible child controls are exposed as embedded fragments, built anew on each request.
/// </summary>
internal class DbNavigatorProvider : UiaControl, IRawElementProviderFragmentRoot
{
    private C1DbNavigator _navigator;

    internal DbNavigatorProvider(C1DbNavigator navigator)
        : base(navigator)
    {
        _navigator = navigator;
    }

    public override object GetPropertyValue(int propertyId)
    {
        if (propertyId == AutomationElementIdentifiers.ControlTypeProperty.Id)
            return ControlType.ToolBar.Id;

        if (propertyId == AutomationElementIdentifiers.NameProperty.Id)
            return _navigator.Name.Length >= 2 ? _navigator.Name.Substring(2) : _navigator.Name;

        return base.GetPropertyValue(propertyId);
    }

    public override IRawElementProviderSimple[] GetEmbeddedFragmentRoots()
    {
        var embedded = new List<IRawElementProviderSimple>();

        foreach (Control control in _navigator.Controls)
        {
            if (!control.Visible)
                continue;

            var c = control as C1Label;
            if (c != null)
                embedded.Add(c.UiaElement);
            var t = control as C1TextBox;
            if (t != null)
                embedded.Add(t.UiaElement);
            var b = control as HighlightingToolBar;
            if (b != null)
                embedded.Add(b.UiaElement);
        }

        return embedded.ToArray();
    }

    public override object GetPatternProvider(int patternId)
    {
        return null;
    }

    public IRawElementProviderFragment ElementProviderFromPoint(double x, double y)
    {
        // The point is compared with each child's BoundingRectangle, which for UiaControl-based
        // children is in screen coordinates. The first child in Controls order whose rectangle
        // contains the point is returned, children that are not fragments are skipped, and null
        // means nothing was hit.
        var embedded = GetEmbeddedFragmentRoots();
        foreach (var e in embedded)
        {
            var f = e as IRawElementProviderFragment;
            if (f == null)
                continue;

            if (f.BoundingRectangle.Contains(x, y))
                return f;
        }
        return null;
    }

    public IRawElementProviderFragment GetFocus()
    {
        foreach (Control control in _navigator.Controls)
        {
            if (!control.Visible)
                continue;

            var c = control as C1Label;
            // Focused is true only for the child that holds focus itself. The cast assumes the
            // child's UiaElement implements IRawElementProviderFragment and throws
            // InvalidCastException otherwise.
            if (c != null && control.Focused)
                return (IRawElementProviderFragment)c.UiaElement;
            var t = control as C1TextBox;
            if (t != null && control.Focused)
                return (IRawElementProviderFragment)t.UiaElement;
            var b = control as HighlightingToolBar;
            if (b != null && control.Focused)
                return (IRawElementProviderFragment)b.UiaElement;
        }

        return null;
    }
}
