using C1.CodeGeneration;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

#nullable enable

namespace C1.WPF.Core
{
    #region C1ItemsControl
    /// <summary>
    /// <see cref="ItemsControl"/> control with various extensions.
    /// </summary>
    [C1Control]
    [LicenseProvider]
    public partial class C1ItemsControl : ItemsControl, IDependencyObject, IComponent, IDisposable
    {
        /// <summary>
        /// Identifies the <see cref="ItemTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemTemplateProperty;

        /// <summary>
        /// Gets or sets the data template used to display <see cref="ItemsControl.ItemsSource"/>.
        /// </summary>
        [C1DependencyProperty]
        private DataTemplate? _itemTemplate;

        /// <summary>
        /// Identifies the <see cref="CornerRadius"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty;

        /// <summary>
        /// Gets or sets the CornerRadius of the <see cref="C1ItemsControl"/> control.
        /// </summary>
        [C1DependencyProperty]
        private CornerRadius _cornerRadius;
    }
    #endregion

    #region Overrides
    public partial class C1ItemsControl
    {
        /// <summary>
        /// Prepares the specified element to display the specified item.
        /// </summary>
        /// <param name="element">The element that is used to display the given item.</param>
        /// <param name="item">The specified item.</param>
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            // When element is the item, the item is its own container and is left untouched. Only
            // ContentControl containers are filled.
            if (element != item && element is ContentControl contentControl)
            {
                // ItemTemplate here is this class's own ItemTemplateProperty, which hides the one
                // on ItemsControl. The base ItemTemplateSelector takes precedence. If the selector
                // returns null, the container gets no template even when ItemTemplate is set.
                DataTemplate? dataTemplate = ItemTemplateSelector != null ? ItemTemplateSelector.SelectTemplate(item, element) : ItemTemplate;
                contentControl.ContentTemplate = dataTemplate;
                // Plain items and UIElement items alike become the container's Content.
                contentControl.Content = item;
            }
        }

        /// <summary>
        /// Undo the effects of the PrepareContainerForItemOverride method.
        /// </summary>
        /// <param name="element">The container element.</param>
        /// <param name="item">The item.</param>
        protected override void ClearContainerForItemOverride(DependencyObject element, object item)
        {
            // Mirrors PrepareContainerForItemOverride with the same guard. Containers made by this
            // control no longer reference the item once it is cleared.
            if (element != item && element is ContentControl contentControl)
            {
                contentControl.ContentTemplate = null;
                contentControl.Content = null;
            }
        }

        /// <summary>
        /// Creates or identifies the element that is used to display the given item.
        /// </summary>
        /// <returns>The element that is used to display the given item.</returns>
        protected override DependencyObject GetContainerForItemOverride()
        {
            // Each item that is not its own container gets a new ContentControl; see
            // PrepareContainerForItemOverride for how it is filled.
            ContentControl contentControl = new();

            // The container Style comes from a binding to this control's ItemContainerStyle, so a
            // later change to ItemContainerStyle can reach containers already created.
            contentControl.SetBinding(ContentControl.StyleProperty, BindingEx.From<C1ItemsControl>(new System.Windows.Data.Binding(), this, x => x.ItemContainerStyle, null));

            return contentControl;
        }
    }
    #endregion

    #region IDependencyObject
    public partial class C1ItemsControl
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
    public partial class C1ItemsControl
    {
        static C1ItemsControl()
        {
            // A changed ItemTemplate reaches the containers already generated, as with the base
            // ItemTemplate; CornerRadius registers with an empty change handler and is read by the
            // template. Defaults are null and a zero CornerRadius.
            ItemTemplateProperty = DependencyPropertyEx.Register<C1ItemsControl, DataTemplate>(nameof(ItemTemplate), null, null, (c, o, n) =>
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
            });
            CornerRadiusProperty = DependencyPropertyEx.Register<C1ItemsControl, CornerRadius>(nameof(CornerRadius), new CornerRadius(), null, (c, o, n) => { });

            // Makes the control look up the default style keyed by its own type instead of
            // ItemsControl's.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1ItemsControl), new FrameworkPropertyMetadata(typeof(C1ItemsControl)));
        }
    }
    #endregion

    #region Ctor
    public partial class C1ItemsControl
    {
        /// <summary>
        /// Creates a new instance of the <see cref="C1ItemsControl"/> class.
        /// </summary>
        public C1ItemsControl()
        {
            // The theme is resolved per instance before the licence check. Dispose releases it.
            Theme = ThemeEx.ForContext(this);
            C1.Util.Licensing.LicenseHelper.Validate(typeof(C1ItemsControl), this);
        }
    }
    #endregion

    #region Control
    public partial class C1ItemsControl
    {
        /// <inheritdoc />
        public override void OnApplyTemplate()
        {
            _ = IsUIInitialized;

            base.OnApplyTemplate();

            // Set only after the base template is applied; Dispose resets it.
            IsUIInitialized = true;
        }
    }
    #endregion

    #region IDisposable
    public partial class C1ItemsControl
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

            // Theme is nulled after disposal, so a second Dispose call skips the theme. Disposed
            // is still raised on every call, and its handlers see Theme as null.
            Theme?.Dispose();
            Theme = null;
            IsDisposed = true;
            Disposed?.Invoke(this, new System.EventArgs());
        }
    }
    #endregion

    #region ItemTemplate
    partial class C1ItemsControl
    {
        /// <summary>
        /// Gets or sets the data template used to display <see cref="ItemsControl.ItemsSource"/>.
        /// </summary>
        public DataTemplate? ItemTemplate
        {
            get
            {
                return (DataTemplate?)GetValue(ItemTemplateProperty);
            }
            set
            {
                SetValue(ItemTemplateProperty, value);
            }
        }
    }
    #endregion

    #region CornerRadius
    partial class C1ItemsControl
    {
        /// <summary>
        /// Gets or sets the CornerRadius of the <see cref="C1ItemsControl"/> control.
        /// </summary>
        public CornerRadius CornerRadius
        {
            get
            {
                return (CornerRadius)GetValue(CornerRadiusProperty);
            }
            set
            {
                SetValue(CornerRadiusProperty, value);
            }
        }
    }
    #endregion
}
