/*
 * Describes tab stops as a position, alignment and fill character, plus a list type that holds
 * them. Public constructors and the Position setter reject an auto position, while the internal
 * parameterless constructor only sets the defaults, Left and a space, so native deserialization
 * can fill the fields property by property. Serialization writes each field under its own id, and
 * reading loops over properties until the reader reports none left.
 */
namespace C1.FenleVelClient
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Xml.Serialization;
	using SmartAssembly.Attributes;

	using C1.FenleVelClient.Serialization;
	using C1.FenleVelClient.NativeSerialization;

	[DoNotObfuscateType]
	[C1ClassSerialization(true)]
	internal class TabPosition : IC1NativeSerializable
	{
		internal const TabAlignmentEnum c_DefTabAlignment = TabAlignmentEnum.Left;
		internal const char c_DefFillChar = ' ';

        [XmlAttribute("Position")]
		private Unit _position;

        [XmlAttribute("Alignment")]
		[DefaultValue(TabAlignmentEnum.Left)]
		private TabAlignmentEnum _alignment;

		[XmlAttribute("FillChar")]
		[DefaultValue(' ')]
		private char _fillChar;

        #region Native Serialization

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal const int c_pidFirst = 1;

        private const int c_pidPosition		= 1;
        private const int c_pidAlignment	= 2;
        private const int c_pidFillChar		= 3;

        /// <summary>
        /// Used when deserializing; _position keeps its default value until a Position property is
        /// read.
        /// </summary>
        internal TabPosition()
		{
			_alignment = TabAlignmentEnum.Left;
			_fillChar = ' ';
		}

        internal virtual void NS_Serialize(C1WriterBase writer)
        {
			// Only alignment and fill char are given a default to compare against; the position is
			// always passed as is.
			writer.WriteStructProp(c_pidPosition,	_position);
			writer.WriteEnumProp(c_pidAlignment,	(long) _alignment,	(long) c_DefTabAlignment);
			writer.WriteCharProp(c_pidFillChar,		_fillChar,			c_DefFillChar);
        }

        internal virtual void NS_Deserialize(C1ReaderBase reader)
        {
            while (reader.ReadProp())
                NS_DeserializeProp(reader);
        }

        internal virtual void NS_DeserializeProp(C1ReaderBase reader)
        {
            // Ids other than 1 to 3 match no case and are not handled here.
            switch (reader.PropId)
            {
                case c_pidPosition:
					reader.ReadStruct(ref _position);
					break;
                case c_pidAlignment:
					_alignment = (TabAlignmentEnum) reader.ReadEnum();
					break;
                case c_pidFillChar:
					_fillChar = reader.ReadChar();
					break;
            }
        }

        #endregion

		public TabPosition(Unit position) : this(position, TabAlignmentEnum.Left)
		{
		}

		public TabPosition(Unit position, TabAlignmentEnum alignment) : this(position, alignment, c_DefFillChar)
		{
		}

		public TabPosition(Unit position, TabAlignmentEnum alignment, char fillChar)
		{
			if (position.IsAuto)
				throw new Exception("The tab position can't be specified as auto.");
			_position = position;
			_alignment = alignment;
			_fillChar = fillChar;
		}

		/// <summary>
		/// Copies all three fields from source, which must not be null.
		/// </summary>
		public void AssignFrom(TabPosition source)
		{
			_position = source._position;
			_alignment = source._alignment;
			_fillChar = source._fillChar;
		}

		public Unit Position
		{
			get { return _position; }
			set
			{
				if (value.IsAuto)
					throw new Exception("The tab position can't be specified as auto.");
				_position = value;
			}
		}

		public TabAlignmentEnum Alignment
		{
			get { return _alignment; }
			set { _alignment = value; }
		}

		public char FillChar
		{
			get { return _fillChar; }
			set { _fillChar = value; }
		}

        #region IC1NativeSerializable Members

        void IC1NativeSerializable.Serialize(C1WriterBase writer)
        {
            NS_Serialize(writer);
        }

        void IC1NativeSerializable.Deserialize(C1ReaderBase reader)
        {
            NS_Deserialize(reader);
        }

        #endregion
    }

	[DoNotObfuscateType]
	internal class TabPositionCollection : CollectionBase
	{
		public TabPositionCollection()
		{
		}

		/// <summary>
		/// The Unit overloads build a TabPosition first, so an auto position throws before the list
		/// changes; each overload returns the new item's index.
		/// </summary>
		public int Add(Unit tabPosition)
		{
			return Add(new TabPosition(tabPosition));
		}

		public int Add(Unit tabPosition, TabAlignmentEnum tabAlignment)
		{
			return Add(new TabPosition(tabPosition, tabAlignment));
		}

		public int Add(Unit tabPosition, TabAlignmentEnum tabAlignment, char fillChar)
		{
			return InnerList.Add(new TabPosition(tabPosition, tabAlignment, fillChar));
		}

		public int Add(TabPosition tabPosition)
		{
			// Writing through InnerList skips the OnInsert and OnValidate hooks of CollectionBase.
			return InnerList.Add(tabPosition);
		}

		public void Insert(int index, TabPosition tabPosition)
		{
			InnerList.Insert(index, tabPosition);
		}

		public void Remove(TabPosition tabPosition)
		{
			// Items are matched by reference, as TabPosition does not override Equals; removing an
			// absent item does nothing.
			InnerList.Remove(tabPosition);
		}

		public int IndexOf(TabPosition tabPosition)
		{
			// Returns -1 when the item is not in the list.
			return InnerList.IndexOf(tabPosition);
		}
		
		public TabPosition this[int index]
		{
			// The cast throws InvalidCastException if some other object was added through the
			// IList interface that CollectionBase exposes.
			get { return (TabPosition) InnerList[index]; }
			set { InnerList[index] = value; }
		}
	}
}
