using System;
using C1.Xaml.Document.Export;
using System.Collections.Generic;
using System.IO;
using Windows.Foundation;
using Windows.Storage;
using Windows.Storage.Streams;
using C1.Zip;

namespace C1.Xaml.Document.Export
{
  /// <summary>
  /// Represents the document exporter.
  /// </summary>
  public abstract class Exporter : IDisposable
  {
    private DocumentInfo _documentInfo;
    private bool _showOptions;
    private bool _useZipForMultipleFiles;
    private int? _maxPageNumber;

    /// <summary>
    /// Indicates that the exporter can export several consecutive Stream.
    /// </summary>
    protected bool m_MultiFile = false;
    private string _fileName;
    private OutputRange _range = OutputRange.All;
    private List<string> _outputFiles = new List<string>();

    #region ctors

    /// <summary>
    /// Initializes new instance of the class.
    /// </summary>
    protected Exporter()
    {
    }


    #endregion

    #region Object Model

    /// <exclude/>
    public abstract ExportProvider ExportProvider { get; }

    /// <summary>
    /// The finalizer calls the virtual Dispose, so overrides must tolerate running on the finalizer
    /// thread.
    /// </summary>
    ~Exporter()
    {
      Dispose();
    }

    #region private export stream

    /// <summary>
    /// Buffers a zip entry in memory and copies it to the base stream only on Dispose, so entry
    /// data is written only if the stream is disposed.
    /// </summary>
    internal class ExportStream : IRandomAccessStream
    {
      private Stream _baseStream;
      private MemoryStream _stream;
      private IRandomAccessStream _ras;

      public ExportStream(Stream stream)
      {
        _baseStream = stream;
       
        _stream = new MemoryStream();
        _ras =_stream.AsRandomAccessStream();
      }

      #region Implementation IRandomAccessStream

      public bool CanRead
      {
        get { return true; }
      }

      public bool CanWrite
      {
        get { return true; }
      }

      public ulong Position
      {
        get { return _ras.Position; }
      }

      public ulong Size
      {
        get
        {
          return _ras.Size;
        }
        set
        {
          _ras.Size = value;
        }
      }

      public IRandomAccessStream CloneStream()
      {
        return _ras.CloneStream();
      }

      /// <summary>
      /// Order matters: rewind, copy, then flush and close the base stream before releasing the
      /// buffer; a second call returns early.
      /// </summary>
      public void Dispose()
      {
        if (_ras == null)
          return;

        _stream.Seek(0, SeekOrigin.Begin);
        Utils.CopyStream(_stream, _baseStream);
        _baseStream.Flush();
        _baseStream.Dispose();
        _baseStream = null;
      
        _stream.Flush();
        _stream.Dispose();
        _stream = null;

        _ras.Dispose();
        _ras = null;
      }

      public IAsyncOperation<bool> FlushAsync()
      {
        return _ras.FlushAsync();
      }

      public IInputStream GetInputStreamAt(ulong position)
      {
        return _ras.GetInputStreamAt(position);
      }

      public IOutputStream GetOutputStreamAt(ulong position)
      {
        return _ras.GetOutputStreamAt(position);
      }

      public IAsyncOperationWithProgress<IBuffer, uint> ReadAsync(IBuffer buffer, uint count, InputStreamOptions options)
      {
        return _ras.ReadAsync(buffer, count, options);
      }

      public void Seek(ulong position)
      {
        _ras.Seek(position); 
      }

      public IAsyncOperationWithProgress<uint, uint> WriteAsync(IBuffer buffer)
      {
        return _ras.WriteAsync(buffer);
      }

      #endregion
    }

#endregion

    /// <summary>
    /// Returns the caller's stream unchanged when one is set; otherwise opens a file that
    /// PreviewFile then exposes.
    /// </summary>
    internal IOutputStream GetMainStream()
    {
      if (_stream != null)
        return _stream;

      if (_storageFile != null)
      {
        _previewFile = _storageFile;
        _outputFiles.Add(_storageFile.Path);
      }
      else
      {
        // Needs StorageFolder and FileName when neither Stream nor StorageFile is set; an existing
        // file is replaced.
        _previewFile = _storageFolder.CreateFileAsync(_fileName, CreationCollisionOption.ReplaceExisting).WaitResult();
        _outputFiles.Add(_fileName);
      }
     
      // Blocks on the async open; EndExport flushes and disposes this stream.
      _mainRandomAccessStream = _previewFile.OpenAsync(FileAccessMode.ReadWrite).WaitResult();
      return _mainRandomAccessStream;
    }

    /// <summary>
    /// Opens an output for one of several files, either as an entry of one shared zip package or as
    /// a separate file in StorageFolder.
    /// </summary>
    internal IRandomAccessStream GetStream(string fileName)
    {
      // Without a folder, separate files cannot be created, so zip output is used even when
      // UseZipForMultipleFiles is false.
      if (_useZipForMultipleFiles || _storageFolder == null)
      {
        // The zip package is created once and reused for later entries until EndExport closes it.
        if (_zipFile == null)
        {
          if (_stream != null)
          {
            _zipFile = new C1ZipFile(_stream.AsStreamForWrite(), true);
          }
          else
          {
            if (_storageFile != null)
            {
              _previewFile = _storageFile;
              _outputFiles.Add(_storageFile.Name);
            }
            else
            {
              _previewFile = _storageFolder.CreateFileAsync(_fileName, CreationCollisionOption.ReplaceExisting).WaitResult();
              _outputFiles.Add(_fileName);
            }
            _mainRandomAccessStream = _previewFile.OpenAsync(FileAccessMode.ReadWrite).WaitResult();
            _mainStream = _mainRandomAccessStream.AsStreamForWrite();
            _zipFile = new C1ZipFile(_mainStream, true);
          }
        }

        return new ExportStream(_zipFile.Entries.OpenWriter(fileName, true));
      }
      else
      {
        string path;

        // Picks the file path: an empty FileName or a rooted name is used as is, a name equal to
        // FileName's file part maps to FileName, and any other name gets a prefix. For example
        // FileName "out/rep.html" and "img1.png" give "out/rep_img1.png".
        if (string.IsNullOrEmpty(_fileName))
        {
          path = fileName;
        }
        else if (Path.IsPathRooted(fileName))
        {
          path = fileName;
        }
        else if (string.Compare(Path.GetFileName(_fileName), fileName, StringComparison.CurrentCultureIgnoreCase) == 0)  
        {
          path = _fileName;
        }
        else
        {
          path = Path.Combine(Path.GetDirectoryName(_fileName),
            string.Format("{0}_{1}", Path.GetFileNameWithoutExtension(_fileName), fileName));
        }

        _outputFiles.Add(path);

        var sf= _storageFolder.CreateFileAsync(path, CreationCollisionOption.ReplaceExisting).WaitResult();
        // The first file created becomes the preview file.
        if (_previewFile == null)
          _previewFile = sf;
        
        return sf.OpenAsync(FileAccessMode.ReadWrite).WaitResult();
      }
    }

    
    C1ZipFile _zipFile;

    IStorageFolder _storageFolder;
    IStorageFile _storageFile;
    IOutputStream _stream;
    IRandomAccessStream _mainRandomAccessStream;
    Stream _mainStream;


    /// <summary>
    /// Order matters: the zip is closed first so its directory is written, then the wrapper is
    /// flushed, then the random-access stream; disposal comes last.
    /// </summary>
    internal void EndExport()
    {
      if (_zipFile != null)
      {
        _zipFile.Close();
        _zipFile = null;
      }

      if (_mainStream != null)
        _mainStream.Flush();

      if (_mainRandomAccessStream != null)
        _mainRandomAccessStream.FlushAsync().WaitResult();

      if (_mainStream != null)
      {
        _mainStream.Dispose();
        _mainStream = null;
      }

      if (_mainRandomAccessStream != null)
      {
        _mainRandomAccessStream.Dispose();
        _mainRandomAccessStream = null;
      }
    }

    /// <summary>
    /// EndExport runs even when the export throws, so open files are flushed and released.
    /// </summary>
    internal void Export(IExecutionContext context)
    {
      try
      {
        InternalExport(context);
      }
      finally
      {
        EndExport();
      }
    }

    IStorageFile _previewFile;


    /// <summary>
    /// Gets the storage file which are exposed by the exporter to preview exported document.
    /// </summary>
    public IStorageFile PreviewFile
    {
      get
      {
        return _previewFile;
      }
    }

    /// <inheritdoc/>
    public virtual void Dispose()
    {
    }


    /// <summary>
    /// Determines whether the exporter can export document within the specified output range.
    /// </summary>
    /// <param name="rangeType">The range that should be tested.</param>
    public virtual bool CanExportRange(OutputRangeType rangeType)
    {
      // The base exporter supports only full-document output; derived exporters widen this.
      return rangeType == OutputRangeType.All;
    }

    internal int? MaxPageNumber
    {
        get { return _maxPageNumber;  }
        set { _maxPageNumber = value; }
    }

    /// <summary>
    /// Displays exporter options dialog.
    /// </summary>
    /// <returns>True if user made OK choice and configured options.</returns>
    public virtual bool ShowOptionsDialog()
    {
      if (!ExportProvider.CanShowOptions)
        return false;
          
      return false;
    }

    #endregion

    #region Public interface

    /// <summary>
    /// Gets or sets a value indicating whether the exporter should show dialog with options before exporting.
    /// </summary>
    public bool ShowOptions
    {
      get { return _showOptions; }
      set { _showOptions = value; }
    }


    /// <summary>
    /// Gets or sets the output file name.
    /// </summary>
    public string FileName
    {
      get { return _fileName; }
      set
      {
        _fileName = value;
      }
    }

    /// <summary>
    /// Gets or sets a folder where the file should be created.
    /// </summary>
    public IStorageFolder StorageFolder
    {
      get { return _storageFolder; }
      set { _storageFolder = value; }
    }

    /// <summary>
    /// Gets or sets a file where the data is exported.
    /// </summary>
    public IStorageFile StorageFile
    {
      get { return _storageFile; }
      set
      {
        _storageFile = value;
      }
    }
    
    /// <summary>
    /// Gets or sets an output stream where the data is exported.
    /// </summary>
    public IOutputStream Stream
    {
      get { return _stream; }
      set { _stream = value; }
    }

    /// <summary>
    /// Gets a value indicating whether the exporter can export several consecutive streams.
    /// </summary>
    public bool MultiFile
    {
      get { return m_MultiFile; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the exporter should use zip output for multiple files.
    /// </summary>
    /// <remarks>
    /// For example, the HTML exporter can export several html fragments that will be aggregated into the zip package.
    /// </remarks>
    public bool UseZipForMultipleFiles
    {
      get { return _useZipForMultipleFiles; }
      set { _useZipForMultipleFiles = value; }
    }

    /// <summary>
    /// Gets a value indicating list of the output files.
    /// </summary>
    public List<string> OutputFiles
    {
      get { return _outputFiles; }
    }

    /// <summary>
    /// Gets or sets an OutputRange instance that specifies pages that should be exported.
    /// </summary>
    public OutputRange Range
    {
      get { return _range; }
      set
      {
        // Null is rejected; the default range is OutputRange.All.
        if (value == null)
          throw new ArgumentException();
        _range = value;
      }
    }

    /// <summary>
    /// Gets or sets an DocumentInfo instance with information about document.
    /// </summary>
    public DocumentInfo DocumentInfo 
    {
      get { return _documentInfo; }
      set { _documentInfo = value; }
    }

    #endregion

    /// <summary>
    /// Exports data to file, stream of other medium.
    /// </summary>
    /// <param name="context">A class that contains info on cancellation, progress reository and completion event.</param>
    internal abstract void InternalExport(IExecutionContext context);
    }
}
