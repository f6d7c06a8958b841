/*
 * Parses the character-to-glyph mapping table, tagged cmap, in two stages. Read reads only the
 * header and the encoding records and keeps the reader. FindSubtable picks a record by platform
 * and encoding ID, and GetSubtable parses that record's subtable on first request and caches it
 * per record. Read must run first, since it creates the cache and the record array.
 */
using System.Collections.Generic;

internal class SfntFont : NamedRecord
{
    private ushort _version;
    private CmapRecord[] _encodingRecord;
    private Dictionary<CmapRecord, CmapSubtable> _baseFormat = null;
    private TableRecord _tableDirectory;
    private FontDataReader _reader;

    public SfntFont(TableRecord tableDirectory)
    {
        // The directory entry supplies the table's absolute offset, to which each record's offset
        // is added.
        base.Name = "cmap";
        _tableDirectory = tableDirectory;
    }

    public CmapRecord[] EncodingRecords
    {
        get
        {
            return this._encodingRecord;
        }
    }

    public override void Read(FontDataReader reader)
    {
        this._reader = reader;

        this._version = reader.ReadUInt16();
        int numberSubtables = reader.ReadUInt16();
        this._encodingRecord = new CmapRecord[numberSubtables];
        this._baseFormat = new Dictionary<CmapRecord, CmapSubtable>(numberSubtables);
        for (int i = 0; i < numberSubtables; i++)
        {
            this._encodingRecord[i] = new CmapRecord();
            this._encodingRecord[i].Read(reader);
        }
    }

    public CmapSubtable GetSubtable(FontDataReader reader, CmapRecord encodingRecord)
    {
        CmapSubtable baseFormat = null;
        // The cache is keyed by the record object taken from EncodingRecords.
        if (!this._baseFormat.TryGetValue(encodingRecord, out baseFormat))
        {
            // Moves the given reader to the subtable and leaves it at the end of what was read.
            reader.Position = this._tableDirectory.Offset + encodingRecord.Offset;
            baseFormat = CmapSubtable.Create(reader);
            // Unsupported formats come back null and are not cached, so they are read again on
            // each call.
            if (baseFormat != null)
            {
                baseFormat.Read(reader);
                this._baseFormat[encodingRecord] = baseFormat;
            }
        }

        return baseFormat;
    }

    public CmapSubtable FindSubtable(CmapPlatform platformId, ushort encodingId)
    {
        if (this.EncodingRecords == null)
        {
            return null;
        }

        CmapRecord encodingRecord = null;
        // The first record whose two IDs both match wins.
        for (int i = 0; i < this.EncodingRecords.Length; i++)
        {
            if (this.EncodingRecords[i].Platform == platformId && this.EncodingRecords[i].EncodingId == encodingId)
            {
                encodingRecord = this.EncodingRecords[i]; break;
            }
        }

        if (encodingRecord == null)
        {
            return null;
        }

        // Uses the reader kept from Read, not one passed in.
        return GetSubtable(this._reader, encodingRecord);
    }
}
