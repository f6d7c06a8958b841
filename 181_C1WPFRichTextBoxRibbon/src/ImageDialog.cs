using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using C1.CodeGeneration;
using C1.WPF.Core;
using C1.WPF.RichTextBox.Ribbon.Resources;
using C1.WPF.Input;
using C1.Util.Licensing;
using System.IO;

// ReSharper disable CheckNamespace
namespace C1.WPF.RichTextBox.Ribbon
{
  /// <summary>
  /// Represents a control that provides the image dialog functionality.
  /// </summary>
  [C1TemplatePart(Name = "UrlOKButton", Type = typeof(Button))]
  [C1TemplatePart(Name = "FilePicker", Type = typeof(C1FilePicker))]
  [C1TemplatePart(Name = "FileOKButton", Type = typeof(Button))]
  [C1TemplatePart(Name = "UrlText", Type = typeof(TextBox))]
  [TemplatePart(Name = "UrlOKButton", Type = typeof(Button))]
  [TemplatePart(Name = "FilePicker", Type = typeof(C1FilePicker))]
  [TemplatePart(Name = "FileOKButton", Type = typeof(Button))]
  [TemplatePart(Name = "UrlText", Type = typeof(TextBox))]
  [C1Control]
  public class ImageDialog : Control, IDisposable
  {

    #region fields

    [C1DependencyProperty]
    private string _url;

    [C1DependencyProperty]
    private byte[] _stream;

    [C1DependencyProperty]
    private string _filename;

    [C1DependencyProperty]
    private bool _canUserInsertUrl = true;

    [C1DependencyProperty]
    private bool _canUserInsertFile = true;

    private Button _elementUrlOKButton;
    private C1FilePicker _elementFilePicker;
    private Button _elementFileOKButton;
    private TextBox _elementUrlText;

    /// <summary>
    /// Identifies the <see cref="Url"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty UrlProperty = DependencyPropertyEx.Register<ImageDialog, string>("Url");

    /// <summary>
    /// Identifies the <see cref="Stream"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty StreamProperty = DependencyPropertyEx.Register<ImageDialog, byte[]>("Stream");

    /// <summary>
    /// Identifies the <see cref="Filename"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty FilenameProperty = DependencyPropertyEx.Register<ImageDialog, string>("Filename");

    /// <summary>
    /// Identifies the <see cref="CanUserInsertUrl"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty CanUserInsertUrlProperty = DependencyPropertyEx.Register<ImageDialog, bool>("CanUserInsertUrl", true);

    /// <summary>
    /// Identifies the <see cref="CanUserInsertFile"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty CanUserInsertFileProperty = DependencyPropertyEx.Register<ImageDialog, bool>("CanUserInsertFile", true);

    #endregion fields

    #region ctor

    /// <summary>
    /// Initializes a new instance of the <see cref="ImageDialog"/> class.
    /// </summary>
    public ImageDialog()
    {
      LicenseHelper.Validate(typeof(ImageDialog), this);
    }

    /// <summary>
    /// Finalizes an instance of the <see cref="ImageDialog"/> class. 
    /// </summary>
    ~ImageDialog()
    {
      Dispose(false);
    }

    static ImageDialog()
    {
      DefaultStyleKeyProperty.OverrideMetadata(typeof(ImageDialog), new FrameworkPropertyMetadata(typeof(ImageDialog)));
    }

    #endregion ctor

    #region methods

    /// <summary>
    /// Invoked when the template is applied.
    /// </summary>
    public override void OnApplyTemplate()
    {
      base.OnApplyTemplate();
      IsUIInitialized = true;
      // The template parts are read with "as", so a template missing one leaves its field null,
      // and InitializeUI then fails when it attaches handlers.
      _elementUrlOKButton = GetTemplateChild("UrlOKButton") as Button;
      _elementFilePicker = GetTemplateChild("FilePicker") as C1FilePicker;
      _elementFileOKButton = GetTemplateChild("FileOKButton") as Button;
      _elementUrlText = GetTemplateChild("UrlText") as TextBox;
      // Handlers are attached on every call, so a template applied twice would raise FileSelected
      // and UrlSelected twice per click.
      InitializeUI();
    }

    /// <summary>
    /// Handles the PreviewKeyDown event.
    /// </summary>
    /// <param name="e"></param>
    protected override void OnPreviewKeyDown(KeyEventArgs e)
    {
      // Escape is consumed here and only raises Canceled; other keys go to the base handling.
      if (e.Key.Equals(Key.Escape))
        Canceled?.Invoke(this, e);
      else
        base.OnPreviewKeyDown(e);
    }

    /// <summary>
    /// Releases unmanaged and optionally releases managed code.
    /// </summary>
    /// <param name="disposing">True to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
    protected virtual void Dispose(bool disposing)
    {
      // Dispose can run from both Dispose() and the finalizer; the flag makes the second call a
      // no-op.
      if (IsDisposed)
        return;
      // Template parts are managed objects, so they are touched only on an explicit Dispose, never
      // from the finalizer thread.
      if (disposing)
      {
        if (IsUIInitialized)
        {
          IsUIInitialized = false;
        }
        // The file picker is the only part disposed; the others are only unreferenced.
        _elementFilePicker?.Dispose();
        _elementUrlOKButton = null;
        _elementFilePicker = null;
        _elementFileOKButton = null;
        _elementUrlText = null;
      }

      IsDisposed = true;
    }

    bool IsUIInitialized { get; set; }

#pragma warning disable CS1591
    public bool IsDisposed { get; private set; }
#pragma warning restore CS1591

    /// <summary>
    /// Releases all resources used by the control.
    /// </summary>
    public void Dispose()
    {
      Dispose(true);
      // The finalizer has nothing left to do after an explicit dispose.
      GC.SuppressFinalize(this);
    }

    void InitializeUI()
    {
      _elementFileOKButton.Click += (a, c) =>
      {
        FileSelected?.Invoke(this, EventArgs.Empty);
      };
      _elementUrlOKButton.Click += (a, c) =>
      {
        UrlSelected?.Invoke(this, EventArgs.Empty);
      };
      _elementFilePicker.Filter = Ribbon.Resources.Resources.Insert_InsertImage_FileFilter;
      // The event also fires when the selection is cleared; Stream and Filename then keep the last
      // file's values.
      _elementFilePicker.SelectedFilesChanged += (s, e) =>
      {
        if (_elementFilePicker.HasSelectedFiles)
        {
          // The whole file is read into memory. The cast to int limits this to files under 2 GB,
          // and a length past that range makes ReadBytes receive a negative count.
          using (Stream fs = _elementFilePicker.OpenRead())
          {
            Stream = new BinaryReader(fs).ReadBytes((int)fs.Length);
          }
          // Filename is set after Stream, so a listener reacting to Filename sees the new bytes
          // already in place.
          Filename = _elementFilePicker.SelectedFileName;
        }
      };
      // The file picker is focused first, and the URL box takes focus once it loads, so the URL
      // box ends up focused when both exist.
      _elementFilePicker.Focus();
      _elementUrlText.Loaded += (s, e) =>
      {
        _elementUrlText.Focus();
      };
    }

    #endregion methods

    /// <summary>
    /// Gets or sets the url of the image.
    /// </summary>
    public string Url
    {
      get { return (string)GetValue(UrlProperty); }
      set { SetValue(UrlProperty, value); }
    }

    /// <summary>
    /// Gets or sets the bytes of the image.
    /// </summary>
    public byte[] Stream
    {
      get { return (byte[])GetValue(StreamProperty); }
      set { SetValue(StreamProperty, value); }
    }

    /// <summary>
    /// Gets or sets the name of the image file.
    /// </summary>
    public string Filename
    {
      get { return (string)GetValue(FilenameProperty); }
      set { SetValue(FilenameProperty, value); }
    }
    /// <summary>
    /// Gets or sets whether the user can insert the url of the image.
    /// </summary>
    public bool CanUserInsertUrl
    {
      get { return (bool)GetValue(CanUserInsertUrlProperty); }
      set { SetValue(CanUserInsertUrlProperty, value); }
    }

    /// <summary>
    /// Gets or sets whether the user can insert the file of the image.
    /// </summary>
    public bool CanUserInsertFile
    {
      get { return (bool)GetValue(CanUserInsertFileProperty); }
      set { SetValue(CanUserInsertFileProperty, value); }
    }
    #region events
    /// <summary>
    /// Occurs when the selected file changed.
    /// </summary>
    public event EventHandler FileSelected;

    /// <summary>
    /// Occurs when the url changed.
    /// </summary>
    public event EventHandler UrlSelected;

    internal event EventHandler Canceled;

    #endregion events
  }
}
