/*
 * Chooses and builds a filter for one data-source property from its type, leaving creation to
 * subclass overrides. The constructor does all the work: Filter holds the result and IsUnsupported
 * reports whether no filter was made.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Xml.Serialization;
using System.Reflection;
using C1.DataFilter;

internal abstract partial class FilterFactoryBase
{
    private readonly Filter _filter;
    private readonly bool _isUnsupported;
    protected abstract BoolFilterBase CreateBoolFilter(PropertyDescriptor pd);
    protected abstract RangeFilterBase CreateRangeFilter(PropertyDescriptor pd);
    protected abstract DateRangeFilterBase CreateDateRangeFilter(PropertyDescriptor pd);

    /// <summary>
    /// The abstract Create methods run from the base constructor, so overrides execute before any
    /// derived constructor body and cannot depend on that class's fields.
    /// </summary>
    protected FilterFactoryBase(PropertyDescriptor pd)
    {
        _isUnsupported = true;

        // Non-browsable properties keep a null filter and stay unsupported.
        if (pd.IsBrowsable == false)
            return;

        // Unwraps Nullable, so an int? property gets the same range filter as int.
        var pdType = TypeExtensions.GetNonNullableType(pd.PropertyType);

        if (pdType == typeof(bool))
        {
            _filter = CreateBoolFilter(pd);
            _isUnsupported = _filter == null;
            return;
        }

        // Type.GetTypeCode returns an enum's underlying code, so an enum backed by Int32 also
        // lands here.
        if (IsNumericType(pdType))
        {
            _filter = CreateRangeFilter(pd);
            _isUnsupported = _filter == null;
            return;
        }

        if (pdType == typeof(string))
        {
            _filter = GetStringFilter(pd);
            _isUnsupported = _filter == null;
            return;
        }

        if (pdType == typeof(DateTime))
        {
            _filter = CreateDateRangeFilter(pd);
            _isUnsupported = _filter == null;
            return;
        }
    }

    public Filter Filter
    {
        get
        {
            return _filter;
        }
    }
    public bool IsUnsupported
    {
        get
        {
            return _isUnsupported;
        }
    }
    /// <summary>
    /// Char, Boolean and DateTime codes are not in the list and return false.
    /// </summary>
    protected internal static bool IsNumericType(Type type)
    {
        var typeCode = Type.GetTypeCode(type);
        switch (typeCode)
        {   // below is the list of numeric datatypes
            case TypeCode.Byte:
            case TypeCode.SByte:
            case TypeCode.UInt16:
            case TypeCode.UInt32:
            case TypeCode.UInt64:
            case TypeCode.Int16:
            case TypeCode.Int32:
            case TypeCode.Int64:
            case TypeCode.Decimal:
            case TypeCode.Double:
            case TypeCode.Single:
                return true;                
        }
        return false;
    }
}
