/*
 * Exposes a ClientViewSource as a bindable property whose value is the source's DataView, named
 * after the source. Its property type is a BindingList over the source's data type, and two
 * descriptors are equal when they wrap the same source. Resetting and setting do nothing, and the
 * value is never serialized.
 */
using System;
using System.ComponentModel;
using System.Xaml;
using C1.Data.DataSource;
using C1.LiveLinq;

namespace C1.Data.Design
{
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class ViewSrcPropertyDescriptor : PropertyDescriptor
  {
    private IC1DataSource _ds;
    private ClientViewSource _viewSrc;
    public ViewSrcPropertyDescriptor(ClientViewSource viewSrc, IC1DataSource ds)
      : base(viewSrc.Name, null)
    {
      _viewSrc = viewSrc;
      _ds = ds;
    }

    public override bool CanResetValue(object component)
    {
      return false;
    }

    public override bool Equals(object other)
    {
      return other is ViewSrcPropertyDescriptor &&
        ((ViewSrcPropertyDescriptor)other)._viewSrc == this._viewSrc;
    }

    public override int GetHashCode()
    {
      return _viewSrc.GetHashCode();
    }

    public override object GetValue(object component)
    {
      // In design mode the view is loaded before it is returned, so the designer sees data. At run
      // time it is returned without a load.
      if (Util.DesignTime.IsInDesignMode)
        _viewSrc.DataView.Load();
      return _viewSrc.DataView;
    }

    public override void ResetValue(object component)
    {
    }

    public override void SetValue(object component, object value)
    {
    }

    public override bool ShouldSerializeValue(object component)
    {
      return false;
    }

    public override Type ComponentType
    {
      get { return _viewSrc.GetType(); }
    }

    public override bool IsReadOnly
    {
      get { return false; }
    }

    public override Type PropertyType
    {
      get { return typeof(BindingList<>).MakeGenericType(_viewSrc.GetDataType()); }
    }
  }
}
