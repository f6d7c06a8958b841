using System;
using System.Windows;
using System.Windows.Controls;
using C1.WPF.Core;
using C1.WPF.DataCollection;

namespace C1.WPF.DataFilter
{
    using C1.WPF;
    using C1.WPF.TreeView;

    /// <summary>
    /// Represents a the control that presents filters with conditional criteria.
    /// </summary>
    [C1.CodeGeneration.C1ControlAttribute]
    public class ConditionalFilterPresenter : ItemsControl, IFilterPresenter, IDisposable
    {
        [C1.CodeGeneration.C1DependencyPropertyAttribute]
        private ConditionalFilter _filter;

        /// <summary>
        /// Identifies the <see cref="Filter"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FilterProperty;

        #region Static Constructor

        /// <summary>
        /// The static constructor.
        /// </summary>
        static ConditionalFilterPresenter()
        {
            // Register DependencyProperties
            FilterProperty = DependencyPropertyEx.Register<ConditionalFilterPresenter, ConditionalFilter>("Filter", null, null,
                new Action<ConditionalFilterPresenter, ConditionalFilter, ConditionalFilter>(
                    (c, o, n) =>
                    {
                    }), null, false);
            // Makes the control pick up the default style keyed to its own type rather than the
            // ItemsControl style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ConditionalFilterPresenter), new FrameworkPropertyMetadata(typeof(ConditionalFilterPresenter)));
        }

        #endregion

        #region Ctors

        /// <summary>
        /// Initializes a new instance of the <see cref="ConditionalFilterPresenter"/> class.
        /// </summary>
        public ConditionalFilterPresenter()
        {
            // The licence is checked for every instance that is created.
            C1.Util.Licensing.LicenseHelper.Validate(typeof(ConditionalFilterPresenter), this);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the conditional filter presented by the control.
        /// </summary>
        public ConditionalFilter Filter
        {
            get { return (ConditionalFilter)GetValue(FilterProperty); }
            set { SetValue(FilterProperty, value); }
        }

        internal FilterPresenterFactory FilterPresenterFactory { get; set; }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Gets a value indicating whether the object has been disposed.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Disposes of the resources.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            // Dispose has already run, so the finalizer would add nothing.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes of the resources.
        /// </summary>
        /// <param name="disposing">True when called from <see cref="Dispose()"/>.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Repeated Dispose calls, or a finalizer run after Dispose, do nothing more.
            if (!this.IsDisposed)
            {
                // State is reset only on an explicit Dispose call; the finalizer path passes false
                // and leaves it alone.
                if (disposing && this.IsUIInitialized)
                {
                    this.IsUIInitialized = false;
                }
                this.IsDisposed = true;
            }
        }

        /// <summary>
        /// Performs finalization of the object. Disposes of the resources.
        /// </summary>
        ~ConditionalFilterPresenter()
        {
            this.Dispose(false);
        }

        #endregion

        #region Overrides

        #region OnApplyTemplate

        /// <summary>
        /// Builds the visual tree for the <see cref="ConditionalFilterPresenter"/>
        /// when a new template is applied. 
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Set after the base template is applied, so the flag means a template is in place;
            // Dispose clears it.
            this.IsUIInitialized = true;
        }

        #endregion

        #region PrepareContainerForItemOverride

        /// <summary>
        /// Prepares the specified element to display the specified item. 
        /// </summary>
        /// <param name="element">Element used to display the specified item</param>
        /// <param name="item">Specified item.</param>
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            // Only CombinationExpression items get a custom editor; any other item keeps the
            // default container preparation.
            CombinationExpression combinationExpression = item as CombinationExpression;
            if (combinationExpression == null)
            {
                return;
            }

            ContentPresenter container = element as ContentPresenter;
            if (container != null)
            {
                // FilterPresenterFactory must be assigned before items are generated, because it
                // is used here without a null check. Each criterion gets its own editor built for
                // the current Filter.
                Control conditionalFilterItem = 
                    this.FilterPresenterFactory.CreateConditionalFilterItemPresenter(this.Filter,
                    new object[] {combinationExpression});
                // Clearing the template makes the container show the factory-made control itself,
                // not the item run through an inherited ContentTemplate.
                container.ContentTemplate = null;
                container.Content = conditionalFilterItem;
            }
        }

        #endregion

        #endregion

        #region IFilterPresenter members

        void IFilterPresenter.FinalizeUI()
        {
        }

        private bool IsUIInitialized { get; set; }

        #endregion
    }
}
