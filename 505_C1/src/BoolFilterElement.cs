/*
 * Shows a boolean filter as a single check box element and keeps its text and checked state in
 * step with the filter in both directions: filter property changes update the element, and user
 * toggles are written back through SetValue. The tooltip text comes from the enclosing
 * FilterEditorContainer, which may replace it or cancel it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Framework;
using C1.DataFilter;
using C1.Win.DataFilter.Styles;
using C1.Win.DataFilter;

internal class BoolFilterElement: SelectAllControl,IFilterPanel,IFilterElement {

    private C1.Win.DataFilter.BoolFilter _boolfilter;

    public BoolFilterElement(C1.Win.DataFilter.BoolFilter filter) {
        _boolfilter = filter;

        Text = filter.Text;
        Checked = filter.Value;

        //subscribe events of filter
        filter.PropertyChanged += _boolfilter_PropertyChanged;

        HitTestable = true;

        Focusable = true;
    }

    /// <summary>
    /// Only Text and Value are mirrored; any other property name is ignored.
    /// </summary>
    void _boolfilter_PropertyChanged(object sender, PropertyChangedEventArgs e) {

        switch (e.PropertyName)
        {
           case "Text":
                Text = _boolfilter.Text;
                break;
           case "Value":
                Checked = _boolfilter.Value;
                break;
        }
    }

    public override string ToolTipText {
        get {
            
             // Without a FilterEditorContainer ancestor there is no tooltip; otherwise handlers
             // receive the filter and its current Value, and a cancel gives an empty string.
             FilterEditorContainer v = (FilterEditorContainer)(GetParentOfType(typeof(FilterEditorContainer)));
             if (v != null)
             {
                 BeforeTooltipShowEventArgs e = new BeforeTooltipShowEventArgs(_boolfilter, _boolfilter.Value);
                 v.RaiseBeforeTooltipShow(e);
                 if (e.Cancel)
                     return string.Empty;
                 else
                     return e.ToolTip;
             }
             else
                 return string.Empty;
        }
    }

    protected override void OnCheckedChanged() {
        base.OnCheckedChanged();
        // Pushes the new check state to the filter, the reverse direction of the Value case in the
        // property handler.
        _boolfilter.SetValue(Checked, true);
    }

    public override void OnGotFocus(EventArgs e) {
        base.OnGotFocus(e);
        ((XView)HostControl).ScrollIntoView(this);
    }

    public List<Element> GetVisibleElements() {
        return new List<Element>() { this };
    }
}
