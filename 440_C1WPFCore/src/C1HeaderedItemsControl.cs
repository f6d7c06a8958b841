using C1.CodeGeneration;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

#nullable enable

namespace C1.WPF.Core
{
    #region C1HeaderedItemsControl
    /// <summary>
    /// Represents <see cref="ItemsControl"/> with additional support of headered items using <see cref="C1HeaderedContentControl"/>.
    /// </summary>
    [C1Control]
    public partial class C1HeaderedItemsControl : C1ItemsControl, IComponent, IDisposable
    {
        /// <summary>
        /// Identifies the <see cref="HeaderTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderTemplateProperty;

        /// <summary>
        /// Gets or sets the data template used to display <see cref="C1HeaderedContentControl.Header"/> of each item.
        /// </summary>
        [C1DependencyProperty]
        private DataTemplate? _headerTemplate;

        /// <summary>
        /// Identifies the <see cref="HeaderTemplateSelector"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderTemplateSelectorProperty;

        /// <summary>
        /// Gets or sets a custom logic for choosing a template used to display <see cref="C1HeaderedContentControl.Header"/> of each item.
        /// </summary>
        [C1DependencyProperty]
        private DataTemplateSelector? _headerTemplateSelector;
    }
    #endregion

    #region Overrides
    public partial class C1HeaderedItemsControl
    {
        /// <summary>
        /// Determines if the specified item is (or is eligible to be) its own container
        /// </summary>
        /// <param name="item">The item for which to test the container type.</param>
        /// <returns>True if the item is (or is eligible to be) its own container; otherwise, false.</returns>
        protected override bool IsItemItsOwnContainerOverride(object? item)
            => item is C1HeaderedContentControl;

        /// <summary>
        /// Prepares the specified element to display the specified item.
        /// </summary>
        /// <param name="element">The element that is used to display the given item.</param>
        /// <param name="item">The specified item.</param>
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            // element equals item only when the item is already a C1HeaderedContentControl
            // (IsItemItsOwnContainerOverride). Such an item keeps its own Header, templates and
            // content.
            if (element != item)
            {
                // The base call sets ContentTemplate and Content on the container, since a
                // C1HeaderedContentControl is a ContentControl. It runs first, so the item is
                // already Content when the header is set below.
                base.PrepareContainerForItemOverride(element, item);

                if (element is C1HeaderedContentControl headeredContentControl)
                {
                    // The same precedence as item templates applies: HeaderTemplateSelector wins
                    // over HeaderTemplate. A selector returning null leaves the header without a
                    // template.
                    DataTemplate? dataTemplate = HeaderTemplateSelector != null ? HeaderTemplateSelector.SelectTemplate(item, element) : HeaderTemplate;
                    headeredContentControl.HeaderTemplate = dataTemplate;

                    // A UIElement item is already the container's Content, and an element can have
                    // only one parent, so it is not reused as the header. Example: the string "A"
                    // becomes both Content and Header. A Button becomes Content only, and Header
                    // stays unset.
                    if (item is not UIElement)
                        headeredContentControl.Header = item;
                }
            }
        }

        /// <summary>
        /// Undo the effects of the PrepareContainerForItemOverride method.
        /// </summary>
        /// <param name="element">The container element.</param>
        /// <param name="item">The item.</param>
        protected override void ClearContainerForItemOverride(DependencyObject element, object item)
        {
            if (element != item)
            {
                // The base call clears ContentTemplate and Content. The header is cleared the same
                // way it was set, so a UIElement item's Header, never assigned, is left alone.
                base.ClearContainerForItemOverride(element, item);

                if (element is C1HeaderedContentControl headeredContentControl)
                {
                    headeredContentControl.HeaderTemplate = null;

                    if (item is not UIElement)
                        headeredContentControl.Header = null;
                }
            }
        }

        /// <summary>
        /// Creates or identifies the element that is used to display the given item.
        /// </summary>
        /// <returns>The element that is used to display the given item.</returns>
        protected override DependencyObject GetContainerForItemOverride()
        {
            // Non-container items are wrapped in a C1HeaderedContentControl, so each item gets a
            // header area.
            C1HeaderedContentControl headeredContentControl = new C1HeaderedContentControl();

            // As in C1ItemsControl, the container Style follows this control's ItemContainerStyle.
            headeredContentControl.SetBinding(ContentControl.StyleProperty, BindingEx.From<C1HeaderedItemsControl>(new System.Windows.Data.Binding(), this, x => x.ItemContainerStyle, null));

            return headeredContentControl;
        }
    }
    #endregion

    #region IDependencyObject
    public partial class C1HeaderedItemsControl
    {
        /// <summary>
        /// Gets a value indicating whether the instance was initialized.
        /// </summary>
        private bool IsUIInitialized
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the Theme that owns the current instance and is used to access strings in <see cref="System.Windows.ResourceDictionary"/>.
        /// </summary>
        internal ThemeEx? Theme
        {
            get;
            set;
        }
    }
    #endregion

    #region Static ctor
    public partial class C1HeaderedItemsControl
    {
        static C1HeaderedItemsControl()
        {
            // Both header properties default to null and have empty change handlers. They take
            // effect only when a container is prepared, so a change does not reach containers
            // already prepared.
            HeaderTemplateProperty = DependencyPropertyEx.Register<C1HeaderedItemsControl, DataTemplate>(nameof(HeaderTemplate), null, null, (c, o, n) => { });
            HeaderTemplateSelectorProperty = DependencyPropertyEx.Register<C1HeaderedItemsControl, DataTemplateSelector>(nameof(HeaderTemplateSelector), null, null, (c, o, n) => { });

            // Gives this type its own default style key instead of inheriting C1ItemsControl's.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1HeaderedItemsControl), new FrameworkPropertyMetadata(typeof(C1HeaderedItemsControl)));
        }
    }
    #endregion

    #region Ctor
    public partial class C1HeaderedItemsControl
    {
        /// <summary>
        /// Creates a new instance of the <see cref="C1HeaderedItemsControl"/> class.
        /// </summary>
        public C1HeaderedItemsControl()
        {
            // The base constructor has already run, setting its own Theme and validating the
            // C1ItemsControl licence. This Theme hides the base one and is resolved separately,
            // and the licence is checked again for this type.
            Theme = ThemeEx.ForContext(this);
            C1.Util.Licensing.LicenseHelper.Validate(typeof(C1HeaderedItemsControl), this);
        }
    }
    #endregion

    #region Control
    public partial class C1HeaderedItemsControl
    {
        /// <inheritdoc />
        public override void OnApplyTemplate()
        {
            _ = IsUIInitialized;

            base.OnApplyTemplate();

            // Private to this class; hides the base flag of the same name.
            IsUIInitialized = true;
        }
    }
    #endregion

    #region IDisposable
    public partial class C1HeaderedItemsControl
    {
        /// <summary>
        /// Gets a value indicating whether this instance has been disposed.
        /// </summary>
        public bool IsDisposed
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets an implementation of the <see cref="T:System.ComponentModel.ISite" /> interface for a .NET component.
        /// </summary>
        public ISite Site
        {
            get;
            set;
        }

        /// <summary>
        /// Occurs when the Dispose method is called.
        /// </summary>
        public event EventHandler? Disposed;

        /// <summary>
        /// Performs tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            if (IsUIInitialized)
            {
                IsUIInitialized = false;
            }

            // Releases only this class's Theme; then Disposed is raised, with Theme already null.
            Theme?.Dispose();
            Theme = null;
            Disposed?.Invoke(this, new System.EventArgs());
        }
    }
    #endregion

    #region HeaderTemplate
    partial class C1HeaderedItemsControl
    {
        /// <summary>
        /// Gets or sets the data template used to display <see cref="C1HeaderedContentControl.Header"/> of each item.
        /// </summary>
        public DataTemplate? HeaderTemplate
        {
            get
            {
                return (DataTemplate?)GetValue(HeaderTemplateProperty);
            }
            set
            {
                SetValue(HeaderTemplateProperty, value);
            }
        }
    }
    #endregion

    #region HeaderTemplateSelector
    partial class C1HeaderedItemsControl
    {
        /// <summary>
        /// Gets or sets a custom logic for choosing a template used to display <see cref="C1HeaderedContentControl.Header"/> of each item.
        /// </summary>
        public DataTemplateSelector? HeaderTemplateSelector
        {
            get
            {
                return (DataTemplateSelector?)GetValue(HeaderTemplateSelectorProperty);
            }
            set
            {
                SetValue(HeaderTemplateSelectorProperty, value);
            }
        }
    }
    #endregion
}
