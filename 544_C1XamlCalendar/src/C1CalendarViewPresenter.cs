/*
 * Displays the calendar's view slots as list box items in ViewSlotPresenter containers that it
 * recycles. Applying the template finds the enclosing C1Calendar and has the C1CalendarViewModel
 * data context initialize and then refresh. Containers are built with that calendar, and each time
 * one is prepared it takes brushes from the calendar according to the slot's disabled, adjacent
 * and today flags. Internal methods move focus to a date or to the selection, and copy a slot's
 * enabled and selected state onto its container.
 */
namespace C1.Xaml.Calendar
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using Windows.UI.Xaml;
    using Windows.UI.Xaml.Controls;
    using Windows.UI.Xaml.Media;

    /// <summary>
    /// Class performing presentation of <see cref="C1Calendar"/> control.
    /// </summary>
    public class C1CalendarViewPresenter : ListBox
    {
        /// <summary>
        /// Containers released by ClearContainerForItemOverride, which GetContainerForItemOverride
        /// hands out again oldest first.
        /// </summary>
        private Queue<ViewSlotPresenter> _recyclingQueue;

        /// <summary>
        /// Gets the parent calendar control.
        /// </summary>
        /// <value>The calendar control.</value>
        public C1Calendar Calendar { get; internal set; }

        protected override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Must be set before containers are generated, because new presenters receive this
            // calendar and PrepareContainerForItemOverride reads its brushes.
            Calendar = VTreeHelper.GetParentOfType(this, typeof(C1Calendar)) as C1Calendar;

            var viewModel = this.DataContext as C1CalendarViewModel;
            if (viewModel != null)
            {
                viewModel.InitializeUIParts(null);
                viewModel.Refresh(true);
            }
        }

        private void C1CalendarViewPresenter_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            IList<DependencyObject> panels = new List<DependencyObject>();
            VTreeHelper.GetChildrenOfType(this, typeof(Panel), ref panels);
            if (panels.Count > 0)
            {
                var panel = panels[0] as Panel;
                panel.Width = ActualWidth;
                panel.Height = ActualHeight;
            }
        }

        protected override void ClearContainerForItemOverride(DependencyObject element, object item)
        {
            base.ClearContainerForItemOverride(element, item);
            _recyclingQueue.Enqueue(element as ViewSlotPresenter);
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            if (_recyclingQueue.Count > 0)
            {
                return _recyclingQueue.Dequeue();
            }
            else
            {
                return new ViewSlotPresenter(Calendar);
            }
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);

            var presenter = (ViewSlotPresenter)element;
            var slot = item as ViewSlot;

            // Disabled takes precedence over adjacent, so a disabled adjacent day gets
            // DisabledDayBrush. A slot that is neither leaves newBrush null.
            Brush newBrush = null;
            if (!slot.IsEnabled)
            {
                newBrush = Calendar.DisabledDayBrush;
            }
            else if (slot.IsAdjacent)
            {
                newBrush = Calendar.AdjacentDayBrush;
            }

            // A recycled container may still hold the previous slot's brush, so it is replaced
            // here. A null brush clears the local value so the style's foreground applies again.
            // The reference comparison skips the write when that brush is already set.
            if (presenter.Foreground != newBrush)
            {
                if (newBrush == null)
                {
                    presenter.ClearValue(ListBoxItem.ForegroundProperty);
                }
                else
                {
                    presenter.Foreground = newBrush;
                }
            }

            newBrush = null;
            if (slot.IsToday)
            {
                newBrush = Calendar.TodayBrush;
            }

            if (presenter.Background != newBrush)
            {
                if (newBrush == null)
                {
                    presenter.ClearValue(ListBoxItem.BackgroundProperty);
                }
                else
                {
                    presenter.Background = newBrush;
                }
            }

            UpdatePresenterFromSlot(presenter, slot);
        }

        internal void SetFocusToDay(DateTime day)
        {
            // Compares whole DateTime values, so any time part must match too. ContainerFromItem
            // returns null for items without a generated container, and those are skipped.
            foreach (ViewSlot slot in Items)
            {
                if (slot.Date == day)
                {
                    var presenter = this.ItemContainerGenerator.ContainerFromItem(slot) as ViewSlotPresenter;
                    if (presenter != null)
                    {
                        presenter.Focus(FocusState.Programmatic);
                    }
                }
            }
        }

        internal void SetFocusToSelection()
        {
            // Each selected slot is focused in item order, so with several selected, the last
            // realized one keeps focus.
            foreach (ViewSlot slot in Items)
            {
                if (slot.IsSelected)
                {
                    var presenter = this.ItemContainerGenerator.ContainerFromItem(slot) as ViewSlotPresenter;
                    if (presenter != null)
                    {
                        presenter.Focus(FocusState.Programmatic);
                    }
                }
            }
        }

        internal void UpdatePresenterFromSlot(ViewSlot slot)
        {
            // A slot with no generated container gets its state later, when it is prepared.
            var presenter = this.ItemContainerGenerator.ContainerFromItem(slot) as ViewSlotPresenter;
            if (presenter != null)
            {
                UpdatePresenterFromSlot(presenter, slot);
            }
        }

        private void UpdatePresenterFromSlot(ViewSlotPresenter element, ViewSlot slot)
        {
            if (slot != null)
            {
                element.SetValue(ListBoxItem.IsEnabledProperty, slot.IsEnabled);
                element.SetValue(ListBoxItem.IsSelectedProperty, slot.IsSelected);
            }
        }
    }
}
