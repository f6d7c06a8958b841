/*
 * Describes one place an index entry points to: a link target plus bold and italic flags packed
 * into a single byte, bit 0x01 for bold and bit 0x02 for italic. The public properties are
 * read-only. The private Serialize properties expose the same bits as XML attributes, and their
 * DefaultValue of false matches the constructor defaults.
 */
using System;

namespace C1.FenleVel
{
	[C1.FenleVel.Serialization.C1ClassSerialization(true)]
	public class IndexEntryOccurrence : System.ICloneable
	{
		#region Fields

		//the fields bolow are serializable
		[System.Xml.Serialization.XmlElement("Target")]
		private C1LinkTarget _target;
		internal const byte c_flgBold = 0x01;
		internal const byte c_flgItalic = 0x02;
		internal const bool c_DefBold = false;
		internal const bool c_DefItalic = false;
		private byte _flags;


		#endregion

		#region Constructors

		/// <summary>
		/// Creates an occurrence with no target and both flags off.
		/// </summary>
		private IndexEntryOccurrence()
			: this(null, c_DefBold, c_DefItalic)
		{
		}

		public IndexEntryOccurrence(C1LinkTarget target)
			: this(target, c_DefBold, c_DefItalic)
		{
		}

		public IndexEntryOccurrence(C1LinkTarget target, bool bold, bool italic)
		{
			_target = target;
			// Constructing with bold true and italic false leaves _flags at 0x01.
			Utils.SetFlag(ref _flags, c_flgBold, bold);
			Utils.SetFlag(ref _flags, c_flgItalic, italic);
		}

		#endregion

		#region Serializable properties

		[System.ComponentModel.DefaultValue(c_DefBold)]
		[System.Xml.Serialization.XmlAttribute("Bold")]
		private bool SerializeBold
		{
			get
			{
				return Utils.GetFlag(_flags, c_flgBold);
			}
			set
			{
				Utils.SetFlag(ref _flags, c_flgBold, value);
			}
		}

		[System.ComponentModel.DefaultValue(c_DefItalic)]
		[System.Xml.Serialization.XmlAttribute("Italic")]
		private bool SerializeItalic
		{
			get
			{
				return Utils.GetFlag(_flags, c_flgItalic);
			}
			set
			{
				Utils.SetFlag(ref _flags, c_flgItalic, value);
			}
		}

		#endregion

		#region Methods

		public IndexEntryOccurrence Clone()
		{
			IndexEntryOccurrence result = new IndexEntryOccurrence();
			// Flags are copied by value, and the target reference is shared between the original
			// and the copy.
			result._flags = _flags;
			result._target = _target;
			return result;
		}

		#endregion

		#region Public properties

		public C1LinkTarget Target
		{
			get
			{
				return _target;
			}
		}

		public bool Bold
		{
			get
			{
				return Utils.GetFlag(_flags, c_flgBold);
			}
		}

		public bool Italic
		{
			get
			{
				return Utils.GetFlag(_flags, c_flgItalic);
			}
		}

		#endregion

		#region ICloneable Members

		object ICloneable.Clone()
		{
			return Clone();
		}

		#endregion
	}
}
