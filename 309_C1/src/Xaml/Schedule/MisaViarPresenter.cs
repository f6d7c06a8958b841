/*
 * Shows the scheduler's visual intervals through an ItemsControl whose source is a
 * C1CollectionView, grouped by the scheduler's group descriptions. From that grouped view it
 * rebuilds a tree of VisualIntervalGroup objects in SchedulerGroup.VisualIntervalGroups.
 * AttachSchedulerEvents sets up the view, styles and bindings before calling the base method. Only
 * after that base call does it build selection and groups and subscribe to changes. After that,
 * container regeneration and changes to the interval collection rebuild the group tree, and
 * changes to SelectedItems or the intervals refresh the selection.
 */
using System;
using System.Linq;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;
using System.Collections.Generic;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Collections.Specialized;
using MisaVia;

namespace C1.Xaml.Schedule
{
    /// <summary>
    /// Represents a control that displays appointments of the calendar interval.
    /// </summary>
    public class MisaViarPresenter : VisualIntervalsPresenter, ICollectionChangedListener
    {
        /// <summary>
        /// Read by UpdateGroups: while true, the group tree is left as it is.
        /// </summary>
        bool _isCleanup;
        /// <summary>
        /// Set to true each time a scheduler group is attached.
        /// </summary>
        bool _initialized;
        /// <summary>
        /// Weak subscription that routes changes of SchedulerGroup.VisualIntervals to
        /// OnCollectionChanged below.
        /// </summary>
        WeakCollectionChangedListener _listener;

        /// <summary>
        /// Processes event handlers attaching when scheduler is changed.
        /// </summary>
        protected override void AttachSchedulerEvents()
        {
            if (SchedulerGroup != null)
            {
                _initialized = true;

                C1CollectionView view = SchedulerGroup.VisualIntervalsView;
                // Clearing and refreshing first drops any grouping left from an earlier attach, so
                // the copied descriptions below replace the old ones instead of adding to them.
                view.GroupDescriptions.Clear();  
                view.Refresh();
                if (Scheduler.VisualIntervalGroupDescriptions != null)
                {
                    foreach (VisualIntervalGroupDescription node in Scheduler.VisualIntervalGroupDescriptions)
                    {
                        // Only PropertyName is copied, into a new description, so the view never
                        // shares the scheduler's own description objects.
                        VisualIntervalGroupDescription groupDescription = new VisualIntervalGroupDescription();
                        groupDescription.PropertyName = node.PropertyName;
                        view.GroupDescriptions.Add(groupDescription);
                    }
                }
                GroupStyle.Clear();
                if (Scheduler.VisualIntervalGroupStyles != null)
                {
                    foreach (GroupStyle style in Scheduler.VisualIntervalGroupStyles)
                    {
                        GroupStyle.Add(style);
                    }
                }

                // The source is set only after grouping is configured, so UpdateGroups can later
                // read CollectionGroups from this view.
                ItemsSource = view;

                // The template comes from the scheduler only when no selector is set, so an
                // explicit ItemTemplateSelector takes precedence.
                if (ItemTemplateSelector == null)
                {
                    Binding templateBinding = new Binding().From(Scheduler, x => x.VisualIntervalTemplate, null);
                    templateBinding.Mode = BindingMode.OneWay;
                    SetBinding(ItemsControl.ItemTemplateProperty, templateBinding);
                }
                Binding panelBinding = new Binding().From(Scheduler, x => x.VisualIntervalPanel, null);
                panelBinding.Mode = BindingMode.OneWay;
                SetBinding(ItemsControl.ItemsPanelProperty, panelBinding);
            }

            base.AttachSchedulerEvents();

            if (SchedulerGroup != null)
            {
                // Runs after the base attach, once ItemsSource and grouping are in place.
                UpdateSelection();
                UpdateGroups();

                _listener = WeakCollectionChangedListener.CreateIfNecessary(SchedulerGroup.VisualIntervals, this);

                // Every regeneration of item containers rebuilds the group tree through
                // UpdateGroups.
                this.ItemContainerGenerator.ItemsChanged += ItemContainerGenerator_ItemsChanged;
            }
        }


        private void ItemContainerGenerator_ItemsChanged(object sender, ItemsChangedEventArgs e)
        {
            UpdateGroups();
        }


        /// <summary>
        /// Rebuilds SchedulerGroup.VisualIntervalGroups from the view's top-level groups, disposing
        /// the previous group objects first.
        /// </summary>
        void UpdateGroups()
        {
            if (this._isCleanup)
                return;
            if (Scheduler == null || SchedulerGroup == null)
                return;
            C1CollectionView view = this.ItemsSource as C1CollectionView;
            if(view.CollectionGroups == null)
                return;
            VisualIntervalCollection groups = SchedulerGroup.VisualIntervalGroups;
            // BeginUpdate and EndUpdate bracket the clear and the refill.
            groups.BeginUpdate();
            for (int i = groups.Count - 1; i >= 0; i--)
            {
                VisualInterval g = groups[i];
                g?.Dispose();
            }
            groups.Clear();
            foreach(CollectionViewGroup group in view.CollectionGroups)
            {
                // Groups that produce no intervals come back as null and are not added.
                VisualInterval newOne = BuildGroup(group, ItemContainerGenerator);
                if(groups != null && newOne != null)
                    groups.Add(newOne);
            }
            groups.EndUpdate();
        }

        /// <summary>
        /// Works recursively: a bottom-level group takes its items as VisualInterval objects, and a
        /// higher-level group takes the groups built from its subgroups. The span runs from the
        /// first child's StartTime to the last child's EndTime, so the children are taken to be in
        /// time order.
        /// </summary>
        VisualInterval BuildGroup(CollectionViewGroup group, ItemContainerGenerator generator)
        {
            IList<object> items = group.Items;
            int itemsCount = items.Count;
            List<VisualInterval> childs = new List<VisualInterval>(items.Count);

            if (group.IsBottomLevel)
            {
                for (int i = 0; i < itemsCount; i++)
                {
                    childs.Add((VisualInterval)items[i]);
                }
            }
            else
            {
                for (int i = 0; i < itemsCount; i++)
                {
                    VisualInterval childGroup = BuildGroup((CollectionViewGroup)items[i], null);
                    if (childGroup != null)
                        childs.Add(childGroup);
                }
            }
            int childCount = childs.Count;
            // An empty group yields null, and the caller drops it.
            if (childCount == 0)
                return null;
            DateTime startTime = childs[0].StartTime;
            DateTime endTime = childs[childCount - 1].EndTime;
            TimeSpan duration = endTime - startTime;
            if (Scheduler.ShowWorkTimeOnly)
            {
                // Example: with StartDayTime 8:00 and EndDayTime 17:00, children spanning 7:00 to
                // 18:00 on one day give a duration of 11h, which is under a day. Since 7:00 ≤ 8:00
                // and 18:00 ≥ 17:00, the group is widened to run from midnight to the next
                // midnight, with a duration of one day.
                if(duration.TotalDays < 1 && startTime.TimeOfDay <= Scheduler.CalendarHelper.StartDayTime  && endTime.TimeOfDay >= Scheduler.CalendarHelper.EndDayTime)
                {
                    startTime = new DateTime(startTime.Year, startTime.Month, startTime.Day);
                    duration = TimeSpan.FromDays(1);
                    endTime = startTime.AddDays(1);
                }
            }
            VisualIntervalGroup visualIntervalGroup = new VisualIntervalGroup(Scheduler, SchedulerGroup, startTime, duration, group);
            VisualIntervalCollection intervals = visualIntervalGroup.VisualIntervals;
            for (int i = 0; i < childCount; i++)
            {
                intervals.Add(childs[i]);
            }

            return visualIntervalGroup;
        }

        #region INotifyCollectionChanged
        /// <summary>
        /// With no scheduler, it detaches from the previous one and stops. Otherwise, interval
        /// changes rebuild the groups before the selection is refreshed.
        /// </summary>
        void ICollectionChangedListener.OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (Scheduler == null)
            {
                DetachFromScheduler(_prevScheduler);
                return;
            }

            if(SchedulerGroup != null && sender == SchedulerGroup.VisualIntervals)         
                 UpdateGroups();

            // With a group present, the selection follows SelectedItems and the interval collection.
            if (SchedulerGroup != null && (sender == SelectedItems || sender == SchedulerGroup.VisualIntervals))
                 UpdateSelection();
        }

        #endregion
    }
}
