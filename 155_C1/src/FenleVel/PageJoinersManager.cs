// What 019's CalculatedValuesHashtable (PreviewPrintDocument.cs: a style's calculated values) keeps beside its values:
// which property keys hold a value that depends on the data (ClearDataIndependentValues keeps those), and
// the tolerance of the calculation; written in the binary form. A struct: the table's field is never assigned, so
// its default (no data-dependent keys, tolerance 0) is the state a new table starts from. Written from those
// callers.
using System.Collections.Generic;
using C1.FenleVel.NativeSerialization;

namespace C1.FenleVel
{
    internal struct PageJoinersManager : IC1NativeSerializable
    {
        private const int FieldDataDependentKeys = 1;
        private const int FieldTolerance = 2;

        private List<int> _dataDependentKeys;
        private decimal _tolerance;

        /// <summary>Whether there is anything to write: a data-dependent key or a tolerance.</summary>
        internal bool ShouldSerialize()
        {
            return (_dataDependentKeys != null && _dataDependentKeys.Count > 0) || _tolerance != 0m;
        }

        internal void SetDataDependent(int propKey, bool dataDependent)
        {
            if (dataDependent)
            {
                if (_dataDependentKeys == null)
                    _dataDependentKeys = new List<int>();
                if (!_dataDependentKeys.Contains(propKey))
                    _dataDependentKeys.Add(propKey);
            }
            else if (_dataDependentKeys != null)
                _dataDependentKeys.Remove(propKey);
        }

        internal bool IsDataDependent(int propKey)
        {
            return _dataDependentKeys != null && _dataDependentKeys.Contains(propKey);
        }

        internal decimal GetTolerance()
        {
            return _tolerance;
        }

        internal void SetTolerance(decimal tolerance)
        {
            _tolerance = tolerance;
        }

        public void Serialize(NativeWriter writer)
        {
            if (_dataDependentKeys != null && _dataDependentKeys.Count > 0)
                writer.WriteInt32ArrayField(FieldDataDependentKeys, _dataDependentKeys.ToArray());
            if (_tolerance != 0m)
                writer.WriteDecimalField(FieldTolerance, _tolerance);
        }

        public void Deserialize(NativeReader reader)
        {
            _dataDependentKeys = null;
            _tolerance = 0m;
            while (reader.NextProp())
            {
                switch (reader.PropId)
                {
                    case FieldDataDependentKeys:
                        _dataDependentKeys = new List<int>(reader.ReadInt32Array());
                        break;
                    case FieldTolerance:
                        _tolerance = reader.ReadDecimal();
                        break;
                }
            }
        }
    }
}
