using System;
using System.Windows;
using C1.WPF.Core;
using System.Windows.Controls;
using C1.CodeGeneration;
using C1.Util.Licensing;
using C1.WPF.Utilities; // Include the utility namespace

namespace C1.WPF.Core
{
    [System.ComponentModel.LicenseProvider()]
    [C1Control]
    public class C1ItemsControl : System.Windows.Controls.ItemsControl, IDependencyObject, IDisposable
    {
        #region DependencyProperty generation

        static C1ItemsControl()
        {
            // This makes theme style lookup use this type rather than the base ItemsControl.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1ItemsControl), new FrameworkPropertyMetadata(typeof(C1ItemsControl)));
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            var container = new ContentControl();
            // The container's Style is bound to ItemContainerStyle, so changing that property
            // restyles containers that already exist.
            container.SetBinding(StyleProperty, BindingEx.From(new System.Windows.Data.Binding(), this, x => x.ItemContainerStyle));
            return container;
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            // When an item is its own container, element and item are the same object, so nothing
            // is wrapped or templated.
            if (!object.Equals(element, item))
            {
                if (element is ContentControl container)
                {
                    // The selector takes precedence over ItemTemplate, and its result may be null.
                    var t = ItemTemplateSelector != null ? ItemTemplateSelector.SelectTemplate(item, element) : ItemTemplate;
                    // A template that is already on the container, such as one set through
                    // ItemContainerStyle, is kept. Only a null ContentTemplate is filled in here.
                    if (container.ContentTemplate == null)
                    {
                        container.ContentTemplate = t;
                    }
                    container.Content = item;
                }
            }
        }

        protected override void ClearContainerForItemOverride(DependencyObject element, object item)
        {
            if (!object.Equals(element, item))
            {
                if (element is ContentControl container)
                {
                    // Clearing the template lets a reused container pick a fresh template in
                    // PrepareContainerForItemOverride, which only assigns one when ContentTemplate
                    // is null.
                    container.ClearValue(ContentControl.ContentTemplateProperty);
                    container.Content = null;
                }
            }
        }

        private bool IsUIInitialized { get; set; } = false;

        #endregion

        #region ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="C1ItemsControl"/> class.
        /// </summary>
        public C1ItemsControl()
        {
            // The licence is checked every time an instance is constructed.
            LicenseHelper.Validate(typeof(C1ItemsControl), this);
        }

        /// <summary>
        /// Destructor.
        /// </summary>
        ~C1ItemsControl()
        {
            // Passing false keeps the finalizer thread away from managed state.
            Dispose(false);
        }

        /// <summary>
        /// Invoked whenever application code or internal processes (such as a rebuilding layout pass) call ApplyTemplate. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            var disposing = IsUIInitialized;
            base.OnApplyTemplate();
            // This is set only after the base template is applied, so it is false during the first
            // call and true on every later call.
            IsUIInitialized = true;
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Gets or sets a value indicating whether this instance is disposed.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is disposed; otherwise, <c>false</c>.
        /// </value>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Releases all resources used by this <see cref="T:System.Windows.Controls.Control"/>.
        /// </summary>
        /// <remarks>Call <see cref="Dispose()"/> when you are finished using <see cref="T:System.Windows.Controls.Control"/>. The Dispose method
        /// leaves the <see cref="T:System.Windows.Controls.Control"/> in an unusable state. After
        /// calling Dispose, you must release all references to
        /// <see cref="T:System.Windows.Controls.Control"/> so the garbage collector can reclaim the memory that
        /// the <see cref="T:System.Windows.Controls.Control"/> was occupying.</remarks>
        public void Dispose()
        {
            Dispose(true);
            // Explicit disposal has already run, so the finalizer is not needed.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Calling Dispose a second time does nothing.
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

        #region Object Model

        [C1DependencyProperty]
        private DataTemplate _itemTemplate;

        /// <summary>
        /// Gets or sets the <see cref="DataTemplate" />.
        /// </summary>
        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        // Using a DependencyProperty as the backing store for ItemTemplate.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ItemTemplateProperty =
            DependencyPropertyEx.Register<C1ItemsControl, DataTemplate>("ItemTemplate", null, null, (C1ItemsControl c, DataTemplate o, DataTemplate n) => { }, null, false);

        /// <summary>
        /// Values are passed to C1View.OnValidateCornerRadius before they are stored.
        /// </summary>
        [C1DependencyProperty(ValidationCallback = "OnValidateCornerRadius")]
        private CornerRadius _cornerRadius;

        /// <summary>
        /// Gets or sets the <see cref="CornerRadius" />.
        /// </summary>
        public CornerRadius CornerRadius
        {
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        // Using a DependencyProperty as the backing store for CornerRadius.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty CornerRadiusProperty =
            DependencyPropertyEx.Register<C1ItemsControl, CornerRadius>("CornerRadius", default(CornerRadius), null, (C1ItemsControl c, CornerRadius o, CornerRadius n) => { }, C1View.OnValidateCornerRadius, false);
        #endregion
    }
}
