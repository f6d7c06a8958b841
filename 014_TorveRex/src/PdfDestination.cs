/*
 * Resolves a PDF link or outline destination to a target page and view parameters. Resolve accepts
 * an explicit destination array, a name, or a byte string. Names are looked up first in the
 * document's name tree and otherwise in its /Dests dictionary. The array's first item becomes the
 * page, and the second item's fit type decides which view numbers are read. Each step that cannot
 * be resolved returns null rather than throwing.
 */
using System;
using System.Collections.Generic;
using C1.TorveRex;

internal class PdfDestination
{
  public PdfPage Page;
  public string DestinationType;
  public double? Zoom;
  public double? Left;
  public double? Top;
  public double? Right;
  public double? Bottom;

  private PdfDestination()
  {
  }

  /// <summary>
  /// Returns null for a slot past the end or one that ObjectConverter cannot read as a number, so
  /// optional view values stay unset.
  /// </summary>
  private static double? GetNumber(List<object> items, int index)
  {
    if (index >= items.Count)
    {
      return null;
    }
    double number;
    if (!ObjectConverter.AsDouble(items[index], out number))
    {
      return null;
    }
    return number;
  }

  public static PdfDestination Resolve(PdfDocument document, object value)
  {
    PdfObject pdfObject = value as PdfObject;
    if (pdfObject != null)
    {
      value = pdfObject.Value;
    }
    List<object> array = value as List<object>;
    if (array == null)
    {
      string name = value as string;
      if (name == null)
      {
        byte[] bytes = value as byte[];
        if (bytes == null)
        {
          return null;
        }
        // A byte string is decoded as PDF text, while a name object loses its leading slash, so
        // both forms reach the same keys.
        name = PdfDocument.TextString(bytes);
      }
      else
      {
        name = name.Substring(1);
      }
      if (string.IsNullOrEmpty(name))
      {
        return null;
      }
      if (document.NameTree != null)
      {
        Dictionary<string, object> dests = document.NameTree.GetNameTree("/Dests");
        if (dests == null)
        {
          return null;
        }
        if (!dests.TryGetValue(name, out object entry))
        {
          return null;
        }
        // A name-tree entry may be the array itself, an object whose /D holds the array, or an
        // object wrapping the array.
        array = (entry as List<object>) ?? (entry as PdfObject)?.GetList("/D") ?? (entry as PdfObject)?.Value as List<object>;
      }
      else if (document.Dests != null)
      {
        // The /Dests dictionary is keyed by name objects, so the slash is put back. Its value must
        // be a dictionary with a /D array.
        if (!document.Dests.TryGetValue("/" + name, out object namedEntry))
        {
          return null;
        }
        Dictionary<string, object> namedDictionary = namedEntry as Dictionary<string, object>;
        if (namedDictionary == null)
        {
          return null;
        }
        if (!namedDictionary.TryGetValue("/D", out object target))
        {
          return null;
        }
        array = target as List<object>;
      }
      else
      {
        return null;
      }
    }
    // At least a page and a fit type are required.
    if (array == null || array.Count < 2)
    {
      return null;
    }
    PdfPage page = null;
    // The page is either an object reference looked up in PageMap, where unknown references give
    // null, or a zero-based page number that must be in range.
    PdfObject pageReference = array[0] as PdfObject;
    if (pageReference == null)
    {
      int pageIndex = 0;
      if (ObjectConverter.AsInt(array[0], out pageIndex) && pageIndex >= 0 && document.Pages.Count > pageIndex)
      {
        page = document.Pages[pageIndex];
      }
    }
    else if (!document.PageMap.TryGetValue(pageReference, out page))
    {
      return null;
    }
    if (page == null)
    {
      return null;
    }
    string type = array[1] as string;
    PdfDestination destination = new PdfDestination()
    {
      Page = page,
      DestinationType = type
    };
    // View numbers are read by position per fit type; for example, [page /XYZ 72 700 0] gives Left
    // 72, Top 700 and Zoom 0. /FitR is ordered left, bottom, right, top. Other types keep only the
    // type, and a null type still yields a destination.
    if (type != null)
    {
      if (type == "/XYZ")
      {
        destination.Left = PdfDestination.GetNumber(array, 2);
        destination.Top = PdfDestination.GetNumber(array, 3);
        destination.Zoom = PdfDestination.GetNumber(array, 4);
      }
      else if (type == "/FitH")
      {
        destination.Top = PdfDestination.GetNumber(array, 2);
      }
      else if (type == "/FitV")
      {
        destination.Left = PdfDestination.GetNumber(array, 2);
      }
      else if (type == "/FitR")
      {
        destination.Left = PdfDestination.GetNumber(array, 2);
        destination.Bottom = PdfDestination.GetNumber(array, 3);
        destination.Right = PdfDestination.GetNumber(array, 4);
        destination.Top = PdfDestination.GetNumber(array, 5);
      }
      else if (type == "/FitBH")
      {
        destination.Top = PdfDestination.GetNumber(array, 2);
      }
      else if (type == "/FitBV")
      {
        destination.Left = PdfDestination.GetNumber(array, 2);
      }
    }
    return destination;
  }
}
