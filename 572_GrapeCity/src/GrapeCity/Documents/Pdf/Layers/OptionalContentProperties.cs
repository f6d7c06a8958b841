/*
 * Wraps the optional content (layers) dictionary of a PDF document: the OCGs array of groups, the
 * default configuration D and the Configs array. Each property resolves its entry from the wrapped
 * dictionary on every access through PdfWrapperUtils, using the document's parser, and no wrapper
 * is kept in a field of this class. The layer methods build on these properties. Adding or
 * removing a layer updates both the group collection and the default configuration's Order. The
 * per-layer state methods read and write the default configuration's ON, OFF and Locked lists and
 * its usage applications, together with the layer's own Usage dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Writer;
using GrapeCity.Documents.Pdf.Parser;

namespace GrapeCity.Documents.Pdf.Layers
{
internal class OptionalContentProperties : PdfDictWrapperObject, IOptionalContentConfigurationOwner
{
  /// <summary>
  /// Owning document; its Parser is handed to every wrapper lookup below.
  /// </summary>
  internal readonly GcPdfDocument mi_Doc;

  /// <summary>
  /// Starts from an empty dictionary; Read replaces it with a parsed one.
  /// </summary>
  internal OptionalContentProperties(GcPdfDocument doc)
    : base(new PdfDict())
  {
    mi_Doc = doc;
  }

  /// <summary>
  /// Adopts a parsed dictionary. mi_Dict must be assigned before ParseGroups, which reads the OCGs
  /// entry from it. When the dictionary has an object id, the parser is told that this wrapper
  /// represents it, and this happens before Loaded runs on the document.
  /// </summary>
  internal void Read(PdfParser parser, IPdfDictHolder pdh)
  {
    GcPdfDocument.ParserLog?.BeginParseValue(this.GetType(), pdh);

    mi_Dict = pdh;
    ParseGroups();

    if (!pdh.ObjID.IsEmpty())
      mi_Doc.Parser.SetParsedObject(pdh.ObjID, this);

    Loaded(mi_Doc);

    GcPdfDocument.ParserLog?.EndOperation();
  }

  internal const string cp_OCGs = "OCGs";
  /// <summary>
  /// Resolves the OCGs entry into a group collection owned by this object, passing a factory for a
  /// new collection and the group parser.
  /// </summary>
  internal OptionalContentGroupCollection ParseGroups()
  {
    return PdfWrapperUtils.CreateCollectionWrapper(
      Doc.Parser, mi_Dict, cp_OCGs,
      () => new OptionalContentGroupCollection(this),
      OptionalContentGroup.Parser.Instance);
  }

  public GcPdfDocument Doc 
  { 
    get
    {
      return mi_Doc;
    } 
  }

  /// <summary>
  /// Each access goes through ParseGroups again instead of returning a stored collection.
  /// </summary>
  public OptionalContentGroupCollection Groups
  {
    get { return ParseGroups(); }
  }

  internal const string cp_D = "D";
  public OptionalContentConfiguration DefaultConfig 
  { 
    get
    {
      var res = PdfWrapperUtils.CreateWrapper(
        Doc.Parser, mi_Dict, cp_D, 
        () => new OptionalContentConfiguration(),
        OptionalContentConfiguration.Parser.Instance);

      // The owner is reassigned on every read so the configuration can reach back to these
      // properties through IOptionalContentConfigurationOwner.
      res.Owner = this;
      return res;
    }
  }

  internal const string cp_Configs = "Configs";
  public OptionalContentConfigurationCollection Configs
  {
    get
    {
      return PdfWrapperUtils.CreateCollectionWrapper(
        Doc.Parser, mi_Dict, cp_Configs,
        () => new OptionalContentConfigurationCollection(this),
        OptionalContentConfiguration.Parser.Instance);
    }
  }

  /// <summary>
  /// A new layer goes into both the groups and the default Order, so the returned group also
  /// appears in the default configuration's ordering.
  /// </summary>
  public OptionalContentGroup AddLayer(string name)
  {
    var group = new OptionalContentGroup { Name = name };
    Groups.Add(group);
    DefaultConfig.Order.Add(group);
    return group;
  }
  
  /// <summary>
  /// Only Groups and the default Order are changed; the layer's entries in ON, OFF, Locked and the
  /// usage applications stay as they are.
  /// </summary>
  public void RemoveLayer(OptionalContentGroup layer)
  {
    Groups.Remove(layer);
    DefaultConfig.Order.Remove(layer);
  }

  public void RemoveLayer(string name)
  {
    // Like every name overload here, this looks the layer up with FindByName and throws with the
    // localized LayerNotFound message when nothing matches.
    var lay = Groups.FindByName(name);
    if (lay == null)
      throw new Exception(string.Format(Localization.Strings.LayerNotFound, name));
    RemoveLayer(lay);
  }

  /// <summary>
  /// A layer counts as on unless it is listed in OFF, so a layer in neither ON nor OFF reports
  /// true.
  /// </summary>
  public bool GetLayerDefaultState(OptionalContentGroup layer)
  {
    return !DefaultConfig.OFF.Contains(layer);
  }
  public bool GetLayerDefaultState(string name)
  {
    var lay = Groups.FindByName(name);
    if (lay == null)
      throw new Exception(string.Format(Localization.Strings.LayerNotFound, name));
    return GetLayerDefaultState(lay);
  }
  /// <summary>
  /// Moves the layer between the OFF and ON lists, removing it from one and adding it to the other.
  /// </summary>
  public void SetLayerDefaultState(OptionalContentGroup layer, bool on)
  {
    if (on)
    {
      DefaultConfig.OFF.Remove(layer);
      DefaultConfig.ON.Add(layer);
    }
    else
    {
      DefaultConfig.OFF.Add(layer);
      DefaultConfig.ON.Remove(layer);
    }
  }
  public void SetLayerDefaultState(string name, bool on)
  {
    var lay = Groups.FindByName(name);
    if (lay == null)
      throw new Exception(string.Format(Localization.Strings.LayerNotFound, name));
    SetLayerDefaultState(lay, on);
  }

  /// <summary>
  /// Locking is just membership in the default configuration's Locked list.
  /// </summary>
  public bool GetLayerLocked(OptionalContentGroup layer)
  {
    return DefaultConfig.Locked.Contains(layer);
  }
  public bool GetLayerLocked(string name)
  {
    var lay = Groups.FindByName(name);
    if (lay == null)
      throw new Exception(string.Format(Localization.Strings.LayerNotFound, name));
    return GetLayerLocked(lay);
  }
  public void SetLayerLocked(OptionalContentGroup layer, bool locked)
  {
    if (locked)
    {
      DefaultConfig.Locked.Add(layer);
    }
    else
    {
      DefaultConfig.Locked.Remove(layer);
    }
  }
  public void SetLayerLocked(string name, bool value)
  {
    var lay = Groups.FindByName(name);
    if (lay == null)
      throw new Exception(string.Format(Localization.Strings.LayerNotFound, name));
    SetLayerLocked(lay, value);
  }

  /// <summary>
  /// Returns VisibleWhenOn or Never, and never Default. The layer's ViewState counts only when a
  /// usage application whose category set is exactly {View} lists the layer. For example, ViewState
  /// OFF with such an application gives Never, while ViewState OFF without one gives VisibleWhenOn,
  /// as does a missing ViewState.
  /// </summary>
  public LayerInitialViewState GetLayerInitialViewState(OptionalContentGroup layer)
  {
    var lvs = layer.Usage.View.ViewState;
    if (lvs == null)
      return LayerInitialViewState.VisibleWhenOn;
    bool on = lvs == LayerContentState.ON;
    var appl = DefaultConfig.UsageApplications;
    var cat = new string[] { "View" };
    foreach (var a in appl)
    {
      // Categories match as sets, so an application with category {View, Print} does not count
      // here.
      if (UsageApplication.AreCategoriesSame(a.Category, cat) && a.Groups.Contains(layer))
        return on ? LayerInitialViewState.VisibleWhenOn : LayerInitialViewState.Never;
    }
    return LayerInitialViewState.VisibleWhenOn;
  }
  public LayerInitialViewState GetLayerInitialViewState(string name)
  {
    var lay = Groups.FindByName(name);
    if (lay == null)
      throw new Exception(string.Format(Localization.Strings.LayerNotFound, name));
    return GetLayerInitialViewState(lay);
  }
  /// <summary>
  /// Keeps two things in step: the layer's Usage View dictionary and the default configuration's
  /// usage application for the View category.
  /// </summary>
  public void SetLayerInitialViewState(OptionalContentGroup layer, LayerInitialViewState value)
  {
    var cat = new string[] { "View" };
    var appl = DefaultConfig.UsageApplications.FindByCategory(cat);

    switch (value)
    {
      case LayerInitialViewState.Default:
        // Default drops the layer's View dictionary and takes the layer out of the View
        // application if one exists; the application itself stays.
        layer.Usage.View = null;
        appl?.Groups.Remove(layer);
        break;
      case LayerInitialViewState.Never:
      case LayerInitialViewState.VisibleWhenOn:
        // Never maps to ViewState OFF and VisibleWhenOn maps to ON. The layer must also be listed
        // in a View usage application for GetLayerInitialViewState to read this state back.
        layer.Usage.View.ViewState = value == LayerInitialViewState.Never ? LayerContentState.OFF : LayerContentState.ON;
        // On first use, creates the application with category and event View and registers it in
        // the default configuration.
        if (appl == null)
        {
          appl = new UsageApplication();
          appl.Category = cat;
          appl.Event = "View";
          DefaultConfig.UsageApplications.Add(appl);
        }
        appl.Groups.Add(layer);
        break;
    }
  }
  public void SetLayerInitialViewState(string name, LayerInitialViewState value)
  {
    var lay = Groups.FindByName(name);
    if (lay == null)
      throw new Exception(string.Format(Localization.Strings.LayerNotFound, name));
    SetLayerInitialViewState(lay, value);
  }

  /// <summary>
  /// Same scheme as GetLayerInitialViewState, using PrintState and the Print category: a missing
  /// state, or no Print application listing the layer, gives PrintIfVisible.
  /// </summary>
  public LayerPrintState GetLayerPrintState(OptionalContentGroup layer)
  {
    var lvs = layer.Usage.Print.PrintState;
    if (lvs == null)
      return LayerPrintState.PrintIfVisible;
    bool on = lvs == LayerContentState.ON;
    var appl = DefaultConfig.UsageApplications;
    var cat = new string[] { "Print" };
    foreach (var a in appl)
    {
      if (UsageApplication.AreCategoriesSame(a.Category, cat) && a.Groups.Contains(layer))
        return on ? LayerPrintState.PrintIfVisible : LayerPrintState.Never;
    }
    return LayerPrintState.PrintIfVisible;
  }
  public LayerPrintState GetLayerPrintState(string name)
  {
    var lay = Groups.FindByName(name);
    if (lay == null)
      throw new Exception(string.Format(Localization.Strings.LayerNotFound, name));
    return GetLayerPrintState(lay);
  }
  /// <summary>
  /// Same scheme as SetLayerInitialViewState, using the layer's Print dictionary and a usage
  /// application whose category and event are both Print.
  /// </summary>
  public void SetLayerPrintState(OptionalContentGroup layer, LayerPrintState value)
  {
    var cat = new string[] { "Print" };
    var appl = DefaultConfig.UsageApplications.FindByCategory(cat);

    switch (value)
    {
      case LayerPrintState.Default:
        layer.Usage.Print = null;
        appl?.Groups.Remove(layer);
        break;
      case LayerPrintState.Never:
      case LayerPrintState.PrintIfVisible:
        layer.Usage.Print.PrintState = value == LayerPrintState.Never ? LayerContentState.OFF : LayerContentState.ON;
        if (appl == null)
        {
          appl = new UsageApplication();
          appl.Category = cat;
          appl.Event = "Print";
          DefaultConfig.UsageApplications.Add(appl);
        }
        appl.Groups.Add(layer);
        break;
    }
  }
  public void SetLayerPrintState(string name, LayerPrintState value)
  {
    var lay = Groups.FindByName(name);
    if (lay == null)
      throw new Exception(string.Format(Localization.Strings.LayerNotFound, name));
    SetLayerPrintState(lay, value);
  }

  /// <summary>
  /// Same scheme using ExportState and the Export category; the fallback is ExportIfVisible.
  /// </summary>
  public LayerExportState GetLayerExportState(OptionalContentGroup layer)
  {
    var lvs = layer.Usage.Export.ExportState;
    if (lvs == null)
      return LayerExportState.ExportIfVisible;
    bool on = lvs == LayerContentState.ON;
    var appl = DefaultConfig.UsageApplications;
    var cat = new string[] { "Export" };
    foreach (var a in appl)
    {
      if (UsageApplication.AreCategoriesSame(a.Category, cat) && a.Groups.Contains(layer))
        return on ? LayerExportState.ExportIfVisible : LayerExportState.Never;
    }
    return LayerExportState.ExportIfVisible;
  }
  public LayerExportState GetLayerExportState(string name)
  {
    var lay = Groups.FindByName(name);
    if (lay == null)
      throw new Exception(string.Format(Localization.Strings.LayerNotFound, name));
    return GetLayerExportState(lay);
  }
  /// <summary>
  /// Same scheme using the layer's Export dictionary and a usage application whose category and
  /// event are both Export.
  /// </summary>
  public void SetLayerExportState(OptionalContentGroup layer, LayerExportState value)
  {
    var cat = new string[] { "Export" };
    var appl = DefaultConfig.UsageApplications.FindByCategory(cat);

    switch (value)
    {
      case LayerExportState.Default:
        layer.Usage.Export = null;
        appl?.Groups.Remove(layer);
        break;
      case LayerExportState.Never:
      case LayerExportState.ExportIfVisible:
        layer.Usage.Export.ExportState = value == LayerExportState.Never ? LayerContentState.OFF : LayerContentState.ON;
        if (appl == null)
        {
          appl = new UsageApplication();
          appl.Category = cat;
          appl.Event = "Export";
          DefaultConfig.UsageApplications.Add(appl);
        }
        appl.Groups.Add(layer);
        break;
    }
  }
  public void SetLayerExportState(string name, LayerExportState value)
  {
    var lay = Groups.FindByName(name);
    if (lay == null)
      throw new Exception(string.Format(Localization.Strings.LayerNotFound, name));
    SetLayerExportState(lay, value);
  }

  /// <summary>
  /// Empties the whole dictionary, so the groups, the default configuration and Configs all go at
  /// once.
  /// </summary>
  public void Clear()
  {
    mi_Dict.Clear();
  }

  /// <summary>
  /// Lets configurations that hold this object as their owner reach the optional content
  /// properties.
  /// </summary>
  OptionalContentProperties IOptionalContentConfigurationOwner.OptionalContent => this;
}
}
