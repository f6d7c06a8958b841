using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.ComponentModel;
using C1.CodeGeneration;
using C1.WPF;
using C1.WPF.Core;
using C1.WPF.Input;

namespace C1.WPF.PropertyGrid
{
    /// <summary>
    /// UI Control that represents <see cref="GridLength"/> and provides use with the ability to edit it
    /// </summary>
    /// <remarks>
    /// Use this control to edit <see cref="GridLength"/> in UI via MVVM Binding to <see cref="Value"/> property.
    /// For now no Binding to Value and Unit exposed, user can listen to <see cref="ValueChanged"/> event to be notified with value updates perfomed in UI
    /// In order to listen to value changes separatly for Unit and for Value we would need separate event for the each, which in turn might cause issues when assigning new GridLenth value at once
    /// </remarks>
    [C1Control]
    [C1TemplatePart(Name = "Unit", Type = typeof(C1ComboBox))]
    [C1TemplatePart(Name = "Value", Type = typeof(C1NumericBox))]
    [TemplatePart(Name = "Unit", Type = typeof(C1ComboBox))]
    [TemplatePart(Name = "Value", Type = typeof(C1NumericBox))]
    public class GridLengthEditorControl : C1View, IComponent, IDisposable
    {
        [C1DependencyProperty]
        private GridLength _value;

        [C1DependencyProperty]
        private bool _isReadOnly;

        /// <summary>
        /// ComboBox that represents GridUnitType
        /// </summary>
        private C1ComboBox _elementUnit;

        /// <summary>
        /// Numeric box represents value of GridLength, when Unit turned to Auto, this control turned to disabled and no editing expected
        /// </summary>
        private C1NumericBox _elementValue;
        /// <summary>
        /// Field <see cref="GridLengthEditorControl.Value"/>
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyPropertyEx.Register<GridLengthEditorControl, GridLength>(nameof(Value), new GridLength(), null,
                (c, o, n) => c.OnValueChanged());

        /// <summary>
        /// Field <see cref="GridLengthEditorControl.IsReadOnly"/>
        /// </summary>
        public static readonly DependencyProperty IsReadOnlyProperty =
            DependencyPropertyEx.Register<GridLengthEditorControl, bool>(nameof(IsReadOnly), false, null,
                (c, o, n) => { });

        /// <summary>
        /// Notify about changes of <see cref="Value"/>
        /// </summary>
        public event EventHandler ValueChanged;

        #region UI handlers
        private void OnUIValueChanged(object sender, PropertyChangedEventArgs<double> e)
        {
            UpdateValueFromUI();
        }
        private void OnUIUnitChanged(object sender, PropertyChangedEventArgs<object> e)
        {
            UpdateValueFromUI();
            // Value editor mustn't be enabled when Unit is auto
            _elementValue.IsEnabled = !Value.IsAuto;
        }
        /// <summary>
        /// The unit combo items are the GridUnitType values, so SelectedItem casts directly to
        /// GridUnitType.
        /// </summary>
        private void UpdateValueFromUI()
        {
            // Changes made while Value is being pushed into the parts are not UI edits.
            if (this._isChangingValue)
                return;
            try
            {
                // The flag stops OnValueChanged from writing this value back into the UI parts
                // while the UI itself is the source.
                this._isChangingValue = true;
                // For example, number 2 with unit Star gives a 2* length; with Auto the number is
                // ignored.
                this.Value = new GridLength(this._elementValue.Value, (GridUnitType)this._elementUnit.SelectedItem);
            }
            finally
            {
                // Reset in finally so a throwing constructor or setter cannot leave the control
                // unsyncable.
                this._isChangingValue = false;
            }
            // notify explicitely only when it's changed by UI
            ValueChanged?.Invoke(this, EventArgs.Empty);
        }
        #endregion
        /// <summary>
        /// Indicates whether UI is initialized (UI isn't created in OnApplyTemplate)
        /// </summary>
        private bool IsUIInitialized { get; set; }

        static GridLengthEditorControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(GridLengthEditorControl), new FrameworkPropertyMetadata(typeof(GridLengthEditorControl)));
        }

        private bool _isChangingValue = false;

        /// <summary>
        /// Initializes GridLenthEditorControl
        /// </summary>
        public GridLengthEditorControl()
        {
            C1.Util.Licensing.LicenseHelper.Validate(typeof(GridLengthEditorControl), this);
        }

        /// <inheritdoc/>
        /// <remarks>
        /// To explore how the control is built and related structure look <a href="http://msdn.microsoft.com/en-us/library/system.windows.controls.control.onapplytemplate.aspx">here</a>
        /// </remarks>
        public override void OnApplyTemplate()
        {
            // When the template is applied again, handlers on the old parts are removed before the
            // new parts are looked up.
            if (IsUIInitialized)
                FinalizeUI();
            base.OnApplyTemplate();
            // The flag is set before InitializeUI, so its OnValueChanged call pushes Value into
            // the new parts.
            this.IsUIInitialized = true;
            this._elementUnit = GetTemplateChild("Unit") as C1ComboBox;
            this._elementValue = GetTemplateChild("Value") as C1NumericBox;

            // This expects both template parts to exist; a missing part leaves a null field that
            // InitializeUI uses without a check.
            InitializeUI();
        }

        /// <summary>
        /// Gets whether the control is disposed
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Gets or sets the site of the component
        /// </summary>
        public ISite Site { get; set; }

        /// <summary>
        /// Occurs when the control is disposed
        /// </summary>
        public event EventHandler Disposed;

        /// <summary>
        /// Releases the UI handlers and disposes the control
        /// </summary>
        public void Dispose()
        {
            // Handlers are removed only when the UI parts were set up, and the flag is reset so a
            // second Dispose skips this.
            if (IsUIInitialized)
            {
                FinalizeUI();
                IsUIInitialized = false;
            }
            base.Dispose();
            Disposed?.Invoke(this, new EventArgs());
        }

        private void InitializeUI()
        {
            _elementUnit.ItemsSource = Enum.GetValues(typeof(GridUnitType));
            // Unit selection is enabled only when the control is not read-only, by inverting
            // IsReadOnly through a converter.
            _elementUnit.SetBinding(IsEnabledProperty, this, nameof(IsReadOnly), BindingMode.Default, DelegateConverter.Create(new Func<object, object>(c => !(bool)c)), true);
            _elementValue.SetBinding(C1.WPF.Input.C1NumericBox.IsReadOnlyProperty, this, nameof(IsReadOnly), BindingMode.Default, null, true);
            // The parts are filled from the current Value before subscribing, so this first fill
            // raises no ValueChanged.
            OnValueChanged();
            // subscribe events after value is initialized
            _elementUnit.SelectedItemChanged += OnUIUnitChanged;
            _elementValue.ValueChanged += OnUIValueChanged;
        }

        private void FinalizeUI()
        {
            // The same handler instances that InitializeUI subscribed are removed here.
            _elementUnit.SelectedItemChanged -= OnUIUnitChanged;
            _elementValue.ValueChanged -= OnUIValueChanged;
        }

        /// <summary>
        /// Gets or sets GridLength value
        /// </summary>
        public GridLength Value
        {
            get => (GridLength)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        private void OnValueChanged()
        {
            // Before the template is applied there are no parts to update; while the UI is writing
            // Value the parts already match.
            if (IsUIInitialized && !this._isChangingValue)
            {
                try
                {
                    this._isChangingValue = true;
                    _elementUnit.SelectedItem = Value.GridUnitType;
                    _elementValue.Value = Value.Value;
                    // Numeric entry is kept disabled for Auto lengths, to match the rule in
                    // OnUIUnitChanged.
                    _elementValue.IsEnabled = !Value.IsAuto;
                }
                finally
                {
                    this._isChangingValue = false;
                }
            }
        }

        /// <summary>
        /// Gets or sets whether editor is in editable state
        /// </summary>
        public bool IsReadOnly
        {
            get => (bool)GetValue(IsReadOnlyProperty);
            set => SetValue(IsReadOnlyProperty, value);
        }
    }
}
