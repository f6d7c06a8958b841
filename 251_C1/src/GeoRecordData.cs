/*
 * Case-insensitive attribute bag for one geometry record; unknown names read as null, and only
 * this assembly can set values.
 */
using System;
using System.Collections.Generic;
using C1.FlexMap;

internal class GeoRecordData : IGeoGeometryRecordData
{
    private readonly IDictionary<string, object> _dataContainer;

    public GeoRecordData()
    {
        this._dataContainer = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        // Fields starts empty and is settable on its own, separate from the stored values.
        this.Fields = new List<IGeoGeometryRecordField>();
    }


    public IList<IGeoGeometryRecordField> Fields { get; set; }

    public object this[string name]
    {
        get
        {
            if (!this._dataContainer.ContainsKey(name))
                return null;

            return this._dataContainer[name];
        }
        internal set { this._dataContainer[name] = value; }
    }
}
