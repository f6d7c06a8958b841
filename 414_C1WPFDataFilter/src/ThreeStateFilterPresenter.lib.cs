/*
 * Sets up the control's plumbing: the static constructor registers the dependency properties and
 * the default style key, and the instance constructor resolves the theme and hooks Loaded and
 * Unloaded. OnApplyTemplate fetches the checkbox parts before InitializeUI subscribes to them, and
 * Dispose tears the UI down before releasing the theme and raising Disposed. IsUIInitialized is
 * the shared flag that keeps subscribe and unsubscribe calls paired across these paths.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using C1.Util.Licensing;
using C1.WPF.Core;

namespace C1.WPF.DataFilter
{
    public partial class ThreeStateFilterPresenter
    {
        /// <summary>
        /// True while element and filter handlers are attached; set and cleared by OnLoaded,
        /// OnUnloaded, OnApplyTemplate and Dispose.
        /// </summary>
        private bool IsUIInitialized { get; set; }
        internal ThemeEx Theme { get; set; }

        static ThreeStateFilterPresenter()
        {
            // Only Filter has a real change callback, which routes old and new values to
            // OnFilterChanged; the other properties use empty callbacks.
            FilterProperty = DependencyPropertyEx.Register<ThreeStateFilterPresenter, ThreeStateFilter>(nameof(Filter), null,
                null,
                (c, o, n) => c.OnFilterChanged(o, n));
            HeaderContentProperty = DependencyPropertyEx.Register<ThreeStateFilterPresenter, object>(nameof(HeaderContent), null,
                null,
                (c, o, n) => { });
            HeaderTemplateProperty = DependencyPropertyEx.Register<ThreeStateFilterPresenter, DataTemplate>(nameof(HeaderTemplate), null,
                null,
                (c, o, n) => { });
            TrueConditionContentProperty = DependencyPropertyEx.Register<ThreeStateFilterPresenter, object>(nameof(TrueConditionContent), null,
                null,
                (c, o, n) => { });
            TrueConditionContentTemplateProperty = DependencyPropertyEx.Register<ThreeStateFilterPresenter, object>(nameof(TrueConditionContentTemplate), null,
                null,
                (c, o, n) => { });
            FalseConditionContentProperty = DependencyPropertyEx.Register<ThreeStateFilterPresenter, object>(nameof(FalseConditionContent), null,
                null,
                (c, o, n) => { });
            FalseConditionContentTemplateProperty = DependencyPropertyEx.Register<ThreeStateFilterPresenter, object>(nameof(FalseConditionContentTemplate), null,
                null,
                (c, o, n) => { });
            NullConditionContentProperty = DependencyPropertyEx.Register<ThreeStateFilterPresenter, object>(nameof(NullConditionContent), null,
                null,
                (c, o, n) => { });
            NullConditionContentTemplateProperty = DependencyPropertyEx.Register<ThreeStateFilterPresenter, object>(nameof(NullConditionContentTemplate), null,
                null,
                (c, o, n) => { });
            // Makes WPF use the default style keyed by this type, which supplies the template with
            // the named parts.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ThreeStateFilterPresenter), new FrameworkPropertyMetadata(typeof(ThreeStateFilterPresenter)));
        }

        public ThreeStateFilterPresenter()
        {
            Theme = ThemeEx.ForContext(this);
            LicenseHelper.Validate(typeof(ThreeStateFilterPresenter), this);
            InitializeModel();
        }

        public override void OnApplyTemplate()
        {
            // A re-applied template first detaches handlers from the previous parts and filter so
            // they are not subscribed twice.
            if (IsUIInitialized)
            {
                FinalizeUI();
            }
            base.OnApplyTemplate();
            // Set before InitializeUI so a later Loaded event does not initialize a second time.
            IsUIInitialized = true;
            _elementTrueCondition = GetTemplateChild("TrueCondition") as CheckBox;
            _elementFalseCondition = GetTemplateChild("FalseCondition") as CheckBox;
            _elementNullCondition = GetTemplateChild("NullCondition") as CheckBox;
            _elementSelectAll = GetTemplateChild("SelectAll") as CheckBox;
            InitializeUI();
        }

        #region IComponent Members

        public bool IsDisposed { get; private set; }
        public ISite Site { get; set; }
        public event EventHandler Disposed;

        public void Dispose()
        {
            // Finalizes before clearing the flag, since UnsubscribeElementsEvents only acts while
            // it is set.
            if (IsUIInitialized)
            {
                FinalizeUI();
                IsUIInitialized = false;
            }
            base.Dispose();
            Theme?.Dispose();
            Theme = null;
            IsDisposed = true;
            Disposed?.Invoke(this, new EventArgs());
        }

        #endregion IComponent Members
    }
}
