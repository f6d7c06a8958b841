/*
 * Exposes a C1NumericEdit to UI Automation, adding the RangeValue pattern to what the drop-down
 * base offers. Both SetValue overloads convert the incoming value to the editor's DataType before
 * assigning it, so the editor receives a value of its own numeric type. The range reported is the
 * whole double range with steps of 1, whatever limits the editor itself may apply.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.Accessibility;
using C1.Win.GaldaZo;
using C1.Win.GaldaZo.Localization;
using C1.Win.GaldaZo.UIAutomation;

internal class NumericEditProvider : UiaDropDownControl, IRangeValueProvider
{
  private C1NumericEdit editor;

  internal NumericEditProvider(C1NumericEdit editor)
    : base(editor)
  {
    this.editor = editor;
  }

  public override object GetPatternProvider(int patternId)
  {
    return patternId == RangeValuePatternIdentifiers.Pattern.Id ? (object) this : base.GetPatternProvider(patternId);
  }

  public override void SetValue(string value)
  {
    Type dataType = this.editor.DataType;
    // Strings are parsed with the Convert methods, which use the current culture. They throw
    // FormatException for text that is not a number and OverflowException when the number is out
    // of range, such as "300" for byte.
    if (dataType == typeof (byte))
      this.editor.Value = (object) Convert.ToByte(value);
    else if (dataType == typeof (decimal))
      this.editor.Value = (object) Convert.ToDecimal(value);
    else if (dataType == typeof (double))
      this.editor.Value = (object) Convert.ToDouble(value);
    else if (dataType == typeof (short))
      this.editor.Value = (object) Convert.ToInt16(value);
    else if (dataType == typeof (int))
      this.editor.Value = (object) Convert.ToInt32(value);
    else if (dataType == typeof (long))
      this.editor.Value = (object) Convert.ToInt64(value);
    else if (dataType == typeof (ushort))
      this.editor.Value = (object) Convert.ToUInt16(value);
    else if (dataType == typeof (uint))
      this.editor.Value = (object) Convert.ToUInt32(value);
    else if (dataType == typeof (ulong))
      this.editor.Value = (object) Convert.ToUInt64(value);
    else if (dataType == typeof (float))
      this.editor.Value = (object) Convert.ToSingle(value);
    // Any other type falls back to the raw string.
    else
      this.editor.Value = value;
  }

  public void SetValue(double value)
  {
    Type dataType = this.editor.DataType;
    // Integer conversions from double round to the nearest whole number with ties to even, so 2.5
    // stores 2 and 3.5 stores 4 for int. Out-of-range values such as 300.0 for byte throw
    // OverflowException.
    if (dataType == typeof (byte))
      this.editor.Value = (object) Convert.ToByte(value);
    else if (dataType == typeof (decimal))
      this.editor.Value = (object) Convert.ToDecimal(value);
    else if (dataType == typeof (double))
      this.editor.Value = (object) value;
    else if (dataType == typeof (short))
      this.editor.Value = (object) Convert.ToInt16(value);
    else if (dataType == typeof (int))
      this.editor.Value = (object) Convert.ToInt32(value);
    else if (dataType == typeof (long))
      this.editor.Value = (object) Convert.ToInt64(value);
    else if (dataType == typeof (ushort))
      this.editor.Value = (object) Convert.ToUInt16(value);
    else if (dataType == typeof (uint))
      this.editor.Value = (object) Convert.ToUInt32(value);
    else if (dataType == typeof (ulong))
      this.editor.Value = (object) Convert.ToUInt64(value);
    else if (dataType == typeof (float))
      this.editor.Value = (object) Convert.ToSingle(value);
    // Any other type gets the value's string form. For example, 2.5
    // becomes "2.5".
    else
      this.editor.Value = (object) value.ToString();
  }

  public double LargeChange => 1.0;

  public double Maximum => double.MaxValue;

  public double Minimum => double.MinValue;

  public double SmallChange => 1.0;

  double IRangeValueProvider.Value => Convert.ToDouble(this.editor.Value);
}
