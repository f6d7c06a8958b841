/*
 * Connects the two template radio buttons to this control: their checked and enabled states are
 * bound to the IsAndChecked, IsOrChecked, IsAndEnabled and IsOrEnabled properties, and their
 * clicks are raised again as AndClicked and OrClicked. OnApplyTemplate fetches the buttons and
 * then calls InitializeUI. FinalizeUI detaches the click handlers before a new template is applied
 * or on dispose.
 */
using System.Windows.Controls.Primitives;
using System.Windows;
using C1.WPF.Core;
using System;
using System.Windows.Controls;

namespace C1.WPF.DataFilter
{
    partial class ConditionButtonsControl
    {
        // Instance Fields
        private RadioButton _elementAnd;
        private RadioButton _elementOr;
        #region Event Handlers

        private void OnAndClicked(object sender, RoutedEventArgs e)
        {
            // The sender passed on is the clicked radio button, not this control.
            AndClicked?.Invoke(sender, new EventArgs());
        }

        private void OnOrClicked(object sender, RoutedEventArgs e)
        {
            OrClicked?.Invoke(sender, new EventArgs());
        }

        public event EventHandler AndClicked;
        public event EventHandler OrClicked;

        #endregion

        #region UI

        /// <summary>
        /// Set once the handlers are attached, so FinalizeUI only runs after InitializeUI has.
        /// </summary>
        private bool IsUIInitialized { get; set; }

        private void InitializeUI()
        {
            _elementAnd?.SetBinding(ToggleButton.IsCheckedProperty, this, nameof(IsAndChecked));
            _elementOr?.SetBinding(ToggleButton.IsCheckedProperty, this, nameof(IsOrChecked));
            _elementAnd?.SetBinding(IsEnabledProperty, this, nameof(IsAndEnabled));
            _elementOr?.SetBinding(IsEnabledProperty, this, nameof(IsOrEnabled));
            // A fresh shared group name makes the two buttons exclusive within this instance only,
            // so buttons in other instances are not unchecked.
            _elementAnd.GroupName = _elementOr.GroupName = Guid.NewGuid().ToString();
            _elementAnd.Click += OnAndClicked;
            _elementOr.Click += OnOrClicked;
        }

        private void FinalizeUI()
        {
            _elementAnd.Click -= OnAndClicked;
            _elementOr.Click -= OnOrClicked;
        }

        #endregion
    }
}
