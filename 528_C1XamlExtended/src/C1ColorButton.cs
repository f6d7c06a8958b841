/*
 * Shows one color swatch button whose look depends on two dependency properties, IsSelected and
 * IsMouseOver. A change to either flag sets the Canvas z-index to 1 when either flag is true. It
 * then raises the flag's typed event and moves the control to a visual state chosen by
 * ChangeVisualStateCommon. The Color property only stores a value and has no change callback, so
 * it affects neither z-index nor visual state.
 */
using System;
using System.Globalization;
using Windows.Foundation;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Documents;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using Windows.UI.Xaml.Shapes;

namespace C1.Xaml.Extended
{
	/// <summary>
	/// Represents a button that colors in response to a user's selection.<seealso cref="T:System.Windows.Controls.ContentControl" />
	/// </summary>
	[TemplateVisualState(GroupName = "CommonStates", Name = "Selected")]
	[TemplateVisualState(GroupName = "CommonStates", Name = "MouseOver")]
	[TemplateVisualState(GroupName = "CommonStates", Name = "Disabled")]
	[TemplateVisualState(GroupName = "CommonStates", Name = "Normal")]
	public partial class C1ColorButton : ContentControl
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="C1ColorButton"/> class.
		/// </summary>
		public C1ColorButton()
		{
			DefaultStyleKey = typeof(C1ColorButton);
			SetCustomDefaultValues();
		}

		internal Point Location
		{
			get;
			set;
		}

		/// <summary>
		/// Set true once OnApplyTemplate runs, and reset to false when errors were collected.
		/// </summary>
		internal bool _isLoaded;

		/// <summary>
		/// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate" />. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
		/// </summary>
		protected override void OnApplyTemplate()
		{
			string errors = string.Empty;
			base.OnApplyTemplate();
			this._isLoaded = true;
			if (!string.IsNullOrEmpty(errors))
			{
				this._isLoaded = false;
				// if the template has already been applied to the control via the class constructor (because this class is subclassed),
				// Template will be null, so no point in validating it
				if (Template != null && !PlatformIndependent.IsInDesignMode(this))
				{
					throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1ColorButton.\nDetails: {0}", errors));
				}
            }
			else
			{
				// The first state is applied without transitions, so the control appears in it at
				// once instead of animating into it.
				this.ChangeVisualStateCommon(false);
			}
		}

		public event RoutedEventHandler Tap;
		/// <summary>
		/// Raises Tap with this control as sender and a new, empty RoutedEventArgs, so the pointer
		/// event data is not passed on.
		/// </summary>
		private void OnTapPointer(object s, PointerRoutedEventArgs e)
		{
			if (this.Tap != null)
			{
				this.Tap(this, new RoutedEventArgs());
			}
		}
		/// <summary>
		/// Picks the state by priority: Disabled wins over everything, then Selected, then
		/// MouseOver, then Normal. For example, an enabled, selected button under the pointer shows
		/// Selected.
		/// </summary>
		protected void ChangeVisualStateCommon(bool useTransitions)
		{
			if (IsEnabled)
			{
				if (this.IsSelected)
				{
					VisualStateHelper.GoToState(this, "Selected", useTransitions);
				}
				else
				{
					if (this.IsMouseOver)
					{
						VisualStateHelper.GoToState(this, "MouseOver", useTransitions);
					}
					else
					{
						VisualStateHelper.GoToState(this, "Normal", useTransitions);
					}
				}
			}
			else
			{
				VisualStateHelper.GoToState(this, "Disabled", useTransitions);
			}
		}

		private void OnIsSelectedChanged(bool oldValue)
		{
			this.UpdateZIndex();
		}


		private void OnIsMouseOverChanged(bool oldValue)
		{
			this.UpdateZIndex();
		}

		private void UpdateZIndex()
		{
			// Either flag lifts the button to z-index 1, so its selected or hovered look draws
			// above neighbours at 0. It returns to 0 only when both flags are false.
			Canvas.SetZIndex(this, (this.IsSelected || this.IsMouseOver) ? 1 : 0);
		}
		        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        public event EventHandler<PropertyChangedEventArgs<bool>> IsSelectedChanged;
			
				/// <summary>
				/// While false, the property still updates z-index and visual state, but
				/// IsSelectedChanged is not raised.
				/// </summary>
				private bool _throwIsSelectedChanged = true;


		public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register("IsSelected", typeof(bool), typeof(C1ColorButton), (new PropertyMetadata((object)false, new PropertyChangedCallback(OnIsSelectedPropertyChanged))));



        /// <summary>
        /// Updates z-index first, then notifies subscribers, then changes the visual state with
        /// transitions. Handlers therefore run before the state change starts.
        /// </summary>
        private static void OnIsSelectedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var owner = d as C1ColorButton;
            var oldValue = (bool)e.OldValue;
            owner.OnIsSelectedChanged(oldValue);
            if (owner.IsSelectedChanged != null && owner._throwIsSelectedChanged)
            {
                owner.IsSelectedChanged(owner, new PropertyChangedEventArgs<bool>()
                     { 
                        OldValue = (bool)e.OldValue, NewValue = (bool)e.NewValue 
                    });
            }
			owner.ChangeVisualStateCommon(true);
        }
        /// <summary>
        /// A plain settable property rather than one tracked from pointer events here, so whatever
        /// sets it drives the MouseOver state and the z-index.
        /// </summary>
        public bool IsMouseOver
        {
            get { return (bool)GetValue(IsMouseOverProperty); }
            set { SetValue(IsMouseOverProperty, value); }
        }

        public event EventHandler<PropertyChangedEventArgs<bool>> IsMouseOverChanged;
			
				private bool _throwIsMouseOverChanged = true;


		public static readonly DependencyProperty IsMouseOverProperty = DependencyProperty.Register("IsMouseOver", typeof(bool), typeof(C1ColorButton), (new PropertyMetadata((object)false, new PropertyChangedCallback(OnIsMouseOverPropertyChanged))));




        /// <summary>
        /// Mirrors the IsSelected callback, so both flags keep z-index and visual state in step.
        /// </summary>
        private static void OnIsMouseOverPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var owner = d as C1ColorButton;
            var oldValue = (bool)e.OldValue;
            owner.OnIsMouseOverChanged(oldValue);
            if (owner.IsMouseOverChanged != null && owner._throwIsMouseOverChanged)
            {
                owner.IsMouseOverChanged(owner, new PropertyChangedEventArgs<bool>()
                     { 
                        OldValue = (bool)e.OldValue, NewValue = (bool)e.NewValue 
                    });
            }
			owner.ChangeVisualStateCommon(true);
        }
        public Windows.UI.Color Color
        {
            get { return (Windows.UI.Color)GetValue(ColorProperty); }
            set { SetValue(ColorProperty, value); }
        }

        /// <summary>
        /// Defaults to Transparent, and changes are stored without any callback.
        /// </summary>
        public static readonly DependencyProperty ColorProperty = DependencyProperty.Register("Color", typeof(Windows.UI.Color), typeof(C1ColorButton), new PropertyMetadata((object)Colors.Transparent));
	}
}
