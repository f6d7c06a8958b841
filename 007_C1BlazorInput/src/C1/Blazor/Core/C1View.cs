// Written from the callers (no part holds C1.Blazor.Core for Blazor): the base component of the input controls. It
// renders through BuildRenderTree, runs the control's script initialization (InitializeAsync) once after its first
// render, and gives the JavaScript runtime, the style and class parameters, focus and re-render to its controls.
namespace C1.Blazor.Core
{
    using System;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Components;
    using Microsoft.JSInterop;

    public abstract class C1View : ComponentBase, IDependencyObject, IDisposable
    {
        readonly TaskCompletionSource<bool> _initialized = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);

        [Inject]
        protected IJSRuntime Js { get; set; }

        /// <summary>
        /// The inline style of the control's element.
        /// </summary>
        [Parameter]
        public C1Style Style { get; set; } = new C1Style();

        /// <summary>
        /// The CSS class of the control's element.
        /// </summary>
        [Parameter]
        public string Class { get; set; }

        /// <summary>
        /// The element's place in the tab order.
        /// </summary>
        [Parameter]
        public int? TabIndex { get; set; }

        /// <summary>
        /// Whether the control's script has been initialized (after its first render).
        /// </summary>
        protected bool IsInitialized { get; private set; }

        protected bool IsDisposed { get; private set; }

        /// <summary>
        /// Initializes the control's script once its element exists.
        /// </summary>
        protected virtual Task InitializeAsync()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Completes when the control's script has been initialized.
        /// </summary>
        protected internal Task AwaitInitialized()
        {
            return _initialized.Task;
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            await base.OnAfterRenderAsync(firstRender);
            if (firstRender && !IsInitialized)
            {
                await InitializeAsync();
                IsInitialized = true;
                _initialized.TrySetResult(true);
            }
        }

        /// <summary>
        /// Renders the control again.
        /// </summary>
        protected internal void Invalidate()
        {
            InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// Moves the focus to the control; false when it cannot take it.
        /// </summary>
        public virtual Task<bool> FocusAsync()
        {
            return Task.FromResult(false);
        }

        /// <summary>
        /// Moves the focus to the element.
        /// </summary>
        protected async Task<bool> FocusAsync(IJSRuntime js, ElementReference element, bool preventScroll = false)
        {
            await element.FocusAsync(preventScroll);
            return true;
        }

        /// <summary>
        /// Takes the focus away from the control; false when it had none.
        /// </summary>
        public virtual Task<bool> FocusOutAsync()
        {
            return Task.FromResult(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            IsDisposed = true;
        }

        /// <summary>
        /// Rendered last inside a control: renders nothing, it only closes the control's render tree.
        /// </summary>
        public class RenderSynchronizer : ComponentBase
        {
        }
    }
}
