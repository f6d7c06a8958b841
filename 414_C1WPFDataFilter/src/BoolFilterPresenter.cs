using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using C1.WPF.Core;
using C1.Util.Licensing;
using System;
using C1.WPF.DataFilter.Resources;

namespace C1.WPF.DataFilter
{
    /// <summary>
    /// Represents a control to edit boolean filters in a FilterEditor.
    /// </summary>
    [TemplatePart(Name = "Condition", Type = typeof(CheckBox))]
    [Obsolete("Please use ThreeStateBoolFilterPresenter instead")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public class BoolFilterPresenter : Control, IComponent, IDisposable
    {
        #region Fields

        /// <summary>
        /// Assigned in OnApplyTemplate from the template part named "Condition"; null until a
        /// template has been applied, and also null if the template holds no CheckBox under that
        /// name.
        /// </summary>
        private CheckBox _elementCondition;

        #endregion

        #region Dependency Properties

        /// <summary>
        /// Identifies the <see cref="Filter"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FilterProperty;

        /// <summary>
        /// Identifies the <see cref="HeaderContent"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderContentProperty;

        /// <summary>
        /// Identifies the <see cref="HeaderTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderTemplateProperty;

        /// <summary>
        /// Identifies the <see cref="ConditionContent"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ConditionContentProperty;

        /// <summary>
        /// Identifies the <see cref="ConditionContentTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ConditionContentTemplateProperty;

        /// <summary>
        /// Gets or sets the <see cref="BoolFilter"/> edited by this presenter.
        /// </summary>
        public BoolFilter Filter
        {
            get { return (BoolFilter)GetValue(FilterProperty); }
            set { SetValue(FilterProperty, value); }
        }

        /// <summary>
        /// Gets or sets the content of the header.
        /// </summary>
        public object HeaderContent
        {
            get { return GetValue(HeaderContentProperty); }
            set { SetValue(HeaderContentProperty, value); }
        }

        /// <summary>
        /// Gets or sets the template of the header.
        /// </summary>
        public DataTemplate HeaderTemplate
        {
            get { return (DataTemplate)GetValue(HeaderTemplateProperty); }
            set { SetValue(HeaderTemplateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the content of the condition.
        /// </summary>
        public object ConditionContent
        {
            get { return GetValue(ConditionContentProperty); }
            set { SetValue(ConditionContentProperty, value); }
        }

        /// <summary>
        /// Gets or sets the template of the condition content.
        /// </summary>
        public DataTemplate ConditionContentTemplate
        {
            get { return (DataTemplate)GetValue(ConditionContentTemplateProperty); }
            set { SetValue(ConditionContentTemplateProperty, value); }
        }

        #endregion

        #region Constructors

        static BoolFilterPresenter()
        {
            // Registered with the plain WPF API and no callback, so replacing Filter after the
            // template is applied does not move the event subscription or refresh the check box.
            FilterProperty = DependencyProperty.Register("Filter", typeof(BoolFilter), typeof(BoolFilterPresenter));
            // The change callbacks on these registrations are empty, so setting these properties
            // only stores the value and the template bindings pick it up.
            HeaderContentProperty = DependencyPropertyEx.Register<BoolFilterPresenter, object>("HeaderContent", null, null, (c, o, n) => { }, false);
            HeaderTemplateProperty = DependencyPropertyEx.Register<BoolFilterPresenter, DataTemplate>("HeaderTemplate", null, null, (c, o, n) => { }, false);
            ConditionContentProperty = DependencyPropertyEx.Register<BoolFilterPresenter, object>("ConditionContent", null, null, (c, o, n) => { }, false);
            ConditionContentTemplateProperty = DependencyPropertyEx.Register<BoolFilterPresenter, DataTemplate>("ConditionContentTemplate", null, null, (c, o, n) => { }, false);
            // Points the default style key at this type so the theme style supplies the template
            // that holds the "Condition" part.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(BoolFilterPresenter), new FrameworkPropertyMetadata(typeof(BoolFilterPresenter)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BoolFilterPresenter"/> class.
        /// </summary>
        public BoolFilterPresenter()
        {
            // The theme is taken from the control's context once at construction; Dispose releases
            // it and sets it to null.
            Theme = ThemeEx.ForContext(this);
            LicenseHelper.Validate(typeof(BoolFilterPresenter), this);
        }

        #endregion

        #region Methods

        #region Initialization

        /// <summary>
        /// Called when the template is applied; initializes the UI.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // Call the base implementation.
            base.OnApplyTemplate();

            // Set before the UI is wired, so Dispose sees it as initialized even if InitializeUI
            // throws.
            IsUIInitialized = true;

            _elementCondition = GetTemplateChild("Condition") as CheckBox;

            // Initialize the UI.
            this.InitializeUI();
        }

        /// <summary>
        /// Requires Filter to be set and the "Condition" part to be present; either one missing
        /// throws NullReferenceException. Each call adds another PropertyChanged and Click handler,
        /// so a second template application doubles them.
        /// </summary>
        private void InitializeUI()
        {
            this.Filter.PropertyChanged += Filter_PropertyChanged;
            _elementCondition.Click += _elementCondition_Click;
            // Copies the filter state into the check box once; after this, Filter_PropertyChanged
            // keeps "Value" and "Text" in sync.
            _elementCondition.IsChecked = this.Filter.Value;
            _elementCondition.Content = this.Filter.Text;
        }

        #endregion

        #region Event Handlers

        private void _elementCondition_Click(object sender, RoutedEventArgs e)
        {
            // A two-state check box always has IsChecked set to true or false, so the cast holds;
            // a three-state box with IsChecked null would throw here.
            this.Filter.SetValue((bool)_elementCondition.IsChecked, true);
        }

        private void Filter_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Property names are matched as literal strings, so renaming a filter property without
            // updating these cases silently stops the sync.
            switch (e.PropertyName)
            {
                case "Text":
                    {
                        _elementCondition.Content = this.Filter.Text;
                        break;
                    }

                case "HeaderText":
                    {
                        // The header follows ActualHeaderText, not the raw HeaderText, and is only
                        // refreshed when "HeaderText" is raised.
                        this.HeaderContent = this.Filter.ActualHeaderText;
                        break;
                    }

                case "Value":
                    {
                        // Setting IsChecked from code raises no Click, so this does not write the
                        // value back to the filter and cause a loop.
                        _elementCondition.IsChecked = this.Filter.Value;
                        break;
                    }
            }
        }
        #endregion

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets whether the UI of the <see cref="BoolFilterPresenter"/> is initialized.
        /// </summary>
        private bool IsUIInitialized
        {
            get;
            set;
        }
        #endregion

        #region Implements IComponent

        #region IComponent methods

        public bool IsDisposed { get; private set; }

        public ISite Site { get; set; }

        public event EventHandler Disposed;

        /// <summary>
        /// Releases the resources used by the <see cref="BoolFilterPresenter"/>.
        /// </summary>
        public void Dispose()
        {
            // Only the flag is cleared here; the handlers attached to Filter and the check box
            // stay attached after Dispose.
            if (IsUIInitialized)
            {
                IsUIInitialized = false;
            }
            Theme?.Dispose();
            Theme = null;
            IsDisposed = true;
            Disposed?.Invoke(this, new EventArgs());
        }

        #endregion

        #region IComponent properties

        internal ThemeEx Theme { get; set; }

        #endregion

        #endregion
    }
}
