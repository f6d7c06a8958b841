using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace C1.Silverlight.DataGrid
{
	/// <summary>
	/// Represents the control that is a visual representation of a <see cref="C1DataGrid"/> that is configured with a <see cref="DataGridView"/>.
	/// </summary>
	[TemplateVisualState(Name = MovementStates.Normal, GroupName = MovementStates.Group)]
	[TemplateVisualState(Name = MovementStates.MouseOver, GroupName = MovementStates.Group)]
	[TemplateVisualState(Name = MovementStates.Dragging, GroupName = MovementStates.Group)]
	public class DataGridVerticalFreezingSeparatorPresenter : Control
	{
		internal bool _isLoaded;

		#region Public properties

		/// <summary>
		/// Null until assigned. The mouse handlers then do nothing.
		/// </summary>
		internal DataGridView View
		{
			get;
			set;
		}

		#endregion

		/// <summary>
		/// Sets default values.
		/// </summary>
		private void SetCustomDefaultValues()
		{
			// Keeps the separator out of keyboard tab navigation.
			this.IsTabStop = false;
		}

		#region Override events

		/// <summary>
		/// Processes the MouseEnter event.
		/// </summary>
		/// <param name="e">Event data.</param>
		protected override void OnMouseEnter(MouseEventArgs e)
		{
			if (View != null)
			{
                // Only records the hover on the view. The MouseOver visual state follows
                // ForceMouseOver, not this handler.
                View.Properties.IsOverVerticalFreezingSeparator = true;
            }
		}

		/// <summary>
		/// Processes the MouseLeave event.
		/// </summary>
		/// <param name="e">Event data.</param>
		protected override void OnMouseLeave(MouseEventArgs e)
		{
			if (View != null)
			{
                View.Properties.IsOverVerticalFreezingSeparator = false;
			}
		}

		#endregion

		#region Visual state helpers
		/// <summary>
		/// Updates the VisualState of the control.
		/// </summary>
		/// <param name="useTransitions">A value indicating whether to automatically generate transitions to the new state.</param>
		protected void ChangeVisualStateMovement(bool useTransitions)
		{
			// Exactly one state is chosen per call, with Dragging taking priority. For example,
			// IsDragging true and ForceMouseOver true gives Dragging; false and true gives
			// MouseOver; false and false gives Normal.
			if (IsDragging)
			{
				VisualStateHelper.GoToState(this, MovementStates.Dragging, useTransitions);
			}

			if (ForceMouseOver && !IsDragging)
			{
				VisualStateHelper.GoToState(this, MovementStates.MouseOver, useTransitions);
			}

			if (!ForceMouseOver && !IsDragging)
			{
				VisualStateHelper.GoToState(this, MovementStates.Normal, useTransitions);
			}
		}
		#endregion

		/// <summary>
		/// Identifies the <see cref="IsDragging"/> dependency property.
		/// </summary>
		internal static readonly DependencyProperty IsDraggingProperty =
			DependencyProperty.Register("IsDragging",
										   typeof(bool),
										   typeof(DataGridVerticalFreezingSeparatorPresenter),
										   new PropertyMetadata(false, OnIsDraggingPropertyChanged));

		internal bool IsDragging
		{
			get { return (bool)GetValue(IsDraggingProperty); }
			set { SetValue(IsDraggingProperty, value); }
		}

		private static void OnIsDraggingPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			DataGridVerticalFreezingSeparatorPresenter dataGridSplitter = d as DataGridVerticalFreezingSeparatorPresenter;
			// The callback is registered only on this type, so d is this control or a subclass.
			dataGridSplitter.ChangeVisualStateMovement(true);
		}

		/// <summary>
		/// No default is given, so the value starts as the bool default, false. The callback fires
		/// only on an actual change.
		/// </summary>
		internal static readonly DependencyProperty ForceMouseOverProperty =
			DependencyProperty.Register("ForceMouseOver",
										   typeof(bool),
										   typeof(DataGridVerticalFreezingSeparatorPresenter),
										   new PropertyMetadata(OnForceMouseOverPropertyChanged));

		internal bool ForceMouseOver
		{
			get { return (bool)GetValue(ForceMouseOverProperty); }
			set { SetValue(ForceMouseOverProperty, value); }
		}

		private static void OnForceMouseOverPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			DataGridVerticalFreezingSeparatorPresenter dataGridSplitter = d as DataGridVerticalFreezingSeparatorPresenter;
			dataGridSplitter.ChangeVisualStateMovement(true);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DataGridVerticalFreezingSeparatorPresenter"/> class.
		/// </summary>
		public DataGridVerticalFreezingSeparatorPresenter()
			: base()
		{
			this.DefaultStyleKey = typeof(DataGridVerticalFreezingSeparatorPresenter);
			// Applies the starting state without transitions, so it shows at once instead of
			// animating on load.
			this.Loaded += (param0, param1) => ChangeVisualStateMovement(false);
			SetCustomDefaultValues();
		}

        public static readonly DependencyProperty MouseOverBrushProperty = DependencyProperty.Register("MouseOverBrush", typeof(Brush), typeof(DataGridVerticalFreezingSeparatorPresenter), null);
        public static readonly DependencyProperty PressedBrushProperty = DependencyProperty.Register("PressedBrush", typeof(Brush), typeof(DataGridVerticalFreezingSeparatorPresenter), null);

        public Brush MouseOverBrush
        {
            get { return (Brush)GetValue(MouseOverBrushProperty); }
            set { SetValue(MouseOverBrushProperty, value); }
        }

        public Brush PressedBrush
        {
            get { return (Brush)GetValue(PressedBrushProperty); }
            set { SetValue(PressedBrushProperty, value); }
        }

		/// <summary>
		/// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/>. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
		/// </summary>
		public override void OnApplyTemplate()
		{
			/**************************************************
			 *  Apply Template Automatic Generated Code Begin *
			 *************************************************/
			string errors = string.Empty;
			base.OnApplyTemplate();

			_isLoaded = true;

			// check errors
			if (!string.IsNullOrEmpty(errors))
			{
				_isLoaded = false;
				if (Template == null)
				{
					// no template
					return;
				}

				if (!PlatformIndependent.IsInDesignMode(this))
				{
					// in Runtime, raise exception
					throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to {0}.\nDetails: {1}","DataGridVerticalFreezingSeparatorPresenter",errors));
				}
			}
			else
			{
				// A new template starts with no state in this group, so the current one is applied
				// again without transitions.
				ChangeVisualStateMovement(false);
			}
			/************************************************
			 *  Apply Template Automatic Generated Code End *
			 ***********************************************/

		}

		/// <summary>
		/// Represents control's state groups.
		/// </summary>
		internal static class MovementStates
		{

			/// <summary>
			/// Represents state group name.
			/// </summary>
			public const string Group = "MovementStates";

			/// <summary>
			/// Represents state group Dragging.
			/// </summary>
			public const string Dragging = "Dragging";

			/// <summary>
			/// Represents state group MouseOver.
			/// </summary>
			public const string MouseOver = "MouseOver";

			/// <summary>
			/// Represents state group Normal.
			/// </summary>
			public const string Normal = "Normal";
		}
	}
}
