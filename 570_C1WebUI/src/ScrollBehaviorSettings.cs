using System.Web.UI;
using System.ComponentModel;
using C1.Web.UI.Utils.Json;
using System.Web.UI.WebControls;
using System.Collections;
using C1.Web.UI.Localization;
using System.Drawing.Design;

namespace C1.Web.UI
{
    /// <summary>
    /// Represents settings of C1Carousel ScrollBehavior.
    /// </summary>
    public class ScrollBehaviorSettings : IStateManager
    {
        #region Fields

        /// <summary>
        /// Created lazily by the ViewState getter, so it stays null until a property is first read
        /// or written, and SaveViewState can leave its slot empty.
        /// </summary>
        private StateBag _viewState;
        /// <summary>
        /// Set by TrackViewState. A bag created after this point starts tracking at once, so
        /// changes made after tracking began are still saved.
        /// </summary>
        private bool _marked;

        #endregion //Fields

        #region Public Properties
        /// <summary>
        /// The width of DOM scroll panel content.
        /// </summary>
        [C1Category("Category.Layout")]
        [C1Description("DOMScrollBehaviorSettings.ScrollContentWidth")]
        [NotifyParentProperty(true)]
        [DefaultValue(typeof(Unit), "")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public Unit ScrollContentWidth
        {
            get 
            {
                // A missing key means the property was never set. Unit.Empty is returned then,
                // matching the DefaultValue of "".
                if (ViewState["ScrollContentWidth"] != null)
                {
                    return (Unit)ViewState["ScrollContentWidth"];
                }
                return Unit.Empty;
            }

            set { ViewState["ScrollContentWidth"] = value; }
        }

        /// <summary>
        /// The height of DOM scroll panel content.
        /// </summary>
        [C1Category("Category.Layout")]
        [C1Description("DOMScrollBehaviorSettings.ScrollContentHeight")]
        [NotifyParentProperty(true)]
        [DefaultValue(typeof(Unit), "")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public Unit ScrollContentHeight
        {
            get
            {
                if (ViewState["ScrollContentHeight"] != null)
                {
                    return (Unit)ViewState["ScrollContentHeight"];
                }
                return Unit.Empty;
            }

            set { ViewState["ScrollContentHeight"] = value; }
        }

        /// <summary>
        /// The alignment of scroll buttons.
        /// </summary>
        [C1Category("Category.Scroll")]
        [C1Description("DOMScrollBehaviorSettings.ScrollButtonAlign")]
        [DefaultValue(ScrollButtonAlign.EndSide)]
        [NotifyParentProperty(true)]
        [Bindable(true)]
        [Json(true, true, ScrollButtonAlign.EndSide)]
        public ScrollButtonAlign ScrollButtonAlign
        {
            get
            {
                // Checked before the cast because unboxing null to an enum throws. The fallback
                // matches both DefaultValue and the Json default.
                if (ViewState["ScrollButtonAlign"] == null)
                {
                    return ScrollButtonAlign.EndSide;
                }
                return (ScrollButtonAlign)ViewState["ScrollButtonAlign"];
            }
            set { ViewState["ScrollButtonAlign"] = value; }
        }

        /// <summary>
        /// The scroll mode.
        /// </summary>
        [C1Category("Category.Scroll")]
        [C1Description("DOMScrollBehaviorSettings.ScrollMode")]
        [DefaultValue(ScrollMode.None)]
        [Bindable(true)]
        [NotifyParentProperty(true)]
        [Json(true, true, ScrollMode.None)]
        public ScrollMode ScrollMode
        {
            get
            {
                if (ViewState["ScrollMode"] == null)
                {
                    return ScrollMode.None;
                }
                return (ScrollMode)ViewState["ScrollMode"];
            }
            set { ViewState["ScrollMode"] = value; }
        }

        /// <summary>
        /// The position of scroll panel.
        /// </summary>
        [C1Category("Category.Scroll")]
        [C1Description("DOMScrollBehaviorSettings.ScrollPosition")]
        [DefaultValue(0)]
        [NotifyParentProperty(true)]
        [Json(true, true, 0)]
        public int ScrollPosition
        {
            get
            {
                // Unboxing null to int throws, so an unset position reads as 0, matching
                // DefaultValue.
                if (ViewState["ScrollPosition"] == null)
                {
                    return 0;
                }
                return (int)ViewState["ScrollPosition"];
            }
            set { ViewState["ScrollPosition"] = value; }
        }
        /// <summary>
        /// The orientation of C1Carousel scroll.
        /// </summary>
        [C1Category("Category.Scroll")]
        [C1Description("DOMScrollBehaviorSettings.ScrollOrientation")]
        [DefaultValue(Orientation.Horizontal)]
        [NotifyParentProperty(true)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Json(true, true, Orientation.Horizontal)]
        public Orientation ScrollOrientation
        {
            get
            {
                if (ViewState["ScrollOrientation"] == null)
                {
                    return Orientation.Horizontal;
                }
                return (Orientation)ViewState["ScrollOrientation"];
            }
            set { ViewState["ScrollOrientation"] = value; }
        }
        #endregion //Public Properties
                       
        #region Public Methods
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void LoadClientData(Hashtable data)
        {
            // Each key is taken as a public property name, and keys that match no property are
            // ignored. A null table throws here. Each value must be assignable to the property's
            // type, or SetValue throws.
            foreach (string s in data.Keys)
            {
                System.Reflection.PropertyInfo pi = GetType().GetProperty(s);
                if (pi != null
                    && pi.GetValue(this, null) != data[s])
                {
                    pi.SetValue(this, data[s], null);
                }
            }
        }

        public override string ToString()
        {
            // With a mode other than None this gives the mode name followed by the alignment in
            // parentheses, for example "<mode> (EndSide)".
            if (ScrollMode != ScrollMode.None)
            {
                return ScrollMode.ToString() + " (" + ScrollButtonAlign.ToString() + ")";
            }
            return "None";
        }

        /// <summary>
        /// Only keys set on the source are copied. Keys the source never set keep this object's
        /// current values rather than going back to defaults. A null source throws.
        /// </summary>
        public void CloneFrom(ScrollBehaviorSettings sbs)
        {
            if (sbs.ViewState["ScrollButtonAlign"] != null)
            {
                ViewState["ScrollButtonAlign"] = sbs.ViewState["ScrollButtonAlign"];
            }
            if (sbs.ViewState["ScrollContentWidth"] != null)
            {
                ViewState["ScrollContentWidth"] = sbs.ViewState["ScrollContentWidth"];
            }
            if (sbs.ViewState["ScrollContentHeight"] != null)
            {
                ViewState["ScrollContentHeight"] = sbs.ViewState["ScrollContentHeight"];
            }
            if (sbs.ViewState["ScrollMode"] != null)
            {
                ViewState["ScrollMode"] = sbs.ViewState["ScrollMode"];
            }
            if (sbs.ViewState["ScrollPosition"] != null)
            {
                ViewState["ScrollPosition"] = sbs.ViewState["ScrollPosition"];
            }
            if (sbs.ViewState["ScrollOrientation"] != null)
            {
                ViewState["ScrollOrientation"] = sbs.ViewState["ScrollOrientation"];
            }
        }
        #endregion //Public Methods

        #region Implementation of IStateManager

        /// <summary>
        /// Gets a value indicating whether the component is currently tracking its view state and 
        /// and any changes to its state.
        /// </summary>
        protected bool IsTrackingViewState
        {
            get { return _marked; }
        }
        /// <summary>
        /// Gets the StateBag.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected virtual StateBag ViewState
        {
            get
            {
                // Created on first access. Getters therefore also allocate the bag, even when they
                // only read.
                if (_viewState == null)
                {
                    _viewState = new StateBag();
                    // Catches up with a TrackViewState call made before the bag existed.
                    if (_marked)
                    {
                        ((IStateManager)_viewState).TrackViewState();
                    }
                }
                return _viewState;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the component is currently tracking its view state and 
        /// and any changes to its state.
        /// </summary>
        bool IStateManager.IsTrackingViewState
        {
            get { return IsTrackingViewState; }
        }

        /// <summary>
        /// Loads the view state.
        /// </summary>
        /// <param name="state">
        /// The object containing view state to be restored.
        /// </param>
        void IStateManager.LoadViewState(object state)
        {
            LoadViewState(state);
        }

        /// <summary>
        /// Saves the view state.
        /// </summary>
        /// <returns>
        /// The object containing the view state for this object.
        /// </returns>
        object IStateManager.SaveViewState()
        {
            return SaveViewState();
        }

        /// <summary>
        /// Marks the point from which view state changes should be tracked.
        /// </summary>
        void IStateManager.TrackViewState()
        {
            TrackViewState();
        }
        #endregion

        #region Virtual Methods

        /// <summary>
        /// Loads the view state.
        /// </summary>
        /// <param name="state">
        /// The object containing view state that was saved previously.
        /// </param>
        protected virtual void LoadViewState(object state)
        {
            if (state != null)
            {
                // Expects the one-slot object[] produced by SaveViewState, where slot 0 holds the
                // bag's own state. A null state, or a null slot 0, leaves the bag untouched.
                object[] array = (object[])state;
                int count = array.Length;
                if(count > 0 && array[0] != null)
                    ((IStateManager)ViewState).LoadViewState(array[0]);
            }
        }

        /// <summary>
        /// Saves the view state
        /// </summary>
        /// <returns>An object containing the current view state.</returns>
        protected virtual object SaveViewState()
        {
            // The array is returned even when no bag exists. LoadViewState then sees a count of 1
            // and a null slot, and skips loading.
            object[] array = new object[1];
            if (_viewState != null)
                array[0] = ((IStateManager)_viewState).SaveViewState();
            return array;
        }

        /// <summary>
        /// Mark the view state change flag.
        /// </summary>
        protected virtual void TrackViewState()
        {
            // All object will start to track the changes
            _marked = true;
            // Start to track the change on view state object
            if (_viewState != null)
                ((IStateManager)_viewState).TrackViewState();
        }
        #endregion //Virtual Methods
    }
}
