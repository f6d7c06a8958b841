/*
 * C1Popup is a Blazor component that renders a popover container holding an overlay, a popup panel
 * with a close button, and a content wrapper, and leaves positioning, triggers and visibility to a
 * JavaScript module. InitializeAsync passes the captured element references and the settings to
 * "GaldaZo.initC1Popup" and keeps the returned id in _complementId. Every later JS call goes
 * through JSInteropEx.ComplementSafeInvokeVoidAsync with that id and ContainerReference.
 * Property-change handlers push each new value to JS and then re-render, and the trigger, position
 * and modeless handlers close the popup first. Open and Close only set IsOpen, whose change
 * callback syncs visibility and raises IsPopupOpenChanged.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using C1.Blazor.Core;
using C1.CodeGeneration;
using System.Threading.Tasks;
using System.Linq.Expressions;


namespace C1.Blazor.Input
{
    /// <summary>
    /// Represents a popup element that can be opened or closed.
    /// </summary>
    [C1Control(CheckLicense = false)]
    public partial class C1Popup : C1View, IDependencyObject
    {

        /// <summary>
        /// Opens a popup.
        /// </summary>
        public void Open()
        {
            // IsOpen is a dependency property whose change callback runs OnIsPopupOpenChanged, so
            // this both shows the popup on the JS side and notifies listeners.
            IsOpen = true;
        }

        /// <summary>
        /// Closes an opened popup.
        /// </summary>
        public void Close()
        {
            IsOpen = false;
        }

        /// <summary>
        /// Determines whether the specific popup is open or not
        /// </summary>
        public bool IsOpened()
        {
            return IsOpen;
        }


        #region Implementation

        protected override async Task InitializeAsync()
        {
            // The wrapper lets JS call OnIsOpenChangedAsync back into this popup; it is sent as
            // ComponentRef below.
            _componentRef = DotNetObjectReference.Create(new C1PopupReference(this));

            try
            {
                // The element references come from the captures in BuildRenderTree. StyleValues
                // sends Top, Left and Width as strings, with null entries for unset values. The
                // returned id is the handle for every later JS call.
                _complementId = await Js.InvokeAsync<string>("GaldaZo.initC1Popup", new
                {
                    ContainerReference,
                    OverlayReference,
                    PopupReference,
                    Target,
                    TargetQuery,
                    OpenTrigger,
                    CloseTrigger,
                    OpenDelay,
                    CloseDelay,
                    Gap,
                    Position,
                    ButtonReference,
                    IsFullScreen,
                    IsDraggable,
                    IsResizable,
                    IsModeless,
                    StyleValues = new string[] { Style.Top?.ToString(), Style.Left?.ToString(), Style.Width?.ToString() },
                    IsPosUpdated,
                    CloseOnPlacementTargetPositionChanged,
                    ComponentRef = _componentRef
                });
            }
            catch (JSException)
            {
                // Do not be worried if DOM element is not initialized, such call will be ignored.
            }
        }

        /// <summary>
        /// Changes the popup position
        /// </summary>
        /// <param name="p">The new placement of the popup relative to its target.</param>
        public virtual async Task SetPosition(PopupPosition p)
        {
            // Before initialization or after disposal nothing is stored or sent. This assigns the
            // _position field, not the Position setter, so OnPositionChanged does not run and the
            // popup is not closed.
            if (IsInitialized && !IsDisposed)
            {
                _position = p;
                await JSInteropEx.ComplementSafeInvokeVoidAsync(Js, _complementId, ContainerReference, "positionChanged", p);
            }
        }

        protected virtual async Task OnIsPopupOpenChanged()
        {
            // After disposal neither JS nor IsPopupOpenChanged is touched.
            if (IsDisposed) return;

            // When JS reports the change through C1PopupReference.OnIsOpenChangedAsync, _jsSyncing
            // is still true at this point because the callback runs this method without awaiting
            // and the check comes before the first await. That keeps the new state from being
            // echoed back to JS.
            if (!_jsSyncing)
            {
                await JSInteropEx.ComplementSafeInvokeVoidAsync(Js, _complementId, ContainerReference, "setPopupVisibility", IsOpen);
            }

            // Listeners are notified whether the change started in .NET or in JS.
            await IsPopupOpenChanged.InvokeAsync(IsOpen);

            Invalidate();
        }

        protected virtual async Task OnTargetChanged()
        {
            if (IsInitialized)
            {
                await JSInteropEx.ComplementSafeInvokeVoidAsync(Js, _complementId, ContainerReference, "targetChanged", Target);
            }

            Invalidate();
        }

        protected virtual async Task OnCloseTriggerChanged()
        {
            // Assigning IsOpen runs OnIsPopupOpenChanged, so a change of trigger first hides the
            // popup in JS and raises IsPopupOpenChanged before the new trigger is sent.
            IsOpen = false;

            if (IsInitialized)
            {
                await JSInteropEx.ComplementSafeInvokeVoidAsync(Js, _complementId, ContainerReference, "closeTriggerChanged", CloseTrigger);
            }

            Invalidate();
        }

        protected virtual async Task OnOpenTriggerChanged()
        {
            // Same closing step as for the close trigger, so the popup never stays open across a
            // trigger change.
            IsOpen = false;

            if (IsInitialized)
            {
                await JSInteropEx.ComplementSafeInvokeVoidAsync(Js, _complementId, ContainerReference, "openTriggerChanged", OpenTrigger);
            }

            Invalidate();
        }

        protected virtual async Task OnPositionChanged()
        {
            // The popup is closed before the new placement is sent, so it is never shown at a
            // stale position.
            IsOpen = false;

            if (IsInitialized)
            {
                await JSInteropEx.ComplementSafeInvokeVoidAsync(Js, _complementId, ContainerReference, "positionChanged", Position);
            }

            Invalidate();
        }

        protected virtual async Task OnIsModelessChanged()
        {
            // Closing first means the overlay's pointer-events switch only takes effect on the
            // next opening.
            IsOpen = false;

            if (IsInitialized)
            {
                await JSInteropEx.ComplementSafeInvokeVoidAsync(Js, _complementId, ContainerReference, "setIsModeless", IsModeless);
            }

            Invalidate();
        }

        protected virtual async Task OnIsFullScreenChanged()
        {
            if (IsInitialized)
            {
                await JSInteropEx.ComplementSafeInvokeVoidAsync(Js, _complementId, ContainerReference, "setIsFullScreen", IsFullScreen);
            }

            Invalidate();
        }

        /// <summary>
        /// Sets the width of the popup based on the specified value.
        /// </summary>
        /// <param name="value">The width to set for the popup, expressed as a string.</param>
        /// <returns>A task that represents the asynchronous operation.</returns>
        public virtual async Task SetPopupWidth(string value)
        {
            // Before initialization the width is dropped, not queued.
            if (IsInitialized)
            {
                await JSInteropEx.ComplementSafeInvokeVoidAsync(Js, _complementId, ContainerReference, "setPopupWidth", value);
            }
        }

        protected virtual async Task OnIsResizableChanged()
        {
            if (IsInitialized)
            {
                await JSInteropEx.ComplementSafeInvokeVoidAsync(Js, _complementId, ContainerReference, "setIsResizable", IsResizable);
            }

            Invalidate();
        }

        protected virtual async Task OnIsDraggableChanged()
        {
            if (IsInitialized)
            {
                await JSInteropEx.ComplementSafeInvokeVoidAsync(Js, _complementId, ContainerReference, "setIsDraggable", IsDraggable);
            }

            Invalidate();
        }

        private string GetContainerCssClass()
        {

            // Class replaces the container default only when it contains "c1-popup" as a substring
            // and is not exactly it. For example, "c1-popup dark" becomes the container class,
            // while "dark" leaves the container as "c1-popup".
            var cssClass = DEFAULT_CONTAINER_CLASS;

            if (!string.IsNullOrEmpty(Class) && Class.Contains(DEFAULT_CONTAINER_CLASS) && DEFAULT_CONTAINER_CLASS != Class)
            {
                cssClass = Class;
            }

            return cssClass;
        }

        private string GetCssClass()
        {
            var cssClass = DEFAULT_CLASS;

            // This complements GetContainerCssClass: a Class without "c1-popup" goes to the inner
            // panel instead, so "dark" yields "dark popup".
            if (!string.IsNullOrEmpty(Class) && !Class.Contains(DEFAULT_CONTAINER_CLASS))
            {
                cssClass = Class + " " + cssClass;
            }

            return cssClass;
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // A popup attached to a target or a query hides its close button unless it is full
            // screen.
            var hasOwner = !string.IsNullOrEmpty(Target) || !string.IsNullOrEmpty(TargetQuery);

            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "c1-content-part");

            builder.AddAttribute(2, "class", GetContainerCssClass() + (hasOwner ? " owner-element" : "")
                                                                    + (IsFullScreen ? " full-screen" : ""));
            // The HTML popover attribute "manual" stops the browser from light-dismissing the
            // element, so showing and hiding stay under the script's control.
            builder.AddAttribute(4, "popover", "manual");

            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "overlay " + (IsDarkOverlay ? "bg-dark-overlay" : ""));
            // The overlay starts hidden. When modeless, pointer-events "none" lets clicks reach
            // the page beneath it.
            builder.AddAttribute(7, "style", new C1Style { Display = C1StyleDisplay.None, ["pointer-events"] = IsModeless? "none" : "auto" });


            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", GetCssClass());

            var style = GetStyle();

            builder.AddAttribute(11, "style", style);

            // A MinWidth is always set by InitializeModel unless a subclass's GetStyle returns a
            // style without one; it is exposed as a data attribute.
            if(style.MinWidth.HasValue)
            {
                builder.AddAttribute(12, "data-popup-min-width", style.MinWidth);
            }
            if (TabIndex.HasValue)
            {
                builder.AddAttribute(13, "tabindex", TabIndex);
            }


            builder.OpenElement(14, "div");
            builder.AddAttribute(15, "style", new C1Style { Position = C1StylePosition.Absolute });

            // --- Close Button ---
            builder.OpenElement(20, "button");
            builder.AddAttribute(21, "class", "c1-btn-close");
            builder.AddAttribute(22, "style", (hasOwner && !IsFullScreen) ? new C1Style { BorderWidth = 0, ZIndex = 999, Display = C1StyleDisplay.None } : new C1Style { BorderWidth = 0, ZIndex = 999 });
            builder.AddAttribute(23, "type", "button");
            builder.AddContent(24, C1IconTemplate.Close(new C1Style { Width = 17, Height = 17 }));
            // Each captured reference fills a property that InitializeAsync and the JS calls pass
            // to the script.
            builder.AddElementReferenceCapture(25, (r) => ButtonReference = r);
            builder.CloseElement(); // button

            builder.CloseElement(); // absolute wrapper

            // --- Popup ---
            // --- Content Wrap ---
            builder.OpenElement(30, "div");

            var popupContentFragment = GetContentFragment();
            // With content, the wrapper gets its class and a 100% height. With a null fragment it
            // stays a bare div and AddContent adds nothing.
            if (popupContentFragment != null)
            {
                builder.AddAttribute(32, "class", "popup-content-container");
                builder.AddAttribute(33, "style", new C1Style
                {
                    Height = new C1StyleLength(100, C1StyleLengthUnit.Percent),
                });
            }
            builder.AddContent(34, popupContentFragment);
            builder.CloseElement(); // content

            builder.AddElementReferenceCapture(50, (r) => PopupReference = r);
            builder.CloseElement(); // popup

            builder.AddElementReferenceCapture(60, (r) => OverlayReference = r);
            builder.CloseElement(); // overlay

            builder.AddElementReferenceCapture(70, (r) => ContainerReference = r);
            builder.CloseElement(); // popover

            builder.OpenComponent<RenderSynchronizer>(100);
            builder.CloseComponent();
        }

        /// <summary>
        /// Subclasses can override this to supply a different style than Style.
        /// </summary>
        internal virtual C1Style GetStyle()
        {
            return Style;
        }

        /// <summary>
        /// Subclasses can supply their own content in place of PopupContent.
        /// </summary>
        internal virtual RenderFragment GetContentFragment() => PopupContent;

        /// <summary>
        /// Explicitly re-renders the whole control with refreshing the state.
        /// </summary>
        public void Refresh()
        {
            // IsDarkOverlay and IsPosUpdated use this as their change callback, since they only
            // affect rendering.
            Invalidate();
        }

        internal async Task SetPositionStrategyFactory(string factoryId)
        {
            // Unlike the setters above, this waits for initialization, so the factory id is sent
            // once _complementId exists instead of being dropped.
            await AwaitInitialized();
            await JSInteropEx.ComplementSafeInvokeVoidAsync(Js, _complementId, ContainerReference, "setPositionStrategyFactory", factoryId);
        }

        #endregion

    }
}
