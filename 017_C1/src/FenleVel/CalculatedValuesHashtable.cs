namespace C1.FenleVel
{
  using System.Collections;
  using System.ComponentModel;

  /// <summary>
  /// Specialized Hashtable aimed at keeping calculatin results. Contains special information about 
  /// data dependent caltulations.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class CalculatedValuesHashtable : PropsHashtable<object>
  {
    BitVector128 _dataDependentFlags;

    /// <summary>
    /// Called after content was changed and removes all the calculations that does not
    /// depend on report contents.
    /// </summary>
    public void ClearDataIndependentValues()
    {
      // Walks backwards because DeletePropValue removes entries, so indices below the current one
      // stay valid while the key list shrinks.
      for (int i = Count-1; i >=0; i--)
      {
        // Each removal goes through the overridden DeletePropValue, so the flag for that key is
        // cleared as well.
        if (!IsDataDependent(Keys[i]))
          DeletePropValue(Keys[i]);
      }
    }

    /// <summary>
    /// Overriden to keep the data dependent flags up-to-date.
    /// </summary>
    /// <param name="propKey"></param>
    public override void DeletePropValue(int propKey)
    {
      base.DeletePropValue(propKey);
      // The flag is cleared so a later value stored under the same key without the flag overload
      // is not taken as data dependent.
      _dataDependentFlags.SetBit(propKey, false);
    }

    /// <summary>
    /// Sets the property value and whether the result is data dependent (depends on report contents).
    /// </summary>
    /// <param name="propKey"></param>
    /// <param name="value"></param>
    /// <param name="dataDependent"></param>
    public void SetPropValue(int propKey, object value, bool dataDependent )
    {
      // The flag is set before the value is stored, so a value that replaces a data dependent one
      // can also clear its flag.
      _dataDependentFlags.SetBit(propKey, dataDependent);
      SetPropValue(propKey, value);
    }

    /// <summary>
    /// Checks whether the value specified by given key is result of data dependent calculation.
    /// </summary>
    /// <param name="propKey"></param>
    /// <returns></returns>
    public bool IsDataDependent(int propKey)
    {
      return _dataDependentFlags.IsBitSet(propKey);
    }

    /// <summary>
    /// Exposes the whole flag set as one decimal, so it can be saved and restored alongside the
    /// values.
    /// </summary>
    internal decimal GetDataDependentFlags()
    {
      return _dataDependentFlags.GetValue();
    }

    internal void SetDataDependentFlags(decimal value)
    {
      _dataDependentFlags.SetValue(value);
    }
  }
}
