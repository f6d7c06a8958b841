/*
 * Holds the paging settings of a C1WebGrid on top of the ordinary table item style. Each pager
 * setting lives in the style's ViewState under its own key, and its getter returns a fixed default
 * while that key is absent. Every setter writes the key and then calls the owner's
 * NotifyPagerChanged. CopyFrom, MergeWith and Reset all use the presence of those keys to decide
 * what to copy, keep or clear, so a value equal to the default still counts as set once it has
 * been assigned.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;

namespace C1.Web.C1WebGrid
{
    /// <summary>
    /// Style for paging interface.
    /// </summary>
    public class C1PagerStyle : TableItemStyle
	{
        /// <summary>
        /// Grid that receives NotifyPagerChanged from every property setter, so it must be non-null
        /// before any pager property is assigned.
        /// </summary>
        private C1WebGrid _owner;

        public C1PagerStyle(C1WebGrid owner)
        {
            _owner = owner;
        }

        /// <summary>
        /// Copies the base style first, then only those pager keys that the source has actually
        /// set, each through its setter, so the owner is notified once per copied value and unset
        /// source values leave this style's values alone.
        /// </summary>
        public override void CopyFrom(Style s)
        {
            if (s != null)
            {
                base.CopyFrom(s);
                if (s is C1PagerStyle)
                {
                    C1PagerStyle pgs = (C1PagerStyle)s;
                    if (pgs.ViewState["Mode"] != null)
                        Mode = pgs.Mode;
                    if (pgs.ViewState["NextPageText"] != null)
                        NextPageText = pgs.NextPageText;
                    if (pgs.ViewState["PrevPageText"] != null)
                        PrevPageText = pgs.PrevPageText;
                    if (pgs.ViewState["PageButtonCount"] != null)
                        PageButtonCount = pgs.PageButtonCount;
                    if (pgs.ViewState["Position"] != null)
                        Position = pgs.Position;
                    if (pgs.ViewState["PagerVisible"] != null)
                        Visible = pgs.Visible;
                }
            }
        }

        /// <summary>
        /// Removes the six pager keys before resetting the base style, so every pager getter falls
        /// back to its default, for example PageButtonCount becomes 10 and Position becomes Bottom.
        /// </summary>
        public override void Reset()
        {
            if (ViewState["Mode"] != null) ViewState.Remove("Mode");
            if (ViewState["NextPageText"] != null) ViewState.Remove("NextPageText");
            if (ViewState["PrevPageText"] != null) ViewState.Remove("PrevPageText");
            if (ViewState["PageButtonCount"] != null) ViewState.Remove("PageButtonCount");
            if (ViewState["Position"] != null) ViewState.Remove("Position");
            if (ViewState["PagerVisible"] != null) ViewState.Remove("PagerVisible");
            base.Reset();
        }

        /// <summary>
        /// Clears only the inherited style properties and keeps the pager keys in ViewState, unlike
        /// Reset.
        /// </summary>
        internal void ResetStyle()
        {
            base.Reset();
        }

        /// <summary>
        /// When this style is empty it takes everything from s through CopyFrom and stops;
        /// otherwise s contributes a pager value only where s has set the key and this style has
        /// not, so values already set here win.
        /// </summary>
        public override void MergeWith(Style s)
        {
            if (s != null)
            {
                if (IsEmpty)
                {
                    CopyFrom(s);
                    return;
                }
                base.MergeWith (s);
                if (s is C1PagerStyle)
                {
                    C1PagerStyle pgs = (C1PagerStyle)s;
                    if (pgs.ViewState["Mode"] != null && ViewState["Mode"] == null)
                        Mode = pgs.Mode;
                    if (pgs.ViewState["NextPageText"] != null && ViewState["NextPageText"] == null)
                        NextPageText = pgs.NextPageText;
                    if (pgs.ViewState["PrevPageText"] != null && ViewState["PrevPageText"] == null)
                        PrevPageText = pgs.PrevPageText;
                    if (pgs.ViewState["PageButtonCount"] != null && ViewState["PageButtonCount"] == null)
                        PageButtonCount = pgs.PageButtonCount;
                    if (pgs.ViewState["Position"] != null && ViewState["Position"] == null)
                        Position = pgs.Position;
                    if (pgs.ViewState["PagerVisible"] != null && ViewState["PagerVisible"] == null)
                        Visible = pgs.Visible;
                }
            }
        }

        internal bool ShowsTop { get { return Position == PagerPosition.Bottom || Position == PagerPosition.TopAndBottom; } }

        internal bool ShowsBottom { get { return Position == PagerPosition.Top || Position == PagerPosition.TopAndBottom; } }

        [
        NotifyParentPropertyAttribute(true), 
        DefaultValueAttribute(System.Web.UI.WebControls.PagerMode.NextPrev), 
        ]
        public PagerMode Mode
        {
            // An absent key yields NextPrev, which matches the declared DefaultValue used by the
            // designer.
            get 
            { 
                object o = ViewState["Mode"];
                if (o == null)
                    return PagerMode.NextPrev;
                return (PagerMode)o;
            }
            set { ViewState["Mode"] = value; _owner.NotifyPagerChanged(); }
        }

        [
        DefaultValue("&gt;"), 
        NotifyParentPropertyAttribute(true) 
        ]
        public string NextPageText
        {
            // The default is the HTML entity for a greater-than sign, so the text is written as
            // markup rather than escaped.
            get 
            {
                object o = ViewState["NextPageText"];
                if (o == null)
                    return "&gt;";
                return (string)o;
            }
            set { ViewState["NextPageText"] = value; _owner.NotifyPagerChanged(); }
        }

        [
        DefaultValue(10), 
        NotifyParentPropertyAttribute(true) 
        ]
        public int PageButtonCount
        {
            get 
            { 
                object o = ViewState["PageButtonCount"];
                if (o == null)
                    return 10;
                return (int)o;
            }
            set
            { 
                // Values below 1 are rejected before ViewState changes: 0 throws
                // ArgumentOutOfRangeException, 1 is stored and the owner is notified.
                if (value < 1)
                    throw new System.ArgumentOutOfRangeException("value");
                ViewState["PageButtonCount"] = value; _owner.NotifyPagerChanged();
            }
        }

        [
        NotifyParentPropertyAttribute(true), 
        DefaultValueAttribute(System.Web.UI.WebControls.PagerPosition.Bottom), 
        ]
        public PagerPosition Position
        {
            get 
            { 
                object o = ViewState["Position"];
                if (o == null)
                    return PagerPosition.Bottom;
                return (PagerPosition)o;
            }
            set { ViewState["Position"] = value; _owner.NotifyPagerChanged(); }
        }

        [
        DefaultValue("&lt;"), 
        NotifyParentPropertyAttribute(true) 
        ]
        public string PrevPageText
        {
            get 
            {
                object o = ViewState["PrevPageText"];
                if (o == null)
                    return "&lt;";
                return (string)o;
            }
            set { ViewState["PrevPageText"] = value; _owner.NotifyPagerChanged(); }
        }

        [
        DefaultValue(true), 
        NotifyParentPropertyAttribute(true) 
        ]
        public bool Visible
        {
            // Stored under the key PagerVisible rather than Visible, and CopyFrom, MergeWith and
            // Reset use the same key.
            get
            {
                object o = ViewState["PagerVisible"];
                if (o == null)
                    return true;
                return (bool)o;
            }
            set { ViewState["PagerVisible"] = value; _owner.NotifyPagerChanged(); }
        }
	}
}
