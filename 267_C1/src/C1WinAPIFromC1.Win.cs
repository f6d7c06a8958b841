/// <summary>
/// Collects Windows interop helpers: a managed mirror of the Win32 TASKDIALOGCONFIG structure, and
/// a static helper class. The helper offers 16-bit word extraction from pointer-sized values, a
/// designer-serialization check, a blank-text test and exception throwers. The structure is a class
/// with sequential Unicode layout, so its fields are marshaled in declaration order and its strings
/// become wide-character pointers. Every ThrowIf helper except ThrowIfNotDefined skips the test and
/// always throws with a localized message, leaving the condition to its caller.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 4, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
internal class NativeTaskDialogConfig {
    /// <summary>
    /// Byte size of the marshaled structure, the native cbSize field. Callers fill it in, for
    /// example with Marshal.SizeOf of this type.
    /// </summary>
    internal uint Size;
    internal nint ParentHandle;
    internal nint InstanceHandle;
    internal Features Flags;
    internal Behaviors CommonButtons;
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)]
    internal string WindowTitle;
    internal TaskDialogIcon MainIcon;
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)]
    internal string MainInstruction;
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)]
    internal string Content;
    /// <summary>
    /// Number of entries the native side reads from ButtonArray, so it must match the unmanaged
    /// array that pointer refers to. RadioButtonCount pairs with RadioButtonArray in the same way.
    /// </summary>
    internal uint ButtonCount;
    internal nint ButtonArray;
    internal int DefaultButtonId;
    internal uint RadioButtonCount;
    internal nint RadioButtonArray;
    internal int DefaultRadioButtonId;
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)]
    internal string VerificationText;
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)]
    internal string ExpandedInformation;
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)]
    internal string ExpandedControlText;
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)]
    internal string CollapsedControlText;
    internal TaskDialogIcon FooterIcon;
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)]
    internal string FooterText;
    /// <summary>
    /// Marshaled as a function pointer. The delegate must stay referenced for as long as the dialog
    /// can call it, or the garbage collector may collect it.
    /// </summary>
    internal NativeCallback Callback;
    internal nint CallbackData;
    internal uint Width;
}

internal static class ValidationHelper
{
    /// <summary>
    /// Takes bits 16 to 31 and casts them to short, so the result is sign-extended: 0x0001FFFF
    /// gives 1, and 0xFFFE0000 gives -2.
    /// </summary>
    internal static int HighWord(System.IntPtr value)
    {
        return (short)(value.ToInt64() >> 16 & 65535L);
    }

    internal static int LowWord(System.IntPtr value)
    {
        // Returns the low 16 bits as a signed value: for 0x0001FFFF the low word 0xFFFF becomes
        // -1.
        return (short)(value.ToInt64() & 65535L);
    }

    /// <summary>
    /// Returns true at the first property that is not marked Hidden and whose ShouldSerializeValue
    /// reports true. It returns false when no property qualifies, including for a component with no
    /// properties.
    /// </summary>
    internal static bool HasSerializedValues(object component)
    {
        foreach (System.ComponentModel.PropertyDescriptor property in System.ComponentModel.TypeDescriptor.GetProperties(component))
        {
            if (property.SerializationVisibility != System.ComponentModel.DesignerSerializationVisibility.Hidden && property.ShouldSerializeValue(component))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Null, empty and all-whitespace text all count as blank: " \t" gives true, while " a" gives
    /// false.
    /// </summary>
    internal static bool IsBlank(string text)
    {
        if (text != null)
        {
            for (int index = 0; index < text.Length; index++)
            {
                if (!char.IsWhiteSpace(text[index]))
                {
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Enum.IsDefined accepts only declared values, so on a [Flags] enum a combination that has no
    /// named member of its own is rejected as well.
    /// </summary>
    internal static void ThrowIfNotDefined(object value, System.Type enumType)
    {
        if (!System.Enum.IsDefined(enumType, value))
        {
            throw new System.ComponentModel.InvalidEnumArgumentException("value", (int)value, enumType);
        }
    }

    internal static void ThrowIfDoesNotDeriveFrom(string typeName)
    {
        // Throws every time it is called; the caller decides whether the check has failed.
        throw new System.ArgumentException(string.Format(C1.Win.C1Win7Pack.Localization.Strings.ItemDoesNotDeriveFrom, typeName));
    }

    internal static void ThrowIfAlreadyAdded(string itemName)
    {
        throw new System.ApplicationException(string.Format(C1.Win.C1Win7Pack.Localization.Strings.ItemAlreadyAdded, itemName));
    }

    internal static void ThrowIfNullOrEmpty(string paramName)
    {
        throw new System.ArgumentException(C1.Win.C1Win7Pack.Localization.Strings.NullOrEmptyArgument, paramName);
    }

    internal static void ThrowIfFileMissing(string paramName, string fileName)
    {
        throw new System.ArgumentException(string.Format(C1.Win.C1Win7Pack.Localization.Strings.NoFileExists, fileName), paramName);
    }

    internal static void ThrowIfBelowMinimum(string propertyName, int value, int minimum)
    {
        // Passes value, propertyName and minimum as format arguments 0, 1 and 2 of the resource
        // text. The parameter name is fixed to "value", as in a property setter.
        throw new System.ArgumentException(string.Format(C1.Win.C1Win7Pack.Localization.Strings.MustBeGreaterOrEqual, value, propertyName, minimum), "value");
    }

    internal static void ThrowIfAboveMaximum(string propertyName, int value, int maximum)
    {
        throw new System.ArgumentException(string.Format(C1.Win.C1Win7Pack.Localization.Strings.MustBeLessOrEqual, value, propertyName, maximum), "value");
    }

    internal static void ThrowIfNotPositive(string propertyName)
    {
        throw new System.ArgumentException(string.Format(C1.Win.C1Win7Pack.Localization.Strings.MustBePositive, propertyName), "value");
    }
}
