/*
 * Defines an attribute that carries one string, set by constructor and writable only within the
 * assembly.
 */
using System;

#nullable disable
namespace C1.Win.CalviNix
{
  internal class ValueAttribute : Attribute
  {
    private string valueText;

    /// <summary>
    /// Leaves Value null.
    /// </summary>
    internal ValueAttribute()
    {
    }

    internal ValueAttribute(string value) => this.Value = value;

    public string Value
    {
      get => this.valueText;
      internal set => this.valueText = value;
    }
  }
}
