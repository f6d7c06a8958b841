using System;
using Microsoft.DotNet.DesignTools.Client.Editors;
using Microsoft.DotNet.DesignTools.Client.Proxies;


namespace C1.Win.Design.Client.Editors.Input
{
  /// <summary>
  /// Provides a collection editor for editing <see cref="C1.Win.GaldaZo.MultitypeList"/>
  /// </summary>
  internal class MultitypeListEditor : CollectionEditor
  {
    /// <summary>
    /// Adds no behavior of its own beyond the base collection editor; only the editor name is set.
    /// </summary>
    public MultitypeListEditor(Type collectionType) : base(collectionType)
    {
    }

    /// <summary>
    /// Identifies this editor by name to the design tools.
    /// </summary>
    protected override string Name => "C1.Win.Input.Design.MultitypeListEditor";
  }
}
