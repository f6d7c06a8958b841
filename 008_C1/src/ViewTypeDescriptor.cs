/*
 * Describes the items of a ViewSetTypedList to the component model. Property queries are forwarded
 * to the list's ITypedList.GetItemProperties with no list accessors, whatever attribute filter is
 * given. All other queries return an empty attribute collection or null, and this descriptor
 * reports itself as the owner of every property.
 */
using System;
using System.ComponentModel;

internal class ViewTypeDescriptor : ICustomTypeDescriptor
{
  #region Fields

  private readonly ViewSetTypedList _viewManager;

  #endregion

  #region Constructor

  internal ViewTypeDescriptor(ViewSetTypedList viewManager)
  {
    if (viewManager == null)
      throw new ArgumentNullException();
    _viewManager = viewManager;
  }

  #endregion

  #region Properties

  private ViewSetTypedList ViewManager
  {
    get { return _viewManager; }
  }

  #endregion

  #region ICustomTypeDescriptor Members

  AttributeCollection ICustomTypeDescriptor.GetAttributes()
  {
    // An empty collection is returned rather than null, so callers that enumerate attributes
    // receive no entries.
    return new AttributeCollection(new Attribute[0]);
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
    return null;
  }

  EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes)
  {
      return null;
  }

  PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
  {
    // A null accessor list asks the typed list for its top-level item properties, not the
    // properties of a nested list.
    return ((ITypedList)ViewManager).GetItemProperties(null);
  }

  PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
  {
    // The attribute filter is ignored, so filtered and unfiltered requests return the same
    // property set.
    return ((ITypedList)ViewManager).GetItemProperties(null);
  }

  object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd)
  {
    // Returns this descriptor rather than the view manager as the object that owns each property.
    return this;
  }

  #endregion
}
