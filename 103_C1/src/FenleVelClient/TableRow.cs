/*
 * Represents one table row: a TableVector whose cell lookups fix the row to its own ordinal and
 * take the column as the argument, plus a per-row Stretch setting. Stretch is saved and loaded
 * with the base fields under its own property id and copied by AssignFrom, and Height is another
 * name for the shared Size.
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
	internal class TableRow : TableVector
	{
		internal const StretchRowEnum c_DefStretch = StretchRowEnum.Default;

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int c_pidFirst = 1001;

		private const int c_pidStretch = 1001;

		/// <summary>
		/// Uses property id 1001, clear of the base ids 1–8, which is the same number the column
		/// class uses for its own stretch.
		/// </summary>
		[XmlAttribute("Stretch")]
		[DefaultValue(StretchRowEnum.Default)]
		private StretchRowEnum _stretch;

		internal TableRow()
		{
		}

		internal TableRow(TableVectorCollection owner, int ordinal)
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
			// Any id other than stretch falls through to the base switch, so ordinal, size, styles
			// and the rest still load.
			if (reader.PropId == 1001)
			{
				_stretch = (StretchRowEnum)reader.ReadEnum();
			}
			else
			{
				base.NS_DeserializeProp(reader);
			}
		}

		internal override TableCell GetCell(int rowColOrdinal)
		{
			// The ordinal is the first (row) index of Cells and the argument is the column.
			return Table.Cells[Ordinal, rowColOrdinal];
		}

		public override void AssignFrom(TableVector source)
		{
			base.AssignFrom(source);
			// A non-row source copies only the base fields and leaves _stretch as it was.
			if (source is TableRow)
			{
				_stretch = ((TableRow)source)._stretch;
			}
		}

		public TableRowCollection Owner
		{
			get
			{
				return (TableRowCollection)base.Owner;
			}
		}

		public Unit Height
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

		public StretchRowEnum Stretch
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

		public TableCell this[int col]
		{
			get
			{
				return Owner.Owner.Cells[Ordinal, col];
			}
		}
	}
}
