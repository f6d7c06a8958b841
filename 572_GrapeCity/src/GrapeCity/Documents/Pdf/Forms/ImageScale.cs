using GrapeCity.Documents.Common;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Annotations;
using System.Drawing;

namespace GrapeCity.Documents.Pdf.Forms
{
  /// <summary>
  /// A description of additional positioning and scaling rules applied after the widget annotation’s IF entry rules have been applied.
  /// </summary>
  internal class ImageScale : NotifyObject
  {
    private const ImageScaleMode c_DefMode = ImageScaleMode.Always;
    private const bool c_DefProportional = true;
    private const float c_DefPositionX = 0.5f;
    private const float c_DefPositionY = 0.5f;
    private const bool c_DefIgnoreBorder = false;
    private ImageScaleMode _mode;
    private bool _proportional = true;
    private PointF _position = new PointF(0.5f, 0.5f);
    private bool _ignoreBorder;
    internal static readonly ImageScale Default = new ImageScale();

    /// <summary>
    /// Constructs a new instance of the <see cref="T:GrapeCity.Documents.Pdf.Forms.ImageScale" /> class.
    /// </summary>
    public ImageScale()
    {
    }

    /// <summary>
    /// Reads the icon fit dictionary; each missing entry keeps its current value, not the default.
    /// </summary>
    internal void Read(GcPdfDocument doc, IPdfDictHolder pdh)
    {
      string resultName;
      // Any SW name other than B, S or N, including A, sets Always.
      if (pdh.TryGetName("SW", out resultName, true))
      {
        switch (resultName)
        {
          case "B":
            this._mode = ImageScaleMode.Bigger;
            break;
          case "S":
            this._mode = ImageScaleMode.Smaller;
            break;
          case "N":
            this._mode = ImageScaleMode.Never;
            break;
          default:
            this._mode = ImageScaleMode.Always;
            break;
        }
      }
      // Unlike the other entries, a missing S resets Proportional to true; only a name other than
      // P makes it false.
      this._proportional = pdh.GetName("S", "P") == "P";
      float[] resultArray;
      // A position is taken only from an A array of exactly two numbers, for example [0 1] for the
      // top left; other lengths are ignored.
      if (pdh.TryGetFloatArray("A", out resultArray, false) && resultArray.Length == 2)
        this._position = new PointF(resultArray[0], resultArray[1]);
      this._ignoreBorder = pdh.GetBool("FB", false);
    }

    /// <summary>
    /// Assigns the value of the provided <see cref="T:GrapeCity.Documents.Pdf.Forms.ImageScale" /> object to the current object.
    /// </summary>
    /// <param name="source">An <see cref="T:GrapeCity.Documents.Pdf.Forms.ImageScale" /> object the value of which is assigned to the current object.</param>
    public void AssignFrom(ImageScale source)
    {
      // Copies the fields directly, so no PropertyChanged is raised.
      this._mode = source._mode;
      this._proportional = source._proportional;
      this._position = source._position;
      this._ignoreBorder = source._ignoreBorder;
    }

    /// <summary>
    /// Gets or sets a value that specifies when the annotation's appearance stream should be used to replace the icon associated with the widget annotation.
    /// </summary>
    /// <remarks>The default is <see cref="F:GrapeCity.Documents.Pdf.Forms.ImageScaleMode.Always" />. </remarks>
    public ImageScaleMode Mode
    {
      get => this._mode;
      set
      {
        if (this._mode == value)
          return;
        this._mode = value;
        this.OnPropertyChanged(nameof (Mode));
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether to preserve the aspect ratio of the icon.
    /// </summary>
    /// <remarks>The default is <see langword="true" />. </remarks>
    public bool Proportional
    {
      get => this._proportional;
      set
      {
        if (this._proportional == value)
          return;
        this._proportional = value;
        this.OnPropertyChanged(nameof (Proportional));
      }
    }

    /// <summary>
    /// Gets or sets a value that specifies the portion of the extra space to allot at the left and bottom of the icon.
    /// The remainder of the extra space is allotted at the right and top.
    /// Value (0.0, 0.0) means put icon at bottom left corner of rectangle, (0.5, 0.5) - center, (1. 1.) - top right corner.
    /// </summary>
    public PointF Position
    {
      get => this._position;
      set
      {
        if (this._position == value)
          return;
        this._position = value;
        this.OnPropertyChanged(nameof (Position));
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the annotation's appearance stream should be shown using the full dimensions of the widget annotation rectangle, ignoring the annotation's border width.
    /// </summary>
    /// <remarks>The default is <see langword="false" />.</remarks>
    public bool IgnoreBorder
    {
      get => this._ignoreBorder;
      set
      {
        if (this._ignoreBorder == value)
          return;
        this._ignoreBorder = value;
        this.OnPropertyChanged(nameof (IgnoreBorder));
      }
    }
  }
}
