using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Text;
using System.IO;
#if UWP
using Windows.Foundation;
using Windows.UI;
using Windows.UI.Xaml.Media;
#elif SILVERLIGHT
using System.Windows;
using System.Windows.Media;
#else
using System.Windows;
using System.Windows.Media;
#endif
#if UWP
namespace C1.Xaml.PdfViewer
#elif SILVERLIGHT
namespace C1.Silverlight.PdfViewer
#else
namespace C1.WPF.PdfViewer
#endif
{
  internal class PdfPage : PdfObjectWrapper
  {
    #region private vars

    private Rect _cropBox;
    private Rect _mediaBox;
    private double _rotate;
    private int _pageIndex;

    private Stack<GraphicsState> _gsStack = new Stack<GraphicsState>();
    internal PdfTextPage _pdfTextPage = new PdfTextPage();
    private TextState _tState = new TextState();
    internal PdfTextPage PdfTextPage;
    private Stack<TextState> _tsStack = new Stack<TextState>();
    private Stack<object> _stack = new Stack<object>();
    private Rect _preRect = Rect.Empty;

    private PdfObject _prePdfObject;
    private object _preToken;
    private string _pageText;

    #endregion
    internal GraphicsState _gState;
    internal Transform _pageTransform;

    internal PdfPage(PdfObject page, List<object> defaultMediaBox, int index)
    {
      PdfObject = page;
      _pageIndex = index;
      PdfTextPage = new PdfTextPage();
      var cropBox = page.GetList("/CropBox");
      var mediaBox = page.GetList("/MediaBox");
      if (mediaBox == null) mediaBox = defaultMediaBox;
      if (cropBox == null) cropBox = mediaBox;
      try
      {
        _mediaBox = new Rect(
            new Point(Util.ParseDouble(mediaBox[0]), Util.ParseDouble(mediaBox[1])),
            new Point(Util.ParseDouble(mediaBox[2]), Util.ParseDouble(mediaBox[3])));
        _cropBox = new Rect(
            new Point(Util.ParseDouble(cropBox[0]), Util.ParseDouble(cropBox[1])),
            new Point(Util.ParseDouble(cropBox[2]), Util.ParseDouble(cropBox[3])));
      }
      catch
      {
        _mediaBox = Rect.Empty;
        _cropBox = Rect.Empty;
      }
      if (_mediaBox.IsEmpty)
      {
        _mediaBox = new Rect( 0, 0, 595.3, 841.9);
        try
        {
          XOffset = -Util.ParseDouble(mediaBox[0]);
          YOffset = -Util.ParseDouble(mediaBox[1]);
        }
        catch
        {
          XOffset = 0;
          YOffset = 0;
        }
        _cropBox = _mediaBox;
      }
      // Resolve rotation value if present
      var o = page.GetValue("/Rotate");
      if (o is string && double.TryParse((string)o, out _rotate))
      {
        while (_rotate < 0)
          _rotate += 360;
        while (_rotate > 360)
          _rotate -= 360;
        if (_rotate / 90 % 2 == 1)
        {
          _mediaBox = new Rect(
              new Point(_mediaBox.Y, _mediaBox.X),
              new Point(_mediaBox.Height, _mediaBox.Width));
          _cropBox = new Rect(
            new Point(_cropBox.Y, _cropBox.X),
            new Point(_cropBox.Height, _cropBox.Width));
        }
      }
    }

    public int PageIndex
    {
      get
      {
        return _pageIndex;
      }
    }
    public Rect PageContentRectangle { get { return _cropBox; } }
    public Rect PageRectangle { get { return _mediaBox; } }
    public double Rotate { get { return _rotate; } }

    public string PageText
    {
      get
      {
        if (_pageText == null)
          _pageText = GetPageText();
        return _pageText;
      }
    }
    internal double XOffset
    {
      get;
      private set;
    }
    internal double YOffset
    {
      get;
      private set;
    }

    internal BinaryReader GetContent()
    {
      var content = PdfObject.GetValue("/Contents");
      byte[] data;
      try
      {
        data = GetContentData(content);
      }
      catch (Exception ex)
      {
        if (Parser != null && Parser.ParsingErrorAction != null)
          Parser.ParsingErrorAction(this, new ParsingErrorEventArgs(ex));
        data = new byte[0];
      }
      var s = new MemoryStream(data);
      return new BinaryReader(s, Encoding.Default);
    }

    internal PdfObject GetFont(string fontKey)
    {
      var resources = PdfObject.GetResource("/Font");
      if (resources == null) { return null; }
      object value;
      resources.TryGetValue(fontKey, out value);
      return value as PdfObject;
    }

    internal Dictionary<string, object> GetDictionaryFont(string fontKey)
    {
      var resources = PdfObject.GetResource("/Font");
      if (resources == null) { return null; }
      object value;
      resources.TryGetValue(fontKey, out value);
      return value as Dictionary<string, object>;
    }

    private string GetPageText()
    {
      if (this.PdfTextPage.IsFinished && this.PdfTextPage.CharObjects.Count != 0)
      {
        return this.PdfTextPage.Text;
      }
      if (_pageTransform == null)
      {
        LoadPageTransform();
      }
      PreparePageText();
      _pdfTextPage.Finish();
      var str = _pdfTextPage.Text;
      _pdfTextPage = null;
      return str;
    }

    private void PreparePageText(BinaryReader _xObjectBr = null)
    {
      if (_gState == null)
      {
        _gState = new GraphicsState();
      }
      if (_xObjectBr != null)
      {
        PreparePageTextByBr(_xObjectBr);
      }
      else
      {
        using (var br = GetContent())
        {
          PreparePageTextByBr(br);
        }
      }
    }

    private Stack<PdfObject> fontObjects = new Stack<PdfObject>();
    private HashSet<PdfObject> _xObjectsInUse = new HashSet<PdfObject>();
    private bool _annotsHandled;
    private object preToken;
    private object prePreToken;
    private PdfObject fontObject;

    private void PreparePageTextByBr(BinaryReader br)
    {
      
      for (; ; )
      {
        var obj = Parser.GetObject(br);
        if (obj == null) break;
        if (obj is string && PdfParser.Operators.ContainsKey(obj.ToString()))
        {
          switch (obj.ToString())
          {
            case "Tc": SetCharSpacing(); break;
            case "TL":
              if (prePreToken != null)
              {
                var leadingFont = GetFont(prePreToken.ToString());
                if (leadingFont != null)
                  fontObject = leadingFont;
              }
              SetTextLeading(); break;
            case "Tw": SetWordSpacing(); break;
            case "Tz": SetHorizontalTextScaling(); break;
            case "Tf":
              if (prePreToken != null)
                fontObject = GetFont(prePreToken.ToString());
              SetTextFontAndSize(); break;
            case "Tr": SetTextRenderingMode(); break;
            case "Ts": SetTextRise(); break;
            case "TD": MoveTextPosition(true); break;
            case "Td": MoveTextPosition(false); break;
            case "Tm": SetTextMatrix(); break;
            case "T*": MoveTextPositionToNextLine(); break;
            case "q":
              if (fontObject != null)
                fontObjects.Push(fontObject);
              _gsStack.Push(_gState.Clone()); _tsStack.Push(_tState.Clone()); break;
            case "Q":
              if (fontObjects.Count > 0)
              {
                fontObject = fontObjects.Pop();
              }
              if (_tsStack.Count > 0)
                _tState = _tsStack.Pop();
              if (_gsStack.Count > 0)
                _gState = _gsStack.Pop();
              break;

            case "cm": ConcatenateTransform(); break;
            case "BT": SetTextMatrix(Matrix.Identity); break;
            case "ET":
              _prePdfObject = null;
              _preToken = null;
              break;
            case "Tj":
            case "TJ":
            case "'":
            case "\"":
              if (obj.ToString() == "'") MoveTextPositionToNextLine();
              if (obj.ToString() == "\"")
              {
                var tmp = _stack.Pop();
                _tState.Tc = PopDouble();
                _tState.Tw = PopDouble();
                _stack.Push(tmp);
                MoveTextPositionToNextLine();
              }
              HandleStringToken(fontObject, preToken, _tState.Tw, _tState.Tc);
              _prePdfObject = fontObject;
              _preToken = preToken;
              break;
            case "BI":
              ReadInlineImage(br); break;
            case "Do":
              {
                // ExecuteXObject
                var xObjects = this.PdfObject.GetResource("/XObject");
                if (xObjects == null) { continue; }
                if (_stack.Count < 1) { continue; }
                var xObject = _stack.Pop() as string;
                PdfObject pdfObject = null;
                object tmp;
                if (xObjects.TryGetValue(xObject, out tmp))
                {
                  pdfObject = tmp as PdfObject;
                }

                if (pdfObject == null) continue;
                if (Equals(pdfObject.GetValue("/Subtype"), "/Form") && !_xObjectsInUse.Contains(pdfObject))
                {
                  _xObjectsInUse.Add(pdfObject);
                  try
                  {
                    var bytes = GetContentData(pdfObject);
                    using (var bs = new MemoryStream(bytes))
                    {
                      using (var xObjectBr = new BinaryReader(bs, Encoding.Default))
                      {
                        var locPdfObject = this.PdfObject;
                        var locPPO = pdfObject.PageParentForXObject;
                        this.PdfObject = pdfObject;
                        pdfObject.PageParentForXObject = locPdfObject;
                        PreparePageText(xObjectBr);
                        this.PdfObject = locPdfObject;
                        pdfObject.PageParentForXObject = locPPO;
                      }
                    }
                  }
                  finally
                  {
                    _xObjectsInUse.Remove(pdfObject);
                  }
                }

                var annotRef = _annotsHandled ? null : PdfObject.Dereference(PdfObject.GetValue("/Annots")) as List<object>;
                if (annotRef != null)
                {
                  _annotsHandled = true;
                  foreach (object annotO in annotRef)
                  {
                    var xpdf = annotO as PdfObject;
                    if (xpdf != null)
                    {
                      TextFromAnnotation(xpdf.Dictionary);
                    }
                    var xdirect = annotO as Dictionary<string, object>;

                    if (xdirect != null)
                    {
                      TextFromAnnotation(xdirect);
                    }
                  }
                }

              }
              break;
            default: break;
          }
        }
        else
        {
          _stack.Push(obj);
        }
        prePreToken = preToken;
        preToken = obj;
      }
    }
    internal void LoadPageTransform()
    {
      var vbCropBox = this.PageRectangle;
      var width = vbCropBox.Width * PlatformIndependent.DPI;
      var height = vbCropBox.Height * PlatformIndependent.DPI;
      var transformations = new TransformGroup();
      _pageTransform = transformations;

      var flipVertical = new ScaleTransform();
      flipVertical.ScaleX = PlatformIndependent.DPI;
      flipVertical.ScaleY = -PlatformIndependent.DPI;
      transformations.Children.Add(flipVertical);
      var translate = new TranslateTransform();
      translate.Y = height;
      if (this.PageRectangle.Height != this.PageContentRectangle.Height)
      {
        translate.Y += ((this.PageRectangle.Height - this.PageContentRectangle.Height) / 2 -
          (this.PageRectangle.Height - this.PageContentRectangle.Height - this.PageContentRectangle.Y - this.PageRectangle.Y)) * PlatformIndependent.DPI;
      }
      if (this.PageRectangle.Width != this.PageContentRectangle.Width)
      {
        translate.X = ((this.PageRectangle.Width - this.PageContentRectangle.Width) / 2 - (this.PageContentRectangle.X - this.PageRectangle.X)) * PlatformIndependent.DPI;
      }

      transformations.Children.Add(translate);
      if (Rotate != 0)
      {
        var rotateTransform = new RotateTransform();
        rotateTransform.Angle = Rotate;
        transformations.Children.Add(rotateTransform);
        var rotateOffset = new TranslateTransform();
        switch ((int)Rotate)
        {
          case 90:
            rotateOffset.X = height;
            break;
          case 180:
            rotateOffset.X = width;
            rotateOffset.Y = height;
            break;
          case 270:
            rotateOffset.X = width - height;
            rotateOffset.Y = height;
            break;
        }
        transformations.Children.Add(rotateOffset);
      }
    }

    private void SetTextRenderingMode()
    {
      _tState.Tr = (int)PopDouble();
    }

    private void SetTextRise()
    {
      _tState.Trise = PopDouble();
    }

    private void SetCharSpacing()
    {
      _tState.Tc = PopDouble();
    }

    private void SetWordSpacing()
    {
      _tState.Tw = PopDouble();
    }

    private void SetHorizontalTextScaling()
    {
      _tState.Th = PopDouble();
    }

    private void SetTextLeading()
    {
      _tState.Tl = PopDouble();
    }

    private void ConcatenateTransform()
    {
      Matrix m = PopMatrix();
      m = Util.AppendMatrix(m, _gState.Matrix);
      _gState.Matrix = m;
    }

    private void SetTextFontAndSize()
    {
      _tState.Tfs = PopDouble();
      string s = _stack.Pop().ToString();
      _tState.FontObject = GetFont(s);
      if (_tState.FontObject == null)
      {
        var dicFont = GetDictionaryFont(s);
        var fontObje = Parser.FontObjects.Keys.FirstOrDefault(x => x.Dictionary == dicFont);
        if (fontObje == null)
        {
          fontObje = new PdfObject(Parser, -1, -1);
          fontObje.Content = dicFont;
        }
        _tState.FontObject = fontObje;
      }
      FontObject fo = null;
      if (!_tState.FontObject.Parser.FontObjects.ContainsKey(_tState.FontObject))
      {
        fo = new FontObject();
        _tState.FontObject.Parser.FontObjects.Add(_tState.FontObject, fo);
      }
      else
      {
        fo = _tState.FontObject.Parser.FontObjects[_tState.FontObject];
      }
      _tState.CurrentFontObject = fo;
      _tState.CreateFontWidths(_tState.FontObject);
      _tState.InitialPdfFont(_tState.FontObject, Parser);
    }

    private void SetTextMatrix()
    {
      SetTextMatrix(PopMatrix());
    }

    private void SetTextMatrix(Matrix m)
    {
      _tState.Tlm = _tState.Tm = m;
      _tState.Offset = 0;
    }

    private void MoveTextPositionToNextLine()
    {
      _stack.Push(0.0);
      _stack.Push(-_tState.Tl);
      MoveTextPosition(false);
    }

    private void MoveTextPosition(bool setLeading)
    {
      double ty = PopDouble();
      double tx = PopDouble();
      if (setLeading)
        _tState.Tl = -ty;
      Matrix m = Matrix.Identity; // translation matrix
      m.OffsetX = tx;
      m.OffsetY = ty;
      m = Util.AppendMatrix(m, _tState.Tlm);
      SetTextMatrix(m);
    }

    private Matrix PopMatrix()
    {
      double f = PopDouble();
      double e = PopDouble();
      double d = PopDouble();
      double c = PopDouble();
      double b = PopDouble();
      double a = PopDouble();
      Matrix m = Matrix.Identity;
      m.M11 = a;
      m.M12 = b;
      m.M21 = c;
      m.M22 = d;
      m.OffsetX = XOffset + e;
      m.OffsetY = YOffset + f;
      return m;
    }

    private double PopDouble()
    {
      object obj = _stack.Pop();
      return Util.ParseDouble(obj);
    }

    private void TextFromAnnotation(Dictionary<string, object> annot)
    {
      object oSubType = null;
      annot.TryGetValue("/Subtype", out oSubType);
      switch (oSubType as string)
      {
        case "/Widget":
          // text from widget
          // The main part of widget has names /DA and /AP/N, /BG, /BC
          GetTextFromAnnotation(annot);
          break;
        default:
          break;
      }
    }

    private void GetTextFromAnnotation(Dictionary<string, object> annot)
    {
      object oAP;
      annot.TryGetValue("/AP", out oAP);
      var AP = oAP as Dictionary<string, object>;
      if (AP == null) return;
      AP.TryGetValue("/N", out oAP);
      var AP_N = oAP as PdfObject;
      if (AP_N == null) return;
      if (AnnotationHelper.IsWiget(annot) && AnnotationHelper.GetFieldType(annot) == "/Sig" && !_xObjectsInUse.Contains(AP_N))
      {
        _xObjectsInUse.Add(AP_N);
        try
        {
          var bytes = GetContentData(AP_N);
          using (var bs = new MemoryStream(bytes))
          {
            using (var xObjectBr = new BinaryReader(bs, Encoding.Default))
            {
              var locPdfObject = this.PdfObject;
              var locPPO = AP_N.PageParentForXObject;
              this.PdfObject = AP_N;
              AP_N.PageParentForXObject = locPdfObject;
              PreparePageText(xObjectBr);
              this.PdfObject = locPdfObject;
              AP_N.PageParentForXObject = locPPO;
            }
          }
        }
        finally
        {
          _xObjectsInUse.Remove(AP_N);
        }
      }
    }

    internal bool IsEqualBytes(byte[] bytes1, byte[] bytes2)
    {
      if (bytes1 == null || bytes2 == null) return true;
      if (bytes1.Length != bytes2.Length) return false;
      for (int i = 0; i < bytes1.Length; i++)
      {
        if (bytes1[i] != bytes2[i]) return false;
      }
      return true;
    }

    public PdfObject ReadInlineImage(BinaryReader br)
    {
      var dict = new Dictionary<string, object>();
      object value;
      string token;
      while ((token = Parser.GetToken(br)).StartsWith("/"))
      {
        value = Parser.GetObject(br);
        dict[token] = value;
      }
      byte[] data = null;
      if (dict.TryGetValue("/Filter", out value) || dict.TryGetValue("/F", out value))
      {
        var filters = value is string ? new string[] { value as string } : (IEnumerable)value;
        data = Parser.GetBufferNew(br, "EI");
        if (data == null) { return null; }
        Dictionary<string, object> decodeParams = null;
        if (dict.TryGetValue("/DecodeParms", out value) || dict.TryGetValue("/DP", out value))
        {
          decodeParams = value as Dictionary<string, object>;
        }
        foreach (string filter in filters)
        {
          switch (filter)
          {
            case "/AHx":
            case "/ASCIIHexDecode":
              data = C1.Xaml.Pdf.PdfDecoder.ASCIIHexDecode(data);
              break;
            case "/RL":
            case "/RunLengthDecode":
              data = C1.Xaml.Pdf.PdfDecoder.RunLengthDecode(data);
              break;
            case "/FlateDecode":
            case "/Fl":
              using (var sr = new MemoryStream(data))
              using (var cr = new C1.Zip.C1ZStreamReader(sr))
              using (var ms = new MemoryStream())
              { Util.CopyTo(cr, ms); data = ms.ToArray(); }
              if (decodeParams != null)
              {
                data = C1.Xaml.Pdf.PdfDecoder.DecodePredictor(data, decodeParams);
              }
              break;
            case "/ASCII85Decode":
            case "/A85":
              using (var fs = new MemoryStream(data))
              {
                data = C1.Xaml.Pdf.PdfDecoder.ASCII85Decode(fs);
                break;
              }
            case "/LZW":
            case "/LZWDecode":
              var lzwDecoder = new LZWDecoder(Parser.ParsingErrorAction);
              using (var ms = new MemoryStream())
              {
                lzwDecoder.Decode(data, ms);
                data = ms.ToArray();
                if (decodeParams != null)
                {
                  data = C1.Xaml.Pdf.PdfDecoder.DecodePredictor(data, decodeParams);
                }
                break;
              }
            case "/CCF":
              data = C1.Xaml.Pdf.PdfDecoder.Decode(filter, decodeParams, data, dict);
              break;
            case "/DCT":
            case "/DCTDecode":
              break;
            default:
              PdfParser.Throw("Unsupported filter in inline image");
              break;
          }
        }
      }
      else
      {
        if (!dict.TryGetValue("/Width", out value))
          dict.TryGetValue("/W", out value);
        int width = int.Parse((string)value);
        if (!dict.TryGetValue("/Height", out value))
          dict.TryGetValue("/H", out value);
        int height = int.Parse((string)value);
        int bitsPerComponent = 8;
        if (dict.TryGetValue("/BitsPerComponent", out value) || dict.TryGetValue("/BPC", out value))
          bitsPerComponent = int.Parse((string)value);
        int components = 1;
        if (dict.TryGetValue("/ColorSpace", out value) || dict.TryGetValue("/CS", out value))
        {
          if (((string)value).EndsWith("RGB"))
            components = 3;
        }
        long available = br.BaseStream.Length - br.BaseStream.Position;
        long rowLength = ((long)width * bitsPerComponent + 7) / 8;
        if (width < 0 || height < 0 || bitsPerComponent < 0 ||
            (height > 0 && rowLength * components > available / height))
          PdfParser.Throw("Invalid inline image size");
        data = new byte[rowLength * height * components];
        br.BaseStream.Read(data, 0, data.Length);
      }
      if (data == null) { return null; }
      Parser.GetToken(br);
      var pdfObject = new PdfObject(Parser, -1, -1);
      dict.Remove("/Filter");
      pdfObject.Decrypted = true;
      pdfObject.Content = dict;
      pdfObject._streamData = data;
      return pdfObject;
    }
    private void HandleStringToken(PdfObject fontObject, object args, double tw, double tc)
    {
      var bytes = args as byte[];
      if (bytes != null)
      {
        _pdfTextPage.Add(RenderText(bytes));
      }
      else
      {
        var vals = args as List<object>;
        var compCharObjects = new List<CharObject>();
        for (int i = 0; i < vals.Count; i++)
        {
          var val = vals[i];
          if (val is byte[])
          {
            compCharObjects.AddRange(RenderText(val as byte[]));
          }
          else
          {
            double tj = Util.ParseDouble(val.ToString());
            _tState.UpdateTm(tj);
          }
        }
        _pdfTextPage.Add(compCharObjects);
      }
    }

    private List<CharObject> RenderText(byte[] bytes)
    {
      var font = _tState.CurrentPdfFont;
      var cchars = font.GetCharObjects(bytes, _tState, Parser);
      var text = new List<CharObject>();
      foreach (var cchar in cchars)
      {
        font.RenderCharObject(cchar,_tState,_gState, _pageTransform as TransformGroup, true);
        text.Add(cchar);
      }
      return text;
    }

    internal static byte[] GetContentData(object obj)
    {
      var refs = obj as List<object>;
      if (refs != null)
      {
        return GetContentDataFromList(refs);
      }
      var pdf = obj as PdfObject;
      if (pdf != null)
      {
        var data = pdf.GetStreamData();
        if (data != null && data.Length > 0)
        {
          return data;
        }
        refs = pdf.Content as List<object>;
        if (refs != null)
        {
          return GetContentDataFromList(refs);
        }
      }
      return new byte[0];
    }

    private static byte[] GetContentDataFromList(List<object> refs)
    {
      byte[] eol = new byte[] { 32 };
      using (MemoryStream ms = new MemoryStream())
      {
        foreach (PdfObject sref in refs)
        {
          byte[] data = sref.GetStreamData();
          if (data != null)
          {
            if (ms.Position > 0)
              ms.Write(eol, 0, eol.Length);
            ms.Write(data, 0, data.Length);
          }
        }
        return ms.ToArray();
      }
    }

    public void Close()
    {
      if (PdfObject != null)
        PdfObject.ClearContent();
    }
  }
}
