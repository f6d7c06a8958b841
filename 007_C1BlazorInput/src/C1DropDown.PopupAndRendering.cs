/*
 * Renders a drop-down control as one outer div that holds a header and a C1Popup carrying the body
 * content, and keeps the popup's open state and position in step with IsDropDownOpen and
 * DropDownMode. The header is either wrapped whole inside a toggle button (HeaderTap) or shown
 * next to a separate toggle button in a second grid column. IsDropDownOpen can be changed by the
 * toggle button, by the popup's IsPopupOpenChanged callback, or by JavaScript through
 * C1DropDownReference. Each change raises IsDropDownOpenChanged, notifies the JavaScript
 * complement registered in InitializeAsync, and then opens or closes the popup. The popup
 * reference is captured during rendering, and its setter re-syncs the open state, so a recreated
 * popup is opened or closed to match the property. Virtual fragment getters and hooks let derived
 * controls replace the header, content, styling and toggle behaviour.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using C1.Blazor.Core;
using C1.CodeGeneration;
using Microsoft.JSInterop;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.Rendering;
using System.Collections.Generic;

namespace C1.Blazor.Input
{
    /// <summary>
    /// Provides drop-down functionality to an editable control.
    /// </summary>
    [C1ControlAttribute]
    public partial class C1DropDown : C1View, IDependencyObject
    {
        /// <summary>
        /// Identifier returned by the JavaScript initializer, used to address the later complement
        /// calls "onIsDropDownOpenChanged" and "dispose"; it stays null if initialization throws
        /// JSException, and FinalizeUI then skips disposal.
        /// </summary>
        private string _complementId;
        /// <summary>
        /// Handed to JavaScript during initialization so script code can call
        /// OnIsDropDownOpenChangedAsync back on this instance.
        /// </summary>
        private DotNetObjectReference<C1DropDownReference> _componentRef;
        /// <summary>
        /// Captured from the outer div on each render; it is the element passed to the JavaScript
        /// initializer, to the complement calls and to FocusAsync.
        /// </summary>
        private ElementReference HeaderReference;
        /// <summary>
        /// Captured only when the editable header is rendered inside the popup (ShowPopupEditor).
        /// </summary>
        private ElementReference EditableHeaderReference;
        private C1Popup _popup;
        /// <summary>
        /// Unique "target-&lt;guid&gt;" id set once in InitializeModel; it is written both as the
        /// outer div's id and as the popup's Target, which ties the popup to this control's
        /// element.
        /// </summary>
        private string _target;

        /// <summary>
        /// Fallbacks used when Style has no border radius or border width; the toggle button's
        /// corners are shrunk by the border width so they fit inside the outer border.
        /// </summary>
        private const int BORDER_RADIUS = 2;
        private const int BORDER_WIDTH = 1;

        /// <summary>
        /// Set by the component reference capture in GetPopupFragment each time the popup component
        /// is (re)created.
        /// </summary>
        private C1Popup C1Popup
        {
            get => _popup;
            set
            {
                _popup = value;
                // Recreate the popup: If the dropdown was open before recreating the popup, the popup would keep showing in an invalid location.
                _ = InvalidatePopupOpenedState();
            }
        }

        #region dependency properties

        /// <summary>
        /// Use the ChildContent parameter to specify what content to display in the body of an <see cref="C1DropDown"/> control.
        /// </summary>
        [Parameter]
        public virtual RenderFragment ChildContent { get => (RenderFragment)GetValue(ChildContentProperty); set => SetValue(ChildContentProperty, value); }

        /// <summary>
        /// Gets or sets an <see cref="RenderFragment"/> with the contents of the drop-down's header.
        /// </summary>
        [Parameter]
        public virtual RenderFragment Header { get => (RenderFragment)GetValue(HeaderProperty); set => SetValue(HeaderProperty, value); }

        /// <summary>
        /// Gets or sets an <see cref="RenderFragment"/> with the contents of the editable portion of the drop-down header.
        /// </summary>
        [Parameter]
        public virtual RenderFragment EditableHeader { get => (RenderFragment)GetValue(EditableHeaderProperty); set => SetValue(EditableHeaderProperty, value); }

        /// <summary>
        /// Gets or sets a value that indicates whether the drop-down header should allow edits.
        /// </summary>
        [Parameter]
        public virtual bool IsEditable { get => (bool)GetValue(IsEditableProperty); set => SetValue(IsEditableProperty, value); }

        /// <summary>
        /// Gets or sets a value that indicates whether the drop-down portion of the control is visible or not.
        /// </summary>
        [Parameter]
        public virtual bool IsDropDownOpen { get => (bool)GetValue(IsDropDownOpenProperty); set => SetValue(IsDropDownOpenProperty, value); }

        /// <summary>
        /// Gets or sets a value that indicates whether the control has a custom DropDown button element.
        /// </summary>
        [Parameter]
        public virtual DropDownBehavior DropDownBehavior { get => (DropDownBehavior)GetValue(DropDownBehaviorProperty); set => SetValue(DropDownBehaviorProperty, value); }

        /// <summary>
        /// The custom expand button icon to be used.
        /// </summary>
        [Parameter]
        public RenderFragment<C1Style> ExpandedButtonIcon { get; set; }

        /// <summary>
        /// The custom collapse button icon to be used.
        /// </summary>
        [Parameter]
        public RenderFragment<C1Style> CollapsedButtonIcon { get; set; }

        /// <summary>
        /// Callback that will be invoked when the <see cref="IsDropDownOpen"/> changed
        /// </summary>
        [Parameter]
        public EventCallback<bool> IsDropDownOpenChanged { get; set; }


        /// <summary>
        /// Extra attributes to be added to the html element.
        /// </summary>        
        [Parameter(CaptureUnmatchedValues = true)]
        public IReadOnlyDictionary<string, object> AdditionalAttributes
        {
            get { return _additionalAttributes; }
            set
            {
                // Keeps every captured attribute except those whose key contains "aria-" or equals
                // "role" (case-insensitive) for the outer div. For example, {"data-x":"1",
                // "role":"combobox", "aria-label":"Pick"} leaves only data-x. The unfiltered
                // dictionary is kept separately so GetToggleButtonAriaAttributes can move
                // aria-label and aria-haspopup onto the toggle button instead.
                _htmlAttributes = value == null ? null : value.Where(p => 
                    !p.Key.Contains("aria-", StringComparison.InvariantCultureIgnoreCase) && 
                    !p.Key.Equals("role", StringComparison.InvariantCultureIgnoreCase)
                ).ToDictionary(p => p.Key, p => p.Value);

                _additionalAttributes = value;
            }
        }

        /// <summary>
        /// Identifies the <see cref="ChildContent"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ChildContentProperty = DependencyPropertyEx.Register<C1DropDown, RenderFragment>(
            nameof(ChildContent),
            null,
            null,
            null,
            null,
            false);

        /// <summary>
        /// Identifies the <see cref="Header"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderProperty = DependencyPropertyEx.Register<C1DropDown, RenderFragment>(
            nameof(Header),
            null,
            null,
            null,
            null,
            false);

        /// <summary>
        /// Identifies the <see cref="EditableHeader"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty EditableHeaderProperty = DependencyPropertyEx.Register<C1DropDown, RenderFragment>(
            nameof(EditableHeader),
            null,
            null,
            null,
            null,
            false);

        /// <summary>
        /// Identifies the <see cref="IsEditable"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsEditableProperty = DependencyPropertyEx.Register<C1DropDown, bool>(
            nameof(IsEditable),
            false,
            null,
            (s, o, n) => { s.OnIsEditableChanged(); },
            null,
            false);

        /// <summary>
        /// Identifies the <see cref="IsDropDownOpen"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsDropDownOpenProperty = DependencyPropertyEx.Register<C1DropDown, bool>(
            nameof(IsDropDownOpen),
            false,
            null,
            (s, o, n) => { _ = s.OnIsDropDownOpenChanged(); },
            null,
            false);

        /// <summary>
        /// Identifies the <see cref="DropDownBehavior"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DropDownBehaviorProperty = DependencyPropertyEx.Register<C1DropDown, DropDownBehavior>(
            nameof(DropDownBehavior),
            DropDownBehavior.ButtonTap,
            null,
            (s, o, n) => { s.Invalidate(); },
            null,
            false);

        #endregion properties

        /// <summary>
        /// Full-screen mode decides both where the editable header appears and whether the popup is
        /// full screen.
        /// </summary>
        internal bool IsFullScreen => DropDownMode == DropDownMode.FullScreen;

        /// <summary>
        /// The editable header is shown inline in the header row only outside full-screen mode;
        /// ShowPopupEditor covers the full-screen case, so at most one of the two is true.
        /// </summary>
        internal bool ShowInlineEditor => IsEditable && !IsFullScreen;

        internal bool ShowPopupEditor => IsEditable && IsFullScreen;


        ///<inheritdoc />
        protected override async Task InitializeAsync()
        {
            // The reference is created before the JavaScript call, because the initializer
            // receives it as an argument.
            _componentRef = DotNetObjectReference.Create(new C1DropDownReference(this));
            try
            {
                // Passes the header element and the current open state; a JSException is swallowed
                // and leaves _complementId null, which FinalizeUI checks.
                _complementId = await Js.InvokeAsync<string>("GaldaZo.initC1DropDown", HeaderReference, IsDropDownOpen, _componentRef);
            }
            catch (JSException) { }
        }

        private IReadOnlyDictionary<string, object> _additionalAttributes;
        /// <summary>
        /// Filtered copy of AdditionalAttributes with aria-* and role removed, splatted onto the
        /// outer div.
        /// </summary>
        private protected IReadOnlyDictionary<string, object> _htmlAttributes;

        /// <summary>
        /// Defaults to the control's TabIndex (0 after InitializeModel); a derived control can
        /// return null so no TabIndex attribute is added to the toggle button.
        /// </summary>
        private protected virtual int? ToggleButtonTabIndex { get => TabIndex; }

        /// <summary>
        /// When a derived control returns true, the toggle button's KeyDown is routed to OnKeyDown.
        /// </summary>
        private protected virtual bool ShouldToggleButtonActAsInputEventSource { get => false; }

        /// <summary>
        /// Prefixed to Class when building the outer div's class; the trailing space keeps the two
        /// names separate.
        /// </summary>
        private protected virtual string DefaultCssClass { get => "drop-down-inner "; }

        /// <summary>
        /// Set after the first render in OnAfterRender and cleared in Dispose, so JavaScript
        /// disposal runs only for a control that actually rendered.
        /// </summary>
        private protected bool IsUIInitialized { private set; get; }

        ///<inheritdoc />
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            {
                builder.AddAttribute(1, "c1-content-part");
                builder.AddAttribute(2, "id", _target);

                // With the default prefix this gives "drop-down-inner  outlined-drop-down"; the
                // whitespace check only drops the attribute if an override returns a blank prefix
                // and Class is blank too.
                string cssClass = $"{DefaultCssClass} {Class}";
                if (!string.IsNullOrWhiteSpace(cssClass))
                {
                    builder.AddAttribute(3, "class", cssClass);
                }

                builder.AddAttribute(4, "style", GetStyle());

                builder.AddMultipleAttributes(7, _htmlAttributes);

                // Stops the listed input events from propagating past this control's element.
                builder.AddEventStopPropagationAttributes(8, EventUtil.HtmlElementInputEvents);

                // HeaderTap puts the header and icon inside one full-width toggle button, so
                // tapping anywhere on the header toggles; otherwise the header stands alone and
                // only the separate button toggles.
                if (DropDownBehavior == DropDownBehavior.HeaderTap)
                {
                    builder.OpenComponent<C1ToggleButton>(29);
                    {
                        C1Style joinedButtonStyle = new C1Style
                        {
                            JustifyContent = C1StyleJustifyContent.SpaceBetween,                            
                        };

                        // SpaceBetween is set before ButtonStyle is merged, while width and
                        // padding are assigned afterwards, so those two always apply whatever
                        // ButtonStyle holds.
                        joinedButtonStyle.Merge(ButtonStyle);
                        
                        joinedButtonStyle.Width = C1StyleLength.FitParent; // that's so the button will take as much space as there is available for it
                        joinedButtonStyle.Padding = 0;
                        {
                            // Each inner corner radius is the outer radius minus the adjacent
                            // border widths, clamped at 0; with the default radius 2 and border 1
                            // each corner becomes 1. Non-absolute radii are left to ButtonStyle.
                            C1CornerRadius borderRadius = Style.BorderRadius ?? BORDER_RADIUS;
                            if (borderRadius.IsAbsolute)
                            {
                                double leftBorder = Style?.BorderWidth?.Left ?? BORDER_WIDTH;
                                double topBorder = Style?.BorderWidth?.Top ?? BORDER_WIDTH;
                                double rightBorder = Style?.BorderWidth?.Right ?? BORDER_WIDTH;
                                double bottomBorder = Style?.BorderWidth?.Bottom ?? BORDER_WIDTH;

                                joinedButtonStyle.BorderRadius = new C1CornerRadius(
                                    new C1CornerValue(Math.Max(0, borderRadius.TopLeft.Horizontal.Value - leftBorder), Math.Max(0, borderRadius.TopLeft.Vertical.Value - topBorder)),
                                    new C1CornerValue(Math.Max(0, borderRadius.TopRight.Horizontal.Value - rightBorder), Math.Max(0, borderRadius.TopRight.Vertical.Value - topBorder)),
                                    new C1CornerValue(Math.Max(0, borderRadius.BottomRight.Horizontal.Value - rightBorder), Math.Max(0, borderRadius.BottomRight.Vertical.Value - bottomBorder)),
                                    new C1CornerValue(Math.Max(0, borderRadius.BottomLeft.Horizontal.Value - leftBorder), Math.Max(0, borderRadius.BottomLeft.Vertical.Value - bottomBorder))
                                );
                            }
                        }
                        builder.AddAttribute(31, "Style", joinedButtonStyle);

                        // Margins go on a new C1Style built from IconStyle rather than on
                        // IconStyle itself.
                        C1Style iconStyle = new C1Style(IconStyle);
                        iconStyle["margin-right"] = "5px";
                        iconStyle["margin-left"] = "7px";

                        // The icon colour falls back from ButtonStyle.Color to Style.Color to
                        // Style.BorderColor when IconStyle sets none.
                        if (iconStyle.Color == null)
                        {
                            iconStyle.Color = ButtonStyle?.Color ?? (Style?.Color ?? Style?.BorderColor);
                        }

                        // Both toggle states show the header; the chevron or custom icon is
                        // appended only when ShowButton is true.
                        builder.AddAttribute(34, "UncheckedContent", GetButtonFragment(ShowButton ? GetCollapsedButtonIcon(iconStyle) : null));
                        builder.AddAttribute(35, "CheckedContent", GetButtonFragment(ShowButton ? GetExpandedButtonIcon(iconStyle) : null));
                        builder.AddAttribute(36, "IsChecked", IsDropDownOpen);
                        // The new checked value is ignored; OnButtonCheckedChanged decides the new
                        // state, which by default toggles IsDropDownOpen.
                        builder.AddAttribute(37, "IsCheckedChanged", EventCallback.Factory.Create<bool?>(this, OnButtonCheckedChanged));


                        if (ToggleButtonTabIndex.HasValue)
                        {
                            builder.AddAttribute(38, "TabIndex", ToggleButtonTabIndex.Value);
                        }

                        if (ShouldToggleButtonActAsInputEventSource)
                        {
                            builder.AddAttribute(39, "KeyDown", EventCallback.Factory.Create<KeyboardEventArgs>(this, OnKeyDown));
                        }

                        // All ARIA attributes share sequence number 40 because they come from a
                        // variable-length loop.
                        foreach(var attr in GetToggleButtonAriaAttributes())
                        {
                            builder.AddAttribute(40, attr.Key, attr.Value);
                        }


                        builder.CloseComponent();

                        // Icon choice for the closed state: CollapsedButtonIcon if set; otherwise
                        // ExpandedButtonIcon flipped with scale(-1); otherwise ChevronDown, whose
                        // MinWidth is taken from the icon style's Width or MinWidth.
                        RenderFragment GetCollapsedButtonIcon(C1Style iconStyle)
                        {
                            C1Style collapsedIconStyle = new C1Style(iconStyle);
                            var icon = CollapsedButtonIcon ?? ExpandedButtonIcon;
                            if (icon == null)
                            {
                                icon = C1IconTemplate.ChevronDown;
                                collapsedIconStyle.MinWidth = iconStyle.Width ?? iconStyle.MinWidth;
                            }
                            else if (CollapsedButtonIcon == null && ExpandedButtonIcon != null)
                            {
                                // Flip it along the X axis.
                                collapsedIconStyle["transform"] = "scale(-1)";
                            }
                            return icon(collapsedIconStyle);

                        }

                        // Mirror of the collapsed choice: ExpandedButtonIcon, else a flipped
                        // CollapsedButtonIcon, else ChevronUp.
                        RenderFragment GetExpandedButtonIcon(C1Style iconStyle)
                        {
                            C1Style expandedIconStyle = new C1Style(iconStyle);
                            var icon = ExpandedButtonIcon ?? CollapsedButtonIcon;
                            if (icon == null)
                            {
                                icon = C1IconTemplate.ChevronUp;
                                expandedIconStyle.MinWidth = iconStyle.Width ?? iconStyle.MinWidth;
                            }
                            else if (ExpandedButtonIcon == null && CollapsedButtonIcon != null)
                            {
                                // Flip it along the X axis.
                                expandedIconStyle["transform"] = "scale(-1)";
                            }

                            return icon(expandedIconStyle);
                        }

                        // Wraps the header in a span followed by the optional icon, so the header
                        // and icon sit at opposite ends under SpaceBetween.
                        RenderFragment GetButtonFragment(RenderFragment icon)
                        {
                            return b => 
                            {
                                b.OpenElement(0, "span");
                                {
                                    b.AddContent(1, GetHeaderFragment());
                                }
                                b.CloseElement();

                                if (icon != null)
                                {
                                    b.AddContent(2, icon);
                                }
                            };
                        }
                    }
                }
                else
                {
                    // Without HeaderTap the header content is added directly to the outer div, and
                    // the button goes after it.
                    builder.AddContent(10, ShowInlineEditor ? GetEditableHeaderFragment() : GetHeaderFragment());

                    if (ShowButton)
                    {
                        builder.OpenComponent<C1ToggleButton>(11);
                        {
                            // The button sits in grid column 2, at least 24 wide, next to the
                            // header.
                            C1Style joinedButtonStyle = new C1Style(ButtonStyle)
                            {
                                MinWidth = (C1StyleLength)24,
                                GridColumn = 2
                            };

                            {
                                // Only the right-hand corners follow the outer radius; the left
                                // corners are 0 because the button's left edge joins the header
                                // rather than the control's border.
                                C1CornerRadius borderRadius = Style.BorderRadius ?? BORDER_RADIUS;
                                if (borderRadius.IsAbsolute)
                                {
                                    double leftBorder = Style?.BorderWidth?.Left ?? BORDER_WIDTH;
                                    double topBorder = Style?.BorderWidth?.Top ?? BORDER_WIDTH;
                                    double rightBorder = Style?.BorderWidth?.Right ?? BORDER_WIDTH;
                                    double bottomBorder = Style?.BorderWidth?.Bottom ?? BORDER_WIDTH;
                                    
                                    joinedButtonStyle.BorderRadius = new C1CornerRadius(
                                        0,
                                        new C1CornerValue(Math.Max(0, borderRadius.TopRight.Horizontal.Value - rightBorder), Math.Max(0, borderRadius.TopRight.Vertical.Value - topBorder)),
                                        new C1CornerValue(Math.Max(0, borderRadius.BottomRight.Horizontal.Value - rightBorder), Math.Max(0, borderRadius.BottomRight.Vertical.Value - bottomBorder)),
                                        0
                                    );
                                }
                            }
                            builder.AddAttribute(12, "Style", joinedButtonStyle);

                            C1Style iconStyle = new C1Style(IconStyle);
                            iconStyle["margin-right"] = "5px";
                            iconStyle["margin-left"] = "7px";

                            if (iconStyle.Color == null)
                            {
                                iconStyle.Color = ButtonStyle?.Color ?? (Style?.Color ?? Style?.BorderColor);
                            }

                            builder.AddAttribute(14, "UncheckedContent", GetCollapsedButtonIcon(iconStyle));
                            builder.AddAttribute(15, "CheckedContent", GetExpandedButtonIcon(iconStyle));
                            builder.AddAttribute(16, "IsChecked", IsDropDownOpen);
                            builder.AddAttribute(17, "IsCheckedChanged", EventCallback.Factory.Create<bool?>(this, OnButtonCheckedChanged));


                            if (ToggleButtonTabIndex.HasValue)
                            {
                                builder.AddAttribute(18, "TabIndex", ToggleButtonTabIndex.Value);
                            }

                            if (ShouldToggleButtonActAsInputEventSource)
                            {
                                builder.AddAttribute(19, "KeyDown", EventCallback.Factory.Create<KeyboardEventArgs>(this, OnKeyDown));
                            }

                            foreach (var attr in GetToggleButtonAriaAttributes())
                            {
                                builder.AddAttribute(20, attr.Key, attr.Value);
                            }


                            builder.CloseComponent();

                            // Same icon selection as in the HeaderTap branch.
                            RenderFragment GetCollapsedButtonIcon(C1Style iconStyle)
                            {
                                C1Style collapsedIconStyle = new C1Style(iconStyle);
                                var icon = CollapsedButtonIcon ?? ExpandedButtonIcon;
                                if (icon == null)
                                {
                                    icon = C1IconTemplate.ChevronDown;
                                    collapsedIconStyle.MinWidth = iconStyle.Width ?? iconStyle.MinWidth;
                                }
                                else if (CollapsedButtonIcon == null && ExpandedButtonIcon != null)
                                {
                                    // Flip it along the X axis.
                                    collapsedIconStyle["transform"] = "scale(-1)";
                                }
                                return icon(collapsedIconStyle);

                            }

                            RenderFragment GetExpandedButtonIcon(C1Style iconStyle)
                            {
                                C1Style expandedIconStyle = new C1Style(iconStyle);
                                var icon = ExpandedButtonIcon ?? CollapsedButtonIcon;
                                if (icon == null)
                                {
                                    icon = C1IconTemplate.ChevronUp;
                                    expandedIconStyle.MinWidth = iconStyle.Width ?? iconStyle.MinWidth;
                                }
                                else if (ExpandedButtonIcon == null && CollapsedButtonIcon != null)
                                {
                                    // Flip it along the X axis.
                                    expandedIconStyle["transform"] = "scale(-1)";
                                }

                                return icon(expandedIconStyle);
                            }
                        }
                    }
                }

                // The popup container is always rendered; opening and closing happen by calling
                // Open and Close on the popup, not by adding or removing this markup.
                builder.OpenElement(50, "div");
                {
                    builder.AddAttribute(51, "class", "dropdown-popup");
                    builder.AddContent(52, GetPopupFragment());

                }
                builder.CloseElement();
                // Attaches to the outer div, whose element then serves as HeaderReference.
                builder.AddElementReferenceCapture(90, r => HeaderReference = r);

            }
            builder.CloseElement();

            builder.OpenComponent<RenderSynchronizer>(100);
            builder.CloseComponent();
        }

        /// <summary>
        /// Always yields aria-expanded with bool.ToString ("True"/"False"); aria-label and
        /// aria-haspopup are copied from the unfiltered attributes only when present and non-empty.
        /// </summary>
        private protected virtual IEnumerable<KeyValuePair<string, string>> GetToggleButtonAriaAttributes()
        {
            yield return new KeyValuePair<string, string>("aria-expanded", IsDropDownOpen.ToString());
           
            if (AdditionalAttributes != null)
            {
                if (AdditionalAttributes.TryGetValue("aria-label", out var label))
                {
                    if (!string.IsNullOrEmpty(label?.ToString()))
                    { 
                        yield return new KeyValuePair<string, string>("aria-label", label.ToString());
                    }
                }

                if (AdditionalAttributes.TryGetValue("aria-haspopup", out var haspopup))
                {
                    if (!string.IsNullOrEmpty(haspopup?.ToString()))
                    {
                        yield return new KeyValuePair<string, string>("aria-haspopup", haspopup.ToString());
                    }
                }
            }
        }

        ///<inheritdoc/>
        public override async Task<bool> FocusAsync()
        {
            // Waits for initialization so HeaderReference refers to the rendered element before
            // focusing it.
            await AwaitInitialized();

            return await FocusAsync(Js, HeaderReference, true);
        }


        /// <summary>
        /// No-op by default; only reached when ShouldToggleButtonActAsInputEventSource is true.
        /// </summary>
        internal virtual void OnKeyDown(KeyboardEventArgs e)
        {
        }


        /// <summary>
        /// Hook for derived controls to change the outer div's style; by default the control's
        /// Style is used unchanged.
        /// </summary>
        internal virtual C1Style GetStyle()
        {
            return Style;
        }

        // internal so it can be seen and customized by the components derived from it (like C1MultiSelect)
        internal virtual RenderFragment GetPopupFragment()
        {
            // When the popup reports its own open or close, the value is written back to
            // IsDropDownOpen, which in turn runs OnIsDropDownOpenChanged.
            EventCallback<bool> callback = EventCallback.Factory.Create<bool>(this, (arg) =>
            {
                IsDropDownOpen = arg;
            });

            return (b) =>
            {
                b.OpenComponent<C1Popup>(55);
                {
                    b.AddAttribute(56, "Target", _target);
                    b.AddAttribute(57, "PopupContent", GetPopupContentFragment());

                    b.AddAttribute(58, "IsDarkOverlay", false);
                    // Modeless with no dark overlay, so the page around the popup stays usable
                    // while it is open.
                    b.AddAttribute(59, "IsModeless", true);

                    b.AddAttribute(70, "IsFullScreen", IsFullScreen);
                    // Built from DropDownStyle, then the initializer sets BorderRadius to 0 and
                    // width to min-content whatever DropDownStyle holds.
                    b.AddAttribute(71, "Style", new C1Style(DropDownStyle) { 
                        BorderRadius = 0,
                        Width = C1StyleLength.MinContent,
                    });
                    // Both triggers are None, so the popup neither opens nor closes on its own;
                    // this control drives it through Open and Close.
                    b.AddAttribute(72, "OpenTrigger", PopupTrigger.None);
                    b.AddAttribute(73, "CloseTrigger", PopupTrigger.None);
                    b.AddAttribute(74, "IsPopupOpenChanged", callback);

                    // Goes through the C1Popup setter, so a recreated popup is immediately brought
                    // to the current IsDropDownOpen state.
                    b.AddComponentReferenceCapture(75, c => C1Popup = c as C1Popup);
                }
                b.CloseComponent();
            };
        }

        internal virtual RenderFragment GetPopupContentFragment()
        {
            // In full-screen editable mode the popup holds two rows: the editable header at 5%
            // height, vertically centred, and the body content at 95%.
            if (ShowPopupEditor)
            {
                return b =>
                {
                    b.OpenElement(65, "div");
                    {
                        b.AddAttribute(64, "style", new C1Style() { 
                            Height = (5, C1StyleLengthUnit.Percent),
                            Display = C1StyleDisplay.Flex,
                            AlignItems = C1StyleAlignItems.Center,
                        });
                        
                        b.AddContent(64, GetEditableHeaderFragment());

                        b.AddElementReferenceCapture(65, r => EditableHeaderReference = r);
                    }
                    b.CloseElement();

                    b.OpenElement(67, "div");
                    {
                        b.AddAttribute(68, "style", new C1Style() { 
                            Height = (95, C1StyleLengthUnit.Percent),
                        });

                        b.AddContent(69, GetContentFragment());
                    }
                    b.CloseElement();

                };
            }
            else
            {
                // Otherwise the popup shows only the body content.
                return GetContentFragment();
            }
        }

        internal virtual RenderFragment GetHeaderFragment()
        {
            return Header;
        }

        internal virtual RenderFragment GetEditableHeaderFragment()
        {
            return EditableHeader;
        }

        internal virtual RenderFragment GetContentFragment()
        {
            return ChildContent;
        }

        internal virtual void OnIsEditableChanged()
        {
            // Re-renders so BuildRenderTree and the popup content pick the inline or popup editor.
            Invalidate();
        }

        /// <summary>
        /// Override so the derived types could customize the way they change their state when user interactions with the toggle button.
        /// By default only toggles <see cref="IsDropDownOpen"/>.
        /// </summary>
        internal virtual void OnButtonCheckedChanged()
        {
            // Toggles relative to the current value, so each button click flips the state once.
            IsDropDownOpen = !IsDropDownOpen;
        }

        private async Task OnDropDownModeChanged()
        {
            // Only an open popup is repositioned here; a closed popup gets its position in
            // InvalidatePopupOpenedState just before it opens.
            if (C1Popup != null && C1Popup.IsOpened())
            {
                await InvalidatePopupPosition();
            }
        }

        /// <summary>
        /// Called when IsDropDownOpen has changed
        /// </summary>
        protected virtual async Task OnIsDropDownOpenChanged()
        {
            // The event is raised even before initialization; the JavaScript notification and the
            // popup update happen only once the control is initialized and not disposed.
            await IsDropDownOpenChanged.InvokeAsync(IsDropDownOpen);
            // We are checking if the dropdown has been rendered before providing a valid value to the complement because isDropDownOpen is determining if the side effect for focus changing needs to be enforced.
            if (IsInitialized && !IsDisposed)
            {
                await JSInteropEx.ComplementSafeInvokeVoidAsync(Js, _complementId, HeaderReference, "onIsDropDownOpenChanged", IsDropDownOpen);
                await InvalidatePopupOpenedState();
            }
        }
        
        /// <summary>
        /// Sets width of the popup to the specified value.
        /// </summary>
        protected virtual async Task SetPopupWidth(string value)
        {
            // Delegates to the captured popup, so it needs the popup to have been rendered and
            // captured.
            await C1Popup.SetPopupWidth(value);
        }

        /// <summary>
        /// Call this method to sets up the popup position strategy factory by it's id. 
        /// This will allow other C1 components to provide customize behavior for the c1-popup.
        /// </summary>
        /// <param name="factoryId">The name of the JavaScript objects representing the strategy factory</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Task SetPopupPositionStrategyFactory(string factoryId)
        {
            // Passes the factory id to the captured popup, which needs a prior render.
            return C1Popup.SetPositionStrategyFactory(factoryId);
        }

        /// <summary>
        /// Returns early when the popup already matches IsDropDownOpen, so repeated calls from the
        /// setter and from property changes have no extra effect. Opening sets the position first
        /// and then opens; in popup-editor mode it waits briefly and then moves focus through
        /// FocusAsync.
        /// </summary>
        private async Task InvalidatePopupOpenedState()
        {
            // Check whether the C1Popup reference is still in effect or it has been recreated in the meantime. See the C1Popup setter, which calls this method.
            if (IsDropDownOpen == C1Popup.IsOpened())
            {
                return;
            }
    
            // Waits for the popup's own initialization before calling Open or Close on it.
            await C1Popup.AwaitInitialized();

            // the popup is going to change its state, so update all its props beforehand.
            if (IsDropDownOpen)             
            {
                await InvalidatePopupPosition();

                C1Popup.Open();

                if (ShowPopupEditor)
                {
                    await Task.Delay(10);
                    await FocusAsync();
                }
                
            }
            else
            {
                C1Popup.Close();
            }
        }

        private async Task InvalidatePopupPosition()
        {
            // Calls SetPosition only when the mapped position differs from the popup's current
            // one.
            PopupPosition position = GetPopupPosition(DropDownMode);
            if (position != C1Popup.Position)
            {
                await C1Popup.SetPosition(position);
            }
        }

        /// <summary>
        /// Maps the mode to a popup position: Default gives BelowLeft, Above gives Above, and any
        /// other mode, FullScreen included, gives Below.
        /// </summary>
        private static PopupPosition GetPopupPosition(DropDownMode mode)
        {
            PopupPosition position = PopupPosition.Below;

            switch (mode)
            {
                case DropDownMode.Default:
                    position = PopupPosition.BelowLeft;
                    break;
                case DropDownMode.Above:
                    position = PopupPosition.Above;
                    break;
                default:
                    break;
            }

            return position;
        }


        /// <summary>
        /// Exposes methods to interact with the popup via JavaScript.
        /// </summary>
        public class C1DropDownReference
        {
            /// <summary>
            /// The drop-down that JavaScript callbacks act on, fixed at construction.
            /// </summary>
            private readonly C1DropDown _dropDown;

            /// <summary>
            /// DynamicDependency keeps OnIsDropDownOpenChangedAsync when the app is trimmed, since
            /// it is reached only by name from JavaScript.
            /// </summary>
            [System.Diagnostics.CodeAnalysis.DynamicDependency(nameof(OnIsDropDownOpenChangedAsync))]
            internal C1DropDownReference(C1DropDown dropDown)
            {
                _dropDown = dropDown;
            }

            // The methods below need to be public in order to be visible and usable by JavaScript code.

            /// <summary>
            /// Internal method, called when the popup is closed by pressing the Esc or F4 keyboard key.
            /// </summary>
            [JSInvokable]
            public Task OnIsDropDownOpenChangedAsync(bool isDropDownOpen)
            {
                // Going through the property setter runs the changed callback, so a close from
                // JavaScript also raises IsDropDownOpenChanged and syncs the popup.
                _dropDown.IsDropDownOpen = isDropDownOpen;
                return Task.CompletedTask;
            }
        }

    }
}
