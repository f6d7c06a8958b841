/*
 * Builds the drop-down, declares its style, button and mode dependency properties, and manages its
 * lifecycle. The constructor validates the license and sets the default class, a unique popup
 * target id and the tab index. OnAfterRender marks the UI initialized after the first render, and
 * Dispose uses that flag to dispose the JavaScript complement once. Private GetValue, SetValue and
 * ClearValue forward to the DependencyProperty objects.
 */
using System;
using C1.Blazor.Core;
using C1.CodeGeneration;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace C1.Blazor.Input
{
    /// <summary>
    /// Provides drop-down functionality to an editable control.
    /// </summary>
    [C1ControlAttribute]
    public partial class C1DropDown : C1View
    {
        ///<inheritdoc />
        public C1DropDown()
        {
            // License validation runs before any model defaults are set.
            RuntimeLicenseManager.Validate();
            InitializeModel();
        }

        #region dependency properties

        [C1DependencyProperty, C1CodeGeneration.Ignore]
        private C1Style _buttonStyle = new C1Style { Width = 24, ["cursor"] = "pointer" };

        [C1DependencyProperty, C1CodeGeneration.Ignore]
        private C1Style _iconStyle = new C1Style { Width = 14, Height = 14 };

        [C1DependencyProperty, C1CodeGeneration.Ignore]
        private bool _showButton = true;

        [C1DependencyProperty]
        private C1Style _dropDownStyle;

        /// <summary>
        /// Names the same OnDropDownModeChanged handler that DropDownModeProperty's registration
        /// calls.
        /// </summary>
        [C1DependencyProperty(OnChangedCallback = "OnDropDownModeChanged")]
        private DropDownMode _dropDownMode;

        /// <summary>
        /// Gets or sets value of <see cref="ButtonStyle"/>.
        /// </summary>
        [Parameter]
        public C1Style ButtonStyle { get => (C1Style)GetValue(ButtonStyleProperty); set => SetValue(ButtonStyleProperty, value); }

        /// <summary>
        /// Gets or sets value of <see cref="IconStyle"/>.
        /// </summary>
        [Parameter]
        public C1Style IconStyle { get => (C1Style)GetValue(IconStyleProperty); set => SetValue(IconStyleProperty, value); }

        /// <summary>
        /// Gets or sets value of <see cref="DropDownStyle"/>.
        /// </summary>
        [Parameter]
        public C1Style DropDownStyle { get => (C1Style)GetValue(DropDownStyleProperty); set => SetValue(DropDownStyleProperty, value); }

        /// <summary>
        /// Gets or sets value of <see cref="DropDownMode"/>.
        /// </summary>
        [Parameter]
        public DropDownMode DropDownMode { get => (DropDownMode)GetValue(DropDownModeProperty); set => SetValue(DropDownModeProperty, value); }

        /// <summary>
        /// Gets or sets value of <see cref="ShowButton"/>.
        /// </summary>
        [Parameter]
        public bool ShowButton { get => (bool)GetValue(ShowButtonProperty); set => SetValue(ShowButtonProperty, value); }

        /// <summary>
        /// Identifies the <see cref="ButtonStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ButtonStyleProperty = DependencyPropertyEx.Register<C1DropDown, C1Style>(
            nameof(ButtonStyle),
            new C1Style { Width = 24, ["cursor"] = "pointer" },
            null,
            (c, o, n) => { },
            null,
            false);

        /// <summary>
        /// Identifies the <see cref="IconStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IconStyleProperty = DependencyPropertyEx.Register<C1DropDown, C1Style>(
            nameof(IconStyle),
            new C1Style { Width = 14, Height = 14 },
            null,
            (c, o, n) => { },
            null,
            false);

        /// <summary>
        /// Identifies the <see cref="DropDownStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DropDownStyleProperty = DependencyPropertyEx.Register<C1DropDown, C1Style>(
            nameof(DropDownStyle),
            null,
            null,
            (c, o, n) => { },
            null,
            false);

        /// <summary>
        /// Identifies the <see cref="DropDownMode"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DropDownModeProperty = DependencyPropertyEx.Register<C1DropDown, DropDownMode>(
            nameof(DropDownMode),
            DropDownMode.Default,
            null,
            (c, o, n) => { _ = c.OnDropDownModeChanged(); },
            null,
            false);

        /// <summary>
        /// Identifies the <see cref="ShowButton"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowButtonProperty = DependencyPropertyEx.Register<C1DropDown, bool>(
            nameof(ShowButton),
            true,
            null,
            (c, o, n) => { },
            null,
            false);

        #endregion properties

        ///<inheritdoc />
        protected override void OnAfterRender(bool firstRender)
        {
            base.OnAfterRender(firstRender);

            if (firstRender)
            {
                // Only the first render sets the flag; Dispose reads it to decide whether
                // JavaScript cleanup is needed.
                IsUIInitialized = true;
            }
        }

        ///<inheritdoc />
        protected override void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                // Cleanup runs only on explicit disposal of a rendered control, and clearing the
                // flag prevents a second call.
                if (disposing && IsUIInitialized)
                {
                    FinalizeUI();
                    IsUIInitialized = false;
                }
            }

            base.Dispose(disposing);
        }

        private void InitializeModel()
        {
            Class = "outlined-drop-down";
            // A new GUID per instance keeps several drop-downs on one page from sharing a popup
            // target.
            _target = "target-" + Guid.NewGuid().ToString();
            TabIndex = 0;
        }

        private void FinalizeUI()
        {
            // Skipped when JavaScript initialization failed; the dispose call is started without
            // being awaited.
            if (_complementId != null)
            {
                JSInteropEx.ComplementSafeInvokeVoidAsync(Js, _complementId, HeaderReference, "dispose");
            }
        }

        // proxies to make generated code prettier
        private void SetValue(DependencyProperty dp, object value)
        {
            dp.SetValue(this, value);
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
