/*
 * Switches an HTML editor between Design, Source and Preview views, with a shared XML document as
 * the model behind all three. Setting Mode first saves the current view's selection. It then tries
 * to move content out of the old view: leaving Source reparses the edited text into the XML
 * document, and a parse failure cancels the switch. Next it pushes newly generated markup into the
 * target view, toggles visibility and restores a selection by mapping source text offsets back to
 * XML nodes. Save writes XHTML with a doctype or RTF to a file or stream. HtmlTagContentReplacer
 * patches the live design document's head and body inside one undo transaction instead of
 * reloading it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.ComponentModel;
using System.Xml;
using System.IO;
using C1.Win.Xhtml;
using C1.Win.NormeRel.Internal.HTML;

namespace C1.Win.NormeRel.Internal
{
  #region EditorModeSupport

  internal class EditorModeSupport : IDisposable
  {
    NormeRel _editor;
    EditorMode _mode;
    string _prevHtml;
    Uri _uri;
    /// <summary>
    /// Hash of the source text taken when Source view was entered or reloaded; leaving Source
    /// reparses only when the current text hashes differently. Reset to 0 after a reparse.
    /// </summary>
    int _prevSourceHash;
    EditorXmlDocument _xmlDocument;
    /// <summary>
    /// Maps XML nodes to their character ranges in the source text, filled by SourceHTMLBuilder and
    /// searched by CalculateViewOffset to turn a source caret into a design position.
    /// </summary>
    Dictionary<XmlNode, XmlNodeInfo> _sourceOffsets;
    /// <summary>
    /// Set by LoadData for non-design modes; a later transfer to Design then patches the existing
    /// design document in place rather than leaving it untouched. Cleared after that patch, even if
    /// it throws.
    /// </summary>
    bool _sourceChanged;
    /// <summary>
    /// Range saved when leaving Design; set to null on entering Source or after a reparse, so
    /// RestoreSelection then falls back to the source selection or the document start.
    /// </summary>
    Range _designSelection;
    /// <summary>
    /// Start and End of -1 mark "no source position"; RestoreSelection checks IsValid before
    /// mapping it.
    /// </summary>
    XmlNodeInfo _sourceSelection;
    bool _bNoWrap;
    SourceHTMLHighlighter _sourceModeChangeListener;

    string _publicSourceHtml;

    EditorMode _prevMode;
    /// <summary>
    /// Value returned by SaveVersion on entering Source; passed to HtmlTagContentReplacer as the
    /// undo transaction name.
    /// </summary>
    string _sourceModeVersion;
    /// <summary>
    /// Forces a full LoadFromString of the design browser on the next transfer to Design; consumed
    /// there. Set after a source reparse, or when saving from Source to a new folder.
    /// </summary>
    bool _isDesignModeReload;

    /// <summary>
    /// Re-entrancy guard so a Mode assignment made while a switch is in progress, for example from
    /// an event handler, is ignored.
    /// </summary>
    bool _preventChangeMode;

    BeforeModeChangeEventHandler _onBeforeModeChanged;

    public event BeforeModeChangeEventHandler OnBeforeModeChanged
    {
      add
      {
        BeforeModeChangeEventHandler _prevHandler;
        BeforeModeChangeEventHandler _newHandler;
        // Lock-free subscription: read the delegate, build the combined one and publish it only if
        // no other thread replaced the field meanwhile; otherwise retry. The remove accessor and
        // the two events below use the same loop.
        do
        {
          _prevHandler = _onBeforeModeChanged;
          _newHandler = (BeforeModeChangeEventHandler)
            Delegate.Combine(_prevHandler, value);
        }
        while (Interlocked.CompareExchange(
          ref _onBeforeModeChanged, _newHandler, _prevHandler) != _prevHandler);
      }
      remove
      {
        BeforeModeChangeEventHandler _prevHandler;
        BeforeModeChangeEventHandler _newHandler;
        do
        {
          _prevHandler = _onBeforeModeChanged;
          _newHandler = (BeforeModeChangeEventHandler)
            Delegate.Remove(_prevHandler, value);
        }
        while (Interlocked.CompareExchange(
          ref _onBeforeModeChanged, _newHandler, _prevHandler) != _prevHandler);
      }
    }

    CancelEventHandler _onBeforeSave;

    public event CancelEventHandler OnBeforeSave
    {
      add
      {
        CancelEventHandler _prevHandler;
        CancelEventHandler _newHandler;
        do
        {
          _prevHandler = _onBeforeSave;
          _newHandler = (CancelEventHandler)
            Delegate.Combine(_prevHandler, value);
        }
        while (Interlocked.CompareExchange(
          ref _onBeforeSave, _newHandler, _prevHandler) != _prevHandler);
      }
      remove
      {
        CancelEventHandler _prevHandler;
        CancelEventHandler _newHandler;
        do
        {
          _prevHandler = _onBeforeSave;
          _newHandler = (CancelEventHandler)
            Delegate.Remove(_prevHandler, value);
        }
        while (Interlocked.CompareExchange(
          ref _onBeforeSave, _newHandler, _prevHandler) != _prevHandler);
      }
    }

    EventHandler _onSave;

    public event EventHandler OnSave
    {
      add
      {
        EventHandler _prevHandler;
        EventHandler _newHandler;
        do
        {
          _prevHandler = _onSave;
          _newHandler = (EventHandler)
            Delegate.Combine(_prevHandler, value);
        }
        while (Interlocked.CompareExchange(
          ref _onSave, _newHandler, _prevHandler) != _prevHandler);
      }
      remove
      {
        EventHandler _prevHandler;
        EventHandler _newHandler;
        do
        {
          _prevHandler = _onSave;
          _newHandler = (EventHandler)
            Delegate.Remove(_prevHandler, value);
        }
        while (Interlocked.CompareExchange(
          ref _onSave, _newHandler, _prevHandler) != _prevHandler);
      }
    }

    /// <summary>
    /// Starts in Design with no saved selection; the highlighter is created here but listens only
    /// while Source mode is active.
    /// </summary>
    public EditorModeSupport(NormeRel editor, EditorXmlDocument document)
    {
      _editor = editor;
      _xmlDocument = document;
      _sourceOffsets = new Dictionary<XmlNode, XmlNodeInfo>();
      _prevMode = EditorMode.Design;
      _mode = EditorMode.Design;
      _prevHtml = string.Empty;
      _sourceChanged = false;
      _designSelection = null;
      _sourceSelection = new XmlNodeInfo();
      _sourceModeChangeListener = new SourceHTMLHighlighter(editor);
      _publicSourceHtml = string.Empty;
      _sourceModeVersion = null;
      _isDesignModeReload = false;
    }

    /// <summary>
    /// Only stops the source highlighter; the editor and XML document are not released here.
    /// </summary>
    public void Dispose()
    {
      if(_sourceModeChangeListener != null)
      {
        _sourceModeChangeListener.EndChangeListening();
      }
    }

    public string Path
    {
      get
      {
        return Uri != null
                   ? Uri.IsFile
                         ? Uri.LocalPath
                         : Uri.ToString()
                   : string.Empty;
      }
    }

    public Uri Uri
    {
      get
      {
        return _uri;
      }
      set
      {
        _uri = value;
      }
    }

    /// <summary>
    /// Setting the current value, or setting it during another switch, does nothing.
    /// </summary>
    public EditorMode Mode
    {
      get
      {
        return _mode;
      }
      set
      {
        if (_mode != value && !_preventChangeMode)
        {
          _preventChangeMode = true;
          try
          {
            // While hosted in a designer, only visibility changes; no content is transferred and
            // no selection is kept.
            if (_editor.DesignMode)
            {
              _prevMode = _mode;
              _mode = value;
              SetBrowserVisibility(_mode);
              return;
            }

            // The selection must be captured before TryChangeMode, because the transfer replaces
            // the old view's content.
            SaveCurrentSelection(_mode);
            // When this returns false (edited source failed to parse), mode, visibility and
            // selection all stay as they were.
            if (TryChangeMode(_mode, value))
            {
              _prevMode = _mode;
              _mode = value;
              SetBrowserVisibility(_mode);
              RestoreSelection(_mode);
              if (_mode == EditorMode.Design)
              {
                // The source selection has just been consumed by RestoreSelection; clearing it
                // keeps stale offsets from being reused on a later return to Design.
                _sourceSelection.Start = _sourceSelection.End = -1L;
                _editor.CommentSupport.RefreshSelection();
                return;
              }
              if (_mode == EditorMode.Source)
              {
                _designSelection = null;
              }
            }
          }
          finally
          {
            _preventChangeMode = false;
          }
        }
      }
    }

    /// <summary>
    /// Changing the value applies word wrap to the source view at once; setting the same value is a
    /// no-op.
    /// </summary>
    public bool NoWrap
    {
      get
      {
        return _bNoWrap;
      }
      set
      {
        if (_bNoWrap != value)
        {
          _bNoWrap = value;
          FormatSourceHtml();
        }
      }
    }

    #region Public methods

    public void SetBrowserVisibility(EditorMode mode)
    {
      _editor.Design.Visible = mode == EditorMode.Design;
      _editor.SourceContainer.Visible = mode == EditorMode.Source;
      _editor.Preview.Visible = mode == EditorMode.Preview;
    }

    /// <summary>
    /// Loads into the given mode with a forced reload. For Source it also records the text hash and
    /// restarts the highlighter on the reloaded text, so an immediate switch back without edits
    /// skips reparsing.
    /// </summary>
    public void LoadData(EditorMode mode)
    {
      TransferHtml(mode, mode, true);
      if (mode != EditorMode.Design)
      {
        _sourceChanged = true;
      }
      if (mode == EditorMode.Source)
      {
        _prevSourceHash = GetSourceHtml().GetHashCode();
        FormatSourceHtml();
        _sourceModeChangeListener.EndChangeListening();
        _sourceModeChangeListener.StartChangeListening();
      }
    }

    /// <summary>
    /// obj is either a file name string or a Stream; any other type is cast to Stream. Order:
    /// cancelable OnBeforeSave, path resolution, content gathering for the current mode, writing,
    /// clearing the Source modified flag, then OnSave. Returns false only when cancelled.
    /// </summary>
    public bool Save<T>(T obj, bool convertToUTF8, out Encoding encoding, DocumentFormat format)
    {
      // Stays Encoding.Default unless the XHTML branch picks another; the RTF branch writes ASCII
      // without changing it.
      encoding = System.Text.Encoding.Default;
      bool bXHTMLFormatting = format == DocumentFormat.XHTML; // http://msdn2.microsoft.com/en-us/library/system.text.encoding

      // Allow user to cancel saving
      CancelEventArgs args = new CancelEventArgs();
      if (_onBeforeSave != null)
      {
        _onBeforeSave(this, args);
      }
      if (args.Cancel)
      {
        return false;
      }

      bool isFileName = (obj as string) != null;
      string fileRelativeTo = obj as string;
      // A relative file name is resolved against the executable path, not the document location.
      if (isFileName &&
          Common.IsRelativePath(fileRelativeTo))
      {
        fileRelativeTo = C1.Win.Xhtml.Common.MakeAbsolutePath(Application.ExecutablePath, false, fileRelativeTo);
      }

      // Compares the current base path with the target directory, ignoring case: Path "C:\Docs"
      // and target "c:\docs\a.htm" count as unchanged.
      bool fileNameChanged = isFileName &&
                              string.Compare(Path, System.IO.Path.GetDirectoryName(fileRelativeTo), true) != 0;

      bool matchedPathsToFix = false;
      XmlDocument fixedDoc = null;
      string cdata = string.Empty;
      // Outside Source, the XML document is the content; its paths are rewritten relative to the
      // target file in place before serialising.
      if (_mode != EditorMode.Source)
      {
        if(isFileName)
        {
          _editor.XMLValidator.ConvertPathsToRelative(_xmlDocument.Document.DocumentElement, _editor.FileName ?? _editor.DocPath,
                                                      fileRelativeTo, ref matchedPathsToFix);
        }
        cdata = GetHtml();  // It is necessary XHTML code
        // Saving into another folder moves the base URI and reloads Design and comments so
        // relative links resolve from the new location.
        if (fileNameChanged)
        {
          Uri = Common.ConvertPathToUri(System.IO.Path.GetDirectoryName(fileRelativeTo), Uri);
          _editor.Design.LoadFromString(_xmlDocument.GetValue(false, true), Uri);
          _editor.CommentSupport.Reload();
        }
      }
      else
      {
        // In Source the edited text is saved; it is checked and repaired only when saving to a
        // file.
        cdata = GetSourceHtml();

        if (isFileName)
        {
          bool errorFound;
          fixedDoc = _editor.XMLValidator.Fix(cdata, out errorFound);
          DialogResult ans = DialogResult.Yes;
          // With validation errors the user picks: Cancel aborts, No saves the raw text unchanged,
          // Yes saves the repaired document with paths rewritten.
          if (errorFound)
          {
            ans = _editor.ShowMessageBox(StringResources.sPromptsToSaveChangesWithValidationErrors,
                                                        MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
          }
          if (ans == DialogResult.Cancel)
            return false;

          if (ans == DialogResult.Yes)
          {
            _editor.XMLValidator.ConvertPathsToRelative(fixedDoc.DocumentElement, _editor.FileName,
                                                        fileRelativeTo, ref matchedPathsToFix);
            // Forced true so the repaired document is always pushed back into the source view,
            // even when no path was rewritten.
            matchedPathsToFix = true;
          }
        }
        if (fileNameChanged)
        {
          Uri = Common.ConvertPathToUri(System.IO.Path.GetDirectoryName(fileRelativeTo), Uri);
          // Design is not reloaded now; the flag defers a full reload to the next switch to
          // Design.
          _isDesignModeReload = true;
        }
        if (matchedPathsToFix)
        {
          // The view is refreshed first and its text re-read, so the saved content matches what
          // the user now sees.
          UploadXmlDocumentToSourceMode(fixedDoc);
          // Update cdata
          cdata = GetSourceHtml();
        }
      }

      XmlTextWriter writer;
      if (bXHTMLFormatting)
      {
        // UTF-8 when requested, with a byte order mark unless SaveWithoutBOM is set; otherwise the
        // encoding is taken from the text itself.
        encoding = convertToUTF8 ? new UTF8Encoding(!_editor.SaveWithoutBOM) : XHTMLUtils.GetEncodingFromText(cdata, _editor.SaveWithoutBOM);
        // Only writers opened on a file name are closed below; a caller's stream is flushed but
        // left open.
        writer = isFileName ? new XmlTextWriter(fileRelativeTo, encoding)
                   : new XmlTextWriter(obj as Stream, encoding);
        writer.WriteStartDocument();
        writer.WriteWhitespace("\r");
        // InverseTransitional gets the XHTML 1.1 doctype; every other XhtmlType gets XHTML 1.0
        // Transitional.
        if (_editor.XhtmlType == XhtmlType.InverseTransitional)
        {
          writer.WriteDocType("html", "-//W3C//DTD XHTML 1.1//EN", "http://www.w3.org/TR/xhtml11/DTD/xhtml11.dtd", null);
        }
        else
        {
          writer.WriteDocType("html", "-//W3C//DTD XHTML 1.0 Transitional//EN", "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd", null);
        }
        writer.WriteWhitespace("\r");
        // The markup is written unescaped after the XML declaration and doctype, so cdata must
        // already be serialised XHTML.
        writer.WriteRaw(cdata);
        writer.Flush();
        if (isFileName)
        {
            writer.Close();
        }
      }
      else
      {
        writer = isFileName ? new XmlTextWriter(fileRelativeTo, System.Text.Encoding.ASCII)
                   : new XmlTextWriter(obj as Stream, System.Text.Encoding.ASCII);

        // Any format other than XHTML goes through the RTF converter and is written as ASCII.
        string rtf = RtfConverter.ConvertToRTF(cdata);
        writer.WriteRaw(rtf);
        writer.Flush();
        if (isFileName)
        {
          writer.Close();
        }
      }
      if (_mode == EditorMode.Source)
      {
        _editor.Source.Modified = false;
      }

      if (_onSave != null)
      {
        _onSave(this, EventArgs.Empty);
      }

      return true;
    }

    /// <summary>
    /// Only Source view can hold invalid markup; the other modes always report valid.
    /// </summary>
    public bool Validate()
    {

      if (_mode != EditorMode.Source)
      {
        return true;
      }
      return _editor.Source.ValidateXml();
    }

    /// <summary>
    /// Clears shown errors and runs the repairer on the source text; the view is reloaded only when
    /// the repairer reported errors.
    /// </summary>
    public void Fix()
    {
      if( _mode != EditorMode.Source )
      {
        return;
      }
      _editor.ShowValidateErrors(null);

      string source = GetSourceHtml();
      bool errorFound;
      XmlDocument doc = _editor.XMLValidator.Fix(source, out errorFound);

      if (errorFound)
      {
        UploadXmlDocumentToSourceMode(doc);
      }
    }

    #endregion

    #region Private methods

    /// <summary>
    /// Saves the source selection, reloads the view with text built from doc, re-arms the
    /// highlighter, restores the selection, then raises a document-changed event.
    /// </summary>
    private void UploadXmlDocumentToSourceMode(XmlDocument doc)
    {
      SaveCurrentSelection(EditorMode.Source);

      // Update html string, upload to source mode view
      string fixedXmlHtml = GetHtml(doc, false);
      _sourceOffsets.Clear();
      _editor.Source.Reload(fixedXmlHtml);
      FormatSourceHtml();
      _sourceModeChangeListener.EndChangeListening();
      _sourceModeChangeListener.StartChangeListening();

      RestoreSelection(EditorMode.Source);
      _editor.Source.Focus();

      _editor.RaiseOnChanged(new DocumentChangedEventArgs(true));
    }

    /// <summary>
    /// Builds markup for the target mode, lets OnBeforeModeChanged handlers replace it through
    /// args.HtmlString, then loads it into that view.
    /// </summary>
    private void TransferHtml(EditorMode modeFrom, EditorMode modeTo, bool bForceReload)
    {
      string html = string.Empty;
      Uri baseUri = null;
      C1WebBrowserBase browser = null;
      if (modeTo == EditorMode.Design)
      {
        browser = _editor.Design;
        html = _xmlDocument.GetValue(false, true);
        baseUri = Uri;
      }
      else if (modeTo == EditorMode.Source)
      {
        _sourceOffsets.Clear();
        // Entering Source records a version in the XML document; its value later names the undo
        // transaction when design is patched in place.
        _sourceModeVersion = _xmlDocument.SaveVersion(StringResources.sTransactionSourceModeChanges, true, false);
        _publicSourceHtml = GetHtml(_xmlDocument.Document, true);
        html = _publicSourceHtml;
        baseUri = null;
      }
      else if (modeTo == EditorMode.Preview)
      {
        browser = _editor.Preview;
        html = _xmlDocument.GetValue(true, false);
        baseUri = Uri;
      }

      // For Source a handler's change reaches only the view text; _publicSourceHtml keeps the
      // generated value.
      if (_onBeforeModeChanged != null)
      {
        BeforeModeChangeEventArgs args = new BeforeModeChangeEventArgs(modeTo, html);
        _onBeforeModeChanged(this, args);
        html = args.HtmlString;
      }

      if (modeTo == EditorMode.Preview)
      {
        // Preview converts XHTML to HTML after handlers have run, so handlers always receive
        // XHTML.
        html = _editor.XMLValidator.ConvertToHTML(html, false, false);
      }

      if (modeTo == EditorMode.Design)
      {
        // Full reload when forced, flagged after a reparse, or when the browser has no document
        // yet.
        if (bForceReload || _isDesignModeReload || browser.Document == null)
        {
          _isDesignModeReload = false;
          browser.LoadFromString(html, baseUri);
        }
        else if (_sourceChanged)
        {
          try
          {
            browser.LockNotifyChanges();
            HtmlTagContentReplacer replacer = new HtmlTagContentReplacer(browser, _sourceModeVersion, html);
            replacer.Replace();
            _xmlDocument.SaveVersion( StringResources.sTransactionSourceModeChanges, false, true );
            _xmlDocument.CleanUnusedVersions();
            browser.RaiseOnDocumentContentReloaded();
          }
          finally
          {
            _sourceChanged = false;
            browser.UnlockNotifyChanges();
          }
        }
        // Comments are reloaded after every transfer to Design, whichever branch ran.
        _editor.CommentSupport.Reload();
      }
      else if (modeTo == EditorMode.Source)
      {
        _editor.Source.LoadHtml(html);
      }
      else
      {
        browser.LoadFromString(html, baseUri);
      }
    }

    /// <summary>
    /// Reparses only when the text hash differs from the one recorded on entering Source; an equal
    /// hash is taken as unchanged text and returns true at once.
    /// </summary>
    private bool TryLoadSourceDataIntoXmlDocument()
    {
      bool succeeded = true;
      string src = GetSourceHtml();
      if (src.GetHashCode() != _prevSourceHash)
      {
        // After a reparse both saved selections no longer match the node offsets, so both are
        // discarded and Design is forced to reload fully.
        _sourceSelection.Start = _sourceSelection.End = -1L;
        _designSelection = null;
        _isDesignModeReload = true;
        _prevSourceHash = 0;
        _xmlDocument.Lock();
        succeeded = _editor.XMLValidator.LoadXmlDocument(_xmlDocument.Document, src, false, true, ConvertExtraWhitespacesMode.ToNBSP);

        if (succeeded)
        {
          _editor.XMLValidator.SetIDs(_xmlDocument.Document);
        }
        else
        {
          // On a parse failure the error display is refreshed and false is returned, which keeps
          // the editor in Source.
          _editor.Source.UpdateErrors();
        }
        _xmlDocument.Unlock();
        _editor.RestrictMaxLength();
      }
      return succeeded;
    }

    /// <summary>
    /// Order matters: leaving Source must succeed in parsing before any transfer; only then is the
    /// target filled, the source hash and wrap refreshed, Preview blanked when left, and the
    /// highlighter started or stopped.
    /// </summary>
    private bool TryChangeMode(EditorMode mode, EditorMode value)
    {
      if( mode == EditorMode.Source )
      {
        if (!TryLoadSourceDataIntoXmlDocument())
        {
          return false;
        }
      }

      TransferHtml(mode, value, false);

      if (value == EditorMode.Source)
      {
        _editor.ShowValidateErrors(null);
        _prevSourceHash = GetSourceHtml().GetHashCode();
        FormatSourceHtml();
      }

      if (mode == EditorMode.Preview)
      {
        _editor.Preview.LoadFromString(string.Empty, null);
      }
      if (value == EditorMode.Source)
      {
        _sourceModeChangeListener.StartChangeListening();
      }
      else if (mode == EditorMode.Source)
      {
        _sourceModeChangeListener.EndChangeListening();
      }
      return true;
    }

    /// <summary>
    /// Preview keeps no selection; switching out of it saves nothing.
    /// </summary>
    private void SaveCurrentSelection(EditorMode modeFrom)
    {
      if (modeFrom == EditorMode.Design)
      {
        _designSelection = _editor.GetSelectionRange();
      }
      else if (modeFrom == EditorMode.Source)
      {
        _sourceSelection = _editor.Source.GetTextSelection();
      }
    }

    /// <summary>
    /// Into Design: a valid source selection is mapped through CalculateViewOffset to XML nodes and
    /// then to text pointers. If either end lands in a comment the caret goes to the document
    /// start. If mapping yields null, the selection is left unchanged. Without a valid source
    /// selection, the saved design range is reselected or the caret goes to the start.
    /// </summary>
    private void RestoreSelection(EditorMode modeTo)
    {
      if (modeTo == EditorMode.Design)
      {
        if (_sourceSelection.IsValid)
        {
          XmlNode nodeStart = null;
          XmlNode nodeEnd = null;
          long start = 0;
          long end = 0;
          CalculateViewOffset(_sourceSelection.Start, out nodeStart, out start);
          CalculateViewOffset(_sourceSelection.End, out nodeEnd, out end);
          if (nodeStart != null && nodeEnd != null)
          {
            if ((nodeStart.NodeType != XmlNodeType.Comment) && (nodeEnd.NodeType != XmlNodeType.Comment))
            {
              C1TextPointer pStart = FindTPInDesignModeFromNode(nodeStart, start);
              C1TextPointer pEnd = FindTPInDesignModeEndFromNode(nodeEnd, end);
              if (pStart != null && pEnd != null)
              {
                this._designSelection = new Range(this._editor, pStart, pEnd);
                this._designSelection.Select();

                return;
              }
            }
            else
            {
              Common.GotoBeginning(_editor.Design.Document);
              return;
            }
          }
        }
        else
        {
          if (this._designSelection != null)
          {
            this._designSelection.Select();
            return;
          }
          Common.GotoBeginning(_editor.Design.Document);
        }
      }
      else if (modeTo == EditorMode.Source)
      {
        _editor.Source.Select(_sourceSelection);
      }
    }

    private string GetSourceHtml()
    {
			return _editor.Source.Html;
    }

    /// <summary>
    /// Normalises empty paragraph tags in the live document under the editor lock, then extracts
    /// text using a throwaway offsets map so _sourceOffsets is not overwritten.
    /// </summary>
    private string GetHtml()
    {
      bool converted = false;

      _editor.Lock();
      try
      {
        _editor.XMLValidator.ProcessEmptyParagraphTags(_xmlDocument.Document.DocumentElement, ref converted);
      }
      finally
      {
        _editor.Unlock();
      }

      return GetHtml(_xmlDocument.Document, new Dictionary<XmlNode, XmlNodeInfo>(), false);
    }

    /// <summary>
    /// With a browser-based source view, the builder's output is returned directly and fills
    /// _sourceOffsets; FormatOnly also passes the current selections to the builder. Without one,
    /// it falls back to plain-text extraction.
    /// </summary>
    private string GetHtml(XmlDocument doc, bool FormatOnly)
    {
      // if no design
      if (_editor.Source.WebBrowser == null)
      {
        return GetHtml(doc, _sourceOffsets, false);
      }
      SourceHTMLBuilder srcBuilder = new SourceHTMLBuilder(_editor);
      string html = srcBuilder.Execute(doc, _sourceOffsets, FormatOnly ? _designSelection : null, FormatOnly ? _sourceSelection : null);
      return html;
    }

    /// <summary>
    /// The builder returns markup whose body children hold the source listing. It is reparsed with
    /// whitespace preserved, and each child's InnerText is joined with CRLF, so children
    /// "&lt;p&gt;" and "&lt;/p&gt;" give "&lt;p&gt;\r\n&lt;/p&gt;". Non-breaking spaces become
    /// plain spaces, and bCleanup prepends the doctype.
    /// </summary>
    private string GetHtml(XmlDocument doc, Dictionary<XmlNode, XmlNodeInfo> offsets, bool bCleanup)
    {
      SourceHTMLBuilder srcBuilder = new SourceHTMLBuilder(_editor);
      string html = srcBuilder.Execute(doc, offsets, null, null);
      XmlDocument xmlDoc = new XmlDocument();
      xmlDoc.PreserveWhitespace = true;
      _editor.XMLValidator.LoadXmlDocument(xmlDoc, html, true, false, ConvertExtraWhitespacesMode.Allow, false);
      StringBuilder sb = new StringBuilder();
      if(bCleanup)
      {
        if (xmlDoc.DocumentType != null)
          sb.AppendLine(xmlDoc.DocumentType.OuterXml);
      }
      XmlElement bodyElement = xmlDoc.GetBodyElement();
      if (bodyElement != null)
      {
        foreach (XmlNode node in bodyElement.ChildNodes)
        {
          sb.Append(node.InnerText);
          if (node.NextSibling != null)
            sb.Append("\r\n");
        }
        sb.Replace(Common.NBSP, " ");
      }
      return sb.ToString();
    }

    private void FormatSourceHtml()
    {
      _editor.Source.WordWrap = !_bNoWrap;
    }

    /// <summary>
    /// Start pointer for a selection. A text node gives an offset inside it, and at its end (offset
    /// equal to its length) the next sibling is passed as well. Any other node yields a pointer in
    /// its parent placed before it. Returns null for a node without a parent.
    /// </summary>
    private C1TextPointer FindTPInDesignModeFromNode(XmlNode node, long viewOffset)
    {
      if( node == null || node.ParentNode == null )
        return null;

      if( node.NodeType == XmlNodeType.Text )
        return new C1TextPointer( _editor, node, (int)viewOffset, null, ( node.Value.Length == viewOffset ) ? node.NextSibling : null );
      else
        return new C1TextPointer( _editor, node.ParentNode, 0, node.PreviousSibling != null ? node.PreviousSibling : node.ParentNode, node );
    }

    /// <summary>
    /// End pointer, mirroring the start case: a text offset of 0 also passes the previous sibling,
    /// and a non-text node yields a pointer in its parent placed after it.
    /// </summary>
    private C1TextPointer FindTPInDesignModeEndFromNode(XmlNode node, long viewOffset)
    {
      if( node == null || node.ParentNode == null )
        return null;

      if( node.NodeType == XmlNodeType.Text )
        return new C1TextPointer( _editor, node, (int)viewOffset, ( viewOffset == 0 ) ? node.PreviousSibling : null, null );
      else
        return new C1TextPointer( _editor, node.ParentNode, 0, node, ( node.NextSibling != null ) ? node.NextSibling : node.ParentNode );
    }

    /// <summary>
    /// Scans every recorded node range. A hit inside a close tag picks the last text descendant, at
    /// its end; a hit inside an open tag picks the first text descendant, at offset 0. Both stop
    /// the scan. Otherwise the shortest containing range wins, i.e. the innermost node. Example:
    /// text "Hello" starting at 120 with viewOffset 127 gives 7, clamped to 5.
    /// </summary>
    private void CalculateViewOffset( long viewOffset, out XmlNode containerNode, out long nodeOffset )
    {
      containerNode = null;
      nodeOffset = 0;
      long shortestLength = long.MaxValue;
      foreach( XmlNode node in _sourceOffsets.Keys )
      {
        XmlNodeInfo offsetInfo = _sourceOffsets[node];
        XmlNode _node;

        if( offsetInfo.InsideCloseTag(viewOffset) )
        {
          _node = FindTextNode(node, false);
          containerNode = _node != null ? _node : node;
          nodeOffset = ( containerNode.NodeType == XmlNodeType.Text ) ? containerNode.InnerText.Length : 0;
          break;
        }

        if( offsetInfo.InsideOpenTag(viewOffset) )
        {
          _node = FindTextNode(node, true);
          containerNode = _node!=null ? _node : node;
          nodeOffset = 0;
          break;
        }

        if (offsetInfo.Contain(viewOffset) && offsetInfo.Length < shortestLength)
        {
          shortestLength = offsetInfo.Length;
          containerNode = node;

          if( node.NodeType == XmlNodeType.Text )
          {
            nodeOffset = ( viewOffset - offsetInfo.Start );
            int maxPos = containerNode.InnerText.Length;
            if( nodeOffset > maxPos)
              nodeOffset = maxPos;
          }
          else
            nodeOffset = 0;
        }
      }

      containerNode = GetSuitableContainer( containerNode );
    }

    /// <summary>
    /// Walks up from node; at the nearest head or object-child ancestor (or node itself) returns
    /// that element's parent, so a caret in a head title maps to its parent. Otherwise node is
    /// returned as is, including null.
    /// </summary>
    private XmlNode GetSuitableContainer( XmlNode node )
    {
      XmlNode containerNode = node;
      while( node != null )
      {
        if( String.Compare( node.Name, "head", true ) == 0 || XmlNodeHelper.IsObjectChildTag( node.Name ) )
        {
          containerNode = node.ParentNode;
          break;
        }
        node = node.ParentNode;
      }
      return containerNode;
    }

    /// <summary>
    /// Depth-first search for the first (top) or last text node below node, not descending into
    /// standard head elements; returns null when none exists.
    /// </summary>
    private XmlNode FindTextNode( XmlNode node, bool top )
    {
      XmlNode textNode = node.FirstChild;

      if (!top)
        textNode = node.LastChild;

      while (textNode != null && textNode.NodeType != XmlNodeType.Text)
      {
        if (textNode.HasChildNodes && !Common.StandardHeadXHTMLElements.Contains(textNode.Name))
        {
          XmlNode tmpTextNode = FindTextNode(textNode, top);
          if (tmpTextNode != null && tmpTextNode.NodeType == XmlNodeType.Text)
          {
            textNode = tmpTextNode;
            break;
          }
        }

        textNode = top ? textNode.NextSibling : textNode.PreviousSibling;
      }

      return textNode;
    }

    #endregion

    #region HtmlTagContentReplacer
    /// <summary>
    /// Parses the target markup with LoadXml, so it must be well-formed XML, and rewrites the live
    /// design document's head and body instead of reloading the browser.
    /// </summary>
    internal class HtmlTagContentReplacer
    {
      C1WebBrowserBase browser;
      IHTMLDocument2 doc;
      string transactionName;
      string css;
      XmlDocument xmlDoc;

      public HtmlTagContentReplacer(C1WebBrowserBase browser, string transactionName, string htmlString)
      {
        this.browser = browser;
        this.transactionName = transactionName;
        this.doc = browser.Document;
        this.css = browser.CSS;
        this.xmlDoc = new XmlDocument();
        this.xmlDoc.PreserveWhitespace = true;
        this.xmlDoc.LoadXml(htmlString);
      }

      public void Replace()
      {
        // All edits form one undo transaction, and element actions are unregistered while nodes
        // are replaced; the transaction is ended even if an update throws.
        browser.Editor.HistoryDesign.StartTransaction(transactionName);
        try
        {
          browser.UnregisterElementActions();

          // Only direct children of the root named head or body are touched, compared ignoring
          // case.
          foreach (IHTMLElement node in ((doc as IHTMLDocument3).documentElement.children as IHTMLElementCollection))
          {
            if (String.Compare(node.tagName, "head", true) == 0)
            {
              UpdateHead(node);
            }
            else if (String.Compare(node.tagName, "body", true) == 0)
            {
              UpdateBody(node);
            }
          }
          browser.RegisterElementActions();
        }
        finally
        {
          browser.Editor.HistoryDesign.EndTransaction();
        }
      }

      private void UpdateHead(IHTMLElement _head)
      {
        IHTMLDOMNode head = _head as IHTMLDOMNode;
        // delete all child nodes
        List<IHTMLDOMNode> oldChildren = new List<IHTMLDOMNode>();
        foreach (IHTMLDOMNode node in head.childNodes)
        {
          oldChildren.Add(node);
        }
        foreach (IHTMLDOMNode node in oldChildren)
        {
          head.removeChild(node);
        }
        XmlNode xmlHead;

        // The editor's own style blocks come before the document's elements, and the runtime,
        // selection and hyperlink styles after them, so by CSS cascade order the later ones win at
        // equal specificity.
        AddTag(head, C1.Win.Xhtml.Const.IDs.TableBordersStyleID, Const.Styles.TableBordersStyle);
        AddTag(head, C1.Win.Xhtml.Const.IDs.FontStyleID, browser.AppearanceCSS ?? string.Empty);
        AddTag(head, C1.Win.Xhtml.Const.IDs.IframeBordersStyleID, Const.Styles.IframeBordersStyle);
        xmlHead = xmlDoc.GetHeadElement();
        if (xmlHead != null)
        {
          foreach (XmlNode child in xmlHead.ChildNodes)
          {
            if (child.NodeType == XmlNodeType.Element)
            {
              // Elements are recreated with their attributes only. Style text is set through the
              // stylesheet just appended and title text through innerText; other element content
              // is not copied.
              IHTMLElement childNode = doc.createElement(child.Name);
              foreach (XmlAttribute attr in child.Attributes)
              {
                childNode.setAttribute(attr.Name, attr.Value, 0);
              }
              head.appendChild(childNode as IHTMLDOMNode);
              if (String.Compare(child.Name, "style", true) == 0)
              {
                XmlAttribute attr = child.Attributes["type"];
                if (attr != null && String.Compare(attr.Value, "text/css", true) == 0)
                {
                  IHTMLStyleSheetsCollection styleSheets = doc.styleSheets as IHTMLStyleSheetsCollection;
                  if (styleSheets.length > 0)
                    Common.GetLastStyleSheet(styleSheets).cssText = child.InnerText;
                }
              }
              else if (String.Compare(child.Name, "title", true) == 0)
              {
                childNode.innerText = child.InnerText;
              }
            }
          }
          XmlAttribute id = xmlHead.Attributes["id"];
          if (id != null && !string.IsNullOrEmpty(id.Value))
            _head.id = id.Value;
        }


        if (!string.IsNullOrEmpty(css))
        {
          AddTag(head, C1.Win.Xhtml.Const.IDs.RuntimeStyleID, css);
        }

        AddTag(head, C1.Win.Xhtml.Const.IDs.CustomSelectionStyleID, string.Empty);
        AddTag(head, C1.Win.Xhtml.Const.IDs.CustomHyperlinkStyleID, Const.Styles.CustomHyperlinkStyle);

        // Finally we need to fix custom tags autoatribut(coloring and ability to focus oun)
        browser.RefreshStyleForCustomBookmarkTags();
      }

      /// <summary>
      /// Appends a style element with the given id and assigns css to the last stylesheet, which is
      /// taken to be the one just appended; the COM references are then released.
      /// </summary>
      private void AddTag(IHTMLDOMNode head, string id, string css)
      {
        IHTMLElement tag = doc.createElement("style");
        tag.setAttribute("id", id, 0);
        tag.setAttribute("type", "text/css", 0);
        IHTMLDOMNode tmp = tag as IHTMLDOMNode;
        head.appendChild(tmp);
        IHTMLStyleSheetsCollection styleSheets = doc.styleSheets as IHTMLStyleSheetsCollection;
        IHTMLStyleSheet sheet = Common.GetLastStyleSheet(styleSheets);
        sheet.cssText = css;
        Common.ReleaseComObject(tag);
        Common.ReleaseComObject(styleSheets);
        Common.ReleaseComObject(sheet);
      }

      /// <summary>
      /// Pasting the body's inner XML into a range spanning only the body content keeps the body
      /// element itself. If copying attributes throws, only the id is carried over.
      /// </summary>
      private void UpdateBody(IHTMLElement body)
      {
        XmlElement xmlBody = xmlDoc.GetBodyElement();
        if (null == xmlBody)
        {
          return;
        }
        IHTMLTxtRange r = RangeFromElement(body);

        //Since we want to preserve body element this code replace a child nodes.
        try
        {
          r.pasteHTML(xmlBody.InnerXml);
        }
        finally
        {
          Common.ReleaseComObject(r);
          r = null;
        }

        try
        {
          Common.CopyAttributesFromXmlToHTML(xmlBody, body);
        }
        catch
        {
          XmlAttribute id = xmlBody.Attributes["id"];
          if (id != null && !string.IsNullOrEmpty(id.Value))
            body.id = id.Value;
        }
      }
      /// <summary>
      /// Markup pointers set just inside the start and end tags make the range cover the content
      /// but not the tags; the pointers are released here, and the caller releases the returned
      /// range.
      /// </summary>
      private IHTMLTxtRange RangeFromElement(IHTMLElement element)
      {
        IHTMLTxtRange range = Common.CreateHTMLRange(this.doc);
        IMarkupServices markupServices = this.doc as IMarkupServices;
        IMarkupPointer pointerFrom;
        IMarkupPointer pointerTo;

        markupServices.CreateMarkupPointer(out pointerFrom);

        markupServices.CreateMarkupPointer(out pointerTo);
        try
        {
          pointerFrom.MoveAdjacentToElement(element, (int)_ELEMENT_ADJACENCY.ELEM_ADJACENCY_AfterBegin);
          pointerTo.MoveAdjacentToElement(element, (int)_ELEMENT_ADJACENCY.ELEM_ADJACENCY_BeforeEnd);

          markupServices.MoveRangeToPointers(pointerFrom, pointerTo, range);
          return range;

        }
        finally
        {
          Common.ReleaseComObject(pointerFrom);
          pointerFrom = null;
          Common.ReleaseComObject(pointerTo);
          pointerTo = null;
        }
      }

    }
    #endregion
  }
  #endregion
}
