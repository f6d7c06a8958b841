using C1.FenleVel.Design;
using System.Collections;
using System.ComponentModel;

namespace C1.FenleVel
{
    /// <summary>
    /// Hashtable for storing calculated property values.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class CalculatedValuesHashtable : PropsHashtable
    {
        /// <summary>
        /// One flag per property key, recording whether that key's stored value depends on data
        /// sources. Keys are assumed to fit the 128 bits.
        /// </summary>
        BitVector128 _dataDependentFlags;

        public void ClearDataIndependentValues()
        {
            // We cannot enumerate and remove items at the same time.
            for (int i = this.Count - 1; i >= 0; i--)
            {
                if (!IsDataDependent(this.Keys[i]))
                    DeletePropValue(this.Keys[i]);
            }
        }

        /// <summary>
        /// The flag is cleared together with the value, so a key that is later set again without
        /// the data-dependent overload does not inherit a stale flag.
        /// </summary>
        public override void DeletePropValue(int propKey)
        {
            base.DeletePropValue(propKey);
            _dataDependentFlags.SetBit(propKey, false);
        }


        /// <summary>
        /// The flag is set before the value is stored.
        /// </summary>
        public void SetPropValue(int propKey, object value, bool dataDependent)
        {
            _dataDependentFlags.SetBit(propKey, dataDependent);
            SetPropValue(propKey, value);
        }

        /// <summary>
        /// Indicates whether calculated Value depends on data sources.
        /// </summary>
        /// <param name="propKey">Property key.</param>
        /// <returns>True if the value depends on data sources.</returns>
        public bool IsDataDependent(int propKey)
        {
            return _dataDependentFlags.IsBitSet(propKey);
        }

        /// <summary>
        /// All 128 flags are packed into one decimal so they can be stored and restored as a single
        /// value.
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
