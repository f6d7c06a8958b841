/*
 * Represents one table column: a TableVector whose cell lookups fix the column to its own ordinal
 * and take the row as the argument, plus a per-column Stretch setting. Stretch is saved and loaded
 * with the base fields in native serialization and copied by AssignFrom, and Width is another name
 * for the shared Size.
 */
using System.ComponentModel;
using System.Reflection;
using System.Xml.Serialization;
using C1.FenleVelClient.NativeSerialization;
using SmartAssembly.Attributes;

namespace C1.FenleVelClient
{
	[DoNotObfuscateType]
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class TableCol : TableVector
	{
		internal const int c_flgMaxTableCol = 4;

		internal const StretchColumnEnum c_DefStretch = StretchColumnEnum.Default;

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int c_pidFirst = 1001;

		private const int c_pidStretch = 1001;

		/// <summary>
		/// Stored under property id 1001, above the base class ids 1–8, so the two sets of ids
		/// never collide when reading.
		/// </summary>
		[DefaultValue(StretchColumnEnum.Default)]
		[XmlAttribute("Stretch")]
		private StretchColumnEnum _stretch;

		internal TableCol()
		{
		}

		internal TableCol(TableVectorCollection owner, int ordinal)
			: base(owner, ordinal)
		{
		}

		internal override void NS_Serialize(C1WriterBase writer)
		{
			base.NS_Serialize(writer);
			writer.WriteEnumProp(1001, (long)_stretch, 0L);
		}

		internal override void NS_DeserializeProp(C1ReaderBase reader)
		{
			// Only the stretch id is handled here; every other id goes on to the base switch, so
			// the base fields still load.
			if (reader.PropId == 1001)
			{
				_stretch = (StretchColumnEnum)reader.ReadEnum();
			}
			else
			{
				base.NS_DeserializeProp(reader);
			}
		}

		internal override TableCell GetCell(int rowColOrdinal)
		{
			// Cells is indexed [row, column]; for a column the argument is the row and the ordinal
			// supplies the column.
			return Table.Cells[rowColOrdinal, Ordinal];
		}

		public override void AssignFrom(TableVector source)
		{
			base.AssignFrom(source);
			// A row or other vector fails this test, so only the shared base fields are copied and
			// _stretch keeps its current value.
			if (source is TableCol)
			{
				_stretch = ((TableCol)source)._stretch;
			}
		}

		public TableColCollection Owner
		{
			get
			{
				return (TableColCollection)base.Owner;
			}
		}

		public Unit Width
		{
			get
			{
				return Size;
			}
			set
			{
				Size = value;
			}
		}

		public StretchColumnEnum Stretch
		{
			get
			{
				return _stretch;
			}
			set
			{
				_stretch = value;
			}
		}

		public TableCell this[int row]
		{
			get
			{
				return Owner.Owner.Cells[row, Ordinal];
			}
		}
	}
}
