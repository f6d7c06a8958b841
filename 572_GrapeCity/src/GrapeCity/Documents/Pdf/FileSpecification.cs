/*
 * Models a PDF file specification: a reference to a file by name, by embedded stream, or both,
 * under five slots (F, UF, DOS, Mac, Unix). The nested Parser accepts either a PDF string, taken
 * as the F file name, or a dictionary, which Read unpacks into the five FileInfo slots along with
 * the scalar keys, the EF and RF stream dictionaries and any unknown keys. GetStream walks the
 * slots in a fixed order. Within each slot it tries the embedded stream, then the named file on
 * disk, then the related files, and returns the first non-null stream. Static factories build
 * specifications for writing from a DOS-style path, an embedded stream or a URI, putting a
 * non-ASCII name into UF.
 */
using System.Collections.Generic;
using System.IO;
using GrapeCity.Documents.Common;
using GrapeCity.Documents.Pdf.Parser;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Writer;
using GrapeCity.Documents.Pdf._Internal;

namespace GrapeCity.Documents.Pdf
{
  /// <summary> 
  /// Represents a file specification, which is a reference to a file or URI.
  /// </summary>
  /// <remarks>
  /// It describes a file system-independent method of locating and opening a file or URI.
  /// </remarks>
  [PdfObjParser(typeof(Parser))]
  internal class FileSpecification : PdfIndirectSerializableObject
  {
    internal class Parser : PdfObjParser<FileSpecification, object>
    {
      public static readonly Parser Instance = new Parser();

      /// <summary>
      /// A PdfString becomes a specification whose only data is File.FileName. Any value exposing a
      /// dictionary is unpacked by Read. Every other value returns false and leaves obj null.
      /// </summary>
      protected override bool TryParse(PdfParser parser, object value, out FileSpecification obj)
      {
        obj = null;

        var str = value as PdfString;
        if (str != null)
        {
          obj = new FileSpecification();
          obj.File.FileName = str.AsString();
          return true;
        }

        var pdh = value as IPdfDictHolder;
        if (pdh != null)
        {
          obj = new FileSpecification();
          obj.Read(parser.Doc, pdh);
          return true;
        }

        return false;
      }
    }
    #region Nested Types

    /// <summary>
    /// Used mainly for writing to the PDF.
    /// </summary>
    public class FileInfo
    {
      #region Protected Fields
      /// <summary>
      /// The specification whose GetStream(name, stream) does the actual lookup for this slot and
      /// for each of its related files.
      /// </summary>
      private FileSpecification _owner;
      private string _fileName;
      private EmbeddedFileStream _embeddedFileStream;
      private RelatedFileCollection _relatedFiles;
      #endregion
      #region Internal Methods
      internal FileInfo(FileSpecification owner)
      {
        _owner = owner;
        // The collection is created with this slot as its owner, so a RelatedFile can walk back up
        // to the specification to resolve its stream.
        _relatedFiles = new RelatedFileCollection(this);
      }

      /// <summary>
      /// True when this slot has its own embedded stream or at least one related-file entry,
      /// whether or not that entry holds a stream.
      /// </summary>
      internal bool AreEmbeddedFileStreamsReferenced()
      {
        return _embeddedFileStream != null || _relatedFiles.Count > 0;
      }

      /// <summary>
      /// The slot's own name and embedded stream are tried first through the owner. Only if that
      /// yields null is each related file tried, in collection order. Returns null when nothing
      /// resolves.
      /// </summary>
      public Stream GetStream()
      {
        Stream stm = _owner.GetStream(_fileName, _embeddedFileStream);
        if (stm != null)
          return stm;
        foreach (RelatedFile rf in _relatedFiles)
        {
          stm = rf.GetStream();
          if (stm != null)
            return stm;
        }
        return null;
      }

      public FileSpecification Owner
      {
        get
        {
          return _owner;
        }
      }

      public string FileName
      {
        get
        {
          return _fileName;
        }
        set
        {
          if (_fileName == value)
            return;
          _fileName = value;
        }
      }

      public EmbeddedFileStream EmbeddedFileStream
      {
        get
        {
          return _embeddedFileStream;
        }
        set
        {
          // The object casts force a reference comparison, so any equality operator defined on
          // EmbeddedFileStream is bypassed.
          if ((object)_embeddedFileStream == (object)value)
            return;
          _embeddedFileStream = value;
        }
      }

      public RelatedFileCollection RelatedFiles
      {
        get
        {
          return _relatedFiles;
        }
      }
      #endregion
    }

    /// <summary>
    /// Narrows the base Owner to FileInfo; because the setter is private, only the constructor
    /// assigns it.
    /// </summary>
    public class RelatedFileCollection : OwnedCollection<RelatedFile>
    {
      #region Constructors
      public RelatedFileCollection(FileInfo owner)
      {
        Owner = owner;
      }
      #endregion
      #region Public Properties
      new public FileInfo Owner
      {
        get { return (FileInfo)base.Owner; }
        private set { base.Owner = value; }
      }
      #endregion
    }

    /// <summary>
    /// A name/stream pair read from an RF array. It reaches its specification through _owner
    /// (collection), then FileInfo, then FileSpecification, so all of these return null until the
    /// entry belongs to a collection.
    /// </summary>
    public class RelatedFile : IOwnedObject
    {
      RelatedFileCollection _owner;
      string _fileName;
      EmbeddedFileStream _embeddedFileStream;

      public RelatedFile(string fileName, EmbeddedFileStream embeddedFileStream)
      {
        _fileName = fileName;
        _embeddedFileStream = embeddedFileStream;
      }

      /// <summary>
      /// Resolves through the specification's lookup using this entry's own name and stream; an
      /// entry without an owner yields null.
      /// </summary>
      public Stream GetStream()
      {
        var fs = FileSpecification;
        if (fs != null)
          return fs.GetStream(_fileName, _embeddedFileStream);
        return null;
      }

      public FileInfo FileInfo
      {
        get
        {
          if (_owner != null)
            return _owner.Owner;
          return null;
        }
      }

      public FileSpecification FileSpecification
      {
        get
        {
          var fi = FileInfo;
          if (fi != null)
            return fi.Owner;
          return null;
        }
      }

      public string FileName
      {
        get { return _fileName; }
      }

      public EmbeddedFileStream EmbeddedFileStream
      {
        get { return _embeddedFileStream; }
      }

      #region IOwnedObject
      /// <summary>
      /// Implemented explicitly; the setter casts to RelatedFileCollection, so assigning any other
      /// non-null type throws InvalidCastException.
      /// </summary>
      object IOwnedObject.Owner
      {
        get
        {
          return _owner;
        }
        set
        {
          _owner = (RelatedFileCollection)value;
        }
      }
      #endregion//IOwnedObject
    }
    #endregion
    #region Data

    /// <summary>
    /// Value used for the V key when the dictionary does not contain it.
    /// </summary>
    private const bool c_DefVolatile = false;

    private string _fileSystem;
    private FileInfo _file;
    private FileInfo _unicodeFile;
    private FileInfo _DOSFile;
    private FileInfo _macFile;
    private FileInfo _unixFile;
    private FileID _ID;
    private bool _volatile;
    private string _desc;
    private string _relationship;

    /// <summary>
    /// Holds the dictionary entries whose keys are not in s_KnownProps; Read fills it.
    /// </summary>
    private PdfDict _unknownProps;
    #endregion Data
    #region Static
    /// <summary>
    /// Keys that Read handles itself. "Type" is listed so that it is not copied into _unknownProps,
    /// even though it is not stored anywhere.
    /// </summary>
    private static readonly HashSet<string> s_KnownProps;
    static FileSpecification()
    {
      s_KnownProps = new HashSet<string>();

      s_KnownProps.Add("FS");	
      s_KnownProps.Add("ID");	
      s_KnownProps.Add("V");	
      s_KnownProps.Add("Desc");	
      s_KnownProps.Add("F");	
      s_KnownProps.Add("UF");	
      s_KnownProps.Add("DOS");	
      s_KnownProps.Add("Mac");	
      s_KnownProps.Add("Unix");	
      s_KnownProps.Add("AFRelationship");	
      s_KnownProps.Add("EF");
      s_KnownProps.Add("Type");
    }
    #endregion Static
    #region Constructors
    /// <summary>
    /// All five slots are created up front and never replaced, so callers can use File, UnicodeFile
    /// and the rest without null checks.
    /// </summary>
    public FileSpecification()
    {
      _file = new FileInfo(this);
      _unicodeFile = new FileInfo(this);
      _DOSFile = new FileInfo(this);
      _macFile = new FileInfo(this);
      _unixFile = new FileInfo(this);
    }
    #endregion//Constructors
    #region Internal Methods

    /// <summary>
    /// After the base load, clears Changed on all five related-file collections so the loaded state
    /// starts out unchanged.
    /// </summary>
    internal override void Loaded(GcPdfDocument doc)
    {
      base.Loaded(doc);
      _file.RelatedFiles.Changed = false;
      _unicodeFile.RelatedFiles.Changed = false;
      _DOSFile.RelatedFiles.Changed = false;
      _macFile.RelatedFiles.Changed = false;
      _unixFile.RelatedFiles.Changed = false;
    }

    void ReadRelatedFiles(GcPdfDocument doc, FileInfo fi, IPdfArrayHolder pah)
    {
      // An RF array alternates name (even index) and stream (odd index). An empty or odd-length
      // array is rejected as a whole; for example, three elements read nothing.
      int cnt = pah.Value.Count;
      if (cnt <= 0 || cnt % 2 != 0)
        return;
      for (int i = 0; i < cnt; i += 2)
      {
        var esf = pah.GetObject<EmbeddedFileStream, EmbeddedFileStream, PdfStreamObject>(doc, i + 1, EmbeddedFileStream.Parser.Instance);
        // The pair is skipped when the stream is missing or could not be parsed, or when it is the
        // same object as the F slot's main embedded stream. That comparison always uses the F
        // slot, whichever slot fi is.
        if (esf != null && (object)_file.EmbeddedFileStream != (object)esf)
        {
          // For example, [(a.txt) 12 0 R (b.txt) 13 0 R] adds two RelatedFile entries, named a.txt
          // and b.txt.
          string fileName = pah.GetString(i);
          fi.RelatedFiles.Add(new RelatedFile(fileName, esf));
        }
      }
    }

    /// <summary>
    /// The scalar keys are read first, then EF, whose keys mirror the slot names; RF is looked up
    /// only inside EF. The EF main streams must be assigned before ReadRelatedFiles runs, because
    /// its duplicate check reads _file.EmbeddedFileStream.
    /// </summary>
    void Read(GcPdfDocument doc, IPdfDictHolder pdh)
    {
      _fileSystem = pdh.GetName("FS");
      _ID = FileID.Create(doc, pdh, "ID");
      _volatile = pdh.GetBool("V", c_DefVolatile);
      _desc = pdh.GetString("Desc");
      _file.FileName = pdh.GetString("F");
      _unicodeFile.FileName = pdh.GetString("UF");
      _DOSFile.FileName = pdh.GetString("DOS");
      _macFile.FileName = pdh.GetString("Mac");
      _unixFile.FileName = pdh.GetString("Unix");
      _relationship = pdh.GetName("AFRelationship");

      IPdfDictHolder efs;
      if (pdh.TryGetDict("EF", out efs))
      {
        _file.EmbeddedFileStream = efs.GetObject<EmbeddedFileStream, EmbeddedFileStream, PdfStreamObject>(doc, "F", EmbeddedFileStream.Parser.Instance);
        _unicodeFile.EmbeddedFileStream = efs.GetObject<EmbeddedFileStream, EmbeddedFileStream, PdfStreamObject>(doc, "UF", EmbeddedFileStream.Parser.Instance);
        _DOSFile.EmbeddedFileStream = efs.GetObject<EmbeddedFileStream, EmbeddedFileStream, PdfStreamObject>(doc, "DOS", EmbeddedFileStream.Parser.Instance);
        _macFile.EmbeddedFileStream = efs.GetObject<EmbeddedFileStream, EmbeddedFileStream, PdfStreamObject>(doc, "Mac", EmbeddedFileStream.Parser.Instance);
        _unixFile.EmbeddedFileStream = efs.GetObject<EmbeddedFileStream, EmbeddedFileStream, PdfStreamObject>(doc, "Unix", EmbeddedFileStream.Parser.Instance);

        IPdfDictHolder rf;
        if (efs.TryGetDict("RF", out rf))
        {
          IPdfArrayHolder pah;
          if (rf.TryGetArray("F", out pah))
            ReadRelatedFiles(doc, _file, pah);
          if (rf.TryGetArray("UF", out pah))
            ReadRelatedFiles(doc, _unicodeFile, pah);
          if (rf.TryGetArray("DOS", out pah))
            ReadRelatedFiles(doc, _DOSFile, pah);
          if (rf.TryGetArray("Mac", out pah))
            ReadRelatedFiles(doc, _macFile, pah);
          if (rf.TryGetArray("Unix", out pah))
            ReadRelatedFiles(doc, _unixFile, pah);
        }
      }

      // Keys not handled above are kept in _unknownProps instead of being dropped.
      pdh.Value.CopyToExcluding(ref _unknownProps, s_KnownProps);
    }
    #endregion Internal Methods
    #region Private Methods
    /// <summary>
    /// Tries the embedded stream first, then fileName as a path on disk, opened read-only with read
    /// sharing; the caller owns any returned FileStream. A name starting with '/' is then retried
    /// as a drive path, e.g. "/c/dir/f.pdf" becomes "c/dir/f.pdf" and then "c:/dir/f.pdf". This
    /// reverses what FromDOSFileName produces for a single-letter drive.
    /// </summary>
    internal Stream GetStream(string fileName, EmbeddedFileStream efs)
    {
      Stream stm = efs == null ? null : efs.GetStream();
      if (stm != null)
        return stm;
      if (string.IsNullOrEmpty(fileName))
        return null;

      if (System.IO.File.Exists(fileName))
        return new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);

      if (fileName.StartsWith("/"))
      {
        fileName = fileName.Substring(1).Insert(1, ":");
        if (System.IO.File.Exists(fileName))
          return new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);        
      }

      return null;
    }
    #endregion
    #region Public Methods
    /// <summary>
    /// Looks only at each slot's main embedded stream; related files are not counted, unlike
    /// AreEmbeddedFileStreamsReferenced.
    /// </summary>
    public bool HasEmbeddedFileStream
    {
      get
      {
        return _file.EmbeddedFileStream != null ||
          _unicodeFile.EmbeddedFileStream != null ||
          _DOSFile.EmbeddedFileStream != null ||
          MacFile.EmbeddedFileStream != null ||
          UnixFile.EmbeddedFileStream != null;
      }
    }

    /// <summary>
    /// Slot order is F, UF, DOS, Mac, Unix; the first non-null stream wins, and later slots are not
    /// touched.
    /// </summary>
    public Stream GetStream()
    {
      Stream stm = _file.GetStream();
      if (stm != null)
        return stm;
      stm = _unicodeFile.GetStream();
      if (stm != null)
        return stm;
      stm = _DOSFile.GetStream();
      if (stm != null)
        return stm;
      stm = _macFile.GetStream();
      if (stm != null)
        return stm;
      stm = _unixFile.GetStream();
      if (stm != null)
        return stm;
      return null;
    }
    #endregion Public Methods

    #region Public Properties
    /// <summary>
    /// Stores the FS name read from the dictionary; FromURI sets it to "URI".
    /// </summary>
    public string FileSystem
    {
      get
      {
        return _fileSystem;
      }
      set
      {
        if (_fileSystem == value)
          return;
        _fileSystem = value;
      }
    }

    public FileInfo File
    {
      get
      {
        return _file;
      }
    }

    public FileInfo UnicodeFile
    {
      get
      {
        return _unicodeFile;
      }
    }

    public FileInfo DOSFile
    {
      get
      {
        return _DOSFile;
      }
    }

    public FileInfo MacFile
    {
      get
      {
        return _macFile;
      }
    }

    public FileInfo UnixFile
    {
      get
      {
        return _unixFile;
      }
    }

    /// <summary>
    /// Assignment compares references, so only a different FileID object replaces the current one.
    /// </summary>
    public FileID ID
    {
      get
      {
        return _ID;
      }
      set
      {
        if ((object)_ID == (object)value)
          return;
        _ID = value;
      }
    }

    public bool Volatile
    {
      get
      {
        return _volatile;
      }
      set
      {
        if (_volatile == value)
          return;
        _volatile = value;
      }
    }

    public string Desc
    {
      get
      {
        return _desc;
      }
      set
      {
        if (_desc == value)
          return;
        _desc = value;
      }
    }

    /// <summary>
    /// Stores the AFRelationship name, read as a name rather than as a string.
    /// </summary>
    public string Relationship
    {
      get
      {
        return _relationship;
      }
      set
      {
        if (_relationship == value)
          return;
        _relationship = value;
      }
    }

    /// <summary>
    /// A rooted path has every colon removed, its backslashes turned into slashes and a leading
    /// slash added: "C:\dir\f.txt" becomes "/C/dir/f.txt". A relative "dir\f.txt" becomes
    /// "dir/f.txt". A non-ASCII result goes unchanged into UF, while F gets a copy from
    /// ReplaceNonAscii with '.' passed as the substitute character.
    /// </summary>
    public static FileSpecification FromDOSFileName(string fileName)
    {
      if (!string.IsNullOrEmpty(fileName))
      {
        if (Path.IsPathRooted(fileName))
          fileName = "/" + fileName.Replace(":", "").Replace("\\", "/");
        else
          fileName = fileName.Replace('\\', '/');
      }

      FileSpecification fs = new FileSpecification();
      if (string.IsNullOrEmpty(fileName) || GrapeCity.Documents.Common.Util.IsAscii(fileName))
        fs.File.FileName = fileName;
      else
      {
        const string unsupportedNameSymbol = ".";
        fs.File.FileName = GrapeCity.Documents.Common.Util.ReplaceNonAscii(
          fileName,
          unsupportedNameSymbol[0]);
        fs.UnicodeFile.FileName = fileName;
      }
      return fs;
    }
    /// <summary>
    /// F always receives the stream and the ReplaceNonAscii form of the name, even when the name is
    /// already ASCII. UF is filled only for a non-empty non-ASCII name, and it shares the same
    /// stream object with F.
    /// </summary>
    public static FileSpecification FromEmbeddedStream(string fileName, EmbeddedFileStream embeddedFileStream, string description = null)
    {      
      var fs=new FileSpecification();
      fs.Desc = description;

      const string unsupportedNameSymbol = ".";
      string name8len = GrapeCity.Documents.Common.Util.ReplaceNonAscii(
                  fileName,
                  unsupportedNameSymbol[0]);

      fs.File.EmbeddedFileStream = embeddedFileStream;
      fs.File.FileName = name8len;
      if (!string.IsNullOrEmpty(fileName) && !GrapeCity.Documents.Common.Util.IsAscii(fileName))
      {
        fs.UnicodeFile.EmbeddedFileStream = embeddedFileStream;
        fs.UnicodeFile.FileName = fileName;
      }

      return fs;
    }

    /// <summary>
    /// Works like FromEmbeddedStream, but the name comes from the stream's data provider when that
    /// provider is a PdfFileStreamProvider; otherwise the name passed on is null.
    /// </summary>
    public static FileSpecification FromEmbeddedFile(EmbeddedFileStream embeddedFileStream, string description = null)
    {
      var fs = new FileSpecification();
      fs.Desc = description;

      var stm = embeddedFileStream.Data as PdfFileStreamProvider;
      string fileName = stm?.FileName;

      const string unsupportedNameSymbol = ".";
      string name8len = GrapeCity.Documents.Common.Util.ReplaceNonAscii(
                  fileName,
                  unsupportedNameSymbol[0]);

      fs.File.EmbeddedFileStream = embeddedFileStream;
      fs.File.FileName = name8len;
      if (!string.IsNullOrEmpty(fileName) && !GrapeCity.Documents.Common.Util.IsAscii(fileName))
      {
        fs.UnicodeFile.EmbeddedFileStream = embeddedFileStream;
        fs.UnicodeFile.FileName = fileName;
      }
      return fs;
    }

    /// <summary>
    /// An ASCII URI goes only into F. A non-ASCII URI goes only into UF, which leaves File.FileName
    /// null in that case.
    /// </summary>
    public static FileSpecification FromURI(string uri)
    {
      var res = new FileSpecification();
      res.FileSystem = "URI";
      if (GrapeCity.Documents.Common.Util.IsAscii(uri))
        res.File.FileName = uri;
      else
        res.UnicodeFile.FileName = uri;

      return res;
    }
    #endregion//Public Properties
  }
}
