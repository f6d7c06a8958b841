using System;
using System.Windows;
using System.Windows.Controls;
using C1.CodeGeneration;
using C1.Util.Licensing;
using C1.WPF.Core;

namespace C1.WPF.Docking
{
    /// <summary>
    /// Represents an individual part of <see cref="C1DockInnerPicker"/> and <see cref="C1DockOuterPicker"/>.
    /// </summary>
    [C1Control]
    [C1VisualState(Name = "DropPositionLeft", GroupName = "DropPosition", Condition = "DropPosition == DropPosition.Left")]
    [C1VisualState(Name = "DropPositionTop", GroupName = "DropPosition", Condition = "DropPosition == DropPosition.Top")]
    [C1VisualState(Name = "DropPositionRight", GroupName = "DropPosition", Condition = "DropPosition == DropPosition.Right")]
    [C1VisualState(Name = "DropPositionBottom", GroupName = "DropPosition", Condition = "DropPosition == DropPosition.Bottom")]
    [C1VisualState(Name = "DropPositionOver", GroupName = "DropPosition", Condition = "DropPosition == DropPosition.Over")]
    [C1VisualState(Name = "Normal", GroupName = "Common", Condition = "IsDragOver == false")]
    [C1VisualState(Name = "DragOver", GroupName = "Common", Condition = "IsDragOver == true")]
    [TemplateVisualState(Name = "DropPositionLeft", GroupName = "DropPositionStates")]
    [TemplateVisualState(Name = "DropPositionTop", GroupName = "DropPositionStates")]
    [TemplateVisualState(Name = "DropPositionRight", GroupName = "DropPositionStates")]
    [TemplateVisualState(Name = "DropPositionBottom", GroupName = "DropPositionStates")]
    [TemplateVisualState(Name = "DropPositionOver", GroupName = "DropPositionStates")]
    [TemplateVisualState(Name = "Normal", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "DragOver", GroupName = "CommonStates")]
    public class C1DockPickerPart : Control, System.ComponentModel.IComponent, IDisposable
    {
        /// <summary>
        /// Gets or sets the drop position of the part.
        /// </summary>
        [C1DependencyProperty]
        private DropPosition _dropPosition;

        /// <summary>
        /// Gets or sets a value indicating whether the pointer is over the entire part.
        /// </summary>
        [C1DependencyProperty]
        private bool _isDragOver;

        /// <summary>
        /// Gets or sets a value indicating whether the part is inner or outer of TabControl.
        /// </summary>
        [C1DependencyProperty]
        private bool _isOuter;

        /// <summary>
        /// Gets or sets the state of the <see cref="C1DockInnerPicker"/> and <see cref="C1DockOuterPicker"/>.
        /// </summary>
        [C1DependencyProperty]
        private PickerLoadingEventArgs _pickerState;

        /// <summary>
        /// Identifies the <see cref="DropPosition"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DropPositionProperty =
            DependencyPropertyEx.Register<C1DockPickerPart, DropPosition>(nameof(DropPosition),
                DropPosition.Left, null, (c, o, n) => c.OnDropPositionChanged());

        /// <summary>
        /// Identifies the <see cref="IsDragOver"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsDragOverProperty =
            DependencyPropertyEx.Register<C1DockPickerPart, bool>(nameof(IsDragOver),
                false, null, (c, o, n) => c.ChangeVisualStateCommon(true));

        /// <summary>
        /// Identifies the <see cref="IsOuter"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsOuterProperty =
            DependencyPropertyEx.Register<C1DockPickerPart, bool>(nameof(IsOuter),
                false, null, (c, o, n) => c.OnIsOuterChanged());

        /// <summary>
        /// Identifies the <see cref="PickerState"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PickerStateProperty =
            DependencyPropertyEx.Register<C1DockPickerPart, PickerLoadingEventArgs>(nameof(PickerState), 
                null, null, (c, o, n) => c.OnPickerStateChanged());

        #region Method

        // Shows the part only if PickerState enables the target that matches both its DropPosition
        // and its IsOuter side. This runs after every change of those three properties, so they
        // can be set in any order and the last change decides the result.
        private void UpdateVisibility()
        {
            // With no state yet, the part keeps whatever Visibility it already had.
            if (this.PickerState == null) return;

            // Collapse first so that any case not matched below ends hidden, including a
            // DropPosition value outside the enum.
            this.Visibility = Visibility.Collapsed;

            // Example: DropPosition.Left with IsOuter true is shown only when ShowLeftOuterPart is
            // true. ShowLeftInnerPart is ignored for that part.
            switch (this.DropPosition)
            {
                case DropPosition.Left:
                    if (
                        (this.IsOuter && this.PickerState.ShowLeftOuterPart) ||
                        (!this.IsOuter && this.PickerState.ShowLeftInnerPart)
                        )
                    {
                        this.Visibility = Visibility.Visible;
                    }
                    break;

                case DropPosition.Top:
                    if (
                        (this.IsOuter && this.PickerState.ShowTopOuterPart) ||
                        (!this.IsOuter && this.PickerState.ShowTopInnerPart)
                        )
                    {
                        this.Visibility = Visibility.Visible;
                    }
                    break;

                case DropPosition.Right:
                    if (
                        (this.IsOuter && this.PickerState.ShowRightOuterPart) ||
                        (!this.IsOuter && this.PickerState.ShowRightInnerPart)
                        )
                    {
                        this.Visibility = Visibility.Visible;
                    }
                    break;

                case DropPosition.Bottom:
                    if (
                        (this.IsOuter && this.PickerState.ShowBottomOuterPart) ||
                        (!this.IsOuter && this.PickerState.ShowBottomInnerPart)
                        )
                    {
                        this.Visibility = Visibility.Visible;
                    }
                    break;

                // Over has only an inner flag, so an outer part at Over always stays collapsed.
                case DropPosition.Over:
                    if (
                        (!this.IsOuter && this.PickerState.ShowOverInnerPart)
                        )
                    {
                        this.Visibility = Visibility.Visible;
                    }
                    break;
            }
        }

        #endregion Method

        #region Declaration

        private bool IsUIInitialized { get; set; }

        internal ThemeEx Theme { get; set; }

        static C1DockPickerPart()
        {
            // Ties the default template lookup to this type. A derived class without its own style
            // key still uses the C1DockPickerPart style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1DockPickerPart), new FrameworkPropertyMetadata(typeof(C1DockPickerPart)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1DockPickerPart"/> class.
        /// </summary>
        public C1DockPickerPart()
        {
            this.Theme = ThemeEx.ForContext(this);

            LicenseHelper.Validate(
            typeof(C1DockPickerPart), this);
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

            // Applies the starting states without transitions, so the template shows its current
            // look at once rather than animating into it. Both methods are protected so a derived
            // type can reapply them with transitions.
            this.ChangeVisualStateDropPosition(false);
            this.ChangeVisualStateCommon(false);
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
        #endregion Declaration

        #region Properties
        /// <summary>
        /// Gets or sets the drop position of the part.
        /// </summary>
        public DropPosition DropPosition
        {
            get
            {
                return (DropPosition)this.GetValue(DropPositionProperty);
            }
            set
            {
                this.SetValue(DropPositionProperty, value);
            }
        }
        // Re-evaluates visibility against the current PickerState. The DropPosition visual state
        // is applied through ChangeVisualStateDropPosition.
        private void OnDropPositionChanged()
        {
            this.UpdateVisibility();
        }

        /// <summary>
        /// Gets or sets a value indicating whether the pointer is over the entire part.
        /// </summary>
        public bool IsDragOver
        {
            get
            {
                return (bool)this.GetValue(IsDragOverProperty);
            }
            set
            {
                this.SetValue(IsDragOverProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the part is inner or outer of TabControl.
        /// </summary>
        public bool IsOuter
        {
            get
            {
                return (bool)this.GetValue(IsOuterProperty);
            }
            set
            {
                this.SetValue(IsOuterProperty, value);
            }
        }
        // IsOuter decides which set of flags applies, so flipping it can show or hide the part
        // without any flag changing.
        private void OnIsOuterChanged()
        {
            this.UpdateVisibility();
        }

        /// <summary>
        /// Gets or sets the state of the <see cref="C1DockInnerPicker"/> and <see cref="C1DockOuterPicker"/>.
        /// </summary>
        public PickerLoadingEventArgs PickerState
        {
            get
            {
                return (PickerLoadingEventArgs)this.GetValue(PickerStateProperty);
            }
            set
            {
                this.SetValue(PickerStateProperty, value);
            }
        }
        // Only assigning a different state object runs this callback. Changing a flag on the
        // object already assigned raises nothing, so the part reflects that change only after the
        // next DropPosition, IsOuter or PickerState change.
        private void OnPickerStateChanged()
        {
            this.UpdateVisibility();
        }

        #endregion Properties

        #region VisualState

        /// <summary>
        /// Updates the visual appearance based on the DropPosition property.
        /// </summary>
        protected void ChangeVisualStateDropPosition(bool useTransitions)
        {
            // Each DropPosition value maps to the state of the same name in the DropPositionStates
            // group. Any other value leaves the current state unchanged.
            if (this.DropPosition == DropPosition.Left)
            {
                VisualStateManagerEx.GoToState(this, "DropPositionLeft", useTransitions);
            }
            else if (this.DropPosition == DropPosition.Top)
            {
                VisualStateManagerEx.GoToState(this, "DropPositionTop", useTransitions);
            }
            else if (this.DropPosition == DropPosition.Right)
            {
                VisualStateManagerEx.GoToState(this, "DropPositionRight", useTransitions);
            }
            else if (this.DropPosition == DropPosition.Bottom)
            {
                VisualStateManagerEx.GoToState(this, "DropPositionBottom", useTransitions);
            }
            else if (this.DropPosition == DropPosition.Over)
            {
                VisualStateManagerEx.GoToState(this, "DropPositionOver", useTransitions);
            }
        }

        /// <summary>
        /// Updates the visual appearance based on the IsDragOver property.
        /// </summary>
        protected void ChangeVisualStateCommon(bool useTransitions)
        {
            // Normal when no drag is over the part, DragOver otherwise. Both states belong to the
            // CommonStates group.
            if (!this.IsDragOver)
            {
                VisualStateManagerEx.GoToState(this, "Normal", useTransitions);
            }
            else if (this.IsDragOver)
            {
                VisualStateManagerEx.GoToState(this, "DragOver", useTransitions);
            }
        }

        #endregion VisualState
    }
}
