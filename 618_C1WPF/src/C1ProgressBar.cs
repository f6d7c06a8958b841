/*
 * Shows progress as a RangeBase control whose indeterminate mode is a looping animation built in
 * code over named parts of the control template. The constructor licenses the instance and creates
 * a template-settings object. Whenever a property of that object changes, the animation is rebuilt
 * and then started or stopped. OnApplyTemplate selects the Determinate or Indeterminate visual
 * state, looks up a grid, five borders and five ellipses, and builds a storyboard that slides each
 * of them along X with staggered timings. Changing IsIndeterminate starts or stops that storyboard
 * and switches the visual state; Loaded and IsEnabledChanged also refresh the state.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Shapes;
using System.ComponentModel;
using C1.Util.Licensing;

namespace C1.WPF
{              
    /// <summary>
    /// Represents a control that indicates the progress of an operation.
    /// </summary>
    [LicenseProvider()]
    [TemplateVisualState(Name = "Indeterminate", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "Determinate", GroupName = "CommonStates")]
    public class C1ProgressBar : RangeBase
    {
        #region Class Fields

	    /// <summary>
	    /// Created once in SetCustomDefaultValues and returned by TemplateSettings.
	    /// CreateIndeterminateStoryboard reads its start, end and well positions on every rebuild.
	    /// </summary>
	    private C1ProgressBarTemplateSettings _templateSettings;
        /// <summary>
        /// Filled by as-casts in OnAfterApplyTemplate, so each is null when the template has no
        /// part with that name or the part is not a Border.
        /// </summary>
        private Border _elementB1;
        private Border _elementB2;
        private Border _elementB3;
        private Border _elementB4;
        private Border _elementB5;
        /// <summary>
        /// Same lookup rule as the borders: null when the named part is missing or is not an
        /// Ellipse.
        /// </summary>
        private Ellipse _elementE1;
        private Ellipse _elementE2;
        private Ellipse _elementE3;
        private Ellipse _elementE4;
        private Ellipse _elementE5;
        /// <summary>
        /// Null until the first build; each call to CreateIndeterminateStoryboard replaces it with
        /// a new instance.
        /// </summary>
        private Storyboard _indeterminateStoryboard;    // Animation that cycles the progress bar
        /// <summary>
        /// The whole-grid target of the first animation (da1), which slides all ellipses together.
        /// </summary>
        private Grid _elementEllipseGrid;

        /// <summary>
        /// Set to true by OnApplyTemplate and readable by other code in the same assembly because
        /// it is internal.
        /// </summary>
        internal bool _isLoaded;

        #endregion

        #region Dependency properties

        #region IsIndeterminate

        /// <summary>
        /// Identifies the IsIndeterminate dependency property.
        /// </summary>
        public static readonly DependencyProperty IsIndeterminateProperty =
            DependencyProperty.Register("IsIndeterminate", typeof(bool), typeof(C1ProgressBar), new PropertyMetadata(OnIsIndeterminatePropertyChanged));

        #endregion IsIndeterminate

        #region CornerRadius

        /// <summary>
        /// Identifies the CornerRadius dependency property.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty =
            DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(C1ProgressBar), null);

        #endregion CornerRadius

        #region IndeterminateForeground

        /// <summary>
        /// Identifies the IndeterminateForeground dependency property.
        /// </summary>
        public static readonly DependencyProperty IndeterminateForegroundProperty =
            DependencyProperty.Register("IndeterminateForeground", typeof(Brush), typeof(C1ProgressBar), null);
        
		#endregion IndeterminateForeground
        
		/// <summary>
		/// Only IsIndeterminate picks the state; Value, Minimum, Maximum and IsEnabled do not
		/// influence which of the two states is chosen here.
		/// </summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        protected void ChangeVisualStateCommon(bool useTransitions)
        {
            if (IsIndeterminate)
            {
                VisualStateHelper.GoToState(this, "Indeterminate", useTransitions);
            }
            else
            {
                VisualStateHelper.GoToState(this, "Determinate", useTransitions);
            }
        }
        #endregion
        
        #region Class constructors

		/// <summary>
		/// Overriding DefaultStyleKey makes WPF look up the default style keyed by this type rather
		/// than RangeBase's.
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline", Justification="<Pending>")]
        static C1ProgressBar()
        {
            // Override the metadata of the DefaultStyleKey property.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1ProgressBar),
                new FrameworkPropertyMetadata(typeof(C1ProgressBar)));
        }

        /// <summary>
        /// Initializes a new instance of the C1ProgressBar class.
        /// </summary>
		[SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
		public C1ProgressBar()
		{
			// Loaded passes false, so the first state is applied instantly; IsEnabledChanged
			// passes true so the state change may use transitions.
			this.Loaded += (s, e) => { ChangeVisualStateCommon(false); };
			this.IsEnabledChanged += (s, e) => { ChangeVisualStateCommon(true); };

            // Set defaults for customized properties
            this.SetCustomDefaultValues();
		}

		/// <summary>
		/// Initialize default settings for customized properties
		/// </summary>
		private void SetCustomDefaultValues()
		{
			// Licensing runs before the settings object is created, so it happens on every
			// construction.
			LicenseHelper.License(typeof(C1ProgressBar), this);

			// The settings object receives this control, so it can compute positions from it.
			_templateSettings = new C1ProgressBarTemplateSettings(this);

			// Any settings property change throws away the current storyboard, builds a new one
			// from the fresh positions, and then starts or stops it according to IsIndeterminate.
			_templateSettings.PropertyChanged += (s, e) =>
			{
				CreateIndeterminateStoryboard();
				UpdateIndeterminateStoryboard();
			};
		}

        #endregion

        #region Completing class definition & Assuring established relationships

        #region Overridden and event handler methods

        /// <summary>
        /// Applies the control template, updates the visual state and builds the indeterminate animation.
        /// </summary>
		public override void OnApplyTemplate()
		{
			string errorMessage = string.Empty;

			// The base call must come first, since GetTemplateChild in OnAfterApplyTemplate only
			// finds parts once the template is applied.
			base.OnApplyTemplate();

			this._isLoaded = true;

			if (!string.IsNullOrEmpty(errorMessage))
			{
				this._isLoaded = false;

				if (this.Template == null) return;

				if (!PlatformIndependent.IsInDesignMode(this))
				{
					throw new InvalidOperationException(
						string.Format(CultureInfo.InvariantCulture,
							"Template cannot be applied to C1ProgressBar.\nDetails: {0}", errorMessage));

				}
			}
			else
			{
				// The state is set without transitions before the parts are fetched and the
				// animation is built.
				this.ChangeVisualStateCommon(false);
				OnAfterApplyTemplate();
			}
		}

		private void OnAfterApplyTemplate()
		{
			// A missing part leaves its field null; the animation that targets it is still created
			// and added.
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

			// The storyboard is created before it is updated, so UpdateIndeterminateStoryboard
			// acts on the instance that targets the newly fetched parts.
			CreateIndeterminateStoryboard();
			UpdateIndeterminateStoryboard();
		}

		/// <summary>
		/// Returns the single instance created in the constructor for the lifetime of the control.
		/// </summary>
		public C1ProgressBarTemplateSettings TemplateSettings
		{
			get
			{
				return _templateSettings;
			}
		}
		#region IsIndeterminate

		//Update our animation to take the new IsIndeterminate value into account
		private void OnIsIndeterminateChanged(bool oldValue)
		{
			UpdateIndeterminateStoryboard();
		}

		/// <summary>
		/// Does nothing while no storyboard exists yet; otherwise it follows the current
		/// IsIndeterminate value.
		/// </summary>
		private void UpdateIndeterminateStoryboard()
		{
			if (_indeterminateStoryboard != null)
			{
				if (IsIndeterminate)
				{
					// The storyboard is started, as controllable, when IsIndeterminate is true, and
					// stopped when it is false.
					_indeterminateStoryboard.Begin(this, true);
				}
				else
				{
					// Stop(this) only halts a clock started through Begin(this, true) on the same
					// control, so the controllable flag above is required for this call to work.
					_indeterminateStoryboard.Stop(this);
				}
			}
		}

		/// <summary>
		/// Prebuilds the animation that powers the IsIndeterminate state
		/// </summary>
		private void CreateIndeterminateStoryboard()
		{
			// RepeatBehavior.Forever repeats the whole set of animations. The storyboard's length
			// is that of its longest child, da1 at 3.917 s, so every part restarts together each
			// 3.917 s.
			_indeterminateStoryboard = new Storyboard();
			_indeterminateStoryboard.RepeatBehavior = RepeatBehavior.Forever;

			// Moves the grid linearly from the start to the end position over the full 3.917 s.
			DoubleAnimation da1 = new DoubleAnimation()
			{                    
				Duration = TimeSpan.FromSeconds(3.917),
				From = TemplateSettings.ContainerAnimationStartPosition,
				To = TemplateSettings.ContainerAnimationEndPosition
			};
			// Every animation here writes TranslateTransform.X through RenderTransform, so the
			// path only resolves when each target's RenderTransform in the template is a
			// TranslateTransform.
			Storyboard.SetTargetProperty(da1, new PropertyPath("(UIElement.RenderTransform).(TranslateTransform.X)"));
			Storyboard.SetTarget(da1, _elementEllipseGrid);

			// E1 pattern: at 0 when t = 0, eased to the well position by 1 s, held there until 2
			// s, then eased to the end position by 3 s. KeySpline(0.4, 0, 0.6, 1) eases both in
			// and out.
			DoubleAnimationUsingKeyFrames da2 = new DoubleAnimationUsingKeyFrames();
			da2.KeyFrames = new DoubleKeyFrameCollection();
			da2.KeyFrames.Add(new EasingDoubleKeyFrame(0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0))));
			da2.KeyFrames.Add(new SplineDoubleKeyFrame(TemplateSettings.EllipseAnimationWellPosition, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(1.0)), new KeySpline(0.4, 0.0, 0.6, 1.0)));
			da2.KeyFrames.Add(new EasingDoubleKeyFrame(TemplateSettings.EllipseAnimationWellPosition, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(2.000))));
			da2.KeyFrames.Add(new SplineDoubleKeyFrame(TemplateSettings.EllipseAnimationEndPosition, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(3.000)), new KeySpline(0.4, 0.0, 0.6, 1.0)));
			Storyboard.SetTargetProperty(da2, new PropertyPath("(UIElement.RenderTransform).(TranslateTransform.X)"));
			Storyboard.SetTarget(da2, _elementE1);

			// E2 repeats E1's shape 0.167 s later: it holds at 0 until 0.167 s, reaches the well
			// position at 1.167 s and the end position at 3.167 s.
			DoubleAnimationUsingKeyFrames da3 = new DoubleAnimationUsingKeyFrames();
			da3.KeyFrames = new DoubleKeyFrameCollection();
			da3.KeyFrames.Add(new EasingDoubleKeyFrame(0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0))));
			da3.KeyFrames.Add(new EasingDoubleKeyFrame(0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.167))));
			da3.KeyFrames.Add(new SplineDoubleKeyFrame(TemplateSettings.EllipseAnimationWellPosition, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(1.167)), new KeySpline(0.4, 0.0, 0.6, 1.0)));
			da3.KeyFrames.Add(new EasingDoubleKeyFrame(TemplateSettings.EllipseAnimationWellPosition, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(2.167))));
			da3.KeyFrames.Add(new SplineDoubleKeyFrame(TemplateSettings.EllipseAnimationEndPosition, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(3.167)), new KeySpline(0.4, 0.0, 0.6, 1.0)));
			Storyboard.SetTargetProperty(da3, new PropertyPath("(UIElement.RenderTransform).(TranslateTransform.X)"));
			Storyboard.SetTarget(da3, _elementE2);

			// E3 is shifted by 0.333 s, so it reaches the end position at 3.333 s.
			DoubleAnimationUsingKeyFrames da4 = new DoubleAnimationUsingKeyFrames();
			da4.KeyFrames = new DoubleKeyFrameCollection();
			da4.KeyFrames.Add(new EasingDoubleKeyFrame(0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0))));
			da4.KeyFrames.Add(new EasingDoubleKeyFrame(0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.333))));
			da4.KeyFrames.Add(new SplineDoubleKeyFrame(TemplateSettings.EllipseAnimationWellPosition, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(1.333)), new KeySpline(0.4, 0.0, 0.6, 1.0)));
			da4.KeyFrames.Add(new EasingDoubleKeyFrame(TemplateSettings.EllipseAnimationWellPosition, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(2.333))));
			da4.KeyFrames.Add(new SplineDoubleKeyFrame(TemplateSettings.EllipseAnimationEndPosition, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(3.333)), new KeySpline(0.4, 0.0, 0.6, 1.0)));
			Storyboard.SetTargetProperty(da4, new PropertyPath("(UIElement.RenderTransform).(TranslateTransform.X)"));
			Storyboard.SetTarget(da4, _elementE3);

			// E4 is shifted by 0.5 s, so it reaches the end position at 3.5 s.
			DoubleAnimationUsingKeyFrames da5 = new DoubleAnimationUsingKeyFrames();
			da5.KeyFrames = new DoubleKeyFrameCollection();
			da5.KeyFrames.Add(new EasingDoubleKeyFrame(0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0))));
			da5.KeyFrames.Add(new EasingDoubleKeyFrame(0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.5))));
			da5.KeyFrames.Add(new SplineDoubleKeyFrame(TemplateSettings.EllipseAnimationWellPosition, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(1.5)), new KeySpline(0.4, 0.0, 0.6, 1.0)));
			da5.KeyFrames.Add(new EasingDoubleKeyFrame(TemplateSettings.EllipseAnimationWellPosition, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(2.5))));
			da5.KeyFrames.Add(new SplineDoubleKeyFrame(TemplateSettings.EllipseAnimationEndPosition, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(3.5)), new KeySpline(0.4, 0.0, 0.6, 1.0)));
			Storyboard.SetTargetProperty(da5, new PropertyPath("(UIElement.RenderTransform).(TranslateTransform.X)"));
			Storyboard.SetTarget(da5, _elementE4);

			// E5 is the last ellipse, shifted by 0.667 s. It arrives at 3.667 s and stays at the
			// end position for the remaining 0.25 s of the 3.917 s cycle.
			DoubleAnimationUsingKeyFrames da6 = new DoubleAnimationUsingKeyFrames();
			da6.KeyFrames = new DoubleKeyFrameCollection();
			da6.KeyFrames.Add(new EasingDoubleKeyFrame(0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0))));
			da6.KeyFrames.Add(new EasingDoubleKeyFrame(0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.667))));
			da6.KeyFrames.Add(new SplineDoubleKeyFrame(TemplateSettings.EllipseAnimationWellPosition, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(1.667)), new KeySpline(0.4, 0.0, 0.6, 1.0)));
			da6.KeyFrames.Add(new EasingDoubleKeyFrame(TemplateSettings.EllipseAnimationWellPosition, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(2.667))));
			da6.KeyFrames.Add(new SplineDoubleKeyFrame(TemplateSettings.EllipseAnimationEndPosition, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(3.667)), new KeySpline(0.4, 0.0, 0.6, 1.0)));
			Storyboard.SetTargetProperty(da6, new PropertyPath("(UIElement.RenderTransform).(TranslateTransform.X)"));
			Storyboard.SetTarget(da6, _elementE5);

			// B1 uses fixed pixel offsets rather than template settings. It moves from -50 to 0 by
			// 0.5 s, holds until 2 s, then moves to 100 by 3 s. EasingDoubleKeyFrame without an
			// easing function interpolates linearly.
			DoubleAnimationUsingKeyFrames da1b = new DoubleAnimationUsingKeyFrames();
			da1b.KeyFrames = new DoubleKeyFrameCollection();
			da1b.KeyFrames.Add(new EasingDoubleKeyFrame(-50, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.0)))); 
			da1b.KeyFrames.Add(new EasingDoubleKeyFrame(0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.5))));
			da1b.KeyFrames.Add(new EasingDoubleKeyFrame(0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(2))));
			da1b.KeyFrames.Add(new EasingDoubleKeyFrame(100, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(3))));
			Storyboard.SetTargetProperty(da1b, new PropertyPath("(UIElement.RenderTransform).(TranslateTransform.X)"));
			Storyboard.SetTarget(da1b, _elementB1);

			// B2 to B5 reach 0 at 0.667, 0.833, 1 and 1.167 s. Each holds for 1.5 s and then
			// reaches 100 one second later; B2, for example, holds from 0.667 to 2.167 s and
			// arrives at 100 at 3.167 s.
			DoubleAnimationUsingKeyFrames da2b = new DoubleAnimationUsingKeyFrames();
			da2b.KeyFrames = new DoubleKeyFrameCollection();
			da2b.KeyFrames.Add(new EasingDoubleKeyFrame(-50, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.0))));
			da2b.KeyFrames.Add(new EasingDoubleKeyFrame(0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.667))));
			da2b.KeyFrames.Add(new EasingDoubleKeyFrame(0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(2.167))));
			da2b.KeyFrames.Add(new EasingDoubleKeyFrame(100, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(3.167))));
			Storyboard.SetTargetProperty(da2b, new PropertyPath("(UIElement.RenderTransform).(TranslateTransform.X)"));
			Storyboard.SetTarget(da2b, _elementB2);

			DoubleAnimationUsingKeyFrames da3b = new DoubleAnimationUsingKeyFrames();
			da3b.KeyFrames = new DoubleKeyFrameCollection();
			da3b.KeyFrames.Add(new EasingDoubleKeyFrame(-50, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.0))));
			da3b.KeyFrames.Add(new EasingDoubleKeyFrame(0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.833))));
			da3b.KeyFrames.Add(new EasingDoubleKeyFrame(0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(2.333))));
			da3b.KeyFrames.Add(new EasingDoubleKeyFrame(100, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(3.333))));
			Storyboard.SetTargetProperty(da3b, new PropertyPath("(UIElement.RenderTransform).(TranslateTransform.X)"));
			Storyboard.SetTarget(da3b, _elementB3);

			DoubleAnimationUsingKeyFrames da4b = new DoubleAnimationUsingKeyFrames();
			da4b.KeyFrames = new DoubleKeyFrameCollection();
			da4b.KeyFrames.Add(new EasingDoubleKeyFrame(-50, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.0))));
			da4b.KeyFrames.Add(new EasingDoubleKeyFrame(0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(1))));
			da4b.KeyFrames.Add(new EasingDoubleKeyFrame(0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(2.5))));
			da4b.KeyFrames.Add(new EasingDoubleKeyFrame(100, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(3.5))));
			Storyboard.SetTargetProperty(da4b, new PropertyPath("(UIElement.RenderTransform).(TranslateTransform.X)"));
			Storyboard.SetTarget(da4b, _elementB4);

			DoubleAnimationUsingKeyFrames da5b = new DoubleAnimationUsingKeyFrames();
			da5b.KeyFrames = new DoubleKeyFrameCollection();
			da5b.KeyFrames.Add(new EasingDoubleKeyFrame(-50, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.0))));
			da5b.KeyFrames.Add(new EasingDoubleKeyFrame(0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(1.167))));
			da5b.KeyFrames.Add(new EasingDoubleKeyFrame(0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(2.667))));
			da5b.KeyFrames.Add(new EasingDoubleKeyFrame(100, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(3.667))));
			Storyboard.SetTargetProperty(da5b, new PropertyPath("(UIElement.RenderTransform).(TranslateTransform.X)"));
			Storyboard.SetTarget(da5b, _elementB5);

			// All children start at the storyboard's time zero, so the order they are added does
			// not change timing; an animation left out of this list never runs.
			_indeterminateStoryboard.Children.Add(da1);
			_indeterminateStoryboard.Children.Add(da2);
			_indeterminateStoryboard.Children.Add(da3);
			_indeterminateStoryboard.Children.Add(da4);
			_indeterminateStoryboard.Children.Add(da5);
			_indeterminateStoryboard.Children.Add(da6);
			_indeterminateStoryboard.Children.Add(da1b);
			_indeterminateStoryboard.Children.Add(da2b);
			_indeterminateStoryboard.Children.Add(da3b);
			_indeterminateStoryboard.Children.Add(da4b);
			_indeterminateStoryboard.Children.Add(da5b);
		}

		/// <summary>
		/// Gets or sets a value that declares whether the progress displayed by the ProgressBar control is indeterminate.
		/// </summary>
		public bool IsIndeterminate
		{
			get { return (bool)GetValue(IsIndeterminateProperty); }
			set { SetValue(IsIndeterminateProperty, value); }
		}

		/// <summary>
		/// Registered as the IsIndeterminate change callback, so it runs on every change of the
		/// value, including changes made through bindings or styles.
		/// </summary>
		private static void OnIsIndeterminatePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1ProgressBar target = d as C1ProgressBar;
			// The property is registered on C1ProgressBar, so d is expected to be this type; the
			// assert only runs in debug builds.
			Debug.Assert(target != null);

			bool oldIsIndeterminate = (bool)e.OldValue;
			// The animation is started or stopped first, and the visual state then switches with
			// transitions.
			target.OnIsIndeterminateChanged(oldIsIndeterminate);
			target.ChangeVisualStateCommon(true);
		}

		#endregion IsIndeterminate

		#region CornerRadius
		/// <summary>
		/// Gets or sets the CornerRadius of the ProgressBar's track.
		/// </summary>
		public System.Windows.CornerRadius CornerRadius
		{
			// CornerRadius is registered without metadata, so its default is a zero CornerRadius
			// and changing it runs no code in this class.
			get { return (System.Windows.CornerRadius)GetValue(CornerRadiusProperty); }
			set { SetValue(CornerRadiusProperty, value); }
		}
		#endregion CornerRadius

		#region IndeterminateForeground
		/// <summary>
		/// Gets or sets the Brush that will be used in the indeterminate ProgressBar.
		/// </summary>
		public Brush IndeterminateForeground
		{
			// Also registered without metadata: the default is null and setting it triggers
			// nothing here.
			get { return (Brush)GetValue(IndeterminateForegroundProperty); }
			set { SetValue(IndeterminateForegroundProperty, value); }
		}
		#endregion IndeterminateForeground    
		#endregion
        #endregion
    }
}
