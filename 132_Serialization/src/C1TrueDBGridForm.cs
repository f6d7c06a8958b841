/*
 * Declares four empty marker attributes, each usable at most once on a property or field; they
 * hold no data, so only their presence on a member can be detected through reflection.
 */
using System;
using System.ComponentModel;

/// <summary>
/// Internal, so it cannot be applied outside this assembly, and sealed, so it cannot be subclassed;
/// EditorBrowsable Never hides it from editor completion.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
internal sealed class EditorHiddenAttribute : Attribute
{
    /// <summary>
    /// The parameterless constructor is hidden from editor completion as well.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public EditorHiddenAttribute() { }
}

[EditorBrowsable(EditorBrowsableState.Never)]
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
internal sealed class EditorHiddenValueAttribute : Attribute
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public EditorHiddenValueAttribute() { }
}

[EditorBrowsable(EditorBrowsableState.Never)]
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
internal sealed class EditorHiddenStateAttribute : Attribute
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public EditorHiddenStateAttribute() { }
}

[EditorBrowsable(EditorBrowsableState.Never)]
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
internal sealed class EditorHiddenFlagAttribute : Attribute
{
    /// <summary>
    /// Same shape as the three attributes above; only the type name tells them apart.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public EditorHiddenFlagAttribute() { }
}
