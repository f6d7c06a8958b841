using System;
using System.Collections.Generic;
using System.Text;
#if UWP
using Windows.Foundation;
using Windows.UI.Xaml.Media.Imaging;
using Windows.UI.Xaml.Controls;
#endif

#if UWP
namespace C1.Xaml.PdfViewer
#elif SILVERLIGHT
namespace C1.Silverlight.PdfViewer
#else
using WndMedia = System.Windows.Media;
namespace C1.WPF.PdfViewer
#endif
{
  internal class PdfOutlineNode : PdfObjectWrapper
  {
    private List<PdfOutlineNode> _children;
    private PdfParser             _parser;
    internal PdfOutlineNode( PdfParser parser, int idFirst)
    {
      PdfObject = parser.Objects[idFirst];
      _parser = parser;
      _children = new List<PdfOutlineNode>();
      var firstPdf = PdfObject.GetPdfObject("/First");
      while( firstPdf != null)
      {
        var child = new PdfOutlineNode( parser, firstPdf.ID);
        _children.Add( child);
        firstPdf = child.Next;
      }
      Next = PdfObject.GetPdfObject("/Next");
    }
    public PdfObject Next { get; private set; }
    public string Title
    {
      get 
      {
        if (PdfObject != null)
        {
          var objT = PdfObject.Dereference(PdfObject.GetValue("/Title"));
          string value = (objT is byte[]) ? PdfEncoding.GetString(_parser.Decrypt((byte[])objT, PdfObject.ID, PdfObject.Generation, false)) : objT as string;
          if (_parser.Encrypt != null && value != null)
          {
            value = value.Trim('\xFEFF');
          }
          return PdfParser.UnquoteString(value);
        }
        else
        return null;
      }
    }
    public PdfPage TargetPage
    {
      get
      {
        var dest = PdfObject.GetValue("/Dest");
        var destArray = dest as List<object>;
        if (destArray != null && destArray[0] is PdfObject)
          return GetPage((PdfObject)destArray[0]);
        if (dest is byte[])
          return GetPage(PdfEncoding.GetString((byte[])dest));
        var action = PdfObject.GetValue("/A") as PdfObject;
        if (action != null)
        {
          dest = action.GetValue("/D");
          destArray = dest as List<object>;
          if (destArray != null && destArray.Count > 0)
            return GetPage((PdfObject)destArray[0]);
          if (dest is byte[])
            return GetPage(PdfEncoding.GetString((byte[])dest));
        }
        return null;
      }
    }

    private PdfPage GetPage( PdfObject obj)
    {
      foreach (var page in Parser.Pages)
        if (Equals( page.PdfObject, obj))
          return page;
      return null;
    }
    private PdfPage GetPage(string name)
    {
      foreach (var pdfObj in Parser.Objects.Values)
      {
        if (pdfObj.Dictionary != null)
        {
          object oNames;
          if (pdfObj.Dictionary.TryGetValue("/Names", out oNames))
          {
            var list = oNames as List<object>;
            if (list != null)
            {
              for (int i = 0; i < list.Count; i += 2)
              {
                var pageName = PdfEncoding.GetString(list[i] as byte[]);
                if (pageName.Equals(name))
                {
                  var pageObj = list[i + 1] as PdfObject;
                  if (pageObj != null)
                  {
                    var destList = pageObj.GetValue("/D") as List<object>;
                    if (destList != null && destList.Count > 0)
                      return GetPage(destList[0] as PdfObject);
                  }
                  return null;
                }
              }
            }
          }
        }
      }
      return null;
    }

    public List<PdfOutlineNode> Children
    {
      get
      {
        return _children;
      }
    }

    public double TopOffset
    {
      get
      {
        var dest = PdfObject.GetValue("/Dest");
        var destArray = dest as List<object>;
        if (destArray != null && destArray[0] is PdfObject && destArray.Count > 3)
        {
          double result = 0;
          double.TryParse(destArray[3].ToString(), out result);
          return result;
        }
        return 0;
      }
    }
  }
}
