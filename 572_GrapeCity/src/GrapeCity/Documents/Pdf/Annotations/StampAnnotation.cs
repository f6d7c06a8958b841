/*
 * Holds the state of a PDF rubber-stamp annotation: the stamp name, the text font, whether the
 * user name and creation date are shown, and the date format. The static constructor builds a
 * table that maps each standard stamp name to a localized caption. It also adds Name to the known
 * dictionary keys. The instance constructor sets a solid 2-unit blue-violet border and uses the
 * same color for the annotation. It also subscribes to the border, so any border change asks for a
 * new appearance. Read loads only the stamp name. Each appearance-related setter signals a change
 * only when the value really differs.
 */
using C1.Xaml.Document.Util;
using GrapeCity.Documents.Drawing;
using GrapeCity.Documents.Pdf.Core;
using GrapeCity.Documents.Pdf.Graphics;
using GrapeCity.Documents.Pdf.Localization;
using GrapeCity.Documents.Pdf.Resources;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Text;
using GrapeCity.Documents.Pdf.Util;
using GrapeCity.Documents.Text;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Numerics;

namespace GrapeCity.Documents.Pdf.Annotations
{
  internal class StampAnnotation : MarkupAnnotation
  {
    /// <summary>
    /// Kept as a string rather than the enum, so a Name value outside StampAnnotationIcon is stored
    /// by Read exactly as written.
    /// </summary>
    private string _icon = StampAnnotationIcon.Draft.ToString();
    /// <summary>
    /// New stamps use Helvetica until Font is set.
    /// </summary>
    private GrapeCity.Documents.Text.Font _font = StandardFonts.Helvetica;
    private const StampAnnotationIcon c_DefIcon = StampAnnotationIcon.Draft;
    private const bool c_DefShowUserName = false;
    private const bool c_DefShowCreationDate = false;
    /// <summary>
    /// Keys are enum member names from ToString, for example "Draft" maps to Strings.StampDraft. A
    /// lookup must use that exact spelling.
    /// </summary>
    private static readonly Dictionary<string, string> s_Captions;
    private bool _showUserName;
    private bool _showCreationDate;
    /// <summary>
    /// Null until set, since neither Read nor the constructors assign it.
    /// </summary>
    private string _creationDateFormat;
    private protected static readonly HashSet<string> s_KnownProps;

    static StampAnnotation()
    {
      StampAnnotation.s_Captions = new Dictionary<string, string>();
      // The parent set is copied, so adding "Name" does not affect MarkupAnnotation.s_KnownProps.
      HashSet<string> stringSet = new HashSet<string>((IEnumerable<string>) MarkupAnnotation.s_KnownProps);
      stringSet.Add("Name");
      StampAnnotation.s_KnownProps = stringSet;
      StampAnnotation.s_Captions[StampAnnotationIcon.Approved.ToString()] = Strings.StampApproved;
      StampAnnotation.s_Captions[StampAnnotationIcon.AsIs.ToString()] = Strings.StampAsIs;
      StampAnnotation.s_Captions[StampAnnotationIcon.Confidential.ToString()] = Strings.StampConfidential;
      StampAnnotation.s_Captions[StampAnnotationIcon.Departmental.ToString()] = Strings.StampDepartmental;
      StampAnnotation.s_Captions[StampAnnotationIcon.Draft.ToString()] = Strings.StampDraft;
      StampAnnotation.s_Captions[StampAnnotationIcon.Experimental.ToString()] = Strings.StampExperimental;
      StampAnnotation.s_Captions[StampAnnotationIcon.Expired.ToString()] = Strings.StampExpired;
      StampAnnotation.s_Captions[StampAnnotationIcon.Final.ToString()] = Strings.StampFinal;
      StampAnnotation.s_Captions[StampAnnotationIcon.ForComment.ToString()] = Strings.StampForComment;
      StampAnnotation.s_Captions[StampAnnotationIcon.ForPublicRelease.ToString()] = Strings.StampForPublicRelease;
      StampAnnotation.s_Captions[StampAnnotationIcon.NotApproved.ToString()] = Strings.StampNotApproved;
      StampAnnotation.s_Captions[StampAnnotationIcon.NotForPublicRelease.ToString()] = Strings.StampNotForPublicRelease;
      StampAnnotation.s_Captions[StampAnnotationIcon.Sold.ToString()] = Strings.StampSold;
      StampAnnotation.s_Captions[StampAnnotationIcon.TopSecret.ToString()] = Strings.StampTopSecret;
    }

    public StampAnnotation()
    {
      // "S" is the PDF border style name for a solid border.
      this.Border.mi_StyleName = "S";
      this.Border.mi_Width = 2f;
      this.Border.mi_Color = Color.BlueViolet;
      // Color is a struct, so the annotation color starts equal to the border color but does not
      // follow later border color changes.
      this.m_Color = this.Border.mi_Color;
      // Because of this subscription, BorderWidth and any other Border change reach
      // OnPropertyAffectingAppearanceChanged even though those setters don't call it.
      this.Border.PropertyChanged += new PropertyChangedEventHandler(this.OnBorderPropertyChanged);
    }

    /// <summary>
    /// Subscribed to the border in the constructor.
    /// </summary>
    private void OnBorderPropertyChanged(object sender, PropertyChangedEventArgs propertyName) => this.OnPropertyAffectingAppearanceChanged();

    internal override HashSet<string> GetKnownProps() => StampAnnotation.s_KnownProps;

    internal override string GetPdfType() => "Stamp";

    internal override void Read(GcPdfDocument doc, IPdfDictHolder pdh)
    {
      base.Read(doc, pdh);
      // A dictionary without Name falls back to "Draft", the same value as the field initializer.
      this._icon = pdh.GetName("Name", StampAnnotationIcon.Draft.ToString());
    }

    public string Icon
    {
      get => this._icon;
      set
      {
        if (this._icon == value)
          return;
        this._icon = value;
        // A real change to the stamp name invalidates the appearance. Setting the same value does
        // nothing.
        this.OnPropertyAffectingAppearanceChanged();
      }
    }

    public GrapeCity.Documents.Text.Font Font
    {
      get => this._font;
      set
      {
        if (this._font == value)
          return;
        this._font = value;
        this.OnPropertyAffectingAppearanceChanged();
      }
    }

    public bool ShowUserName
    {
      get => this._showUserName;
      set
      {
        if (this._showUserName == value)
          return;
        this._showUserName = value;
        this.OnPropertyAffectingAppearanceChanged();
      }
    }

    public bool ShowCreationDate
    {
      get => this._showCreationDate;
      set
      {
        if (this._showCreationDate == value)
          return;
        this._showCreationDate = value;
        this.OnPropertyAffectingAppearanceChanged();
      }
    }

    public string CreationDateFormat
    {
      get => this._creationDateFormat;
      set
      {
        if (this._creationDateFormat == value)
          return;
        this._creationDateFormat = value;
        this.OnPropertyAffectingAppearanceChanged();
      }
    }

    /// <summary>
    /// Forwards to Border. The appearance update comes from the border's PropertyChanged handler,
    /// not from this setter.
    /// </summary>
    public float BorderWidth
    {
      get => this.Border.Width;
      set => this.Border.Width = value;
    }
  }
}
