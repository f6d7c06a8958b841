/*
 * Draws and tracks highlights on document elements through MSHTML services. It keeps a dictionary
 * from each highlighted element to a HighlightEntry holding two segments. One segment comes from
 * the highlight rendering services, drawn with a render style created from the document. The other
 * comes from the editor's selection services. The services are obtained in the handler for the
 * browser's f event, so adding highlights needs that event to have fired. SelectElements and
 * SelectElementsAndRefresh raise SelectionChanged with a copy of the current keys; ToggleElement
 * and ClearAll do not. SelectionChangedEventArgs copies the list again, so handlers get a list
 * independent of later changes.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using C1.Win.NormeRel.Internal;
using C1.Win.NormeRel.Internal.HTML;

internal class HighlightManager : IDisposable
{
    private C1WebBrowserBase _webBrowser = null;
    private IHTMLDocument4 _document4 = null;
    private IDisplayServices _displayServices = null;
    private IMarkupServices _markupServices = null;
    private IHTMLEditServices _editServices = null;
    private IHighlightRenderingServices _oldHighlightRenderingServices = null;
    private ISelectionServices _selectionServices = null;
    private IHTMLRenderStyle _nativeSelectionStyle = null;
    /// <summary>
    /// Each key here gets ComHelper.ac when it is removed, cleared or disposed.
    /// </summary>
    private Dictionary<IHTMLElement, HighlightEntry> _highlightData = new Dictionary<IHTMLElement, HighlightEntry>();

    public HighlightManager(C1WebBrowserBase webBrowser)
    {
        _webBrowser = webBrowser;
        _webBrowser.f += DocumentInitializedHandler;
    }
    public event SelectionTrackerHandler SelectionChanged;

    public bool IsEmpty
    {
        get
        {
            return _highlightData.Count == 0;
        }
    }

    /// <summary>
    /// A new list on every read, so callers such as CellSelector.ToggleSelection can pass it back
    /// into SelectElements while the dictionary changes.
    /// </summary>
    public List<IHTMLElement> SelectedElements
    {
        get
        {
            return new List<IHTMLElement>(_highlightData.Keys);
        }
    }

    public bool IsHighlighted(IHTMLElement element)
    {
        return _highlightData.ContainsKey(element);
    }

    /// <summary>
    /// Segments are removed with removeFromDictionary false, because removing keys during the
    /// foreach over Keys would break the enumeration. The dictionary is emptied once after the
    /// loop.
    /// </summary>
    public void ClearAll()
    {
        foreach (IHTMLElement key in _highlightData.Keys)
        {
            RemoveHighlight(key, false);
            ComHelper.ac(key);
        }
        _highlightData.Clear();
    }

    public void SelectElements(List<IHTMLElement> list)
    {
        SelectElementsAndRefresh(list, false);
    }

    /// <summary>
    /// keepPrevSelection false only empties the document's native selection. Existing highlights
    /// stay unless the caller has called ClearAll first.
    /// </summary>
    public void SelectElementsAndRefresh(List<IHTMLElement> list, bool keepPrevSelection)
    {
        if (!keepPrevSelection)
        {
            (_webBrowser.Document.selection as IHTMLSelectionObject).Empty();
        }
        foreach (IHTMLElement element in list)
        {
            AddElementHightlight(element);
        }
        OnSelectionChange();
    }

    public void ToggleElement(IHTMLElement element)
    {
        if (_highlightData.ContainsKey(element))
        {
            RemoveHighlight(element, true);
        }
        else
        {
            AddElementHightlight(element);
        }
    }

    private void OnSelectionChange()
    {
        if (SelectionChanged != null)
        {
            SelectionChanged(this, new SelectionChangedEventArgs(SelectedElements));
        }
    }

    private void DocumentInitializedHandler(object sender, EventArgs e)
    {
        InitializeServices();
    }

    /// <summary>
    /// Every service interface is taken from the same document object. The selection services are
    /// obtained for the document's markup container, and ComHelper.ac is called on the container
    /// afterwards.
    /// </summary>
    private void InitializeServices()
    {
        _document4 = _webBrowser.Document as IHTMLDocument4;
        _displayServices = (_document4 as IDisplayServices);
        _markupServices = (_document4 as IMarkupServices);
        _oldHighlightRenderingServices = (_document4 as IHighlightRenderingServices);
        IHTMLDocument2 doc2 = _webBrowser.Document;
        _editServices = ComHelper.k(doc2);
        _nativeSelectionStyle = _document4.createRenderStyle(IntPtr.Zero);

        IMarkupContainer container = ComHelper.ab(_webBrowser.Document, typeof(IMarkupContainer).GUID) as IMarkupContainer;
        _editServices.GetSelectionServices(container, out _selectionServices);
        ComHelper.ac(container);
    }

    /// <summary>
    /// Creates a new markup pointer placed next to the element. The ScaleMode value is passed as
    /// the adjacency.
    /// </summary>
    IMarkupPointer ToMarkupPointer(IHTMLElement element, ScaleMode adjacent)
    {
        IMarkupPointer pointer;
        _markupServices.CreateMarkupPointer(out pointer);
        pointer.MoveAdjacentToElement(element, (int)adjacent);
        return pointer;
    }

    IDisplayPointer ToDisplayPointer(IMarkupPointer pointer)
    {
        IDisplayPointer result;
        _displayServices.CreateDisplayPointer(out result);
        result.MoveToMarkupPointer(pointer, null);
        return result;
    }

    /// <summary>
    /// Builds markup and display pointers just before and just after the element. It adds a
    /// dictionary entry only for a new element, then replaces any existing segments. Highlighting
    /// the same element twice therefore leaves one pair of segments. Assigning the new segments to
    /// HighlightEntry calls ComHelper.ac on the previous segment objects.
    /// </summary>
    private void AddElementHightlight(IHTMLElement element)
    {
        IMarkupPointer begin = ToMarkupPointer(element, ScaleMode.BeforeBegin);
        IMarkupPointer end = ToMarkupPointer(element, ScaleMode.AfterEnd);
        IDisplayPointer beginDisplay = ToDisplayPointer(begin);
        IDisplayPointer endDisplay = ToDisplayPointer(end);

        if (!_highlightData.ContainsKey(element))
        {
            // The caller's reference is released after selection, so the store takes its own
            // reference to the same wrapper.
            IntPtr unknown = Marshal.GetIUnknownForObject(element);
            IHTMLElement e = (IHTMLElement)Marshal.GetObjectForIUnknown(unknown);
            Marshal.Release(unknown);
            _highlightData.Add(e, new HighlightEntry());
        }
        HighlightEntry data = _highlightData[element];
        if (data.HighlightSegment != null)
        {
            _oldHighlightRenderingServices.RemoveSegment(data.HighlightSegment);
        }
        IHighlightSegment oldSegment;
        _oldHighlightRenderingServices.AddSegment(beginDisplay, endDisplay, _nativeSelectionStyle, out oldSegment);
        data.HighlightSegment = oldSegment;
        if (data.Segment != null)
        {
            _selectionServices.RemoveSegment(data.Segment);
        }
        ISegment segment;
        _selectionServices.AddSegment(begin, end, out segment);
        data.Segment = segment;

        ComHelper.ac(begin);
        ComHelper.ac(end);
        ComHelper.ac(beginDisplay);
        ComHelper.ac(endDisplay);
    }

    /// <summary>
    /// With removeFromDictionary false, the entry stays in the dictionary for the caller to clear,
    /// as ClearAll does. In either case, Dispose on the entry calls ComHelper.ac on both segments.
    /// </summary>
    private void RemoveHighlight(IHTMLElement element, bool removeFromDictionary)
    {
        if (_highlightData.ContainsKey(element))
        {
            HighlightEntry data = _highlightData[element];
            if (data.Segment != null)
            {
                _selectionServices.RemoveSegment(data.Segment);
            }
            if (data.HighlightSegment != null)
            {
                _oldHighlightRenderingServices.RemoveSegment(data.HighlightSegment);
            }
            if (removeFromDictionary)
            {
                ComHelper.ac(element);
                _highlightData.Remove(element);
            }
            data.Dispose();
        }
    }

    /// <summary>
    /// Holds the two segments for one element. Each setter calls ComHelper.ac on the segment it
    /// replaces.
    /// </summary>
    private class HighlightEntry : IDisposable
    {
        private IHighlightSegment _highlightSegment;
        public IHighlightSegment HighlightSegment
        {
            get
            {
                return _highlightSegment;
            }
            set
            {
                if (_highlightSegment != value)
                {
                    if (_highlightSegment != null)
                        ComHelper.ac(_highlightSegment);
                    _highlightSegment = value;
                }
            }
        }

        private ISegment _segment;
        public ISegment Segment
        {
            get
            {
                return _segment;
            }
            set
            {
                if (_segment != value)
                {
                    if (_segment != null)
                        ComHelper.ac(_segment);
                    _segment = value;
                }
            }
        }

        public void Dispose()
        {
            if (_segment != null)
                ComHelper.ac(_segment);
            if (_highlightSegment != null)
                ComHelper.ac(_highlightSegment);
        }
    }

    /// <summary>
    /// ComHelper.ac is called on every stored element and on the services and style created in
    /// InitializeServices. The f handler is detached so the services are not created again.
    /// </summary>
    public void Dispose()
    {
        foreach (IHTMLElement key in _highlightData.Keys)
        {
            ComHelper.ac(key);
        }
        if (_editServices != null)
            ComHelper.ac(_editServices);
        if (_selectionServices != null)
            ComHelper.ac(_selectionServices);
        if (_nativeSelectionStyle != null)
            ComHelper.ac(_nativeSelectionStyle);
        if (_webBrowser != null)
            _webBrowser.f -= DocumentInitializedHandler;
    }
}

/// <summary>
/// The constructor copies the given list, so later changes to the caller's list do not affect
/// Elements.
/// </summary>
internal class SelectionChangedEventArgs : EventArgs
{
    private List<IHTMLElement> _list;
    public SelectionChangedEventArgs(List<IHTMLElement> list)
    {
        _list = new List<IHTMLElement>(list);
    }

    public List<IHTMLElement> Elements
    {
        get
        {
            return _list;
        }
    }
}
