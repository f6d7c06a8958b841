using System.Collections;

namespace C1.ZenraFen
{
    /// <summary>
    /// Record holding a keyed table of entries.
    /// </summary>
    internal class RecordTable: GraphicShape
    {
        #region Fields and Constructors
        /// <summary>
        /// Keys are ushort: LoadFrom and SaveTo cast every key to ushort and throw on any other
        /// type.
        /// </summary>
        private Hashtable entries = new Hashtable();
        private CompressionLevel format = CompressionLevel.Option0;
        private ExcelFunction kind = ExcelFunction.Code0;
        private Hashtable overflowEntries = new Hashtable();
        private byte[] data = null;

        /// <summary>
        /// Default constructor
        /// </summary>
        internal RecordTable():this(null){}

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parent"> the parent for this record </param>
        internal RecordTable(Worksheet parent) : base(parent){}
        #endregion // Fields and Constructors

        #region Internal Methods

        /// <summary>
        /// Gets whether the table holds no entries.
        /// </summary>
        /// <returns>true if there are no entries</returns>
        public override bool IsEmpty()
        {
            return entries.Count==0;
        }

        /// <summary>
        /// Get the Hashtable of entries
        /// </summary>
        /// <returns>The hashtable of key and entry pairs</returns>
        internal Hashtable GetEntries()
        {
            return entries;
        }

        /// <summary>
        /// Gets the record kind.
        /// </summary>
        internal override ExcelFunction GetKind()
        {
            return kind;
        }

        /// <summary>
        /// Gets the record format.
        /// </summary>
        internal override CompressionLevel GetFormat()
        {
            return format;
        }

        
        /// <summary>
        /// Gets whether the record kind is one of the special kinds.
        /// </summary>
        internal override bool HasSpecialKind()
        {
            switch (this.GetKind())
            {
                case ExcelFunction.Brisaren:
                case ExcelFunction.Code2:
                case ExcelFunction.SpecialCode:
                    return true;
                default:
                    break;
            }
            return false;
        }

        /// <summary>
        /// Get the raw data
        /// </summary>
        internal byte[] GetData()
        { 
            return data;
        }

        /// <summary>
        /// Set the raw data
        /// </summary>
        /// <param name="value">New data.</param>
        internal void SetData(byte[] value)
        {
            data = value;
        }

        /// <summary>
        /// Get the second Hashtable of entries
        /// </summary>
        /// <returns>The second hashtable</returns>
        internal Hashtable GetOverflowEntries()
        {
            return overflowEntries;
        }

        /// <summary>
        /// Sets a new value to the record kind.
        /// </summary>
        /// <param name="recordType">New record type.</param>
        internal void SetKind(ExcelFunction recordType)
        {
            kind = recordType;
        }

        /// <summary>
        /// Sets the record format.
        /// </summary>
        /// <param name = "sortingType">New format.</param>
        internal void SetFormat(CompressionLevel sortingType)
        {
            format = sortingType;
        }

        

        /// <summary>
        /// Copies members from the given array to instance members.
        /// </summary>
        /// <param name="srcArray">Source array.</param>
        protected internal override void LoadFrom(System.Collections.IDictionary srcArray)
        {
            entries.Clear();
            foreach (ushort key in srcArray.Keys)
            {
                // Duplicate keys in the source cannot occur in a dictionary, but Add would throw
                // if they did.
                entries.Add(key, srcArray[key]);
            }
        }

        /// <summary>
        /// Copies members from the instance to array.
        /// </summary>
        /// <param name="destArray">Destination array.</param>
        protected internal override void SaveTo(System.Collections.IDictionary destArray)
        {
            foreach (ushort key in entries.Keys)
            {
                // Add throws if destArray already holds one of these keys.
                destArray.Add(key, entries[key]);
            }
        }
        #endregion //Internal Methods

    }
}
