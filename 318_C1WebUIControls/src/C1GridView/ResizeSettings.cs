/*
 * Holds the grid's resize step and takes part in JSON state handling. It counts as empty while
 * Step keeps its default of 1, supplies no inner state, and restores Step from the hashtable's
 * "Step" entry, falling back to 1.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Security.Permissions;
using System.Web.UI;
using System.Web.UI.WebControls;

using C1.Web.UI.Interfaces;

namespace C1.Web.UI.Controls.C1GridView
{
    [Serializable]
    public sealed class ResizeSettings : IJsonEmptiable, IJsonRestore
    {

        private const int DEF_STEP = 1;
        private C1GridView _owner;
        private int _step = DEF_STEP;
        
        internal ResizeSettings(C1GridView owner)
        {
            _owner = owner;
        }

        [DefaultValue(DEF_STEP)]
        [Category("Behavior")]
        [Json(true, true, DEF_STEP)]
        [NotifyParentProperty(true)]
        [Description("Gets or sets the movement span of incremental resizing.")]
        public int Step
        {
            get { return _step; }
            set
            {
                // Zero or negative steps are rejected here. RestoreStateFromJson assigns _step
                // directly, without this check.
                if (value < 1)
                {
                    throw new ArgumentOutOfRangeException("value");
                }
                _step = value;
            }
        }

        #region IJsonEmptiable implementation

        bool IJsonEmptiable.IsEmpty
        {
            // An unchanged step means there is nothing to serialize.
            get { return _step == DEF_STEP; }
        }

        #endregion

        #region IJsonRestore implementation

        Hashtable IJsonRestore.InnerState
        {
            get { return null; }
        }

        void IJsonRestore.RestoreStateFromJson(object state)
        {
            Hashtable table = (Hashtable)state;
            _step = (table != null && table["Step"] != null) ? Convert.ToInt32(table["Step"]) : DEF_STEP; // default

        }

        #endregion

    }

}
