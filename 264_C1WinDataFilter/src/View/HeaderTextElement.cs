/*
 * Caption text inside a filter header that builds its tooltip on demand from the tooltip of the
 * filter owning the enclosing accordion. Handlers of DataFilterView.BeforeTooltipShow can change
 * that text or cancel it.
 */
using C1.DataFilter;
using C1.Framework;

namespace C1.Win.DataFilter.View
{
    internal class HeaderTextElement : TextElement, IToolTipElement
    {
        public HeaderTextElement() : base()
        {
            Style = new Style() { Margins = new Thickness(3, 0) };
            // Hit-testable so that the pointer reaches this element and its tooltip can be asked
            // for.
            HitTestable = true;
        }

        public string ToolTipText
        {
            get
            {
                var accordion = (AccordionElement)GetParentOfType(typeof(AccordionElement));
                if (!string.IsNullOrEmpty(accordion.Filter.ToolTip))
                {
                    var filterView = (DataFilterView)GetParentOfType(typeof(DataFilterView));
                    // The filter's tooltip is passed in and also set as ToolTip, so a handler that
                    // changes nothing leaves the original text in place.
                    var e = new BeforeTooltipShowEventArgs(accordion.Filter, accordion.Filter.ToolTip) { ToolTip = accordion.Filter.ToolTip };
                    filterView.RaiseBeforeTooltipShow(e);
                    // A handler can suppress the tooltip by setting Cancel, or change the
                    // shown text through e.ToolTip.
                    if (e.Cancel)
                        return string.Empty;
                    return e.ToolTip;
                }
                // A filter with no tooltip text gives an empty string without raising the event.
                return string.Empty;
            }
        }
    }
}
