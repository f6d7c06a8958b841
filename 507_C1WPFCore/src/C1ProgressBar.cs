/*
 * A WPF progress bar built on RangeBase that, when IsIndeterminate is true, plays a looping
 * storyboard that slides five ellipses, five borders and their container grid from the control
 * template. The constructor creates a C1ProgressBarTemplateSettings object, and any change to it
 * rebuilds the storyboard, because the positions are copied into the animations when they are
 * built. OnApplyTemplate looks up the named template parts, sets the visual state and builds the
 * storyboard. After that, changes to IsIndeterminate start or stop it and switch between the
 * Indeterminate and Determinate visual states. Dispose only updates flags; it releases no template
 * parts or animations.
 */
using C1.CodeGeneration;
using C1.Util.Licensing;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace C1.WPF.Core
{
    /// <summary>
    /// The state names in this group must match the strings passed to
    /// VisualStateManagerEx.GoToState in ChangeVisualStateIndeterminate, or the template's states
    /// will not be entered.
    /// </summary>
    [TemplateVisualState(Name = "Indeterminate", GroupName = "IndeterminateStates")]
    [TemplateVisualState(Name = "Determinate", GroupName = "IndeterminateStates")]
    [C1Control]
    [C1VisualState(Name = "Indeterminate", GroupName = "Indeterminate", Condition = "IsIndeterminate")]
    [C1VisualState(Name = "Determinate", GroupName = "Indeterminate")]
    public class C1ProgressBar : RangeBase, IDisposable
    {
        #region Templated Controls

        /// <summary>
        /// Created once in the constructor and never replaced; it supplies the container and
        /// ellipse positions that CreateIndeterminateStoryboard reads.
        /// </summary>
        private C1ProgressBarTemplateSettings _templateSettings;
        /// <summary>
        /// Border parts B1 to B5 are found by name in InitializeUI; the as-casts leave a field null
        /// when the template has no part with that name and type.
        /// </summary>
        private Border _elementB1;
        private Border _elementB2;
        private Border _elementB3;
        private Border _elementB4;
        private Border _elementB5;
        /// <summary>
        /// Ellipse parts E1 to E5, found by name like the borders; each is the target of one
        /// keyframe animation on its TranslateTransform.X.
        /// </summary>
        private Ellipse _elementE1;
        private Ellipse _elementE2;
        private Ellipse _elementE3;
        private Ellipse _elementE4;
        private Ellipse _elementE5;
        /// <summary>
        /// Null until a template is applied; UpdateIndeterminateStoryboard does nothing while it is
        /// null.
        /// </summary>
        private Storyboard _indeterminateStoryboard;
        /// <summary>
        /// Container of the ellipses; its X translation moves from ContainerAnimationStartPosition
        /// to ContainerAnimationEndPosition in each cycle.
        /// </summary>
        private Grid _elementEllipseGrid;
        #endregion Templated Controls
        #region Dependency Property Declarations

        /// <summary>
        /// The change callback named here is also called directly from the onChanged lambda in the
        /// IsIndeterminateProperty registration below.
        /// </summary>
        [C1DependencyProperty(OnChangedCallback = "UpdateIndeterminateStoryboard")]
        private bool _isIndeterminate;

        [C1DependencyProperty]
        private Brush _indeterminateForeground;

        [C1DependencyProperty(ValidationCallback = "OnValidateCornerRadius")]
        private System.Windows.CornerRadius _cornerRadius;

        #endregion Dependency Property Declarations
        #region Read-only Properties

        /// <summary>
        /// Gets the settings that drive the indeterminate animation.
        /// </summary>
        public C1ProgressBarTemplateSettings TemplateSettings
        {
            get { return _templateSettings; }
        }

        /// <summary>
        /// Called from three places: the IsIndeterminate change callback, InitializeUI after the
        /// template is applied, and the template-settings change handler. Before the template is
        /// applied it does nothing.
        /// </summary>
        private void UpdateIndeterminateStoryboard()
        {
            if (_indeterminateStoryboard != null)
            {
                // This starts the storyboard for a true value and stops it for a false value.
                if (IsIndeterminate)
                {
                    // Begin is given the control as the containing object, as controllable so it
                    // can be stopped. Each child animation carries its own target, set by SetTarget.
                    _indeterminateStoryboard.Begin(this, true);
                }
                else
                {
                    // Stop works here only because Begin was called with isControllable set to
                    // true and this same containing object.
                    _indeterminateStoryboard.Stop(this);
                }
            }
        }

        /// <summary>
        /// Builds a new Storyboard and assigns it to the field, replacing the previous reference.
        /// Each From, To and keyframe value is copied from TemplateSettings at build time, so later
        /// setting changes require a rebuild. The longest child is the 3.917 s container animation,
        /// so one cycle lasts that long before RepeatBehavior.Forever restarts it.
        /// </summary>
        private void CreateIndeterminateStoryboard()
        {
            _indeterminateStoryboard = new Storyboard();
            _indeterminateStoryboard.RepeatBehavior = RepeatBehavior.Forever;

            // Moves the whole ellipse grid linearly across the full cycle, so it carries the
            // ellipses while they also move inside it.
            var containerTranslateXAnimation = new DoubleAnimation
            {
                Duration = TimeSpan.FromSeconds(3.917),
                From = TemplateSettings.ContainerAnimationStartPosition,
                To = TemplateSettings.ContainerAnimationEndPosition
            };

            // Each target must have a TranslateTransform as its RenderTransform, or this path
            // cannot be resolved when the storyboard begins.
            Storyboard.SetTargetProperty(containerTranslateXAnimation, new PropertyPath("(UIElement.RenderTransform).(TranslateTransform.X)"));
            Storyboard.SetTarget(containerTranslateXAnimation, _elementEllipseGrid);

            // Ellipse pattern: stay at 0 for a delay d, ease to the well position by d+1 s, hold
            // there until d+2 s, then ease to the end position by d+3 s. For E1, d is 0, so it
            // reaches the well at 1 s and the end at 3 s.
            var E1TranslateXAnimation = new DoubleAnimationUsingKeyFrames();
            E1TranslateXAnimation.KeyFrames = new DoubleKeyFrameCollection();
            E1TranslateXAnimation.KeyFrames.Add(new EasingDoubleKeyFrame(0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0))));
            // KeySpline(0.4, 0, 0.6, 1) gives an ease-in-ease-out curve: the ellipse starts
            // slowly, speeds up mid-move and slows into the well.
            E1TranslateXAnimation.KeyFrames.Add(new SplineDoubleKeyFrame(TemplateSettings.EllipseAnimationWellPosition, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(1)), new KeySpline(0.4, 0, 0.6, 1)));
            // Same value as the previous frame, so this keyframe holds the ellipse still at the
            // well for one second.
            E1TranslateXAnimation.KeyFrames.Add(new EasingDoubleKeyFrame(TemplateSettings.EllipseAnimationWellPosition, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(2))));
            E1TranslateXAnimation.KeyFrames.Add(new SplineDoubleKeyFrame(TemplateSettings.EllipseAnimationEndPosition, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(3)), new KeySpline(0.4, 0, 0.6, 1)));

            Storyboard.SetTargetProperty(E1TranslateXAnimation, new PropertyPath("(UIElement.RenderTransform).(TranslateTransform.X)"));
            Storyboard.SetTarget(E1TranslateXAnimation, _elementE1);

            // E2 uses the E1 timing delayed by 0.167 s. The extra frame at 0.167 s holds it at 0
            // until then, so it lands in the well at 1.167 s and reaches the end at 3.167 s.
            var E2TranslateXAnimation = new DoubleAnimationUsingKeyFrames();
            E2TranslateXAnimation.KeyFrames = new DoubleKeyFrameCollection();
            E2TranslateXAnimation.KeyFrames.Add(new EasingDoubleKeyFrame(0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0))));
            E2TranslateXAnimation.KeyFrames.Add(new EasingDoubleKeyFrame(0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.167))));
            E2TranslateXAnimation.KeyFrames.Add(new SplineDoubleKeyFrame(TemplateSettings.EllipseAnimationWellPosition, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(1.167)), new KeySpline(0.4, 0, 0.6, 1)));
            E2TranslateXAnimation.KeyFrames.Add(new EasingDoubleKeyFrame(TemplateSettings.EllipseAnimationWellPosition, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(2.167))));
            E2TranslateXAnimation.KeyFrames.Add(new SplineDoubleKeyFrame(TemplateSettings.EllipseAnimationEndPosition, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(3.167)), new KeySpline(0.4, 0, 0.6, 1)));

            Storyboard.SetTargetProperty(E2TranslateXAnimation, new PropertyPath("(UIElement.RenderTransform).(TranslateTransform.X)"));
            Storyboard.SetTarget(E2TranslateXAnimation, _elementE2);

            // Delay 0.333 s: E3 is in the well from 1.333 s to 2.333 s and reaches the end at
            // 3.333 s.
            var E3TranslateXAnimation = new DoubleAnimationUsingKeyFrames();
            E3TranslateXAnimation.KeyFrames = new DoubleKeyFrameCollection();
            E3TranslateXAnimation.KeyFrames.Add(new EasingDoubleKeyFrame(0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0))));
            E3TranslateXAnimation.KeyFrames.Add(new EasingDoubleKeyFrame(0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.333))));
            E3TranslateXAnimation.KeyFrames.Add(new SplineDoubleKeyFrame(TemplateSettings.EllipseAnimationWellPosition, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(1.333)), new KeySpline(0.4, 0, 0.6, 1)));
            E3TranslateXAnimation.KeyFrames.Add(new EasingDoubleKeyFrame(TemplateSettings.EllipseAnimationWellPosition, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(2.333))));
            E3TranslateXAnimation.KeyFrames.Add(new SplineDoubleKeyFrame(TemplateSettings.EllipseAnimationEndPosition, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(3.333)), new KeySpline(0.4, 0, 0.6, 1)));

            Storyboard.SetTargetProperty(E3TranslateXAnimation, new PropertyPath("(UIElement.RenderTransform).(TranslateTransform.X)"));
            Storyboard.SetTarget(E3TranslateXAnimation, _elementE3);

            // Delay 0.5 s: E4 is in the well from 1.5 s to 2.5 s and reaches the end at 3.5 s.
            var E4TranslateXAnimation = new DoubleAnimationUsingKeyFrames();
            E4TranslateXAnimation.KeyFrames = new DoubleKeyFrameCollection();
            E4TranslateXAnimation.KeyFrames.Add(new EasingDoubleKeyFrame(0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0))));
            E4TranslateXAnimation.KeyFrames.Add(new EasingDoubleKeyFrame(0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.5))));
            E4TranslateXAnimation.KeyFrames.Add(new SplineDoubleKeyFrame(TemplateSettings.EllipseAnimationWellPosition, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(1.5)), new KeySpline(0.4, 0, 0.6, 1)));
            E4TranslateXAnimation.KeyFrames.Add(new EasingDoubleKeyFrame(TemplateSettings.EllipseAnimationWellPosition, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(2.5))));
            E4TranslateXAnimation.KeyFrames.Add(new SplineDoubleKeyFrame(TemplateSettings.EllipseAnimationEndPosition, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(3.5)), new KeySpline(0.4, 0, 0.6, 1)));

            Storyboard.SetTargetProperty(E4TranslateXAnimation, new PropertyPath("(UIElement.RenderTransform).(TranslateTransform.X)"));
            Storyboard.SetTarget(E4TranslateXAnimation, _elementE4);

            // Delay 0.667 s: E5 reaches the end at 3.667 s, the latest ellipse keyframe, still
            // before the container animation ends at 3.917 s.
            var E5TranslateXAnimation = new DoubleAnimationUsingKeyFrames();
            E5TranslateXAnimation.KeyFrames = new DoubleKeyFrameCollection();
            E5TranslateXAnimation.KeyFrames.Add(new EasingDoubleKeyFrame(0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0))));
            E5TranslateXAnimation.KeyFrames.Add(new EasingDoubleKeyFrame(0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.667))));
            E5TranslateXAnimation.KeyFrames.Add(new SplineDoubleKeyFrame(TemplateSettings.EllipseAnimationWellPosition, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(1.667)), new KeySpline(0.4, 0, 0.6, 1)));
            E5TranslateXAnimation.KeyFrames.Add(new EasingDoubleKeyFrame(TemplateSettings.EllipseAnimationWellPosition, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(2.667))));
            E5TranslateXAnimation.KeyFrames.Add(new SplineDoubleKeyFrame(TemplateSettings.EllipseAnimationEndPosition, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(3.667)), new KeySpline(0.4, 0, 0.6, 1)));

            Storyboard.SetTargetProperty(E5TranslateXAnimation, new PropertyPath("(UIElement.RenderTransform).(TranslateTransform.X)"));
            Storyboard.SetTarget(E5TranslateXAnimation, _elementE5);

            // Border pattern uses fixed values, not TemplateSettings: a linear move from -50 to 0,
            // a hold, then a linear move to 100 over one second. B1 arrives at 0 at 0.5 s, holds
            // until 2 s and reaches 100 at 3 s.
            var B1TranslateXAnimation = new DoubleAnimationUsingKeyFrames();
            B1TranslateXAnimation.KeyFrames = new DoubleKeyFrameCollection();
            B1TranslateXAnimation.KeyFrames.Add(new EasingDoubleKeyFrame(-50, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0))));
            B1TranslateXAnimation.KeyFrames.Add(new EasingDoubleKeyFrame(0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.5))));
            B1TranslateXAnimation.KeyFrames.Add(new EasingDoubleKeyFrame(0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(2))));
            B1TranslateXAnimation.KeyFrames.Add(new EasingDoubleKeyFrame(100, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(3))));

            Storyboard.SetTargetProperty(B1TranslateXAnimation, new PropertyPath("(UIElement.RenderTransform).(TranslateTransform.X)"));
            Storyboard.SetTarget(B1TranslateXAnimation, _elementB1);

            // B2 arrives at 0 at 0.667 s, holds until 2.167 s and reaches 100 at 3.167 s. Its last
            // two times are E2's offset by 0.167 s.
            var B2TranslateXAnimation = new DoubleAnimationUsingKeyFrames();
            B2TranslateXAnimation.KeyFrames = new DoubleKeyFrameCollection();
            B2TranslateXAnimation.KeyFrames.Add(new EasingDoubleKeyFrame(-50, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0))));
            B2TranslateXAnimation.KeyFrames.Add(new EasingDoubleKeyFrame(0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.667))));
            B2TranslateXAnimation.KeyFrames.Add(new EasingDoubleKeyFrame(0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(2.167))));
            B2TranslateXAnimation.KeyFrames.Add(new EasingDoubleKeyFrame(100, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(3.167))));

            Storyboard.SetTargetProperty(B2TranslateXAnimation, new PropertyPath("(UIElement.RenderTransform).(TranslateTransform.X)"));
            Storyboard.SetTarget(B2TranslateXAnimation, _elementB2);

            // B3 arrives at 0 at 0.833 s, holds until 2.333 s and reaches 100 at 3.333 s.
            var B3TranslateXAnimation = new DoubleAnimationUsingKeyFrames();
            B3TranslateXAnimation.KeyFrames = new DoubleKeyFrameCollection();
            B3TranslateXAnimation.KeyFrames.Add(new EasingDoubleKeyFrame(-50, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0))));
            B3TranslateXAnimation.KeyFrames.Add(new EasingDoubleKeyFrame(0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.833))));
            B3TranslateXAnimation.KeyFrames.Add(new EasingDoubleKeyFrame(0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(2.333))));
            B3TranslateXAnimation.KeyFrames.Add(new EasingDoubleKeyFrame(100, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(3.333))));

            Storyboard.SetTargetProperty(B3TranslateXAnimation, new PropertyPath("(UIElement.RenderTransform).(TranslateTransform.X)"));
            Storyboard.SetTarget(B3TranslateXAnimation, _elementB3);

            // B4 arrives at 0 at 1 s, holds until 2.5 s and reaches 100 at 3.5 s.
            var B4TranslateXAnimation = new DoubleAnimationUsingKeyFrames();
            B4TranslateXAnimation.KeyFrames = new DoubleKeyFrameCollection();
            B4TranslateXAnimation.KeyFrames.Add(new EasingDoubleKeyFrame(-50, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0))));
            B4TranslateXAnimation.KeyFrames.Add(new EasingDoubleKeyFrame(0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(1))));
            B4TranslateXAnimation.KeyFrames.Add(new EasingDoubleKeyFrame(0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(2.5))));
            B4TranslateXAnimation.KeyFrames.Add(new EasingDoubleKeyFrame(100, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(3.5))));

            Storyboard.SetTargetProperty(B4TranslateXAnimation, new PropertyPath("(UIElement.RenderTransform).(TranslateTransform.X)"));
            Storyboard.SetTarget(B4TranslateXAnimation, _elementB4);

            // B5 arrives at 0 at 1.167 s, holds until 2.667 s and reaches 100 at 3.667 s.
            var B5TranslateXAnimation = new DoubleAnimationUsingKeyFrames();
            B5TranslateXAnimation.KeyFrames = new DoubleKeyFrameCollection();
            B5TranslateXAnimation.KeyFrames.Add(new EasingDoubleKeyFrame(-50, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0))));
            B5TranslateXAnimation.KeyFrames.Add(new EasingDoubleKeyFrame(0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(1.167))));
            B5TranslateXAnimation.KeyFrames.Add(new EasingDoubleKeyFrame(0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(2.667))));
            B5TranslateXAnimation.KeyFrames.Add(new EasingDoubleKeyFrame(100, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(3.667))));

            Storyboard.SetTargetProperty(B5TranslateXAnimation, new PropertyPath("(UIElement.RenderTransform).(TranslateTransform.X)"));
            Storyboard.SetTarget(B5TranslateXAnimation, _elementB5);

            // The children run in parallel from the start of each cycle, so the order they are
            // added in does not affect timing.
            _indeterminateStoryboard.Children.Add(containerTranslateXAnimation);

            _indeterminateStoryboard.Children.Add(E1TranslateXAnimation);
            _indeterminateStoryboard.Children.Add(E2TranslateXAnimation);
            _indeterminateStoryboard.Children.Add(E3TranslateXAnimation);
            _indeterminateStoryboard.Children.Add(E4TranslateXAnimation);
            _indeterminateStoryboard.Children.Add(E5TranslateXAnimation);

            _indeterminateStoryboard.Children.Add(B1TranslateXAnimation);
            _indeterminateStoryboard.Children.Add(B2TranslateXAnimation);
            _indeterminateStoryboard.Children.Add(B3TranslateXAnimation);
            _indeterminateStoryboard.Children.Add(B4TranslateXAnimation);
            _indeterminateStoryboard.Children.Add(B5TranslateXAnimation);
        }

        #endregion Read-only Properties

        #region IsUIInitialized

        /// <summary>
        /// Set to true in OnApplyTemplate and cleared by Dispose(true); only Dispose reads it.
        /// </summary>
        private bool IsUIInitialized { get; set; }

        #endregion IsUIInitialized

        #region Dependency Properties Registration

        /// <summary>Identifies the IsIndeterminate dependency property.</summary>
        public static readonly DependencyProperty IsIndeterminateProperty =
            DependencyPropertyEx.Register<C1ProgressBar, bool>("IsIndeterminate",
                false, 
                onChanged: (c, o, n) => 
                { 
                    // Before a template is applied the storyboard is null, so the update does
                    // nothing and only the visual state changes below.
                    c.UpdateIndeterminateStoryboard(); 
                    // Runtime changes use transitions; OnApplyTemplate passes false so the first
                    // state is shown immediately.
                    c.ChangeVisualStateIndeterminate(true);
                });
        /// <summary>Identifies the IndeterminateForeground dependency property.</summary>
        public static readonly DependencyProperty IndeterminateForegroundProperty =
            DependencyPropertyEx.Register<C1ProgressBar, Brush>("IndeterminateForeground",
                null,
                onChanged: (c, o, n) => 
                {
                });

        /// <summary>Identifies the CornerRadius dependency property.</summary>
        public static readonly DependencyProperty CornerRadiusProperty =
            DependencyPropertyEx.Register<C1ProgressBar, System.Windows.CornerRadius>("CornerRadius",
                new System.Windows.CornerRadius(),
                onChanged: (c, o, n) =>
                {

                },
                onValidate: C1View.OnValidateCornerRadius);
        #endregion Dependency Properties Registration
        #region Static Ctor

        static C1ProgressBar()
        {
            // Makes the control look up its default style by the C1ProgressBar type, so it uses
            // its own template instead of the base class's.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(C1ProgressBar), new FrameworkPropertyMetadata(typeof(C1ProgressBar)));
        }

        #endregion Static Ctor
        #region Ctor

        /// <summary>
        /// Initializes a new instance of the C1ProgressBar class.
        /// </summary>
        public C1ProgressBar()
        {
            // Runs before InitializeModel, so the template settings are created only after this
            // call returns.
            LicenseHelper.Validate(typeof(C1ProgressBar), this);
            // Must run in the constructor so TemplateSettings is non-null before any template is
            // applied and the storyboard reads it.
            InitializeModel();
        }

        /// <summary>The finalizer for the C1ProgressBar class.</summary>
        ~C1ProgressBar()
        {
            // Passes false, so IsUIInitialized is left as it is and only IsDisposed is set.
            Dispose(false);
        }

        #endregion Ctor

        #region On Template Applied

        /// <summary>
        /// When overridden in a derived class, is invoked whenever
        /// application code or internal processes (such as a rebuilding
        /// layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate" />.
        /// In simplest terms, this means the method is called just before
        /// a UI element displays in an application.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Set before the parts are looked up; Dispose(true) clears it again.
            IsUIInitialized = true;
            // IsIndeterminate may already be true before the template exists, so the state is
            // applied here without transitions.
            ChangeVisualStateIndeterminate(false);
            // Rebuilds the storyboard against the new template's parts and starts it if
            // IsIndeterminate is true.
            InitializeUI();
        }

        #endregion On Template Applied

        #region Disposable

        /// <summary>
        /// Gets a value indicating whether this object is disposed.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Releases all resources used by the <see cref="T:C1.WPF.Core.C1ProgressBar" />.
        /// </summary>
        public void Dispose()
        {
            // Dispose managed and unmanaged resources
            Dispose(true);

            // Tell GC not to finalize
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and, optionally, managed resources.
        /// </summary>
        /// <param name="disposing">
        /// true to release both managed and unmanaged resources; false to release only unmanaged resources.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            // A second call to either overload finds IsDisposed set and does nothing.
            if (!IsDisposed)
            {
                // Only the explicit Dispose path changes this flag; the finalizer path skips it.
                if (disposing && IsUIInitialized)
                {
                    IsUIInitialized = false;
                }

                // note that disposing has been done
                IsDisposed = true;
            }
        }

        #endregion Disposable
        #region Initialize

        private void InitializeModel()
        {
            _templateSettings = new C1ProgressBarTemplateSettings(this);
            // The handler ignores which property changed and always rebuilds the whole storyboard,
            // then starts or stops it from IsIndeterminate. It can fire before any template is
            // applied, when the part fields are still null.
            _templateSettings.PropertyChanged += (s, e) => 
            {
                CreateIndeterminateStoryboard();
                UpdateIndeterminateStoryboard();
            };
        }

        private void InitializeUI()
        {
            // GetTemplateChild returns null for a missing name, and the as-cast gives null for a
            // wrong type, so each field can end up null.
            _elementEllipseGrid = GetTemplateChild("EllipseGrid") as Grid;
            _elementB1 = GetTemplateChild("B1") as Border;
            _elementB2 = GetTemplateChild("B2") as Border;
            _elementB3 = GetTemplateChild("B3") as Border;
            _elementB4 = GetTemplateChild("B4") as Border;
            _elementB5 = GetTemplateChild("B5") as Border;
            _elementE1 = GetTemplateChild("E1") as Ellipse;
            _elementE2 = GetTemplateChild("E2") as Ellipse;
            _elementE3 = GetTemplateChild("E3") as Ellipse;
            _elementE4 = GetTemplateChild("E4") as Ellipse;
            _elementE5 = GetTemplateChild("E5") as Ellipse;

            // Building comes first because UpdateIndeterminateStoryboard does nothing while the
            // field is still null.
            CreateIndeterminateStoryboard();
            UpdateIndeterminateStoryboard();
        }

        #endregion Initialize

        #region Public Properties

        /// <summary>
        /// Indicates whether the progress in progress bar is indeterminate.
        /// </summary>
        public bool IsIndeterminate
        {
            get { return (bool)GetValue(IsIndeterminateProperty); }
            set { SetValue(IsIndeterminateProperty, value); }
        }

        /// <summary>
        /// Determines the brush for indeterminate progressbar progress.
        /// Works if the <see cref="P:C1.WPF.Core.C1ProgressBar.IsIndeterminate" /> property is true.
        /// </summary>
        public Brush IndeterminateForeground
        {
            get { return (Brush)GetValue(IndeterminateForegroundProperty); }
            set { SetValue(IndeterminateForegroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the CornerRadius for the drawing the RoundedProgressBar
        /// </summary>
        public System.Windows.CornerRadius CornerRadius
        {
            get { return (System.Windows.CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        #endregion Public Properties

        /// <summary>
        /// Changes the VisualState based on the parameter and uses a transition effect if <paramref name="useTransitions" />
        /// is true.
        /// </summary>
        /// <param name="useTransitions">
        /// true to use transitions when updating the visual state; otherwise, false.
        /// </param>
        protected void ChangeVisualStateIndeterminate(bool useTransitions)
        {
            // Reads the current IsIndeterminate value, so repeated calls with no change just
            // request the same state again.
            if (IsIndeterminate)
            {
                VisualStateManagerEx.GoToState(this, "Indeterminate", useTransitions);
            }
            else
            {
                VisualStateManagerEx.GoToState(this, "Determinate", useTransitions);
            }
        }

    }
}
