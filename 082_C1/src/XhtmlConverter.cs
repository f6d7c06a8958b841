/*
 * Converts HTML to XHTML by pulling nodes from an HtmlReader and copying them into a
 * LowercaseXmlWriter, which lowercases element and attribute names. Every string entry point
 * funnels into ConvertCore, which falls back to the unchanged input when conversion throws, can
 * strip the outer html tag and reports errors by scanning the reader's log. The file path reads
 * the input in its detected encoding, writes XHTML to a temp file through one static reader,
 * reloads it as an XmlDocument, hands it to a callback such as FixStructure, saves it and moves
 * the temp file over the output path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

internal class XhtmlConverter
{
  /// <summary>
  /// Bit flags combined with bitwise OR; for example FragmentOnly | ReportErrors is 0x000A.
  /// </summary>
  internal class ConverterFlags
  {
    public const int FragmentOnly = 0x0002;
    public const int KeepWhitespace = 0x0004;
    public const int ReportErrors = 0x0008;
    public const int FixStructure = 0x0010;
    public const int AutoCloseEmpty = 0x0020;
  }

  private HtmlReader _reader;
  private bool _extractBody;
  private bool _reportErrors;
  private bool _hasErrors;

  public XhtmlConverter(int options)
  {
    // The KeepWhitespace bit turns on removal of the opening html tag and every "</html>" in
    // ConvertCore.
    _extractBody = (options & ConverterFlags.KeepWhitespace) > 0;
    bool fragmentOnly = (options & ConverterFlags.FragmentOnly) > 0;
    bool fixStructure = (options & ConverterFlags.FixStructure) > 0;
    bool autoCloseEmpty = (options & ConverterFlags.AutoCloseEmpty) > 0;
    _reportErrors = (options & ConverterFlags.ReportErrors) > 0;
    // One reader per converter, reused for every call; ConvertCore replaces its Input each time.
    _reader = new HtmlReader();
    _reader.DocType = "HTML";
    _reader.FixStructure = fixStructure;
    _reader.FragmentOnly = fragmentOnly;
    _reader.AutoCloseEmpty = autoCloseEmpty;
    _hasErrors = false;
  }

  public string ConvertText(string source)
  {
    _hasErrors = false;
    bool valid = false;
    // The validity result is discarded; only the error flag is kept for HasErrors.
    return ConvertCore(_reader, source, _extractBody, _reportErrors, out _hasErrors, out valid);
  }

  public string ConvertTextChecked(string source, out bool valid)
  {
    _hasErrors = false;
    return ConvertCore(_reader, source, _extractBody, _reportErrors, out _hasErrors, out valid);
  }

  /// <summary>
  /// Reflects only the most recent ConvertText or ConvertTextChecked call.
  /// </summary>
  public bool HasErrors
  {
    get { return _hasErrors; }
  }

  internal static string CleanFragment(string source)
  {
    bool hasErrors = false;
    bool valid = false;
    // With options 0 no flag is set: no tag stripping, no error log, and hasErrors ends false.
    return CleanWithOptions(source, 0, out hasErrors, out valid);
  }

  internal static string CleanFragmentChecked(string source, out bool valid)
  {
    bool hasErrors = false;
    return CleanWithOptions(source, 0, out hasErrors, out valid);
  }

  internal static string CleanFragmentWithFlags(string source, int options, out bool valid)
  {
    bool hasErrors = false;
    return CleanWithOptions(source, options, out hasErrors, out valid);
  }

  internal static string CleanWithOptions(string source, int options, out bool hasErrors, out bool valid)
  {
    bool extractBody = (options & ConverterFlags.KeepWhitespace) > 0;
    bool fragmentOnly = (options & ConverterFlags.FragmentOnly) > 0;
    bool reportErrors = (options & ConverterFlags.ReportErrors) > 0;
    bool fixStructure = (options & ConverterFlags.FixStructure) > 0;
    // A fresh reader per call, so these static paths share no state with converter instances or
    // the file path.
    return ConvertCore(
      new HtmlReader() { DocType = "HTML", FixStructure = fixStructure, FragmentOnly = fragmentOnly },
      source, extractBody, reportErrors, out hasErrors, out valid);
  }

  // remove <html> part so it can easily be inserted into another document
  internal static string ConvertCore(
    HtmlReader reader,
    string source,
    bool extractBody,
    bool reportErrors,
    out bool hasErrors,
    out bool valid)
  {
    // Created in all cases so the error check at the end has something to read; it stays empty
    // unless reportErrors is set.
    StringBuilder log = new StringBuilder();
    if (reportErrors)
    {
      TextWriter logWriter = new StringWriter(log);
      reader.ErrorLog = logWriter;
    }

    reader.Input = new StringReader(source);
    StringBuilder content = new StringBuilder();
    XmlWriter writer = new LowercaseXmlWriter(content);

    try
    {
      WriteDocument(writer, reader);
      valid = true;
    }
    catch
    {
      // Any exception discards the partial output and returns the original source untouched, with
      // valid false.
      content = new StringBuilder(source);
      valid = false;
    }

    if (extractBody)
    {
      int start = -1;
      int len = -1;

      // just assume the first tag in the file is the <html> tag
      for (int i = 0; i < content.Length; i++)
      {
        // Only a lowercase "<html" matches, which suits converted output because the writer
        // lowercases names. The '>' test runs in the same iteration, so the removed span ends at
        // the first '>' at or after the match; for "<html xmlns='x'><body>" the first 16
        // characters go.
        if (start == -1 && content[i] == '<'
          && content[i + 1] == 'h'
          && content[i + 2] == 't'
          && content[i + 3] == 'm'
          && content[i + 4] == 'l')
        {
          start = i;
        }

        if (start >= 0 && content[i] == '>')
        {
          len = i - start + 1;
          break;
        }
      }

      if (start >= 0 && len > 0)
      {
        content = content.Remove(start, len);
      }

      // Every "</html>" occurrence is removed, not only the last.
      content = content.Replace("</html>", "");
    }

    // Only the "No matching start tag for" text counts, so other logged problems leave hasErrors
    // false.
    hasErrors = reportErrors ? ContainsUnmatchedTag(log) : false;
    return content.ToString();
  }

  internal static void ConvertFile(string file, bool fixhead)
  {
    // Converts in place: input and output are the same path, the input is kept, and FixStructure
    // is the document callback.
    ConvertFileCore(file, file, fixhead, new XmlDocHandler(FixStructure), false, false);
  }

  internal static void ConvertFileCore(
    string inputfile,
    string outputfile,
    bool fixhead,
    XmlDocHandler importProgress,
    bool preserveInputFile,
    bool saveUnicodeUtf8)
  {
    string tempfile;
    // The detected encoding is used to read the input, write the temp file and reload it, and for
    // the final save unless UTF-8 is requested.
    Encoding encoding = XmlDocumentFile.DetectFileEncoding(inputfile);
    StreamReader reader = null;

    try
    {
      reader = new StreamReader(inputfile, encoding);
      string html = reader.ReadToEnd();
      // Closed early and set to null so the finally block does not close it a second time.
      reader.Close();
      reader = null;
      InitHtmlReader(new StringReader(html));

      tempfile = Path.GetTempFileName();
      // WriteDocument closes this writer in its finally block, releasing the temp file before it
      // is reloaded.
      WriteDocument(new LowercaseXmlWriter(tempfile, encoding), _htmlreader);

      XmlDocument document = new XmlDocument();
      document.PreserveWhitespace = true;
      XmlDocumentFile.TryLoadXmlFile(document, tempfile, encoding);

      // call this
      importProgress(document);

      // then save it again
      XmlDocumentFile.WriteXmlDocument(document, tempfile,
        saveUnicodeUtf8 ? Encoding.UTF8 : encoding, fixhead);
    }
    finally
    {
      // Only reached with a still-open reader if reading failed before the early close.
      if (reader != null)
        reader.Close();
    }

    // delete the original file
    if (!preserveInputFile && inputfile != outputfile)
      File.Delete(inputfile);

    // delete inputfile if it's the same as outputfile, otherwise we get an
    // exception when calling File.Move
    File.Delete(outputfile);

    // move the file to the outputname
    File.Move(tempfile, outputfile);
  }

  // recursive method to fix up the nodes for xml strings
  internal static void SetEmptyElements(XmlNode node)
  {
    // Setting IsEmpty to true drops an element's children and writes it in short form such as <br
    // />; false forces an explicit end tag, so an empty <script> is written as <script></script>.
    // Names are compared exactly.
    if (node is XmlElement)
      ((XmlElement)node).IsEmpty = EmptyElementNames.IndexOf(node.Name) >= 0;

    foreach (XmlNode childnode in node.ChildNodes)
      SetEmptyElements(childnode);
  }

  // clean up and massage import file
  internal static void FixStructure(XmlDocument document)
  {
    XmlElement documentElement = document.DocumentElement;
    if (documentElement == null)
      return; // html file contained nothing but whitespace

    SetEmptyElements(documentElement);

    // Elements whose attributes get patched in the second pass below.
    String discardwhitespaceargs = @"//xhtml:a | //xhtml:applet | //xhtml:form | //xhtml:frame | //xhtml:iframe | //xhtml:img | //xhtml:map | //xhtml:area | //xhtml:script  | //xhtml:style";

    XmlNamespaceManager xmlnsmgr = new XmlNamespaceManager(document.NameTable);
    // The prefix is bound to the document element's own namespace, so every query matches elements
    // in that namespace.
    xmlnsmgr.AddNamespace("xhtml", documentElement.NamespaceURI);
    XmlElement root = documentElement;

    // If the document element is not html, compared case-insensitively, a descendant html element
    // is used; with none, nothing is changed.
    if (String.Compare(root.Name, "html", true) != 0)
      root = documentElement.SelectSingleNode("//xhtml:html", xmlnsmgr) as XmlElement;
    if (root == null)
      return;

    // fix up missing head/body tags if they are missing
    try
    {
      XmlElement head = root.SelectSingleNode("xhtml:head", xmlnsmgr) as XmlElement;
      XmlElement body = root.SelectSingleNode("xhtml:body", xmlnsmgr) as XmlElement;

      if (head == null)
      {
        // With neither head nor body, an empty head is inserted as first child; the body branch
        // below then moves every following element into a new body.
        if (body == null)
        {
          head = document.CreateElement("head", documentElement.NamespaceURI);
          root.InsertAfter(head, null);
        }
        else
        {
          // Elements before the body are detached and re-added inside a new head placed first in
          // html.
          XmlNodeList nodes = body.SelectNodes("preceding-sibling::*", xmlnsmgr);

          foreach (XmlNode child in nodes)
            root.RemoveChild(child);

          head = document.CreateElement("head", documentElement.NamespaceURI);
          root.InsertAfter(head, null);

          foreach (XmlNode child in nodes)
            head.AppendChild(child);
        }
      }

      if (body == null)
      {
        // Only elements are moved; text nodes between them stay directly under html.
        XmlNodeList nodes = head.SelectNodes("following-sibling::*", xmlnsmgr);

        foreach (XmlNode child in nodes)
          root.RemoveChild(child);

        body = document.CreateElement("body", documentElement.NamespaceURI);
        root.AppendChild(body);

        foreach (XmlNode child in nodes)
          body.AppendChild(child);
      }

      // The "//" path searches the whole document, so a title anywhere prevents a placeholder
      // being added.
      XmlElement title = head.SelectSingleNode("//xhtml:title", xmlnsmgr) as XmlElement;

      if (title == null)
      {
        title = document.CreateElement("title", documentElement.NamespaceURI);
        head.InsertAfter(title, null);
        title.InnerText = "???";
      }

    }
    catch
    {
    }

    // Also an absolute path, so matches come from the whole document rather than only under root.
    XmlNodeList list = root.SelectNodes(discardwhitespaceargs, xmlnsmgr);
    foreach (XmlNode child in list)
    {
      XmlElement element = child as XmlElement;

      if (element != null)
      {
        try
        {
          String tag = element.Name;

          if (tag == "script")
          {
            String stype = element.GetAttribute("type");
            if (stype == null || stype.Length == 0)
            {
              String lang = element.GetAttribute("language");
              if (lang == null || lang.Length == 0)
                lang = "javascript";

              // The type comes from language, so language="VBScript" gives "text/VBScript"; with
              // neither attribute it is "text/javascript".
              element.SetAttribute("type", "text/" + lang);
            }
          }

          if (tag == "style")
          {
            String stype = element.GetAttribute("type");
            if (stype == null || stype.Length == 0)
              element.SetAttribute("type", "text/css");
          }

          // add alt attribute
          if (tag == "img" || tag == "area")
          {
            // Checks presence rather than value, so an existing alt="" is kept.
            if (element.GetAttributeNode("alt") == null)
              element.SetAttribute("alt", String.Empty);
          }

          // set "id" if "name" exists
          //http://www.w3.org/TR/xhtml1/#h-4.10
          if (tag == "a"
          || tag == "applet"
          || tag == "form"
          || tag == "frame"
          || tag == "iframe"
          || tag == "img"
          || tag == "map")
          {
            // An existing non-empty id is never replaced; name="top" without id gives id="top".
            String name = element.GetAttribute("name");
            if (name != null && name.Length != 0)
            {
              String id = element.GetAttribute("id");
              if (id == null || id.Length == 0)
                element.SetAttribute("id", name);
            }
          }

        }
        catch
        {
        }
      }
    }
  }

  // helper method for reading html files
  private static void InitHtmlReader(TextReader htmlreader)
  {
    // Created once and reused by every file conversion; only Input changes between calls.
    if (_htmlreader == null)
    {
      _htmlreader = new HtmlReader();
      _htmlreader.DocType = "HTML";
    }

    _htmlreader.Input = htmlreader;
  }

  // read the document from one document and write it to the other
  private static void WriteDocument(XmlWriter writer, HtmlReader reader)
  {
    try
    {
      // Read positions on the first node, and each WriteNode copies the current node, with default
      // attributes, and advances the reader until EOF.
      reader.Read();
      while (!reader.EOF)
        writer.WriteNode(reader, true);
    }
    finally
    {
      // Closes the writer even when reading fails, which releases an open temp file.
      writer.Close();
    }
  }

  private static bool ContainsUnmatchedTag(StringBuilder log)
  {
    if (log.ToString().Contains("No matching start tag for"))
      return true;
    return false;
  }

  /// <summary>
  /// Shared by all file conversions through InitHtmlReader.
  /// </summary>
  private static HtmlReader _htmlreader = null;

  // elements written in the shorthand (empty) form
  // http://en.wikipedia.org/wiki/XHTML#Shorthand_elements_in_XHTML
  internal static readonly List<string> EmptyElementNames = new List<string>(new string[] {
      "base",
      "br",
      "hr",
      "img",
      "link",
      "meta",
      "param",
      "col",
      "input"
    });
}
