/*
 * Keeps a custom, multi-element selection over the loaded HTML document of a C1WebBrowserBase.
 * Each selected element gets two segments: a highlight segment for display and a selection segment
 * for editing. A dictionary maps each element to its segments. The COM services these calls use
 * are obtained in Initialize, which runs only when the browser raises OnDocumentLoaded, so
 * selecting before a document has loaded has no services to work with. SelectElements ends by
 * raising OnSelectionChanged with a copy of the selected elements; CustomSelectionChangeEventArgs
 * copies that list again.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using C1.Win.NormeRel.Internal.HTML;

namespace C1.Win.NormeRel.Internal
{
    internal class CustomSelectionSupport : IDisposable
    {
        //NormeRel has customized selection - if you select something that is in HTML table, you get the whole table highlighted
        private C1WebBrowserBase _browser; 
        /// <summary>
        /// The service fields are all taken from the current document in Initialize and are
        /// replaced each time a new document loads.
        /// </summary>
        private IHTMLDocument4 _htmlDocument4;
        private IDisplayServices _displayServices;
        private IMarkupServices _markupServices;
        private IHTMLEditServices _editServices;
        private IHighlightRenderingServices _highlightServices;
        private ISelectionServices _selectionServices;
        private IHTMLRenderStyle _renderStyle;
        /// <summary>
        /// Maps each selected element wrapper to its segments. The keys are wrappers this class
        /// holds and releases in RemoveSelection, Clear and Dispose.
        /// </summary>
        private Dictionary<IHTMLElement, ElementSelection> _selectedElements;
        
        /// <summary>
        /// Triggered at the end of custom selection
        /// </summary>
        public event CustomSelectionChangeEventHandler OnSelectionChanged;
        
        /// <summary>
        /// True if selection is emtpy
        /// </summary>
        public bool IsEmpty { get { return _selectedElements.Count == 0; } }
        
        /// <summary>
        /// Returns list of selected elements
        /// </summary>
        public List<IHTMLElement> SelectedElements { get {return new List<IHTMLElement>(_selectedElements.Keys); }}

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="browser"></param>
        public CustomSelectionSupport(C1WebBrowserBase browser)
        {
            _selectedElements = new Dictionary<IHTMLElement, ElementSelection>();
            _browser = browser;
            // Nothing is initialized here; the document services are fetched only after the
            // browser reports a loaded document.
            _browser.OnDocumentLoaded += OnDocumentLoaded;
        }

        /// <summary>
        /// Return true if element is selected
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public bool ElementSelected(IHTMLElement element)
        {
            return _selectedElements.ContainsKey(element);
        }

        /// <summary>
        /// Clears selection
        /// </summary>
        public void Clear()
        {   
            //Clear selection
            foreach (var element in _selectedElements.Keys)
            {
                // The false argument removes the segments but leaves the entry in the dictionary,
                // because removing keys while enumerating them would throw. The keys are released
                // and the dictionary is emptied after the loop.
                RemoveSelection(element, false);
                Common.ReleaseComObject(element);
            }
            _selectedElements.Clear();
        }

        /// <summary>
        /// Select specified elements
        /// </summary>
        /// <param name="elements"></param>
        public void SelectElements(List<IHTMLElement> elements)
        {
            SelectElements(elements, false);
        }

        /// <summary>
        /// Select specified elements
        /// </summary>
        /// <param name="elements"></param>
        /// <param name="keepCurrentSelection"></param>
        public void SelectElements(List<IHTMLElement> elements, bool keepCurrentSelection)
        {
            if (!keepCurrentSelection)
            {
                // Only the browser's own selection is emptied here; entries already in the
                // dictionary stay and are re-highlighted if they appear in the list.
                IHTMLSelectionObject selectionObject = _browser.Document.selection as IHTMLSelectionObject;
                selectionObject.Empty();
            }
            foreach (IHTMLElement element in elements)
            {
                SetSelection(element);
            }
            // The event is raised once after the whole list is applied, even when the list is
            // empty.
            RaiseSelectionChanged();
        }

        /// <summary>
        /// Toggle element slection state
        /// </summary>
        /// <param name="element"></param>
        public void ToggleSelection(IHTMLElement element)
        {
            // Unlike SelectElements, toggling does not raise OnSelectionChanged.
            if (_selectedElements.ContainsKey(element))
            {
                RemoveSelection(element, true);
            }
            else
            {
                SetSelection(element);
            }
        }

        private void RaiseSelectionChanged()
        {
            if (OnSelectionChanged != null)
            {
                // SelectedElements builds a new list from the keys, so handlers get a snapshot,
                // not the dictionary itself.
                OnSelectionChanged(this, new CustomSelectionChangeEventArgs(SelectedElements));
            }
        }

        private void OnDocumentLoaded(object sender, EventArgs e)
        {
            Initialize();
        }

        private void Initialize()
        {
            _htmlDocument4 = _browser.Document as IHTMLDocument4;
            _displayServices = _htmlDocument4 as IDisplayServices;
            _markupServices = _htmlDocument4 as IMarkupServices;
            _highlightServices = _htmlDocument4 as IHighlightRenderingServices;
            IHTMLDocument2 document = _browser.Document;
            _editServices = Common.GetEditServices(document);
            // The render style is created with a null pointer argument and is shared by every
            // highlight segment added in SetSelection.
            _renderStyle = _htmlDocument4.createRenderStyle(IntPtr.Zero);
            IMarkupContainer markupContainer = Common.QueryInterface(_browser.Document, typeof(IMarkupContainer).GUID) as IMarkupContainer;
            // The selection services are bound to the document's markup container; the container
            // is released right after, once the services have been obtained.
            _editServices.GetSelectionServices(markupContainer, out _selectionServices);
            Common.ReleaseComObject(markupContainer);
        }

        /// <summary>
        /// Returns a new pointer placed at the given side of the element; the caller owns it and
        /// must release it.
        /// </summary>
        private IMarkupPointer CreateMarkupPointer(IHTMLElement element, ELEMENT_ADJACENCY adjacency)
        {
            IMarkupPointer markupPointer;
            _markupServices.CreateMarkupPointer(out markupPointer);
            markupPointer.MoveAdjacentToElement(element, (int)adjacency);
            return markupPointer;
        }

        private IDisplayPointer CreateDisplayPointer(IMarkupPointer markupPointer)
        {
            IDisplayPointer displayPointer;
            _displayServices.CreateDisplayPointer(out displayPointer);
            // The display pointer is placed at the same spot as the markup pointer, so both
            // describe one position for the highlight call.
            displayPointer.MoveToMarkupPointer(markupPointer, null);
            return displayPointer;
        }

        /// <summary>
        /// Holds one element's two segments. Each setter releases the previous segment only when a
        /// different one replaces it, so assigning the same segment again keeps it alive.
        /// </summary>
        private class ElementSelection : IDisposable
        {
            private IHighlightSegment _highlightSegment;
            private ISegment _selectionSegment;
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
                        {
                            Common.ReleaseComObject(_highlightSegment);
                        }
                        _highlightSegment = value;
                    }
                }
            }

            public ISegment SelectionSegment
            {
                get
                {
                    return _selectionSegment;
                }
                set
                {
                    if (_selectionSegment != value)
                    {
                        if (_selectionSegment != null)
                        {
                            Common.ReleaseComObject(_selectionSegment);
                        }
                        _selectionSegment = value;
                    }
                }
            }

            /// <summary>
            /// Releases both segments without setting the fields to null, so the instance should
            /// not be used after this call.
            /// </summary>
            public void Dispose()
            {
                if (_selectionSegment != null)
                {
                    Common.ReleaseComObject(_selectionSegment);
                }
                if(_highlightSegment != null)
                {
                    Common.ReleaseComObject(_highlightSegment);
                }
            }
        }

        private void SetSelection(IHTMLElement element)
        {
            // AfterBegin and BeforeEnd bound the element's content, not its tags; the selection
            // covers only what lies inside the element.
            IMarkupPointer startPointer = CreateMarkupPointer(element, ELEMENT_ADJACENCY.ELEM_ADJ_AfterBegin);
            IMarkupPointer endPointer = CreateMarkupPointer(element, ELEMENT_ADJACENCY.ELEM_ADJ_BeforeEnd);
            IDisplayPointer startDPointer = CreateDisplayPointer(startPointer);
            IDisplayPointer endDPointer = CreateDisplayPointer(endPointer);
            if (!_selectedElements.ContainsKey(element))
            {
                // The key holds its own reference to the same wrapper as the element passed in,
                // separate from the caller's reference the caller then releases.
                IntPtr unknown = Marshal.GetIUnknownForObject(element);
                IHTMLElement foundElement = (IHTMLElement)Marshal.GetObjectForIUnknown(unknown);
                Marshal.Release(unknown);
                _selectedElements.Add(foundElement, new ElementSelection());
            }
            // The lookup with the caller's element finds the entry added above because the key
            // wraps the same COM object.
            ElementSelection selection = _selectedElements[element];

            if (selection.HighlightSegment != null)
            {// Remove selection of the same element, if any - it may not fit the updated browser layout.
                // A selected element that is selected again first loses its old highlight, so
                // calling SetSelection twice refreshes the segment instead of stacking two.
                _highlightServices.RemoveSegment(selection.HighlightSegment);
            }
            IHighlightSegment highlightSegment;
            _highlightServices.AddSegment(startDPointer, endDPointer, _renderStyle, out highlightSegment);
            // The setter releases the previous segment, which was already removed from the
            // highlight services above.
            selection.HighlightSegment = highlightSegment;
            
            if(selection.SelectionSegment != null)
            {
                _selectionServices.RemoveSegment(selection.SelectionSegment);
            }
            ISegment selectionSegment;
            _selectionServices.AddSegment(startPointer, endPointer, out selectionSegment);
            selection.SelectionSegment = selectionSegment;

            // All four pointers are released once both segments exist.
            Common.ReleaseComObject(startPointer);
            Common.ReleaseComObject(endPointer);
            Common.ReleaseComObject(startDPointer);
            Common.ReleaseComObject(endDPointer);
         }

        /// <summary>
        /// With removeFromList false the entry and its key stay in the dictionary; Clear uses this
        /// and then empties the dictionary itself.
        /// </summary>
        private void RemoveSelection(IHTMLElement element, bool removeFromList)
        {
            if (_selectedElements.ContainsKey(element))
            {
                ElementSelection elementSelection = _selectedElements[element];
                if (elementSelection.SelectionSegment != null)
                {
                    _selectionServices.RemoveSegment(elementSelection.SelectionSegment);
                }
                if (elementSelection.HighlightSegment != null)
                {
                    _highlightServices.RemoveSegment(elementSelection.HighlightSegment);
                }
                if (removeFromList)
                {
                    // The stored key is released before it is removed, because the dictionary
                    // holds its own wrapper for it.
                    Common.ReleaseComObject(element);
                    _selectedElements.Remove(element); 
                }
               // Runs in both modes, so the segments are released even when the entry is kept.
               elementSelection.Dispose();
            }
        }

        public void Dispose()
        {
            foreach (IHTMLElement element in _selectedElements.Keys)
            {
                Common.ReleaseComObject(element);
            }
            if (_editServices != null)
            {
                // The service fields are released only when Initialize set them, which is the case
                // only after a document has loaded.
                Common.ReleaseComObject(_editServices);
            }
            if (_selectionServices != null)
            {
                Common.ReleaseComObject(_selectionServices);
            }
            if (_renderStyle != null)
            {
                Common.ReleaseComObject(_renderStyle);
            }
            if (_browser != null)
            {
                _browser.OnDocumentLoaded -= OnDocumentLoaded;
            }
        }
    }

    internal class CustomSelectionChangeEventArgs : EventArgs
    {
        private List<IHTMLElement> _selectedElements;

        public CustomSelectionChangeEventArgs(List<IHTMLElement> selectedElements)
        {
            // The list is copied, so later changes to the list passed in do not reach handlers.
            _selectedElements = new List<IHTMLElement>(selectedElements);
        }
        
        /// <summary>
        /// List of selected elemetns
        /// </summary>
        public List<IHTMLElement> SelectedElements
        {
            get { return _selectedElements; }
        }
    }
}
