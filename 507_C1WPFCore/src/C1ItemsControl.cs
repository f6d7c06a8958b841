#nullable enable

using C1.CodeGeneration;
using C1.Util.Licensing;
using C1.WPF;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace C1.WPF.Core
{
    /// <summary>
    /// Represents a item control hosting content
    /// </summary>
    [LicenseProvider]
    [C1Control]
    public class C1ItemsControl : ItemsControl, IDependencyObject, IDisposable
    {
        #region static

        /// <summary>
        /// Hides ItemsControl.ItemTemplate. Containers read this property, and the base
        /// ItemTemplate is left unset.
        /// </summary>
        public static readonly DependencyProperty ItemTemplateProperty = DependencyPropertyEx.Register<C1ItemsControl, DataTemplate>(nameof(ItemTemplate), default(DataTemplate), null, (c, o, n) =>
        {
            if (c.ItemTemplateSelector == null)
            {
                for (int i = 0; i < c.Items.Count; i++)
                {
                    if (c.ItemContainerGenerator.ContainerFromIndex(i) is ContentControl container && container != c.Items[i])
                    {
                        container.ContentTemplate = c.ItemTemplate;
                    }
                }
            }
        }, null, false);

        /// <summary>
        /// Values are checked by C1View.OnValidateCornerRadius before they are stored.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty = DependencyPropertyEx.Register<C1ItemsControl, CornerRadius>(nameof(CornerRadius), default(CornerRadius), null, (c, o, n) =>
        {
        }, C1View.OnValidateCornerRadius, false);

        #endregion

        #region field
        [C1DependencyProperty]
        private DataTemplate? _itemTemplate;

        [C1DependencyProperty(ValidationCallback = "OnValidateCornerRadius")]
        private CornerRadius _cornerRadius;
        #endregion

        #region public
        /// <summary>
        /// Gets or sets the template used to display each item.
        /// </summary>
        public new DataTemplate? ItemTemplate
        {
            get { return (DataTemplate?)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the corner radius.
        /// </summary>
        public CornerRadius CornerRadius
        {
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }
        #endregion

        #region object model
        /// <inheritdoc />
        protected override DependencyObject GetContainerForItemOverride()
        {
            var container = new ContentControl();

            // Bound rather than copied, so changing ItemContainerStyle later restyles existing
            // containers.
            container.SetBinding(ContentControl.StyleProperty, BindingEx.From<C1ItemsControl>(new Binding(), this, x => x.ItemContainerStyle, null));

            return container;
        }

        /// <inheritdoc />
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            // An item that is its own container (a UIElement, by default) is left untouched.
            if (element != item)
            {
                if (element is ContentControl controlContainer)
                {
                    // A selector takes precedence over ItemTemplate. If it returns null, the item
                    // shows without a template.
                    var template = (this.ItemTemplateSelector != null) ? this.ItemTemplateSelector.SelectTemplate(item, element) : this.ItemTemplate;

                    controlContainer.ContentTemplate = template;
                    controlContainer.Content = item;
                }
            }
        }

        /// <inheritdoc />
        protected override void ClearContainerForItemOverride(DependencyObject element, object item)
        {
            // Mirrors the prepare step so a released container holds no reference to its item or
            // template.
            if (element != item)
            {
                if (element is ContentControl controlContainer)
                {
                    controlContainer.ContentTemplate = null;
                    controlContainer.Content = null;
                }
            }
        }
        #endregion

        #region private
        private bool IsUIInitialized
        {
            get;
            set;
        }
        #endregion

        #region lifetime
        static C1ItemsControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1ItemsControl), new FrameworkPropertyMetadata(typeof(C1ItemsControl)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1ItemsControl" /> class.
        /// </summary>
        public C1ItemsControl()
        {
            LicenseHelper.Validate(typeof(C1ItemsControl), this);
        }

        /// <summary>
        ///  Allow the object to attempt to free resources and perform other cleanup operations before the object is reclaimed by garbage collection.
        /// </summary>
        ~C1ItemsControl()
        {
            // The finaliser passes false, so only the IsDisposed flag is set.
            Dispose(false);
        }

        /// <inheritdoc />
        public override void OnApplyTemplate()
        {
            var templateApplied = this.IsUIInitialized;

            base.OnApplyTemplate();
            this.IsUIInitialized = true;
        }

        /// <summary>
        ///  Gets a value indicating whether this object has been disposed.
        /// </summary>
        public bool IsDisposed
        {
            get;
            private set;
        }

        /// <summary>
        /// Releases resources before the object is reclaimed by garbage collection.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases resources before the object is reclaimed by garbage collection.
        /// </summary>
        /// <param name="disposing">
        /// A value indicating whether it is necessary to free the managed resources.
        /// <c>True</c> if called from <see cref="Dispose()"/> method,
        /// <c>False</c> if called by Garbage Collector.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls do nothing after the first.
            if (!IsDisposed)
            {

                if (disposing && IsUIInitialized)
                {
                    IsUIInitialized = false;
                }

                IsDisposed = true;
            }
        }
        #endregion
    }
}
