#region Using directives
using System;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;
using System.Linq;
using SmartAssembly.Attributes;
using C1.FenleVel;
using C1.FenleVelClient.Serialization;
using C1.FenleVelClient.NativeSerialization;
#endregion

namespace C1.FenleVelClient
{
#region class TabPosition

    /// <summary>
    /// The TabPosition class describes a custom tab stop location.
    /// </summary>
    [DoNotObfuscateType]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [C1ClassSerialization(true)]
    internal class TabPosition : IC1NativeSerializable
    {
        #region Public interface

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the TabPosition class with the specified value.
        /// </summary>
        /// <param name="position">The Unit at which to break a line.</param>
        public TabPosition(Unit position)
            : this(position, c_DefTabAlignment)
        {
        }

        /// <summary>
        /// Initializes a new instance of the TabPosition class with the specified values.
        /// </summary>
        /// <param name="position">The Unit at which to break a line.</param>
        /// <param name="alignment">One of the TabAlignment values that specifies where the edge of the tab lies.</param>
        public TabPosition(Unit position, TabAlignmentEnum alignment)
            : this(position, alignment, c_DefFillChar)
        {
        }

        /// <summary>
        /// Initializes a new instance of the TabPosition class with the specified values.
        /// </summary>
        /// <param name="position">The tab position at which to break a line.</param>
        /// <param name="alignment">One of the TabAlignment values that specifies where the edge of the tab lies.</param>
        /// <param name="fillChar">The char that indicates the tab leader.</param>
        public TabPosition(Unit position, TabAlignmentEnum alignment, char fillChar)
        {
            // An auto unit has no fixed location on the line, so it is rejected as soon as the
            // object is built; the Position setter applies the same rule.
            if (position.IsAuto)
                throw new Exception(string.Format("The tab position can't be specified as auto."));

            // The fields are set directly here, so the setter's check is not run twice.
            _position = position;
            _alignment = alignment;
            _fillChar = fillChar;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the tab position.
        /// </summary>
        /// <remarks>If the tab position is specified relative to page bounds ("55%"), 
        /// it will be recalculated and stored as an absolute value.</remarks>
        public Unit Position
        {
            get 
            { 
                return _position; 
            }
            set 
            {
                // Same rule as the constructor: an auto value throws and the old position is kept.
                if (value.IsAuto)
                    throw new Exception(string.Format("The tab position can't be specified as auto."));
                _position = value; 
            }
        }

        /// <summary>
        /// The TabAlignment value that specifies where the edge of the tab lies.
        /// </summary>
        public TabAlignmentEnum Alignment
        {
            get 
            { 
                return _alignment; 
            }
            set 
            { 
                _alignment = value; 
            }
        }

        /// <summary>
        /// The char that indicates the tab leader.
        /// </summary>
        public char FillChar
        {
            get 
            { 
                return _fillChar; 
            }
            set 
            { 
                _fillChar = value; 
            }
        }

        #endregion

        void IC1NativeSerializable.Serialize(C1WriterBase writer)
        {
            NS_Serialize(writer);
            
        }

        void IC1NativeSerializable.Deserialize(C1ReaderBase reader)
        {
            NS_Deserialize(reader);
        }

        /// <summary>
        /// Performs a deep copy from the specified object.
        /// </summary>
        /// <param name="source">Source object.</param>
        public void AssignFrom(TabPosition source)
        {
            // All three fields are value types, so copying them gives a full independent copy; a
            // null source throws.
            _position = source._position;
            _alignment = source._alignment;
            _fillChar = source._fillChar;
        }
        #endregion

        #region Serialization

        #region ** XmlSerializationMix
        /// <summary>
        /// The XML attributes sit on the fields, so XML deserialization sets them directly and the
        /// auto check in Position is not applied.
        /// </summary>
        [XmlAttribute("Position")]
        Unit _position = new Unit();

        [XmlAttribute("Alignment")]
        [DefaultValue(TabAlignmentEnum.Left)]
        TabAlignmentEnum _alignment = c_DefTabAlignment;

        [XmlAttribute("FillChar")]
        [DefaultValue(c_DefFillChar)]
        char _fillChar = c_DefFillChar;

        #endregion

        #region ** native serialization
        /// <summary>
        /// The first value of PID range available to derived classes.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal const int c_pidFirst = 1;


        /// <summary>
        /// These identifiers are part of the saved format; renumbering them breaks reading existing
        /// documents.
        /// </summary>
        const int c_pidPosition = 1;
        const int c_pidAlignment = 2;
        const int c_pidFillChar = 3;

        /// <summary>
        /// Used by deserialization: it creates an instance with defaults, then fills it from the
        /// stream; the position stays the default Unit until the stream sets it.
        /// </summary>
        internal TabPosition()
        {
            // Set again here even though the field initializers already give the same values, so
            // the defaults hold whichever way the object is built.
            _alignment = c_DefTabAlignment;
            _fillChar = c_DefFillChar;
        }
        internal virtual void NS_Serialize(C1WriterBase writer)
        {
            writer.WriteStructProp<Unit>(c_pidPosition, _position);
            // Left is passed as the default, so a left-aligned tab is not written; on load it
            // falls back to the default of the parameterless constructor.
            writer.WriteEnumProp(c_pidAlignment, (long)_alignment, (int)TabAlignmentEnum.Left);
            // A space fill character is the default and is not written.
            writer.WriteCharProp(c_pidFillChar, _fillChar, c_DefFillChar);
        }

        internal virtual void NS_Deserialize(C1ReaderBase reader)
        {
            // Reads properties until the reader reports no more, handing each to the per-property
            // method so derived classes can extend it.
            while (reader.ReadProp())
                NS_DeserializeProp(reader);
        }

        internal virtual void NS_DeserializeProp(C1ReaderBase reader)
        {
            int pid = reader.PropId;
            switch (pid)
            {
                case c_pidPosition: reader.ReadStruct<Unit>(ref _position); break;
                case c_pidAlignment: _alignment = (TabAlignmentEnum)reader.ReadEnum(); break;
                case c_pidFillChar: _fillChar = reader.ReadChar(); break;
                // Unknown identifiers are ignored, so streams that hold extra properties still
                // load.
                default: break;
            }
        }
        #endregion

        #endregion

        #region Constants
        /// <summary>
        /// Left alignment and a space leader are the defaults, used both for construction and for
        /// skipping default values on save.
        /// </summary>
        internal const TabAlignmentEnum c_DefTabAlignment = TabAlignmentEnum.Left;
        internal const char c_DefFillChar = ' ';
        #endregion
    }
    #endregion
}
