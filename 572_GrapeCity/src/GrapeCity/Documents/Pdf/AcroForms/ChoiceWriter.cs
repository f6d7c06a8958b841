/*
 * Shared base for choice field writers that turns selected item indexes into PDF values.
 * GetIndexes accepts either one int or an int array, and GetValue maps each in-range index to a
 * PdfString of the item's export value or text. One index yields a single string and several yield
 * a PdfArray; no usable index yields null.
 */
using C1.Xaml.Document.Util;
using GrapeCity.Documents.Drawing;
using GrapeCity.Documents.Pdf.Annotations;
using GrapeCity.Documents.Pdf.Graphics;
using GrapeCity.Documents.Pdf.Spec;
using System;
using System.Collections.Generic;
using Color = System.Drawing.Color;

namespace GrapeCity.Documents.Pdf.AcroForms
{
  internal abstract class ChoiceWriter : FieldWriter
  {
    protected static IList<ChoiceFieldItem> GetItems(Field field)
    {
      var choiceField = field as ChoiceField;
      // Null for any field that is not a ChoiceField.
      return choiceField is not null ? choiceField.Items : null;
    }
    /// <summary>
    /// An item's export value wins; an empty or null Value falls back to its display text.
    /// </summary>
    private string GetValue(ChoiceFieldItem item)
    {
      if (!string.IsNullOrEmpty(item.Value))
      {
        return item.Value;
      }
      return item.Text;
    }
    /// <summary>
    /// Any other type, including null, returns null.
    /// </summary>
    private int[] GetIndexes(object value)
    {
      int[] indexes;
      if (value is int)
      {
        indexes = new int[] { (int)value };
      }
      else
      {
        indexes = value as int[];
      }
      return indexes;
    }
    private object GetValue(System.Collections.Generic.IList<ChoiceFieldItem> items, object value)
    {
      int[] indexes = GetIndexes(value);
      if (indexes == null || indexes.Length == 0) return null;
      // A single out-of-range index, such as 7 with three items, falls through to the null return.
      if (indexes.Length == 1)
      {
        int v = indexes[0];
        if (v >= 0 && v < items.Count)
        {
          return new PdfString(GetValue(items[v]));
        }
      }
      else
      {
        PdfArray array = new PdfArray();
        // Out-of-range indexes are skipped: {0, 5, 2} with three items gives a two-string array.
        foreach (var v in indexes)
        {
          if (v >= 0 && v < items.Count)
          {
            array.Add(new PdfString(GetValue(items[v])));
          }
        }
        if (array.Count > 0)
        {
          return array;
        }
      }
      return null;
    }
  }
}
