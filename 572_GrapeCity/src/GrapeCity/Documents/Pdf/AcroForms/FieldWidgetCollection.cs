/*
 * Keeps a field's widget annotations and the back-reference from each widget to that field in
 * step. Inserting or replacing a widget sets its Field to the owner, while removing, replacing or
 * clearing sets it back to null. A widget that already has a Field is rejected, so a widget
 * belongs to at most one field.
 */
using System;
using System.Collections.ObjectModel;

namespace GrapeCity.Documents.Pdf.AcroForms
{
  internal class FieldWidgetCollection : Collection<Annotations.WidgetAnnotation>
  {
    #region Fields and .ctor.
    private Field _owner;
    internal FieldWidgetCollection(Field owner)
    {
      _owner = owner;
    }
    #endregion
    #region Protected members.
    protected override void ClearItems()
    {
      // Widgets are detached before base.ClearItems, because afterwards there is nothing left to
      // enumerate.
      foreach (var item in this)
      {
        item.Field = null;
      }
      base.ClearItems();
    }
    protected override void InsertItem(int index, Annotations.WidgetAnnotation item)
    {
      // Also throws when the widget already belongs to this same owner. Null entries are allowed
      // and left untouched.
      if (item != null && item.Field != null)
      {
        throw new Exception(GrapeCity.Documents.Common.Localization.Strings.ItemAlreadyHasOwner);
      }
      base.InsertItem(index, item);
      if (item != null)
      {
        item.Field = _owner;
      }
    }
    protected override void RemoveItem(int index)
    {
      // The widget is read before removal so it can be detached afterwards.
      var removed = this[index];
      base.RemoveItem(index);
      if (removed != null)
      {
        removed.Field = null;
      }
    }
    protected override void SetItem(int index, Annotations.WidgetAnnotation item)
    {
      // Putting a slot's own widget back throws, because its Field is already set.
      if (item != null && item.Field != null)
      {
        throw new Exception(GrapeCity.Documents.Common.Localization.Strings.ItemAlreadyHasOwner);
      }
      var old = this[index];
      base.SetItem(index, item);
      if (item != null)
      {
        item.Field = _owner;
      }
      if (old != null)
      {
        old.Field = null;
      }
    }
    #endregion
    #region Public members.
    public Field Owner
    {
      get { return _owner; }
    }
    #endregion
  }
}
