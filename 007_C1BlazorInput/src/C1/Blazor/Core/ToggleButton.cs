// Written from the callers (no part holds it for Blazor): the toggle button that C1DropDown renders as its drop-down
// button: a button showing CheckedContent or UncheckedContent, whose click flips IsChecked and reports it through
// IsCheckedChanged; other attributes go to the button element.
namespace C1.Blazor.Core
{
    using System.Collections.Generic;
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Rendering;
    using Microsoft.AspNetCore.Components.Web;

    public class C1ToggleButton : C1View
    {
        [Parameter]
        public bool? IsChecked { get; set; }

        [Parameter]
        public EventCallback<bool?> IsCheckedChanged { get; set; }

        [Parameter]
        public RenderFragment CheckedContent { get; set; }

        [Parameter]
        public RenderFragment UncheckedContent { get; set; }

        [Parameter]
        public EventCallback<KeyboardEventArgs> KeyDown { get; set; }

        [Parameter(CaptureUnmatchedValues = true)]
        public IDictionary<string, object> Attributes { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "button");
            builder.AddAttribute(1, "type", "button");
            if (!string.IsNullOrWhiteSpace(Class))
                builder.AddAttribute(2, "class", Class);
            builder.AddAttribute(3, "style", Style);
            if (TabIndex.HasValue)
                builder.AddAttribute(4, "tabindex", TabIndex.Value);
            builder.AddMultipleAttributes(5, Attributes);
            builder.AddAttribute(6, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ToggleAsync));
            if (KeyDown.HasDelegate)
                builder.AddAttribute(7, "onkeydown", KeyDown);
            builder.AddContent(8, IsChecked == true ? CheckedContent : UncheckedContent);
            builder.CloseElement();
        }

        async System.Threading.Tasks.Task ToggleAsync(MouseEventArgs e)
        {
            IsChecked = IsChecked != true;
            await IsCheckedChanged.InvokeAsync(IsChecked);
        }
    }

    /// <summary>
    /// The input events of an HTML element.
    /// </summary>
    public static class EventUtil
    {
        public static readonly string[] HtmlElementInputEvents =
        {
            "onclick", "ondblclick", "onmousedown", "onmouseup", "onpointerdown", "onpointerup", "onkeydown", "onkeyup", "onkeypress", "ontouchstart", "ontouchend"
        };

        /// <summary>
        /// Stops each of the events at the element, so that its parents do not see them.
        /// </summary>
        public static void AddEventStopPropagationAttributes(this RenderTreeBuilder builder, int sequence, IEnumerable<string> eventNames)
        {
            foreach (var eventName in eventNames)
                builder.AddEventStopPropagationAttribute(sequence, eventName, true);
        }
    }
}
