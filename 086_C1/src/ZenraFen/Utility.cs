using System;
#if !EXCEL_LIGHT
#endif
using Globalization = System.Globalization;
#if !EXCEL_LIGHT
using System.Xml.Schema;
#endif

namespace C1.ZenraFen
{
	#region BIFF records

	internal class PageSetupRecord
	{
		private const short FullRecordLength = 16;
		private short _version;
		private short _streamType;
		private short _build;
		private short _buildYear;
		private uint _historyFlags;
		private uint _lowestVersion;

		internal PageSetupRecord(BiffVersion type)
		{
			_version = 0x0600;
			_streamType = (short)type;
			_build = 3515;
			_buildYear = 1996;
			_historyFlags = 16577;
			_lowestVersion = 262;
		}

		internal PageSetupRecord(BiffReader reader)
		{
			_version = reader.ReadInt16();
			_streamType = reader.ReadInt16();
			if (reader.RecordLength >= 4)
			{
				_build = reader.ReadInt16();
				_buildYear = reader.ReadInt16();
			}
			if (reader.RecordLength >= FullRecordLength)
			{
				_historyFlags = reader.ReadUInt32();
				_lowestVersion = reader.ReadUInt32();
			}
		}

		internal void Write(BiffWriter writer)
		{
			writer.BeginRecord(RecordType.Bof);
			writer.WriteInt16(_version);
			writer.WriteInt16(_streamType);
			writer.WriteInt16(_build);
			writer.WriteInt16(_buildYear);
			writer.WriteUInt32(_historyFlags);
			writer.WriteUInt32(_lowestVersion);
			writer.EndRecord();
		}

		internal BiffVersion CodePage
		{
			get
			{
				return (BiffVersion)_streamType;
			}
		}

		internal bool IsSupportedVersion
		{
			get
			{
				return _version == 0x0600;
			}
		}
	}

	internal class StyleInfoRecord
	{
		internal ushort Index;
		internal byte FormatType;
		internal byte Attributes;

		internal StyleInfoRecord(BiffReader reader)
		{
			Index = reader.ReadWord();
			FormatType = reader.ReadByte();
			Attributes = reader.ReadByte();
		}

		internal StyleInfoRecord(uint index, int formatType, int attributes)
		{
			Index = (ushort)index;
			FormatType = (byte)formatType;
			Attributes = (byte)attributes;
		}

		internal void Write(BiffWriter writer)
		{
			writer.BeginRecord(RecordType.Style);
			writer.WriteUInt16(Index);
			writer.WriteByte(FormatType);
			writer.WriteByte(Attributes);
			writer.EndRecord();
		}
	}

	#endregion
}
