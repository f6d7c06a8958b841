/*
 * Shows one auto-hidden tab control as a panel that slides in from its docked edge, and slides it
 * out again. SetTabControl swaps the shown control by evicting the old one and installing the new
 * one. Install and Hide both animate the private Time property, from 0 to 1 when opening and back
 * to 0 when closing. Each change of Time re-measures the panel, and MeasureOverride scales the
 * returned size by Time along the docking axis. The opening and closing steps raise the sliding
 * events on the C1DockControl found above the panel in the visual tree.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using C1.WPF.Core;

namespace C1.WPF.Docking
{
    /// <summary>
    /// Sliding panel - used when a tab control is put into "auto hide" mode (i.e. sliding).
    /// </summary>
    public class C1DockSlidingPanel : Panel
    {
        /// <summary>
        /// Storyboard that is animating Time right now, or null when no slide is running.
        /// </summary>
        private Storyboard st;
        private C1DockTabControl TabControl;
        /// <summary>
        /// True while the closing animation runs, so that a second Hide does nothing and
        /// SetTabControl will evict and reinstall even the same tab control.
        /// </summary>
        private bool Hiding;
        /// <summary>
        /// Unscaled size given to the presenter in MeasureOverride and reused by ArrangeOverride,
        /// so the content keeps its full size while the panel itself grows or shrinks.
        /// </summary>
        private Size fullSize;

        // there is no space between this element and an external edge of the tab control
        // (i.e. the tab controls are docked next to each other directly)
        // Width = SplitterSpace + TabControlSpace
        private const double empty = 0.0;

        /// <summary>
        /// Walks up the visual parents until it reaches a C1DockControl, and returns null if it
        /// reaches the top of the tree without finding one.
        /// </summary>
        private C1DockControl GetRootVisually()
        {
            DependencyObject parent = this;
            while (true)
            {
                parent = VisualTreeHelper.GetParent(parent);
                if (parent == null) return null;
                if (parent is C1DockControl) return (C1DockControl)parent;
            }
        }

        private void Evict()
        {
            var root = this.GetRootVisually();

            // Nothing is evicted when no tab control is installed, so the closed event is raised
            // only for a panel that was showing something.
            if (this.TabControl != null)
            {
                if (root != null)
                {
                    var e = new SlidingEventArgs();
                    e.TabItem = this.TabControl.SelectedItem as C1DockTabItem;
                    root.OnSlidingClosed(e);
                }
                // Splitters are removed outright. The index steps back after each removal so that
                // the element that moves into the freed slot is still checked.
                for (int i = 0; i < this.Children.Count; i++)
                {
                    if (this.Children[i] is C1DockSplitter)
                    {
                        this.Children.RemoveAt(i);
                        i--;
                        continue;
                    }
                    // Other children are collapsed only when the evicted control is no longer
                    // auto-hidden or floating.
                    if (this.TabControl.DockMode != DockMode.Auto && TabControl.DockMode != DockMode.Floating)
                    {
                        Children[i].Visibility = Visibility.Collapsed;
                    }
                }
                this.TabControl = null;
                this.Clip = null;
                // stop the animation
                if (st != null)
                {
                    st.Stop();
                    st = null;
                }
            }
        }

        private void Opened(object sender, System.EventArgs e)
        {
            var root = this.GetRootVisually();
            if (root != null)
            {
                var arg = new SlidingEventArgs();
                arg.TabItem = this.TabControl.SelectedItem as C1DockTabItem;
                root.OnSlidingOpened(arg);
            }
        }

        private void Closed(object sender, System.EventArgs e)
        {
            this.SetTabControl(null);
        }

        /// <summary>
        /// Time is reset to 0 before the storyboard is built, so the opening animation always runs
        /// the full sliding duration from 0 to 1.
        /// </summary>
        private void Install()
        {
            var root = this.GetRootVisually();

            Time = 0.0;
            SetStoryboard(1.0);

            if (root != null)
            {
                var e = new SlidingEventArgs();
                e.TabItem = this.TabControl.SelectedItem as C1DockTabItem;
                root.OnSlidingOpening(e);
            }
            this.st.Completed += Opened;
            this.st.Begin();

            // remove all children but the content presenter
            int i = 0;
            // Keeps only the tab control's presenter and removes every other child. The decrement
            // after RemoveAt cancels the increment, so the same index is read again.
            while (i < this.Children.Count)
            {
                if (this.Children[i] == this.TabControl.Adapter.Presenter)
                {
                    this.Children[i].Visibility = Visibility.Visible;
                }
                else
                {
                    this.Children.RemoveAt(i);
                    i--;
                }
                i++;
            }

            // make sure we're related to the right presenter
            if (this.TabControl.Adapter.Presenter.Content != this.TabControl)
            {
                // Content is cleared before it is set, so the presenter first lets go of whatever
                // it was showing and then takes this tab control.
                this.TabControl.Adapter.Presenter.Content = null;
                this.TabControl.Adapter.Presenter.Content = this.TabControl;
            }
            this.TabControl.Adapter.Presenter.Visibility = Visibility.Visible;

            // add the content presenter
            C1DockControl.AddIfNew(this, this.TabControl.Adapter.Presenter);

            // add the splitter (I put it last cause it looks gooder that way)
            C1DockControl.AddIfNew(this, this.TabControl.Splitter);

            // setup the alignment on the panel
            switch (this.TabControl.Dock)
            {
                // The panel is pinned to the docked edge and stretched along that edge. Only its
                // depth away from the edge then depends on the scaled measure.
                case Dock.Left:
                    this.HorizontalAlignment = HorizontalAlignment.Left;
                    this.VerticalAlignment = VerticalAlignment.Stretch;
                    break;
                case Dock.Top:
                    this.HorizontalAlignment = HorizontalAlignment.Stretch;
                    this.VerticalAlignment = VerticalAlignment.Top;
                    break;
                case Dock.Right:
                    this.HorizontalAlignment = HorizontalAlignment.Right;
                    this.VerticalAlignment = VerticalAlignment.Stretch;
                    break;
                case Dock.Bottom:
                    this.HorizontalAlignment = HorizontalAlignment.Stretch;
                    this.VerticalAlignment = VerticalAlignment.Bottom;
                    break;
            }
        }

        /// <summary>
        /// Does nothing when asked for the control already shown, unless that control is closing.
        /// In that case it is evicted and installed again, which restarts the opening slide.
        /// </summary>
        internal void SetTabControl(C1DockTabControl tabControl)
        {
            if (tabControl != this.TabControl || Hiding)
            {
                this.Evict();
                this.TabControl = tabControl;
                this.Hiding = false;

                if (tabControl != null)
                {
                    this.Install();
                }
            }
        }

        /// <summary>
        /// Starts the closing slide. The Closed handler later calls SetTabControl(null), and that
        /// call evicts the tab control.
        /// </summary>
        internal void Hide()
        {
            if (this.TabControl != null && !Hiding)
            {
                Hiding = true;

                var root = this.GetRootVisually();

                if (root != null)
                {
                    var e = new SlidingEventArgs();
                    e.TabItem = this.TabControl.SelectedItem as C1DockTabItem;
                    root.OnSlidingClosing(e);
                }

                // save the time
                double time = Time;

                // Stopping a storyboard lets the property fall back to its base value, so Time is
                // saved before the stop and restored after it. The close then starts from the
                // current position.
                this.st.Stop();
                this.st = null;

                Time = time;

                SetStoryboard(0.0);
                this.st.Completed += this.Closed;
                this.st.Begin();
            }
        }

        /// <summary>
        /// The duration is scaled by the distance still to cover. For example, with the default of
        /// 0.2 s and Time at 0.4, a close to 0 takes 0.2 × 0.4 = 0.08 s.
        /// </summary>
        private void SetStoryboard(double to)
        {
            this.st = new Storyboard();
            var root = GetRootVisually();
            var fullTime = root == null ? System.TimeSpan.FromSeconds(0.2) : root.SlidingDuration;
            var time = System.TimeSpan.FromTicks((long)(fullTime.Ticks * System.Math.Abs(to - Time)));

            st.Children.Add(new DoubleAnimation { To = to, Duration = new Duration(time) });
            Storyboard.SetTarget(this.st, this);
            Storyboard.SetTargetProperty(this.st, new PropertyPath("Time"));
        }

        #region ** dependency properties

        static readonly DependencyProperty TimeProperty
            = DependencyProperty.Register("Time", typeof(double), typeof(C1DockSlidingPanel)
            , new PropertyMetadata(0.0, OnTimePropertyChanged));

        private double Time
        {
            get { return (double)this.GetValue(TimeProperty); }
            set { this.SetValue(TimeProperty, value); }
        }

        /// <summary>
        /// The sliding animation works through this callback: each animated value of Time forces a
        /// new measure pass.
        /// </summary>
        private static void OnTimePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as C1DockSlidingPanel).InvalidateMeasure();
        } 
        #endregion

        #region ** override MeasureOverride & ArrangeOverride

        protected override Size MeasureOverride(Size availableSize)
        {
            if (this.TabControl == null) return Size.Empty;

            // HACK WARNING: this is done to preemptively determine the width & measure the tab control splitter
            this.TabControl.Splitter.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));

            // The splitter is measured first because its desired size is subtracted from the space
            // left for the content.
            var orientation = DockEx.GetOrientation(this.TabControl.Dock);

            double widest, narrow;

            // The depth along the docking axis is the dock size, cut down to whatever space
            // remains after the splitter, or 0 if even the splitter does not fit. For example,
            // with a 5 px splitter, DockHeight 200 and 600 px available, the content gets 200 and
            // the panel asks for 205.
            if (orientation == Orientation.Vertical)
            {
                if (availableSize.Height < empty + TabControl.Splitter.DesiredSize.Height)
                {
                    // hard limit set
                    widest = 0;
                }
                else if (availableSize.Height < empty + TabControl.Splitter.DesiredSize.Height + TabControl.DockHeight)
                {
                    widest = availableSize.Height - empty - TabControl.Splitter.DesiredSize.Height;
                }
                else
                {
                    widest = TabControl.DockHeight;
                    availableSize.Height = empty + TabControl.Splitter.DesiredSize.Height + TabControl.DockHeight;
                }
                narrow = availableSize.Width;
            }
            else
            {
                if (availableSize.Width < empty + TabControl.Splitter.DesiredSize.Width)
                {
                    // hard limit set
                    narrow = 0;
                }
                else if (availableSize.Width < empty + TabControl.Splitter.DesiredSize.Width + TabControl.DockWidth)
                {
                    narrow = availableSize.Width - empty - TabControl.Splitter.DesiredSize.Width;
                }
                else
                {
                    narrow = TabControl.DockWidth;
                    availableSize.Width = empty + TabControl.Splitter.DesiredSize.Width + TabControl.DockWidth;
                }
                widest = availableSize.Height;
            }

            fullSize = new Size(narrow, widest);
            TabControl.Adapter.Presenter.Measure(fullSize);

            // scale it properly
            if (orientation == Orientation.Vertical)
            {
                // The cross direction is reported as 0 and the docking axis is scaled by Time.
                // With 205 px at Time 0.5, the panel asks for 102.5.
                availableSize.Width = 0;
                availableSize.Height *= Time;
            }
            else
            {
                availableSize.Width *= Time;
                availableSize.Height = 0;
            }

            return availableSize;
        }

        /// <summary>
        /// A panel that is empty or fully closed is not arranged, so its children keep their last
        /// positions.
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize)
        {
            // do nothing
            if (this.TabControl == null || Time == 0.0) return finalSize;

            var presenter = this.TabControl.Adapter.Presenter;
            // arrange the content presenter
            if (this.TabControl.Dock == Dock.Left)
            {
                // x position rests on the right size
                double x = finalSize.Width - fullSize.Width - empty - this.TabControl.Splitter.DesiredSize.Width;
                // For Left and Top, the content is placed at a negative offset when the panel is
                // narrower than fullSize. The content then appears to slide out from the edge with
                // the splitter riding on its far side.
                presenter.Arrange(new Rect(x, 0, fullSize.Width, finalSize.Height));
                TabControl.Splitter.Arrange(new Rect(x + fullSize.Width, 0, TabControl.Splitter.DesiredSize.Width, finalSize.Height));
            }
            else if (this.TabControl.Dock == Dock.Top)
            {
                double y = finalSize.Height - fullSize.Height - empty - this.TabControl.Splitter.DesiredSize.Height;
                presenter.Arrange(new Rect(0, y, finalSize.Width, fullSize.Height));
                TabControl.Splitter.Arrange(new Rect(0, y + fullSize.Height, finalSize.Width, TabControl.Splitter.DesiredSize.Height));
            }
            else if (this.TabControl.Dock == Dock.Right)
            {
                // For Right and Bottom, the splitter goes first at 0 and the content follows. The
                // part that does not fit is cut off by the clip below.
                TabControl.Splitter.Arrange(new Rect(0, 0, TabControl.Splitter.DesiredSize.Width, finalSize.Height));
                presenter.Arrange(new Rect(0 + TabControl.Splitter.DesiredSize.Width, 0, fullSize.Width, finalSize.Height));
            }
            else if (this.TabControl.Dock == Dock.Bottom)
            {
                TabControl.Splitter.Arrange(new Rect(0, 0, finalSize.Width, TabControl.Splitter.DesiredSize.Height));
                presenter.Arrange(new Rect(0, 0 + TabControl.Splitter.DesiredSize.Height, finalSize.Width, fullSize.Height));
            }

            // The clip hides any content that lies outside the panel's current, partly open
            // bounds.
            this.Clip = new RectangleGeometry() { Rect = new Rect(0.0, 0.0, finalSize.Width, finalSize.Height) };

            return finalSize;
        }
        #endregion
    }
}
