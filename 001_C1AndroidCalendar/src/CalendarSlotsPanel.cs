using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using C1.Android.Core;

namespace C1.Android.Calendar
{
	public abstract partial class CalendarSlotsPanel<S> : ViewGroup, IDependencyObject where S : C1Calendar.CalendarSlotInfo
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CalendarSlotsPanel{S}"/> class.
		/// </summary>
		/// <param name="context">The context.</param>
		public CalendarSlotsPanel(Context context) : base(context)
		{
			// C1Calendar requires the rounding property be ON, otherwise it outputs strange rendering artifacts.
			UseLayoutRounding = true;
			// Children may draw outside their cell, for example borders on the panel's edge.
			SetClipChildren(false);
			Initialize();
		}

		/// <summary>
		/// Initializes this instance.
		/// </summary>
		private void Initialize()
		{
			// Must exist before Refresh, which adds every current child to it when recycling.
			RecycleQueue = new List<CalendarSlotPresenter>();
		}

		/// <summary>
		/// Gets or sets a value determining whether the elements within the panel are recycled.
		/// </summary>
		private bool Recycle = true;

		/// <summary>
		/// Gets the recycle queue list.
		/// </summary>
		/// <value>The recycle queue.</value>
		private List<CalendarSlotPresenter> RecycleQueue { get; set; }

		private void SetValue(DependencyProperty dp, object value)
		{
			dp.SetValue(this, value, true);
		}

		private object GetValue(DependencyProperty dp)
		{
			return dp.GetValue(this);
		}

		/// <summary>
		/// Gets the parent C1Calendar control.
		/// </summary>
		public C1Calendar Calendar { get; internal set; }

		/// <summary>
		/// Read by layout to floor the final size and give each cell a whole number of pixels.
		/// </summary>
		internal bool UseLayoutRounding { get; set; }

		/// <summary>
		/// Identifies the <see cref="Rows"/> property.
		/// </summary>
		public static readonly DependencyProperty RowsProperty = DependencyPropertyEx.Register<CalendarSlotsPanel<S>, int>(x => x.Rows, 1);

		/// <summary>
		/// Gets or sets the number of rows in the panel.
		/// </summary>
		public int Rows
		{
			get { return (int)GetValue(RowsProperty); }
			set { SetValue(RowsProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="Columns"/> property.
		/// </summary>
		public static readonly DependencyProperty ColumnsProperty = DependencyPropertyEx.Register<CalendarSlotsPanel<S>, int>(x => x.Columns, 1);

		/// <summary>
		/// Gets or sets the number of columns in the panel.
		/// </summary>
		public int Columns
		{
			get { return (int)GetValue(ColumnsProperty); }
			set { SetValue(ColumnsProperty, value); }
		}

		/// <summary>
		/// Gets the overflow expressed in device independent units.
		/// </summary>
		/// <remarks>
		/// The overflow is the empty space left at the left, top, right and bottom sides of the main grid,
		/// because the control was not capable of fully dispatching the reserved available space into its slots.
		///
		/// This happens due to rounding issues (device independent pixel units usually aren't integers).
		/// When you create many cells they accumulate giving as final size something smaller than the available one.
		///
		/// We use the rounding technique and rely on displaying pixel-snapped (rounded) values to achieve a more perfect match between the control
		/// engine's logic (that relies on reserved space) and the scene (that the user sees).
		///
		/// In our <see cref="C1Calendar"/>, digital asset artworks might be edited within expected logical pixel bounds,
		/// we don't want the last row of column to be rendered unexpectedly. E.g. having the border of a cell clipped which the artwork depend upon.
		/// </remarks>
		public C1Thickness Overflow { get; private set; }

		/// <summary>
		/// Gets the overflow at the start of the panel, based on the orientation of the calendar.
		/// </summary>
		public double StartOverflow
		{
			// Horizontal calendars scroll along X, so left and right overflow matter; vertical
			// ones use top and bottom.
			get { return Calendar.Orientation == CalendarOrientation.Horizontal ? Overflow.Left : Overflow.Top; }
		}

		/// <summary>
		/// Gets the overflow at the end of the panel, based on the orientation of the calendar.
		/// </summary>
		public double EndOverflow
		{
			get { return Calendar.Orientation == CalendarOrientation.Horizontal ? Overflow.Right : Overflow.Bottom; }
		}
	}
}
