/*
 * Keeps an ordered list of custom input-mask placeholders, each identified by its placeholder
 * character. Add, Insert and inserts through the base List check each placeholder before storing
 * it, and reject one that is empty, reserved, already present or has no lookup characters.
 * Successful changes raise Changed.
 */
namespace C1.Win.GaldaZo
{
  using System;
  using System.Collections;
  using System.ComponentModel;
  using System.ComponentModel.Design;
  using System.Drawing.Design;

  /// <summary>
  /// Holds the custom placeholders of an input mask and checks each one before it is added.
  /// </summary>
  [Editor(typeof(C1.Win.GaldaZo.Design.GenericCollectionEditor), typeof(UITypeEditor)),
  ListBindable(false)]
  public class PlaceholderCollection : System.Collections.CollectionBase
  {
    public event EventHandler Changed;
    /// <summary>
    /// Reserved characters; a placeholder found anywhere in this string is rejected, so with "#9" a
    /// placeholder '#' fails.
    /// </summary>
    private string m_notAllowedPlaceholders;

    internal PlaceholderCollection(string notAllowedPlaceholders)
    {
      m_notAllowedPlaceholders = notAllowedPlaceholders;
    }

    public CustomPlaceholder this[int index]
    {
      get
      {
        return (CustomPlaceholder)List[index];
      }
    }

    public void AddRange(CustomPlaceholder[] value)
    {
      InnerList.AddRange(value);
      OnChanged(EventArgs.Empty);
    }

    /// <summary>
    /// The checks run in this order and the first failure throws, so a zero character is reported
    /// as empty even if it is also reserved. Duplicates are matched by character alone against
    /// items already stored.
    /// </summary>
    public void CheckItemBeforeAdding(CustomPlaceholder cph)
    {
      if (cph.Placeholder == (char)0)
        throw new ArgumentException(GaldaZoStrings.errEmptyPlaceholder);
      if (m_notAllowedPlaceholders.IndexOf(cph.Placeholder) != -1)
        throw new ArgumentException(String.Format(System.Globalization.CultureInfo.CurrentCulture, GaldaZoStrings.errReservedPlaceholder, cph.Placeholder));
      if (this.Contains(cph.Placeholder))
        throw new Exception(GaldaZoStrings.errDuplicatePlaceholder);
      if (TextHelper.IsNullOrEmptyString(cph.LookupChars))
        throw new Exception(GaldaZoStrings.errLookupCharsWanted);
    }

    public void Add(CustomPlaceholder cph)
    {
      CheckItemBeforeAdding(cph);
      InnerList.Add(cph);
      OnChanged(EventArgs.Empty);
    }

    public void Insert(int index, CustomPlaceholder cph)
    {
      CheckItemBeforeAdding(cph);
      InnerList.Insert(index, cph);
      OnChanged(EventArgs.Empty);
    }

    /// <summary>
    /// Add and Insert write to InnerList directly, so this hook runs only for inserts made through
    /// the base List; throwing here keeps the item from being stored.
    /// </summary>
    protected override void OnInsert(int index, object value)
    {
      base.OnInsert(index, value);
      CheckItemBeforeAdding((CustomPlaceholder)value);
    }

    /// <summary>
    /// Raises Changed for inserts through the base List, as Add and Insert do themselves.
    /// </summary>
    protected override void OnInsertComplete(int index, object value)
    {
      base.OnInsertComplete(index, value);
      OnChanged(EventArgs.Empty);
    }

    public bool Contains(char placeholder)
    {
      foreach (CustomPlaceholder cph in this.InnerList)
        if (cph.Placeholder == placeholder)
          return true;
      return false;
    }

    /// <summary>
    /// Returns the position of the first item with that character, or -1 when none matches.
    /// </summary>
    public int IndexOf(char placeholder)
    {
      for (int ind = 0; ind < this.InnerList.Count; ind++)
        if (((CustomPlaceholder)this.InnerList[ind]).Placeholder == placeholder)
          return ind;
      return -1;
    }

    /// <summary>
    /// Removes only the first match and raises Changed only when something was removed; an absent
    /// character is ignored.
    /// </summary>
    public void Remove(char placeholder)
    {
      for (int ind = 0; ind < this.InnerList.Count; ind++)
        if (((CustomPlaceholder)this.InnerList[ind]).Placeholder == placeholder)
        {
          this.InnerList.RemoveAt(ind);
          OnChanged(EventArgs.Empty);
          return;
        }
    }

    public void CopyTo(CustomPlaceholder[] array, int index)
    {
      this.InnerList.CopyTo(array, index);
    }

    /// <summary>
    /// Returns null rather than throwing when no item matches.
    /// </summary>
    public CustomPlaceholder GetItem(char placeholder)
    {
      foreach (CustomPlaceholder cph in this.InnerList)
        if (cph.Placeholder == placeholder)
          return cph;
      return null;
    }

    protected void OnChanged(
      EventArgs e)
    {
      if (this.Changed != null)
        this.Changed(this, e);
    }
  }
}
