/*
 * Adapts ControlHandler to a grid reached only through dynamic calls. Lookup columns get a DataMap
 * dictionary from GetLookupInfo, and the visible row range comes from TopRow and BottomRow.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using C1.Data;
using C1.Data.DataSource;
using C1.Data.Util;
using C1.LiveLinq;
using MethodInvoker = System.Windows.Forms.MethodInvoker;

namespace C1.Win.Data
{
    internal class BrateTraHandler : ControlHandler
    {
        internal const string ControlTypeFullName = "C1.Win.BrateTra.BrateTra";

        #region ControlHandler overrides

        internal override object GetColumns(object control)
        {
            return ((dynamic) control).Cols;
        }

        internal override void ApplyToLookupColumns(object columns)
        {
            // The base per-column pass runs inside the delegate handed to _synced.Post rather than
            // directly in this call.
            this._synced.Post(delegate { base.ApplyToLookupColumns(columns); }, false);
        }

        internal override bool ApplyToLookupColumn(object columns, int index)
        {
            if (this.Source == null)
            {
                return false;
            }
            dynamic col = ((dynamic) columns)[index];
			// A column that already has a DataMap is left untouched, so an existing mapping is
			// never replaced.
			if (col.DataMap != null)
            {
                return false;
            }
			string propertyName = col.Name;
			int dataIndex = col.DataIndex;
			var lookupProps = this.Source.View as ITypedList;
			// An unnamed column bound by position is resolved to a property name. For example,
			// DataIndex 2 takes the third descriptor of the source view, and an index past the end
			// leaves the name empty.
			if (String.IsNullOrEmpty(propertyName) && dataIndex >= 0 && lookupProps != null)
			{
				PropertyDescriptor pd = lookupProps.GetItemProperties(null).Cast<PropertyDescriptor>().ElementAtOrDefault(dataIndex);
				if (pd != null)
				{
					propertyName = pd.Name;
				}
			}
            // Empty names and dotted paths are never looked up.
            if (string.IsNullOrEmpty(propertyName) || propertyName.Contains("."))
            {
                return false;
            }
            // The lambda assigns the found dictionary to the column's DataMap, and success is
            // reported only when lookup info exists.
            return this.GetLookupInfo(propertyName, (IDictionary dataMap) => (col.DataMap = dataMap)) != null;
        }
        #endregion ControlHandler overrides

        #region Virtual Mode implementation

        public override bool SupportsVirtualMode
        {
            get { return true; }
        }

        #endregion

        internal override bool GetVisibleRows(out int first, out int count)
        {
            dynamic grid = base.Control;
            first = grid.TopRow;
            // Both bounds are inclusive, so TopRow 5 and BottomRow 14 give a count of 10.
            count = grid.BottomRow - first + 1;
            return ((first >= 0) && (count > 0));
        }
		
    }
}
