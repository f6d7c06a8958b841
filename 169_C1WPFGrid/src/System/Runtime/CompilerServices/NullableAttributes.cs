using System;

namespace System.Runtime.CompilerServices
{
  /// <summary>
  /// Indicates that compiler support for a particular feature is required for the location where this attribute is applied.
  /// </summary>
  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.GenericParameter,
      AllowMultiple = false,
      Inherited = false)]
  internal sealed class NullableAttribute : Attribute
  {
    /// <summary>
    /// Creates new instance of NullableAttribute
    /// </summary>
    /// <param name="flag">defined value</param>
    public NullableAttribute(byte flag)
    {
      // A single flag is stored as a one-element array, so readers always see NullableFlags as an
      // array.
      NullableFlags = new byte[] { flag };
    }
    /// <summary>
    /// Creates new instance of NullableAttribute
    /// </summary>
    /// <param name="flags">defined flags</param>
    public NullableAttribute(byte[] flags)
    {
      // The array is stored as passed, without a copy; a null argument leaves NullableFlags null.
      NullableFlags = flags;
    }
    /// <summary>
    /// Get flag for property etc.
    /// </summary>
    public readonly byte[] NullableFlags;
  }

  /// <summary>
  /// Specifies the default nullable annotation context for code that is not otherwise annotated.
  /// </summary>
  /// <remarks>
  /// This attribute is optional and meant to help with upgrade scenarios when the language feature is introduced to existing codebases.
  /// </remarks>
  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Method | AttributeTargets.Interface | AttributeTargets.Delegate,
      AllowMultiple = false,
      Inherited = false)]
  internal sealed class NullableContextAttribute : Attribute
  {
    /// <summary>
    /// Creates new instance of NullableContextAttribute
    /// </summary>
    /// <param name="flag">defined value</param>
    public NullableContextAttribute(byte flag)
    {
      // A single byte applies to every member in the annotated scope that has no NullableAttribute
      // of its own.
      Flag = flag;
    }
    /// <summary>
    /// Get flag for code block etc.
    /// </summary>
    public readonly byte Flag;
  }
}
