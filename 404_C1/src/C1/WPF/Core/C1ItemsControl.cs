using C1.Util.Licensing;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace C1.WPF.Core
{
    /// <summary>
    /// Represents an items control that supports item style and item template.
    /// </summary>
    [LicenseProvider()]
    public class C1ItemsControl : ItemsControl, IDependencyObject
    {
        /// <summary>
        /// Becomes true once OnApplyTemplate has finished without an error message.
        /// </summary>
        internal bool _isLoaded;
        #region Dependency Properties

        /// <summary>
        /// Identifies the <see cref="ItemTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemTemplateProperty = DependencyPropertyEx.Register<C1ItemsControl, DataTemplate>(
            nameof(ItemTemplate), 
            null,
            onPropertyChanged: (c, o, n) => c.OnItemTemplatePropertyChanged(o, n));

        #endregion Dependency Properties
        #region Overrides

        /// <summary>
        /// Returns a container object that can represent an item in an ItemsControl.
        /// </summary>
        protected override DependencyObject GetContainerForItemOverride()
        {
            // The container's Style is bound to ItemContainerStyle, so later changes to that style
            // reach containers that already exist.
            var cell = new ContentControl();
            cell.SetBinding(StyleProperty, new Binding().From(this, x => x.ItemContainerStyle));
            return cell;
        }
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            // An item that is its own container gets no template or content.
            if (element == item) return;
            var cell = element as ContentControl;
            // A template selector takes precedence over ItemTemplate.
            var template = ItemTemplateSelector != null ? ItemTemplateSelector.SelectTemplate(item, element) : ItemTemplate;
            cell.ContentTemplate = template;
            cell.Content = item;
        }

        /// <summary>
        /// Clears the template and content so a recycled container does not keep the previous item.
        /// </summary>
        protected override void ClearContainerForItemOverride(DependencyObject element, object item)
        {
            if (element == item) return;
            var cell = element as ContentControl;
            cell.ContentTemplate = null;
            cell.Content = null;
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Gets or sets the template to apply to each item for display.
        /// </summary>
        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        private void OnItemTemplatePropertyChanged(DataTemplate oldValue, DataTemplate newValue)
        {
            // Containers already generated take the new template, as with the base ItemTemplate.
            if (ItemTemplateSelector == null)
            {
                for (int i = 0; i < Items.Count; i++)
                {
                    if (ItemContainerGenerator.ContainerFromIndex(i) is ContentControl container && container != Items[i])
                    {
                        container.ContentTemplate = ItemTemplate;
                    }
                }
            }
        }

        #endregion Public properties

        //-------------------------------------------------------------------
        //
        //  Constructors
        //
        //-------------------------------------------------------------------
        #region Constructors

        static C1ItemsControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1ItemsControl), new FrameworkPropertyMetadata(typeof(C1ItemsControl)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1ItemsControl"/> class.
        /// </summary>
        public C1ItemsControl()
        {
            LicenseHelper.Validate(typeof(C1ItemsControl), this);
        }

        #endregion Constructors

        #region UI Composition & Layout
        void InitializeUI()
        {

        }
        #endregion UI Composition & Layout

        #region Overrides

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate" />. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            if (_isLoaded)
            {
                _isLoaded = false;
            }

            // The message stays empty here, so the branch below calls InitializeUI.
            string exceptionMessage = string.Empty;

            // Invokes base implementation
            base.OnApplyTemplate();
            _isLoaded = true;

            // throw exception if templates is wrong.
            if (!string.IsNullOrEmpty(exceptionMessage))
            {
                _isLoaded = false;                
                if (Template == null) return;
                if (!this.IsDesignTime())
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1ItemsControl.\nDetails: {0}", exceptionMessage));
                }
            }
            else
            {
                InitializeUI();
            }
        }

        #endregion Overrides
    }

    /// <summary>
    /// Represents an items control whose item containers display a header.
    /// </summary>
    public class C1HeaderedItemsControl : C1ItemsControl
    {
        /// <summary>
        /// A separate field from C1ItemsControl._isLoaded, so each class tracks its own template
        /// state.
        /// </summary>
        internal bool _isLoaded;
        #region Dependency Properties

        /// <summary>
        /// Identifies the <see cref="HeaderTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderTemplateProperty = DependencyPropertyEx.Register<C1HeaderedItemsControl, DataTemplate>(
            nameof(HeaderTemplate),
            null,
            onPropertyChanged: (c, o, n) => c.OnHeaderTemplatePropertyChanged(o, n));

        public static readonly DependencyProperty HeaderTemplateSelectorProperty = DependencyPropertyEx.Register<C1HeaderedItemsControl, DataTemplateSelector>(
            nameof(HeaderTemplateSelector), 
            null,
            onPropertyChanged: (c, o, n) => c.OnHeaderTemplateSelectorPropertyChanged(o, n));

        #endregion Dependency Properties
        #region Overrides

        /// <summary>
        /// C1HeaderedContentControl items are used directly as their own containers.
        /// </summary>
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is C1HeaderedContentControl;
        }

        /// <summary>
        /// Returns a container object that can represent an item in an ItemsControl.
        /// </summary>
        protected override DependencyObject GetContainerForItemOverride()
        {
            var cell = new C1HeaderedContentControl();
            // As in the base class, the container style follows ItemContainerStyle through a
            // binding.
            cell.SetBinding(StyleProperty, new Binding().From(this, x => x.ItemContainerStyle));
            return cell;
        }
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            if (element == item) return;
            // The base method first sets the content and content template, then the header is
            // added.
            base.PrepareContainerForItemOverride(element, item);
            var cell = element as C1HeaderedContentControl;
            if (cell != null)
            {
                // A header template selector takes precedence over HeaderTemplate.
                var headerTemplate = HeaderTemplateSelector != null ? HeaderTemplateSelector.SelectTemplate(item, element) : HeaderTemplate;
                cell.HeaderTemplate = headerTemplate;
                // A UIElement item is already the container's Content, and a visual can have only
                // one parent, so it is not also used as the Header.
                if (!(item is UIElement)) cell.Header = item;
            }
        }

        protected override void ClearContainerForItemOverride(DependencyObject element, object item)
        {
            if (element == item) return;
            base.ClearContainerForItemOverride(element, item);
            var cell = element as C1HeaderedContentControl;
            if (cell != null)
            {
                cell.HeaderTemplate = null;
                // Mirrors the preparation step, so a UIElement item's Header is left untouched.
                if (!(item is UIElement)) cell.Header = null;
            }
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Gets or sets the template to apply to each item header for display.
        /// </summary>
        public DataTemplate HeaderTemplate
        {
            get { return (DataTemplate)GetValue(HeaderTemplateProperty); }
            set { SetValue(HeaderTemplateProperty, value); }
        }

        private void OnHeaderTemplatePropertyChanged(DataTemplate oldValue, DataTemplate newValue)
        {

        }

        public DataTemplateSelector HeaderTemplateSelector
        {
            get { return (DataTemplateSelector)GetValue(HeaderTemplateSelectorProperty); }
            set { SetValue(HeaderTemplateSelectorProperty, value); }
        }

        private void OnHeaderTemplateSelectorPropertyChanged(DataTemplateSelector oldValue, DataTemplateSelector newValue)
        {

        }

        #endregion Public properties

        //-------------------------------------------------------------------
        //
        //  Constructors
        //
        //-------------------------------------------------------------------
        #region Constructors

        static C1HeaderedItemsControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1HeaderedItemsControl), new FrameworkPropertyMetadata(typeof(C1HeaderedItemsControl)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1HeaderedItemsControl"/> class.
        /// </summary>
        public C1HeaderedItemsControl()
        {
            LicenseHelper.Validate(typeof(C1HeaderedItemsControl), this);
        }

        #endregion Constructors

        #region Overrides

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate" />. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            if (_isLoaded)
            {
                _isLoaded = false;
            }
            // The message stays empty here, so the exception branch is not taken.
            string exceptionMessage = string.Empty;

            // Invokes base implementation
            base.OnApplyTemplate();
            _isLoaded = true;

            // throw exception if templates is wrong.
            if (!string.IsNullOrEmpty(exceptionMessage))
            {
                _isLoaded = false;
                if (Template == null) return;
                if (!this.IsDesignTime())
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1HeaderedItemsControl.\nDetails: {0}", exceptionMessage));
                }
            }
            else
            {
            }
        }

        #endregion Overrides
    }
}
