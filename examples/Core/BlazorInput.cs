using System;
using System.Collections.Generic;
using C1.Blazor.Core;
using C1.Blazor.Input;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.JSInterop;

namespace Examples
{
    /// <summary>
    /// The Blazor input components rendered to HTML as a Blazor app's server renders them: a check box, a button and a tooltip;
    /// a text box meets the components' licence check, which refuses.
    /// </summary>
    public static class BlazorInput
    {
        // no browser here: the components' script calls go nowhere
        class NoBrowser : IJSRuntime
        {
            public System.Threading.Tasks.ValueTask<T> InvokeAsync<T>(string identifier, object[] args) => default;
            public System.Threading.Tasks.ValueTask<T> InvokeAsync<T>(string identifier, System.Threading.CancellationToken cancellationToken, object[] args) => default;
        }

        static string Render<T>(HtmlRenderer renderer, Dictionary<string, object> parameters) where T : IComponent
        {
            return renderer.Dispatcher.InvokeAsync(async () =>
                (await renderer.RenderComponentAsync<T>(ParameterView.FromDictionary(parameters))).ToHtmlString()).Result;
        }

        public static void Run(string[] args)
        {
            var services = new ServiceCollection().AddSingleton<IJSRuntime>(new NoBrowser()).BuildServiceProvider();
            using var renderer = new HtmlRenderer(services, NullLoggerFactory.Instance);
            Console.WriteLine(Render<C1CheckBox>(renderer, new Dictionary<string, object> { ["IsChecked"] = (bool?)true, ["Style"] = new C1Style("margin:4px") }));
            Console.WriteLine(Render<C1HtmlButton>(renderer, new Dictionary<string, object> { ["ChildContent"] = (RenderFragment)(b => b.AddContent(0, "Save")) }));
            Console.WriteLine(Render<C1Tooltip>(renderer, new Dictionary<string, object> { ["Target"] = "save", ["Content"] = (RenderFragment)(b => b.AddContent(0, "Saves the file")) }));
            try
            {
                Render<C1TextBox>(renderer, new Dictionary<string, object>());
            }
            catch (Exception e)
            {
                Console.WriteLine("C1TextBox: " + (e.InnerException ?? e).Message);
            }
        }
    }
}
