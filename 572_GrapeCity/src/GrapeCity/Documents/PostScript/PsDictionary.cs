/*
 * Wraps a .NET Dictionary as the PostScript dictionary object, mapping PsObject keys to PsToken
 * values; PsOpDictEnd creates it with the pair count as capacity and fills it through Dict.
 */
using System.Collections.Generic;

#nullable enable

namespace GrapeCity.Documents.PostScript
{
    internal class PsDictionary : PsObject
    {
        private readonly Dictionary<PsObject, PsToken> _dict;

        public PsDictionary()
            : base(PsObjectType.Dictionary)
        {
            _dict = new Dictionary<PsObject, PsToken>();
        }

        public PsDictionary(int capacity)
            : base(PsObjectType.Dictionary)
        {
            _dict = new Dictionary<PsObject, PsToken>(capacity);
        }

        /// <summary>
        /// Returns the inner dictionary itself, so callers add and remove entries on it directly.
        /// </summary>
        public Dictionary<PsObject, PsToken> Dict
        {
            get { return _dict; }
        }

        public override bool Equals(PsObject? other)
        {
            // Uses == on the two objects, so equality does not depend on the entries.
            return this == other;
        }

        /// <summary>
        /// Builds &lt;&lt; then " key value" for each entry, then " &gt;&gt;"; an empty dictionary
        /// gives "&lt;&lt; &gt;&gt;".
        /// </summary>
        public override string ToString()
        {
            var sb = new System.Text.StringBuilder();
            sb.Append("<<");
            foreach (var kv in _dict)
            {
                sb.Append(' ');
                sb.Append(kv.Key.ToString());
                sb.Append(' ');
                sb.Append(kv.Value.ToString());
            }
            sb.Append(" >>");
            return sb.ToString();
        }
    }
}
