    using System;
    using System.Runtime.InteropServices;
    using System.ComponentModel;
    using C1.Data.SchemaObjects;
    
namespace C1.Data
{
    /// <summary>
    /// Represents information for fetching a segment.
    /// This object is passed as a parameter of the asynchronous event handlers 
    /// that are related to the virtual fetching mechanism.
    /// </summary>
    [ComVisible(false), EditorBrowsable(EditorBrowsableState.Never), Serializable]
    public class VirtualFetchInfo
    {
        /// <summary>
        /// Holds one segment request: where to read, how many rows, from which key, and in what
        /// order.
        /// </summary>
        string _tableViewName = "";
        int _segmentSize;
        KeyValue _keyValue;
        /// <summary>
        /// Bof and Eof here are separate from KeyValue.Bof and KeyValue.Eof, and the constructor
        /// never sets them.
        /// </summary>
        bool _Bof = false;
        bool _Eof = false;
        string _sort = "";

        /// <summary>
        /// Initializes a new instance of the VirtualFetchInfo class.
        /// </summary>
        /// <param name="tableViewName"> Table/view name. </param>
        /// <param name="segmentSize"> Segment size. </param>
        /// <param name="keyValue"> Key value. </param>
        /// <param name="sort"> Sorting information. </param>
        public VirtualFetchInfo(string tableViewName, int segmentSize, KeyValue keyValue, string sort)
        {
            _tableViewName = tableViewName;
            _segmentSize = segmentSize;
            _keyValue = keyValue;
            _sort = sort;
        }

        /// <summary>
        /// Gets or sets the table/view name.
        /// </summary>
        public string TableViewName
        {
            get { return _tableViewName; }
            set { _tableViewName = value; }
        }

        /// <summary>
        /// Gets or sets the segment size.
        /// </summary>
        public int SegmentSize
        {
            get { return _segmentSize; }
            set { _segmentSize = value; }
        }

        /// <summary>
        /// Gets or sets the key value.
        /// </summary>
        public KeyValue KeyValue
        {
            get { return _keyValue; }
            set { _keyValue = value; }
        }

        /// <summary>
        /// Gets or sets whether this row value represents Bof (Begin Of the File) or not.
        /// </summary>
        public bool Bof
        {
            get { return _Bof; }
            set { _Bof = value; }
        }

        /// <summary>
        /// Gets or sets whether this row value represents Eof (End Of the File) or not.
        /// </summary>
        public bool Eof
        {
            get { return _Eof; }
            set { _Eof = value; }
        }

        /// <summary>
        /// Gets or sets sorting information.
        /// </summary>
        public string Sort
        {
            get { return this._sort; }
            set { this._sort = value; }
        }
    }
}
