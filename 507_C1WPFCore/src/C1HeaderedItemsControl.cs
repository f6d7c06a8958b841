/*
 * Extends C1ItemsControl so each item is shown in a C1HeaderedContentControl container that
 * carries both content and a header. Items that already are such controls serve as their own
 * containers. For any other item a container is generated and its Style is bound to
 * ItemContainerStyle. The container is then prepared by filling the content through the base class
 * and the header through HeaderTemplateSelector or HeaderTemplate. Clearing a container undoes
 * both sides in the same order.
 */
#nullable enable

using C1.CodeGeneration;
using C1.Util.Licensing;
using C1.WPF;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace C1.WPF.Core
{
    /// <summary>
    /// Represents a item control hosting headered content
    /// </summary>
    [C1Control]
    public class C1HeaderedItemsControl : C1ItemsControl
    {
        #region static

        /// <summary>
        /// The default is null and the change callback is empty. A new header template therefore
        /// reaches only containers prepared afterwards, unlike the ItemTemplate callback in
        /// C1ItemsControl, which updates existing containers.
        /// </summary>
        public static readonly DependencyProperty HeaderTemplateProperty = DependencyPropertyEx.Register<C1HeaderedItemsControl, DataTemplate>(nameof(HeaderTemplate), default(DataTemplate), null, (c, o, n) =>
        {
        }, null, false);

        /// <summary>
        /// When set, this selector wins over HeaderTemplate for every container prepared after the
        /// change. Its change callback is also empty.
        /// </summary>
        public static readonly DependencyProperty HeaderTemplateSelectorProperty = DependencyPropertyEx.Register<C1HeaderedItemsControl, DataTemplateSelector?>(nameof(HeaderTemplateSelector), default(DataTemplateSelector), null, (c, o, n) =>
        {
        }, null, false);

        #endregion

        #region field
        [C1DependencyProperty]
        private DataTemplate? _headerTemplate;

        [C1DependencyProperty]
        private DataTemplateSelector? _headerTemplateSelector;
        #endregion

        #region public
        /// <summary>
        /// Gets or sets the template used to display each item header.
        /// </summary>
        public DataTemplate? HeaderTemplate
        {
            get { return (DataTemplate?)GetValue(HeaderTemplateProperty); }
            set { SetValue(HeaderTemplateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the selector used to choose the template of each item header.
        /// </summary>
        public DataTemplateSelector? HeaderTemplateSelector
        {
            get { return (DataTemplateSelector?)GetValue(HeaderTemplateSelectorProperty); }
            set { SetValue(HeaderTemplateSelectorProperty, value); }
        }
        #endregion

        #region object model
        /// <inheritdoc />
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            // Returning true for an existing C1HeaderedContentControl makes the item its own
            // container. The prepare and clear steps below then skip it, because element equals
            // item.
            return item is C1HeaderedContentControl;
        }

        /// <inheritdoc />
        protected override DependencyObject GetContainerForItemOverride()
        {
            var container = new C1HeaderedContentControl();

            // Binds the generated container's Style to this control's ItemContainerStyle, so one
            // style setting covers every generated container.
            container.SetBinding(C1HeaderedContentControl.StyleProperty, BindingEx.From<C1HeaderedItemsControl>(new Binding(), this, x => x.ItemContainerStyle, null));

            return container;
        }

        /// <inheritdoc />
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            if (element != item)
            {
                // Runs the C1ItemsControl step first, which sets Content and ContentTemplate when
                // the container is a ContentControl.
                base.PrepareContainerForItemOverride(element, item);

                if (element is C1HeaderedContentControl headeredContentControlContainer)
                {
                    // The selector takes precedence, and HeaderTemplate is used only when no
                    // selector is set. Either may yield null, which leaves the header without a
                    // template.
                    var template = (this.HeaderTemplateSelector != null) ? this.HeaderTemplateSelector.SelectTemplate(item, element) : this.HeaderTemplate;

                    headeredContentControlContainer.HeaderTemplate = template;

                    // A UIElement item was already placed as Content by the base step, so it is
                    // not also assigned as Header.
                    if (item is not UIElement)
                    {
                        headeredContentControlContainer.Header = item;
                    }
                }
            }
        }

        /// <inheritdoc />
        protected override void ClearContainerForItemOverride(DependencyObject element, object item)
        {
            // Mirrors the prepare step in the same order, base first, so the container keeps no
            // header template or header from the item it held.
            if (element != item)
            {
                base.ClearContainerForItemOverride(element, item);

                if (element is C1HeaderedContentControl headeredContentControlContainer)
                {
                    headeredContentControlContainer.HeaderTemplate = null;

                    // Matches the prepare step, where Header was only assigned for non-UIElement
                    // items.
                    if (item is not UIElement)
                    {
                        headeredContentControlContainer.Header = null;
                    }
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
        static C1HeaderedItemsControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1HeaderedItemsControl), new FrameworkPropertyMetadata(typeof(C1HeaderedItemsControl)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1HeaderedItemsControl" /> class.
        /// </summary>
        public C1HeaderedItemsControl()
        {
            LicenseHelper.Validate(typeof(C1HeaderedItemsControl), this);
        }

        /// <inheritdoc />
        public override void OnApplyTemplate()
        {
            var templateApplied = this.IsUIInitialized;

            base.OnApplyTemplate();
            this.IsUIInitialized = true;
        }

        /// <summary>
        /// Releases resources before the object is reclaimed by garbage collection.
        /// </summary>
        /// <param name="disposing">
        /// A value indicating whether it is necessary to free the managed resources.
        /// <c>True</c> if called from <see cref="C1ItemsControl.Dispose()"/> method,
        /// <c>False</c> if called by Garbage Collector.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {

                // This flag belongs to this class only. The base Dispose below keeps its own
                // separate flag and is the only place IsDisposed is set, so it must run every
                // time.
                if (disposing && IsUIInitialized)
                {
                    IsUIInitialized = false;
                }
            }

            base.Dispose(disposing);
        }
        #endregion
    }
}
