using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using C1.CodeGeneration;
using C1.Util.Licensing;
using C1.WPF.Core;

namespace C1.WPF.Docking
{
    /// <summary>
    /// Represents a Picker that has arrow parts to drop items in outer of TabControl.
    /// </summary>
    [C1Control]
    [C1TemplatePart(Name = "LeftPopup", Type = typeof(Popup))]
    [C1TemplatePart(Name = "TopPopup", Type = typeof(Popup))]
    [C1TemplatePart(Name = "RightPopup", Type = typeof(Popup))]
    [C1TemplatePart(Name = "BottomPopup", Type = typeof(Popup))]
    [TemplatePart(Name = "LeftPopup", Type = typeof(Popup))]
    [TemplatePart(Name = "TopPopup", Type = typeof(Popup))]
    [TemplatePart(Name = "RightPopup", Type = typeof(Popup))]
    [TemplatePart(Name = "BottomPopup", Type = typeof(Popup))]
    public class C1DockOuterPicker : C1DockPicker, System.ComponentModel.IComponent, IDisposable
    {
        /// <summary>
        /// Filled by OnApplyTemplate from the template parts of the same names. Each is null until
        /// then, or when the template lacks that part or gives it another type.
        /// </summary>
        private Popup _elementLeftPopup;
        private Popup _elementTopPopup;
        private Popup _elementRightPopup;
        private Popup _elementBottomPopup;

        /// <summary>
        /// Opens the popups for the outer targets enabled in PickerState. A null state closes all
        /// four.
        /// </summary>
        internal override void UpdatePart()
        {
            // Before the template is applied the popup fields are null, so there is nothing to
            // open or close yet. Dispose clears this flag too, so later calls do nothing.
            if (!IsUIInitialized) return;

            if (this.PickerState == null)
            {
                this._elementLeftPopup.IsOpen = false;
                this._elementTopPopup.IsOpen = false;
                this._elementRightPopup.IsOpen = false;
                this._elementBottomPopup.IsOpen = false;
            }
            else
            {
                if (this.PickerState.ShowLeftOuterPart)
                {
                    this._elementLeftPopup.IsOpen = true;
                }
                if (this.PickerState.ShowTopOuterPart)
                {
                    this._elementTopPopup.IsOpen = true;
                }
                if (this.PickerState.ShowRightOuterPart)
                {
                    this._elementRightPopup.IsOpen = true;
                }
                if (this.PickerState.ShowBottomOuterPart)
                {
                    this._elementBottomPopup.IsOpen = true;
                }
            }
        }

        /// <summary>
        /// Builds the list once and caches it in _parts. Before the template is applied, _parts is
        /// returned unchanged. The order is bottom, top, right, left. An entry is null when a
        /// popup's child is not a C1DockPickerPart.
        /// </summary>
        internal override List<C1DockPickerPart> GetParts()
        {
            if (this._parts == null && this._elementBottomPopup != null)
            {
                this._parts = new List<C1DockPickerPart>();
                this._parts.Add(this._elementBottomPopup.Child as C1DockPickerPart);
                this._parts.Add(this._elementTopPopup.Child as C1DockPickerPart);
                this._parts.Add(this._elementRightPopup.Child as C1DockPickerPart);
                this._parts.Add(this._elementLeftPopup.Child as C1DockPickerPart);
            }

            return this._parts;
        }

        private bool IsUIInitialized { get; set; }

        internal ThemeEx Theme { get; set; }


        static C1DockOuterPicker()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1DockOuterPicker), new FrameworkPropertyMetadata(typeof(C1DockOuterPicker)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1DockOuterPicker"/> class.
        /// </summary>
        public C1DockOuterPicker()
        {
            this.Theme = ThemeEx.ForContext(this);

            LicenseHelper.Validate(
            typeof(C1DockOuterPicker), this);

            this.InitializeModel();
        }

        /// <summary>
        /// Gets a value indicating whether the this instance is disposed.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Gets or sets the site of this instance.
        /// </summary>
        public System.ComponentModel.ISite Site { get; set; }

        /// <summary>
        /// Occurs when the this instance is disposed.
        /// </summary>
        public event EventHandler Disposed;

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate" />. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            if (this.IsUIInitialized)
            {
            }

            base.OnApplyTemplate();
            this.IsUIInitialized = true;

            // GetTemplateChild with an as-cast gives null for a missing or mistyped part rather
            // than throwing.
            this._elementLeftPopup = this.GetTemplateChild("LeftPopup") as Popup;
            this._elementTopPopup = this.GetTemplateChild("TopPopup") as Popup;
            this._elementRightPopup = this.GetTemplateChild("RightPopup") as Popup;
            this._elementBottomPopup = this.GetTemplateChild("BottomPopup") as Popup;
        }

        /// <summary>
        /// Releases all resources used by this instance.
        /// </summary>
        public void Dispose()
        {
            if (this.IsUIInitialized)
            {
                this.IsUIInitialized = false;

            }

            // Theme is nulled after disposal, so a repeated Dispose skips it. Disposed is still
            // raised on every call.
            this.Theme?.Dispose();
            this.Theme = null;

            this.Disposed?.Invoke(this, new EventArgs());
        }

        private void InitializeModel()
        {
            this.DefaultStyleKey = typeof(C1DockOuterPicker);
        }
    }
}
