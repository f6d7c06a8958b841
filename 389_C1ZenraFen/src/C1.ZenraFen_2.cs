namespace C1.ZenraFen
{
    using System.Collections.ObjectModel;

    /// <summary>
    /// Represents a collection of XLDataValidation objects.
    /// </summary>
    public class XLDataValidationCollection : Collection<XLDataValidation>
    {
        #region Fields

        /// <summary>
        /// The number of data validation entries in this collection.
        /// </summary>
        private int _count;
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="XLDataValidationCollection"/> class.
        /// </summary>
        /// <param name="sheet">The worksheet instance.</param>
        internal XLDataValidationCollection(XLSheet sheet)
            : base()
        {
            // -1 stands for an object identifier that has not been read from a DVAL record.
            ObjectId = -1;
            Sheet = sheet;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Clone the XLDataValidationCollection with the indicated sheet instance.
        /// </summary>
        /// <param name="sheet">The worksheet instance.</param>
        /// <returns>The clone instance.</returns>
        internal XLDataValidationCollection Clone(XLSheet sheet)
        {
            XLDataValidationCollection cp = new XLDataValidationCollection(sheet);
            foreach (XLDataValidation dv in this)
            {
                // Each item is cloned shallowly, so the clones still share their range collections
                // and formulas with the originals.
                cp.Add(dv.Clone());
            }

            return cp;
        }
        #endregion

        #region Internal Implementation

        /// <summary>
        /// Loads a data validation collection.
        /// </summary>
        /// <param name="br">The BiffReader instance.</param>
        internal void Load(BiffReader br)
        {
            // One call handles a single record: DVAL fills in the collection header and each DV
            // record adds one entry; other codes are ignored.
            switch (br.Code)
            {
                case BiffCode.DVAL:
                    // The first 10 bytes of DVAL are skipped here, and Save writes the prompt
                    // flags and window coordinates in their place.
                    br.ReadBytes(10);
                    ObjectId = br.ReadInt32();
                    // The count read here is only stored; entries are added by the DV records that
                    // follow.
                    _count = br.ReadInt32();
                    return;
                case BiffCode.DV:
                    {
                        XLDataValidation dv = new XLDataValidation(Sheet.Book);
                        dv.Load(br);
                        Add(dv);
                        return;
                    }
            }
        }

        /// <summary>
        /// Saves a data validation collection.
        /// </summary>
        /// <param name="bw">A BiffWriter instance.</param>
        internal void Save(BiffWriter bw)
        {
            // An empty collection writes nothing, not even the DVAL header.
            if (Count <= 0)
            {
                return;
            }

            bw.Open(BiffCode.DVAL);
            bw.Write((byte)(DisablePrompts ? 1 : 0));
            bw.Write((byte)0);
            bw.Write(XWindow);
            bw.Write(YWindow);

            bw.Write(ObjectId);
            // The count written is the real number of entries, not the count read from the file,
            // so it always matches the DV records written after it.
            bw.Write(Count);
            bw.Close();
            for (int i = 0; i < Count; i++)
            {
                this[i].Save(bw);
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets the worksheet instance.
        /// </summary>
        public XLSheet Sheet { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether to disable the prompt of this collection.
        /// </summary>
        public bool DisablePrompts { get; set; }

        /// <summary>
        /// Gets and sets the floating prompt X coordinate.
        /// </summary>
        public int XWindow { get; set; }

        /// <summary>
        /// Gets and sets the floating prompt Y coordinate.
        /// </summary>
        public int YWindow { get; set; }

        /// <summary>
        /// The last object identifier.
        /// </summary>
        public int ObjectId { get; set; }
        #endregion
    }
}
