using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using C1.Blazor.Core;
using C1.Blazor.Input;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.JSInterop;
using Xunit;

#pragma warning disable BL0005, BL0006

namespace Core.Tests
{
    // The Blazor input components rendered as a Blazor app renders them (HtmlRenderer), with a JavaScript runtime that
    // records the script calls the components make.
    public class BlazorInputTests
    {
        class RecordingJSRuntime : IJSRuntime
        {
            public readonly List<(string Identifier, object[] Args)> Calls = new List<(string, object[])>();

            public ValueTask<TValue> InvokeAsync<TValue>(string identifier, object[] args)
            {
                Calls.Add((identifier, args));
                return new ValueTask<TValue>(default(TValue));
            }

            public ValueTask<TValue> InvokeAsync<TValue>(string identifier, CancellationToken cancellationToken, object[] args)
            {
                return InvokeAsync<TValue>(identifier, args);
            }
        }

        // an interactive renderer: after a render it runs the components' after-render step (their script
        // initialization), as a browser or server circuit does
        class InteractiveRenderer : Microsoft.AspNetCore.Components.RenderTree.Renderer
        {
            public InteractiveRenderer(IServiceProvider services) : base(services, NullLoggerFactory.Instance)
            {
            }

            public override Dispatcher Dispatcher { get; } = Dispatcher.CreateDefault();

            public T Create<T>() where T : IComponent
            {
                return (T)InstantiateComponent(typeof(T));
            }

            public Task RenderAsync(IComponent component, ParameterView parameters)
            {
                return Dispatcher.InvokeAsync(() => RenderRootComponentAsync(AssignRootComponentId(component), parameters));
            }

            protected override void HandleException(Exception exception)
            {
                throw exception;
            }

            protected override Task UpdateDisplayAsync(in Microsoft.AspNetCore.Components.RenderTree.RenderBatch renderBatch)
            {
                return Task.CompletedTask;
            }
        }

        static async Task<string> RenderAsync<T>(RecordingJSRuntime js, Dictionary<string, object> parameters) where T : IComponent
        {
            var services = new ServiceCollection();
            services.AddSingleton<IJSRuntime>(js);
            services.AddSingleton<ILoggerFactory>(NullLoggerFactory.Instance);
            await using var renderer = new HtmlRenderer(services.BuildServiceProvider(), NullLoggerFactory.Instance);
            return await renderer.Dispatcher.InvokeAsync(async () =>
            {
                var output = await renderer.RenderComponentAsync<T>(ParameterView.FromDictionary(parameters));
                return output.ToHtmlString();
            });
        }

        [Fact]
        public async Task CheckBoxRendersItsInputWithItsStyle()
        {
            var js = new RecordingJSRuntime();
            var html = await RenderAsync<C1CheckBox>(js, new Dictionary<string, object>
            {
                ["IsChecked"] = (bool?)true,
                ["Style"] = new C1Style("margin: 4px"),
            });
            Assert.Equal("<input type=\"checkbox\" style=\"margin:4px\" onClick=\"return window.C1CheckBox.onClick(this);\" />", html);
        }

        [Fact]
        public async Task CheckBoxTakesTheValueTheBrowserSends()
        {
            var js = new RecordingJSRuntime();
            var services = new ServiceCollection().AddSingleton<IJSRuntime>(js).BuildServiceProvider();
            var renderer = new InteractiveRenderer(services);
            var box = renderer.Create<C1CheckBox>();
            var changes = new List<bool?>();
            int checkedEvents = 0;
            await renderer.RenderAsync(box, ParameterView.FromDictionary(new Dictionary<string, object>
            {
                ["IsChecked"] = (bool?)false,
                ["IsThreeState"] = true,
                ["Checked"] = (EventHandler)((s, e) => checkedEvents++),
                ["IsCheckedChanged"] = EventCallback.Factory.Create<bool?>(this, v => changes.Add(v)),
            }));

            // the script is initialized with the box's state and a reference back to it
            var init = Assert.Single(js.Calls, c => c.Identifier == "C1CheckBox.init");
            Assert.Equal(new object[] { false, true, false }, new[] { init.Args[2], init.Args[3], init.Args[4] });
            var reference = (DotNetObjectReference<C1CheckBox.C1CheckBoxRefererence>)init.Args[1];

            // a click in the browser comes back through the reference: the value is taken and not sent back
            await renderer.Dispatcher.InvokeAsync(() => reference.Value.SetIsCheckedAsync(null));
            Assert.Null(box.IsChecked);
            Assert.Equal(1, checkedEvents);
            Assert.Equal(new bool?[] { null }, changes);
            Assert.DoesNotContain(js.Calls, c => c.Identifier == "C1CheckBox.setValue");

            // a value set in code is sent to the browser, and raises no Checked event
            await renderer.Dispatcher.InvokeAsync(() => box.IsChecked = true);
            Assert.Contains(js.Calls, c => c.Identifier == "C1CheckBox.setValue" && Equals(c.Args[1], true));
            Assert.Equal(1, checkedEvents);
        }

        [Fact]
        public async Task CheckBoxStartsUnchecked()
        {
            var js = new RecordingJSRuntime();
            var renderer = new InteractiveRenderer(new ServiceCollection().AddSingleton<IJSRuntime>(js).BuildServiceProvider());
            var box = renderer.Create<C1CheckBox>();

            await renderer.RenderAsync(box, ParameterView.Empty);

            Assert.False(box.IsChecked);
            Assert.Equal(false, Assert.Single(js.Calls, c => c.Identifier == "C1CheckBox.init").Args[2]);
        }

        [Fact]
        public async Task ButtonRendersItsContentClassAndTabOrder()
        {
            var html = await RenderAsync<C1HtmlButton>(new RecordingJSRuntime(), new Dictionary<string, object>
            {
                ["TabIndex"] = (int?)2,
                ["ChildContent"] = (RenderFragment)(b => b.AddContent(0, "Save")),
            });
            Assert.Equal("<button class=\"c1view\" style=\"\" tabindex=\"2\">Save</button>", html);
        }

        [Fact]
        public async Task TooltipRendersItsContentInAHiddenPopup()
        {
            var html = await RenderAsync<C1Tooltip>(new RecordingJSRuntime(), new Dictionary<string, object>
            {
                ["Target"] = "save",
                ["Content"] = (RenderFragment)(b => b.AddContent(0, "Saves the file")),
            });
            // the bubble is a modeless popup, hidden until its target is hovered, sized to its content
            Assert.StartsWith("<div c1-content-part class=\"c1-tooltip\" style=\"display:block\"></div>", html);
            Assert.Contains("<div class=\"overlay \" style=\"display:none;pointer-events:none\">", html);
            Assert.Contains("<div class=\"popup\" style=\"width:auto;height:auto;padding:2px 5px 3px 5px;border-radius:4px;border-top-style:solid\">", html);
            Assert.EndsWith("<div class=\"popup-content-container\" style=\"height:100%\">Saves the file</div></div></div></div>", html);
        }

        [Fact]
        public async Task LicensedInputsAreRefusedWithoutALicence()
        {
            var e = await Assert.ThrowsAnyAsync<Exception>(() => RenderAsync<C1TextBox>(new RecordingJSRuntime(), new Dictionary<string, object>()));
            e = e is System.Reflection.TargetInvocationException ? e.InnerException : e;
            Assert.IsType<LicenseException>(e);
            Assert.Contains("No license key", e.Message);
            Assert.ThrowsAny<LicenseException>(() => new C1MaskedTextBox());
            Assert.ThrowsAny<LicenseException>(() => new C1NumericBox<int>());
            Assert.ThrowsAny<LicenseException>(() => new C1Window());
            Assert.ThrowsAny<LicenseException>(() => new C1Slider());
            Assert.ThrowsAny<LicenseException>(() => new C1DropDown());
        }
    }
}
