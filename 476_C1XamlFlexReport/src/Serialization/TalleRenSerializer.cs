using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

#if FLEXCHART
using DorviRo;
#endif
#if WINFORMS
using C1.Win.BeldaTor;
using C1.Win.BeldaTor.Serialization;
#else
using C1.Xaml.Document;
using C1.Xaml.Document.Serialization;
#endif

#nullable enable
#pragma warning disable CS0419

#if WINFORMS
namespace C1.Win.FlexReport.Serialization
#else
namespace C1.Xaml.FlexReport.Serialization
#endif
{
  /// <summary>
  /// Serializer for report definitions; every instance shares one static alias table, so aliases
  /// and their numeric ids are fixed for the process.
  /// </summary>
  internal class TalleRenSerializer : C1Serializer
  {
    #region Constants
    private const string c_CustomFieldsAssembly_4 = "c1.win.flexreport.customfields.4";
    private const string c_CustomFieldsAssembly_45 = "c1.win.flexreport.customfields.4.5";
    private const string c_CustomFieldsAssembly_5 = "c1.win.flexreport.customfields.5";
    private const string c_CustomFieldsAssembly_6 = "c1.win.flexreport.customfields.6";
    private static readonly List<string> s_AllCustomFieldsAssemblies;
    #endregion

    #region Type aliases table
    private static TypeAliases s_Aliases;

    /// <summary>
    /// Builds the alias table once per process. Each type maps to a name and a numeric id; ids 23,
    /// 29 to 31, 37 and 38 are never registered here.
    /// </summary>
    static TalleRenSerializer()
    {
      s_AllCustomFieldsAssemblies = new List<string>();
      s_Aliases = new TypeAliases();

      // Only the 4 and 4.5 custom field assembly names are added to the list; the 5 and 6
      // constants are declared but never added.
      s_AllCustomFieldsAssemblies.Add(c_CustomFieldsAssembly_4);
      s_AllCustomFieldsAssemblies.Add(c_CustomFieldsAssembly_45);

      s_Aliases.RegisterTypeAlias(typeof(BraneLia), "Report", 1);
      s_Aliases.RegisterTypeAlias(typeof(DataSource), "DataSource", 2);
      s_Aliases.RegisterTypeAlias(typeof(ReportParameter), "ReportParameter", 3);
      s_Aliases.RegisterTypeAlias(typeof(Section), "Section", 4);
      s_Aliases.RegisterTypeAlias(typeof(SubSection), "SubSection", 5);
      s_Aliases.RegisterTypeAlias(typeof(Field), "Field", 6);

      s_Aliases.RegisterTypeAlias(typeof(C1SolidBrush), "Solid", 7);
      s_Aliases.RegisterTypeAlias(typeof(LineShape), "LineShape", 8);
      s_Aliases.RegisterTypeAlias(typeof(IsoscelesTriangleShape), "IsoscelesTriangle", 9);
      s_Aliases.RegisterTypeAlias(typeof(RightTriangleShape), "RightTriangle", 10);
      s_Aliases.RegisterTypeAlias(typeof(RectangleShape), "Rectangle", 11);
      s_Aliases.RegisterTypeAlias(typeof(EllipseShape), "Ellipse", 12);
      s_Aliases.RegisterTypeAlias(typeof(ArcShape), "Arc", 13);
      s_Aliases.RegisterTypeAlias(typeof(PieShape), "Pie", 14);
      s_Aliases.RegisterTypeAlias(typeof(Group), "Group", 15);

      s_Aliases.RegisterTypeAlias(typeof(C1LinearBrush), "Linear", 16);
      s_Aliases.RegisterTypeAlias(typeof(C1RadialBrush), "Radial", 17);
      s_Aliases.RegisterTypeAlias(typeof(GradientStop), "GradientStop", 18);
#if WINFORMS
      s_Aliases.RegisterTypeAlias(typeof(C1.Win.BeldaTor.Line), "Line", 19);
#else
      s_Aliases.RegisterTypeAlias(typeof(C1.Xaml.Document.Line), "Line", 19);
#endif
#if WINFORMS
      s_Aliases.RegisterTypeAlias(typeof(C1.Win.BeldaTor.Border), "Border", 20);
#else
      s_Aliases.RegisterTypeAlias(typeof(C1.Xaml.Document.Border), "Border", 20);
#endif

#if BARCODE // the bar code field and its options need the bar code engine, in no part
      s_Aliases.RegisterTypeAlias(typeof(BarCodeField), "BarCodeField", 21);
#endif
      s_Aliases.RegisterTypeAlias(typeof(ImageField), "ImageField", 22);
      s_Aliases.RegisterTypeAlias(typeof(CalculatedField), "CalculatedField", 24);
      // One type gets two names separated by a comma, so either element name is read as
      // SortDefinition.
      s_Aliases.RegisterTypeAlias(typeof(SortDefinition), "SortDefinition,SortExpression", 25);
      s_Aliases.RegisterTypeAlias(typeof(ReportLabeledValue), "ReportLabeledValue", 26);
      s_Aliases.RegisterTypeAlias(typeof(TextField), "TextField", 27);

      s_Aliases.RegisterTypeAlias(typeof(ParagraphField), "ParagraphField", 32);
      s_Aliases.RegisterTypeAlias(typeof(ShapeField), "ShapeField", 33);
      s_Aliases.RegisterTypeAlias(typeof(SubreportField), "SubreportField", 34);
      s_Aliases.RegisterTypeAlias(typeof(CheckBoxField), "CheckBoxField", 35);
      s_Aliases.RegisterTypeAlias(typeof(CheckMark), "CheckMark", 36);
      s_Aliases.RegisterTypeAlias(typeof(Watermark), "Watermark", 39);
      // ReportParameterValue is stored under the name SubreportParameterValue, which is different
      // from its type name.
      s_Aliases.RegisterTypeAlias(typeof(ReportParameterValue), "SubreportParameterValue", 40);

#if BARCODE
      s_Aliases.RegisterTypeAlias(typeof(BarcodeOptions), "BarcodeOptions", 28);
#endif
      s_Aliases.RegisterTypeAlias(typeof(ReportLinkTargetBookmark), "ReportLinkTargetBookmark", 41);
      s_Aliases.RegisterTypeAlias(typeof(ReportLinkTargetUrl), "ReportLinkTargetUrl", 42);
      s_Aliases.RegisterTypeAlias(typeof(ParagraphText), "ParagraphText", 43);

#if FLEXCHART // the chart field and its model need the chart engine, not built for UWP
      s_Aliases.RegisterTypeAlias(typeof(FlexChartField), "FlexChartField", 44);
      s_Aliases.RegisterTypeAlias(typeof(FlexChart.Series), "FlexChartSeries", 45);
      s_Aliases.RegisterTypeAlias(typeof(FlexChart.DataGroup), "FlexChartDataGroup", 46);
#endif

      s_Aliases.RegisterTypeAlias(typeof(ReportLinkTargetScript), "ReportLinkTargetScript", 47);

      s_Aliases.RegisterTypeAlias(typeof(SortDirection), "SortDirection", 48);

#if FLEXCHART
      s_Aliases.RegisterTypeAlias(typeof(FlexChart.TrendLine), "FlexChartTrendLine", 49);
#endif

      s_Aliases.RegisterTypeAlias(typeof(PolygonShape), "Polygon", 50);
    }
    #endregion

    private bool _embedImages = true;
    private bool _embedSubReports = true;

    public TalleRenSerializer() : base()
    {
      // Assigns the shared static table; no alias is registered per instance.
      Aliases = s_Aliases;
    }

    internal override Assembly LoadAssembly(string assemblyName)
    {
      return base.LoadAssembly(assemblyName);
    }

    internal override void InitSerialize()
    {
      base.InitSerialize();

      // The picture counter starts at zero for each save, so numbering does not carry over from an
      // earlier run of the same instance.
      _pictureCounter = 0;
    }

    internal override void InitDeserialize()
    {
      base.InitDeserialize();

      // The counter is reset for each load as well.
      _pictureCounter = 0;
    }

    private int _pictureCounter = 0;

    public bool EmbedImages
    {
      get
      {
        return _embedImages;
      }

      set
      {
        _embedImages = value;
      }
    }
    
    public bool EmbedSubReports
    {
      get
      {
        return _embedSubReports;
      }

      set
      {
        _embedSubReports = value;
      }
    }

    /// <summary>
    /// Nodes of report definitions available for resolving subreports stored by name; ReadSubreport
    /// skips the lookup while this is null.
    /// </summary>
    public IList<XmlNodeWrapperBase> ReportNodes
    {
      get { return _reportNodes; }
      set { _reportNodes = value; }
    }
    private IList<XmlNodeWrapperBase> _reportNodes;

    public int PictureCounter
    {
      get { return _pictureCounter; }
      set { _pictureCounter = value; }
    }

    /// <summary>
    /// Hides the base property and casts to BraneLia, so it throws if the root object is any
    /// other type.
    /// </summary>
    public new BraneLia RootObject
    {
      get { return (BraneLia)base.RootObject; }
    }

    /// <summary>
    /// Adapter that lets a Line be saved and loaded through a props table chosen by the derived
    /// class.
    /// </summary>
    public abstract class LineSerializer : IC1Serializable
    {
#if WINFORMS
      public C1.Win.BeldaTor.Line Line;
#else
      public C1.Xaml.Document.Line Line;
#endif

#if WINFORMS
      internal abstract C1.Win.BeldaTor.Line.PropsTable GetPropsTable();
#else
      internal abstract C1.Xaml.Document.Line.PropsTable GetPropsTable();
#endif

      public void Serialize (C1WriterBase writer)
      {
        GetPropsTable().Serialize (writer, Line);
      }

      public void Deserialize (C1ReaderBase reader)
      {
        GetPropsTable().Deserialize (reader, Line);
      }

      /// <summary>
      /// Empty on purpose: all reading happens in Deserialize.
      /// </summary>
      public void ReadProp (C1ReaderBase reader)
      {
      }
    }
  }

  internal static class C1WriterReaderExt
  {
#if FLEXCHART // the chart field's element sizes (DorviRo.ElementSize): the chart engine is not built for UWP
    /// <summary>
    /// A null size is still written as a named null object rather than being left out.
    /// </summary>
    public static void WriteElementSize (this C1WriterBase writer, string name, ElementSize? value)
    {
      if (value == null)
        writer.WriteObject (name, null);
      else
        writer.WriteObject (name, new ElementSizeSerializer ((ElementSize)value));
    }

    /// <summary>
    /// When value already holds a size, the read fills that instance in place; when it is null, the
    /// newly read size is assigned. A null read clears value.
    /// </summary>
    public static void ReadElementSize (this C1ReaderBase reader, ref ElementSize? value)
    {
      var serializer = new ElementSizeSerializer (value);
      serializer = (ElementSizeSerializer)reader.ReadObject (serializer);
      if (serializer == null)
        value = null;
      else if (value == null)
        value = serializer.ElementSize;
    }

    private class ElementSizeSerializer : IC1Serializable
    {
      private const string c_SizeType = "SizeType";
      private const string c_Value = "Value";

      public ElementSize? ElementSize;

      public ElementSizeSerializer (ElementSize? elementSize)
      {
        // Always holds a size, so Deserialize can set members without checking for null.
        ElementSize = elementSize == null ? new ElementSize () : elementSize;
      }

      public void Deserialize (C1ReaderBase reader)
      {
        while (reader.ReadProp ())
        {
          switch (reader.PropName)
          {
            case c_SizeType:
              ElementSize.SizeType = reader.ReadEnum<ElementSizeType>();
              break;
            case c_Value:
              // The read double is assigned twice, but the stored result is the same.
              ElementSize.Value = (double)(ElementSize.Value = reader.ReadDouble ());
              break;
          }
        }
      }

      public void ReadProp (C1ReaderBase reader)
      {
      }

      public void Serialize (C1WriterBase writer)
      {
        writer.WriteEnum (c_SizeType, ElementSize.SizeType);
        writer.WriteDouble (c_Value, ElementSize.Value);
      }
    }

#endif
    /// <summary>
    /// Nothing is written when no font is set, so loading leaves fontHolder unchanged for that
    /// name.
    /// </summary>
    public static void WriteFont (this C1WriterBase writer, string name, FontHolder fontHolder)
    {
      if (fontHolder._font != null)
        writer.WriteObject (name, fontHolder);
    }

    public static void ReadFont (this C1ReaderBase reader, FontHolder fontHolder)
    {
      reader.ReadObject (fontHolder);
    }

    /// <summary>
    /// A null subreport writes nothing. If embedding is on, the whole report is written; otherwise
    /// only its ReportName is written as a link.
    /// </summary>
    public static void WriteSubreport (this C1WriterBase writer, string name, BraneLia subreport)
    {
      if (subreport == null)
        return;
      var serializer = (TalleRenSerializer)writer.Serializer;
      if (serializer.EmbedSubReports)
        writer.WriteObject (name, subreport, false, true);
      else
        writer.WriteObject (name, (object)subreport.ReportName, false, true, true);
    }

    public static BraneLia ReadSubreport (this C1ReaderBase reader)
    {
      var serializer = (TalleRenSerializer)reader.Serializer;
      // The object read is either an embedded report or the name of a linked one.
      object obj = reader.ReadObject();
      var subreport = obj as BraneLia;
      if (subreport != null)
      {
        // An embedded subreport gets the parent's base path so its relative paths resolve the same
        // way.
        subreport.BasePath = serializer.BasePath;
        return subreport;
      }
      else
      {
        string name = obj as string;
        if (!string.IsNullOrEmpty (name))
        {
          XmlNodeWrapperBase node = null;
          if (serializer.ReportNodes != null)
          {
            foreach (XmlNodeWrapperBase n in serializer.ReportNodes)
            {
              // A node's inner text is compared to the name ignoring case; the first match wins
              // and its parent is the report node to load.
              if (String.Compare (n.GetInnerText(), name, StringComparison.OrdinalIgnoreCase) == 0)
              {
                node = n.GetParent();
                break;
              }
            }
          }
          if (node != null)
          {
            subreport = new BraneLia();
            subreport.BasePath = serializer.BasePath;
            // Loads the linked report with the parent's base path, format version and node list,
            // so its own nested links resolve from the same set.
            subreport.Load (node, serializer.BasePath, serializer.FormatVersion, serializer.ReportNodes);
            return subreport;
          }
        }
      }
      // An unknown name, an empty name or a missing node list gives null instead of an exception.
      return null;
    }
  }
}
