/*
 * Shows a ThreeStateFilter as checkboxes for true, false and, when the filter is three-state,
 * null, plus a select-all box, and keeps both sides in step. Clicking a condition box copies its
 * state into the filter and applies it, while a select-all click sets every counted condition at
 * once. Filter property changes flow back through FilterOnPropertyChanged into the check states
 * and labels, and the select-all state is recomputed from the condition flags each time.
 * _isSelectAllFlag caches that tri-state between these paths, and the element fields hold the
 * template parts that InitializeUI subscribes to.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using C1.CodeGeneration;
using C1.WPF.Core;
using C1.WPF.DataFilter.Resources;

namespace C1.WPF.DataFilter
{
    /// <summary>
    /// Represents a control that displays the <see cref="ThreeStateFilter"/> in the user interface.
    /// </summary> 
    [C1Control]
    [C1TemplatePart(Name = "TrueCondition", Type = typeof(CheckBox))]
    [C1TemplatePart(Name = "FalseCondition", Type = typeof(CheckBox))]
    [C1TemplatePart(Name = "NullCondition", Type = typeof(CheckBox))]
    [C1TemplatePart(Name = "SelectAll", Type = typeof(CheckBox))]
    [TemplatePart(Name = "TrueCondition", Type = typeof(CheckBox))]
    [TemplatePart(Name = "FalseCondition", Type = typeof(CheckBox))]
    [TemplatePart(Name = "NullCondition", Type = typeof(CheckBox))]
    [TemplatePart(Name = "SelectAll", Type = typeof(CheckBox))]
    public partial class ThreeStateFilterPresenter : C1View, ILocalizable, IFilterPresenter, IComponent, IDisposable
    {
        /// <summary>
        /// Cached tri-state of the select-all box: true when every counted condition is checked,
        /// false when none is, null when they are mixed; recomputed by InvalidateSelectAllFlag.
        /// </summary>
        private bool? _isSelectAllFlag;
        [C1DependencyProperty(OnChangedNeedsValues = true)]
        private ThreeStateFilter _filter;
        [C1DependencyProperty] private object _headerContent;
        [C1DependencyProperty] private DataTemplate _headerTemplate;
        [C1DependencyProperty] private object _trueConditionContent;
        [C1DependencyProperty] private object _trueConditionContentTemplate;
        [C1DependencyProperty] private object _falseConditionContent;
        [C1DependencyProperty] private object _falseConditionContentTemplate;
        [C1DependencyProperty] private object _nullConditionContent;
        [C1DependencyProperty] private object _nullConditionContentTemplate;

        /// <summary>
        /// Template parts fetched in OnApplyTemplate; they stay null until a template supplies
        /// them.
        /// </summary>
        private CheckBox _elementTrueCondition;
        private CheckBox _elementFalseCondition;
        private CheckBox _elementNullCondition;
        private CheckBox _elementSelectAll;

        /// <summary>
        /// Re-initializes after a reload, because OnUnloaded clears IsUIInitialized; when
        /// OnApplyTemplate has already set the flag, nothing is subscribed twice.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (!IsUIInitialized)
            {
                IsUIInitialized = true;
                InitializeUI();
            }
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            if (!IsUIInitialized)
                return;
            // FinalizeUI runs while IsUIInitialized is still true because
            // UnsubscribeElementsEvents does nothing once the flag is false; clearing it first
            // would leave the checkbox handlers attached.
            FinalizeUI();
            IsUIInitialized = false;
        }

        /// <summary>
        /// Pushes the whole filter state into the template parts: check states, labels that fall
        /// back to localized resources when the filter's label is null, the null box's visibility
        /// and the cached select-all state. Each part is null-checked, so a template lacking one is
        /// skipped here.
        /// </summary>
        private void InvalidateElements()
        {
            if (_elementTrueCondition != null)
            {
                _elementTrueCondition.IsChecked = Filter.IsTrueChecked;
                _elementTrueCondition.Content = Filter.TrueLabel ?? C1.WPF.DataFilter.Resources.Resources.True;
            }

            if (_elementFalseCondition != null)
            {
                _elementFalseCondition.IsChecked = Filter.IsFalseChecked;
                _elementFalseCondition.Content = Filter.FalseLabel ?? C1.WPF.DataFilter.Resources.Resources.False;
            }

            if (_elementNullCondition != null)
            {
                _elementNullCondition.IsChecked = Filter.IsNullChecked;
                _elementNullCondition.Content = Filter.NullLabel ?? C1.WPF.DataFilter.Resources.Resources.Null;
                // The null box is collapsed for two-state filters, matching
                // InvalidateSelectAllFlag, which then leaves IsNullChecked out of the select-all
                // state.
                _elementNullCondition.Visibility = Filter.IsThreeState ? Visibility.Visible : Visibility.Collapsed;
            }

            if (_elementSelectAll != null)
            {
                _elementSelectAll.Content = Filter.SelectAllLabel ?? C1.WPF.DataFilter.Resources.Resources.SelectAll;
                _elementSelectAll.IsChecked = _isSelectAllFlag;
            }
        }

        private void SubscribeElementsEvents()
        {
            _elementTrueCondition.Click += ElementTrueConditionOnClick;
            _elementFalseCondition.Click += ElementFalseConditionOnClick;
            _elementNullCondition.Click += ElementNullConditionOnClick;
            _elementSelectAll.Click += ElementSelectAllOnClick;
        }

        private void UnsubscribeElementsEvents()
        {
            // Only detaches after InitializeUI has attached, keeping subscribe and unsubscribe
            // paired.
            if (IsUIInitialized)
            {
                _elementTrueCondition.Click -= ElementTrueConditionOnClick;
                _elementFalseCondition.Click -= ElementFalseConditionOnClick;
                _elementNullCondition.Click -= ElementNullConditionOnClick;
                _elementSelectAll.Click -= ElementSelectAllOnClick;
            }
        }

        void IFilterPresenter.FinalizeUI()
        {
            FinalizeUI();
        }
        
        private void SubscribeFilterEvents()
        {
            Filter.AttachedStateChanged += FilterOnAttachedStateChanged;
            Filter.PropertyChanged += FilterOnPropertyChanged;
        }

        private void UnsubscribeFilterEvents()
        {
            Filter.AttachedStateChanged -= FilterOnAttachedStateChanged;
            Filter.PropertyChanged -= FilterOnPropertyChanged;
        }

        /// <summary>
        /// A checked or indeterminate select-all turns everything off, an unchecked one turns
        /// everything on. Example: true checked and false unchecked gives a null flag, so value is
        /// false and both conditions are cleared.
        /// </summary>
        private void ElementSelectAllOnClick(object sender, RoutedEventArgs e)
        {
            bool value = _isSelectAllFlag.HasValue && !_isSelectAllFlag.Value;
            SetSelectAllFlag(value);
            // Sets the box explicitly so it shows the computed value rather than whatever toggle
            // the click applied.
            _elementSelectAll.IsChecked = _isSelectAllFlag;
            _elementTrueCondition.IsChecked = _isSelectAllFlag;
            _elementFalseCondition.IsChecked = _isSelectAllFlag;
            // The null box is only touched in three-state mode, mirroring SetSelectAllFlag.
            if (Filter.IsThreeState)
                _elementNullCondition.IsChecked = _isSelectAllFlag;
        }

        private void ElementNullConditionOnClick(object sender, RoutedEventArgs e)
        {
            // Copies the box's value into the filter and applies it at once; IsChecked is read
            // with .Value, so the box is expected to hold true or false.
            Filter.IsNullChecked = _elementNullCondition.IsChecked.Value;
            Filter.Apply(true);
        }

        private void ElementFalseConditionOnClick(object sender, RoutedEventArgs e)
        {
            Filter.IsFalseChecked = _elementFalseCondition.IsChecked.Value;
            Filter.Apply(true);
        }

        private void ElementTrueConditionOnClick(object sender, RoutedEventArgs e)
        {
            Filter.IsTrueChecked = _elementTrueCondition.IsChecked.Value;
            Filter.Apply(true);
        }

        private void FilterOnAttachedStateChanged(object sender, AttachedFilterState e)
        {
            // Only detaching matters here: once the filter is detached the presenter stops
            // listening to it.
            if (e != AttachedFilterState.Detached) return;
            UnsubscribeFilterEvents();
        }

        /// <summary>
        /// Mirrors filter changes into the UI; each check-state change also recomputes select-all,
        /// and an IsThreeState change both recomputes it and shows or hides the null box. Property
        /// names not listed are ignored.
        /// </summary>
        private void FilterOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(ThreeStateFilter.IsTrueChecked):
                    _elementTrueCondition.IsChecked = Filter.IsTrueChecked;
                    TryUpdateSelectAllElement();
                    break;
                case nameof(ThreeStateFilter.IsFalseChecked):
                    _elementFalseCondition.IsChecked = Filter.IsFalseChecked;
                    TryUpdateSelectAllElement();
                    break;
                case nameof(ThreeStateFilter.IsNullChecked):
                    _elementNullCondition.IsChecked = Filter.IsNullChecked;
                    TryUpdateSelectAllElement();
                    break;
                case nameof(ThreeStateFilter.TrueLabel):
                    _elementTrueCondition.Content = Filter.TrueLabel ?? C1.WPF.DataFilter.Resources.Resources.True;
                    break;
                case nameof(ThreeStateFilter.FalseLabel):
                    _elementFalseCondition.Content = Filter.FalseLabel ?? C1.WPF.DataFilter.Resources.Resources.False;
                    break;
                case nameof(ThreeStateFilter.NullLabel):
                    _elementNullCondition.Content = Filter.NullLabel ?? C1.WPF.DataFilter.Resources.Resources.Null;
                    break;
                case nameof(ThreeStateFilter.SelectAllLabel):
                    _elementSelectAll.Content = Filter.SelectAllLabel ?? C1.WPF.DataFilter.Resources.Resources.SelectAll;
                    break;
                case nameof(ThreeStateFilter.HeaderText):
                    HeaderContent = Filter.ActualHeaderText;
                    break;
                case nameof(ThreeStateFilter.IsThreeState):
                    TryUpdateSelectAllElement();
                    _elementNullCondition.Visibility = Filter.IsThreeState ? Visibility.Visible : Visibility.Collapsed;
                    break;
            }
        }

        /// <summary>
        /// Writes the select-all box only when the recomputed flag differs from the cached one.
        /// </summary>
        private void TryUpdateSelectAllElement()
        {
            if (InvalidateSelectAllFlag())
            {
                _elementSelectAll.IsChecked = _isSelectAllFlag;
            }
        }

        private bool InvalidateSelectAllFlag()
        {
            var oldFlag = _isSelectAllFlag;
            // Null counts only in three-state mode. Example: two-state with true and false checked
            // gives {true, true}, so the flag is true; three-state with only true checked gives
            // {true, false, false}, so it is null.
            var collection = new List<bool> {Filter.IsTrueChecked, Filter.IsFalseChecked};
            if (Filter.IsThreeState)
                collection.Add(Filter.IsNullChecked);
            _isSelectAllFlag = collection.All(b => b) ? true : collection.All(b => !b) ? false : new bool?();
            // Reports whether the flag changed so callers can skip an unneeded UI write.
            return _isSelectAllFlag != oldFlag;
        }

        /// <summary>
        /// Stores the flag first, then writes every counted condition to the filter and applies it
        /// once after all are set.
        /// </summary>
        private void SetSelectAllFlag(bool value)
        {
            _isSelectAllFlag = value;
            Filter.IsTrueChecked = value;
            Filter.IsFalseChecked = value;
            if (Filter.IsThreeState)
                Filter.IsNullChecked = value;
            Filter.Apply(true);
        }

        /// <summary>
        /// Refreshes localized text: InvalidateElements re-reads the resource fallbacks for labels
        /// the filter leaves null.
        /// </summary>
        public void ImplementLocalization()
        {
            InvalidateElements();
        }
    }
}
