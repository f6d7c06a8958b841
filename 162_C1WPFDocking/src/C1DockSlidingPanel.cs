using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace C1.WPF.Docking
{
	/// <summary>
	/// Hosts one sliding tab control and its splitter, and animates the private Time value from 0
	/// to 1 to slide the pane in and out.
	/// </summary>
	public class C1DockSlidingPanel : Panel
	{
		/// <summary>
		/// Zero, used both as the closed value of Time and as the origin and padding in layout
		/// sums.
		/// </summary>
		private const double empty = 0.0;
		private Storyboard st;

		private C1DockTabControl TabControl;
		// Sliding and hiding should not compete against each other to determine an item's visible parent.
		// When in the middle of sliding, hiding goes through its usual routine even if the user wants to slide it again.
		// This flag lets us double check such cases and mark the current item as about to be hidden
		// so other items won't try to slide at the same time.
		private bool Hiding;
		private Size fullSize;

		#region Utility

		/// <summary>
		/// Walks up the visual tree to the nearest C1DockControl; returns null when the panel is
		/// not inside one, so events and SlidingDuration are then skipped.
		/// </summary>
		private C1DockControl GetRootVisually()
		{
			System.Windows.DependencyObject current = this;
			do
			{
				if ((current = VisualTreeHelper.GetParent(current))
					== null)
				{
					return null;
				}
			} while (!(current is C1DockControl));
			return (C1DockControl)current;
		}

		/// <summary>
		/// Detaches the current tab control: raises SlidingClosed, removes splitters, collapses the
		/// rest unless the pane is docked or floating, and stops the animation.
		/// </summary>
		private void Evict()
		{
			C1DockControl root = GetRootVisually();
			if (TabControl != null)
			{
				if (root != null)
				{
					root.OnSlidingClosed(new SlidingEventArgs()
					{
						TabItem = TabControl.SelectedItem as C1DockTabItem
					});
				}

				// Strip off sliding-mode UI elements
				for (int i = 0; i < Children.Count; i++)
				{
					if (Children[i] is C1DockSplitter)
					{
						Children.RemoveAt(i);
						// Step back because RemoveAt shifted the next child into this slot.
						i -= 1;
						continue;
					}
					if (TabControl.DockMode != DockMode.Docked && TabControl.DockMode != DockMode.Floating)
					{
						// Check this on top of normal sliding.
						Children[i].Visibility = Visibility.Collapsed;
					}
				}

				TabControl = null;
				Clip = null;
				if (st != null)
				{
					st.Stop();
					st = null;
				}
			}
		}

		private void Opened(object sender, EventArgs e)
		{
			C1DockControl root = GetRootVisually();
			if (root != null)
			{
				root.OnSlidingOpened(new SlidingEventArgs()
				{
					TabItem = TabControl.SelectedItem as C1DockTabItem
				});
			}
		}

		private void Closed(object sender, EventArgs e)
		{
			// Clearing the tab control at the end of the close animation is what finally evicts
			// it.
			SetTabControl(null);
		}

		private void Install()
		{
			C1DockControl root = GetRootVisually();

			// Starts from fully closed so the opening duration is the whole SlidingDuration.
			Time = empty;
			SetStoryboard(1);
			if (root != null)
			{
				root.OnSlidingOpening(new SlidingEventArgs()
				{
					TabItem = TabControl.SelectedItem as C1DockTabItem
				});
			}
			// Completed is hooked before Begin so the Opened event cannot be missed.
			st.Completed += Opened;
			st.Begin();

			// Put in the correct UI elements
			// First clear out everything...
			for (int i = 0; i < Children.Count; i++)
			{
				if (Children[i] == TabControl.Adapter.Presenter)
				{
					Children[i].Visibility =
						Visibility.Visible;
				}
				else
				{
					Children.RemoveAt(i);
					i -= 1;
				}
			}
			// Content is cleared first so the tab control can be reparented into this presenter.
			if (TabControl.Adapter.Presenter.Content != TabControl)
			{
				TabControl.Adapter.Presenter.Content = null;
				TabControl.Adapter.Presenter.Content = TabControl;
			}

			// ...Then fill it back in
			TabControl.Adapter.Presenter.Visibility = Visibility.Visible;
			C1DockControl.AddIfNew(this, TabControl.Adapter.Presenter);
			C1DockControl.AddIfNew(this, TabControl.Splitter);
			var dock = TabControl.Dock;
			switch (dock)
			{
				case Dock.Left:
					HorizontalAlignment = HorizontalAlignment.Left;
					VerticalAlignment = VerticalAlignment.Stretch;
					break;
				case Dock.Top:
					HorizontalAlignment = HorizontalAlignment.Stretch;
					VerticalAlignment = VerticalAlignment.Top;
					break;
				case Dock.Right:
					HorizontalAlignment = HorizontalAlignment.Right;
					VerticalAlignment = VerticalAlignment.Stretch;
					break;
				case Dock.Bottom:
					HorizontalAlignment = HorizontalAlignment.Stretch;
					VerticalAlignment = VerticalAlignment.Bottom;
					break;
			}
		}

		internal void SetTabControl(C1DockTabControl tabControl)
		{
			// Re-installs the same tab control if it is being hidden, so a slide request during a
			// hide restarts the pane.
			if (tabControl != TabControl || Hiding)
			{
				Evict();
				TabControl = tabControl;
				Hiding = false;
				if (tabControl != null)
				{
					Install();
				}
			}
		}

		internal void Hide()
		{
			if (TabControl != null && !Hiding)
			{
				Hiding = true;
				C1DockControl root = GetRootVisually();
				if (root != null)
				{
					root.OnSlidingClosing(new SlidingEventArgs()
					{
						TabItem = TabControl.SelectedItem as C1DockTabItem
					});
				}

				// Keeps the current progress across Stop, which would otherwise drop the animated
				// value, so closing starts from where opening got to.
				double curr = Time;
				st.Stop();
				st = null;
				Time = curr;

				SetStoryboard(empty);
				st.Completed += Closed;
				st.Begin();
			}
		}

		/// <summary>
		/// Duration scales with the remaining distance: with 0.2 s and Time 0.25, closing to 0
		/// takes 0.05 s.
		/// </summary>
		private void SetStoryboard(double to)
		{
			st = new Storyboard();
			C1DockControl root = GetRootVisually();
			TimeSpan duration;
			if (root == null)
			{
				duration = TimeSpan.FromSeconds(0.2);
			}
			else
			{
				duration = root.SlidingDuration;
			}
			// scale duration by current value of Time to avoid jumps making it hurt the eyes
			duration = TimeSpan.FromTicks((long)(duration.Ticks * System.Math.Abs(to - Time)));
			// There is no From value, so the animation starts at the current Time.
			st.Children.Add(new DoubleAnimation()
			{
				To = to,
				Duration = new Duration(duration)
			});
			Storyboard.SetTarget(st, this);
			Storyboard.SetTargetProperty(st, new PropertyPath("Time"));
		}
		#endregion

		#region Time

		/// <summary>
		/// Animated progress, from 0 (closed) to 1 (open); every change remeasures the panel.
		/// </summary>
		private static readonly DependencyProperty TimeProperty =
			DependencyProperty.Register("Time", typeof(double), typeof(C1DockSlidingPanel),
			new PropertyMetadata(empty, new PropertyChangedCallback(OnTimePropertyChanged)));

		private double Time
		{
			get { return (double)GetValue(TimeProperty); }
			set { SetValue(TimeProperty, value); } 
		}

		private static void OnTimePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as C1DockSlidingPanel).InvalidateMeasure();
		}
		#endregion

		#region MeasureOverride()

		/// <summary>
		/// Sizes the pane at full length, capped by the space available, then reports only the Time
		/// fraction of it along the slide axis and zero across it.
		/// </summary>
		protected override Size MeasureOverride(Size availableSize)
		{
			if (TabControl == null)
			{
				return Size.Empty;
			}
			TabControl.Splitter.Measure(new Size(
				// For now, strangely, a stack panel does the following:
				// - Assume one child requests size A
				// - Give it exactly enough width to meet A, 
				//   but give it all the height available
				//   even if it doesn't need to grow to fill the height
				// ... disregarding available height.
				// 
				// Suppose window height availableSize.Height is
				// the height of a button. And the child in question
				// is a splitter that needs some width to show.
				// Then the stack panel will proceed to call
				// child.Measure(HUGE_WIDTH, availableSize.Height),
				// and the child will use up all of HUGE_WIDTH.
				//
				// This why it's advised to call splitter.Measure()
				// with Size.PositiveInfinity twice.
				double.PositiveInfinity,
				double.PositiveInfinity));
			// theLength is the height given to the presenter, theOpposite its width.
			double theLength, theOpposite;
			if (TabControl.Dock.GetOrientation() == Orientation.Vertical)
			{
				// Vertical: height < splitter + pane heights
				if (availableSize.Height < empty + TabControl.Splitter.DesiredSize.Height)
				{
					theLength = empty;
				}
				// However, 0 < height - splitter < infinity
				else if (availableSize.Height < empty + TabControl.Splitter.DesiredSize.Height + TabControl.DockHeight)
				{
					theLength = availableSize.Height - empty - TabControl.Splitter.DesiredSize.Height;
				}
				// Pane height almost always
				else
				{
					theLength = TabControl.DockHeight;
					// Caps the reported height at splitter plus pane, e.g. 5 + 200 = 205 even when
					// 600 is available.
					availableSize.Height = empty + TabControl.Splitter.DesiredSize.Height + TabControl.DockHeight;
				}
				theOpposite = availableSize.Width;
			}
			else
			{
				// Corresponding to the same four-liner above
				if (availableSize.Width < empty + TabControl.Splitter.DesiredSize.Width)
				{
					theOpposite = empty;
				}
				else if (availableSize.Width < empty + TabControl.Splitter.DesiredSize.Width + TabControl.DockWidth)
				{
					theOpposite = availableSize.Width - empty - TabControl.Splitter.DesiredSize.Width;
				}
				else
				{
					theOpposite = TabControl.DockWidth;
					availableSize.Width = empty + TabControl.Splitter.DesiredSize.Width + TabControl.DockWidth;
				}
				theLength = availableSize.Height;
			}
			fullSize = new Size(theOpposite, theLength);
			TabControl.Adapter.Presenter.Measure(fullSize);

			// Now shrink given the current state of the panel at this moment
			if (TabControl.Dock.GetOrientation() == Orientation.Vertical)
			{
				availableSize.Width = empty;
				// At Time 0.5 a 205-high pane reports 102.5.
				availableSize.Height *= Time;
			}
			else
			{
				availableSize.Width *= Time;
				availableSize.Height = empty;
			}
			return availableSize;
		}

		#endregion

		#region ArrangeOverride()

		protected override Size ArrangeOverride(Size finalSize)
		{
			// When fully closed or empty, nothing is arranged and the old clip is kept.
			if (TabControl == null || Time == empty)
			{
				return finalSize;
			}

			ContentPresenter DockPresenter = TabControl.Adapter.Presenter;
			switch (TabControl.Dock)
			{
				case Dock.Left:
					{
						// Left docking keeps the pane right-aligned in the shrinking width, so it
						// appears to slide out from the edge; start is negative until fully open.
						double start = finalSize.Width - fullSize.Width - empty - TabControl.Splitter.DesiredSize.Width;
						DockPresenter.Arrange(new Rect
							(
							start,
							empty,
							fullSize.Width,
							finalSize.Height
							));
						TabControl.Splitter.Arrange(new Rect
							(
							start + fullSize.Width,
							empty,
							TabControl.Splitter.DesiredSize.Width,
							finalSize.Height
							));
					}
					break;
				case Dock.Top:
					{
						double start = finalSize.Height - fullSize.Height - empty - TabControl.Splitter.DesiredSize.Height;
						DockPresenter.Arrange(new Rect
							(
							empty,
							start,
							finalSize.Width,
							fullSize.Height
							));
						TabControl.Splitter.Arrange(new Rect
							(
							empty,
							start + fullSize.Height,
							finalSize.Width,
							TabControl.Splitter.DesiredSize.Height
							));
					}
					break;
				case Dock.Right:
					TabControl.Splitter.Arrange(new Rect
						(
						empty,
						empty,
						TabControl.Splitter.DesiredSize.Width,
						finalSize.Height
						));
					DockPresenter.Arrange(new Rect
						(
						empty + TabControl.Splitter.DesiredSize.Width,
						empty,
						fullSize.Width,
						finalSize.Height
						));
					break;
				case Dock.Bottom:
					TabControl.Splitter.Arrange(new Rect
						(
						empty,
						empty,
						finalSize.Width,
						TabControl.Splitter.DesiredSize.Height
						));
					DockPresenter.Arrange(new Rect
						(
						empty,
						empty + TabControl.Splitter.DesiredSize.Height,
						finalSize.Width,
						fullSize.Height
						));
					break;
			}
			// Clips to the current size so the parts of the pane still outside are hidden.
			Clip = new RectangleGeometry
			{
				Rect = new Rect(empty, empty, finalSize.Width, finalSize.Height)
			};
			return finalSize;
		}
		#endregion
	}
}
