/*
 * Renders a native checkbox input once and keeps its checked state in sync with browser script
 * through JS interop. Parameters are stored in dependency properties. A change to IsChecked is
 * pushed to the script unless the change came from there, and IsCheckedChanged is raised either
 * way. User clicks come back through a DotNetObjectReference to C1CheckBoxRefererence, which sets
 * IsChecked under the UpdatingFromUI flag and then invokes Checked.
 */
using C1.Blazor.Core;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using System;
using System.ComponentModel;
using System.Threading.Tasks;

namespace C1.Blazor.Input
{
    public class C1CheckBox : C1View, System.ComponentModel.IComponent
    {
        // dependency object base members
        #region Dependency object

        public static readonly DependencyProperty IsCheckedProperty = DependencyPropertyEx.Register<C1CheckBox, bool?>(nameof(IsChecked), false, null,
                  (s, o, n) => s.OnIsCheckedPropertyChanged(o, n));
        public static readonly DependencyProperty IsThreeStateProperty = DependencyPropertyEx.Register<C1CheckBox, bool>(nameof(IsThreeState), false, null,
          (s, o, n) => s.OnIsThreeStateChanged(o, n));
        public static readonly DependencyProperty IsReadOnlyProperty = DependencyPropertyEx.Register<C1CheckBox, bool>(nameof(IsReadOnly), false, null,
        (s, o, n) => s.OnReadOnlyChanged(o, n));
        /// <summary>
        /// Defaults to ThemeEx.AccentBackground, and every change is routed to UpdateColor.
        /// </summary>
        public static readonly DependencyProperty ColorProperty = DependencyPropertyEx.Register<C1CheckBox, C1.Blazor.Core.C1Color>(nameof(Color), ThemeEx.AccentBackground, null,
              (s, o, n) => s.UpdateColor());

        /// <summary>
        /// Setting this stores the value in IsCheckedProperty, whose registered callback runs
        /// OnIsCheckedPropertyChanged with the old and new values.
        /// </summary>
        [Parameter]
        public bool? IsChecked
        {
            get { return (bool?)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }
        [Parameter]
        public bool IsThreeState
        {
            get { return (bool)GetValue(IsThreeStateProperty); }
            set { SetValue(IsThreeStateProperty, value); }
        }
        [Parameter]
        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }
        [Parameter]
        public C1.Blazor.Core.C1Color Color
        { get { return (C1Color)GetValue(ColorProperty); } set { SetValue(ColorProperty, value); } }

        void SetValue(DependencyProperty dp, object value)
        {
            dp.SetValue(this, value);
        }
        object GetValue(DependencyProperty dp)
        {
            return dp.GetValue(this);
        }
        #endregion

        #region Blazor properties

        /// <summary>
        /// Raised by OnIsCheckedPropertyChanged with the current value, whether the change came
        /// from a parameter or from the browser.
        /// </summary>
        [Parameter]
        public EventCallback<bool?> IsCheckedChanged { get; set; }

        /// <summary>
        /// A plain handler, invoked only for changes reported by the script side, after IsChecked
        /// has already been updated.
        /// </summary>
        [Parameter]
        public EventHandler Checked { get; set; }

        #endregion
        public C1CheckBox() 
        {
            Initialize();
        }

        private void Initialize()
        {
        }

        /// <summary>
        /// Target of the DotNetObjectReference handed to script; its JSInvokable method lets the
        /// browser push a new checked value into the owning checkbox.
        /// </summary>
        public class C1CheckBoxRefererence
        {
            C1CheckBox CheckBox;
            internal C1CheckBoxRefererence(C1CheckBox checkBox)
            {
                this.CheckBox = checkBox;
            }
            [JSInvokable]
            public Task SetIsCheckedAsync(bool? value)
            {
               return CheckBox.OnIsCheckedAsync(value);
            }
        }

        private C1CheckBoxRefererence ComponentReference { get; set; }
        ElementReference CheckBoxReference { get; set; }

        /// <summary>
        /// True only while OnIsCheckedAsync assigns IsChecked, so the change callback does not echo
        /// a browser-originated value back to the script.
        /// </summary>
        private bool UpdatingFromUI { get; set; }  
        bool UIInitialized { get; set; }

        private void InitializeUI()
        {
        }

        // tell the component to stop rendering
        protected override bool ShouldRender()
        {
            // Returning false stops Blazor from re-rendering after the first pass. The input
            // element and its captured reference therefore stay the same, and state changes travel
            // through C1CheckBox.setValue instead.
            return false;
        }

        // code to handle JS->.NET notifications of value changes
        private Task OnIsCheckedAsync(bool? value)
        {
            try
            {
                UpdatingFromUI = true;
                IsChecked = value;
                // Runs after IsChecked is assigned, so handlers read the new value.
                Checked?.Invoke(this, new EventArgs());
                return Task.CompletedTask;
            }
            finally
            {
                // Reset in finally so that a throwing handler cannot stop later programmatic
                // changes from reaching the script.
                UpdatingFromUI = false;
            
            }
        }

        // build the render tree 
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "input");
            builder.AddAttribute(1, "type", "checkbox");
            // The style attribute is left out entirely when Style is empty, rather than written
            // blank.
            if (!Style.IsEmpty)
            {
                builder.AddAttribute(2, "style", Style);
            }
            // Clicks are handled by the script's C1CheckBox.onClick, and its return value decides
            // whether the browser's default toggle goes ahead.
            builder.AddAttribute(3, "onClick", "return window.C1CheckBox.onClick(this);");
            // Captures the element so the init call, the setValue calls and FocusAsync can address
            // this input.
            builder.AddElementReferenceCapture(4, (r) => { CheckBoxReference = r; });
            builder.CloseElement();
        }

        // initialize JS
        protected override async Task InitializeAsync()
        {
            // set up references used for js->.NET communication
            ComponentReference = new C1CheckBoxRefererence(this);
         
            // initialize js code
            await Js.InvokeAsync<object>("C1CheckBox.init", CheckBoxReference, DotNetObjectReference.Create(ComponentReference), 
                IsChecked, IsThreeState, IsReadOnly);
        }

        // update JS side value
        async Task UpdateValueAsync()
        {
            await Js.InvokeVoidAsync("C1CheckBox.setValue", CheckBoxReference, IsChecked);
        }

        // .NET notifications of value changes
        private async void OnIsCheckedPropertyChanged(bool? oldValue, bool? newValue)
        {
            // UpdatingFromUI is read before any await, so an assignment made inside
            // OnIsCheckedAsync sees the flag set and skips the push. Before initialization, the
            // starting value reaches the script through C1CheckBox.init instead.
            if (IsInitialized && (!UpdatingFromUI))
            {
                try
                {
                    await Js.InvokeVoidAsync("C1CheckBox.setValue", CheckBoxReference, IsChecked);
                }
                catch (Exception)
                {
                    // The script side may be unavailable (e.g. disconnected); the .NET value stays set.
                }
            }
            // Raised even when the push was skipped or failed, so bound parents always receive the
            // new value.
            await IsCheckedChanged.InvokeAsync(IsChecked);
        }

        private void UpdateColor()
        {


        }
        private void OnReadOnlyChanged(bool o, bool n)
        {

        }
        private void OnEnabledChanged(bool o, bool n)
        {

        }
        private void OnIsThreeStateChanged(bool o, bool n)
        {

        }

        #region IComponent

        public ISite Site { get; set; }
        public event EventHandler Disposed;

        public void Dispose()
        {
            Disposed?.Invoke(this, new EventArgs());
        }
        #endregion

        public override async Task<bool> FocusAsync()
        {
            await AwaitInitialized();
            // Waits for initialization first, because focusing needs the element reference and the
            // script setup.
            return await base.FocusAsync(Js, CheckBoxReference);
        }
    }
}
