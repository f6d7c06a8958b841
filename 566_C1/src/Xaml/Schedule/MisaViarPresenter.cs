/*
 * Binds a ListBox-style presenter to the first visible scheduler group's interval view, copies the
 * scheduler's group descriptions and group styles onto it, and rebuilds a list of grouped interval
 * ranges whenever the containers or the underlying interval collection change.
 * AttachSchedulerEvents sets up the view, the bindings and the listeners, then runs
 * UpdateSelection and UpdateGroups. DetachFromScheduler undoes this work and disposes the built
 * groups. The _isCleanup flag, which UpdateGroups also reads, keeps groups from being rebuilt
 * while teardown clears ItemsSource.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using C1.Xaml;
using C1.Xaml.Calendar;
using Windows.Foundation.Collections;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.Foundation;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Media;
using Windows.System;
using Windows.UI.Core;

namespace C1.Xaml.Schedule
{
    /// <summary>
    /// Presenter for day, week, month and agenda intervals in a MisaViar.
    /// </summary>
    public class MisaViarPresenter : VisualIntervalsPresenter, ICollectionChangedListener
    {
        /// <summary>
        /// _isCleanup blocks re-entry while detaching. _initialized stays false until a group has
        /// been attached once, so DetachFromScheduler does nothing before that.
        /// </summary>
        private bool _isCleanup, _initialized;
        private WeakCollectionChangedListener _listener;

        /// <summary>
        /// When overridden in a derived class, attaches the VisualIntervalsPresenter to a Scheduler object (equivalent to a OnScheduler_ChangedChanged callback).
        /// </summary>
        protected override void AttachSchedulerEvents()
        {
            if (SchedulerGroup != null)
            {
                _initialized = true;
                var cv = SchedulerGroup.VisualIntervalsView;
                // Clearing and refreshing the view first keeps group descriptions from an earlier
                // attach from stacking up. Each new description copies only PropertyName from the
                // scheduler's.
                cv.GroupDescriptions.Clear();
                cv.Refresh();

                if (Scheduler.VisualIntervalGroupDescriptions != null)
                {
                    foreach (var gd in Scheduler.VisualIntervalGroupDescriptions)
                    {
                        var gdn = new VisualIntervalGroupDescription()
                        {
                            PropertyName = gd.PropertyName
                        };
                        cv.GroupDescriptions.Add(gdn);
                    }
                }
                GroupStyle.Clear();
                if (Scheduler.VisualIntervalGroupStyles != null)
                {
                    foreach (var gs in Scheduler.VisualIntervalGroupStyles)
                    {
                        GroupStyle.Add(gs);
                    }
                }

                ItemsSource = cv;

                // The template binding is set only when no selector is present, so a selector
                // already on the presenter is not overridden.
                if (ItemTemplateSelector == null)
                {
                    Binding b1 = new Binding();
                    b1.From(Scheduler, x => x.VisualIntervalTemplate);
                    b1.Mode = BindingMode.OneWay;
                    SetBinding(ItemsControl.ItemTemplateProperty, b1);
                }


                var b = new Binding();
                b.From(Scheduler, x => x.VisualIntervalPanel);
                b.Mode = BindingMode.OneWay;
                SetBinding(ItemsControl.ItemsPanelProperty, b);

            }

            base.AttachSchedulerEvents();
            if (SchedulerGroup != null)
            {
                // These steps need ItemsSource to already be the view assigned above, because
                // UpdateGroups casts ItemsSource to C1CollectionView.
                UpdateSelection();
                UpdateGroups();
                _listener = WeakCollectionChangedListener.CreateIfNecessary(SchedulerGroup.VisualIntervals, this);
                ItemContainerGenerator.ItemsChanged += ItemContainerGenerator_ItemsChanged;
            }
        }

        /// <summary>
        /// Removes the existing bindings to the scheduler, the ListBoxItemContainers and sets the ItemSource to null.
        /// </summary>
        /// <param name="scheduler">The scheduler from which to detach the presenter</param>
        protected override void DetachFromScheduler(MisaViar scheduler)
        {
            if (_isCleanup || !_initialized)
                return;
            _isCleanup = true;
            ItemContainerGenerator.ItemsChanged -= ItemContainerGenerator_ItemsChanged;

            // The group is kept in a local variable before the base call, so the same group is
            // cleared and disposed below.
            var g = SchedulerGroup;

            base.DetachFromScheduler(scheduler);

            ClearValue(ItemTemplateProperty);
            ClearValue(ItemsPanelProperty);

            if (_listener != null)
            {
                _listener.Disconnect();
                _listener = null;
            }
            if (g != null)
            {
                g.VisualIntervalsView.GroupDescriptions.Clear();
                g.VisualIntervalsView.Refresh();
            }
            ItemsSource = null;
            ClearValue(SelectedItemProperty);

            if (g != null)
            {
                var vis = g.VisualIntervalGroups;
                vis.BeginUpdate();
                // Groups are disposed from last to first, inside BeginUpdate/EndUpdate, so the
                // clear reaches observers as one batched change.
                for (var i = vis.Count - 1; i >= 0; i--)
                {
                    vis[i].Dispose();
                }
                vis.Clear();
                vis.EndUpdate();
            }
            _isCleanup = false;
        }

        private void ItemContainerGenerator_ItemsChanged(object sender, ItemsChangedEventArgs e)
        {
            UpdateGroups();
        }

        private void UpdateGroups()
        {
            // Returns during teardown, or when no scheduler or group is attached, so that
            // rebuilding never runs against a view that is being removed.
            if (_isCleanup || Scheduler == null || SchedulerGroup == null)
                return;

            var cv = ItemsSource as C1CollectionView;

            // When the view has no groups, the previously built groups are left as they are.
            if (cv.CollectionGroups != null)
            {
                var vis = SchedulerGroup.VisualIntervalGroups;
                vis.BeginUpdate();
                for (var i = vis.Count - 1; i >= 0; i--)
                {
                    var vi = vis[i];
                    if (vi != null)
                    {
                        vi.Dispose();
                    }
                }
                vis.Clear();

                // Each top-level view group becomes one VisualIntervalGroup. A group that yields
                // no intervals returns null and is skipped.
                foreach (CollectionViewGroup cvg in cv.CollectionGroups)
                {
                    var group = BuildGroup(cvg, this.ItemContainerGenerator);
                    if (vis != null && group != null)
                        vis.Add(group);

                }
                vis.EndUpdate();
            }

        }

        /// <summary>
        /// Builds a group recursively. Bottom-level groups contribute their intervals directly, and
        /// higher levels contribute the groups built from their subgroups. The range runs from the
        /// first child's StartTime to the last child's EndTime, so the children are expected to be
        /// in time order. Returns null when no child produced anything.
        /// </summary>
        private VisualInterval BuildGroup(CollectionViewGroup group, ItemContainerGenerator generator)
        {
            var items = group.Items;

            var count = items.Count;

            var intervals = new List<VisualInterval>(items.Count);
            if (group.IsBottomLevel)
            {
                for (var i = 0; i < count; i++)
                {
                    intervals.Add((VisualInterval)items[i]);
                }
            }
            else
            {
                for (var i = 0; i < count; i++)
                {
                    var pres = BuildGroup((CollectionViewGroup)items[i], null);
                    if (pres != null)
                    {
                        intervals.Add(pres);
                    }
                }
            }

            int c = intervals.Count;
            if (c == 0)
                return null;
            var start = intervals[0].StartTime;
            var end = intervals[c - 1].EndTime;
            TimeSpan total = end - start;
            // When only work time is shown, a span shorter than a day that covers the whole
            // working day is widened to the full calendar day. For example, 08:00–18:00 with a
            // working day of 09:00–17:00 becomes midnight with a total of one day.
            if (Scheduler.ShowWorkTimeOnly && total.TotalDays < 1 && start.TimeOfDay <= Scheduler.CalendarHelper.StartDayTime && end.TimeOfDay >= Scheduler.CalendarHelper.EndDayTime)
            {
                start = new DateTime(start.Year, start.Month, start.Day);
                total = TimeSpan.FromDays(1);
                end = start.AddDays(1);
            }

            var visGroup = new VisualIntervalGroup(Scheduler, SchedulerGroup, start, total, group);
            var vc = visGroup.VisualIntervals;
            for (int i = 0; i < c; i++)
            {
                vc.Add(intervals[i]);
            }
            return visGroup;
        }

        #region ICollectionChangedListener

        /// <summary>
        /// If the scheduler is no longer found among the ancestors, the presenter detaches from the
        /// previously attached scheduler. Groups are rebuilt only for changes to VisualIntervals.
        /// Selection is refreshed for changes to either VisualIntervals or SelectedItems.
        /// </summary>
        void ICollectionChangedListener.OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (Scheduler == null)
            {
                DetachFromScheduler(_prevScheduler);
                return;
            }
            if (SchedulerGroup != null && sender == SchedulerGroup.VisualIntervals)
                UpdateGroups();

            if (SchedulerGroup != null && (sender == SelectedItems || sender == SchedulerGroup.VisualIntervals))
                UpdateSelection();
        }

        #endregion ICollectionChangedListener

    }
}
