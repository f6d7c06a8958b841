namespace C1.DataEngine
{
    using static C1.DataEngine.Metadata;
    using SmartAssembly.Attributes;
    using System;
    using System.Text.RegularExpressions;

#if REPEATED_MEMBER
    [System.Reflection.Obfuscation(ApplyToMembers = true, Exclude = true), DoNotObfuscateType]
#endif
    internal partial class Replace : UnaryOperation
    {
        static Replace()
        {
            // The greedy groups match the last ", newValueParam" in the text, so a new value that
            // itself contains that marker is split wrongly on reload. The optional first group
            // skips base settings written before the two values.
            regex = new Regex("(.*,\\s)?oldValueParam:\\s\"(.*)\",\\snewValueParam:\\s\"(.*)\"$");
        }

#if REPEATED_MEMBER
        public override string GetProperties()
        {
            string prefix = base.GetProperties();
            if (!string.IsNullOrEmpty(prefix))
            {
                prefix = prefix + ", ";
            }
            else
            {
                prefix = "";
            }
            // Values are written without escaping, so a quote inside oldValue or newValue becomes
            // part of the text that Deserialize must read back.
            return string.Format("{0}oldValueParam: \"{1}\", newValueParam: \"{2}\"", prefix, this._oldValue, this._newValue);
        }
#endif

#if REPEATED_MEMBER
        public Replace(ColumnImpl column, string resultColumn, string oldValue, string newValue) : base(column, resultColumn)
        {
            this.Initialize(oldValue, newValue);
        }
#endif

#if REPEATED_MEMBER
        public Replace(string oldValue, string newValue)
        {
            this.Initialize(oldValue, newValue);
        }
#endif

        /// <summary>
        /// Returns null when the text does not match, so callers must handle a missing operation.
        /// </summary>
#if REPEATED_MEMBER
        public static IOperation Deserialize(ColumnInfo info)
        {
            Match match = regex.Match(info.OperationProperties);
            Replace replace = null;
            if (((match.Success && (match.Groups.Count == 4)) && match.Groups[2].Success) && match.Groups[3].Success)
            {
                replace = new Replace(info.Meta.FindByFullname(info.OperationColumns[0]), info.FullName, match.Groups[2].Value, match.Groups[3].Value);
            }
            return replace;
        }
#endif

#if REPEATED_MEMBER
        private void Initialize(string oldValue, string newValue)
        {
            // The name joins both values with an underscore, so "a_" + "b" and "a" + "_b" give the
            // same name.
            this._name = "Replace" + oldValue + "_" + newValue;
            this._newValue = newValue;
            this._oldValue = oldValue;
        }
#endif

 
#if REPEATED_MEMBER
        internal override unsafe void Op(long* values, long* res, long count)
        {
            if (this._allowNull)
            {
                long sourceNull = this._columns[0].NullValue.longValue;
                long resultNull = this._resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    // A null source cell maps straight to the result column's null marker and is
                    // never read or replaced.
                    if (sourceNull == values[i])
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        long index = values[i];
                        string text;
                        text = this._columns[0].Source.Read(index, out text);
                        text = text.Replace(this._oldValue, this._newValue);
                        // Each replaced string is appended at the current end of the result
                        // source, so row order decides storage order and repeated values are
                        // stored again.
                        long written = this._resultColumn.Source.Write(this._resultColumn.Source.Count, text);
                        res[i] = written;
                    }
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    long index = values[j];
                    string text;
                    text = this._columns[0].Source.Read(index, out text);
                    text = text.Replace(this._oldValue, this._newValue);
                    long written = this._resultColumn.Source.Write(this._resultColumn.Source.Count, text);
                    res[j] = written;
                }
            }
        }
#endif

 
    }
}
