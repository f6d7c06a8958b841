/*
 * Renders a button element around ChildContent and forwards its clicks from browser script to the
 * Click callback. InitializeAsync hands the captured element and a DotNetObjectReference to
 * C1HtmlButton.init. The script then calls OnButtonClickAsync with the modifier-key states, which
 * are packed into a MouseEventArgs and passed to Click.
 */
using C1.Blazor.Core;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using System;
using System.Threading.Tasks;

namespace C1.Blazor.Input
{
    public class C1HtmlButton : C1View
    {
        /// <summary>
        /// Set by the capture in BuildRenderTree and used by InitializeAsync and FocusAsync.
        /// </summary>
        ElementReference ButtonReference;

        public C1HtmlButton(): base()
        {
            // Default CSS class, written to the element only while Class is not blank.
            Class = "c1view";
        }

        public class C1HtmlButtonReference
        {
            C1HtmlButton Button;
            internal C1HtmlButtonReference(C1HtmlButton textBox)
            {
                this.Button = textBox;
            }
            /// <summary>
            /// Only the four modifier flags are copied; position, button and other MouseEventArgs
            /// fields keep their defaults, so Click handlers should not rely on them.
            /// </summary>
            [JSInvokable]
            public Task OnButtonClickAsync(bool ctrlKey, bool shiftKey, bool altKey, bool metaKey)
            {
                MouseEventArgs e = new MouseEventArgs();
                e.CtrlKey = ctrlKey;
                e.ShiftKey = shiftKey;
                e.AltKey = altKey;
                e.MetaKey = metaKey;
                return Button.OnClickAsync(e);
            }
        }
        C1HtmlButtonReference ComponentReference;

        [Parameter]
        public RenderFragment ChildContent { get; set; }

        [Parameter]
        public EventCallback<MouseEventArgs> Click { get; set; }

        protected override async Task InitializeAsync()
        {
            ComponentReference = new C1HtmlButtonReference(this);
            await Js.InvokeAsync<object>("C1HtmlButton.init", ButtonReference, DotNetObjectReference.Create(ComponentReference));
        }

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "button");
            if (!string.IsNullOrWhiteSpace(Class))
            {
                builder.AddAttribute(1, "class", Class);
            }
            builder.AddAttribute(2, "style", Style);
            // The tabindex attribute is left out when TabIndex is null, which keeps the browser's
            // default focus order.
            if (TabIndex != null)
            {
                builder.AddAttribute(3, "tabindex", TabIndex.Value.ToString());
            }
            builder.AddContent(4, ChildContent);
            builder.AddElementReferenceCapture(5, new Action<ElementReference>((e) => { ButtonReference = e; }));
      
            builder.CloseElement();
        }

        private Task OnClickAsync(MouseEventArgs e)
        {
            return Click.InvokeAsync(e);
        }

        public override async Task<bool> FocusAsync()
        {
            await AwaitInitialized();
            return await base.FocusAsync(Js, ButtonReference);
        }
    }
}
