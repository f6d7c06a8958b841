using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using C1.Blazor.Core;
using C1.CodeGeneration;
using System.Dynamic;
using Microsoft.JSInterop;
using System.Threading.Tasks;
using System.Numerics;
using static System.Net.Mime.MediaTypeNames;
using System.Diagnostics.CodeAnalysis;

namespace C1.Blazor.Input
{
    public partial class C1Popup
    {
        /// <summary>
        /// Bridge object handed to the browser script so it can report open/close changes back to
        /// this popup; it holds the popup it reports to for its whole life.
        /// </summary>
        public class C1PopupReference
        {
            private readonly C1Popup _popup;

            /// <summary>
            /// Keeps the invokable method from being trimmed, since it is only ever called by name
            /// from script and nothing in managed code references it.
            /// </summary>
            [DynamicDependency(nameof(OnIsOpenChangedAsync))]
            internal C1PopupReference(C1Popup popup)
            {
                _popup = popup;
            }


            [JSInvokable]
            public Task OnIsOpenChangedAsync(bool isPopupOpen)
            {
                // Setting the flag before IsOpen makes OnIsPopupOpenChanged skip the
                // "setPopupVisibility" call, so a state change that came from the script is not
                // sent back to the script.
                _popup._jsSyncing = true;
                _popup.IsOpen = isPopupOpen;
                // The flag is cleared right after the setter returns, so any later change made
                // from .NET is sent to the script again.
                _popup._jsSyncing = false;
                return Task.CompletedTask;
            }
        }

        /// <summary>
        /// Created in InitializeAsync and passed to the script as ComponentRef.
        /// </summary>
        private DotNetObjectReference<C1PopupReference> _componentRef;
        /// <summary>
        /// Id returned by "GaldaZo.initC1Popup"; it stays null when that call throws a
        /// JSException, and FinalizeUI then skips disposal.
        /// </summary>
        private string _complementId;
        /// <summary>
        /// True only while a change reported by the script is being applied to IsOpen.
        /// </summary>
        private bool _jsSyncing;

        private const string DEFAULT_CONTAINER_CLASS = "c1-popup";
        private const string DEFAULT_CLASS = "popup";

        /// <summary>
        /// These attributed fields repeat the default values of the registered dependency
        /// properties below, and each names the same change callback as its property.
        /// </summary>
        [C1DependencyProperty(OnChangedCallback = nameof(OnIsFullScreenChanged))]
        private bool _isFullScreen = false;

        [C1DependencyProperty(OnChangedCallback = nameof(Refresh))]
        private bool _isDarkOverlay = true;

        [C1DependencyProperty(OnChangedCallback = nameof(OnIsModelessChanged))]
        private bool _isModeless = false;

        [C1DependencyProperty(OnChangedCallback = nameof(OnTargetChanged))]
        private string _target;

        [C1DependencyProperty(OnChangedCallback = nameof(OnCloseTriggerChanged))]
        private PopupTrigger _closeTrigger = PopupTrigger.Blur;

        [C1DependencyProperty(OnChangedCallback = nameof(OnOpenTriggerChanged))]
        private PopupTrigger _openTrigger = PopupTrigger.ClickOwner;

        [C1DependencyProperty(OnChangedCallback = nameof(OnPositionChanged))]
        private PopupPosition _position = PopupPosition.BelowLeft;

        [C1DependencyProperty(OnChangedCallback = nameof(OnIsDraggableChanged))]
        private bool _isDraggable = false;

        [C1DependencyProperty(OnChangedCallback = nameof(OnIsResizableChanged))]
        private bool _isResizable = false;

        [C1DependencyProperty(OnChangedCallback = nameof(Refresh))]
        private bool _isPosUpdated = true;

        private ElementReference ButtonReference { get; set; }
        private ElementReference PopupReference { get; set; }
        private ElementReference OverlayReference { get; set; }
        private ElementReference ContainerReference { get; set; }
        /// <summary>
        /// Private, so callers open and close the popup only through Open, Close and IsOpened, and
        /// every change goes through the dependency property callback.
        /// </summary>
        private bool IsOpen
        {
            get => (bool)GetValue(IsOpenProperty);
            set => SetValue(IsOpenProperty, value);
        }


        /// <summary>
        /// Any change, from .NET or from the script, runs OnIsPopupOpenChanged, which raises
        /// IsPopupOpenChanged and re-renders.
        /// </summary>
        public static readonly DependencyProperty IsOpenProperty =
            DependencyPropertyEx.Register<C1Popup, bool>(nameof(IsOpen), false, null, (sv, o, n) =>
            {
                sv.OnIsPopupOpenChanged();
            });






        /// <summary>
        /// Text Field Query in which the popup will be attached (instead of Target Component)
        /// </summary>
        [Parameter]
        public string TargetQuery { get; set; }

        /// <summary>
        /// Distance between the popup and its target in pixel
        /// </summary>
        [Parameter]
        public int Gap { get; set; } = 0;


        /// <summary>
        /// Determines whether to hide or not the popup if the placement target position changes
        /// </summary>
        [Parameter]
        public bool CloseOnPlacementTargetPositionChanged { get; set; }

        /// <summary>
        /// Determines whether the popup shows full screen
        /// </summary>
        [Parameter]
        public bool IsFullScreen
        {
            get => (bool)GetValue(IsFullScreenProperty);
            set => SetValue(IsFullScreenProperty, value);
        }

        public static readonly DependencyProperty IsFullScreenProperty =
            DependencyPropertyEx.Register<C1Popup, bool>(nameof(IsFullScreen), false, null, (c, o, n) =>
            {
                c.OnIsFullScreenChanged();
            });


        /// <summary>
        /// Determines whether to display dark overlay. (If false, the overlay will be transparent, but close functionality will still be applied.)
        /// </summary>
        [Parameter]
        public bool IsDarkOverlay
        {
            get => (bool)GetValue(IsDarkOverlayProperty);
            set => SetValue(IsDarkOverlayProperty, value);
        }

        public static readonly DependencyProperty IsDarkOverlayProperty =
            DependencyPropertyEx.Register<C1Popup, bool>(nameof(IsDarkOverlay), true, null, (c, o, n) =>
            {
                c.Refresh();
            });


        /// <summary>
        /// Determines whether the popup can interact with rest of the page elements. (If false, rest of the page elements will be disabled)
        /// </summary>
        [Parameter]
        public bool IsModeless
        {
            get => (bool)GetValue(IsModelessProperty);
            set => SetValue(IsModelessProperty, value);
        }

        public static readonly DependencyProperty IsModelessProperty =
            DependencyPropertyEx.Register<C1Popup, bool>(nameof(IsModeless), false, null, (c, o, n) =>
            {
                c.OnIsModelessChanged();
            });



        /// <summary>
        /// Target HTMLElement in which the popup will be attached
        /// </summary>
        [Parameter] public string Target
        {
            get => (string)GetValue(TargetProperty);
            set => SetValue(TargetProperty, value);
        }

        public static readonly DependencyProperty TargetProperty =
            DependencyPropertyEx.Register<C1Popup, string>(nameof(Target), null, null, (c, o, n) =>
            {
                c.OnTargetChanged();
            });

        /// <summary>
        /// Event determines which trigger will close the popup.
        /// </summary>
        [Parameter]
        public PopupTrigger CloseTrigger
        {
            get => (PopupTrigger)GetValue(CloseTriggerProperty);
            set => SetValue(CloseTriggerProperty, value);
        }

        public static readonly DependencyProperty CloseTriggerProperty =
            DependencyPropertyEx.Register<C1Popup, PopupTrigger>(nameof(CloseTrigger), PopupTrigger.Blur, null, (c, o, n) =>
            {
                c.OnCloseTriggerChanged();
            });

        /// <summary>
        /// Event determines which trigger will Open the popup.
        /// </summary>
        [Parameter]
        public PopupTrigger OpenTrigger
        {
            get => (PopupTrigger)GetValue(OpenTriggerProperty);
            set => SetValue(OpenTriggerProperty, value);
        }

        public static readonly DependencyProperty OpenTriggerProperty =
            DependencyPropertyEx.Register<C1Popup, PopupTrigger>(nameof(OpenTrigger), PopupTrigger.ClickOwner, null, (c, o, n) =>
            {
                c.OnOpenTriggerChanged();
            });

        /// <summary>
        /// Placement of the popup relative to its target.
        /// </summary>
        [Parameter]
        public PopupPosition Position
        {
            get => (PopupPosition)GetValue(PositionProperty);
            set => SetValue(PositionProperty, value);
        }

        public static readonly DependencyProperty PositionProperty =
            DependencyPropertyEx.Register<C1Popup, PopupPosition>(nameof(Position), PopupPosition.BelowLeft, null, (c, o, n) =>
            {
                c.OnPositionChanged();
            });


        /// <summary>
        /// Determines whether to display move handle or not
        /// </summary>
        [Parameter] 
        public bool IsDraggable
        {
            get => (bool)GetValue(IsDraggableProperty);
            set => SetValue(IsDraggableProperty, value);
        }

        public static readonly DependencyProperty IsDraggableProperty =
            DependencyPropertyEx.Register<C1Popup, bool>(nameof(IsDraggable), false, null, (c, o, n) =>
            {
                c.OnIsDraggableChanged();
            });

        /// <summary>
        /// Determines whether to display resize handle or not
        /// </summary>
        [Parameter]
        public bool IsResizable
        {
            get => (bool)GetValue(IsResizableProperty);
            set => SetValue(IsResizableProperty, value);
        }

        public static readonly DependencyProperty IsResizableProperty =
            DependencyPropertyEx.Register<C1Popup, bool>(nameof(IsResizable), false, null, (c, o, n) =>
            {
                c.OnIsResizableChanged();
            });

        /// <summary>
        /// Render custom Content inside popup
        /// </summary>
        [Parameter]
        public RenderFragment PopupContent { get; set; }

        /// <summary>
        /// Gets whether to update the popup position according to the placement target's position after opening
        /// </summary>
        [Parameter]
        public bool IsPosUpdated
        {
            get => (bool)GetValue(IsPosUpdatedProperty);
            set => SetValue(IsPosUpdatedProperty, value);
        }

        public static readonly DependencyProperty IsPosUpdatedProperty =
            DependencyPropertyEx.Register<C1Popup, bool>(nameof(IsPosUpdated), true, null, (c, o, n) => { c.Refresh(); });


        /// <summary>
        /// Delay time to open when event is triggered
        /// </summary>
        [Parameter] public int OpenDelay { get; set; } = 60;

        /// <summary>
        /// Delay time to close when event is triggered
        /// </summary>
        [Parameter] public int CloseDelay { get; set; } = 60;

        /// <summary>
        /// Raised with the new open state after every change of IsOpen, including changes reported
        /// by the script.
        /// </summary>
        [Parameter]
        public EventCallback<bool> IsPopupOpenChanged { get; set; }




        /// <summary>
        /// Gets a value indicating whether component has attached UI retated artifacts.
        /// This property returns <see langword="false"/> if component is not rendered yet or disposed.
        /// </summary>
        private protected bool IsUIInitialized { get; private set; }


        /// <summary>
        /// Initializes a new instance of the <see cref="C1Popup"/> class.
        /// </summary>
        public C1Popup() => InitializeModel();

        /// <inheritdoc/>
        protected override void OnAfterRender(bool firstRender)
        {
            base.OnAfterRender(firstRender);
            if (firstRender)
            {
                // Set only on the first render, so FinalizeUI runs only for a popup that has
                // rendered at least once.
                IsUIInitialized = true;
            }
        }

        /// <inheritdoc/>
        protected override void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                if (disposing)
                {
                    if (IsUIInitialized)
                    {
                        // Script-side disposal is done only on an explicit dispose, never from a
                        // finalizer.
                        FinalizeUI();
                        IsUIInitialized = false;
                    }
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Initializes the UI of the control.
        /// </summary>
        private void InitializeModel()
        {
            // Each limit is filled only when unset, so a size the caller gives is kept; the
            // defaults are 100 min height and width, 95vh max height and 95% max width.
            Style.MinHeight = Style.MinHeight ?? 100;
            Style.MaxHeight = Style.MaxHeight ?? new C1StyleLength(95, C1StyleLengthUnit.Vh);
            Style.MinWidth = Style.MinWidth ?? 100;
            Style.MaxWidth = Style.MaxWidth ?? new C1StyleLength(95, C1StyleLengthUnit.Percent);
        }

        private void FinalizeUI()
        {
            if (_complementId != null)
            {
                // The returned task is not awaited, so disposal goes on without waiting for the
                // script.
                JSInteropEx.ComplementSafeInvokeVoidAsync(Js, _complementId, ContainerReference, "dispose");
            }
        }

        private void SetValue(DependencyProperty dp, object value)
        {
            // The third argument is passed as true on every set made through this component.
            dp.SetValue(this, value, true);
        }

        private object GetValue(DependencyProperty dp)
        {
            return dp.GetValue(this);
        }

        private void ClearValue(DependencyProperty dp)
        {
            dp.ClearValue(this);
        }
    }
}
