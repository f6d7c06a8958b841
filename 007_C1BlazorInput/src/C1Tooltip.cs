using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using C1.Blazor.Core;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;

namespace C1.Blazor.Input
{
    /// <summary>
    /// Represents a tooltip that pops up next to an input element.
    /// </summary>
    public class C1Tooltip : C1View, IDependencyObject
    {
        private C1Popup Popup;
        private C1TooltipReference ComponentReference { get; set; }
        private ElementReference TooltipReference { get; set; }

        /// <summary>
        /// Gets or sets the target selector to attach the tooltip.
        /// </summary>
        [Parameter]
        public string Target
        {
            get { return (string)GetValue(TargetProperty); }
            set { SetValue(TargetProperty, value); }
        }

        /// <summary>
        /// Gets or sets the target element's CSS class to attach the tooltip.
        /// </summary>
        [Parameter]
        public string TargetCss
        {
            get { return (string)GetValue(TargetCssProperty); }
            set { SetValue(TargetCssProperty, value); }
        }

        /// <summary>
        /// Gets or sets the content of the tooltip.
        /// </summary>
        [Parameter]
        public RenderFragment Content
        {
            get { return (RenderFragment)GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }

        /// <summary>
        /// Gets or sets the position of the popup in relation to the owner when the popup opens.
        /// </summary>
        [Parameter]
        public PopupPosition Position
        {
            get { return (PopupPosition)GetValue(PositionProperty); }
            set { SetValue(PositionProperty, value); }
        }

        /// <summary>
        /// Gets or sets the gap between the owner and the popup.
        /// </summary>
        [Parameter]
        public int Gap
        {
            get { return (int)GetValue(GapProperty); }
            set { SetValue(GapProperty, value); }
        }

        /// <summary>
        /// Gets or sets the delay before the tooltip closes.
        /// </summary>
        [Parameter]
        public int HideDelay
        {
            get { return (int)GetValue(HideDelayProperty); }
            set { SetValue(HideDelayProperty, value); }
        }

        /// <summary>
        /// Gets or sets the delay before the tooltip opens.
        /// </summary>
        [Parameter]
        public int ShowDelay
        {
            get { return (int)GetValue(ShowDelayProperty); }
            set { SetValue(ShowDelayProperty, value); }
        }

        public C1Tooltip()
        {
            // The default CSS class identifies the container for styling. A Class supplied by the
            // caller replaces it.
            Class = "c1-tooltip";
        }

        private const int MIN_DISTANCE = 5;

        /// <summary>
        /// Pushes the new selector straight to the existing popup. Before the first render Popup is
        /// still null, and the render itself then passes Target.
        /// </summary>
        private void OnTargetChanged()
        {
            if (Popup != null)
            {
                Popup.Target = Target;
            }
            Invalidate();
        }

        /// <summary>
        /// All parameters are stored through dependency properties, so changes such as Target's go
        /// through the callbacks registered below.
        /// </summary>
        private void SetValue(DependencyProperty dp, object value)
        {
            dp.SetValue(this, value, true);
        }

        private object GetValue(DependencyProperty dp)
        {
            return dp.GetValue(this);
        }

        /// <inheritdoc />
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // An empty block-level container. Its reference is captured for interop, while the
            // visible bubble is the C1Popup below.
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "c1-content-part");
            builder.AddAttribute(2, "class", Class);
            builder.AddAttribute(3, "style", GetContainerStyle());
            builder.AddElementReferenceCapture(5, r => TooltipReference = r);
            builder.CloseElement();

            // Sequence numbers must stay fixed for each source position so the Blazor diff matches
            // frames across renders. The gaps after 5 and 52 leave room for new attributes.
            builder.OpenComponent<C1Popup>(40);
            builder.AddAttribute(41, "Class", "c1-popup c1tooltip-popup");
            builder.AddAttribute(42, "PopupContent", Content);
            builder.AddAttribute(43, "Style", GetPopupStyle());
            builder.AddAttribute(44, "Position", Position);
            builder.AddAttribute(45, "Target", Target);
            // Opening on hover over the target and closing on leave gives the tooltip its
            // pointer-driven behaviour. Show and Hide can still drive the popup from code.
            builder.AddAttribute(46, "OpenTrigger", PopupTrigger.HoverOwner);
            builder.AddAttribute(47, "CloseTrigger", PopupTrigger.Leave);
            builder.AddAttribute(48, "Gap", Gap);
            builder.AddAttribute(49, "OpenDelay", ShowDelay);
            builder.AddAttribute(50, "CloseDelay", HideDelay);
            // No overlay and modeless mode keep the rest of the page interactive while the bubble
            // is open.
            builder.AddAttribute(51, "IsDarkOverlay", false);
            builder.AddAttribute(52, "IsModeless", true);
            // Popup is assigned only once the render tree has been applied, so Show and Hide must
            // not be called before the first render completes.
            builder.AddComponentReferenceCapture(100, c => Popup = c as C1Popup);
            builder.CloseComponent();
        }

        internal C1Style GetContainerStyle()
        {
            return new C1Style
            {                
                Display = C1StyleDisplay.Block
            };
        }

        internal C1Style GetPopupStyle()
        {
            // The style is cloned so the popup-specific changes below never alter this component's
            // own Style instance.
            var popupStyle = Style.Clone() as C1Style;            
            // Auto width and height let the bubble size itself to Content, whatever dimensions the
            // shared Style carries.
            popupStyle.Width = C1StyleLength.Auto;
            popupStyle.Height = C1StyleLength.Auto;            
            popupStyle.Padding = new C1Thickness(5, 2, 5, 3);
            popupStyle.BorderRadius = new C1CornerRadius(new C1CornerValue((C1StyleLength)4));
            popupStyle.BorderTopStyle = C1StyleBorderStyle.Solid;
            return popupStyle;
        }

        /// <summary>
        /// Shows the tooltip.
        /// </summary>
        public void Show()
        {
            Popup.Open();
        }

        /// <summary>
        /// Hides the tooltip.
        /// </summary>
        public void Hide()
        {
            Popup.Close();
        }

        #region static methods
        /// <summary>
        /// Identifies the Target.
        /// </summary>
        public static readonly DependencyProperty TargetProperty =
            DependencyPropertyEx.Register<C1Tooltip, string>(nameof(Target),
                "", null, (sv, o, n) => sv.OnTargetChanged());

        /// <summary>
        /// Identifies the TargetCss.
        /// </summary>
        public static readonly DependencyProperty TargetCssProperty =
            DependencyPropertyEx.Register<C1Tooltip, string>(nameof(TargetCss), "");

        /// <summary>
        /// Identifies the Content.
        /// </summary>
        public static readonly DependencyProperty ContentProperty =
            DependencyPropertyEx.Register<C1Tooltip, RenderFragment>(nameof(Content));

        /// <summary>
        /// Identifies the Position dependency property.
        /// </summary>
        public static readonly DependencyProperty PositionProperty =
            DependencyPropertyEx.Register<C1Tooltip, PopupPosition>(
                nameof(Position), defaultValue: PopupPosition.Above);

        /// <summary>
        /// Identifies the <see cref="Gap"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty GapProperty =
            DependencyPropertyEx.Register<C1Tooltip, int>(nameof(Gap), 5);

        /// <summary>
        /// Identifies the <see cref="HideDelay"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HideDelayProperty =
            DependencyPropertyEx.Register<C1Tooltip, int>(nameof(HideDelay), 0);

        /// <summary>
        /// Identifies the <see cref="ShowDelay"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowDelayProperty =
            DependencyPropertyEx.Register<C1Tooltip, int>(nameof(ShowDelay), 60);
        #endregion

        /// <summary>
        /// Wraps a tooltip so script code can open or close it through JSInvokable methods.
        /// </summary>
        public class C1TooltipReference
        {
            private C1Tooltip _tooltip;

            /// <summary>
            /// DynamicDependency keeps OnShowAsync and OnHideAsync from being trimmed, since they
            /// are reached only by name through JS interop.
            /// </summary>
            [DynamicDependency(nameof(OnShowAsync))]
            [DynamicDependency(nameof(OnHideAsync))]
            internal C1TooltipReference(C1Tooltip tooltip)
            {
                _tooltip = tooltip;
            }

            /// <summary>
            /// Show completes synchronously, so a completed task satisfies the async interop
            /// signature.
            /// </summary>
            [JSInvokable]
            public Task OnShowAsync()
            {
                _tooltip.Show();
                return Task.CompletedTask;
            }

            /// <summary>
            /// Hide completes synchronously, so a completed task satisfies the async interop
            /// signature.
            /// </summary>
            [JSInvokable]
            public Task OnHideAsync()
            {
                _tooltip.Hide();
                return Task.CompletedTask;
            }
        }
    }
}
