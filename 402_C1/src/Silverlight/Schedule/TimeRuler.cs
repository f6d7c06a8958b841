using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;

namespace C1.Silverlight.Schedule
{
	/// <summary>
	/// The template must supply a ContentControl named CurrentTimeIndicator, because
	/// OnApplyTemplate dereferences the part without a null check.
	/// </summary>
	[TemplatePart(Name = CurrentTimeName, Type = typeof(ContentControl))]
	public class TimeRuler : ItemsControl
	{
		/// <summary>
		/// The template part name, shared by the attribute and the GetTemplateChild lookup.
		/// </summary>
		private const string CurrentTimeName = "CurrentTimeIndicator";

		#region Parts

		ContentControl _currentTime;

		#endregion

		public TimeRuler()
		{
			base.IsTabStop = false;
			base.IsHitTestVisible = false;

			base.DefaultStyleKey = typeof(TimeRuler);
			// Unhooking on unload drops the VisibleDates handler, so the scheduler no longer keeps
			// this ruler alive.
			Unloaded += (s, e) => DetachFromScheduler();
		}

		/// <summary>
		/// This method is invoked whenever the Template property is set to a new
		/// value, whether by the theme engine or by user code.  Templated controls
		/// should use this method to perform tasks like locating visual child 
		/// elements that require event handler attachment.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			_currentTime = this.GetTemplateChild(CurrentTimeName) as ContentControl;
			_currentTime.IsHitTestVisible = false; // do not expect anything there
			_currentTime.IsTabStop = false;

			// A template may have been set before the part existed; this pushes it into the new
			// part.
			OnCurrentTimeTemplateChanged();
			// Detach before attach, so a re-applied template never leaves two handlers on
			// VisibleDates.
			DetachFromScheduler();
			AttachToScheduler();
		}

		#region Scheduler

		public static readonly DependencyProperty SchedulerProperty =
			DependencyProperty.Register("Scheduler", typeof(MisaViar), typeof(TimeRuler),
			new PropertyMetadata(null, OnSchedulerChanged));

		public MisaViar Scheduler
		{
			get { return (MisaViar)GetValue(SchedulerProperty); }
			set { SetValue(SchedulerProperty, value); }
		}

		private static void OnSchedulerChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((TimeRuler)d).OnSchedulerChanged(e);
		}

		/// <summary>
		/// Only the new scheduler gets a handler here; callers detach from the old one first.
		/// </summary>
		private void OnSchedulerChanged(DependencyPropertyChangedEventArgs e)
		{
			if (Scheduler != null)
			{
				Scheduler.VisibleDates.CollectionChanged += new NotifyCollectionChangedEventHandler(VisibleDates_CollectionChanged);
				Update();
			}
		}

		#endregion

		#region Items templates

		public static readonly DependencyProperty CurrentTimeTemplateProperty =
			DependencyProperty.Register("CurrentTimeTemplate", typeof(DataTemplate), typeof(TimeRuler),
			new PropertyMetadata(null, OnCurrentTimeTemplateChanged));

		public DataTemplate CurrentTimeTemplate
		{
			get { return (DataTemplate)GetValue(CurrentTimeTemplateProperty); }
			set { SetValue(CurrentTimeTemplateProperty, value); }
		}

		private static void OnCurrentTimeTemplateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((TimeRuler)d).OnCurrentTimeTemplateChanged();
		}

		private void OnCurrentTimeTemplateChanged()
		{
			if (_currentTime != null)
				_currentTime.ContentTemplate = CurrentTimeTemplate;
		}

		#endregion

		#region Layout

		protected override Size ArrangeOverride(Size finalSize)
		{
			base.ArrangeOverride(finalSize);
			// arrange current time indicator
			if (_currentTime != null && _currentTime.Visibility == Visibility.Visible)
			{
				ItemCollection items = Items;
				int count = items.Count;
				if (count > 0)
				{
					// horizontal or vertical
					bool horz = _currentTime.DesiredSize.Height < _currentTime.DesiredSize.Width;

					DateTime now = DateTime.Now;
					if (horz)
					{
						// horizontal positioning - use only time, date is taken from the first visible date
						DateList visibleDates = GetVisibleDates();
						// This throws if the dates list is null or empty, so Update keeps the
						// indicator collapsed unless today is visible.
						DateTime date = visibleDates[0];
						// Moves today's time of day onto the first visible date, so the marker
						// lands in the time rows even when that date is not today.
						now = date.Date.Add(now.TimeOfDay);
					}

					// find item in which current time happens
					VisualInterval marked = null;
					int pos = -1;
					for (int i = 0; i < count; i++)
					{
						VisualInterval view = items[i] as VisualInterval;
						if (now >= view.StartTime && now < view.EndTime)
						{
							if (view is VisualIntervalGroup)
							{
								VisualIntervalCollection visibleIntervals = ((VisualIntervalGroup)view).VisualIntervals;
								foreach (VisualInterval visibleInterval in visibleIntervals)
									if (now >= visibleInterval.StartTime && now < visibleInterval.EndTime)
									{
										marked = visibleInterval;
										// The flat slot index counts every sub-interval. For
										// example, item 2 with 4 sub-intervals, sub-interval 1,
										// gives pos 9.
										pos = i * visibleIntervals.Count + visibleIntervals.IndexOf(visibleInterval);
										// The slot count is scaled to match, so unit below is one
										// sub-interval's size.
										count *= visibleIntervals.Count;
										break;
									}
							}
							else
							{
								marked = view;
								pos = i;
							}
							// Stops at the first item that holds now, so count is multiplied at
							// most once.
							break;
						}
					}

					if (marked != null)
					{
						// calculate offset within found item
						DateTime start = marked.StartTime;
						DateTime end = marked.EndTime;
						TimeSpan len = end - start;
						TimeSpan off = now - start;
						// according to orientation offset and align marker
						if (horz)
						{
							double unit = finalSize.Height / count;
							// The slot offset plus the elapsed fraction, minus half the marker,
							// centres it on now. For example, height 240 with 24 slots, pos 10 at
							// half way through the slot, gives 10*10+5 = 105.
							double position = unit * pos + unit * off.TotalMilliseconds / len.TotalMilliseconds
								- _currentTime.DesiredSize.Height / 2;
							_currentTime.Arrange(new Rect(0, position, finalSize.Width, _currentTime.DesiredSize.Height));
						}
						else
						{
							double unit = finalSize.Width / count;
							double position = unit * pos + unit * off.TotalMilliseconds / len.TotalMilliseconds
								- _currentTime.DesiredSize.Width / 2 - 1; // -1 small amount because of style problem
							_currentTime.Arrange(new Rect(position, 0, _currentTime.DesiredSize.Width, finalSize.Height));
						}
					}
					else
					{
						// current time is not part of visible report
						_currentTime.Visibility = Visibility.Collapsed;
					}
				}
			}
			return finalSize;
		}

		#endregion

		#region Scheduler attaching

		private void AttachToScheduler()
		{
			Scheduler = VTreeHelper.GetParentOfType(this, typeof(MisaViar)) as MisaViar;
		}

		void VisibleDates_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			Update();
		}

		private void DetachFromScheduler()
		{
			if (Scheduler != null)
			{
				Scheduler.VisibleDates.CollectionChanged -= new NotifyCollectionChangedEventHandler(VisibleDates_CollectionChanged);
				Scheduler = null;
			}
		}

		/// <summary>
		/// A view model in DataContext takes precedence over the scheduler's own dates. The result
		/// is null when no parent MisaViar is found.
		/// </summary>
		private DateList GetVisibleDates()
		{
			// ensure we are attached to the scheduler
			if (Scheduler == null)
				AttachToScheduler();
			if (Scheduler != null)
			{
				MisaViarViewModel vm = DataContext as MisaViarViewModel;
				if (vm == null)
					return Scheduler.VisibleDates;
				else
					return vm.VisibleDates;
			}
			return null;
		}
		#endregion

		private void UpdateItemsSource()
		{

		}

		private void Update()
		{
			// With no parent the ruler has left the tree, so it detaches instead of updating.
			if (Parent == null)
			{
				DetachFromScheduler();
				return;
			}
			MisaViar scheduler = Scheduler;
			if (scheduler == null)
				return;
			UpdateItemsSource();

			if (_currentTime != null)
			{
				DateList list = GetVisibleDates();
				// The indicator shows only when today is among the visible dates. ArrangeOverride
				// may collapse it again.
				_currentTime.Visibility = list.Contains(DateTime.Today) ?
					Visibility.Visible : Visibility.Collapsed;
				InvalidateArrange();
			}
		}
	}
}
