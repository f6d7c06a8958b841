using System.Collections.Generic;

namespace C1.Xaml.Excel
{
    /// <summary>
    /// An autoshape in BIFF12 file format represented by a simple
    /// set of properties. Can be represented as a flat file.
    /// </summary>
    public class XLOpaqueShape : XLShape
    {
        /// <summary>
        /// Raw drawing property IDs and their values, kept as read so they can be written back
        /// unchanged.
        /// </summary>
        private Dictionary<ushort, int> _properties;
        private ShapeType _type;
        private Dictionary<ObjectSubType, byte[]> _subTypes;
        private byte[] _data;

        internal XLOpaqueShape()
            : this(null)
        {
        }

        /// <summary>
        /// The type starts as None until the reader calls SetShapeType.
        /// </summary>
        internal XLOpaqueShape(XLSheet sheet)
            : base(sheet)
        {
            _properties = new Dictionary<ushort, int>();
            _subTypes = new Dictionary<ObjectSubType, byte[]>();
            _type = C1.Xaml.Excel.ShapeType.None;
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="XLOpaqueShape"/> is empty.
        /// </summary>
        /// <value>
        /// <c>true</c> if empty; otherwise, <c>false</c>.
        /// </value>
        public override bool IsEmpty
        {
            // A shape with no stored properties counts as empty, and ShapeCollection.Insert
            // refuses to add it.
            get { return _properties.Count == 0; }
        }

        /// <summary>
        /// Gets the properties.
        /// </summary>
        internal Dictionary<ushort, int> Properties
        {
            get { return _properties; }
        }

        internal override ShapeType ShapeType
        {
            get
            {
                return _type;
            }
        }

        internal override bool IsClientTextbox
        {
            get
            {
                var sType = ShapeType;
                // as the Windows Forms twin (389's XLPictureShape): the shape types TextShape and College stand in no part
                return sType == C1.Xaml.Excel.ShapeType.TextBox;
            }
        }

        internal byte[] UDefPropData
        {
            get
            {
                return _data;
            }
            set
            {
                _data = value;
            }
        }

        internal Dictionary<ObjectSubType, byte[]> SubTypes
        {
            get { return _subTypes; }
        }

        internal void SetShapeType(ShapeType type)
        {
            _type = type;
        }

        /// <summary>
        /// Keeps every incoming property as the shape's own and returns an empty dictionary,
        /// meaning nothing is left for callers to handle.
        /// </summary>
        protected internal override System.Collections.IDictionary ParseProperties(System.Collections.IDictionary properties)
        {
            var res = new Dictionary<ushort, int>();

            // Clearing first makes each parse replace the earlier set instead of adding to it; a
            // duplicate key within one call would make Add throw.
            _properties.Clear();

            foreach (ushort key in properties.Keys)
            {
                // Each value must be a boxed int, or the cast throws.
                _properties.Add(key, (int)properties[key]);
            }

            return res;
        }
        /// <summary>
        /// Writes the stored properties back as they are; a key already present in the target makes
        /// Add throw.
        /// </summary>
        protected internal override void CreateProperties(System.Collections.IDictionary properties)
        {
            foreach (ushort t in _properties.Keys)
            {
                properties.Add(t, _properties[t]);
            }
        }
    }
}
