/*
 * Decides whether one column value passes a filter made of a single operator and parameter. Apply
 * lets every value through while the condition is inactive, sends ordering operators through
 * CompareTo and text operators through GetString with case-insensitive ordinal matching. CompareTo
 * tries a string comparison first, then converts mismatched numeric types to decimal, then uses
 * IComparable and null ordering, and finally treats the values as equal. Clear resets both
 * properties, which makes the condition inactive again.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace C1.WPF.FlexGrid
{
    /// <summary>
    /// Encapsulates conditional filter information.
    /// </summary>
    public class Condition
    {
        /// <summary>
        /// Internal, so instances can only be created from inside this assembly.
        /// </summary>
        internal Condition()
        {
        }

        private const StringComparison STR_CMP = StringComparison.OrdinalIgnoreCase;

        /// <summary>
        /// Gets or sets operator coparing a column value with a value from the Parameter property.
        /// </summary>
        public ConditionOperator Operator { get; set; }

        /// <summary>
        /// Gets or sets the second operand for Operator.
        /// </summary>
        public object Parameter { get; set; }

        /// <summary>
        /// Gets a value indicating whether this filter is active.
        /// </summary>
        public bool IsActive
        {
            get
            {
                // Both parts must be set, so Equals with a null Parameter is inactive and Apply
                // accepts every value rather than matching nulls.
                return this.Parameter != null && this.Operator != ConditionOperator.None;
            }
        }

        /// <summary>
        /// Removes value filter.
        /// </summary>
        public void Clear()
        {
            this.Operator = ConditionOperator.None;
            this.Parameter = null;
        }

        /// <summary>
        /// Returns a Boolean value indicating whether an item fits the filter.
        /// </summary>
        /// <param name="value">Value of an item column specified by the Path property.</param>
        /// <returns>True, if an item fits filter.</returns>
        public bool Apply(object value)
        {
            // Besides passing everything, this guard keeps Parameter non-null, so the text cases
            // below can call Parameter.ToString() directly.
            if (!this.IsActive)
            {
                return true;
            }

            switch (this.Operator)
            {
                case ConditionOperator.None:
                    return true;
                
                case ConditionOperator.Equals:
                    return CompareTo(value, this.Parameter) == 0;
                
                case ConditionOperator.DoesNotEqual:
                    return CompareTo(value, this.Parameter) != 0;
                
                case ConditionOperator.IsGreaterThan:
                    return CompareTo(value, this.Parameter) > 0;
                
                case ConditionOperator.IsLessThan:
                    return CompareTo(value, this.Parameter) < 0;

                case ConditionOperator.IsGreaterThanOrEqualTo:
                    return CompareTo(value, this.Parameter) >= 0;

                case ConditionOperator.IsLessThanOrEqualTo:
                    return CompareTo(value, this.Parameter) <= 0;

                case ConditionOperator.Contains:
                    // With an empty Parameter string, IndexOf returns 0, so Contains accepts every
                    // value, including null ones.
                    return this.GetString(value).IndexOf(this.Parameter.ToString(), StringComparison.OrdinalIgnoreCase) > -1;

                case ConditionOperator.DoesNotContain:
                    return this.GetString(value).IndexOf(this.Parameter.ToString(), StringComparison.OrdinalIgnoreCase) < 0;

                case ConditionOperator.BeginsWith:
                    return this.GetString(value).StartsWith(this.Parameter.ToString(), StringComparison.OrdinalIgnoreCase);

                case ConditionOperator.EndsWith:
                    return this.GetString(value).EndsWith(this.Parameter.ToString(), StringComparison.OrdinalIgnoreCase);

                default:
                    return true;
            }
        }

        #region ** private

        private string GetString(object value)
        {
            // Values that NullValue.IsNull reports as null become an empty string, so text
            // operators never call ToString on them.
            return NullValue.IsNull(value) ? string.Empty : value.ToString();
        }

        private static int CompareTo(object v1, object v2)
        {
            // A string value is compared as text against the parameter's text, so "10" versus the
            // number 9 compares "10" with "9" and gives a negative result.
            string s1 = v1 as string;
            if (s1 != null && v2 != null)
            {
                return string.Compare(s1, v2.ToString(), StringComparison.OrdinalIgnoreCase);
            }

            // For example, an int 5 against a double 5.0 becomes decimal 5 against decimal 5 and
            // compares as 0, whereas same-typed values skip this step.
            if (v1 != null && v2 != null && IsNumeric(v1.GetType()) && v1.GetType() != v2.GetType())
            {
                if (Object.Equals(v2, string.Empty))
                {
                    v1 = v1.ToString();
                }
                else
                {
                    // A failed conversion is swallowed, and v1 may already be decimal when v2's
                    // conversion throws.
                    try
                    {
                        v1 = Convert.ChangeType(v1, typeof(decimal), CultureInfo.CurrentUICulture);
                        v2 = Convert.ChangeType(v2, typeof(decimal), CultureInfo.CurrentUICulture);
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            var ic = v1 as IComparable;
            if (ic != null)
            {
                try
                {
                    // A type mismatch that makes CompareTo throw is swallowed, and the null and
                    // fallback checks below decide instead.
                    return ic.CompareTo(v2);
                }
                catch(Exception)
                { }
            }

            // Null sorts before any non-null value.
            if (v1 == null && v2 != null)
            {
                return -1;
            }

            if (v1 != null && v2 == null)
            {
                return 1;
            }

            if (v1 != null && v1.IsLightSwitchEntity())
            {
                return string.Compare(v1.ToString(), v2.ToString(), StringComparison.OrdinalIgnoreCase);
            }

            // Non-null values with no usable comparison count as equal, so Equals accepts them and
            // DoesNotEqual rejects them.
            return 0;
        }

        private static bool IsNumeric(Type type)
        {
            return IsNumericIntegral(type) || IsNumericFractional(type);
        }

        private static bool IsNumericIntegral(Type type)
        {
            TypeCode typeCode = Type.GetTypeCode(type);
            // This covers SByte through UInt64. Enums are excluded because GetTypeCode reports
            // their underlying integer type.
            return (typeCode > TypeCode.Char && typeCode <= TypeCode.UInt64) && !type.IsEnum;
        }


        private static bool IsNumericFractional(Type type)
        {
            TypeCode typeCode = Type.GetTypeCode(type);
            // This covers Single, Double and Decimal.
            return (typeCode >= TypeCode.Single && typeCode <= TypeCode.Decimal) && !type.IsEnum;
        }
        #endregion
    }
}
