namespace C1.Web.UI.Controls.C1GridView
{
    using System;
    using System.ComponentModel;
    using System.Web.UI;

    /// <summary>
    /// Provides the base implementation of the view state for a custom nested data-management class that is outside the typical chain of inheritance for the C1GridView.
    /// </summary>    
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class ViewStateClass : IStateManager
    {
        /// <summary>
        /// Provides a dictionary of name/value pairs that are stored across post-backs to the same page.
        /// </summary>
        private StateBag _stateBag;

        /// <summary>
        /// A flag indicating whether to track the sate or no.
        /// </summary>
        private bool _marked;

        /// <summary>
        /// Creates a new instance of the <see cref="ViewStateClass"/> class, optionally specifying whether to track view state.
        /// </summary>
        /// <param name="track">True to enable state tracking; otherwise false.</param>
        internal ViewStateClass(bool track)
        {
            if (track)
            {
                // Tracking starts before the state bag exists, so the bag tracks from the moment
                // it is first created by the ViewState getter.
                TrackViewState();
            }
        }

        /// <summary>
        /// Creates a new instance of the <see cref="ViewStateClass"/> class.
        /// </summary>
        internal ViewStateClass()
            : this(true)
        {
        }

        /// <summary>
        /// Marks the state as dirty, so that it will be saved later by the SaveViewState() method.
        /// </summary>
        protected internal virtual void SetDirty()
        {
            // Does nothing before the bag has been created, since there is nothing to save then.
            if (_stateBag != null)
            {
                _stateBag.SetDirty(true);
            }
        }

        #region IStateManager Members

        /// <summary>
        /// Gets a value that indicates whether the <see cref="ViewStateClass"/> object
        /// is tracking its view state changes.
        /// </summary>
        protected bool IsTrackingViewState
        {
            get
            {
                return this._marked;
            }
        }

        /// <summary>
        /// Gets the associated ViewState bag.
        /// </summary>
        protected StateBag ViewState
        {
            get
            {
                // The bag is created lazily and inherits the tracking flag, so values set after
                // tracking starts are recorded as changes.
                if (_stateBag == null)
                {
                    _stateBag = new StateBag();
                    if (IsTrackingViewState)
                    {
                        ((IStateManager)_stateBag).TrackViewState();
                    }
                }
                return _stateBag;
            }
        }

        /// <summary>
        /// Restores the view-state information from a previous user control request that was saved by the
        /// <see cref="SaveViewState"/> method.
        /// </summary>
        /// <param name="savedState">An <see cref="Object"/> that represents the control state to be restored.</param>
        protected virtual void LoadViewState(object savedState)
        {
            // A null saved state is ignored, which leaves the bag uncreated.
            if (savedState != null)
            {
                ((IStateManager)this.ViewState).LoadViewState(savedState);
            }
        }

        /// <summary>
        /// Saves any server control view-state changes that have occurred since the time the page was posted back to the server.
        /// </summary>
        /// <returns>
        /// Returns the server control's current view state. If there is no view state associated with the control, it returns a null reference.
        /// </returns>
        protected virtual object SaveViewState()
        {
            if (_stateBag == null)
            {
                // Returns null when the bag was never touched, so untouched objects add nothing to
                // view state.
                return null;
            }
            return ((IStateManager)_stateBag).SaveViewState();
        }

        /// <summary>
        /// Instructs the object to begin tracking changes to its view state to
        /// optimize performance.
        /// </summary>
        protected virtual void TrackViewState()
        {
            // The flag is set first so that a bag created later also starts tracking.
            _marked = true;
            if (_stateBag != null)
            {
                ((IStateManager)_stateBag).TrackViewState();
            }
        }

        #region IStateManager Members

        bool IStateManager.IsTrackingViewState
        {
            get { return IsTrackingViewState; }
        }

        void IStateManager.LoadViewState(object savedState)
        {
            LoadViewState(savedState);
        }

        object IStateManager.SaveViewState()
        {
            return SaveViewState();
        }

        void IStateManager.TrackViewState()
        {
            TrackViewState();
        }

        #endregion
        #endregion
    }
}
