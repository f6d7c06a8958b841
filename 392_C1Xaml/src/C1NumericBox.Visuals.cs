using System;
using System.ComponentModel;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using Windows.UI;
using Windows.UI.Xaml.Input;
using RepeatButton = Windows.UI.Xaml.Controls.Primitives.RepeatButton;

namespace
	C1.Xaml
{
	public partial class C1NumericBox
	{
		#region Properties

		/// <summary>
		/// Gets or sets the corner radius of the <see cref="C1NumericBox"/> control.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public CornerRadius CornerRadius
		{
			get { return (CornerRadius)GetValue(CornerRadiusProperty); }
			set { SetValue(CornerRadiusProperty, value); }
		}


		/// <summary>
		/// Gets or sets a value that indicates values of Text Value when focuses on property.
		/// </summary>
		public SelectOnFocusCondition SelectOnFocus
		{
			get { return (SelectOnFocusCondition)GetValue(SelectOnFocusProperty); }
			set { SetValue(SelectOnFocusProperty, value); }
		}


		/// <summary>
		/// Gets or sets a value indicating whether the C1Control indicates a visual cue when it receives focus.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Visibility FocusCuesVisibility
		{
			get { return (Visibility)GetValue(FocusCuesVisibilityProperty); }
			set { SetValue(FocusCuesVisibilityProperty, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the C1Control indicates that it is disabled.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Visibility DisabledCuesVisibility
		{
			get { return (Visibility)GetValue(DisabledCuesVisibilityProperty); }
			set { SetValue(DisabledCuesVisibilityProperty, value); }
		}
		#endregion
		#region Visual state properties

		/// <summary>
		/// Indicates whether mouse is over the control or not.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IsMouseOver
		{
			get { return (bool)GetValue(IsMouseOverProperty); }
			internal set { SetValue(IsMouseOverProperty, value); }
		}
		/// <summary>
		/// Occurs when property IsMouseOver changed.
		/// </summary>
		public event EventHandler<PropertyChangedEventArgs<bool>> IsMouseOverChanged;

		/// <summary>
		/// IsMouseOverChanged is raised only when _throwIsMouseOverChanged is set; the visual state
		/// is updated regardless.
		/// </summary>
		private static void OnIsMouseOverPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var c = d as C1NumericBox;
			if (c.IsMouseOverChanged != null && c._throwIsMouseOverChanged)
			{
				c.IsMouseOverChanged(c, new PropertyChangedEventArgs<bool>()
				{
					OldValue = (bool)e.OldValue,
					NewValue = (bool)e.NewValue
				});
			}
			c.ChangeVisualStateCommon(true);
		}
		/// <summary>
		/// Gets or sets value indicating whether to force show the mouse-over state.
		/// </summary>
		internal bool ForceMouseOver
		{
			// Keeps the MouseOver state shown even when the pointer is elsewhere.
			get { return (bool)GetValue(ForceMouseOverProperty); }
			set { SetValue(ForceMouseOverProperty, value); }
		}

		private static void OnForceMouseOverPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var c = d as C1NumericBox;
			c.ChangeVisualStateCommon(true);
		}

		/// <summary>
		/// Indicates whether the control is focused or not.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IsFocused
		{
			get { return (bool)GetValue(IsFocusedProperty); }
			internal set { SetValue(IsFocusedProperty, value); }
		}


		private static void OnIsFocusedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var c = d as C1NumericBox;
			c.ChangeVisualStateFocus(true);
		}

		/// <summary>
		/// Gets or sets the style of validation decorator. Style should be targeted to <see cref="ValidationState"/> type.
		/// </summary>
		public Style ValidationDecoratorStyle
		{
			get { return (Style)GetValue(ValidationDecoratorStyleProperty); }
			set { SetValue(ValidationDecoratorStyleProperty, value); }
		}

		/// <summary>
		/// Gets or sets the MouseOverBrush property. This dependency property 
		/// indicates the brush for mouse over.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Brush MouseOverBrush
		{
			get { return (Brush)GetValue(MouseOverBrushProperty); }
			set { SetValue(MouseOverBrushProperty, value); }
		}

		/// <summary>
		/// Gets or sets the SelectionBackground property. This dependency property 
		/// indicates the brush of selection.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Brush SelectionBackground
		{
			get { return (Brush)GetValue(SelectionBackgroundProperty); }
			set { SetValue(SelectionBackgroundProperty, value); }
		}

		/// <summary>
		/// Gets or sets the SelectionForeground property. This dependency property 
		/// indicates the brush of selection.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Brush SelectionForeground
		{
			get { return (Brush)GetValue(SelectionForegroundProperty); }
			set { SetValue(SelectionForegroundProperty, value); }
		}

		/// <summary>
		/// Gets or sets the CaretBrush property. This dependency property 
		/// indicates the brush of caret. 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Brush CaretBrush
		{
			get { return (Brush)GetValue(CaretBrushProperty); }
			set { SetValue(CaretBrushProperty, value); }
		}

		/// <summary>
		/// Gets or sets the PressedBrush property. This dependency property 
		/// indicates the brush of the text area when text is pressed.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Brush PressedBrush
		{
			get { return (Brush)GetValue(PressedBrushProperty); }
			set { SetValue(PressedBrushProperty, value); }
		}

		/// <summary>
		/// Gets or sets the FocusBrush property. This dependency property 
		/// indicates the brush of border of text area when have focused.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Brush FocusBrush
		{
			get { return (Brush)GetValue(FocusBrushProperty); }
			set { SetValue(FocusBrushProperty, value); }
		}

		/// <summary>
		/// Gets or sets the ButtonBackground property. This dependency property 
		/// indicates the brush of background color.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Brush ButtonBackground
		{
			get { return (Brush)GetValue(ButtonBackgroundProperty); }
			set { SetValue(ButtonBackgroundProperty, value); }
		}

		/// <summary>
		/// Gets or sets the ButtonForeground property. This dependency property 
		/// indicates the brush of foreground color.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Brush ButtonForeground
		{
			get { return (Brush)GetValue(ButtonForegroundProperty); }
			set { SetValue(ButtonForegroundProperty, value); }
		}

		#endregion
		#region Private Properties

		/// <summary>
		/// Only sets the flag used to pick the visual state.
		/// </summary>
		private void C1Control_LostFocus(object sender, RoutedEventArgs e)
		{
			IsFocused = false;
		}

		private void C1Control_GotFocus(object sender, RoutedEventArgs e)
		{
			IsFocused = true;
		}
		#endregion
	}
}
