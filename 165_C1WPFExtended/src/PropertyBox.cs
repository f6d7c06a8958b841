/*
 * PropertyBox is a templated WPF control that shows one row of a C1PropertyGrid: a label with the
 * group's display name, a border that hosts an editor control, and an optional reset button.
 * Setting PropertyAttribute runs Refresh, which picks or creates an editor, attaches it either to
 * the attribute or to the whole PropertyGroup, and forwards its ValueChanged as this box's
 * ValueChanged. Label widths are shared across rows: each MeasureOverride can raise a
 * DesiredLabelWidth value stored on the ancestor grid, and each ArrangeOverride applies it unless
 * LabelWidth is set. OnApplyTemplate must find the required parts before Refresh or the width
 * handlers change anything, and visual states for the reset button, common and focus groups follow
 * the matching properties.
 */
using System;
using C1.WPF.Extended.PropertyGrid;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Linq;
using System.Linq.Expressions;
using System.Collections.Generic;
using C1.WPF.Extended.PropertyGrid.Tools;
using System.ComponentModel;
using System.Collections;
using System.Reflection;
using System.Globalization;

namespace C1.WPF.Extended
{
    /// <summary>Represents a single property in the <see cref="C1PropertyGrid"/>.</summary> 
    [TemplatePart(Name = PropertyBox.LabelElementName, Type = typeof(TextBlock))]
    [TemplatePart(Name = PropertyBox.RootElementName, Type = typeof(Grid))]
    [TemplatePart(Name = PropertyBox.ResetButtonElementName, Type = typeof(Button))]
    [TemplateVisualState(Name = "ResetButtonShown", GroupName = "ResetButtonStates")]
    [TemplateVisualState(Name = "ResetButtonHidden", GroupName = "ResetButtonStates")]
    [TemplateVisualState(Name = "MouseOver", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "Disabled", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "Normal", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "Focused", GroupName = "FocusStates")]
    [TemplateVisualState(Name = "Unfocused", GroupName = "FocusStates")]
    [StyleTypedProperty(Property = "LabelStyle", StyleTargetType = typeof(TextBlock))]
    [TemplatePart(Name = PropertyBox.EditorBorderElementName, Type = typeof(Border))]
    public class PropertyBox : Control
    {
        /// <summary>
        /// Template part names looked up in OnApplyTemplate; Label, EditorBorder and Root are
        /// required there, while ResetButton may be absent.
        /// </summary>
        internal const string LabelElementName = "Label";
        internal const string EditorBorderElementName = "EditorBorder";
        internal const string RootElementName = "Root";
        internal const string ResetButtonElementName = "ResetButton";

        /// <summary>
        /// Attached to the ancestor C1PropertyGrid rather than to each box, so every row reads and
        /// raises one shared label width; GetDesiredLabelWidth turns a null read into 0.
        /// </summary>
        internal static readonly DependencyProperty DesiredLabelWidthProperty =
            DependencyProperty.RegisterAttached("DesiredLabelWidth", typeof(double), typeof(PropertyBox), null);

        /// <summary>
        /// Cached peer, so the factory is asked only until it returns a non-null peer; while it
        /// returns null the base peer is handed back on each call.
        /// </summary>
        AutomationPeer _peer;
        /// <summary>
        /// Set by DetachEditor and cleared by AttachEditor; while it is true, Refresh returns at
        /// once and leaves the editor untouched.
        /// </summary>
        bool _isEditorDetached;

        /// <summary>
        /// Set at the start of OnApplyTemplate and cleared again if any required part is missing;
        /// DetachEditor and AttachEditor touch the editor only while it is true.
        /// </summary>
        internal bool _isLoaded;
        internal TextBlock _elementLabel;
        internal Border _elementEditorBorder;
        internal Grid _elementRoot;
        internal Button _elementResetButton;

        protected override AutomationPeer OnCreateAutomationPeer()
        {
            if (_peer == null)
                _peer = AutomationPeerFactory.CreateAutomationPeer(this, typeof(PropertyBox));
            if (_peer == null)
                return base.OnCreateAutomationPeer();
            else
                return _peer;
        }

        /// <summary>
        /// Returns 0 when nothing has been stored, which callers read as "no row has measured a
        /// label yet".
        /// </summary>
        internal static double GetDesiredLabelWidth(DependencyObject element)
        {
            var v = element.GetValue(DesiredLabelWidthProperty);
            if (v == null)
                return 0;
            return (double)v;
        }

        internal static void SetDesiredLabelWidth(DependencyObject element, double value)
        {
            element.SetValue(DesiredLabelWidthProperty, value);
        }

        /// <summary>
        /// Supplies DisplayName, Browsable, DefaultValue and the Properties list that a reset
        /// writes to; Refresh and ResetPropertyValue dereference it, so it must be set before the
        /// template is applied.
        /// </summary>
        internal PropertyGroup PropertyGroup { get; set; }

        /// Occurs when reset the property's value.
        public event PropertyBoxChangedEventHandler PropertyResetting;

        /// Occurs when reseted the property's value.
        public event PropertyBoxChangedEventHandler PropertyReset;

        /// A list of the available editors for this property-type.
        public List<ITypeEditorControl> AvailableEditors { get; internal set; }
      

        /// Occurs when the change value.
        public event PropertyChangedEventHandler ValueChanged;

        /// <summary>Gets or sets the enabled editor.</summary>
        public ITypeEditorControl CurrentEditor
        {
            get
            {
                // The current editor is whatever child of the editor border implements
                // ITypeEditorControl; before the template is applied it is null.
                return (_elementEditorBorder != null ? _elementEditorBorder.Child : null) as ITypeEditorControl;
            }
            set
            {
                // A non-null value that is not a UIElement is ignored, because only UIElements can
                // sit in the border.
                if (value == null || value is UIElement)
                {
                    // The old editor is detached and unsubscribed first so it stops raising
                    // ValueChanged through this box once replaced.
                    if (CurrentEditor != null)
                    {
                        CurrentEditor.Detach(PropertyAttribute);
                        CurrentEditor.ValueChanged -= OnValueChanged;
                    }
                    // Needs the template applied, since the editor border is dereferenced here
                    // with no null check.
                    _elementEditorBorder.Child = value as UIElement;
                    if (value != null)
                    {
                        // Multiple-object editors bind to the whole group so they see every
                        // selected object; all others bind to the single attribute.
                        if (value is ITypeMutipleEditorControl)
                        {
                            (value as ITypeMutipleEditorControl).Attach(PropertyGroup);
                        }
                        else
                            value.Attach(PropertyAttribute);
                        // Paired with the unsubscribe above, so each editor is subscribed exactly
                        // once while it is current.
                        value.ValueChanged += OnValueChanged;
                    }
                }
            }
        }
        /// <summary>Gets the TextBlock that displays this property's display name.</summary>
        public TextBlock Label { get { return _elementLabel; } }

        /// <summary>Gets the panel containing all property box components.</summary>
        public Grid Panel { get { return _elementRoot; } }

        /// <summary>Gets the reset button.</summary>
        public Button ResetButton { get { return _elementResetButton; } }

        internal double DesiredLabelWidth { get; set; }

        /// <summary>
        /// A click anywhere on the row gives it focus, which drives the Focused visual state;
        /// AvailableEditors starts empty, so Refresh falls back to StringEditor until editors are
        /// added.
        /// </summary>
        private void SetCustomDefaultValues()
        {
            MouseLeftButtonDown += (s, e) =>
            {
                Focus();
            };
            AvailableEditors = new List<ITypeEditorControl>();
      
        }

        /// <summary>
        /// Applies the grid-computed width only when no explicit LabelWidth is set:
        /// CurrentLabelWidth 120 with LabelWidth 0 gives a 120-wide label, while LabelWidth 80
        /// keeps 80.
        /// </summary>
        void OnCurrentLabelWidthChanged(double value)
        {
            if (CurrentLabelWidth > 0 && LabelWidth <= 0)
            {
                AdjustLabelWidth(CurrentLabelWidth);
            }
        }

        /// <summary>
        /// Widths of 0 or less and unchanged widths are ignored; otherwise column 0 of the root
        /// grid switches to Auto so it sizes to the label's fixed width, and the root grid must
        /// exist whenever the label does.
        /// </summary>
        internal void AdjustLabelWidth(double width)
        {
            if (_elementLabel != null)
            {
                if (width > 0 && _elementLabel.Width != width)
                {
                    if (_elementRoot.ColumnDefinitions != null && _elementRoot.ColumnDefinitions.Count > 0)
                        _elementRoot.ColumnDefinitions[0].Width = GridLength.Auto;
                    _elementLabel.Width = width;
                }
            }
        }

        /// <summary>
        /// A LabelWidth of 0 reaches AdjustLabelWidth and is ignored there, leaving the width to
        /// the shared value applied during arrange.
        /// </summary>
        void OnLabelWidthChanged(double value)
        {
            AdjustLabelWidth(LabelWidth);
        }

        /// <summary>
        /// Same pattern as the label but for column 1: an EditorWidth above 0 sets Auto on that
        /// column and fixes the border width, while 0 or less changes nothing.
        /// </summary>
        void OnEditorWidthChanged(double value)
        {
            if (_elementEditorBorder != null && EditorWidth > 0)
            {
                if (_elementRoot.ColumnDefinitions != null && _elementRoot.ColumnDefinitions.Count > 1)
                    _elementRoot.ColumnDefinitions[1].Width = GridLength.Auto;
                _elementEditorBorder.Width = EditorWidth;
            }
        }

        /// <summary>
        /// Any new attribute rebuilds the editor; the handler reads the current PropertyAttribute,
        /// not the argument passed in.
        /// </summary>
        void OnPropertyAttributeChanged(PropertyAttribute value)
        {
            Refresh(true);
        }

        /// <summary>
        /// Runs once the template parts are found, because width and attribute callbacks that fired
        /// earlier had no parts to act on.
        /// </summary>
        void OnAfterApplyTemplate()
        {
            if (LabelStyle != null)
            {
                // A LabelStyle aimed at any type other than TextBlock throws instead of being
                // applied.
                if (LabelStyle.TargetType == typeof(TextBlock))
                    Label.Style = LabelStyle;
                else
                    throw new InvalidOperationException("TargetType for LabeStyle must be of type TextBlock");
            }
            if (_elementLabel != null)
            {
                // Binds the label's MinWidth and MaxWidth to this box's properties, so later
                // changes to MinLabelWidth or MaxLabelWidth flow to the label.
                _elementLabel.SetBinding(FrameworkElement.MinWidthProperty, this, pb => pb.MinLabelWidth);
                _elementLabel.SetBinding(FrameworkElement.MaxWidthProperty, this, pb => pb.MaxLabelWidth);
            }
            if (_elementEditorBorder != null)
            {
                _elementEditorBorder.SetBinding(FrameworkElement.MinWidthProperty, this, pb => pb.MinEditorWidth);
                _elementEditorBorder.SetBinding(FrameworkElement.MaxWidthProperty, this, pb => pb.MaxEditorWidth);
            }

            // Replays the editor and label width handlers and builds the editor, since values set
            // before the template existed had nothing to act on.
            OnEditorWidthChanged(0);
            OnLabelWidthChanged(0);
            Refresh(true);
        }


        /// <summary>
        /// The button raises PropertyResetting before any value is written and PropertyReset
        /// afterwards, so handlers see the old and the new values respectively.
        /// </summary>
        void InitializeResetButtonPart()
        {
            _elementResetButton.Click += (s, e) =>
                {
                    OnPropertyResetting();
                    ResetPropertyValue(true);
                    OnPropertyReset();
                };
        }

        /// <summary>
        /// Writes PropertyGroup.DefaultValue to every property in the group and does nothing when
        /// that default is null. When force is false, only properties whose current value is null,
        /// or whose getter cannot be read, are written; for example, with two selected objects
        /// where only one holds null, only that one changes. Conversion or write failures are
        /// swallowed one property at a time, so the remaining objects are still processed.
        /// </summary>
        void ResetPropertyValue(bool force)
        {
            if (PropertyGroup.DefaultValue != null)
            {
                var value = false;
                for (var i = 0; i < PropertyGroup.Properties.Count; i++)
                {
                    var property = PropertyGroup.Properties[i];
                    var hasValue = false;
                    // A property that cannot be read counts as having no value, so even a
                    // non-forced reset writes it.
                    if (property.PropertyInfo.CanRead)
                        hasValue = property.PropertyInfo.GetValue(property.SelectedObject, null) != null;

                    if (force || !hasValue)
                    {
                        try
                        {
                            // Nullable types are unwrapped first, so an int? property converts the
                            // default as an int.
                            var type = property.PropertyInfo.PropertyType.GetNonNullableType();
                            var defaultValue = ConvertDefaultValue(PropertyGroup.DefaultValue, type);
                            if (property.PropertyInfo.CanWrite)
                                property.PropertyInfo.SetValue(property.SelectedObject, defaultValue, null);
                            // Marks that at least one conversion succeeded for the group, which is
                            // what allows the editor to be re-attached below.
                            value = true;
                        }
                        catch { }
                    }
                }
                // Only when the selected object does not implement INotifyPropertyChanged is the
                // current editor detached and attached again after the writes; objects that do
                // implement it are left alone.
                if (value && !(this.PropertyAttribute.SelectedObject is INotifyPropertyChanged) && (CurrentEditor != null))
                {
                    CurrentEditor.Detach(PropertyAttribute);
                    if (CurrentEditor is ITypeMutipleEditorControl)
                    {
                        (CurrentEditor as ITypeMutipleEditorControl).Attach(PropertyGroup);
                    }
                    else
                        CurrentEditor.Attach(PropertyAttribute);
                }
            }
        }

        /// <summary>
        /// Conversion order: null stays null, an already assignable value is returned unchanged,
        /// then the special target types are tried, and Convert.ChangeType handles the rest. For
        /// example, the string "true" becomes true for a bool target. Exceptions are not caught
        /// here, so they reach the caller's catch in ResetPropertyValue.
        /// </summary>
        object ConvertDefaultValue(object value, Type targetType)
        {
            if (value == null) return null;
            if (targetType.IsAssignableFrom(value.GetType())) return value;
            if (targetType == typeof(bool))
                return Convert.ToBoolean(value);
            // The text is read as a web color and wrapped in a new SolidColorBrush.
            if (targetType == typeof(Brush))
                return new SolidColorBrush(WebColor.ToColor(value.ToString()));
            if (targetType == typeof(Color))
                return WebColor.ToColor(value.ToString());
            // Matches a palette by theme name and yields null when none matches.
            if (targetType == typeof(ColorPalette))
                return FindPalette(value.ToString());
            // Parsing ignores case, so "center" matches a member named Center.
            if (targetType.IsEnum)
                return Enum.Parse(targetType, value.ToString(), true);
            // The text is turned into an absolute URI and loaded as a bitmap.
            if (targetType == typeof(ImageSource))
                return new BitmapImage(value.ToString().GetAbsoluteUri());
            // A null format provider means the current culture is used, so whether "1.5" parses as
            // one and a half depends on the culture's decimal separator.
            if (TypeEx.IsNumeric(targetType))
                return Convert.ChangeType(value, targetType, null);
            if (targetType == typeof(Uri))
            {
                return value.ToString().GetAbsoluteUri();
            }
            return Convert.ChangeType(value, targetType, null);
        }

        ColorPalette FindPalette(string paletteName)
        {   
            // Walks every Office2007ColorTheme value and returns the first palette whose ThemeName
            // equals the name exactly, case included.
            foreach (var theme in TypeEx.GetEnumValues<Office2007ColorTheme>(typeof(Office2007ColorTheme)))
            {
                ColorPalette pallete = ColorPalette.GetColorPalette(theme);
                if (pallete.ThemeName.Equals(paletteName))
                {
                    return pallete;
                }
            }
            return null;
        }

        void OnPropertyResetting()
        {
            // Both reset events carry this box in their arguments, so handlers can reach its
            // PropertyAttribute and editor.
            if (PropertyResetting != null)
                PropertyResetting(this, new PropertyBoxChangedEventArgs(this));
        }

        void OnPropertyReset()
        {
            if (PropertyReset != null)
                PropertyReset(this, new PropertyBoxChangedEventArgs(this));
        }

        /// <summary>
        /// Returns early until the label and editor border parts exist and while the editor is
        /// detached. It collapses the row when the group is not browsable. With createEditor, an
        /// editor declared on the attribute wins; otherwise the current editor, or the first
        /// available editor that supports the attribute, is asked to Create a new instance. It then
        /// fills null values with the default and sets whether the editor is enabled.
        /// </summary>
        void Refresh(bool createEditor)
        {
            if (_elementLabel == null || _elementEditorBorder == null)
                return;

            if (_isEditorDetached)
                return;

            Visibility = PropertyGroup.Browsable ? Visibility.Visible : Visibility.Collapsed;

            _elementLabel.Text = PropertyGroup.DisplayName;
            if (createEditor)
            {
                if (PropertyAttribute.Editor != null)
                {
                    var editor = PropertyAttribute.Editor.Create();
                    // The instance returned by Create receives the Interval and Increment from the
                    // attribute's numeric editor.
                    if ((PropertyAttribute.Editor is NumericEditor) && (editor is NumericEditor))
                    {
                        ((NumericEditor)editor).Interval = ((NumericEditor)PropertyAttribute.Editor).Interval;
                        ((NumericEditor)editor).Increment = ((NumericEditor)PropertyAttribute.Editor).Increment;
                    }
                    CurrentEditor = editor;
                }
                else
                {
                    var editor = CurrentEditor ?? AvailableEditors.FirstOrDefault((ITypeEditorControl ed) => ed.Supports(PropertyAttribute));
                    // With no declared editor, no current editor and no supporting entry in
                    // AvailableEditors, the row falls back to a new StringEditor.
                    CurrentEditor = editor != null ? editor.Create() : new StringEditor();
                }
            }
            // Not forced, so existing values are kept and only null ones receive the group
            // default.
            ResetPropertyValue(false);
            // The editor is enabled only when the attribute is not ReadOnly and the property
            // either has a public setter (GetSetMethod without arguments returns public accessors
            // only) or holds an IList that can be edited in place.
            if (CurrentEditor is Control)
                ((Control)CurrentEditor).IsEnabled = !PropertyAttribute.ReadOnly &&
                    ((PropertyAttribute.PropertyInfo.CanWrite && PropertyAttribute.PropertyInfo.GetSetMethod() != null)
                    || IsCollection(PropertyAttribute));
        }

        /// <summary>
        /// Reads the current value and reports whether it is an IList, which arrays also satisfy;
        /// any exception thrown by the getter is treated as "not a collection".
        /// </summary>
        private bool IsCollection(PropertyAttribute property)
        {
            try
            {
                var value = PropertyAttribute.PropertyInfo.GetValue(PropertyAttribute.SelectedObject, null);
                return (value is IList);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>This event is called when the value has been changed.</summary>
        /// <param name="sender">Identifies the sender of this event.</param>
        /// <param name="args">Identifies the <see cref="PropertyChangedEventArgs"/> that was returned by the sender of this event.</param>
        void OnValueChanged(object sender, PropertyChangedEventArgs args)
        {
            // Raised again with this box as sender, so listeners see the row rather than the
            // editor.
            if (ValueChanged != null)
                ValueChanged(this, args);
        }

        internal void DetachEditor()
        {
            // Marks the box detached so Refresh stops acting; when the template is loaded it also
            // detaches the current editor, which must then be non-null.
            _isEditorDetached = true;
            if (_isLoaded)
                CurrentEditor.Detach(PropertyAttribute);
        }

        internal void AttachEditor()
        {
            // Clears the detached flag, refreshes without recreating the editor so null values and
            // the enabled state are brought up to date, then attaches the same editor again to the
            // group or the attribute.
            _isEditorDetached = false;
            if (_isLoaded)
            {
                Refresh(false);
                if (CurrentEditor is ITypeMutipleEditorControl)
                {
                    (CurrentEditor as ITypeMutipleEditorControl).Attach(PropertyGroup);
                }
                else
                    CurrentEditor.Attach(PropertyAttribute);
            }
        }

        /// <summary>Resets the property value.</summary>
        public void ResetValue()
        {
            // A forced reset like the reset button's, but without raising PropertyResetting or
            // PropertyReset.
            ResetPropertyValue(true);
        }

        /// <summary>
        /// Measures the label with unlimited space to get its natural width, then raises the grid's
        /// shared width if this label needs more; the shared value only grows here. Example: shared
        /// width 100, margins 4 and 4, label desired width 120; since 120 &gt; 108, the shared
        /// width becomes 112. Outside a C1PropertyGrid nothing is recorded, and inside one the
        /// label part must exist.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            var propertyGrid = this.GetAllParents().FirstOrDefault(e => e is C1PropertyGrid) as C1PropertyGrid;
            if (propertyGrid != null)
            {
                _elementLabel.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                var currentWidth = GetDesiredLabelWidth(propertyGrid);
                var marginWidth = _elementLabel.Margin.Left + _elementLabel.Margin.Right;
                if (_elementLabel.DesiredSize.Width > currentWidth + marginWidth)
                {
                    SetDesiredLabelWidth(propertyGrid, _elementLabel.DesiredSize.Width - marginWidth);
                }
            }
            return base.MeasureOverride(availableSize);
        }

        /// <summary>
        /// Apply the shared label width found during measure. This runs in arrange so that every
        /// row has already had a chance to raise the width first. A width of 0 or no parent grid
        /// leaves the label untouched, as does an explicit LabelWidth (above 0).
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize)
        {
            if (LabelWidth <= 0)
            {
                var propertyGrid = this.GetAllParents().FirstOrDefault(e => e is C1PropertyGrid) as C1PropertyGrid;
                var currentWidth = propertyGrid != null ? GetDesiredLabelWidth(propertyGrid) : 0;
                if (propertyGrid != null && currentWidth > 0)
                    AdjustLabelWidth(currentWidth);
            }
            return base.ArrangeOverride(finalSize);
        }

        /// <summary>Change the to-state of the ResetButton and trigger it to play.</summary>
        /// <param name="useTransitions">
        /// <b>true</b> to use a transition when transitioning to the new state; otherwise, <b>false</b>.
        /// </param>
        protected void ChangeVisualStateResetButton(bool useTransitions)
        {
            // Exactly one state of the ResetButtonStates group is entered, matching
            // ShowResetButton.
            if (ShowResetButton)
                VisualStateHelper.GoToState(this, "ResetButtonShown", useTransitions);

            if (!ShowResetButton)
                VisualStateHelper.GoToState(this, "ResetButtonHidden", useTransitions);

        }
        protected void ChangeVisualStateCommon(bool useTransitions)
        {
            // When enabled, MouseOver is entered first and then replaced by Normal unless the
            // pointer is over the row or ForceMouseOver is set. Example: enabled, pointer
            // elsewhere, not forced ends in Normal; the same row with ForceMouseOver ends in
            // MouseOver. When disabled, only Disabled is entered.
            if (IsEnabled)
                VisualStateHelper.GoToState(this, "MouseOver", useTransitions);

            if (!IsEnabled)
                VisualStateHelper.GoToState(this, "Disabled", useTransitions);

            if (IsEnabled && !IsMouseOver && !ForceMouseOver)
                VisualStateHelper.GoToState(this, "Normal", useTransitions);
        }

        protected void ChangeVisualStateFocus(bool useTransitions)
        {
            // Uses this control's own IsFocused property, which the GotFocus and LostFocus
            // handlers keep up to date; because those routed events bubble, focus inside the
            // editor also counts.
            if (IsFocused)
                VisualStateHelper.GoToState(this, "Focused", useTransitions);

            if (!IsFocused)
                VisualStateHelper.GoToState(this, "Unfocused", useTransitions);
        }

        /// <summary>Gets or sets PropertyAttribute.</summary>        
        public PropertyAttribute PropertyAttribute
        {
            get { return (PropertyAttribute)GetValue(PropertyAttributeProperty); }
            set { SetValue(PropertyAttributeProperty, value); }
        }

        /// Identifies the <see cref="PropertyAttribute"/> dependency property.
        public static readonly DependencyProperty PropertyAttributeProperty =
            DependencyProperty.Register("PropertyAttribute", typeof(PropertyAttribute), typeof(PropertyBox), new PropertyMetadata(new PropertyChangedCallback(OnPropertyAttributePropertyChanged)));

        /// <summary>
        /// Every PropertyAttribute change, including one to null, goes to Refresh(true), which
        /// rebuilds the editor once the template is present.
        /// </summary>
        static void OnPropertyAttributePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PropertyBox p = d as PropertyBox;
            PropertyAttribute ow = (PropertyAttribute)e.OldValue;
            p.OnPropertyAttributeChanged(ow);
        }

        /// <summary>Gets or sets the width of label.</summary> 
        public double LabelWidth
        {
            get { return (double)GetValue(LabelWidthProperty); }
            set { SetValue(LabelWidthProperty, value); }
        }

        /// Identifies the <see cref="LabelWidth"/> dependency property.
        public static readonly DependencyProperty LabelWidthProperty =
            DependencyProperty.Register("LabelWidth", typeof(double), typeof(PropertyBox),
                new PropertyMetadata(new PropertyChangedCallback(OnLabelWidthPropertyChanged)));

        static void OnLabelWidthPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PropertyBox p = d as PropertyBox;
            var ow = (double)e.OldValue;
            p.OnLabelWidthChanged(ow);
        }

        /// <summary>Gets or sets the width of editor.</summary> 
        public double EditorWidth
        {
            get { return (double)GetValue(EditorWidthProperty); }
            set { SetValue(EditorWidthProperty, value); }
        }

        /// Identifies the <see cref="EditorWidth"/> dependency property.
        public static readonly DependencyProperty EditorWidthProperty =
            DependencyProperty.Register("EditorWidth", typeof(double), typeof(PropertyBox),
                new PropertyMetadata(new PropertyChangedCallback(OnEditorWidthPropertyChanged)));

        static void OnEditorWidthPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PropertyBox p = d as PropertyBox;
            var ow = (double)e.OldValue;
            p.OnEditorWidthChanged(ow);
        }

        /// <summary>Gets or sets the style of label.</summary> 
        public Style LabelStyle
        {
            get { return (Style)GetValue(LabelStyleProperty); }
            set { SetValue(LabelStyleProperty, value); }
        }

        /// Identifies the <see cref="LabelStyle"/> dependency property.
        public static readonly DependencyProperty LabelStyleProperty =
            DependencyProperty.Register("LabelStyle", typeof(Style), typeof(PropertyBox), null);

        /// <summary>Gets or sets a value indicating whether the reset button is displayed. </summary> 
        public bool ShowResetButton
        {
            get { return (bool)GetValue(ShowResetButtonProperty); }
            set { SetValue(ShowResetButtonProperty, value); }
        }

        /// Identifies the <see cref="ShowResetButton"/> dependency property.
        public static readonly DependencyProperty ShowResetButtonProperty =
            DependencyProperty.Register("ShowResetButton", typeof(bool), typeof(PropertyBox),
                new PropertyMetadata(false, new PropertyChangedCallback(OnShowResetButtonPropertyChanged)));

        /// <summary>
        /// Reset button state changes are animated here; the Loaded handler and OnApplyTemplate set
        /// the first state without transitions.
        /// </summary>
        static void OnShowResetButtonPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var p = d as PropertyBox;
            p.ChangeVisualStateResetButton(true);
        }

        /// <summary>Gets or sets the current width of label.</summary>    
        internal double CurrentLabelWidth
        {
            get { return (double)GetValue(CurrentLabelWidthProperty); }
            set { SetValue(CurrentLabelWidthProperty, value); }
        }

        /// Identifies the <see cref="CurrentLabelWidth"/> dependency property.
        internal static readonly DependencyProperty CurrentLabelWidthProperty =
            DependencyProperty.Register("CurrentLabelWidth", typeof(double), typeof(PropertyBox),
            new PropertyMetadata(new PropertyChangedCallback(OnCurrentLabelWidthPropertyChanged)));

        /// <summary>
        /// CurrentLabelWidth is applied only while LabelWidth is 0 or less; see
        /// OnCurrentLabelWidthChanged.
        /// </summary>
        static void OnCurrentLabelWidthPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PropertyBox p = d as PropertyBox;
            var ow = (double)e.OldValue;
            p.OnCurrentLabelWidthChanged(ow);
        }

        /// <summary>Gets or sets the minimum width of the property label.</summary>
        public double MinLabelWidth
        {
            // Registered without metadata, so it starts at 0 and sets no minimum until changed; it
            // reaches the label through the binding made in OnAfterApplyTemplate.
            get { return (double)GetValue(MinLabelWidthProperty); }
            set { SetValue(MinLabelWidthProperty, value); }
        }

        /// Identifies the <see cref="MinLabelWidth"/> dependency property.
        public static readonly DependencyProperty MinLabelWidthProperty =
            DependencyProperty.Register("MinLabelWidth", typeof(double), typeof(PropertyBox),
                null);

        /// <summary>Gets or sets the minimum width of the property editor.</summary>
        public double MinEditorWidth
        {
            get { return (double)GetValue(MinEditorWidthProperty); }
            set { SetValue(MinEditorWidthProperty, value); }
        }

        /// Identifies the <see cref="MinEditorWidth"/> dependency property.
        public static readonly DependencyProperty MinEditorWidthProperty =
            DependencyProperty.Register("MinEditorWidth", typeof(double), typeof(PropertyBox), null);

        /// <summary>Gets or sets the maximum width of the property label.</summary>
        public double MaxLabelWidth
        {
            // Defaults to positive infinity, which leaves the label uncapped until a smaller value
            // is set.
            get { return (double)GetValue(MaxLabelWidthProperty); }
            set { SetValue(MaxLabelWidthProperty, value); }
        }

        /// Identifies the <see cref="MaxLabelWidth"/> dependency property.
        public static readonly DependencyProperty MaxLabelWidthProperty =
            DependencyProperty.Register("MaxLabelWidth", typeof(double), typeof(PropertyBox),
                new PropertyMetadata(double.PositiveInfinity));

        /// <summary>Gets or sets the maximum width of the property editor.</summary>
        public double MaxEditorWidth
        {
            // Defaults to positive infinity, so the editor border has no maximum width until one
            // is set.
            get { return (double)GetValue(MaxEditorWidthProperty); }
            set { SetValue(MaxEditorWidthProperty, value); }
        }

        /// Identifies the <see cref="MaxEditorWidth"/> dependency property.
        public static readonly DependencyProperty MaxEditorWidthProperty =
            DependencyProperty.Register("MaxEditorWidth", typeof(double), typeof(PropertyBox), 
                new PropertyMetadata(double.PositiveInfinity));

        /// <summary>
        /// Gets or sets a value indicating whether focus cues should be hidden or displayed.
        /// </summary>
        public Visibility FocusCuesVisibility
        {
            get { return (Visibility)GetValue(FocusCuesVisibilityProperty); }
            set { SetValue(FocusCuesVisibilityProperty, value); }
        }

        /// Identifies the <see cref="FocusCuesVisibility"/> dependency property.
        public static readonly DependencyProperty FocusCuesVisibilityProperty =
            DependencyProperty.Register("FocusCuesVisibility", typeof(Visibility), typeof(PropertyBox),
                new PropertyMetadata(Visibility.Visible));

        /// <summary>Gets or sets a value indicating whether disabled cues should be hidden or displayed.</summary>
        public Visibility DisabledCuesVisibility
        {
            get { return (Visibility)GetValue(DisabledCuesVisibilityProperty); }
            set { SetValue(DisabledCuesVisibilityProperty, value); }
        }

        /// Identifies the <see cref="DisabledCuesVisibility"/> dependency property.
        public static readonly DependencyProperty DisabledCuesVisibilityProperty =
            DependencyProperty.Register("DisabledCuesVisibility", typeof(Visibility), typeof(PropertyBox),
                new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// Gates the IsMouseOverChanged event; it starts true, and the visual state is updated
        /// whatever its value.
        /// </summary>
        bool _throwIsMouseOverChanged = true;

        /// Occurs when the <see cref="IsMouseOver"/> property is changed.
        public new event EventHandler<PropertyChangedEventArgs<bool>> IsMouseOverChanged;

        /// <summary>
        /// Reached from OnPropertyChanged, because the inherited IsMouseOver property has no change
        /// callback of its own here; it raises IsMouseOverChanged with the old and new values, then
        /// updates the common visual state.
        /// </summary>
        static void OnIsMouseOverPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PropertyBox p = d as PropertyBox;
            if (p.IsMouseOverChanged != null && p._throwIsMouseOverChanged)
                p.IsMouseOverChanged(p, new PropertyChangedEventArgs<bool>()
                {
                    OldValue = (bool)e.OldValue,
                    NewValue = (bool)e.NewValue
                });
            p.ChangeVisualStateCommon(true);
        }

        /// <summary>
        /// When true, keeps the MouseOver state even while the pointer is elsewhere; see
        /// ChangeVisualStateCommon.
        /// </summary>
        internal bool ForceMouseOver
        {
            get { return (bool)GetValue(ForceMouseOverProperty); }
            set { SetValue(ForceMouseOverProperty, value); }
        }
        internal static readonly DependencyProperty ForceMouseOverProperty =
            DependencyProperty.Register("ForceMouseOver", typeof(bool), typeof(PropertyBox),
                new PropertyMetadata(new PropertyChangedCallback(OnForceMouseOverPropertyChanged)));

        static void OnForceMouseOverPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PropertyBox p = d as PropertyBox;
            p.ChangeVisualStateCommon(true);
        }

        /// Gets a value indicating whether the property has logical focus.     
        public bool IsFocused
        {
            // Hides the inherited IsFocused; this version is set by the GotFocus and LostFocus
            // handlers and drives the Focused and Unfocused states.
            get { return (bool)GetValue(IsFocusedProperty); }
            internal set { SetValue(IsFocusedProperty, value); }
        }

        /// Identifies the <see cref="IsFocused"/> dependency property.
        public static readonly DependencyProperty IsFocusedProperty =
            DependencyProperty.Register("IsFocused", typeof(bool), typeof(PropertyBox),
                new PropertyMetadata(new PropertyChangedCallback(OnIsFocusedPropertyChanged)));

        static void OnIsFocusedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PropertyBox p = d as PropertyBox;
            p.ChangeVisualStateFocus(true);
        }

        void C1Control_LostFocus(object sender, RoutedEventArgs e)
        {
            // Clearing the flag triggers OnIsFocusedPropertyChanged, which moves the row to
            // Unfocused.
            IsFocused = false;
        }

        void C1Control_GotFocus(object sender, RoutedEventArgs e)
        {
            IsFocused = true;
        }

        /// Initializes a new instance of the <see cref="PropertyBox"/> class.
        public PropertyBox()
        {
            // The style key lets WPF find this control's default template. On Loaded, the three
            // state groups are set without transitions so the first appearance does not animate.
            DefaultStyleKey = typeof(PropertyBox);
            Loaded += (s, e) =>
                {
                    ChangeVisualStateResetButton(false);
                    ChangeVisualStateCommon(false);
                    ChangeVisualStateFocus(false);
                };
            // Enabling or disabling the row re-evaluates the Normal, MouseOver and Disabled
            // states.
            IsEnabledChanged += (s, a) =>
                {
                    ChangeVisualStateCommon(true);
                };
            GotFocus += C1Control_GotFocus;
            LostFocus += C1Control_LostFocus;
            SetCustomDefaultValues();
        }

        /// <summary>
        /// Invoked whenever application code or internal processes (such as a rebuilding layout pass) call
        /// ApplyTemplate. In simplest terms, this means the method is called just before a UI element
        /// displays in an application.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // Error messages from each part lookup build up in errors. If any appear, _isLoaded is
            // cleared again and, with no template or in design mode, the method returns quietly;
            // otherwise it throws with the details. On success, states are set without transitions
            // and OnAfterApplyTemplate applies widths and builds the editor.
            var errors = string.Empty;
            base.OnApplyTemplate();
            _isLoaded = true;

            _elementLabel = GetTemplateChild<TextBlock>(LabelElementName, true, ref errors);

            _elementEditorBorder = GetTemplateChild<Border>(EditorBorderElementName, true, ref errors);

            _elementRoot = GetTemplateChild<Grid>(RootElementName, true, ref errors);

            // The reset button is optional, so its click handler is wired only when the part is
            // present.
            _elementResetButton = GetTemplateChild<Button>(ResetButtonElementName, false, ref errors);

            if (_elementResetButton != null)
                InitializeResetButtonPart();

            if (!String.IsNullOrEmpty(errors))
            {
                _isLoaded = false;
                if (Template == null)
                    return;
                if (PlatformIndependent.IsInDesignMode(this))
                    return;
                throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.InvariantCulture,
                    "Template cannot be applied to PropertyBox.\nDetails: {0}", errors));
            }
            else
            {
                ChangeVisualStateResetButton(false);
                ChangeVisualStateCommon(false);
                ChangeVisualStateFocus(false);
                OnAfterApplyTemplate();
            }
        }

        /// <summary>
        /// Typed template lookup: ApplyTemplateHelper records problems in errors, and a child of
        /// the wrong type comes back as null.
        /// </summary>
        T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            var child = GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
            return child as T;
        }

        /// <summary>
        /// Looks the named entry up in the given element's Resources and checks it the same way as
        /// template parts, recording problems in errors.
        /// </summary>
        static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
        {
            var resource = root.Resources[resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resource, required, ref errors);
            return resource as T;
        }

        /// <summary>
        /// Storyboard form of the resource lookup above.
        /// </summary>
        static System.Windows.Media.Animation.Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
        {
            return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // IsMouseOver changes are caught here and passed to the static handler, which raises
            // IsMouseOverChanged and updates visual state.
            if (e.Property == UIElement.IsMouseOverProperty)
                OnIsMouseOverPropertyChanged(this, e);
        }
    }
}
