/*
 * Base class for ribbon tools that edit a length, pairing a numeric box for the number with a
 * combo box for the unit. Derived tools supply GetValue and SetValue to map the length onto the
 * selection. Update pulls the selection's value into Length with write-back suppressed. A user
 * edit in either template part builds a new Length, whose change callback runs OnLengthChanged to
 * refresh both parts and, outside Update, to write the value to the selection inside a
 * DocumentHistoryGroup. When no length is known, the unit list shows an extra -1 entry until the
 * list is opened.
 */
using C1.CodeGeneration;
using C1.WPF.Core;
using C1.WPF.Input;
using C1.WPF.Ribbon;
using C1.WPF.RichTextBox.Documents;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace C1.WPF.RichTextBox.Ribbon
{
    /// <summary>
    /// The length tool for RichTextBoxRibbon.
    /// </summary>
    [TemplatePart(Name = "Value", Type = typeof(C1NumericBox))]
    [TemplatePart(Name = "Unit", Type = typeof(ComboBox))]
    [C1Control()]
    [C1TemplatePart(Name = "Value", Type = typeof(C1NumericBox))]
    [C1TemplatePart(Name = "Unit", Type = typeof(ComboBox))]
    public abstract class LengthTool : C1Tool, IUpdateableTool
    {
        /// <summary>
        /// This is kept in Units as a boxed int, not a C1LengthUnitType, so the unit handler's type
        /// test never accepts it as a real unit.
        /// </summary>
        private const int UnknownUnit = -1;

        /// <summary>
        /// Set only while Update copies the selection's value into Length, so OnLengthChanged
        /// refreshes the controls without writing that same value back into the document.
        /// </summary>
        bool _ignoreChange = false;
        #region C1Property
        [C1DependencyProperty(OnChangedEvent = true)]
        private C1.WPF.RichTextBox.Documents.C1Length? _length;

        [C1DependencyProperty]
        private DataTemplate _headerTemplate;
        #endregion

        /// <summary>
        /// Each change of Length runs OnLengthChanged first and then raises LengthChanged with the
        /// old and new values.
        /// </summary>
        public static readonly DependencyProperty LengthProperty = DependencyPropertyEx.Register<LengthTool, global::C1.WPF.RichTextBox.Documents.C1Length?>("Length", null, default(Action<LengthTool, global::C1.WPF.RichTextBox.Documents.C1Length?, global::C1.WPF.RichTextBox.Documents.C1Length?>), (c, o, n) =>
        {
                   c.OnLengthChanged();
                   c.LengthChanged?.Invoke(c, new C1.WPF.Core.PropertyChangedEventArgs<C1.WPF.RichTextBox.Documents.C1Length?>()
                   {
                       OldValue = o,
                       NewValue = n
                   });
        }, null, false);

        /// <summary>
        /// These stay null until OnApplyTemplate finds them, and OnLengthChanged does nothing while
        /// either one is null.
        /// </summary>
        C1NumericBox _elementValue;
        ComboBox _elementUnit;

        public static readonly DependencyProperty HeaderTemplateProperty = DependencyPropertyEx.Register<LengthTool, DataTemplate>("HeaderTemplate", null, default(Action<LengthTool, DataTemplate, DataTemplate>), (c, o, n) =>
        {
                   
        }, null, false);

        static LengthTool()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(LengthTool), new FrameworkPropertyMetadata(typeof(LengthTool)));
        }

        public LengthTool()
        {
            C1.Util.Licensing.LicenseHelper.Validate(typeof(LengthTool), this);
            this.InitializeModel();
        }

        /// <inheritdoc />
        public override void OnApplyTemplate()
        {
            bool p = this.IsUIInitialized;
            base.OnApplyTemplate();
            this.IsUIInitialized = true;

            // InitializeUI subscribes to both parts without null checks, so the template must
            // supply a C1NumericBox named Value and a ComboBox named Unit.
            _elementValue = GetTemplateChild("Value") as C1NumericBox;
            _elementUnit = GetTemplateChild("Unit") as ComboBox;
            this.InitializeUI();
        }

        /// <summary>
        /// Disposes of resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Calls made after disposal skip the cleanup; base.Dispose still runs each time.
            if (!this.IsDisposed)
            {
                if (disposing)
                {
                    if (IsUIInitialized)
                    {
                        IsUIInitialized = false;
                    }

                    _elementValue?.Dispose();
                    _elementValue = null;
                    _elementUnit = null;
                }
            }

            base.Dispose(disposing);
        }

        private void InitializeModel()
        {
            // Derived tools may remove entries; for example, the row height tool removes Percent.
            this.Units = new ObservableCollection<object>()
            {
                C1LengthUnitType.Px,
                C1LengthUnitType.Pt,
                C1LengthUnitType.Percent
            };
        }

        private void InitializeUI()
        {
            _elementValue.ValueChanged += (s, e) =>
            {
                // A cleared box gives NaN, which is ignored, so emptying the field never sets
                // Length. Otherwise the current unit is kept, or Pt when Length is null, so typing
                // 12 with no length gives 12 Pt.
                if (!double.IsNaN(_elementValue.Value))
                    this.Length = new C1Length(_elementValue.Value, Length?.UnitType ?? C1LengthUnitType.Pt);
            };
            _elementValue.AllowNull = true;

            // The first refresh fills the value box; the unit box gets its items only further
            // down.
            this.OnLengthChanged();

            _elementUnit.SelectionChanged += (s, e) =>
            {
                // Only real unit values pass this test, and the -1 entry, being an int, is
                // skipped. The number is kept, or 1 when Length is null, so switching 12 Pt to Px
                // gives 12 Px.
                if (_elementUnit.SelectedItem is C1LengthUnitType)
                {
                    var val = (int)_elementUnit.SelectedItem;
                    if (val != UnknownUnit)
                    {
                        this.Length = new C1Length(Length?.Value ?? 1, (C1LengthUnitType)val);
                    }
                }
            };
            _elementUnit.DropDownOpened += (s, e) =>
            {
                // Removes the -1 entry once the user opens the list, so only real units can be
                // picked.
                this.Units.Remove(UnknownUnit);
            };
            _elementUnit.ItemsSource = this.Units;
            // The unit box is hidden while the tool is disabled; Update keeps this in step
            // afterwards.
            _elementUnit.Visibility = IsEnabled ? Visibility.Visible : Visibility.Collapsed;

            // Runs again now that ItemsSource is set, so the unit selection is applied to the
            // filled list.
            this.OnLengthChanged();
        }

        /// <summary>
        /// Gets or sets the length value.
        /// </summary>
        public C1.WPF.RichTextBox.Documents.C1Length? Length
        {
            get { return (C1.WPF.RichTextBox.Documents.C1Length?)GetValue(LengthProperty); }
            set { SetValue(LengthProperty, value); }
        }

        private void OnLengthChanged()
        {
            if (_elementValue == null || _elementUnit == null) return;

            if (Length.HasValue)
            {
                // Auto lengths show as NaN and make the value box read-only further down.
                var v = Length.Value.IsAuto ? double.NaN : Length.Value.Value;
                // Clamping depends on the unit of the new length; e.g. 150 in Percent becomes
                // 100.
                if (C1LengthUnitType.Percent.Equals(Length.Value.UnitType) && v > 100)
                    v = 100;
                // Pt values are held within the numeric box's Minimum and Maximum, while Px values
                // are not clamped. Clamping only changes what is shown, because the write-back
                // below uses Length.Value unchanged.
                if (C1LengthUnitType.Pt.Equals(Length.Value.UnitType))
                {
                    if (v > _elementValue.Maximum)
                        v = _elementValue.Maximum;
                    if (v < _elementValue.Minimum)
                        v = _elementValue.Minimum;
                }

                _elementValue.Value = v;
                // The unit is set after the value.
                _elementUnit.SelectedItem = Length.Value.UnitType;
            }
            else
            {
                // With no length, the box is cleared and the -1 entry is added once and selected,
                // marking the unit as unknown.
                _elementValue.Value = double.NaN;
                if (!this.Units.Contains(UnknownUnit))
                    this.Units.Add(UnknownUnit);
                _elementUnit.SelectedItem = UnknownUnit;
            }

            _elementValue.IsReadOnly = Length?.IsAuto ?? false;
            // Hit testing follows the read-only state, so the box cannot be clicked into for an
            // auto length.
            _elementValue.IsHitTestVisible = !_elementValue.IsReadOnly;

            if (!_ignoreChange)
            {
                // A null Length is never written, and nothing is written when no editor is
                // attached.
                if (this.RichTextBox != null && this.Length.HasValue)
                {
                    // The write runs inside a DocumentHistoryGroup on the editor's
                    // DocumentHistory, which is disposed when the using block ends.
                    var history = new Documents.DocumentHistoryGroup(this.RichTextBox.DocumentHistory);
                    using (history)
                    {
                        SetValue(this.RichTextBox.Selection, Length.Value);
                    }
                }
            }
        }

        #region IUpdateableTool

        public void Update()
        {
            // The flag makes the assignment below only refresh the controls, without also writing
            // the value back to the selection.
            _ignoreChange = true;
            Length = GetValue(RichTextBox.Selection);
            _ignoreChange = false;

            // Every length tool uses the same CanInsertColumnsOrRows test for enablement.
            IsEnabled = EditExtensions.CanInsertColumnsOrRows(RichTextBox.Selection) && RichTextBox.IsEnabled && !RichTextBox.IsReadOnly;

            if (_elementUnit != null)
            {
                _elementUnit.Visibility = IsEnabled ? Visibility.Visible : Visibility.Collapsed;
            }
        }
        #endregion

        #region Abstract methods

        /// <summary>
        /// A null result clears the value box and selects the -1 unit entry; a non-null value
        /// passed to SetValue is applied to the given range.
        /// </summary>
        protected abstract C1.WPF.RichTextBox.Documents.C1Length? GetValue(C1TextRange range);
        protected abstract void SetValue(C1TextRange range, C1.WPF.RichTextBox.Documents.C1Length value);

        #endregion

        /// <summary>
        /// Gets a <see cref="C1RichTextBox"/> value.
        /// </summary>
        public C1RichTextBox RichTextBox => (C1RichTextBox)GetValue(RichTextBoxTool.RichTextBoxProperty);

        #region Public Event LengthChanged
        /// <summary>
        /// The event that is raised when the <see cref="Length"/> property value is changed.
        /// </summary>
        public event EventHandler<PropertyChangedEventArgs<C1.WPF.RichTextBox.Documents.C1Length?>> LengthChanged;
        #endregion Public Event LengthChanged

        /// <summary>
        /// Holds C1LengthUnitType values plus, while the length is unknown, the int -1 entry; it
        /// serves as the unit box's ItemsSource.
        /// </summary>
        protected Collection<object> Units { get; private set; }
        public DataTemplate HeaderTemplate
        {
            get { return (DataTemplate)GetValue(HeaderTemplateProperty); }
            set { SetValue(HeaderTemplateProperty, value); }
        }

        /// <summary>
        /// Set to true in OnApplyTemplate and back to false in Dispose.
        /// </summary>
        private bool IsUIInitialized { get; set; }
    }
}
