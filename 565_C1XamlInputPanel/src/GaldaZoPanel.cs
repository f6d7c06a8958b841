/*
 * A templated input-form control that shows one data item at a time, lets the user add, delete,
 * commit or cancel it, and reports DataAnnotations validation errors. Items flow from ItemsSource
 * into a lazily created C1ViewModel, whose current item is copied into the private
 * InternalCurrentItem property; the template's presenter is bound to that property, and it keeps
 * the public CurrentItem in step. Four class-level commands and the Insert, Delete, Enter and
 * Escape keys both reach AddNewItem, DeleteCurrentItem, CommitCurrentItem and CancelCurrentItem.
 * CanAdd, CanDelete, CanCommit and CanCancel gate those methods by reading the shared _show flags.
 * Template parts are looked up in OnApplyTemplate, and bindings are wired only after every
 * required part was found.
 */
namespace C1.Xaml.InputPanel
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using System.Linq;
    using Windows.UI.Text;
    using Windows.UI.Xaml;
    using Windows.UI.Xaml.Automation.Peers;
    using Windows.UI.Xaml.Controls;
    using Windows.UI.Xaml.Data;
    using Windows.UI.Xaml.Input;
    using Windows.UI.Xaml.Media;
    using Connection;

    /// <summary>
    /// Represents an <see cref="GaldaZoPanel"/> control that contains HTML Form-like elements in GaldaZo controls that can be used to collect users input information.
    /// </summary>
    [TemplatePart(Name = PresenterElementName, Type = typeof(GaldaZoPanelPresenter))]
    [TemplatePart(Name = ValidationElementName, Type = typeof(GaldaZoPanelValidationSummary))]
    [TemplatePart(Name = DataPagerElementName, Type = typeof(C1DataPager))]
    [TemplatePart(Name = InputPanelGridElementName, Type = typeof(Grid))]
    [TemplatePart(Name = ItemsScrollViewerElementName, Type = typeof(ScrollViewer))]
    [TemplateVisualState(Name = "ActionButtonsHidden", GroupName = "ReadOnlyStates")]
    [TemplateVisualState(Name = "ActionButtonsShown", GroupName = "ReadOnlyStates")]
    [TemplateVisualState(Name = "NavigationHidden", GroupName = "NavigationVisibilityStates")]
    [TemplateVisualState(Name = "NavigationShown", GroupName = "NavigationVisibilityStates")]
    [TemplateVisualState(Name = "AddButtonShown", GroupName = "AddButtonVisibilityStates")]
    [TemplateVisualState(Name = "AddButtonHidden", GroupName = "AddButtonVisibilityStates")]
    [TemplateVisualState(Name = "DeleteButtonShown", GroupName = "DeleteButtonVisibilityStates")]
    [TemplateVisualState(Name = "DeleteButtonHidden", GroupName = "DeleteButtonVisibilityStates")]
    [TemplateVisualState(Name = "AddButtonNormal", GroupName = "AddButtonEnableStateStates")]
    [TemplateVisualState(Name = "AddButtonDisable", GroupName = "AddButtonEnableStateStates")]
    [TemplateVisualState(Name = "DeleteButtonNormal", GroupName = "DeleteButtonEnableStateStates")]
    [TemplateVisualState(Name = "DeleteButtonDisable", GroupName = "DeleteButtonEnableStateStates")]
    public partial class GaldaZoPanel : Control
    {
        // Set to true at the start of OnApplyTemplate and set back to false when the template
        // check reports any error, so it stays true only while a template with its required parts
        // is in place.
        internal bool _isLoaded;
        // Required part. It receives the property bindings made in SetBindings, and its
        // GeneratingInput event is forwarded to this control's own GeneratingInput event.
        internal GaldaZoPanelPresenter _elementPresenter;
        // Each name constant must match both the x:Name used in the control template and the
        // TemplatePart attribute above, because OnApplyTemplate looks the parts up by these
        // strings.
        internal const string PresenterElementName = "Presenter";
        // Required part. The ValidationErrors setter pushes each changed error list into this
        // summary.
        internal GaldaZoPanelValidationSummary _elementValidation;
        internal const string ValidationElementName = "Validation";
        // Required part. Its index events drive the view model's position. Key presses that
        // nothing else handled are passed to it. InitializeDataPager and ResetButtons switch its
        // IsEnabled on and off.
        internal C1DataPager _elementDataPager;
        internal const string DataPagerElementName = "DataPager";
        // Optional part, fetched with required set to false. In this code it is only stored.
        internal Grid _elementInputPanelGrid;
        internal const string InputPanelGridElementName = "InputPanelGrid";
        // Optional part, fetched with required set to false. In this code it is only stored.
        internal ScrollViewer _elementItemsScrollViewer;
        internal const string ItemsScrollViewerElementName = "ItemsScrollViewer";

        /// <summary>
        /// Identifies the <see cref="GaldaZoPanel.Header"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.Register("Header", typeof(object), typeof(GaldaZoPanel), null);

        /// <summary>
        /// Gets or sets an object that describes the header of a control.
        /// </summary>
        public object Header
        {
            get
            {
                return (object)GetValue(GaldaZoPanel.HeaderProperty);
            }
            set
            {
                SetValue(GaldaZoPanel.HeaderProperty, value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="GaldaZoPanel.AutoCommit"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AutoCommitProperty =
            DependencyProperty.Register("AutoCommit", typeof(bool), typeof(GaldaZoPanel), new PropertyMetadata(true, new PropertyChangedCallback(OnAutoCommitPropertyChanged)));

        /// <summary>
        /// Gets or sets a value indicating whether data are committed immediately or not.
        /// </summary>
        public bool AutoCommit
        {
            get
            {
                // The default is true, set in the registration metadata. SetCustomDefaultValues
                // copies that default into the view model, because a change callback does not run
                // for a default value.
                return (bool)GetValue(GaldaZoPanel.AutoCommitProperty);
            }
            set
            {
                SetValue(GaldaZoPanel.AutoCommitProperty, value);
            }
        }

        // Static change callback for AutoCommit. It casts the sender to this type and hands the
        // old value to the instance handler, which re-reads the new value from the property
        // itself.
        private static void OnAutoCommitPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var inputPanel = d as GaldaZoPanel;
            var oldValue = (bool)e.OldValue;
            inputPanel.OnAutoCommitChanged(oldValue);
        }

        /// <summary>
        /// Identifies the <see cref="GaldaZoPanel.AutoGenerate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AutoGenerateProperty =
            DependencyProperty.Register("AutoGenerate", typeof(bool), typeof(GaldaZoPanel), new PropertyMetadata(true));

        /// <summary>
        /// Gets or sets a value indicating whether the GaldaZoPanel is laid out dynamically or not.
        /// </summary>
        public bool AutoGenerate
        {
            get
            {
                // Not read directly in this file. SetBindings binds it to the presenter's
                // AutoGenerate property, so the presenter decides what it means.
                return (bool)GetValue(GaldaZoPanel.AutoGenerateProperty);
            }
            set
            {
                SetValue(GaldaZoPanel.AutoGenerateProperty, value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="GaldaZoPanel.CurrentItem"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CurrentItemProperty =
            DependencyProperty.Register("CurrentItem", typeof(object), typeof(GaldaZoPanel), new PropertyMetadata(null, new PropertyChangedCallback(OnCurrentItemPropertyChanged)));

        /// <summary>
        /// Gets or sets the current item to show in the <see cref="GaldaZoPanel"/> control.
        /// </summary>
        public object CurrentItem
        {
            get
            {
                return (object)GetValue(GaldaZoPanel.CurrentItemProperty);
            }
            set
            {
                SetValue(GaldaZoPanel.CurrentItemProperty, value);
            }
        }

        /// <summary>
        /// Occurs after the value of the <see cref="CurrentItem"/> property changed.
        /// </summary>
        public event EventHandler<PropertyChangedEventArgs<object>> CurrentItemChanged;

        // Static change callback for CurrentItem. The instance handler runs first, and it may
        // replace ItemsSource or move the view. After that, CurrentItemChanged is raised with the
        // old and new values, but only if handlers are attached and _throwCurrentItemChanged is
        // true.
        private static void OnCurrentItemPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var inputPanel = d as GaldaZoPanel;
            var oldValue = e.OldValue;
            inputPanel.OnCurrentItemChanged(oldValue);

            // CurrentItemChanged event
            if (inputPanel.CurrentItemChanged != null && inputPanel._throwCurrentItemChanged)
            {
                // The event sees the final state, because the instance handler has already run. A
                // handler that sets CurrentItem again re-enters this callback.
                inputPanel.CurrentItemChanged(inputPanel, new PropertyChangedEventArgs<object>() { OldValue = e.OldValue, NewValue = e.NewValue });
            }
        }

        /// <summary>
        /// Identifies the <see cref="GaldaZoPanel.ItemsTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemsTemplateProperty =
            DependencyProperty.Register("ItemsTemplate", typeof(DataTemplate), typeof(GaldaZoPanel), null);
        
        /// <summary>
        /// Gets or sets the template to apply to the data item(s)
        /// </summary>
        public DataTemplate ItemsTemplate
        {
            get
            {
                // Bound to the presenter's ItemsTemplate in SetBindings, so a template set here
                // reaches the presenter only after the control template has been applied.
                return (DataTemplate)GetValue(GaldaZoPanel.ItemsTemplateProperty);
            }
            set
            {
                SetValue(GaldaZoPanel.ItemsTemplateProperty, value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="GaldaZoPanel.ItemsPanelTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemsPanelTemplateProperty =
            DependencyProperty.Register("ItemsPanelTemplate", typeof(ItemsPanelTemplate), typeof(GaldaZoPanel), null);

        /// <summary>
        /// Gets or sets the ItemsPanelTemplate that is used to generate the panel that hosts the generated items.
        /// </summary>
        public ItemsPanelTemplate ItemsPanelTemplate
        {
            get
            {
                return (ItemsPanelTemplate)GetValue(GaldaZoPanel.ItemsPanelTemplateProperty);
            }
            set
            {
                SetValue(GaldaZoPanel.ItemsPanelTemplateProperty, value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="GaldaZoPanel.ItemsSource"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty = 
            DependencyProperty.Register("ItemsSource", typeof(System.Collections.IEnumerable), typeof(GaldaZoPanel), new PropertyMetadata(null, new PropertyChangedCallback(OnItemsSourcePropertyChanged)));

        /// <summary>
        /// Gets or sets a collection that is used to generate the content of the <see cref="GaldaZoPanel"/> control.
        /// </summary>
        public System.Collections.IEnumerable ItemsSource
        {
            get
            {
                return (System.Collections.IEnumerable)GetValue(GaldaZoPanel.ItemsSourceProperty);
            }
            set
            {
                SetValue(GaldaZoPanel.ItemsSourceProperty, value);
            }
        }

        // Static change callback for ItemsSource. It passes the old collection to
        // OnItemsSourceChanged, then re-evaluates whether navigation is shown, because the view
        // model's IsSingle value may have changed with the new source.
        private static void OnItemsSourcePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var inputPanel = d as GaldaZoPanel;
            System.Collections.IEnumerable oldValue = (System.Collections.IEnumerable)e.OldValue;
            inputPanel.OnItemsSourceChanged(oldValue);
            // Runs with transitions, because the source can change while the control is on screen.
            // OnApplyTemplate sets the same state group again without transitions.
            inputPanel.ChangeVisualStateNavigationVisibility(true);
        }

        /// <summary>
        /// Identifies the <see cref="GaldaZoPanel.IsReadOnly"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsReadOnlyProperty =
            DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(GaldaZoPanel), new PropertyMetadata(false, new PropertyChangedCallback(OnIsReadOnlyPropertyChanged)));

        /// <summary>
        /// Gets or sets a value indicating whether the contents of the control can be changed.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                // The default is false. Read-only blocks adding, deleting, committing and
                // cancelling, and it is also bound to the presenter in SetBindings.
                return (bool)GetValue(GaldaZoPanel.IsReadOnlyProperty);
            }
            set
            {
                SetValue(GaldaZoPanel.IsReadOnlyProperty, value);
            }
        }

        // A change only switches the ReadOnlyStates visual group, between ActionButtonsHidden and
        // ActionButtonsShown.
        private static void OnIsReadOnlyPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var inputPanel = d as GaldaZoPanel;
            inputPanel.ChangeVisualStateReadOnly(true);
        }

        /// <summary>
        /// Identifies the <see cref="GaldaZoPanel.DataPagerVisibility"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DataPagerVisibilityProperty =
            DependencyProperty.Register("DataPagerVisibility", typeof(Visibility), typeof(GaldaZoPanel), new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// Gets or sets a value indicating whether the data pager is visible.
        /// </summary>
        public Visibility DataPagerVisibility
        {
            get
            {
                return (Visibility)GetValue(GaldaZoPanel.DataPagerVisibilityProperty);
            }
            set
            {
                SetValue(GaldaZoPanel.DataPagerVisibilityProperty, value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="GaldaZoPanel.AddButtonVisibility"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AddButtonVisibilityProperty =
            DependencyProperty.Register("AddButtonVisibility", typeof(Visibility), typeof(GaldaZoPanel), new PropertyMetadata(Visibility.Visible, new PropertyChangedCallback(OnAddButtonVisibilityPropertyChanged)));

        /// <summary>
        /// Gets or sets a value indicating whether the 'Add' button is visible.
        /// </summary>
        public Visibility AddButtonVisibility
        {
            get
            {
                return (Visibility)GetValue(GaldaZoPanel.AddButtonVisibilityProperty);
            }
            set
            {
                SetValue(GaldaZoPanel.AddButtonVisibilityProperty, value);
            }
        }
        
        // Switches the AddButtonVisibilityStates group. CanAdd also reads this property, so
        // Collapsed disables the Insert key and the add command as well as hiding the button.
        private static void OnAddButtonVisibilityPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var inputPanel = d as GaldaZoPanel;
            inputPanel.ChangeVisualStateAddButtonVisibility(true);
        }

        /// <summary>
        /// Identifies the <see cref="GaldaZoPanel.DeleteButtonVisibility"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DeleteButtonVisibilityProperty =
            DependencyProperty.Register("DeleteButtonVisibility", typeof(Visibility), typeof(GaldaZoPanel), new PropertyMetadata(Visibility.Visible, new PropertyChangedCallback(OnDeleteButtonVisibilityPropertyChanged)));

        /// <summary>
        /// Gets or sets a value indicating whether the 'Delete' button is visible.
        /// </summary>
        public Visibility DeleteButtonVisibility
        {
            get
            {
                return (Visibility)GetValue(GaldaZoPanel.DeleteButtonVisibilityProperty);
            }
            set
            {
                SetValue(GaldaZoPanel.DeleteButtonVisibilityProperty, value);
            }
        }

        // Switches the DeleteButtonVisibilityStates group. CanDelete also reads this property, so
        // Collapsed disables the Delete key and the delete command as well.
        private static void OnDeleteButtonVisibilityPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var inputPanel = d as GaldaZoPanel;
            inputPanel.ChangeVisualStateDeleteButtonVisibility(true);
        }

        /// <summary>
        /// Identifies the <see cref="GaldaZoPanel.InternalCurrentItem"/> dependency property.
        /// </summary>
        private static readonly DependencyProperty InternalCurrentItemProperty =
            DependencyProperty.Register("InternalCurrentItem", typeof(object), typeof(GaldaZoPanel), new PropertyMetadata(null, new PropertyChangedCallback(OnInternalCurrentItemPropertyChanged)));

        // Private dependency property holding the item currently being edited, taken from the view
        // model. Making it a dependency property lets SetBindings bind the presenter's CurrentItem
        // to it. Its change callback moves the PropertyChanged subscription and recomputes the
        // button flags.
        private object InternalCurrentItem
        {
            get
            {
                return (object)GetValue(GaldaZoPanel.InternalCurrentItemProperty);
            }
            set
            {
                SetValue(GaldaZoPanel.InternalCurrentItemProperty, value);
            }
        }
        
        // Static change callback that forwards the old value, so the instance handler can unhook
        // PropertyChanged from the item that is leaving.
        private static void OnInternalCurrentItemPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var inputPanel = d as GaldaZoPanel;
            var oldValue = e.OldValue;
            inputPanel.OnInternalCurrentItemChanged(oldValue);
        }

        /// <summary>
        /// Identifies the <see cref="GaldaZoPanel.ValidationHeaderForeground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ValidationHeaderForegroundProperty =
            DependencyProperty.Register("ValidationHeaderForeground", typeof(Brush), typeof(GaldaZoPanel), null);

        /// <summary>
        /// Gets or sets the Brush to apply to the validation header's foreground.
        /// </summary>
        public Brush ValidationHeaderForeground
        {
            get
            {
                // Not used for layout here. IsValid copies this brush into each ErrorInfo it
                // builds, together with ValidationContentForeground.
                return (Brush)GetValue(GaldaZoPanel.ValidationHeaderForegroundProperty);
            }
            set
            {
                SetValue(GaldaZoPanel.ValidationHeaderForegroundProperty, value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="GaldaZoPanel.ValidationContentForeground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ValidationContentForegroundProperty =
            DependencyProperty.Register("ValidationContentForeground", typeof(Brush), typeof(GaldaZoPanel), null);

        /// <summary>
        /// Gets or sets the Brush to apply to the validation content's foreground.
        /// </summary>
        public Brush ValidationContentForeground
        {
            get
            {
                return (Brush)GetValue(GaldaZoPanel.ValidationContentForegroundProperty);
            }
            set
            {
                SetValue(GaldaZoPanel.ValidationContentForegroundProperty, value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="GaldaZoPanel.ValidationBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ValidationBackgroundProperty =
            DependencyProperty.Register("ValidationBackground", typeof(Brush), typeof(GaldaZoPanel), null);

        /// <summary>
        /// Gets or sets the Brush to apply to the Background of the validation.
        /// </summary>
        public Brush ValidationBackground
        {
            get
            {
                return (Brush)GetValue(GaldaZoPanel.ValidationBackgroundProperty);
            }
            set
            {
                SetValue(GaldaZoPanel.ValidationBackgroundProperty, value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="GaldaZoPanel.FooterButtonBackground"/> dependency property.
        /// </summary>
        [Obsolete("This property is deprecated. Please use ButtonBackground instead.")]
        public static readonly DependencyProperty FooterButtonBackgroundProperty =
            DependencyProperty.Register("FooterButtonBackground", typeof(Brush), typeof(GaldaZoPanel), null);

        /// <summary>
        /// Gets or sets the Background of the command button.
        /// </summary>
        [Obsolete("This property is deprecated. Please use ButtonBackground instead.")]
        public Brush FooterButtonBackground
        {
            get
            {
                return (Brush)GetValue(GaldaZoPanel.FooterButtonBackgroundProperty);
            }
            set
            {
                SetValue(GaldaZoPanel.FooterButtonBackgroundProperty, value);
            }
        }
        
        /// <summary>
        /// Identifies the <see cref="GaldaZoPanel.FooterButtonForeground"/> dependency property.
        /// </summary>
        [Obsolete("This property is deprecated. Please use ButtonForeground instead.")]
        public static readonly DependencyProperty FooterButtonForegroundProperty =
            DependencyProperty.Register("FooterButtonForeground", typeof(Brush), typeof(GaldaZoPanel), null);

        /// <summary>
        /// Gets or sets the Foreground of the command button.
        /// </summary>
        [Obsolete("This property is deprecated. Please use ButtonForeground instead.")]
        public Brush FooterButtonForeground
        {
            get
            {
                return (Brush)GetValue(GaldaZoPanel.FooterButtonForegroundProperty);
            }
            set
            {
                SetValue(GaldaZoPanel.FooterButtonForegroundProperty, value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="GaldaZoPanel.FooterBorderStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FooterBorderStyleProperty =
            DependencyProperty.Register("FooterBorderStyle", typeof(Style), typeof(GaldaZoPanel), null);

        /// <summary>
        /// Gets or sets the style of the footer border.
        /// </summary>
        public Style FooterBorderStyle
        {
            get
            {
                return (Style)GetValue(GaldaZoPanel.FooterBorderStyleProperty);
            }
            set
            {
                SetValue(GaldaZoPanel.FooterBorderStyleProperty, value);
            }
        }
        
        /// <summary>
        /// Identifies the <see cref="GaldaZoPanel.NavigationBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty NavigationBackgroundProperty =
            DependencyProperty.Register("NavigationBackground", typeof(Brush), typeof(GaldaZoPanel), null);

        /// <summary>
        /// Gets or sets the Brush to apply to the Background of the navigation button.
        /// </summary>
        public Brush NavigationBackground
        {
            get
            {
                return (Brush)GetValue(GaldaZoPanel.NavigationBackgroundProperty);
            }
            set
            {
                SetValue(GaldaZoPanel.NavigationBackgroundProperty, value);
            }
        }
        
        /// <summary>
        /// Identifies the <see cref="GaldaZoPanel.LabelForeground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LabelForegroundProperty =
            DependencyProperty.Register("LabelForeground", typeof(Brush), typeof(GaldaZoPanel), null);

        /// <summary>
        /// Gets or sets the Brush to apply to the label's foreground.
        /// </summary>
        public Brush LabelForeground
        {
            get
            {
                return (Brush)GetValue(GaldaZoPanel.LabelForegroundProperty);
            }
            set
            {
                SetValue(GaldaZoPanel.LabelForegroundProperty, value);
            }
        }
        
        /// <summary>
        /// Identifies the <see cref="GaldaZoPanel.DisplayMode"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DisplayModeProperty =
            DependencyProperty.Register("DisplayMode", typeof(PagerDisplayMode), typeof(GaldaZoPanel), new PropertyMetadata(PagerDisplayMode.FirstLastPreviousNextNumeric));

        /// <summary>
        /// Gets or sets the DisplayMode.
        /// </summary>
        public PagerDisplayMode DisplayMode
        {
            get
            {
                return (PagerDisplayMode)GetValue(GaldaZoPanel.DisplayModeProperty);
            }
            set
            {
                SetValue(GaldaZoPanel.DisplayModeProperty, value);
            }
        }
        
        /// <summary>
        /// Identifies the <see cref="GaldaZoPanel.NavigationButtonStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty NavigationButtonStyleProperty =
            DependencyProperty.Register("NavigationButtonStyle", typeof(Style), typeof(GaldaZoPanel), null);

        /// <summary>
        /// Gets or sets the NavigationButtonStyle.
        /// </summary>
        public Style NavigationButtonStyle
        {
            get
            {
                return (Style)GetValue(GaldaZoPanel.NavigationButtonStyleProperty);
            }
            set
            {
                SetValue(GaldaZoPanel.NavigationButtonStyleProperty, value);
            }
        }
        
        /// <summary>
        /// Identifies the <see cref="GaldaZoPanel.CornerRadiusProperty"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty =
            DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(GaldaZoPanel), null);

        /// <summary>
        /// Gets or sets the CornerRadius.
        /// </summary>
        public CornerRadius CornerRadius
        {
            get
            {
                return (CornerRadius)GetValue(GaldaZoPanel.CornerRadiusProperty);
            }
            set
            {
                SetValue(GaldaZoPanel.CornerRadiusProperty, value);
            }
        }
        
        /// <summary>
        /// Identifies the <see cref="GaldaZoPanel.HeaderTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderTemplateProperty =
            DependencyProperty.Register("HeaderTemplate", typeof(DataTemplate), typeof(GaldaZoPanel), null);

        /// <summary>
        /// Gets or sets the data template for the Header.
        /// </summary>
        public DataTemplate HeaderTemplate
        {
            get
            {
                return (DataTemplate)GetValue(GaldaZoPanel.HeaderTemplateProperty);
            }
            set
            {
                SetValue(GaldaZoPanel.HeaderTemplateProperty, value);
            }
        }
        
        /// <summary>
        /// Identifies the <see cref="GaldaZoPanel.HeaderFontFamilyProperty"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderFontFamilyProperty =
            DependencyProperty.Register("HeaderFontFamily", typeof(FontFamily), typeof(GaldaZoPanel), new PropertyMetadata(new FontFamily("Portable User Interface")));

        /// <summary>
        /// Gets or sets the font family of the Header.
        /// </summary>
        public FontFamily HeaderFontFamily
        {
            get
            {
                return (FontFamily)GetValue(GaldaZoPanel.HeaderFontFamilyProperty);
            }
            set
            {
                SetValue(GaldaZoPanel.HeaderFontFamilyProperty, value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="GaldaZoPanel.HeaderFontSizeProperty"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderFontSizeProperty =
            DependencyProperty.Register("HeaderFontSize", typeof(double), typeof(GaldaZoPanel), new PropertyMetadata(11.0));

        /// <summary>
        /// Gets or sets the font size of the Header.
        /// </summary>
        public double HeaderFontSize
        {
            get
            {
                return (double)GetValue(GaldaZoPanel.HeaderFontSizeProperty);
            }
            set
            {
                SetValue(GaldaZoPanel.HeaderFontSizeProperty, value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="GaldaZoPanel.HeaderFontStretchProperty"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderFontStretchProperty =
            DependencyProperty.Register("HeaderFontStretch", typeof(FontStretch), typeof(GaldaZoPanel), null);

        /// <summary>
        /// Gets or sets the font stretch of the header.
        /// </summary>
        public FontStretch HeaderFontStretch
        {
            get
            {
                return (FontStretch)GetValue(GaldaZoPanel.HeaderFontStretchProperty);
            }
            set
            {
                SetValue(GaldaZoPanel.HeaderFontStretchProperty, value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="GaldaZoPanel.HeaderFontStyleProperty"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderFontStyleProperty =
            DependencyProperty.Register("HeaderFontStyle", typeof(FontStyle), typeof(GaldaZoPanel), null);

        /// <summary>
        /// Gets or sets the font style of the header.
        /// </summary>
        public FontStyle HeaderFontStyle
        {
            get
            {
                return (FontStyle)GetValue(GaldaZoPanel.HeaderFontStyleProperty);
            }
            set
            {
                SetValue(GaldaZoPanel.HeaderFontStyleProperty, value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="GaldaZoPanel.HeaderFontWeightProperty"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderFontWeightProperty =
            DependencyProperty.Register("HeaderFontWeight", typeof(FontWeight), typeof(GaldaZoPanel), null);

        /// <summary>
        /// Gets or sets the font weight of the header.
        /// </summary>
        public FontWeight HeaderFontWeight
        {
            get
            {
                return (FontWeight)GetValue(GaldaZoPanel.HeaderFontWeightProperty);
            }
            set
            {
                SetValue(GaldaZoPanel.HeaderFontWeightProperty, value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="GaldaZoPanel.HeaderPaddingProperty"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderPaddingProperty =
            DependencyProperty.Register("HeaderPadding", typeof(Thickness), typeof(GaldaZoPanel), null);

        /// <summary>
        /// Gets or sets the padding of the header.
        /// </summary>
        public Thickness HeaderPadding
        {
            get
            {
                return (Thickness)GetValue(GaldaZoPanel.HeaderPaddingProperty);
            }
            set
            {
                SetValue(GaldaZoPanel.HeaderPaddingProperty, value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="GaldaZoPanel.HorizontalHeaderAlignmentProperty"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HorizontalHeaderAlignmentProperty =
            DependencyProperty.Register("HorizontalHeaderAlignment", typeof(HorizontalAlignment), typeof(GaldaZoPanel), new PropertyMetadata(HorizontalAlignment.Stretch));

        /// <summary>
        /// Gets or sets the horizontal alignment of the Header.
        /// </summary>
        public HorizontalAlignment HorizontalHeaderAlignment
        {
            get
            {
                return (HorizontalAlignment)GetValue(GaldaZoPanel.HorizontalHeaderAlignmentProperty);
            }
            set
            {
                SetValue(GaldaZoPanel.HorizontalHeaderAlignmentProperty, value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="GaldaZoPanel.VerticalHeaderAlignmentProperty"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty VerticalHeaderAlignmentProperty =
            DependencyProperty.Register("VerticalHeaderAlignment", typeof(VerticalAlignment), typeof(GaldaZoPanel), new PropertyMetadata(VerticalAlignment.Stretch));

        /// <summary>
        /// Gets or sets the vertical alignment of the Header.
        /// </summary>
        public VerticalAlignment VerticalHeaderAlignment
        {
            get
            {
                return (VerticalAlignment)GetValue(GaldaZoPanel.VerticalHeaderAlignmentProperty);
            }
            set
            {
                SetValue(GaldaZoPanel.VerticalHeaderAlignmentProperty, value);
            }
        }
        
        /// <summary>
        /// Identifies the <see cref="GaldaZoPanel.HeaderBackgroundProperty"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderBackgroundProperty =
            DependencyProperty.Register("HeaderBackground", typeof(Brush), typeof(GaldaZoPanel), null);

        /// <summary>
        /// Gets or sets the background of the Header.
        /// </summary>
        public Brush HeaderBackground
        {
            get
            {
                return (Brush)GetValue(GaldaZoPanel.HeaderBackgroundProperty);
            }
            set
            {
                SetValue(GaldaZoPanel.HeaderBackgroundProperty, value);
            }
        }
        
        /// <summary>
        /// Identifies the <see cref="GaldaZoPanel.HeaderForegroundProperty"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderForegroundProperty =
            DependencyProperty.Register("HeaderForeground", typeof(Brush), typeof(GaldaZoPanel), null);

        /// <summary>
        /// Gets or sets the foreground of the Header.
        /// </summary>
        public Brush HeaderForeground
        {
            get
            {
                return (Brush)GetValue(GaldaZoPanel.HeaderForegroundProperty);
            }
            set
            {
                SetValue(GaldaZoPanel.HeaderForegroundProperty, value);
            }
        }
        
        /// <summary>
        /// Identifies the <see cref="GaldaZoPanel.MouseOverBrushProperty"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MouseOverBrushProperty =
            DependencyProperty.Register("MouseOverBrush", typeof(Brush), typeof(GaldaZoPanel), null);

        /// <summary>
        /// Gets or sets the Brush to apply to the background when the mouse is over.
        /// </summary>
        public Brush MouseOverBrush
        {
            get
            {
                return (Brush)GetValue(GaldaZoPanel.MouseOverBrushProperty);
            }
            set
            {
                SetValue(GaldaZoPanel.MouseOverBrushProperty, value);
            }
        }
        
        /// <summary>
        /// Identifies the <see cref="GaldaZoPanel.PressedBrushProperty"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PressedBrushProperty =
            DependencyProperty.Register("PressedBrush", typeof(Brush), typeof(GaldaZoPanel), null);

        /// <summary>
        /// Gets or sets the Brush to apply to the background when the mouse is pressed.
        /// </summary>
        public Brush PressedBrush
        {
            get
            {
                return (Brush)GetValue(GaldaZoPanel.PressedBrushProperty);
            }
            set
            {
                SetValue(GaldaZoPanel.PressedBrushProperty, value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="GaldaZoPanel.FocusBrushProperty"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FocusBrushProperty =
            DependencyProperty.Register("FocusBrush", typeof(Brush), typeof(GaldaZoPanel), null);

        /// <summary>
        /// Gets or sets the Brush to apply to the background when the element is focused.
        /// </summary>
        public Brush FocusBrush
        {
            get
            {
                return (Brush)GetValue(GaldaZoPanel.FocusBrushProperty);
            }
            set
            {
                SetValue(GaldaZoPanel.FocusBrushProperty, value);
            }
        }
        
        /// <summary>
        /// Identifies the <see cref="GaldaZoPanel.ButtonBackgroundProperty"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ButtonBackgroundProperty =
            DependencyProperty.Register("ButtonBackground", typeof(Brush), typeof(GaldaZoPanel), null);

        /// <summary>
        /// Gets or sets the Background Brush of the button.
        /// </summary>
        public Brush ButtonBackground
        {
            get
            {
                return (Brush)GetValue(GaldaZoPanel.ButtonBackgroundProperty);
            }
            set
            {
                SetValue(GaldaZoPanel.ButtonBackgroundProperty, value);
            }
        }
        
        /// <summary>
        /// Identifies the <see cref="GaldaZoPanel.ButtonForegroundProperty"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ButtonForegroundProperty =
            DependencyProperty.Register("ButtonForeground", typeof(Brush), typeof(GaldaZoPanel), null);

        /// <summary>
        /// Gets or sets the Foreground Brush of the button.
        /// </summary>
        public Brush ButtonForeground
        {
            get
            {
                return (Brush)GetValue(GaldaZoPanel.ButtonForegroundProperty);
            }
            set
            {
                SetValue(GaldaZoPanel.ButtonForegroundProperty, value);
            }
        }

        // Backing field for the lazily created ViewModel property; only that getter creates it.
        internal C1ViewModel _viewModel;

        // Starts as true. While it is true, CurrentItemChanged is raised after each CurrentItem
        // change; clearing it suppresses the event but not the property update.
        private bool _throwCurrentItemChanged = true;
        // Gate flags read by CanCommit, CanCancel, CanAdd and CanDelete. InitializeButton and
        // ResetButtons set them, and the command system is then asked to re-query.
        private bool _showCommit = true;
        private bool _showCancel = true;
        private bool _showAdd = true;
        private bool _showDelete = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="GaldaZoPanel"/> class.
        /// </summary>
        public GaldaZoPanel()
        {
            // Makes the platform look up the default style and template keyed by this type.
            this.DefaultStyleKey = typeof(GaldaZoPanel);
            // Runs once per instance, before any template exists. Work done here must not touch
            // template parts.
            SetCustomDefaultValues();
        }
        
        /// <summary>
        /// Updates the visual state of the <see cref="GaldaZoPanel"/>.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            // Collects the messages from every part lookup. If it is still empty after all five
            // lookups, the template is accepted.
            string errors = string.Empty;
            base.OnApplyTemplate();
            // Set before the lookups, and cleared again below if any lookup reported an error.
            _isLoaded = true;

            // Get presenter element
            _elementPresenter = GetTemplateChild<GaldaZoPanelPresenter>(GaldaZoPanel.PresenterElementName, true, ref errors);
            
            // Get validation element
            _elementValidation = GetTemplateChild<GaldaZoPanelValidationSummary>(GaldaZoPanel.ValidationElementName, true, ref errors);
            
            // Get datePager element
            _elementDataPager = GetTemplateChild<C1DataPager>(GaldaZoPanel.DataPagerElementName, true, ref errors);
            if (_elementDataPager != null)
            {
                // Subscribes the pager's index events as soon as the pager is found, before the
                // remaining parts are checked. This happens on every template application.
                InitializeDataPagerPart();
            }
            
            // Get inputPanel element
            _elementInputPanelGrid = GetTemplateChild<Grid>(GaldaZoPanel.InputPanelGridElementName, false, ref errors);

            // Get itemsScrollViewer element
            _elementItemsScrollViewer = GetTemplateChild<ScrollViewer>(GaldaZoPanel.ItemsScrollViewerElementName, false, ref errors);

            // Check errors
            if (!string.IsNullOrEmpty(errors))
            {
                // With errors and no template at all, the method returns quietly. With a template
                // outside design mode, it throws. In design mode it ends without the follow-up
                // wiring.
                _isLoaded = false;
                if (Template == null)
                {
                    // Designer scenario
                    return;
                }
                if (!PlatformIndependent.IsInDesignMode(this))
                {
                    // The message uses the invariant culture and includes every collected part
                    // error.
                    throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Template cannot be applied to GaldaZoPanel.\nDetails: {0}", errors));
                }
            }
            else
            {
                // Update
                ChangeVisualStateReadOnly(false);
                // These state calls use no transitions, so the freshly applied template starts in
                // the right state without animating.
                ChangeVisualStateNavigationVisibility(false);
                ChangeVisualStateAddButtonVisibility(false);
                ChangeVisualStateDeleteButtonVisibility(false);
                ChangeVisualStateAddButtonEnableState(false);
                ChangeVisualStateDeleteButtonEnableState(false);
                // Runs only on this success path. It wires the presenter event and the bindings,
                // which rely on the parts found above.
                OnAfterApplyTemplate();
            }
        }
        
        // Looks a named part up in the applied template and lets ApplyTemplateHelper append a
        // message to errors. The result is cast with as, so a part that is missing or has the
        // wrong type comes back as null.
        T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            var element = GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, element, required, ref errors);
            return element as T;
        }

        // The same check, but for an entry in the Resources dictionary of a given root element
        // instead of a template part.
        static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
        {
            object resource = (object)root.Resources[resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resource, required, ref errors);
            return resource as T;
        }

        // Shortcut of the resource lookup for Storyboard resources.
        static Windows.UI.Xaml.Media.Animation.Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
        {
            return GetTemplateChildResource<Windows.UI.Xaml.Media.Animation.Storyboard>(root, resourceName, required, ref errors);
        }

        #region InputPanel events

        /// <summary>
        /// Occurs before a item is validated.
        /// </summary>
        public event EventHandler<CancelEventArgs> ValidateCurrentItem;

        /// <summary>
        /// Occurs before a new item is added.
        /// </summary>
        public event EventHandler<CancelEventArgs> AddingNewItem;

        /// <summary>
        /// Occurs before a item is deleted.
        /// </summary>
        public event EventHandler<CancelEventArgs> DeletingItem;

        /// <summary>
        /// Occurs before the <see cref="GaldaZoPanel"/> control generates an UI element for a property.
        /// </summary>
        public event EventHandler<GeneratingInputEventArgs> GeneratingInput;

        /// <summary>
        /// Occurs after a new item is added.
        /// </summary>
        public event EventHandler<EventArgs> AddedNewItem;

        /// <summary>
        /// Occurs after a item is edited.
        /// </summary>
        public event EventHandler<EventArgs> EditedCurrentItem;

        /// <summary>
        /// Occurs after a item is cancelled.
        /// </summary>
        public event EventHandler<EventArgs> CancelledCurrentItem;

        /// <summary>
        /// Occurs after a item is deleted.
        /// </summary>
        public event EventHandler<EventArgs> DeletedCurrentItem;

        #endregion InputPanel events

        #region Change state

        /// <summary>
        /// Updates the visual state of the <see cref="GaldaZoPanel"/> depending on the <see cref="IsReadOnly" /> property.
        /// </summary>
        /// <param name="useTransitions">
        /// Whether to use transition animations.
        /// </param>
        protected void ChangeVisualStateReadOnly(bool useTransitions)
        {
            // The two states belong to the ReadOnlyStates group declared on the class. True gives
            // ActionButtonsHidden; false gives ActionButtonsShown.
            if (IsReadOnly)
            {
                VisualStateHelper.GoToState(this, "ActionButtonsHidden", useTransitions);
            }
            else
            {
                VisualStateHelper.GoToState(this, "ActionButtonsShown", useTransitions);
            }
        }

        /// <summary>
        /// Updates the visual state of the <see cref="GaldaZoPanel"/> depending on whether it shows a single item.
        /// </summary>
        /// <param name="useTransitions">
        /// Whether to use transition animations.
        /// </param>
        protected void ChangeVisualStateNavigationVisibility(bool useTransitions)
        {
            // ViewModel.IsSingle chooses the state. Reading ViewModel creates the view model if it
            // does not exist yet, so this is safe before ItemsSource is set.
            if (ViewModel.IsSingle)
            {
                VisualStateHelper.GoToState(this, "NavigationHidden", useTransitions);
            }
            else
            {
                VisualStateHelper.GoToState(this, "NavigationShown", useTransitions);
            }
        }

        /// <summary>
        /// Updates the visual state of the <see cref="GaldaZoPanel"/> depending on the AddButtonVisibility property.
        /// </summary>
        /// <param name="useTransitions">
        /// Whether to use transition animations.
        /// </param>
        protected void ChangeVisualStateAddButtonVisibility(bool useTransitions)
        {
            // Read-only wins: AddButtonHidden is used whatever AddButtonVisibility says. When
            // editable, Visible maps to AddButtonShown and Collapsed maps to AddButtonHidden.
            if (IsReadOnly == false)
            {
                if (AddButtonVisibility == Visibility.Visible)
                {
                    VisualStateHelper.GoToState(this, "AddButtonShown", useTransitions);
                }
                else if (AddButtonVisibility == Visibility.Collapsed)
                {
                    VisualStateHelper.GoToState(this, "AddButtonHidden", useTransitions);
                }
            }
            else
            {
                VisualStateHelper.GoToState(this, "AddButtonHidden", useTransitions);
            }
        }

        /// <summary>
        /// Updates the visual state of the <see cref="GaldaZoPanel"/> depending on the DeleteButtonVisibility property.
        /// </summary>
        /// <param name="useTransitions">
        /// Whether to use transition animations.
        /// </param>
        protected void ChangeVisualStateDeleteButtonVisibility(bool useTransitions)
        {
            // Same rule as for the Add button. Read-only forces DeleteButtonHidden; otherwise
            // Visible maps to DeleteButtonShown and Collapsed maps to DeleteButtonHidden.
            if (IsReadOnly == false)
            {
                if (DeleteButtonVisibility == Visibility.Visible)
                {
                    VisualStateHelper.GoToState(this, "DeleteButtonShown", useTransitions);
                }
                else if (DeleteButtonVisibility == Visibility.Collapsed)
                {
                    VisualStateHelper.GoToState(this, "DeleteButtonHidden", useTransitions);
                }
            }
            else
            {
                VisualStateHelper.GoToState(this, "DeleteButtonHidden", useTransitions);
            }
        }

        /// <summary>
        /// Updates the visual state of the <see cref="GaldaZoPanel"/> depending on the AddButton's Enable property.
        /// </summary>
        /// <param name="useTransitions">
        /// Whether to use transition animations.
        /// </param>
        protected void ChangeVisualStateAddButtonEnableState(bool useTransitions)
        {
            // The control must be enabled and CanAdd must pass. For example, an enabled panel
            // whose _showAdd was cleared by ResetButtons goes to AddButtonDisable.
            if (this.IsEnabled && CanAdd())
            {
                VisualStateHelper.GoToState(this, "AddButtonNormal", useTransitions);
            }
            else
            {
                VisualStateHelper.GoToState(this, "AddButtonDisable", useTransitions);
            }
        }

        /// <summary>
        /// Updates the visual state of the <see cref="GaldaZoPanel"/> depending on the DeleteButton's Enable property.
        /// </summary>
        /// <param name="useTransitions">
        /// Whether to use transition animations.
        /// </param>
        protected void ChangeVisualStateDeleteButtonEnableState(bool useTransitions)
        {
            // The control must be enabled and CanDelete must pass. An enabled panel whose view
            // model reports CanRemove as false goes to DeleteButtonDisable.
            if (this.IsEnabled && CanDelete())
            {
                VisualStateHelper.GoToState(this, "DeleteButtonNormal", useTransitions);
            }
            else
            {
                VisualStateHelper.GoToState(this, "DeleteButtonDisable", useTransitions);
            }   
        }

        #endregion Change state

        #region ValidationErrors

        /// <summary>
        /// Gets or sets the <see cref="GaldaZoPanel"/> validation error list collection.
        /// </summary>
        public ObservableCollection<ErrorInfo> ValidationErrors
        {
            get
            {
                // When nothing has been assigned yet, the getter returns a new empty collection.
                // Callers get a non-null value, but changes made to that temporary collection are
                // not kept.
                return _validationErrors ?? new ObservableCollection<ErrorInfo>();
            }
            set
            {
                // The backing field is always replaced. The summary part is updated only when the
                // contents differ.
                _validationErrors = value;
                if (_elementValidation != null)
                {
                    if (_elementValidation.Errors == null)
                    {
                        // Gives the summary an empty list to compare against, so the Except calls
                        // below have two collections.
                        _elementValidation.Errors = new ObservableCollection<ErrorInfo>();
                    }
                    // Uses set differences in both directions with ErrorInfoEquality, so order and
                    // duplicates do not matter. For example, a new list {A, B} against a summary
                    // holding {B, A} yields two empty differences, and the summary keeps its
                    // current instance.
                    if (value.Except(_elementValidation.Errors, new ErrorInfoEquality()).Count() != 0 || _elementValidation.Errors.Except(value, new ErrorInfoEquality()).Count() != 0)
                    {
                        _elementValidation.Errors = value;
                    }
                }
            }
        }
        #endregion

        private ObservableCollection<ErrorInfo> _validationErrors;

        #region Initialize Methods

        private void SetCustomDefaultValues()
        {
            // Runs the library's license check for this type with this instance, once per
            // construction.
            C1.Util.Licensing.LicenseHelper.License(typeof(C1.Xaml.InputPanel.GaldaZoPanel), this);

            // The last argument, handledEventsToo set to true, makes the handler run even when an
            // inner editor has already marked the key as handled. Without it, Enter or Escape
            // pressed inside an input control could be swallowed before the panel sees them.
            this.AddHandler(UIElement.KeyDownEvent, new KeyEventHandler((s, e) => { OnKeyDownEvent(s, e); }), true);

            // Copies the registered default of AutoCommit into the view model.
            ViewModel.AutoCommit = AutoCommit;
        }

        /// <summary>
        /// Handles key presses for the panel.
        /// </summary>
        private void OnKeyDownEvent(object sender, KeyRoutedEventArgs e)
        {
            {
                // Keys that come from inside the data pager are left to the pager, so paging keys
                // do not also add, delete or commit.
                var dataPager = ((FrameworkElement)e.OriginalSource).FindParent<C1DataPager>();
                if (dataPager != null)
                    return;
            }

            // Inside a generated editor only Enter and Escape reach KeyProcess. Insert and Delete
            // are then left to the editor, so editing text does not add or delete whole items.
            if (((FrameworkElement)e.OriginalSource).FindParent<GaldaZoBase>() != null)
            {
                if (e.Key == Windows.System.VirtualKey.Enter || e.Key == Windows.System.VirtualKey.Escape)
                {
                    KeyProcess(e);
                }

                return;
            }

            // The pager is visible but disabled while an uncommitted change blocks navigation.
            // Left, Right, Home and End are then dropped before KeyProcess, so they cannot page
            // through the pager's key handling.
            if (_elementDataPager.Visibility == Visibility.Visible && _elementDataPager.IsEnabled == false)
            {
                List<Windows.System.VirtualKey> keyList = new List<Windows.System.VirtualKey>()
                {
                    Windows.System.VirtualKey.Left,
                    Windows.System.VirtualKey.Right,
                    Windows.System.VirtualKey.Home,
                    Windows.System.VirtualKey.End
                };

                if (keyList.Contains(e.Key))
                {
                    // Ignore navigation keys while the pager is disabled
                    return;
                }
            }

            KeyProcess(e);
        }

        // Maps Insert to add, Delete to delete, Enter to commit, and Escape to cancel, each only
        // when its Can method agrees. Any key that stays unhandled is offered to the pager
        // afterwards.
        private void KeyProcess(KeyRoutedEventArgs e)
        {
            switch (e.Key)
            {
                case Windows.System.VirtualKey.Insert:
                    if (CanAdd()) { AddNewItem(); e.Handled = true; }
                    break;
                case Windows.System.VirtualKey.Delete:
                    if (CanDelete()) { DeleteCurrentItem(); e.Handled = true; }
                    break;
                case Windows.System.VirtualKey.Enter:
                    // Enter inside an editor moves focus to the next element instead of
                    // committing, so the user can step through the fields. Enter elsewhere
                    // commits.
                    if (((FrameworkElement)e.OriginalSource).FindParent<GaldaZoBase>() != null)
                    {
                        FocusManager.TryMoveFocus(FocusNavigationDirection.Next);
                        e.Handled = true;
                    }
                    else
                    {
                        if (CanCommit()) { CommitCurrentItem(); e.Handled = true; }
                    }
                    break;
                case Windows.System.VirtualKey.Escape:
                    GaldaZoBase galdaZoElement = ((FrameworkElement)e.OriginalSource).FindParent<GaldaZoBase>();
                    // Escape inside an editor undoes only that field: a date-time picker is
                    // invalidated first, then the view model rolls back the property named by the
                    // editor's binding path. Handled stays false here, so the key also goes on to
                    // the pager.
                    if (galdaZoElement != null)
                    {
                        if (galdaZoElement.DataBinding != null)
                        {
                            GaldaZoDateTimePicker c1DatePicker = galdaZoElement as GaldaZoDateTimePicker;
                            if (c1DatePicker != null)
                            {
                                c1DatePicker.Invalidate();
                            }

                            ViewModel.RollbackPreviousProperty(galdaZoElement.DataBinding.Path.Path);
                        }
                    }
                    else
                    {
                        if (CanCancel()) { CancelCurrentItem(); e.Handled = true; }
                    }
                    break;

                default:
                    break;
            }

            // Only keys that the item operations did not consume reach the pager's own key
            // handling.
            if (e.Handled == false)
            {
                _elementDataPager?.ProcessKeyDownEvent(e);
            }
        }

        // Runs after each successful template application. It forwards the presenter's
        // GeneratingInput event, refreshes the add and delete enable states whenever IsEnabled
        // changes, makes the bindings, and then asks the command system to re-query CanExecute.
        private void OnAfterApplyTemplate()
        {
            _elementPresenter.GeneratingInput += this.OnGeneratingInput;
            this.IsEnabledChanged += (s, e) =>
            {
                ChangeVisualStateAddButtonEnableState(true);
                ChangeVisualStateDeleteButtonEnableState(true);
            };

            SetBindings();

            // Without this re-query, command-bound buttons could keep CanExecute results computed
            // before the parts and bindings existed.
            CommandManager.InvalidateRequerySuggested();
        }

        private void InitializeDataPagerPart()
        {
            // The guard also covers direct calls; OnApplyTemplate only calls this after the pager
            // was found.
            if (_elementDataPager != null)
            {
                _elementDataPager.CurrentIndexChanging += this.DataPager_CurrentIndexChanging;
                _elementDataPager.CurrentIndexChanged += this.DataPager_CurrentIndexChanged;
            }
        }

        // Cancels paging away from an item that fails DataAnnotations validation. IsValid also
        // fills ValidationErrors, so the summary shows why the move was refused. With no current
        // item, navigation is allowed.
        private void DataPager_CurrentIndexChanging(object sender, CancelEventArgs e)
        {
            if (InternalCurrentItem != null && IsValid() == false)
            {
                e.Cancel = true;
            }
        }

        // Recomputes the button flags after the current item or edit state changed. With an item
        // and a view, add and delete are enabled. Commit and cancel are shown, unless the item is
        // an existing one that implements INotifyPropertyChanged: those stay hidden until a
        // property change calls ResetButtons. With no item, only commit and cancel are cleared.
        private void InitializeButton()
        {
            if (InternalCurrentItem != null && IsValidViewModel(this))
            {
                _showCommit = _showCancel = true;
                if (ViewModel.IsAddingNew == false && InternalCurrentItem is INotifyPropertyChanged)
                {
                    // Non auto form of NotifyPropertyChanged will deactive the buttons
                    _showCommit = _showCancel = false;
                }
                _showAdd = _showDelete = true;
            }
            else
            {
                _showCommit = _showCancel = false;
            }

            // The pager and the enable-state visuals are refreshed after the flags, because both
            // read values the flags feed into.
            InitializeDataPager();
            ChangeVisualStateAddButtonEnableState(true);
            ChangeVisualStateDeleteButtonEnableState(true);

            CommandManager.InvalidateRequerySuggested();
        }

        // The pager's index is the view position. Moving the view here is what changes the current
        // item shown.
        private void DataPager_CurrentIndexChanged(object sender, PropertyChangedEventArgs<int> e)
        {
            ViewModel.View.MoveCurrentToPosition(e.NewValue);
        }

        // Runs after AutoCommit has changed. InitializeDataPager reads the new value, the view
        // model receives it, and InternalCurrentItem is refreshed from the view model.
        private void OnAutoCommitChanged(bool oldValue)
        {
            InitializeDataPager();
            ViewModel.AutoCommit = AutoCommit;
            InternalCurrentItem = ViewModel.CurrentItem;
        }

        // While a new item is being added, the pager is enabled only when AutoCommit is true, so
        // with AutoCommit false the user must commit or cancel before paging. Otherwise the pager
        // is enabled. With no item or no view, the pager is left unchanged.
        private void InitializeDataPager()
        {
            if (InternalCurrentItem != null && IsValidViewModel(this))
            {
                if (ViewModel.IsAddingNew && _elementDataPager != null)
                {
                    _elementDataPager.IsEnabled = AutoCommit;
                }
                else
                {
                    if (_elementDataPager != null)
                    {
                        _elementDataPager.IsEnabled = true;
                    }
                }
            }
        }

        // Keeps CurrentItem and the data source in step. In single mode, or when there is no
        // ItemsSource, the item is wrapped in a one-element list that becomes ItemsSource. For
        // example, setting CurrentItem to an object of type Order with ItemsSource null sets
        // IsSingle to true and ItemsSource to a List<Order> holding that item. Otherwise the view
        // is moved to the item.
        private void OnCurrentItemChanged(object oldValue)
        {
            // Errors belong to the item that was shown before, so they are dropped first.
            ClearValidationResult(this);
            if (ViewModel.IsSingle)
            {
                if (CurrentItem != null)
                {
                    ((IList)ItemsSource)?.Clear();
                    // The list's element type is the item's runtime type, built through
                    // reflection, so a derived object gets a list of its own derived type.
                    var list = Activator.CreateInstance(typeof(List<>).MakeGenericType(CurrentItem.GetType())) as IList;
                    list.Add(CurrentItem);
                    ItemsSource = list;
                }
            }
            else
            {
                if (CurrentItem != null)
                {
                    if (ItemsSource != null)
                    {
                        // The view is moved only when the item is in the view and is not already
                        // current. This avoids a redundant move that would echo back through the
                        // current-changed path.
                        if (IsValidViewModel(this) && ViewModel.View.Contains(CurrentItem) && ViewModel.View.IndexOf(CurrentItem) != ViewModel.View.CurrentPosition)
                        {
                            ViewModel.View.MoveCurrentTo(CurrentItem);
                        }
                    }
                    else
                    {
                        // Switching to single mode here means later CurrentItem changes take the
                        // single-mode branch and rebuild the list.
                        ViewModel.IsSingle = true;
                        var list = Activator.CreateInstance(typeof(List<>).MakeGenericType(CurrentItem.GetType())) as IList;
                        list.Add(CurrentItem);
                        ItemsSource = list;
                    }
                }
            }
        }

        // Moves the PropertyChanged subscription from the old item to the new one, so ResetButtons
        // reacts only to edits of the shown item. When the new value is null, the buttons and
        // navigation are left unchanged.
        private void OnInternalCurrentItemChanged(object oldValue)
        {
            ClearValidationResult(this);
            if (oldValue != null)
            {
                var oldValueAsNotify = oldValue as INotifyPropertyChanged;
                if (oldValueAsNotify != null)
                {
                    oldValueAsNotify.PropertyChanged -= this.OnPropertyChanged;
                    // Unhooking may change what the commands can do, so CanExecute is re-queried
                    // straight away.
                    CommandManager.InvalidateRequerySuggested();
                }
            }

            if (InternalCurrentItem != null)
            {
                if (InternalCurrentItem is INotifyPropertyChanged)
                {
                    (InternalCurrentItem as INotifyPropertyChanged).PropertyChanged += this.OnPropertyChanged;
                }

                // A reference comparison. In single mode CurrentItem is not written back, because
                // that would send it through OnCurrentItemChanged and rebuild ItemsSource.
                if (CurrentItem != InternalCurrentItem && ViewModel.IsSingle == false)
                {
                    CurrentItem = InternalCurrentItem;
                }

                // Flags are recomputed before the navigation state, for the new item.
                InitializeButton();
                ChangeVisualStateNavigationVisibility(true);
            }
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {

            // Any property change on the current item, whatever its name, counts as an edit.
            ResetButtons();
        }

        // Marks the item as edited by showing commit and cancel. With AutoCommit false it also
        // disables the pager and turns off add and delete, which locks the user onto the item
        // until CommitCurrentItem or CancelCurrentItem calls InitializeButton, which restores
        // them.
        private void ResetButtons()
        {
            _showCommit = true;
            _showCancel = true;

            // Non auto form of NotifyPropertyChanged will deactive the buttons
            if (AutoCommit == false)
            {
                if (_elementDataPager != null)
                {
                    _elementDataPager.IsEnabled = false;
                }
                _showAdd = false;
                _showDelete = false;
            }

            CommandManager.InvalidateRequerySuggested();
        }
        #endregion

        #region Properties

        // Created on first access, so it is not null afterwards. Its View may still be null, and
        // IsValidViewModel tests that.
        internal C1ViewModel ViewModel
        {
            get
            {
                if (_viewModel == null)
                {
                    _viewModel = new C1ViewModel();
                }
                return _viewModel;
            }
        }

        #endregion Properties

        #region Methods

        // The On methods below raise the matching public event with this control as sender. Being
        // internal and virtual, they can be overridden within the assembly.
        internal virtual void OnValidateCurrentItem(CancelEventArgs e)
        {
            ValidateCurrentItem?.Invoke(this, e);
        }

        internal virtual void OnAddingNewItem(CancelEventArgs e)
        {
            AddingNewItem?.Invoke(this, e);
        }

        internal virtual void OnDeletingItem(CancelEventArgs e)
        {
            DeletingItem?.Invoke(this, e);
        }

        // Re-raises the presenter's event with this panel as sender, so handlers subscribe to the
        // panel rather than the template part.
        private void OnGeneratingInput(object sender, GeneratingInputEventArgs e)
        {
            GeneratingInput?.Invoke(this, e);
        }

        internal virtual void OnAddedNewItem(EventArgs e)
        {
            AddedNewItem?.Invoke(this, e);
        }

        internal virtual void OnEditedCurrentItem(EventArgs e)
        {
            EditedCurrentItem?.Invoke(this, e);
        }

        internal virtual void OnCancelledCurrentItem(EventArgs e)
        {
            CancelledCurrentItem?.Invoke(this, e);
        }

        internal virtual void OnDeletedCurrentItem(EventArgs e)
        {
            DeletedCurrentItem?.Invoke(this, e);
        }

        // Copies the view's current item into InternalCurrentItem, which feeds the presenter and
        // the button logic, and sets the pager's index to the view position. Nothing happens while
        // there is no view.
        private void ViewModel_CurrentChanged(object sender, object e)
        {
            if (ViewModel.View != null)
            {
                InternalCurrentItem = ViewModel.CurrentItem;
                if (_elementDataPager != null)
                {
                    _elementDataPager.CurrentIndex = ViewModel.View.CurrentPosition;
                }
            }
        }

        private void SetBindings()
        {
            // Binds presenter properties to this panel's properties, the current item included,
            // through the From helper. The presenter then follows later changes here instead of a
            // one-time copy.
            if (_elementPresenter != null)
            {
                _elementPresenter.SetBinding(C1.Xaml.InputPanel.GaldaZoPanelPresenter.CurrentItemProperty, new Binding().From<GaldaZoPanel>(this, x => x.InternalCurrentItem));
                _elementPresenter.SetBinding(C1.Xaml.InputPanel.GaldaZoPanelPresenter.AutoGenerateProperty, new Binding().From<GaldaZoPanel>(this, x => x.AutoGenerate));
                _elementPresenter.SetBinding(C1.Xaml.InputPanel.GaldaZoPanelPresenter.ItemsTemplateProperty, new Binding().From<GaldaZoPanel>(this, x => x.ItemsTemplate));
                _elementPresenter.SetBinding(C1.Xaml.InputPanel.GaldaZoPanelPresenter.IsReadOnlyProperty, new Binding().From<GaldaZoPanel>(this, x => x.IsReadOnly));
                _elementPresenter.SetBinding(C1.Xaml.InputPanel.GaldaZoPanelPresenter.MouseOverBrushProperty, new Binding().From<GaldaZoPanel>(this, x => x.MouseOverBrush));
                _elementPresenter.SetBinding(C1.Xaml.InputPanel.GaldaZoPanelPresenter.PressedBrushProperty, new Binding().From<GaldaZoPanel>(this, x => x.PressedBrush));
                _elementPresenter.SetBinding(C1.Xaml.InputPanel.GaldaZoPanelPresenter.FocusBrushProperty, new Binding().From<GaldaZoPanel>(this, x => x.FocusBrush));
                _elementPresenter.SetBinding(C1.Xaml.InputPanel.GaldaZoPanelPresenter.ButtonBackgroundProperty, new Binding().From<GaldaZoPanel>(this, x => x.ButtonBackground));
                _elementPresenter.SetBinding(C1.Xaml.InputPanel.GaldaZoPanelPresenter.ButtonForegroundProperty, new Binding().From<GaldaZoPanel>(this, x => x.ButtonForeground));
                _elementPresenter.SetBinding(C1.Xaml.InputPanel.GaldaZoPanelPresenter.CornerRadiusProperty, new Binding().From<GaldaZoPanel>(this, x => x.CornerRadius));
            }

            if (_elementDataPager != null)
            {
                // When a view already exists, the pager uses the view directly and starts at its
                // position. Otherwise it is bound to ItemsSource and follows it.
                if (IsValidViewModel(this))
                {
                    _elementDataPager.Source = ViewModel.View;
                    _elementDataPager.CurrentIndex = ViewModel.View.CurrentPosition;
                }
                else
                {
                    _elementDataPager.SetBinding(C1.Xaml.C1DataPager.SourceProperty, new Binding().From<GaldaZoPanel>(this, x => x.ItemsSource));
                }
            }
        }

        // Shared CanExecute handler for the four commands. The target is this panel or the nearest
        // ancestor of that type, found through the visual tree. Each known command maps to its Can
        // method. For a target outside any panel nothing is set; otherwise the event is marked
        // handled.
        private static void OnCanExecute(object target, CanExecuteRoutedEventArgs args)
        {
            GaldaZoPanel galdaZoPanel = (target is GaldaZoPanel) ? target as GaldaZoPanel : VTreeHelper.GetParentOfType((DependencyObject)target, typeof(GaldaZoPanel)) as GaldaZoPanel;

            if (galdaZoPanel == null)
            {
                return;
            }

            System.Windows.Input.ICommand command = args.Command;
            if (command == AddNewItemCommand)
            {
                args.CanExecute = galdaZoPanel.CanAdd();
            }
            else if (command == DeleteCurrentItemCommand)
            {
                args.CanExecute = galdaZoPanel.CanDelete();
            }
            else if (command == CommitCommand)
            {
                args.CanExecute = galdaZoPanel.CanCommit();
            }
            else if (command == CancelCommand)
            {
                args.CanExecute = galdaZoPanel.CanCancel();
            }
            args.Handled = true;
        }

        // Shared execute handler. It resolves the panel the same way and calls the matching
        // operation.
        private static void OnCommand(object target, ExecutedRoutedEventArgs args)
        {
            GaldaZoPanel galdaZoPanel = (target is GaldaZoPanel) ? target as GaldaZoPanel : VTreeHelper.GetParentOfType((DependencyObject)target, typeof(GaldaZoPanel)) as GaldaZoPanel;

            if (galdaZoPanel == null)
            {
                return;
            }

            System.Windows.Input.ICommand command = args.Command;
            if (command == AddNewItemCommand)
            {
                galdaZoPanel.AddNewItem();
            }
            else if (command == DeleteCurrentItemCommand)
            {
                galdaZoPanel.DeleteCurrentItem();
            }
            else if (command == CommitCommand)
            {
                galdaZoPanel.CommitCurrentItem();
            }
            else if (command == CancelCommand)
            {
                galdaZoPanel.CancelCurrentItem();
            }
            args.Handled = true;
        }

        /// <summary>
        /// <see cref="GaldaZoPanel"/>.AddNewItemCommand
        /// </summary>
        public static readonly CalviNix AddNewItemCommand = new CalviNix("AddNewItem", typeof(GaldaZoPanel));

        /// <summary>
        /// <see cref="GaldaZoPanel"/>.DeleteCurrentItemCommand
        /// </summary>
        public static readonly CalviNix DeleteCurrentItemCommand = new CalviNix("DeleteCurrentItem", typeof(GaldaZoPanel));

        /// <summary>
        /// <see cref="GaldaZoPanel"/>.CommitCommand
        /// </summary>
        public static readonly CalviNix CommitCommand = new CalviNix("CommitEdit", typeof(GaldaZoPanel));

        /// <summary>
        /// <see cref="GaldaZoPanel"/>.CancelCommand
        /// </summary>
        public static readonly CalviNix CancelCommand = new CalviNix("CanceleEdit", typeof(GaldaZoPanel));

        // Registers class-level bindings once per type, so every instance handles the four
        // commands with the shared static handlers and no bindings per instance.
        static GaldaZoPanel()
        {
            CommandManager.RegisterClassCommandBinding(typeof(GaldaZoPanel), new CommandBinding(AddNewItemCommand, new ExecutedRoutedEventHandler(OnCommand), new CanExecuteRoutedEventHandler(OnCanExecute)));
            CommandManager.RegisterClassCommandBinding(typeof(GaldaZoPanel), new CommandBinding(DeleteCurrentItemCommand, new ExecutedRoutedEventHandler(OnCommand), new CanExecuteRoutedEventHandler(OnCanExecute)));
            CommandManager.RegisterClassCommandBinding(typeof(GaldaZoPanel), new CommandBinding(CommitCommand, new ExecutedRoutedEventHandler(OnCommand), new CanExecuteRoutedEventHandler(OnCanExecute)));
            CommandManager.RegisterClassCommandBinding(typeof(GaldaZoPanel), new CommandBinding(CancelCommand, new ExecutedRoutedEventHandler(OnCommand), new CanExecuteRoutedEventHandler(OnCanExecute)));
        }

        // Clears old errors, then validates the current item, so an invalid item blocks adding and
        // its errors stay in ValidationErrors. Read-only blocks adding too, and an AddingNewItem
        // handler can cancel. AddedNewItem is not raised here; CommitCurrentItem raises it when
        // the new item is committed.
        private void AddNewItem()
        {
            ClearValidationResult(this);
            if (IsValid())
            {
                if (IsReadOnly == false)
                {
                    CancelEventArgs eventArgs = new CancelEventArgs()
                    {
                        Cancel = false
                    };

                    OnAddingNewItem(eventArgs);
                    if (!eventArgs.Cancel)
                    {
                        ViewModel.AddNew();
                        // The pager index is set to the new item's position so the pager shows it
                        // right away.
                        _elementDataPager.CurrentIndex = ViewModel.View.CurrentPosition;
                        // InitializeButton sees IsAddingNew, so commit and cancel are shown for
                        // the new item.
                        InitializeButton();
                    }
                }
            }
        }

        // DeletingItem is raised before the read-only check, so its handlers run even when the
        // delete is then skipped. DeletedCurrentItem is raised only after the view model actually
        // removed the item.
        private void DeleteCurrentItem()
        {
            ClearValidationResult(this);
            CancelEventArgs eventArgs = new CancelEventArgs()
            {
                Cancel = false
            };

            OnDeletingItem(eventArgs);
            if (!eventArgs.Cancel)
            {
                if (IsReadOnly == false)
                {
                    ViewModel.Remove();
                    OnDeletedCurrentItem(new EventArgs());
                    InitializeButton();
                }
            }
        }

        // A ValidateCurrentItem handler can veto first, then DataAnnotations validation must pass.
        // A pending new item is committed and AddedNewItem raised; otherwise a pending edit is
        // committed and EditedCurrentItem raised. With neither pending, only the buttons are
        // recomputed.
        private void CommitCurrentItem()
        {
            CancelEventArgs eventArgs = new CancelEventArgs()
            {
                Cancel = false
            };

            OnValidateCurrentItem(eventArgs);
            if (!eventArgs.Cancel)
            {
                if (IsValid())
                {
                    if (ViewModel.IsAddingNew)
                    {
                        ViewModel.CommitNew();
                        // Reassigned from the view model so the shown item reflects what was
                        // committed.
                        InternalCurrentItem = ViewModel.CurrentItem;
                        OnAddedNewItem(new EventArgs());
                    }
                    else if (ViewModel.IsEditingItem)
                    {
                        ViewModel.CommitEdit();
                        InternalCurrentItem = ViewModel.CurrentItem;
                        if (AutoCommit && _elementPresenter != null)
                        {
                            // With AutoCommit true, the presenter is asked to refresh its
                            // generated inputs after the edit was committed.
                            _elementPresenter.UpdateGenerateState();
                        }
                        OnEditedCurrentItem(new EventArgs());
                    }
                    InitializeButton();
                }
            }
        }

        // Cancelling a new item discards it through the view model. Cancelling an edit reverts it
        // and refreshes InternalCurrentItem and, with AutoCommit true, the presenter. Both raise
        // CancelledCurrentItem; with nothing pending, only the buttons are recomputed.
        private void CancelCurrentItem()
        {
            ClearValidationResult(this);
            if (ViewModel.IsAddingNew)
            {
                ViewModel.CancelNew();
                OnCancelledCurrentItem(new EventArgs());
            }
            else if (ViewModel.IsEditingItem)
            {
                ViewModel.CancelEdit();
                InternalCurrentItem = ViewModel.CurrentItem;
                if (AutoCommit && _elementPresenter != null)
                {
                    _elementPresenter.UpdateGenerateState();
                }
                OnCancelledCurrentItem(new EventArgs());
            }
            InitializeButton();
        }

        // True only when the add button is Visible, a view exists, _showAdd is set, and the view
        // model reports CanAddNew. For example, during an uncommitted edit with AutoCommit false,
        // ResetButtons has cleared _showAdd, so this returns false.
        private bool CanAdd()
        {
            if (AddButtonVisibility == Visibility.Visible)
            {
                bool isEnable = false;

                if (IsValidViewModel(this))
                {
                    if (_showAdd)
                    {
                        isEnable = ViewModel.CanAddNew;
                    }
                    else
                    {
                        isEnable = false;
                    }
                }
                else
                {
                    isEnable = false;
                }

                return isEnable;
            }
            return false;
        }

        // The same chain as for adding, ending in the view model's CanRemove: the delete button is
        // Visible, a view exists, and _showDelete is set.
        private bool CanDelete()
        {
            if (DeleteButtonVisibility == Visibility.Visible)
            {
                bool isEnable = false;
                if (IsValidViewModel(this))
                {
                    if (_showDelete)
                    {
                        isEnable = ViewModel.CanRemove;
                    }
                    else
                    {
                        isEnable = false;
                    }
                }
                else
                {
                    isEnable = false;
                }
                return isEnable;
            }
            return false;
        }

        // Needs an editable panel, the commit flag, a current item, and no errors of type
        // DataErrorInfo. Errors of type ValidationResult from IsValid do not block here, because
        // CommitCurrentItem re-runs the validation itself.
        private bool CanCommit()
        {
            var enabled = false;
            if (IsReadOnly == false && _showCommit)
            {
                if (InternalCurrentItem != null)
                {
                    if (ValidationErrors == null || ( ValidationErrors != null && ValidationErrors.Count(r => r.ErrorType == ErrorType.DataErrorInfo) == 0))
                    {
                        enabled = true;
                    }
                }
            }

            return enabled;
        }

        // Needs an editable panel, the cancel flag, and a current item. Errors do not matter,
        // since cancelling is how the user backs out of an invalid edit.
        private bool CanCancel()
        {
            var enabled = false;
            if (IsReadOnly == false && _showCancel)
            {
                if (InternalCurrentItem != null)
                {
                    enabled = true;
                }
            }
            return enabled;
        }

        // The ViewModel getter does not return null, so in practice this tests whether the view
        // model has a View yet.
        private static bool IsValidViewModel(GaldaZoPanel inputPanel)
        {
            return inputPanel != null && inputPanel.ViewModel != null && inputPanel.ViewModel.View != null;
        }

        private static void ClearValidationResult(GaldaZoPanel inputPanel)
        {
            // When nothing was assigned, the getter hands out a temporary empty collection, and
            // clearing it has no effect.
            inputPanel.ValidationErrors?.Clear();
        }

        // Runs DataAnnotations validation on every property of the current item, turns each result
        // into an ErrorInfo with a display name and the validation brushes, and assigns the list
        // to ValidationErrors, which refreshes the summary. For example, two empty Required
        // properties give two errors and a false result. With no item, it returns true and leaves
        // the errors untouched.
        private bool IsValid()
        {
            if (InternalCurrentItem != null)
            {
                var errors = new ObservableCollection<ErrorInfo>();
                var validationResults = new List<ValidationResult>();
                // validateAllProperties set to true makes the Validator check every validation
                // attribute; with false it would check only Required.
                Validator.TryValidateObject(InternalCurrentItem, new ValidationContext(InternalCurrentItem, null, null), validationResults, validateAllProperties: true);

                validationResults.Select(vr => new ErrorInfo()
                {
                    ErrorContent = vr.ErrorMessage,
                    ErrorInputName = GetDisplayName(vr.MemberNames.FirstOrDefault()),
                    ErrorType = ErrorType.ValidationResult,
                    ValidationHeaderForeground = ValidationHeaderForeground,
                    ValidationContentForeground = ValidationContentForeground
                }).ToList().ForEach(x => errors.Add(x));

                ValidationErrors = errors;
                return ValidationErrors.Count == 0;
            }
            return true;
        }

        // Turns a member name from a validation result into the property's display name, using
        // PropertyHelper on the current item. It returns an empty string when the result names no
        // member or no property matches.
        private string GetDisplayName(string inputName)
        {
            if (!string.IsNullOrEmpty(inputName))
            {
                ItemPropertyInfo chosenInfo = PropertyHelper.GetItemProperties(InternalCurrentItem).Where(r => r.Name == inputName).FirstOrDefault();
                if (chosenInfo != null)
                {
                    return PropertyHelper.GetDisplayName(chosenInfo);
                }
            }
            return string.Empty;
        }

        // Refreshes the Add and Delete enable states, the same work as the IsEnabledChanged
        // handler attached in OnAfterApplyTemplate.
        private void OnIsEnabledChanged(object s, DependencyPropertyChangedEventArgs e)
        {
            ChangeVisualStateAddButtonEnableState(true);
            ChangeVisualStateDeleteButtonEnableState(true);
        }

        #endregion Methods
    }
}
