namespace C1.Win.C1Win7Pack
{
    using System;
    using System.ComponentModel;
    using System.Reflection;

    /// <summary>
    /// Helper methods for word extraction, serialization checks and argument validation.
    /// </summary>
    internal static class ArgumentHelpers
    {
        // Extracts the high-order word from a pointer-sized value.
        internal static int HighWord(IntPtr value)
        {
            // The cast to short sign-extends the 16 bits, so 0xFFFF yields -1 rather than 65535.
            // Negative screen coordinates packed in a message survive this way. Bits above 31 are
            // dropped.
            return (short)((value.ToInt64() >> 16) & 0xffff);
        }

        // Extracts the low-order word from a pointer-sized value.
        internal static int LowWord(IntPtr value)
        {
            // Same sign extension as HighWord: 0x0001FFFE gives -2 here, and the high half is
            // ignored.
            return (short)(value.ToInt64() & 0xffff);
        }

        /// <summary>
        /// Determines if any non-hidden property of the instance should be serialized.
        /// </summary>
        internal static bool ShouldSerializeAny(object instance)
        {
            foreach (PropertyDescriptor each in TypeDescriptor.GetProperties(instance))
            {
                // Hidden properties are skipped even when they hold non-default values, so only
                // properties the designer would write count. The method stops at the first match.
                if ((each.SerializationVisibility != DesignerSerializationVisibility.Hidden) && each.ShouldSerializeValue(instance))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Determines whether the specified string is null or consists only of white-space characters.
        /// </summary>
        internal static bool IsBlank(string value)
        {
            // A null string counts as blank, and so does an empty one, because the loop never
            // runs.
            if (value != null)
            {
                for (int index = 0; index < value.Length; index++)
                {
                    if (!char.IsWhiteSpace(value[index]))
                        return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Throws an InvalidEnumArgumentException if the specified enum value is not defined.
        /// </summary>
        internal static void ValidateEnum(object value, Type enumType)
        {
            // The cast to int throws InvalidCastException if value is not a boxed int, for example
            // an enum with a long or byte underlying type. That happens before the intended
            // exception is raised.
            if (!Enum.IsDefined(enumType, value))
                throw new InvalidEnumArgumentException("value", (int)value, enumType);
        }

        /// <summary>
        /// Throws an ArgumentException with a given message.
        /// </summary>
        internal static void ThrowDoesNotDeriveFrom(string typeName)
        {
            // The type name is formatted into the message, and no parameter name is attached to
            // the exception.
            throw new ArgumentException(string.Format(Localization.Strings.Misc.ItemDoesNotDeriveFrom, typeName));
        }

        /// <summary>
        /// Throws an ApplicationException with a given message.
        /// </summary>
        internal static void ThrowAlreadyAdded(string itemName)
        {
            // This raises ApplicationException, not an ArgumentException, so callers that catch
            // only argument errors will not catch it.
            throw new ApplicationException(string.Format(Localization.Strings.Misc.ItemAlreadyAdded, itemName));
        }

        /// <summary>
        /// Throws an ArgumentException with a given message.
        /// </summary>
        internal static void ThrowNullOrEmpty(string paramName)
        {
            throw new ArgumentException(Localization.Strings.Misc.NullOrEmptyArgument, paramName);
        }

        /// <summary>
        /// Throws an ArgumentException with a given message.
        /// </summary>
        internal static void ThrowNoFileExists(string paramName, string fileName)
        {
            throw new ArgumentException(string.Format(Localization.Strings.Misc.NoFileExists, fileName), paramName);
        }

        /// <summary>
        /// Throws an ArgumentException for the specified value and range.
        /// </summary>
        /// <param name="paramName">Name of the parameter.</param>
        /// <param name="actualValue">The actual value.</param>
        /// <param name="minValue">The minimum value.</param>
        internal static void ThrowMustBeGreaterOrEqual(string paramName, int actualValue, int minValue)
        {
            // The parameter name passed to ArgumentException is always "value", not paramName,
            // which only appears inside the formatted message. Format arguments are ordered actual
            // value, name, limit, and the localized string must use that order.
            throw new ArgumentException(string.Format(Localization.Strings.Misc.MustBeGreaterOrEqual, actualValue, paramName, minValue), "value");
        }

        /// <summary>
        /// Throws an ArgumentException for the specified value and range.
        /// </summary>
        /// <param name="paramName">Name of the parameter.</param>
        /// <param name="actualValue">The actual value.</param>
        /// <param name="maxValue">The maximum value.</param>
        internal static void ThrowMustBeLessOrEqual(string paramName, int actualValue, int maxValue)
        {
            throw new ArgumentException(string.Format(Localization.Strings.Misc.MustBeLessOrEqual, actualValue, paramName, maxValue), "value");
        }

        /// <summary>
        /// Throws an ArgumentException for the specified value.
        /// </summary>
        /// <param name="paramName">Name of the param.</param>
        internal static void ThrowMustBePositive(string paramName)
        {
            throw new ArgumentException(string.Format(Localization.Strings.Misc.MustBePositive, paramName), "value");
        }
    }
}
