using System;

namespace C1.Win.CalviNix.Design
{
  internal class RadialMenuItemCollectionEditor : System.ComponentModel.Design.CollectionEditor
  {
    public RadialMenuItemCollectionEditor(Type type) : base(type) { }
    /// <summary>
    /// The collection editor's add button offers exactly these two item types, so users can create
    /// plain items or command items.
    /// </summary>
    protected override Type[] CreateNewItemTypes()
    {
      return new Type[] { typeof(RadialMenuItem), typeof(RadialMenuCommandItem) };
    }
  }
}
