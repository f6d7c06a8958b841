using System.Windows;

namespace C1.WPF.Docking
{
    /// <summary>
    /// Provides data for the <see cref="C1DockTabControl.PickerLoading"/> event.
    /// </summary>
    public class PickerLoadingEventArgs : System.EventArgs
    {
        /// <summary>
        /// Only the library creates these args. Every flag starts true, so a handler hides a drop
        /// target by setting its flag to false, and leaving the args untouched shows every target.
        /// Target and Source tell the handler which tab control and which picker the flags are for.
        /// </summary>
        internal PickerLoadingEventArgs()
            : base()
        {
            // Outer pickers have no Over target, so there is no ShowOverOuterPart. A
            // C1DockPickerPart with IsOuter true and DropPosition.Over is always collapsed.
            this.ShowLeftInnerPart = true;
            this.ShowLeftOuterPart = true;
            this.ShowTopInnerPart = true;
            this.ShowTopOuterPart = true;
            this.ShowRightInnerPart = true;
            this.ShowRightOuterPart = true;
            this.ShowBottomInnerPart = true;
            this.ShowBottomOuterPart = true;
            // Over is the centre target of the inner picker. Setting this false leaves only the
            // inner picker's edge targets to drop on.
            this.ShowOverInnerPart = true;
        }

        /// <summary>
        /// Gets a <see cref="C1DockTabControl"/> that is the source of the event.
        /// </summary>
        public C1DockTabControl Target { get; internal set; }

        /// <summary>
        /// Gets a value to determine whether the loaded element is <see cref="C1DockInnerPicker"/> or <see cref="C1DockOuterPicker"/>.
        /// </summary>
        public object Source { get; internal set; }

        /// <summary>
        /// Gets or sets a value indicating whether the <see cref="C1DockPickerPart.DropPosition"/> property is <see cref="DropPosition.Left" />  in <see cref="C1DockInnerPicker "/>.
        /// </summary>
        public bool ShowLeftInnerPart { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the <see cref="C1DockPickerPart.DropPosition"/>  property is <see cref="DropPosition.Left" />  in <see cref="C1DockOuterPicker "/>.
        /// </summary>
        public bool ShowLeftOuterPart { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the <see cref="C1DockPickerPart.DropPosition"/> property is <see cref="DropPosition.Top" /> in <see cref="C1DockInnerPicker "/>.
        /// </summary>
        public bool ShowTopInnerPart { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the <see cref="C1DockPickerPart.DropPosition"/> property is <see cref="DropPosition.Top" /> in <see cref="C1DockOuterPicker "/>.
        /// </summary>
        public bool ShowTopOuterPart { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the <see cref="C1DockPickerPart.DropPosition"/> property is <see cref="DropPosition.Right" />  in <see cref="C1DockInnerPicker "/>.
        /// </summary>
        public bool ShowRightInnerPart { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the <see cref="C1DockPickerPart.DropPosition"/> property is <see cref="DropPosition.Right" />  in <see cref="C1DockOuterPicker "/>.
        /// </summary>
        public bool ShowRightOuterPart { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the <see cref="C1DockPickerPart.DropPosition"/> property is <see cref="DropPosition.Bottom" /> in <see cref="C1DockInnerPicker "/>.
        /// </summary>
        public bool ShowBottomInnerPart { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the <see cref="C1DockPickerPart.DropPosition"/> property is <see cref="DropPosition.Bottom" /> in <see cref="C1DockOuterPicker "/>.
        /// </summary>
        public bool ShowBottomOuterPart { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the <see cref="C1DockPickerPart.DropPosition"/> property is <see cref="DropPosition.Over" />  in <see cref="C1DockInnerPicker "/>.
        /// </summary>
        public bool ShowOverInnerPart { get; set; }
    }
}
