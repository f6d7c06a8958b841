// Written from the callers (no part holds it): calls on the script object ("complement") that a control's init call
// created in the browser, by the id it answered. Before the control is initialized (no id) nothing is called, and a
// circuit that has gone away is not an error.
namespace C1.Blazor.Core
{
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Components;
    using Microsoft.JSInterop;

    public static class JSInteropEx
    {
        const string InvokeFunction = "C1.Core.Complement.invoke";

        public static async Task<T> ComplementSafeInvokeAsync<T>(this IJSRuntime js, string complementId, ElementReference element, string method, params object[] args)
        {
            if (string.IsNullOrEmpty(complementId))
                return default(T);
            try
            {
                return await js.InvokeAsync<T>(InvokeFunction, new object[] { complementId, element, method }.Concat(args ?? new object[0]).ToArray());
            }
            catch (JSDisconnectedException)
            {
                return default(T);
            }
            catch (TaskCanceledException)
            {
                return default(T);
            }
        }

        public static Task ComplementSafeInvokeVoidAsync(this IJSRuntime js, string complementId, ElementReference element, string method, params object[] args)
        {
            return ComplementSafeInvokeAsync<object>(js, complementId, element, method, args);
        }
    }
}
