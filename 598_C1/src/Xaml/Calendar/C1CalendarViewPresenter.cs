/*
 * Shows a calendar's day slots as items of a list box and styles each generated container from the
 * state of its slot. When the template is applied, it finds the owning C1Calendar up the visual
 * tree and has the view model in its DataContext reinitialize and refresh. Each prepared container
 * reads its brushes from that Calendar, so Calendar must be set before any container is prepared.
 * The focus methods and the public UpdatePresenterFromSlot look up containers through
 * ItemContainerGenerator, so they only act on slots that currently have a container.
 */
using System;
using System.Collections.Generic;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Markup;

namespace C1.Xaml.Calendar
{
    /// <summary>
    /// Presents slots for a calendar area.
    /// </summary>
    public class C1CalendarViewPresenter : ListBox
    {
        /// <summary>
        /// Gets the calendar that owns this presenter.
        /// </summary>
        public C1Calendar Calendar { get; internal set; }

        protected override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // PrepareContainerForItemOverride reads the disabled, adjacent and today brushes from
            // this value.
            Calendar = VTreeHelper.GetParentOfType(this, typeof(C1Calendar)) as C1Calendar;
            var vm = DataContext as C1CalendarViewModel;
            if (vm != null)
            {
                vm.InitializeUIParts(null);

                // template changed => we should refresh. Otherwise the sliders may be out of sync
                vm.Refresh(true);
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

        private Queue<ViewSlotPresenter> _recyclingQueue;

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
            return new ViewSlotPresenter(Calendar);            
        }

        /// <summary>
        /// Prepares the specified element to display the specified item.
        /// </summary>
        /// <param name="element">Element used to display the specified item.</param>
        /// <param name="item">Specified item.</param>
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);

            ViewSlotPresenter presenter = (ViewSlotPresenter)element;
            ViewSlot slot = item as ViewSlot;

            // set foreground
            Brush brush = null;
            // A disabled slot takes DisabledDayBrush even when it is also adjacent. An enabled
            // slot that is not adjacent leaves brush null.
            if (!slot.IsEnabled)
            {
                brush = Calendar.DisabledDayBrush;
            }
            else if (slot.IsAdjacent)
            {
                brush = Calendar.AdjacentDayBrush;
            }
            // A null brush clears the local value rather than setting null, so the inherited or
            // styled foreground shows again. This matters when a container that once showed a
            // disabled day is reused for a normal one.
            if (presenter.Foreground != brush)
            {
                if (brush == null)
                {
                    presenter.ClearValue(Control.ForegroundProperty);
                }
                else
                {
                    presenter.Foreground = brush;
                }
            }

            // set background
            Brush background = null;
            // Only today gets a background. Any other slot clears a brush left on the container
            // from an earlier item.
            if (slot.IsToday)
            {
                background = Calendar.TodayBrush;
            }
            if (presenter.Background != background)
            {
                if (background == null)
                {
                    presenter.ClearValue(Control.BackgroundProperty);
                }
                else
                {
                    presenter.Background = background;
                }
            }

            // Enabled and selected state go through the same helper that callers use to refresh a
            // single slot later.
            UpdatePresenterFromSlot(presenter, slot);
        }

        internal void SetFocusToDay(DateTime day)
        {
            foreach (ViewSlot slot in Items)
            {
                // Equality compares the full DateTime, including the time part. Every matching
                // slot that has a container is focused in turn, so the last one keeps focus.
                if (slot.Date == day)
                {
                    var generator = ItemContainerGenerator.ContainerFromItem(slot) as ViewSlotPresenter;
                    if (generator != null)
                    {
                        generator.Focus(FocusState.Programmatic);
                    }
                }
            }
        }

        internal void SetFocusToSelection()
        {
            foreach (ViewSlot slot in Items)
            {
                // When several slots are selected, each one with a container is focused in turn,
                // and the last one ends up focused.
                if (slot.IsSelected)
                {
                    var generator = ItemContainerGenerator.ContainerFromItem(slot) as ViewSlotPresenter;
                    if (generator != null)
                    {
                        generator.Focus(FocusState.Programmatic);
                    }
                }
            }
        }

        internal void UpdatePresenterFromSlot(ViewSlot slot)
        {
            // ContainerFromItem yields null for a slot with no generated container, and such a
            // slot is skipped.
            var presenter = ItemContainerGenerator.ContainerFromItem(slot) as ViewSlotPresenter;
            if (presenter != null)
            {
                UpdatePresenterFromSlot(presenter, slot);
            }
        }

        private void UpdatePresenterFromSlot(ViewSlotPresenter element, ViewSlot slot)
        {
            if (slot != null)
            {
                // These are written as local values from the slot, and a null slot leaves the
                // element unchanged.
                element.SetValue(Control.IsEnabledProperty, slot.IsEnabled);
                element.SetValue(SelectorItem.IsSelectedProperty, slot.IsSelected);
            }
        }
    }
}
