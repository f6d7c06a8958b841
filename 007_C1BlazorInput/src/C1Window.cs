/*
 * C1Window is a Blazor component that shows header, body and footer fragments inside a child
 * C1Popup. It can also turn that popup into an OK/Cancel or prompt dialog. Each setting is passed
 * to the popup as a render attribute on every render. Most settings are also pushed straight onto
 * the captured popup instance by their change callback, so a change takes effect before the next
 * render. Open and Close wait for the window to finish initializing, and InitializeAsync in turn
 * waits for the popup. The file also holds SliderOrientation, an obsolete holder of two
 * Orientation values.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using C1.Blazor.Core;
using C1.CodeGeneration;
using System.Linq.Expressions;
namespace C1.Blazor.Input
{
    /// <summary>
    /// Represents an HTML Window control that can be used to display Window.
    /// </summary>
    [C1Control]
    public partial class C1Window : C1View, IDependencyObject
    {
        /// <summary>
        /// The public property reads and writes through GetValue/SetValue with PopupHeaderProperty,
        /// not this field. GetHeaderFragment returns that value, and a null header leaves the
        /// header div without the popup-header class.
        /// </summary>
        [C1DependencyProperty]
        RenderFragment _popupHeader;

        /// <summary>
        /// Gets or sets the content displayed at the top of the popup modal.
        /// </summary>
        [Parameter]
        public RenderFragment PopupHeader
        {
            get { return (RenderFragment)GetValue(PopupHeaderProperty); }
            set { SetValue(PopupHeaderProperty, value); }
        }
        /// <summary>
        /// This is set true after the first render and false again on managed dispose. Nothing else
        /// in this file reads it.
        /// </summary>
        private protected bool IsUIInitialized { get; private set; }
        [C1DependencyProperty]
        RenderFragment _popupContent;
        /// <summary>
        /// Gets or sets the content displayed in the body of the popup modal.
        /// </summary>
        [Parameter]
        public RenderFragment PopupContent
        {
            get { return (RenderFragment)GetValue(PopupContentProperty); }
            set { SetValue(PopupContentProperty, value); }
        }
        [C1DependencyProperty]
        RenderFragment _popupFooter;

        /// <summary>
        /// Gets or sets the content rendered at the bottom of the popup modal.
        /// </summary>
        [Parameter]
        public RenderFragment PopupFooter
        {
            get { return (RenderFragment)GetValue(PopupFooterProperty); }
            set { SetValue(PopupFooterProperty, value); }
        }

        /// <summary>
        /// Changing the overlay only calls Refresh. Unlike the settings below, it is not pushed
        /// onto C1Popup directly, so the popup sees the new value only through the IsDarkOverlay
        /// attribute on the next render.
        /// </summary>
        [C1DependencyProperty(OnChangedCallback = nameof(Refresh))]
        bool _isDarkOverlay = true;

        /// <summary>
        /// Gets or sets a value indicating whether the background should be darkened during the openness of the popup modal.
        /// </summary>
        [Parameter]
        public bool IsDarkOverlay
        {
            get { return (bool)GetValue(IsDarkOverlayProperty); }
            set { SetValue(IsDarkOverlayProperty, value); }
        }

        /// <summary>
        /// Gets or sets the callback invoked when the opened state of the popup modal changes.
        /// </summary>
        [Parameter]
        public EventCallback<bool> IsPopupOpenChanged { get; set; }

        /// <summary>
        /// This reference is captured by AddComponentReferenceCapture in GetPopupFragment and stays
        /// null until the popup has rendered. The change callbacks test for null, but IsOpened,
        /// ClosePopup and the dialog button handlers use it directly, so they need a render to have
        /// happened first.
        /// </summary>
        C1Popup C1Popup { get; set; }
        /// <summary>
        /// Each of these four flags has a callback that copies the new value onto C1Popup when it
        /// exists and then invalidates.
        /// </summary>
        [C1DependencyProperty(OnChangedCallback = nameof(OnIsModelessChanged))]
        bool _isModeless = false;
        [C1DependencyProperty(OnChangedCallback = nameof(OnIsFullScreenChanged))]
        bool _isFullScreen = false;
        [C1DependencyProperty(OnChangedCallback = nameof(OnIsDraggableChanged))]
        bool _isDraggable = false;
        [C1DependencyProperty(OnChangedCallback = nameof(OnIsResizableChanged))]
        bool _isResizable = false;
        /// <summary>
        /// When this is true, the footer is replaced by OK/Cancel buttons, and the Prompt dialog
        /// type adds a text input under the body content.
        /// </summary>
        [C1DependencyProperty(OnChangedCallback = nameof(Refresh))]
        bool _isDialog = false;

        /// <summary>
        /// The dialog type and both button texts only trigger Refresh. GetPopupContentFragment and
        /// GetDialogResultFooter read them at render time.
        /// </summary>
        [C1DependencyProperty(OnChangedCallback = nameof(Refresh))]
        DialogType _dialogType = DialogType.Confirm;
        [C1DependencyProperty(OnChangedCallback = nameof(Refresh))]
        string _okText = "Ok";
        [C1DependencyProperty(OnChangedCallback = nameof(Refresh))]
        string _cancelText = "Cancel";
        /// <summary>
        /// Gets a value indicating whether the dialog is closed by . Valid only when <see cref="IsDialog"/> is true and <see cref="DialogType"/> is <see cref="DialogType.Confirm"/>;
        /// </summary>
        public bool IsOk { get; private set; }
        /// <summary>
        /// Gets the value of the dialog's prompt. Valid only whtn <see cref="IsDialog"/> is true and <see cref="DialogType"/> is <see cref="DialogType.Prompt"/>;
        /// </summary>
        public string PromptValue { get; private set; }

        /// <summary>
        /// Like the other parameters here, the value lives in the dependency property store under
        /// IsModelessProperty, and setting it runs OnIsModelessChanged.
        /// </summary>
        [Parameter]
        public bool IsModeless
        {
            get { return (bool)GetValue(IsModelessProperty); }
            set { SetValue(IsModelessProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the popup modal is a dialog.
        /// </summary>
        [Parameter]
        public bool IsDialog
        {
            get { return (bool)GetValue(IsDialogProperty); }
            set { SetValue(IsDialogProperty, value); }
        }
        /// <summary>
        /// Gets or sets the type of the IsDialog value in the <see cref="IsDialog"/>.
        /// </summary>
        [Parameter]
        public DialogType DialogType
        {
            get { return (DialogType)GetValue(DialogTypeProperty); }
            set { SetValue(DialogTypeProperty, value); }
        }
        /// <summary>
        /// Gets or sets the text of the ok button.
        /// </summary>
        [Parameter]
        public string OkText
        {
            get { return (string)GetValue(OkTextProperty); }
            set { SetValue(OkTextProperty, value); }
        }
        /// <summary>
        /// Gets or sets the text of the cancel button.
        /// </summary>
        [Parameter]
        public string CancelText
        {
            get { return (string)GetValue(CancelTextProperty); }
            set { SetValue(CancelTextProperty, value); }
        }

        /// <summary>
        /// Gets or sets the full-screen popup modal. 
        /// </summary>
        [Parameter]
        public bool IsFullScreen
        {
            get { return (bool)GetValue(IsFullScreenProperty); }
            set { SetValue(IsFullScreenProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the popup modal is draggable.
        /// </summary>
        [Parameter]
        public bool IsDraggable
        {
            get { return (bool)GetValue(IsDraggableProperty); }
            set { SetValue(IsDraggableProperty, value); }
        }
        /// <summary>
        /// Gets or sets whether the popup modal is resizable.
        /// </summary>
        [Parameter]
        public bool IsResizable
        {
            get { return (bool)GetValue(IsResizableProperty); }
            set { SetValue(IsResizableProperty, value); }
        }
        /// <summary>
        /// A null or empty Target adds a close button to the header in GetPopupContentFragment. Any
        /// other value is forwarded to the popup as its owner selector.
        /// </summary>
        [C1DependencyProperty(OnChangedCallback = nameof(OnTargetChanged))]
        string _target;
        /// <summary>
        /// Gets or sets the id selector of the popup modal owner.
        /// </summary>
        [Parameter]
        public string Target
        {
            get { return (string)GetValue(TargetProperty); }
            set { SetValue(TargetProperty, value); }
        }
        /// <summary>
        /// The defaults are Blur for closing, ClickOwner for opening and BelowLeft for position.
        /// These are passed to the popup unchanged.
        /// </summary>
        [C1DependencyProperty(OnChangedCallback = nameof(OnCloseTriggerChanged))]
        PopupTrigger _closeTrigger = PopupTrigger.Blur;
        /// <summary>
        /// Gets or sets close trigger type of the  popup modal.
        /// </summary>
        [Parameter]
        public PopupTrigger CloseTrigger
        {
            get { return (PopupTrigger)GetValue(CloseTriggerProperty); }
            set { SetValue(CloseTriggerProperty, value); }
        }
        [C1DependencyProperty(OnChangedCallback = nameof(OnOpenTriggerChanged))]
        PopupTrigger _openTrigger = PopupTrigger.ClickOwner;
        /// <summary>
        /// Gets or sets open trigger type of the popup modal.
        /// </summary>
        [Parameter]
        public PopupTrigger OpenTrigger
        {
            get { return (PopupTrigger)GetValue(OpenTriggerProperty); }
            set { SetValue(OpenTriggerProperty, value); }
        }
        [C1DependencyProperty(OnChangedCallback = nameof(OnPositionChanged))]
        PopupPosition _position = PopupPosition.BelowLeft;
        /// <summary>
        /// Gets or sets position of the popup modal.
        /// </summary>
        [Parameter]
        public PopupPosition Position
        {
            get { return (PopupPosition)GetValue(PositionProperty); }
            set { SetValue(PositionProperty, value); }
        }
        /// <summary>
        /// Both delays default to 60 and are forwarded to C1Popup as they are. No range check is
        /// done here, so a negative value reaches the popup unchanged.
        /// </summary>
        [C1DependencyProperty(OnChangedCallback = nameof(OnOpenDelayChanged))]
        int _openDelay = 60;
        /// <summary>
        /// Gets or sets delay of opening popup modal.
        /// </summary>
        [Parameter]
        public int OpenDelay
        {
            get { return (int)GetValue(OpenDelayProperty); }
            set { SetValue(OpenDelayProperty, value); }
        }
        [C1DependencyProperty(OnChangedCallback = nameof(OnCloseDelayChanged))]
        int _closeDelay = 60;
        /// <summary>
        /// Gets or sets delay of closing popup modal.
        /// </summary>
        [Parameter]
        public int CloseDelay
        {
            get { return (int)GetValue(CloseDelayProperty); }
            set { SetValue(CloseDelayProperty, value); }
        }
        /// <summary>
        /// Gap defaults to 0, so the popup sits against its owner unless a value is set.
        /// </summary>
        [C1DependencyProperty(OnChangedCallback = nameof(OnGapChanged))]
        int _gap = 0;
        /// <summary>
        /// Gets or sets the gap between the popup modal and its owner in pixels.
        /// </summary>
        [Parameter]
        public int Gap
        {
            get { return (int)GetValue(GapProperty); }
            set { SetValue(GapProperty, value); }
        }

        /// <summary>
        /// The license is validated before any style defaults are set, so if Validate throws,
        /// InitializeModel never runs.
        /// </summary>
        public C1Window()
        {
            RuntimeLicenseManager.Validate();
            InitializeModel();
        }

        private void InitializeModel()
        {
            // The null-coalescing keeps any size limit the caller has already set and fills only
            // the null ones. With none set, height is kept between 100 and 95vh, and width between
            // 100 and 95vw.
            Style.MinHeight = Style.MinHeight ?? (C1StyleLength)100d;
            Style.MaxHeight = Style.MaxHeight ?? new C1StyleLength(95d, C1StyleLengthUnit.Vh);
            Style.MinWidth = Style.MinWidth ?? (C1StyleLength)100d;
            Style.MaxWidth = Style.MaxWidth ?? new C1StyleLength(95d, C1StyleLengthUnit.Vw);
        }

        /// <summary>
        /// The base runs first. The flag is raised only on the first render and is left alone on
        /// later ones.
        /// </summary>
        protected override void OnAfterRender(bool firstRender)
        {
            base.OnAfterRender(firstRender);
            if (firstRender)
            {
                IsUIInitialized = true;
            }
        }

        /// <summary>
        /// This waits for the child popup's initialization before the window's own. It therefore
        /// relies on C1Popup having been captured by an earlier render, since it is dereferenced
        /// without a null check.
        /// </summary>
        protected override async Task InitializeAsync()
        {
            await C1Popup.AwaitInitialized();
            await base.InitializeAsync();
        }

        /// <summary>
        /// The flag is reset only when managed resources are disposed for the first time.
        /// base.Dispose is called in every case.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!this.IsDisposed)
            {
                if (disposing)
                {
                    if (IsUIInitialized)
                    {
                        IsUIInitialized = false;
                    }
                }
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// As an async void method, it returns to the caller at the first await, so callers cannot
        /// wait for the popup to actually open or see exceptions thrown after that point.
        /// </summary>
        public async void Open()
        {
            await AwaitInitialized();
            C1Popup.Open();
        }
        public async void Close()
        {
            await AwaitInitialized();
            C1Popup.Close();
        }
        /// <summary>
        /// Unlike Open and Close, this does not wait for initialization and reads the popup's state
        /// synchronously.
        /// </summary>
        public bool IsOpened()
        {
            return C1Popup.IsOpened();
        }
        /// <summary>
        /// This is the shared pattern for all the change callbacks below. Push the value onto the
        /// live popup if it has been captured, then invalidate so the next render passes the same
        /// value again as an attribute.
        /// </summary>
        protected virtual void OnIsModelessChanged()
        {
            if (C1Popup != null)
            {
                C1Popup.IsModeless = IsModeless;
            }
            Invalidate();
        }
        protected virtual void OnIsFullScreenChanged()
        {
            if (C1Popup != null)
            {
                C1Popup.IsFullScreen = IsFullScreen;
            }
            Invalidate();
        }
        protected void OnIsDraggableChanged()
        {
            if (C1Popup != null)
            {
                C1Popup.IsDraggable = IsDraggable;
            }
            Invalidate();
        }
        protected void OnIsResizableChanged()
        {
            if (C1Popup != null)
            {
                C1Popup.IsResizable = IsResizable;
            }
            Invalidate();
        }
        protected void OnTargetChanged()
        {
            if (C1Popup != null)
            {
                C1Popup.Target = Target;
            }
            Invalidate();
        }
        protected void OnCloseTriggerChanged()
        {
            if (C1Popup != null)
            {
                C1Popup.CloseTrigger = CloseTrigger;
            }
            Invalidate();
        }
        protected void OnOpenTriggerChanged()
        {
            if (C1Popup != null)
            {
                C1Popup.OpenTrigger = OpenTrigger;
            }
            Invalidate();
        }
        protected void OnPositionChanged()
        {
            if (C1Popup != null)
            {
                C1Popup.Position = Position;
            }
            Invalidate();
        }

        /// <summary>
        /// The delay callbacks follow the same pattern. Before the first render, only the
        /// invalidation happens and the value reaches the popup through GetPopupFragment.
        /// </summary>
        protected void OnOpenDelayChanged()
        {
            if (C1Popup != null)
            {
                C1Popup.OpenDelay = OpenDelay;
            }
            Invalidate();
        }
        protected void OnCloseDelayChanged()
        {
            if (C1Popup != null)
            {
                C1Popup.CloseDelay = CloseDelay;
            }
            Invalidate();
        }
        protected void OnGapChanged()
        {
            if (C1Popup != null)
            {
                C1Popup.Gap = Gap;
            }
            Invalidate();
        }
        /// <summary>
        /// The popup fragment sits inside a div marked with the bare c1-content-part attribute. A
        /// RenderSynchronizer component is rendered after it as a sibling.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "c1-content-part");
            builder.AddContent(2, GetPopupFragment());
            builder.CloseElement();

            builder.OpenComponent<RenderSynchronizer>(115);
            builder.CloseComponent();
        }
        /// <summary>
        /// A fresh callback is built on each call. It forwards the popup's open/closed flag to
        /// IsPopupOpenChanged without awaiting the returned task.
        /// </summary>
        internal virtual RenderFragment GetPopupFragment()
        {
            EventCallback<bool> callback = EventCallback.Factory.Create<bool>(this, (arg) => { IsPopupOpenChanged.InvokeAsync(arg); });
            return (b) =>
            {
                b.OpenComponent<C1Popup>(39);
                // Attributes, their order can be important
                b.AddAttribute(43, "Class", Class);
                b.AddAttribute(43, "Style", Style);
                b.AddAttribute(44, "IsDarkOverlay", IsDarkOverlay);
                b.AddAttribute(44, "IsModeless", IsModeless);
                b.AddAttribute(45, "IsFullScreen", IsFullScreen);
                b.AddAttribute(46, "IsDraggable", IsDraggable);
                b.AddAttribute(47, "IsResizable", IsResizable);
                b.AddAttribute(48, "Target", Target);
                b.AddAttribute(49, "Position", Position);
                b.AddAttribute(50, "OpenTrigger", OpenTrigger);
                b.AddAttribute(51, "CloseTrigger", CloseTrigger);
                b.AddAttribute(52, "OpenDelay", OpenDelay);
                b.AddAttribute(53, "CloseDelay", CloseDelay);
                b.AddAttribute(54, "Gap", Gap);
                // Here the popup's own IsPopupOpenChanged is wired to the callback above, so
                // consumers of the window hear about opens and closes.
                b.AddAttribute<bool>(55, "IsPopupOpenChanged", callback);
                // Header, body and footer all travel to the popup as one fragment under its
                // PopupContent parameter.
                b.AddAttribute(60, "PopupContent", GetPopupContentFragment());
                // Component reference
                b.AddComponentReferenceCapture(110, (c) => { this.C1Popup = c as C1Popup; });
                b.CloseComponent();
            };
        }
        /// <summary>
        /// This always emits three divs (header, body, footer). Each div gets its CSS class only
        /// when it has something to show. For example, with IsDialog true, DialogType Prompt and no
        /// PopupFooter, the body holds the content plus the input, and the footer gets popup-footer
        /// with the OK/Cancel buttons.
        /// </summary>
        internal virtual RenderFragment GetPopupContentFragment()
        {
            return (builder) =>
            {
                builder.OpenElement(0, "div");
                // The header fragment is fetched twice, once to decide the class and once to add
                // the content. An override should therefore return the same value each time.
                if (GetHeaderFragment() != null)
                {
                    builder.AddAttribute(1, "class", "popup-header");
                }
                builder.AddContent(2, GetHeaderFragment());
                // The close button appears only when the window has no owner Target.
                if (string.IsNullOrEmpty(Target))
                {
                    builder.OpenElement(10, "button");
                    builder.AddAttribute(11, "class", "c1-btn-close");
                    // An inline style removes the button border and sets z-index 999.
                    builder.AddAttribute(12, "style", new C1.Blazor.Core.C1Style() { BorderWidth = 0, ZIndex = 999 });
                    builder.AddAttribute(13, "type", "button");
                    builder.AddAttribute(14, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ClosePopup));
                    builder.AddContent(15, C1IconTemplate.Close(new C1Style() { Height = 17, Width = 17 }));
                    builder.CloseElement();
                }
                builder.CloseElement();

                builder.OpenElement(75, "div");
                if (GetContentFragment() != null)
                {
                    builder.AddAttribute(76, "class", "popup-content");
                }
                builder.AddContent(77, GetContentFragment());
                // The prompt input is added only for Prompt dialogs and goes after the body
                // content, inside the same div.
                if (IsDialog && DialogType == DialogType.Prompt)
                {
                    builder.AddContent(78, GetPromptTextbox());
                }
                builder.CloseElement();

                builder.OpenElement(85, "div");
                if (GetFooterFragment() != null || IsDialog)
                {
                    builder.AddAttribute(86, "class", "popup-footer");
                }
                // In dialog mode, the button footer is used and any PopupFooter is not rendered.
                builder.AddContent(87, IsDialog ? GetDialogResultFooter() : GetFooterFragment());
                builder.CloseElement();
            };
        }
        /// <summary>
        /// Closing through the header button leaves IsOk unchanged, so it still holds the result of
        /// an earlier OK or Cancel click.
        /// </summary>
        internal void ClosePopup(MouseEventArgs mouseEventArgs)
        {
            C1Popup.Close();
        }
        /// <summary>
        /// IsOk is set before Close, so the result is already in place when the popup closes.
        /// </summary>
        internal void OnOkBtnClick(MouseEventArgs originalArgs)
        {
            IsOk = true;
            C1Popup.Close();
        }
        internal void OnCancelBtnClick(MouseEventArgs originalArgs)
        {
            IsOk = false;
            C1Popup.Close();
        }
        /// <summary>
        /// This runs on the input's change event, which the browser fires when the edit is
        /// committed, not on every keystroke. The stored text is written back into the input's
        /// value on later renders.
        /// </summary>
        internal void OnPromptTextboxChange(ChangeEventArgs e)
        {
            PromptValue = e.Value.ToString();
        }
        /// <summary>
        /// Together with the two methods below, this is a virtual hook returning the matching
        /// parameter. Returning null from an override removes that section's CSS class, while the
        /// div is still emitted.
        /// </summary>
        internal virtual RenderFragment GetHeaderFragment()
        {
            return PopupHeader;
        }
        internal virtual RenderFragment GetContentFragment()
        {
            return PopupContent;
        }
        internal virtual RenderFragment GetFooterFragment()
        {
            return PopupFooter;
        }
        /// <summary>
        /// The footer has a dialog-footer wrapper with two buttons. OK uses the btn-primary class
        /// and sets IsOk true, and Cancel uses btn-default and sets it false. Both buttons close
        /// the popup.
        /// </summary>
        internal virtual RenderFragment GetDialogResultFooter()
        {
            return (builder) =>
            {
                builder.OpenElement(90, "div");
                builder.AddAttribute(91, "class", "dialog-footer");
                builder.OpenElement(92, "button");
                builder.AddAttribute(93, "class", "btn btn-primary");
                builder.AddAttribute(94, "type", "button");
                builder.AddAttribute(95, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnOkBtnClick));
                builder.AddContent(96, OkText);
                builder.CloseElement();
                builder.OpenElement(100, "button");
                builder.AddAttribute(101, "class", "btn btn-default");
                builder.AddAttribute(102, "type", "button");
                builder.AddAttribute(103, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnCancelBtnClick));
                builder.AddContent(104, CancelText);
                builder.CloseElement();
                builder.CloseElement();
            };
        }
        /// <summary>
        /// The input takes its value from PromptValue and sends each change back through
        /// OnPromptTextboxChange. A fresh dialog starts empty because PromptValue is initially
        /// null.
        /// </summary>
        internal virtual RenderFragment GetPromptTextbox()
        {
            return (builder) =>
            {
                builder.OpenElement(80, "div");
                builder.OpenElement(81, "input");
                builder.AddAttribute(82, "value", PromptValue);
                builder.AddAttribute(83, "class", "form-control");
                builder.AddAttribute(84, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, (e) => { OnPromptTextboxChange(e); }));
                builder.CloseElement();
                builder.CloseElement();
            };
        }

        /// <summary>
        /// Refresh is the change callback for settings that need only a re-render, and it is also
        /// public so callers can force one.
        /// </summary>
        public void Refresh()
        {
            Invalidate();
        }
    }
    /// <summary>
    /// Each static property returns the matching member of C1.Blazor.Core.Orientation, so existing
    /// code using SliderOrientation gets the same values.
    /// </summary>
    [Obsolete("The type is going to be deleted in further releases. Use C1.Blazor.Core.Orientation enum instead.")]
    public class SliderOrientation
    {
        public static C1.Blazor.Core.Orientation Horizontal { get { return C1.Blazor.Core.Orientation.Horizontal; } }
        public static C1.Blazor.Core.Orientation Vertical { get { return C1.Blazor.Core.Orientation.Vertical; } }
    }
}
