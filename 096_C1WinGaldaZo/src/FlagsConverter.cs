/*
 * Supplies property-grid support for flag enums. Each converter pairs an enum type with a table
 * whose rows hold an enum value and a FlagsItem kind. The table decides whether the value expands
 * into per-flag sub-properties, offers a drop-down list, or both. Sub-properties come from a
 * FlagsPropertyCollection that the edited object hands out through IFlagsUpdateValidatorHost; the
 * converter fills it with the table once and then returns its descriptors. The drop-down list is
 * built from the enum's values, filtered and ordered by the table, and is cached on the converter.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;

namespace C1.Win.GaldaZo
{
    /// <summary>
    /// Shows DropDownControlButtonFlags using the value table
    /// GaldaZoStrings.flagsDropDownControlButtons.
    /// </summary>
    internal class DropDownControlButtonConverter : FlagsConverter
    {
        /// <summary>
        /// Binds the button flags enum to its row table; nothing else differs from the base
        /// converter.
        /// </summary>
        public DropDownControlButtonConverter()
            : base(typeof(DropDownControlButtonFlags), GaldaZoStrings.flagsDropDownControlButtons)
        {
        }
    }
    /// <summary>
    /// Enum converter whose grid behaviour is driven by an optional value table; with no table,
    /// sub-properties are offered whenever a context exists and no drop-down list is shown.
    /// </summary>
    internal class FlagsConverter : EnumConverter
    {
        /// <summary>
        /// Rows of {enum value, FlagsItem}. A FlagsItem of 0 enables a row for both the expanded
        /// view and the list, while ExpandableList or DropDownList enables it for just one of them.
        /// Row order sets the list order.
        /// </summary>
        private object[,] _valueInfo;
        /// <summary>
        /// Built on the first GetStandardValues call that has a context and a table, then returned
        /// for every later call whatever context is passed.
        /// </summary>
        private StandardValuesCollection _standardValues;

        public FlagsConverter(Type type)
            : base(type)
        {
        }

        public FlagsConverter(Type type, object[,] valueInfo)
            : base(type)
        {
            _valueInfo = valueInfo;
        }

        /// <summary>
        /// Joins the instance's hash code, written with invariant digits, and the property name;
        /// e.g. 123 and "Buttons" give "123Buttons".
        /// </summary>
        internal static string CalcHashKey(object instance, PropertyDescriptor pd)
        {
            return instance.GetHashCode().ToString(CultureInfo.InvariantCulture) + pd.Name;
        }

        /// <summary>
        /// Looks the property up among the instance's properties filtered by FlagsAttribute and
        /// wraps it in a FlagsPropertyCollection; an unknown name throws a plain Exception.
        /// </summary>
        internal static IFlagsUpdateValidator NewUpdateValidator(IFlagsUpdateValidatorHost instance, string propertyName)
        {
            PropertyDescriptor prop = TypeDescriptor.GetProperties(instance, new Attribute[] { new FlagsAttribute() })[propertyName];
            if(prop != null)
                return new FlagsPropertyCollection(instance, prop);
            else
                throw new Exception(string.Format(CultureInfo.InvariantCulture, "Property {0} is not found in the control.", new object[] { propertyName }));
        }

        #region FlagsConverter override members

        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            if(context != null)
            {
                if(_valueInfo == null)
                    return true;

                int i, count = _valueInfo.GetLength(0);
                for(i = 0; i < count; i++)
                {
                    FlagsItem flagsItem = (FlagsItem)_valueInfo[i, 1];
                    if(flagsItem == 0 || flagsItem == FlagsItem.ExpandableList)
                        return true;
                }
            }
            return false;
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            if(context != null)
            {
                object instance = context.Instance;
                // An object array instance means several objects are selected at once, and they
                // get no sub-properties.
                if(instance != null && !(instance is object[]))
                {
                    PropertyDescriptor pd = context.PropertyDescriptor;
                    if(pd.Attributes.Contains(attributes))
                    {
                        IFlagsUpdateValidatorHost h = instance as IFlagsUpdateValidatorHost;
                        if(h != null)
                        {
                            FlagsPropertyCollection validator = h.GetValidator(pd.Name) as FlagsPropertyCollection;
                            if(validator != null)
                            {
                                // The table is copied into the validator and its collection pruned
                                // only once per validator, so later expansions reuse the prepared
                                // descriptors.
                                if(!validator.initialized)
                                {
                                    if(_valueInfo != null)
                                    {
                                        validator.valueInfo = _valueInfo;
                                        validator.CleanUpPropertyCollection();
                                    }
                                    validator.initialized = true;
                                }
                                return validator.pdc;
                            }
                        }
                    }
                }
            }
            // Any failed check (no context, multi-selection, attribute mismatch, or a host without
            // a FlagsPropertyCollection validator) gives an empty collection rather than null.
            return PropertyDescriptorCollection.Empty;
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            if(context != null && _valueInfo != null)
            {
                int i, count = _valueInfo.GetLength(0);
                for(i = 0; i < count; i++)
                {
                    FlagsItem flagsItem = (FlagsItem)_valueInfo[i, 1];
                    if(flagsItem == 0 || flagsItem == FlagsItem.DropDownList)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Not exclusive, so the grid also accepts typed values that are not in the list, such as
        /// combined flags.
        /// </summary>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return false;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            if(_standardValues == null && context != null && _valueInfo != null)
            {
                // Enum.GetValues returns the values ordered by their numeric value, not by the
                // table.
                Array sorted = Enum.GetValues(context.PropertyDescriptor.PropertyType);   // strongly typed enum 
                int count = sorted.Length;

                ArrayList items = new ArrayList(count);
                int[] ilist = new int[count];
                int count2 = _valueInfo.GetLength(0), i, j;
                for(i = 0; i < count; i++)
                {
                    object val = sorted.GetValue(i);
                    for(j = 0; j < count2; j++)
                    {
                        // Only the first table row matching a value counts; values absent from the
                        // table are skipped.
                        if(val.Equals(_valueInfo[j, 0]))
                        {
                            FlagsItem flagsItem = (FlagsItem)_valueInfo[j, 1];
                            if(flagsItem == 0 || flagsItem == FlagsItem.DropDownList)
                            {
                                ilist[items.Count] = j;
                                items.Add(val);
                            }
                            break;
                        }
                    }
                }

                // sort the items by order: ilist[n] holds the table row of items[n]
                object[] ordered = items.ToArray();
                // Sorts the values by their table row. For example, with enum values A=1, B=2, C=4
                // and table rows C then A, items is [A, C] and ilist starts [1, 0], which gives
                // [C, A]. Only the first ordered.Length entries of ilist take part; the rest stay
                // zero.
                Array.Sort(ilist, ordered, 0, ordered.Length);
                _standardValues = new StandardValuesCollection(ordered);
            }
            return _standardValues;
        }

        #endregion
    }
}
