/*
 * Presents the view sources of a data source as properties of a single descriptor object, so
 * designer and binding code can list them. Each time properties are requested,
 * DataSourceTypeDescriptor initialises the owner and builds one ViewSrcPropertyDescriptor per view
 * source; its other descriptor members report nothing. DataSourceList wraps that single descriptor
 * in an ITypedList so list-binding helpers read item properties from it.
 */
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using C1.Data.DataSource;
using C1.Data.Design;

/// <summary>
/// this class takes care of exposing dynamic view sources (ie. the sources get exposed
/// as meta properties of this non-visible collection)
/// </summary>
internal class DataSourceTypeDescriptor : ICustomTypeDescriptor
{
    IC1DataSource _owner;
    internal DataSourceTypeDescriptor(C1.Data.DataSource.IC1DataSource owner)
    {
        _owner = owner;
    }
    #region ICustomTypeDescriptor methods
    PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
    {
        // Runs before every read so ViewSources is initialised before it is enumerated.
        _owner.InitFromPropertyBag();
        // Every view source must be a ClientViewSource, since Cast throws InvalidCastException
        // otherwise; the attributes filter is ignored.
        PropertyDescriptor[] props = _owner
            .ViewSources
            .Cast<ClientViewSource>()
            .Select(vs => new ViewSrcPropertyDescriptor(vs, _owner)).ToArray();
        return new PropertyDescriptorCollection(props);
    }
    object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd)
    {
        // This object is reported as the owner of every property descriptor.
        return this;
    }
    AttributeCollection ICustomTypeDescriptor.GetAttributes()
    {
        return new AttributeCollection(null);
    }
    string ICustomTypeDescriptor.GetClassName()
    {
        return null;
    }
    string ICustomTypeDescriptor.GetComponentName()
    {
        return null;
    }

    TypeConverter ICustomTypeDescriptor.GetConverter()
    {
        return null;
    }
    EventDescriptor ICustomTypeDescriptor.GetDefaultEvent()
    {
        return null;
    }
    PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty()
    {
        return null;
    }
    object ICustomTypeDescriptor.GetEditor(Type editorBaseType)
    {
        return null;
    }
    EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
    {
        return new EventDescriptorCollection(null);
    }
    EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes)
    {
        return new EventDescriptorCollection(null);
    }
    PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
    {
        // Returns the same set as the filtered overload, because that overload does not filter.
        return ((ICustomTypeDescriptor)this).GetProperties(null);
    }
    #endregion ICustomTypeDescriptor methods
}

internal class DataSourceList : List<DataSourceTypeDescriptor>, ITypedList
{
    public DataSourceList(DataSourceTypeDescriptor item)
    {
        Add(item);
    }
    public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
    {
        // Properties come from the first item; on an empty list, null is passed to the helper.
        return ListBindingHelper.GetListItemProperties(this.FirstOrDefault(), listAccessors);
    }
    public string GetListName(PropertyDescriptor[] listAccessors)
    {
        return ListBindingHelper.GetListName(this.FirstOrDefault(), listAccessors);
    }
}
