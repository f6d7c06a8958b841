/*
 * Reads the structure of a PDF file. It finds the startxref offset near the end and reads
 * cross-reference tables or streams into Objects, following XRefStm and Prev links. It then sets
 * up the file ID and encryption, registers objects held in object streams, and resolves the
 * catalog and its Pages. If root or pages is still missing, the table and security state are reset
 * and DeepParse rescans the whole file for trailers and "n g obj" headers. Xref entries load
 * objects on demand and keep per-object parse state and pending reference callbacks. String and
 * stream reads are decrypted unless the object is listed in UnencryptedObjects.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using GrapeCity.Documents.Common;
using GrapeCity.Documents.Pdf.Filters;
using GrapeCity.Documents.Pdf.Log;
using GrapeCity.Documents.Pdf.Localization;
using GrapeCity.Documents.Pdf.Security;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Util;
using GrapeCity.Documents.Pdf.Writer;

namespace GrapeCity.Documents.Pdf.Parser
{
  partial class PdfParser : PdfDocStreamReaderBase
  {
    /// <summary>
    /// A type 2 xref-stream row, kept until Resolve so that its object stream is opened only after
    /// the decrypt handler is set up there.
    /// </summary>
    private struct CompressedEntryInfo
    {
      public int ObjectStreamID;
      public int ObjectIndex;
      public bool IgnoreFreeItem;
    }

    /// <summary>
    /// Collects the trailer keys across the whole xref chain. Fill sets only fields that are still
    /// null, and the newest section is read before its Prev sections, so the newest trailer's
    /// values win. Encrypt, Info and ID ignore PdfNull values, but Root does not.
    /// </summary>
    private class TrailerInfo
    {
      public object Root;
      public object Encrypt;
      public object Info;
      public object ID;
      /// <summary>
      /// Filled by every xref stream in the chain and consumed in Resolve.
      /// </summary>
      public readonly List<CompressedEntryInfo> CompressedEntries = new List<CompressedEntryInfo>();

      public void Fill(PdfDict trailer)
      {
        if (Root == null && trailer.TryGetValue("Root", out var root))
        {
          Root = root;
        }

        if (Encrypt == null && trailer.TryGetValue("Encrypt", out var encrypt)
          && encrypt != PdfNull.Instance)
        {
          Encrypt = encrypt;
        }

        if (Info == null && trailer.TryGetValue("Info", out var info)
          && info != PdfNull.Instance)
        {
          Info = info;
        }

        if (ID == null && trailer.TryGetValue("ID", out var idObj)
          && idObj != PdfNull.Instance)
        {
          ID = idObj;
        }
      }
    }
    /// <summary>
    /// Represents an object stream object.
    /// </summary>
    public class ObjectStream : IDisposable
    {
      /// <summary>
      /// Gets or sets the PDF stream object.
      /// </summary>
      public PdfStreamObject PdfObject;
      /// <summary>
      /// Gets the entries.
      /// </summary>
      public readonly List<Entry> Entries;
      /// <summary>
      /// Gets the <see cref="PdfDocStreamReader"/>.
      /// </summary>
      public readonly PdfDocStreamReader Reader;

      /// <summary>
      /// Initializes a new instance of the <see cref="ObjectStream"/> class.
      /// </summary>
      public ObjectStream(PdfStreamObject pso, List<Entry> entries, PdfDocStreamReader reader)
      {
        PdfObject = pso;
        Entries = entries;
        Reader = reader;
      }

      /// <summary>
      /// Finalizes an instance of the <see cref="ObjectStream"/> class.
      /// </summary>
      ~ObjectStream()
      {
        // With disposing false nothing is released, because the only resource handled is the
        // reader's managed stream.
        Dispose(false);
      }

      /// <summary>
      /// Releases unmanaged and - optionally - managed resources.
      /// </summary>
      /// <param name="disposing"><c>True</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
      protected virtual void Dispose(bool disposing)
      {
        if (disposing && Reader != null)
        {
          Reader.Stream.Dispose();
        }
      }

      /// <summary>
      /// Dispose managed and unmanaged resources.
      /// </summary>
      public void Dispose()
      {
        Dispose(true);
      }

      /// <summary>
      /// Reads a PDF object.
      /// </summary>
      public PdfObject ReadPdfObject(int objectIndex)
      {
        // Entry offsets are absolute positions in the decoded stream, because First was already
        // added when the entries were built.
        var entry = Entries[objectIndex];
        Reader.Seek(entry.Offset);
        var newObject = Reader.Read();
        if (newObject == null)
        {
          return null;
        }
        // Objects inside an object stream always have generation 0.
        var objID = new PdfObjID(entry.ObjID, 0);
        if (newObject is int iVal)
        {
          return new PdfIntObject(objID, iVal);
        }
        if (newObject is float fVal)
        {
          return new PdfFloatObject(objID, fVal);
        }
        if (newObject is bool bVal)
        {
          return new PdfBoolObject(objID, bVal);
        }
        if (newObject is PdfNull)
        {
          return new PdfNullObject(objID);
        }
        if (newObject is PdfString sVal)
        {
          return new PdfStringObject(objID, sVal);
        }

        if (newObject is string string_)
        {
          return new PdfNameObject(objID, string_);
        }
        if (newObject is PdfRef rVal)
        {
          return new PdfRefObject(objID, rVal);
        }
        if (newObject is PdfArray aVal)
        {
          return new PdfArrayObject(objID, aVal);
        }
        
        // Any value not matched above is cast to PdfDict, and the cast throws for any other type.
        return new PdfDictObject(objID, (PdfDict)newObject);
      }

      /// <summary>
      /// Represents an object stream entry.
      /// </summary>
      public class Entry
      {
        /// <summary>
        /// Gets or sets the object identifier.
        /// </summary>
        public int ObjID;
        /// <summary>
        /// Gets or sets the offset.
        /// </summary>
        public long Offset;
      }
    }

    /// <summary>
    /// Represents the object stream collection.
    /// </summary>
    public class ObjectStreamList : KeyedCollection<int, ObjectStream>
    {
      /// <summary>
      /// Extracts the key from the specified element.
      /// </summary>
      protected override int GetKeyForItem(ObjectStream item)
      {
        // Keyed by the object number of the stream object itself, which is the number that type 2
        // xref rows refer to.
        return item.PdfObject.ObjID.ObjID;
      }

      /// <summary>
      /// Gets the item associated with the given object identifier.
      /// </summary>
      /// <param name="objID">The object identifier.</param>
      /// <param name="item">When this method returns, the value associated with the specified objID, if the objID is found; otherwise, the default value.
      /// This parameter is passed uninitialized.</param>
      /// <returns>True if the <see cref="ObjectStreamList"/> contains an element with the specified objID; otherwise, false.</returns>
      public bool TryGetItem(int objID, out ObjectStream item)
      {
        item = null;
        // KeyedCollection creates its Dictionary lazily on the first add, so it is null while the
        // list is empty.
        if (Dictionary == null || !Dictionary.TryGetValue(objID, out item))
        {
          return false;
        }
        return true;
      }
    }
    /// <summary>
    /// Represents the base class of xref entries.
    /// </summary>
    public abstract class XrefEntry
    {
      /// <summary>
      /// Gets or sets the object identifier.
      /// </summary>
      public PdfObjID ObjID;
      /// <summary>
      /// Gets or sets a value indicating whether this instance was read.
      /// </summary>
      public bool WasRead;
      /// <summary>
      /// The object built from this entry. Once it is set, RegisterObjectReference invokes new
      /// callbacks at once instead of queuing them.
      /// </summary>
      public IPdfIndirectSerializableObject ParsedObject;
      /// <summary>
      /// Callbacks waiting for ParsedObject. SetParsedObject runs them and then clears the list.
      /// </summary>
      public List<SetReferenceDelegate> References;
      /// <summary>
      /// Toggled through SetObjectParsing and cleared by SetParsedObject.
      /// </summary>
      public bool Parsing;
      public abstract PdfObject ReadPdfObjectSilent(PdfParser parser);

      /// <summary>
      /// Initializes a new instance of the <see cref="XrefEntry"/> class.
      /// </summary>
      public XrefEntry(PdfObjID objID)
      {
        ObjID = objID;
      }

      /// <summary>
      /// Marks the entry as read. ReadPdfObjectSilent loads the object without touching WasRead,
      /// and ResetEntryWasRead clears the flag again.
      /// </summary>
      public PdfObject ReadPdfObject(PdfParser parser)
      {
        WasRead = true;
        return ReadPdfObjectSilent(parser);
      }
    }
    /// <summary>
    /// Represents a normal xref entry.
    /// </summary>
    public class XrefNormalEntry : XrefEntry
    {
      public readonly long Offset;
      /// <summary>
      /// Initializes a new instance of the <see cref="XrefNormalEntry"/> class.
      /// </summary>
      public XrefNormalEntry(PdfObjID objID, long offset)
        : base(objID)
      {
        Offset = offset;
      }

      public override PdfObject ReadPdfObjectSilent(PdfParser parser)
      {
        // Moves the shared main stream to the byte offset of the "n g obj" header and parses the
        // indirect object there.
        parser.Seek(Offset);
        return parser.ReadPdfObject();
      }
    }
    /// <summary>
    /// Represents a compressed xref entry.
    /// </summary>
    public class XrefCompressedEntry : XrefEntry
    {
      /// <summary>
      /// One ObjectStream is shared by every entry stored in it, and its reader position is moved
      /// on each read.
      /// </summary>
      public readonly ObjectStream ObjectStream;
      public readonly int ObjectIndex;

      /// <summary>
      /// Initializes a new instance of the <see cref="XrefCompressedEntry"/> class.
      /// </summary>
      public XrefCompressedEntry(ObjectStream objectStream, int objectIndex)
        : base(new PdfObjID(objectStream.Entries[objectIndex].ObjID, 0))
      {
        ObjectStream = objectStream;
        ObjectIndex = objectIndex;
      }

      public override PdfObject ReadPdfObjectSilent(PdfParser parser)
      {
        // When ValueToPdfObject returns null, the value is treated as a dictionary.
        ObjectStream.Reader.Seek(ObjectStream.Entries[ObjectIndex].Offset);
        var objID = new PdfObjID(ObjectStream.Entries[ObjectIndex].ObjID, 0);
        var newObject = ObjectStream.Reader.Read();
        var pdfObject = parser.ValueToPdfObject(newObject, objID);
        if (pdfObject != null)
        {
          return pdfObject;
        }

        return new PdfDictObject(objID, (PdfDict)newObject);
      }
    }

    /// <summary>
    /// Storage for all objects.
    /// </summary>
    public class XrefTable : IEnumerable<XrefEntry>
    {
      public void Clear()
      {
        _actualItems.Clear();
        _freeItems.Clear();
      }
      /// <summary>
      /// Shifts all numbering down by delta. With delta 5, slots 0 to 4 are removed, object 5
      /// becomes 0 and object 7 becomes 2, and free number 6 becomes 1.
      /// </summary>
      public void Fix(int delta)
      {
        _actualItems.RemoveRange(0, delta);
        for (var i = 0; i < _actualItems.Count; i++)
        {
          var entry = _actualItems[i];
          if (entry != null)
          {
            entry.ObjID.ObjID -= delta;
          }
        }

        var newFreeItems = new HashSet<int>();
        foreach (var freeItem in _freeItems)
        {
          newFreeItems.Add(freeItem - delta);
        }

        _freeItems = newFreeItems;
      }
      /// <summary>
      /// The last slot is never null when the list is non-empty, because every add pads only up to
      /// the slot it then fills.
      /// </summary>
      public PdfObjID GetLastObjID()
      {
        return _actualItems[_actualItems.Count - 1].ObjID;
      }

      private List<XrefEntry> _actualItems = new List<XrefEntry>();
      private HashSet<int> _freeItems = new HashSet<int>();

      /// <summary>
      /// Returns null both for numbers outside the list and for unfilled slots.
      /// </summary>
      public XrefEntry Get(PdfObjID objID)
      {
        if (objID.ObjID >= _actualItems.Count || objID.ObjID < 0)
        {
          return null;
        }

        return _actualItems[objID.ObjID];
      }

      public XrefEntry Get(int objID)
      {
        if (objID >= _actualItems.Count || objID < 0)
        {
          return null;
        }

        return _actualItems[objID];
      }

      /// <summary>
      /// Used only for deep parsing. Overrides all entries. Use when direct file is damaged.
      /// </summary>
      public void AddNormalEntryDeepParse(int objID, int gen, long offset)
      {
        while (_actualItems.Count <= objID)
        {
          _actualItems.Add(null);
        }

        var entry = new XrefNormalEntry(new PdfObjID(objID, gen), offset);
        _actualItems[objID] = entry;
      }

      /// <summary>
      /// Used for xref-stream rows. It ignores free marks, but the first entry stored for a number
      /// is kept.
      /// </summary>
      public void AddNormalEntryIgnoreFreeItems(int objID, int gen, long offset)
      {
        while (_actualItems.Count <= objID)
        {
          _actualItems.Add(null);
        }

        if (_actualItems[objID] != null)
        {
          return;
        }

        var entry = new XrefNormalEntry(new PdfObjID(objID, gen), offset);
        _actualItems[objID] = entry;
      }

      /// <summary>
      /// Sections are read newest first, so the first entry for a number wins. A number marked free
      /// by a newer section also hides entries from older sections.
      /// </summary>
      public void AddNormalEntry(int objID, int gen, long offset)
      {
        if (_freeItems.Contains(objID))
        {
          return;
        }

        while (_actualItems.Count <= objID)
        {
          _actualItems.Add(null);
        }

        if (_actualItems[objID] != null)
        {
          return;
        }

        var entry = new XrefNormalEntry(new PdfObjID(objID, gen), offset);
        _actualItems[objID] = entry;
      }

      /// <summary>
      /// ignoreFreeItem is true for rows coming from a hybrid file's XRefStm stream, so a free mark
      /// from the table part does not hide them.
      /// </summary>
      public void AddCompressedEntry(ObjectStream objectStream, int objectIndex, bool ignoreFreeItem)
      {
        var objID = objectStream.Entries[objectIndex].ObjID;
        if (!ignoreFreeItem && _freeItems.Contains(objID))
        {
          return;
        }

        while (_actualItems.Count <= objID)
        {
          _actualItems.Add(null);
        }

        if (_actualItems[objID] != null)
        {
          return;
        }

        var entry = new XrefCompressedEntry(objectStream, objectIndex);
        _actualItems[objID] = entry;
      }


      /// <summary>
      /// Only the object number is recorded.
      /// </summary>
      public void AddFreeEntry(int objID, int nextGen)
      {
        _freeItems.Add(objID);
      }


      IEnumerator<XrefEntry> IEnumerable<XrefEntry>.GetEnumerator()
      {
        return new Enumerator(this);
      }

      System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
      {
        return new Enumerator(this);
      }

      private class Enumerator : IEnumerator<XrefEntry>
      {
        private int _index;
        private XrefTable _table;

        public Enumerator(XrefTable table)
        {
          _table = table;
          _index = -1;
        }

        public XrefEntry Current => _table._actualItems[_index];

        object System.Collections.IEnumerator.Current => _table._actualItems[_index];

        public void Dispose()
        {
        }

        /// <summary>
        /// Skips null slots. Once the index has passed the end it stays there, so further calls
        /// keep returning false.
        /// </summary>
        public bool MoveNext()
        {
          if (_index >= _table._actualItems.Count)
          {
            return false;
          }

          do
          {
            _index++;
          }
          while (_index < _table._actualItems.Count && _table._actualItems[_index] == null);

          return _index < _table._actualItems.Count;
        }

        public void Reset()
        {
          _index = -1;
        }
      }
    }

    public delegate void SetReferenceDelegate(object obj);

    public enum XRefType
    {
      Table,
      Stream
    }

    private readonly GcPdfDocument _doc;
    public bool ReadSignatureObject;
    public bool ReadRoot;
    public long MainXRefPos;
    public XRefType MainXRefType;

    public readonly XrefTable Objects = new XrefTable();
    public readonly ObjectStreamList ObjectStreams = new ObjectStreamList();
    public readonly HashSet<PdfObjID> UnencryptedObjects = new HashSet<PdfObjID>();
    public List<Action<PdfParser>> ParsingFinishedCallbacks = new List<Action<PdfParser>>();
    public HashSet<PdfObjID> ResolvingReferences = new HashSet<PdfObjID>();

    public PdfParser(GcPdfDocument doc, Stream stream)
      : base(stream)
    {
      _doc = doc;
    }

    private bool SkipObjectHeader()
    {
      PdfObjID objID;
      return ReadObjectHeader(out objID);
    }

    /// <summary>
    /// Checks an object number range against the file length in bytes, which acts as a rough upper
    /// bound on plausible object numbers.
    /// </summary>
    private bool IsObjectRangeInFile(long firstObjectID, long objectCount)
    {
      return firstObjectID >= 0 && objectCount >= 0 && firstObjectID + objectCount <= Stream.Length;
    }

    private long GetXrefPosition()
    {
      // Searches backwards byte by byte from the end and returns the offset of the last occurrence
      // of the token, or -1 when the loop runs past offset 0.
      long FindTokenPos(byte[] token)
      {
        int len = token.Length;
        var buf = new byte[len];
        long offset = Stream.Length - len;

        for (; offset >= 0; offset--)
        {
          Stream.Seek(offset, SeekOrigin.Begin);
          Stream.Read(buf, 0, len);

          if (GrapeCity.Documents.Common.Util.AreBytesEqual(buf, 0, token, 0, len))
          {
            break;
          }
        }

        return offset;
      }

      //Go to EOF %%EOF
      long eofPos = FindTokenPos(PdfUtil.cs_EOF);

      if (eofPos < 0)
      {
        // Search for alternative EOF marker.
        eofPos = FindTokenPos(PdfUtil.cs_EOF2);

        if (eofPos < 0)
        {
          throw new PdfParserException(Strings.Parser_EofNotFound, Stream.Position);
        }
      }

      long startrefPos = FindTokenPos(PdfUtil.cs_startxref);
      int delta;

      if (startrefPos < 0)
      {
        startrefPos = FindTokenPos(PdfUtil.cs_startref);

        if (startrefPos < 0)
        {
          throw new PdfParserException(Strings.Parser_startxrefNotFound, Stream.Position);
        }
        delta = PdfUtil.cs_startref.Length;
      }
      else
      {
        delta = PdfUtil.cs_startxref.Length;
      }

      // Reads from just after the keyword. For "startxref\n1234\n%%EOF", startrefPos is p, delta
      // is 9 and eofPos is p+15, so len is 24 and the buffer begins with "\n1234\n". A marker
      // found before the keyword makes len zero or negative.
      var len = (int)(eofPos - startrefPos + delta);
      if (len <= 0)
      {
        throw new PdfParserException(Strings.Parser_startxrefOffsetNotFound, Stream.Position);
      }

      byte[] ar = new byte[len];

      Stream.Seek(startrefPos + delta, SeekOrigin.Begin);
      Stream.Read(ar, 0, len);

      int i = 0;

      // Skip garbage.
      while (i < ar.Length && (ar[i] < '0' || ar[i] > '9'))
      {
        i++;
      }

      if (i >= ar.Length)
      {
        throw new PdfParserException(Strings.Parser_startxrefOffsetNotFound, Stream.Position);
      }

      long result = 0;
      while (i < ar.Length && ar[i] >= '0' && ar[i] <= '9')
      {
        result = result * 10 + ar[i] - '0';
        i++;
      }

      // An offset at or past the keyword is only logged, and the value is still returned.
      if (result >= startrefPos)
      {
        GcPdfDocument.ParserLog?.AddItem(new LogEntry(LogEntrySeverity.Warning,
          string.Format(Strings.Parser_InvalidStartxref, result)));
      }

      return result;
    }

    private struct IndexEntry
    {
      public int FirstObjectID;
      public int ObjectCount;
    }

    /// <summary>
    /// Expects the "xref" keyword to be consumed already. Each subsection is a "first count" header
    /// followed by count rows of the form "offset gen n|f". It stops at "trailer", then follows
    /// XRefStm before Prev. Any malformed row logs an error and returns false.
    /// </summary>
    private bool ReadCrossReferenceTable(TrailerInfo trailerInfo)
    {
      int firstObjectID = -1;

      while (true)
      {
        string token = ReadIdentEx();
        
        if (token == "trailer")
        {
          break;
        }
        else
        {
          //Section header.
          string objectID = ReadIdentEx();
          int objectCount;
          int objectIDInt;

          if (!TryParseInt(token, out objectIDInt) || !TryParseInt(objectID, out objectCount)
            || !IsObjectRangeInFile(objectIDInt, objectCount))
          {
            GcPdfDocument.ParserLog?.AddItem(new LogEntry(LogEntrySeverity.Error,
              string.Format(Strings.Parser_InvalidCrossReferenceTable, Stream.Position)));
            return false;
          }

          // Only the first subsection's start is kept, for the renumbering done below.
          if (firstObjectID < 0)
          {
            firstObjectID = objectIDInt;
          }

          //Lines 0..objectCount 20 bytes each.
          for (int i = 0; i < objectCount; i++)
          {
            token = ReadIdentEx();
            objectID = ReadIdentEx();

            long offset;
            int gen;

            if (!TryParseLong(token, out offset) || !TryParseInt(objectID, out gen))
            {
              GcPdfDocument.ParserLog?.AddItem(new LogEntry(LogEntrySeverity.Error,
                string.Format(Strings.Parser_InvalidCrossReferenceTable, Stream.Position)));
              return false;
            }

            char c = (char)SkipWhiteSpaceChars();
            int _objID = objectIDInt + i;

            if (c == 'n')
            {
              // An in-use row with offset 0 or less is logged and skipped, not stored.
              if (offset > 0)
              {
                Objects.AddNormalEntry(_objID, gen, offset);
              }
              else
              {
                GcPdfDocument.ParserLog?.AddItem(new LogEntry(LogEntrySeverity.Warning,
                  string.Format(Strings.Parser_InvalidCrossReferenceTable, Stream.Position)));
              }
            }
            else
            {
              if (c == 'f')
              {
                Objects.AddFreeEntry(_objID, gen);
              }
              else
              {
                GcPdfDocument.ParserLog?.AddItem(new LogEntry(LogEntrySeverity.Error,
                  string.Format(Strings.Parser_InvalidCrossReferenceTable, Stream.Position)));
                return false;
              }
            }

            // Consumes the byte after the n or f so that the next ReadIdentEx starts past the
            // row's end.
            m_LastChar = Stream.ReadByte();
          }
        }
      }

      var trailer = Read() as PdfDict; //Read trailer dict.
      if (trailer == null)
      {
        GcPdfDocument.ParserLog?.AddItem(new LogEntry(LogEntrySeverity.Error,
          string.Format(Strings.Parser_TrailerDictNotFound, Stream.Position)));
        return false;
      }

      trailerInfo.Fill(trailer);

      int? xRefType = trailer.GetInt("XRefStm", default(int?));
      int? prev = trailer.GetInt("Prev", default(int?));

      // When a lone table starts above 0, for example "5 3" listing objects 5 to 7, Fix renumbers
      // them as 0 to 2.
      if (xRefType == null && prev == null)
      {
        // Fix invalid EOF
        if (firstObjectID > 0)
        {
          Objects.Fix(firstObjectID);
        }
        return true;
      }

      // The XRefStm stream is read before Prev. It therefore adds its entries ahead of older
      // tables, and the file counts as hybrid only if Prev is also present.
      if (xRefType != null)
      {
        Seek((long)xRefType);
        if (!ReadCrossReferenceStream(trailerInfo, hybridReferenceFile: xRefType != null && prev != null))
        {
          return false;
        }
      }

      if (prev != null && prev.Value > 0)
      {
        Seek((long)prev);
        if (ReadIdentEx() != "xref")
        {
          GcPdfDocument.ParserLog?.AddItem(new LogEntry(LogEntrySeverity.Error,
            string.Format(Strings.Parser_PreviousCrossReferenceTableNotFound, Stream.Position)));
          return false;
        }

        if (!ReadCrossReferenceTable(trailerInfo))
        {
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Returns the cached stream, or loads it through its own xref entry, which must therefore be a
    /// normal entry already in Objects. The header holds N pairs of "objnum offset" with offsets
    /// relative to First. For example, First 20 and "12 0 13 45" give object 12 at 20 and object 13
    /// at 65. The reader stays open inside the ObjectStream, and on a header error the decoded
    /// stream is disposed and the exception rethrown.
    /// </summary>
    private ObjectStream GetObjectStream(int objID)
    {
      if (ObjectStreams.TryGetItem(objID, out var objectStream))
      {
        return objectStream;
      }
      var objID2 = new PdfObjID(objID, 0);
      var pso = ReadPdfObject(objID2) as PdfStreamObject;
      if (pso == null)
      {
        GcPdfDocument.ParserLog?.AddItem(new LogEntry(LogEntrySeverity.Warning,
          string.Format(Strings.Parser_ObjectStreamNotFound, objID2)));

        return null;
      }

      int n = pso.Value.GetInt("N");
      int first = pso.Value.GetInt("First");
      var objStream = GetObjectStream(pso, EncryptionStreamType.Default, true);
      var reader = new PdfDocStreamReader(this, objStream);
      var entries = new List<ObjectStream.Entry>();

      try
      {
        reader.Seek(0);

        for (int i = 0; i < n; i++)
        {
          string objectNumberString = reader.ReadIdentEx();
          if (!TryParseInt(objectNumberString, out int objectNumber))
          {
            throw new PdfException(string.Format(Strings.Parser_InvalidObjectStream, pso.ObjID));
          }

          objectNumberString = reader.ReadIdentEx();
          if (!TryParseLong(objectNumberString, out long objectOffset))
          {
            throw new PdfException(string.Format(Strings.Parser_InvalidObjectStream, pso.ObjID));
          }

          entries.Add(new ObjectStream.Entry()
          {
            ObjID = objectNumber,
            Offset = objectOffset + first
          });
        }
      }
      catch
      {
        objStream.Dispose();
        throw;
      }

      objectStream = new ObjectStream(pso, entries, reader);
      ObjectStreams.Add(objectStream);
      return objectStream;
    }

    /// <summary>
    /// Reads one type 1 row after its type field. For example, with W [1,2,1] and bytes 01 00 7B
    /// 00, the offset is 123 and the generation is 0. A zero W[2] means generation 0 without
    /// reading anything.
    /// </summary>
    private void ReadNormalEntry(int objID, Stream stream, int[] W)
    {
      long offset = PdfUtil.ReadBE(stream, W[1]);
      int gen = W[2] == 0 ? 0 : (int)PdfUtil.ReadBE(stream, W[2]);
      Objects.AddNormalEntryIgnoreFreeItems(objID, gen, offset);
    }

    /// <summary>
    /// Parses the stream object at the current position. Size is required. Index pairs give the
    /// numbered ranges and default to one range from 0 to Size. W must hold three field widths. The
    /// stream's own Prev chain is followed with the same hybrid flag.
    /// </summary>
    private bool ReadCrossReferenceStream(TrailerInfo trailerInfo, bool hybridReferenceFile)
    {
      var pso = ReadPdfObject() as PdfStreamObject;
      if (pso == null)
      {
        GcPdfDocument.ParserLog?.AddItem(new LogEntry(LogEntrySeverity.Error,
          string.Format(Strings.Parser_InvalidCrossReferenceStreamObject, Stream.Position)));
        return false;
      }

      var objectCount = pso.Value.GetInt("Size", -1); //Required.
      if (objectCount < 0)
      {
        GcPdfDocument.ParserLog?.AddItem(new LogEntry(LogEntrySeverity.Error,
          string.Format(Strings.Parser_InvalidCrossReferenceStreamObject, Stream.Position)));
        return false;
      }

      using (var stream = GetObjectStream(pso, EncryptionStreamType.Default, true))
      {
        IndexEntry[] indices;
        if (pso.Value.TryGetIntArray("Index", out int[] indexArray))
        {
          indices = new IndexEntry[indexArray.Length / 2];
          for (int i = 0; i < indices.Length; i++)
          {
            indices[i] = new IndexEntry()
            {
              FirstObjectID = indexArray[i * 2],
              ObjectCount = indexArray[i * 2 + 1]
            };
          }
        }
        else    //Optional.
        {
          indices = new IndexEntry[] {
                new IndexEntry(){ FirstObjectID=0, ObjectCount=objectCount}
              };
        }

        for (int i = 0; i < indices.Length; i++)
        {
          if (!IsObjectRangeInFile(indices[i].FirstObjectID, indices[i].ObjectCount))
          {
            GcPdfDocument.ParserLog?.AddItem(new LogEntry(LogEntrySeverity.Error,
              string.Format(Strings.Parser_InvalidCrossReferenceStreamObject, Stream.Position)));
            return false;
          }
        }

        int[] W = pso.Value.GetIntArray("W");

        if (W.Length != 3)
        {
          GcPdfDocument.ParserLog?.AddItem(new LogEntry(LogEntrySeverity.Error,
            string.Format(Strings.Parser_InvalidCrossReferenceStreamObject, Stream.Position)));
          return false;
        }

        // With a zero-width type field, every row is handled as type 1.
        if (W[0] == 0)
        {
          // Type 1 reference only.
          for (int l = 0; l < indices.Length; l++)
          {
            IndexEntry index = indices[l];
            for (int m = 0; m < index.ObjectCount; m++)
            {
              ReadNormalEntry(index.FirstObjectID + m, stream, W);
            }
          }
        }
        else
        {
          for (int l = 0; l < indices.Length; l++)
          {
            IndexEntry index = indices[l];

            for (int m = 0; m < index.ObjectCount; m++)
            {
              long type = PdfUtil.ReadBE(stream, W[0]);
              switch (type)
              {
                case 0:
                  int nextObjID = (int)PdfUtil.ReadBE(stream, W[1]);
                  int nextObjGen = (int)PdfUtil.ReadBE(stream, W[2]);
                  Objects.AddFreeEntry(nextObjID, nextObjGen);
                  break;
                case 1:
                  ReadNormalEntry(index.FirstObjectID + m, stream, W);
                  break;
                // Type 2 rows are only recorded here. Resolve adds them after encryption is
                // initialized.
                case 2:
                  int objectStreamID = (int)PdfUtil.ReadBE(stream, W[1]);
                  int objectIndex = (int)PdfUtil.ReadBE(stream, W[2]);
                  trailerInfo.CompressedEntries.Add(new CompressedEntryInfo()
                  {
                    ObjectStreamID = objectStreamID,
                    ObjectIndex = objectIndex,
                    IgnoreFreeItem = hybridReferenceFile
                  });
                  break;
                default:
                  GcPdfDocument.ParserLog?.AddItem(new LogEntry(LogEntrySeverity.Error,
                    string.Format(Strings.Parser_InvalidCrossReferenceStreamObject, type, Stream.Position)));
                  return false;
              }
            }
          }
        }
      }

      // The xref stream object is recorded as unencrypted, so strings read later from it are not
      // decrypted.
      UnencryptedObjects.Add(pso.ObjID);

      // Filled after the rows, so the keys of this stream apply before those of its Prev streams.
      trailerInfo.Fill(pso.Value);
      if (pso.Value.TryGetInt("Prev", out int prev))
      {
        Seek((long)prev);
        if (!ReadCrossReferenceStream(trailerInfo, hybridReferenceFile))
        {
          return false;
        }
      }

      return true;
    }

    protected override PdfString ReadString()
    {
      var s = base.ReadString();
      if (Doc.Security.DecryptHandler != null && !UnencryptedObjects.Contains(_readObjID))
      {
        // While the root or a signature object is being read, a string under the key Contents is
        // left as stored. Every other string of an encrypted object is decrypted in place.
        if ((!ReadSignatureObject && !ReadRoot) || m_ReadDictKey != "Contents")
        {
          Doc.Security.DecryptHandler.DecryptString(s, _readObjID.ObjID, _readObjID.Gen);
        }
      }
      return s;
    }

    protected override PdfString ReadHexString()
    {
      var s = base.ReadHexString();
      if (Doc.Security.DecryptHandler != null && !UnencryptedObjects.Contains(_readObjID))
      {
        if ((!ReadSignatureObject && !ReadRoot) || m_ReadDictKey != "Contents")
        {
          Doc.Security.DecryptHandler.DecryptString(s, _readObjID.ObjID, _readObjID.Gen);
        }
      }
      return s;
    }

    public void ResetEntryWasRead(PdfObjID objID)
    {
      var entry = Objects.Get(objID);
      if (entry != null)
      {
        entry.WasRead = false;
      }
    }

    public PdfObject ReadPdfObject(PdfObjID objID)
    {
      return Objects.Get(objID)?.ReadPdfObject(this);
    }

    public override GcPdfDocument Doc => _doc;

    /// <summary>
    /// A two-pass recovery scan. The first pass finds each "trailer" at the start of a line that is
    /// followed by a dictionary with Root. The second pass finds every "num gen obj" header and
    /// records its offset. It returns false when no Root is known or the stream ends too early.
    /// </summary>
    private bool DeepParse(TrailerInfo trailerInfo)
    {
      Seek(0);

      while (m_LastChar >= 0)
      {
        //Find end of line.
        while (m_LastChar >= 0 && (m_LastChar != '\r' && m_LastChar != '\n'))
        {
          m_LastChar = Stream.ReadByte();
        }

        if (m_LastChar == '\r')
        {
          m_LastChar = Stream.ReadByte();
          if (m_LastChar != '\n')
          {
            // A lone CR without LF starts the search for the next line end again.
            continue;
          }
        }
        else
        {
          if (m_LastChar != '\n')
          {
            continue;
          }
        }

        m_LastChar = Stream.ReadByte();

        //Find 'trailer' string after new line.
        if (m_LastChar == 't')
        {
          m_LastChar = Stream.ReadByte();
          if (m_LastChar == 'r')
          {
            m_LastChar = Stream.ReadByte();
            if (m_LastChar == 'a')
            {
              m_LastChar = Stream.ReadByte();
              if (m_LastChar == 'i')
              {
                m_LastChar = Stream.ReadByte();
                if (m_LastChar == 'l')
                {
                  m_LastChar = Stream.ReadByte();
                  if (m_LastChar == 'e')
                  {
                    m_LastChar = Stream.ReadByte();
                    if (m_LastChar == 'r')
                    {
                      m_LastChar = Stream.ReadByte();
                      //swallow '\r' if it is here.
                      if (m_LastChar == '\r')
                      {
                        m_LastChar = Stream.ReadByte();
                      }
                      if (m_LastChar == '\n')
                      {
                        //skip all whitespaces.
                        if (SkipWhiteSpaceChars() < 0)
                        {
                          return false;
                        }

                        //find <<.
                        if (m_LastChar == '<')
                        {
                          m_LastChar = Stream.ReadByte();
                          if (m_LastChar == '<')
                          {
                            try
                            {
                              //Read trailer dictionary (PDF reference 3.4.5).
                              var trailer = ReadDict();
                              if (!trailer.TryGetValue("Root", out var root))
                              {
                                // Trailers without Root are skipped, and dictionaries that fail to
                                // parse are ignored by the empty catch. Through Fill, earlier
                                // values are kept.
                                continue;
                              }
                              trailerInfo.Fill(trailer);
                            }
                            catch { }
                          }
                        }
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }

      if (trailerInfo.Root == null)
      {
        return false;
      }

      // The first line, normally the %PDF header, is skipped before scanning for headers.
      Seek(0);
      if (SkipToEol() < 0)
      {
        return false;
      }

      while (m_LastChar >= 0)
      {
        if (SkipWhiteSpaceChars() < 0)
        {
          break;
        }

        // SkipWhiteSpaceChars leaves the first non-white byte in m_LastChar, one position behind
        // the stream, so the offset points at the first digit of the header.
        long offset = Stream.Position - 1;

        //objectID, gen, 'obj'
        //see 7.5.6 in 1.7 Reference for details
        if (!TryReadIntBeforeSpace(out int objectID))
        {
          continue;
        }

        // TryReadIntBeforeSpace has already required one space, and this loop skips any further
        // spaces.
        while (m_LastChar == 32)  //skip spaces
        {
          m_LastChar = Stream.ReadByte();
        }

        if (!TryReadIntBeforeSpace(out int gen))
        {
          continue;
        }

        while (m_LastChar == 32)  //skip spaces
        {
          m_LastChar = Stream.ReadByte();
        }

        if (m_LastChar != 'o')
        {
          continue;
        }

        m_LastChar = Stream.ReadByte();
        if (m_LastChar != 'b')
        {
          continue;
        }

        m_LastChar = Stream.ReadByte();
        if (m_LastChar != 'j')
        {
          continue;
        }

        //To step after delimiter and catch all possible combinations.
        do
        {
          m_LastChar = Stream.ReadByte();
        }
        while (m_LastChar == 32);

        // "obj" must be followed by a space, CR or LF, so tokens such as "object" are not taken as
        // headers.
        if (m_LastChar != ' ' && m_LastChar != 13 && m_LastChar != 10)
        {
          continue;
        }

        if (!IsObjectRangeInFile(objectID, 1))
        {
          continue;
        }

        Objects.AddNormalEntryDeepParse(objectID, gen, offset);
      }

      return true;
    }

    /// <summary>
    /// Reads a PDF structure.
    /// </summary>
    public void ReadStructure(PdfPassword password, out IPdfDictHolder root, out IPdfDictHolder documentInfo, out IPdfDictHolder pages, out bool linearized, out string version)
    {
      // Throws here if no %%EOF or startxref marker exists. No recovery is tried for that case.
      MainXRefPos = GetXrefPosition();
      version = null;

      Seek(0);

      string verLine = ReadIdent();

      // For a first token "%PDF-1.7", version becomes "1.7".
      if (verLine.StartsWith("%PDF-"))
      {
        //Get file version.
        version = verLine.Substring(5);
      }

      SkipWhiteSpaceChars();
      SkipComment();

      // The file counts as linearized when the first object after the header is a dictionary
      // containing the key Linearized.
      linearized = ReadPdfObject() is PdfDictObject pdo && pdo.Value.ContainsKey("Linearized");

      var trailerInfo = new TrailerInfo();

      Seek(MainXRefPos);
      string token = ReadIdentEx();
      bool result = false;

      if (token == "xref")
      {
        MainXRefType = XRefType.Table;
        result = ReadCrossReferenceTable(trailerInfo);
      }
      else
      {
        // When startxref does not point at "xref" but at an object header, the target is treated
        // as an xref stream.
        Seek(MainXRefPos);
        if (ReadObjectHeader(out _))
        {
          MainXRefType = XRefType.Stream;
          Seek(MainXRefPos);
          result = ReadCrossReferenceStream(trailerInfo, hybridReferenceFile: false);
        }
        else
        {
          //Search whole file backwards until 'xref' or 'endobj'.
          //Set file pointer 4 bytes before EOF.
          long pos = Stream.Length - 4;
          // Steps backwards from four bytes before the end. It stops at a whitespace-preceded
          // "xref" and reads a table there. If "endobj" is met first, pos is set to 0 and no xref
          // is read.
          for (; pos > 0; pos--)
          {
            Seek(pos);
            if (m_LastChar <= 32)
            {
              //Whitespace.
              if (ReadIdentEx() == "xref")
              {
                //'xref' keyword.
                break;
              }
            }
            else
            {
              if (m_LastChar == 'e')
              {
                //Test for 'endobj' keyword.
                if (ReadIdent() == "endobj")
                {
                  //Treat this as 'end of cross-reference section'.
                  //In this case there can be no 'xref' table or 'xref' stream.
                  pos = 0;
                  break;
                }
              }
            }
          }

          if (pos > 0)
          {
            MainXRefType = XRefType.Table;
            result = ReadCrossReferenceTable(trailerInfo);
          }
        }
      }

      root = null;
      pages = null;

      if (result)
      {
        Resolve(out root, out pages, trailerInfo, password);
      }

      if (root == null || pages == null)
      {
        // Resets entries, file ID and decrypt state before rescanning. trailerInfo and its
        // compressed entries are reused, so values from the xref pass keep priority over trailers
        // found by the scan.
        Objects.Clear();
        Doc.FileID = null;
        Doc.Security.Reset();

        if (!DeepParse(trailerInfo))
        {
          throw new PdfException(Strings.Parser_DocumentCatalogNotFound);
        }

        Resolve(out root, out pages, trailerInfo, password);

        if (root == null || pages == null)
        {
          throw new PdfException(Strings.Parser_DocumentCatalogNotFound);
        }
      }

      documentInfo = GetDict(trailerInfo.Info);
    }

    private void Resolve(out IPdfDictHolder lRoot, out IPdfDictHolder lPages, TrailerInfo trailerInfo, PdfPassword password)
    {
      if (trailerInfo.ID != null)
      {
        var fileID = FileID.Parse(Doc, trailerInfo.ID);
        if (fileID == null)
        {
          throw new PdfException(Strings.Parser_InvalidFileID);
        }
        Doc.FileID = fileID;
      }
      else
      {
        Doc.FileID = null;
      }

      // The file ID must be set before the security handler is created, and the handler must be
      // set before any object stream is decoded below.
      if (trailerInfo.Encrypt != null && trailerInfo.Encrypt != PdfNull.Instance)
      {
        try
        {
          var encryptDict = trailerInfo.Encrypt as IPdfDictHolder;
          if (encryptDict == null)
          {
            if (trailerInfo.Encrypt is PdfRef encryptRef)
            {
              // The encryption dictionary's reference is marked unencrypted before it is resolved,
              // so its strings are read without decryption.
              UnencryptedObjects.Add(encryptRef.RefID);
              if (!encryptRef.TryGetReferencedDict(out encryptDict))
              {
                encryptDict = null;
              }
            }
          }
          if (encryptDict == null)
          {
            throw new Exception(string.Format("Can't convert {0} PDF dictionary.", trailerInfo.Encrypt.GetType()));
          }
          Doc.Security.DecryptHandler = SecurityHandlerBase.Create(Doc, encryptDict);
          Doc.Security.DecryptHandler.InitializeDecrypt(Doc, password);
        }
        catch (PdfPasswordException)
        {
          throw;
        }
        catch (Exception ex)
        {
          throw new PdfException(string.Format(Strings.Parser_EncryptException, ex.Message), ex);
        }
      }

      for (int i = 0; i < trailerInfo.CompressedEntries.Count; i++)
      {
        var entry = trailerInfo.CompressedEntries[i];
        var objectStream = GetObjectStream(entry.ObjectStreamID);
        // Rows whose object stream cannot be read, whose index is outside the stream's entries, or
        // whose object number fails the range check are dropped.
        if (objectStream != null && entry.ObjectIndex >= 0 && entry.ObjectIndex < objectStream.Entries.Count
          && IsObjectRangeInFile(objectStream.Entries[entry.ObjectIndex].ObjID, 1))
        {
          Objects.AddCompressedEntry(objectStream, entry.ObjectIndex, entry.IgnoreFreeItem);
        }
      }

      //Document Catalog.
      lPages = null;
      // ReadRoot stays set only while the catalog is resolved. This keeps Contents strings raw in
      // ReadString, and the finally block resets the flag even when resolving throws.
      ReadRoot = true;
      try
      {
        lRoot = GetDict(trailerInfo.Root);
      }
      finally
      {
        ReadRoot = false;
      }

      if (lRoot != null && lRoot.Value.TryGetValue("Pages", out var pages))
      {
        lPages = GetDict(pages);
      }
    }
    #region Stream routines

    /// <summary>
    /// Gets the PDF object in a stream.
    /// </summary>
    /// <param name="pso">The PDF stream object.</param>
    /// <param name="est">The encryption stream type.</param>
    /// <param name="decode">Value indicating whether to decode.</param>
    public PdfMemoryStream GetObjectStream(PdfStreamObject pso, EncryptionStreamType est = EncryptionStreamType.Default, bool decode = true)
    {
      //The 'Length' parameter must be specified by all stream objects.
      int count = pso.Value.GetInt("Length", -1);
      if (count == 0)
      {
        return new PdfMemoryStream();
      }

      // A missing or negative Length is recovered from the current stream position by searching
      // for cs_endstream or cs_endobj. The length is used only when the search succeeds and endObj
      // is 0, the position of cs_endstream in the token array. Otherwise an empty stream is
      // returned.
      if (count < 0)
      {
        //Sometimes we can found objects with invalid stream length - search 'Length' (BaseFonts.pdf in SumatraPDF files)
        int endObj;
        long endStream = GrapeCity.Documents.Common.Util.FindToken(Stream, out endObj, new byte[][] { PdfStreamWriterBase.cs_endstream, PdfStreamWriterBase.cs_endobj });
        if (endStream < 0 || endObj != 0)
        {
          return new PdfMemoryStream();
        }

        count = (int)(endStream - pso.Offset);
      }

      var stream = new PdfMemoryStream(count);
      Stream.Seek(pso.Offset, SeekOrigin.Begin);

      if (decode)
      {
        ImageFilterType filterType;
        IPdfDictHolder decodeParams;
        // Objects listed as unencrypted and cross-reference streams are never decrypted.
        // Decryption is done before the filters are decoded.
        if (Doc.Security.DecryptHandler != null && !UnencryptedObjects.Contains(pso.ObjID) && !pso.IsCrossReferenceStream())
        {
          using (var decryptedStream = new MemoryStream())
          {
            Doc.Security.DecryptHandler.DecryptStream(Stream, decryptedStream, count, est, pso.ObjID.ObjID, pso.ObjID.Gen);
            decryptedStream.Seek(0, SeekOrigin.Begin);
            DecodeFilterBase.ReadStream(decryptedStream, stream, (int)decryptedStream.Length, pso.Value, out filterType, out decodeParams);
          }
        }
        else
        {
          DecodeFilterBase.ReadStream(Stream, stream, count, pso.Value, out filterType,
            out decodeParams);
        }
        stream.FilterType = filterType.ToString();
        stream.DecodeParams = decodeParams;
      }
      else
      {
        if (Doc.Security.DecryptHandler != null && !UnencryptedObjects.Contains(pso.ObjID) && !pso.IsCrossReferenceStream())
        {
          Doc.Security.DecryptHandler.DecryptStream(Stream, stream, count, est, pso.ObjID.ObjID, pso.ObjID.Gen);
        }
        else
        {
          GrapeCity.Documents.Common.Util.CopyStream(Stream, stream, count);
        }

        // Without decoding, the bytes are returned as stored, apart from decryption, and are
        // labelled "Raw" with no decode parameters.
        stream.FilterType = "Raw";
        stream.DecodeParams = null;
      }

      // Rewound so that callers read from the start.
      stream.Seek(0, SeekOrigin.Begin);
      return stream;
    }

    public void SetObjectParsing(PdfObjID objID, bool value)
    {
      var entry = Objects.Get(objID);
      if (entry != null)
      {
        entry.Parsing = value;
      }
    }

    public bool GetObjectParsing(PdfObjID objID)
    {
      var entry = Objects.Get(objID);
      return entry != null && entry.Parsing;
    }

    /// <summary>
    /// The entry must exist, because no null check is made here. It stores the object, ends the
    /// Parsing state, then runs and clears every queued reference callback.
    /// </summary>
    public void SetParsedObject(PdfObjID objID, IPdfIndirectSerializableObject obj)
    {
      obj.OldObjID = objID;
      var entry = Objects.Get(objID);
      entry.ParsedObject = obj;
      entry.Parsing = false;

      if (entry.References != null)
      {
        foreach (var reference in entry.References)
        {
          reference(obj);
        }
        entry.References.Clear();
      }
    }

    public object GetParsedObject(PdfObjID objID)
    {
      return Objects.Get(objID)?.ParsedObject;
    }

    /// <summary>
    /// Runs the callback at once when the object is already built, or queues it for
    /// SetParsedObject. Numbers without an entry are ignored.
    /// </summary>
    public void RegisterObjectReference(PdfObjID objID, SetReferenceDelegate callback)
    {
      var entry = Objects.Get(objID);
      if (entry != null)
      {
        if (entry.ParsedObject != null)
        {
          callback(entry.ParsedObject);
          return;
        }
        if (entry.References == null)
        {
          entry.References = new List<SetReferenceDelegate>();
        }
        entry.References.Add(callback);
      }
    }
    #endregion
  }
}
