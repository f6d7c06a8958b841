/*
 * Supplies a designer type converter for flags enums that is driven by a table of rows, where
 * column 0 holds an enum value and column 1 holds a ConverterSupportKind. A kind of 0 counts as
 * both Property and Value. Rows marked Property are shown as child properties, which come from an
 * UpdateValidator that the edited instance provides. Rows marked Value become drop-down standard
 * values, listed in table order. NewUpdateValidator creates the validator, and GetProperties fills
 * it in from the table the first time it is needed.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;

namespace C1.Win.CalviNix
{
    /// <summary>
    /// Represents a type converter of flags attributes.
    /// </summary>
    internal class FlagsConverter : EnumConverter
    {
        /// <summary>
        /// Create a key from behavior instance and associated component object.
        /// </summary>
        /// <param name="instance">Behavior that contains the descriptor.</param>
        /// <param name="pd">Associated property descriptor.</param>
        /// <returns>A string key.</returns>
        internal static string CalcHashKey(object instance, PropertyDescriptor pd)
        {
            // The key is the instance's hash code, written in invariant culture, followed by the
            // property name. For example, hash 12345 and name "Options" give "12345Options".
            return instance.GetHashCode().ToString(CultureInfo.InvariantCulture) + pd.Name;
        }

        /// <summary>
        /// Create an update validator.
        /// </summary>
        /// <param name="instance">Behavior that contains the target descriptor.</param>
        /// <param name="propertyName">A string property name whose descriptor is specified as follower.</param>
        /// <returns>A new immutable update validator.</returns>
        internal static IPropertyUpdateValidator NewUpdateValidator(IUpdateValidatorProvider instance, string propertyName)
        {
            // Only properties marked with FlagsAttribute are searched, and the name must match
            // with exact case. If no property matches, a general Exception is thrown.
            PropertyDescriptor pd = TypeDescriptor.GetProperties(instance, new Attribute[] { new FlagsAttribute() }).Find(propertyName, false);
            if (pd != null)
                return new UpdateValidator(instance, pd);
            else
                throw new Exception(String.Format(CultureInfo.InvariantCulture, "Property {0} is not found in the control.", propertyName));
        }

        public FlagsConverter(Type type)
            : base(type)
        {
        }

        /// <summary>
        /// valueInfo is the row table described above. Without it, child properties are reported as
        /// supported but never initialised from data, and no standard values are offered.
        /// </summary>
        public FlagsConverter(Type type, object[,] valueInfo)
            : base(type)
        {
            _valueInfo = valueInfo;
        }

        private object[,] _valueInfo;
        private StandardValuesCollection _standardValues;

        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            if (context != null)
            {
                // With no table, every context-backed property reports child properties.
                if (_valueInfo == null)
                    return true;
                else
                {
                    int count = _valueInfo.GetLength(0);
                    for (int index = 0; index < count; ++index)
                    {
                        ConverterSupportKind vis = (ConverterSupportKind)_valueInfo[index, 1];
                        // A kind of 0 or Property on any row is enough to expand the property.
                        if (vis == 0 || vis == ConverterSupportKind.Property)
                            return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns a collection of property descriptors for this component provided this component is attached to a Behavior component.
        /// This method doesn't return any descriptors for the component without a Behavior attached.
        /// </summary>
        /// <returns>If attached to a Behavior component, then returns a collection of property descriptors for the component.</returns>
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            if (context != null)
            {
                object instanceObject = context.Instance;
                // Multi-selection passes an object[] as the instance, and that case yields no
                // child descriptors.
                if (instanceObject != null && instanceObject is object[] == false)
                {
                    PropertyDescriptor pd = context.PropertyDescriptor;
                    // The descriptor must carry every attribute the caller asked for, or else the
                    // empty collection is returned.
                    if (pd.Attributes.Contains(attributes))
                    {
                        IUpdateValidatorProvider instance = instanceObject as IUpdateValidatorProvider;
                        if (instance != null)
                        {
                            UpdateValidator validator = instance.GetUpdateValidator(pd.Name) as UpdateValidator;
                            if (validator != null)
                            {
                                // The validator is filled in only once. The flag is set even
                                // without a table, so later calls skip setup and return whatever
                                // descriptors it already has.
                                if (!validator.InitPropertyDescriptors)
                                {
                                    if (_valueInfo != null)
                                    {
                                        validator.PropertyData = _valueInfo;
                                        validator.InitProperties();
                                    }
                                    validator.InitPropertyDescriptors = true;
                                }
                                return validator.InstancePropertyDescriptors;
                            }
                        }
                    }
                }
            }
            return PropertyDescriptorCollection.Empty;
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            if (context != null && _valueInfo != null)
            {
                int count = _valueInfo.GetLength(0);
                for (int index = 0; index < count; ++index)
                {
                    ConverterSupportKind vis = (ConverterSupportKind)_valueInfo[index, 1];
                    // Mirrors GetPropertiesSupported, but checks for rows of kind Value instead of
                    // Property.
                    if (vis == 0 || vis == ConverterSupportKind.Value)
                        return true;
                }
            }
            return false;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            // Not exclusive, so values outside the list, such as combined flags, can still be
            // typed in.
            return false;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // The list is built once and cached. Later calls return it unchanged, whatever context
            // they pass.
            if (_standardValues == null && context != null && _valueInfo != null)
            {
                // Enum values are taken from the property's declared type, not from the type
                // passed to the constructor.
                Array src = Enum.GetValues(context.PropertyDescriptor.PropertyType);
                int count = src.Length;
                ArrayList dst = new ArrayList(count);
                int[] order = new int[count];
                int countRow = _valueInfo.GetLength(0);
                int i;
                // Each enum value is kept only if a table row matches it and that row's kind is 0
                // or Value. order records that row index alongside the value, so the list can be
                // arranged in table order.
                for (i = 0; i < count; ++i)
                {
                    object val = src.GetValue(i);
                    for (int j = 0; j < countRow; ++j)
                    {
                        if (val.Equals(_valueInfo[j, 0]))
                        {
                            ConverterSupportKind vis = (ConverterSupportKind)_valueInfo[j, 1];
                            if (vis != 0 && vis != ConverterSupportKind.Value)
                                break;
                            order[dst.Count] = j;
                            dst.Add(val);
                            break;
                        }
                    }
                }
                // sort by value order
                countRow = dst.Count;
                // For each gap from half the count down to 1, one pass swaps entries that are gap
                // apart when their row indices are out of order. For 4 entries, the gaps are 2,
                // then 1.
                for (i = countRow >> 1; i > 0; --i)
                {
                    int k = 0;
                    for (int j = i; j < countRow; ++j)
                    {
                        if (order[k] > order[j])
                        {
                            object dstj = dst[k];
                            int orderj = order[k];
                            dst[k] = dst[j];
                            order[k] = order[j];
                            dst[j] = dstj;
                            order[j] = orderj;
                        }
                        ++k;
                    }
                }
                _standardValues = new StandardValuesCollection(dst);
            }
            return _standardValues;
        }
    }
}
