/*
 * Draws a separator whose look is chosen by visual states that follow its Orientation property.
 * Orientation defaults to Vertical, which selects the state named Horizontal; any other value
 * selects the state named Vertical. The control is kept out of tab navigation. Its dispose pattern
 * only updates flags.
 */
using C1.CodeGeneration;
using C1.WPF.Core;
using System;
using System.Windows;
using System.Windows.Controls;

namespace C1.WPF.Ribbon
{
    [C1Control(NeedsInitializeStatic = true)]
    [TemplateVisualState(Name = "Horizontal", GroupName = "OrientationStates")]
    [TemplateVisualState(Name = "Vertical", GroupName = "OrientationStates")]
    [C1VisualState(Name = "Horizontal", GroupName = "Orientation", Condition = "Orientation == Orientation.Vertical")]
    [C1VisualState(Name = "Vertical", GroupName = "Orientation")]
    public class C1ToolSeparator : Control, IDisposable
    {
        #region property fields

        [C1DependencyProperty]
        private Orientation _orientation = Orientation.Vertical;

        #endregion property fields

        #region property dependency fields

        public static readonly DependencyProperty OrientationProperty;

        #endregion property dependency fields

        #region properties

        private bool IsUIInitialized
        {
            get;
            set;
        }

        #endregion properties

        #region ctor
        static C1ToolSeparator()
        {
            // Unlike a no-op callback, this one forwards every change to OnOrientationChanged,
            // which switches state with transitions.
            OrientationProperty = DependencyPropertyEx.Register<C1ToolSeparator, Orientation>("Orientation"
                , Orientation.Vertical
                , null
                , (c, o, n) => { c.OnOrientationChanged(); }
                , null
                , false);

            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1ToolSeparator), new FrameworkPropertyMetadata(typeof(C1ToolSeparator)));
            // Runs after registration and the default-style override. It turns IsTabStop off by
            // default, so keyboard focus skips the separator.
            InitializeStatic();
        }

        public C1ToolSeparator()
        {
            C1.Util.Licensing.LicenseHelper.Validate(typeof(C1ToolSeparator), this);
        }

        /// <summary>
        /// The finalizer passes false, so only IsDisposed is set. Dispose() suppresses this call
        /// after a full disposal.
        /// </summary>
        ~C1ToolSeparator()
        {
            Dispose(false);
        }

        #endregion ctor

        #region overrided methods

        ///<inheritdoc/>
        public override void OnApplyTemplate()
        {
            bool isInitialized = IsUIInitialized;
            base.OnApplyTemplate();
            IsUIInitialized = true;
            // No transitions here, so a freshly templated separator shows its orientation state at
            // once instead of animating into it.
            ChangeVisualStateOrientation(false);
        }

        #endregion overrided methods

        #region IDisposable members
        public bool IsDisposed
        {
            get;
            private set;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The IsDisposed guard makes repeated calls do nothing. An override that skips this base
        /// call leaves IsDisposed false.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                if (disposing)
                {
                    if (IsUIInitialized)
                    {
                        IsUIInitialized = false;
                    }
                }
                IsDisposed = true;
            }
        }
        #endregion IDisposable members

        #region methods

        static void InitializeStatic()
        {
            IsTabStopProperty.OverrideMetadata(typeof(C1ToolSeparator), new FrameworkPropertyMetadata(false));
        }

        public Orientation Orientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        private void OnOrientationChanged()
        {
            ChangeVisualStateOrientation(true);
        }

        /// <summary>
        /// Example: Orientation.Vertical goes to the Horizontal state and Orientation.Horizontal
        /// goes to Vertical. This matches the Condition given in the C1VisualState attribute on the
        /// class.
        /// </summary>
        protected void ChangeVisualStateOrientation(bool useTransitions)
        {
            if (Orientation == Orientation.Vertical)
                VisualStateManagerEx.GoToState(this, "Horizontal", useTransitions);
            else
                VisualStateManagerEx.GoToState(this, "Vertical", useTransitions);
        }

        #endregion methods
    }
}
