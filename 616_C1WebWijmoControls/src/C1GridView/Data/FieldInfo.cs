using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Resources;
#if NET35
using System.Linq;
#endif

namespace C1.Web.Wijmo.Controls.C1GridView.Data
{
    internal class FieldInfo : IStateManager
    {
        public string DataField { get; set; }

        public string Name { get; set; }

        public bool IsReadOnly { get; set; }

        public Type Type { get; set; }
        #region IStateManager Members

        bool IStateManager.IsTrackingViewState
        {
            get { return true; }
        }

        void IStateManager.LoadViewState(object state)
        {
            if (state != null)
            {
                Triplet t = state as Triplet;
                if (t != null)
                {
                    this.DataField = this.Name = ((string)t.First);
                    this.IsReadOnly = (bool)t.Second;
                    this.Type = (Type)t.Third;
                }
                else
                {
                    object[] arr = (object[])state;
                    this.DataField = (string)arr[0];
                    this.Name = (string)arr[1];
                    this.IsReadOnly = (bool)arr[2];
                    this.Type = (Type)arr[3];
                }
            }
        }

        object IStateManager.SaveViewState()
        {
            if (this.DataField == this.Name)
            {
                return new Triplet(this.DataField, this.IsReadOnly, this.Type);
            }
            else
                return new object[] { this.DataField, this.Name, this.IsReadOnly, Type };
        }

        void IStateManager.TrackViewState()
        {
        }

        #endregion
    }

    internal class FieldInfoCollection : List<FieldInfo>, IStateManager
    {
        public FieldInfoCollection(IEnumerable<FieldInfo> list)
            : base(list)
        {
        }
        #region IStateManager Members

        bool IStateManager.IsTrackingViewState
        {
            get { return true; }
        }

        void IStateManager.LoadViewState(object state)
        {
            this.Clear();
            if (state != null)
            {
                object[] arr = (object[])state;
                for (int i = 0; i < arr.Length; i++)
                {
                    FieldInfo fi = new FieldInfo();
                    ((IStateManager)fi).LoadViewState(arr[i]);
                    this.Add(fi);
                }
            }
        }

        object IStateManager.SaveViewState()
        {
            object[] state = new object[this.Count];
            for (int i = 0; i < this.Count; i++)
            {
                state[i] = ((IStateManager)this[i]).SaveViewState();
            }
            if (state.Length > 0)
            {
                return state;
            }
            else
                return null;
        }
        void IStateManager.TrackViewState()
        {
        }

        #endregion
    }
}
