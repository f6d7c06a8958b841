/*
 * Exposes one C1DataView as a property named after the view and typed as IBindingList. GetValue
 * ignores the component passed in and returns the stored view. Setting and resetting do nothing,
 * and the value is never serialized. Two descriptors are equal when they wrap the same view
 * object.
 */
using System;
using System.ComponentModel;
using C1.C1DataExtender;

internal class DataViewPropertyDescriptor : PropertyDescriptor
{
  #region Fields

  private readonly C1DataView _view;

  #endregion

  #region Constructor

  internal DataViewPropertyDescriptor(C1DataView view)
    : base(view.ViewName, null)
  {
    if (view == null)
      throw new ArgumentNullException();
    _view = view;
  }

  #endregion

  #region PropertyDescriptor Overrides

  public override Type ComponentType
  {
    get { return typeof(C1DataView); }
  }

  public override bool IsReadOnly
  {
    get { return false; }
  }

  public override Type PropertyType
  {
    get { return typeof(IBindingList); }
  }

  public override bool CanResetValue(object component)
  {
    return false;
  }

  public override object GetValue(object component)
  {
    return GetDataView();
  }

  /// <summary>
  /// Assigned values are discarded, so a false IsReadOnly still leaves the wrapped view unchanged.
  /// </summary>
  public override void SetValue(object component, object value)
  {}

  public override void ResetValue(object component) 
  {}

  public override bool ShouldSerializeValue(object component)
  {
    return false;
  }

  public override bool Equals(object obj)
  {
    DataViewPropertyDescriptor dobj = obj as DataViewPropertyDescriptor;
    if (dobj == null)
      return false;
    // Casting both sides to object forces a reference comparison, so descriptors match only when
    // they wrap the same view instance.
    return (object)dobj.GetDataView() == (object)GetDataView();
  }

  #endregion

  #region Properties

  public C1DataView GetDataView()
  {
    return _view;
  }

  #endregion
}
