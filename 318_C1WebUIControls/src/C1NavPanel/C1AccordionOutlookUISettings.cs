using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace C1.Web.UI.Controls.C1NavPanel
{
    /// <summary>
    /// A class that holds OutlookUI settings for the <see cref="C1.Web.UI.Controls.C1Accordion.C1Accordion"/> control.
    /// </summary>
    public class C1AccordionOutlookUISettings : C1BaseStateManager
    {
        #region Properties

        #region ** DisplayResizeHolder
        /// <remarks>DisplayResizeHolder property.</remarks>
        /// <value>Sets or retrieves a value that indicates whether or not the resize holder will be visible.</value>
        [Description("Sets or retrieves a value that indicates whether or not the resize holder will be visible.")]
        [Category("OutlookUI")]
        [DefaultValue(true)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        [Json(true, true, true)]
        public bool DisplayResizeHolder
        {
            get
            {
                // A missing entry counts as true, matching DefaultValue(true), so the value is
                // stored only after it has been set.
                return (ViewState["DisplayResizeHolder"] == null) ||
                    (bool)ViewState["DisplayResizeHolder"];
            }
            set
            {
                ViewState["DisplayResizeHolder"] = value;
            }
        }
        #endregion

        #region ** DisplayHiddenTopicsBar
        /// <remarks>DisplayHiddenTopicsBar property.</remarks>
        /// <value>Sets or retrieves a value that indicates whether or not the hidden topics bar will be visible.</value>
        [Description("Sets or retrieves a value that indicates whether or not the hidden topics bar will be visible.")]
        [Category("OutlookUI")]
        [DefaultValue(true)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        [Json(true, true, true)]
        public bool DisplayHiddenTopicsBar
        {
            get
            {
                // A missing entry counts as true, matching DefaultValue(true).
                return (ViewState["DisplayHiddenTopicsBar"] == null) ||
                    (bool)ViewState["DisplayHiddenTopicsBar"];
            }
            set
            {
                ViewState["DisplayHiddenTopicsBar"] = value;
            }
        }
        #endregion

        #region ** ResizeHolderSize
        /// <remarks>ResizeHolderSize property.</remarks>
        /// <value>Sets or retrieves the size of the resize holder.</value>
        [Json(true, true, "")]
        [Category("Layout")]
        [DefaultValue(typeof(Unit), "10px")]
        public virtual Unit ResizeHolderSize
        {
            get
            {
                // Falls back to 10px when unset; this must match the DefaultValue attribute so the
                // designer does not persist the default.
                return (Unit)(ViewState["ResizeHolderSize"] ?? Unit.Parse("10px"));
            }
            set
            {
                // An empty Unit is rejected because the default is 10px; a size that is never set
                // still reads as 10px.
                if (value.IsEmpty)
                {
                    throw (new ArgumentException("ResizeHolderSize can not be empty."));
                }

                ViewState["ResizeHolderSize"] = value;
            }
        }
        #endregion

        #region ** HiddenTopicsBarSize
        /// <remarks>HiddenTopicsBarSize property.</remarks>
        /// <value>Sets or retrieves the width of the bar that is located at the bottom of the C1Accordion.</value>		
        [Json(true, true, "")]
        [Category("Layout")]
        [DefaultValue(typeof(Unit), "")]
        public virtual Unit HiddenTopicsBarSize
        {
            get
            {
                // Unlike ResizeHolderSize, an empty size is allowed here and is the default.
                return (Unit)(ViewState["HiddenTopicsBarSize"] ?? Unit.Empty);
            }
            set
            {
                ViewState["HiddenTopicsBarSize"] = value;
            }
        }
        #endregion
        #endregion

        #region ** overrides
        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            // Returns an empty string so the property grid shows no text for this expandable
            // settings object.
            return "";
        }
        #endregion
    }
}
