// DOMScrollBehaviorSettings: stands in no part under this name; written here from its callers (the toolbar, the
// tooltip), after ScrollBehaviorSettings beside it, whose descriptions are this class's keys: the same settings kept
// in a state bag, with the scroll mode and orientation of the content scrolled in the page (DOMScrollMode,
// DOMScrollOrientation).
using System.Collections;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using C1.Web.UI.Localization;

namespace C1.Web.UI
{
    /// <summary>
    /// Scroll settings of a control whose content scrolls inside the page.
    /// </summary>
    public class DOMScrollBehaviorSettings : IStateManager
    {
        private StateBag _viewState;
        private bool _marked;

        [C1Category("Category.Layout")]
        [C1Description("DOMScrollBehaviorSettings.ScrollContentWidth")]
        [NotifyParentProperty(true)]
        [DefaultValue(typeof(Unit), "")]
        public Unit ScrollContentWidth
        {
            get { object o = ViewState["ScrollContentWidth"]; return o == null ? Unit.Empty : (Unit)o; }
            set { ViewState["ScrollContentWidth"] = value; }
        }

        [C1Category("Category.Layout")]
        [C1Description("DOMScrollBehaviorSettings.ScrollContentHeight")]
        [NotifyParentProperty(true)]
        [DefaultValue(typeof(Unit), "")]
        public Unit ScrollContentHeight
        {
            get { object o = ViewState["ScrollContentHeight"]; return o == null ? Unit.Empty : (Unit)o; }
            set { ViewState["ScrollContentHeight"] = value; }
        }

        [C1Category("Category.Scroll")]
        [C1Description("DOMScrollBehaviorSettings.ScrollMode")]
        [NotifyParentProperty(true)]
        [DefaultValue(DOMScrollMode.None)]
        [Json(true, true, DOMScrollMode.None)]
        public DOMScrollMode ScrollMode
        {
            get { object o = ViewState["ScrollMode"]; return o == null ? DOMScrollMode.None : (DOMScrollMode)o; }
            set { ViewState["ScrollMode"] = value; }
        }

        [C1Category("Category.Scroll")]
        [C1Description("DOMScrollBehaviorSettings.ScrollOrientation")]
        [NotifyParentProperty(true)]
        [DefaultValue(DOMScrollOrientation.Horizontal)]
        [Json(true, true, DOMScrollOrientation.Horizontal)]
        public DOMScrollOrientation ScrollOrientation
        {
            get { object o = ViewState["ScrollOrientation"]; return o == null ? DOMScrollOrientation.Horizontal : (DOMScrollOrientation)o; }
            set { ViewState["ScrollOrientation"] = value; }
        }

        /// <summary>Takes the settings the client sent, property by property.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void LoadClientData(Hashtable data)
        {
            foreach (string s in data.Keys)
            {
                System.Reflection.PropertyInfo pi = GetType().GetProperty(s);
                if (pi != null && pi.GetValue(this, null) != data[s])
                {
                    pi.SetValue(this, data[s], null);
                }
            }
        }

        public override string ToString()
        {
            return ScrollMode.ToString();
        }

        protected StateBag ViewState
        {
            get
            {
                if (_viewState == null)
                {
                    _viewState = new StateBag();
                    if (_marked)
                    {
                        ((IStateManager)_viewState).TrackViewState();
                    }
                }
                return _viewState;
            }
        }

        bool IStateManager.IsTrackingViewState
        {
            get { return _marked; }
        }

        void IStateManager.LoadViewState(object state)
        {
            if (state != null)
            {
                ((IStateManager)ViewState).LoadViewState(state);
            }
        }

        object IStateManager.SaveViewState()
        {
            return _viewState == null ? null : ((IStateManager)_viewState).SaveViewState();
        }

        void IStateManager.TrackViewState()
        {
            _marked = true;
            if (_viewState != null)
            {
                ((IStateManager)_viewState).TrackViewState();
            }
        }
    }
}
