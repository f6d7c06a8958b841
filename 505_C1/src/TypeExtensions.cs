using System;

internal static class TypeExtensions
{
    /// <summary>
    /// Gets the underlying type of a nullable type, or the type itself otherwise.
    /// </summary>
    public static Type GetNonNullableType(this Type type)
    {
        // For example, int? gives int, while int and string come back unchanged.
        var underlyingType = Nullable.GetUnderlyingType(type);
        if (underlyingType != null)
            return underlyingType;
        return type;
    }
}
