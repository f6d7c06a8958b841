using System;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace C1.WPF.Docking
{
    /// <summary>
    /// Represents event data for the <see cref="C1.WPF.Docking.C1DockTabControl.PickerLoading"/> event.
    /// </summary>
    public class PickerLoadingEventArgs : EventArgs
    {
        /// <summary>
        /// Every picker part starts visible; PickerLoading handlers turn off the ones that should
        /// not be offered for this drag.
        /// </summary>
        internal PickerLoadingEventArgs()
        {
            ShowLeftInnerPart = true;
            ShowLeftOuterPart = true;

            ShowTopInnerPart = true;
            ShowTopOuterPart = true;

            ShowRightInnerPart = true;
            ShowRightOuterPart = true;

            ShowBottomInnerPart = true;
            ShowBottomOuterPart = true;

            // Over has no outer variant, so there is no ShowOverOuterPart.
            ShowOverInnerPart = true;
        }

        /// <summary>
        /// Gets the drop target control.
        /// </summary>
        public C1DockTabControl Target { get; internal set; }
        /// <summary>
        /// Gets a dragging object.
        /// </summary>
        public object Source { get; internal set; }

        /// <summary>
        /// Gets or sets whether the inner left picker is visible.
        /// </summary>
        public bool ShowLeftInnerPart { get; set; }
        /// <summary>
        /// Gets or sets whether the outer left picker is visible.
        /// </summary>
        public bool ShowLeftOuterPart { get; set; }

        /// <summary>
        /// Gets or sets whether the inner top picker is visible.
        /// </summary>
        public bool ShowTopInnerPart { get; set; }
        /// <summary>
        /// Gets or sets whether the outer top picker is visible.
        /// </summary>
        public bool ShowTopOuterPart { get; set; }

        /// <summary>
        /// Gets or sets whether the inner right picker is visible.
        /// </summary>
        public bool ShowRightInnerPart { get; set; }
        /// <summary>
        /// Gets or sets whether the outer right picker is visible.
        /// </summary>
        public bool ShowRightOuterPart { get; set; }

        /// <summary>
        /// Gets or sets whether the inner bottom picker is visible.
        /// </summary>
        public bool ShowBottomInnerPart { get; set; }
        /// <summary>
        /// Gets or sets whether the outer bottom picker is visible.
        /// </summary>
        public bool ShowBottomOuterPart { get; set; }

        /// <summary>
        /// Gets or sets whether the over (center) picker is visible.
        /// </summary>
        public bool ShowOverInnerPart { get; set; }
    }

    /// <summary>
    /// Represents the base class of the picker controls.
    /// </summary>
    public class C1DockPicker : Control
    {
        /// <summary>
        /// Identifies the PickerState dependency property.
        /// </summary>
        public static readonly DependencyProperty PickerStateProperty = DependencyProperty.Register("PickerState", typeof(PickerLoadingEventArgs), typeof(C1DockPicker), null);

        #region ** methods
        /// <summary>
        /// Empty; the constructor calls it anyway.
        /// </summary>
        private void SetCustomDefaultValues()
        {
        }
        #endregion

        #region ** properties
        /// <summary>
        /// Gets or sets the current picker state.
        /// </summary>
        public PickerLoadingEventArgs PickerState
        {
            get { return (PickerLoadingEventArgs)GetValue(PickerStateProperty); }
            set { SetValue(PickerStateProperty, value); }
        }
        #endregion

        #region ** constructor
        /// <summary>
        /// Initializes a new instance of the C1DockPicker control
        /// </summary>
        public C1DockPicker()
        {
            DefaultStyleKey = typeof(C1DockPicker);
            SetCustomDefaultValues();
        }
        #endregion
    }

    /// <summary>
    /// Represents the inner picker control.
    /// </summary>
    public class C1DockInnerPicker : C1DockPicker
    {
        #region ** constructor
        /// <summary>
        /// Initializes a new instance of the C1DockInnerPicker control
        /// </summary>
        public C1DockInnerPicker()
        {
            DefaultStyleKey = typeof(C1DockInnerPicker);
        }
        #endregion
    }

    /// <summary>
    /// Represents the outer picker control.
    /// </summary>
    public class C1DockOuterPicker : C1DockPicker
    {
        #region ** constructor
        /// <summary>
        /// Initializes a new instance of the C1DockOuterPicker control
        /// </summary>
        public C1DockOuterPicker()
        {
            DefaultStyleKey = typeof(C1DockOuterPicker);
        }
        #endregion
    }
}
