/*
 * Wires lifetime events and pairs UI setup with teardown: InitializeUI computes the select-all
 * state before pushing it to the elements, then subscribes to checkbox clicks and filter events,
 * and FinalizeUI removes both.
 */
using System.Windows;
using C1.WPF.Core;

namespace C1.WPF.DataFilter
{
    public partial class ThreeStateFilterPresenter
    {
        #region Initialize model

        private void InitializeModel()
        {
            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
        }

        #endregion Initialize model

        #region Initialize UI

        private void InitializeUI()
        {
            InvalidateSelectAllFlag();
            InvalidateElements();
            SubscribeElementsEvents();
            SubscribeFilterEvents();
        }

        private void FinalizeUI()
        {
            UnsubscribeFilterEvents();
            UnsubscribeElementsEvents();
        }

        #endregion Initialize UI
    }
}
