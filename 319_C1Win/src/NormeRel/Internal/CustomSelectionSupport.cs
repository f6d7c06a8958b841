/*
 * Keeps a custom multi-element selection over a browser-hosted HTML document. Each selected
 * element gets a highlight segment, which draws it, and a selection segment registered with the
 * selection services. A dictionary maps each element to an ElementSelection that owns both
 * segments, so selecting it again replaces them and unselecting removes them from the services.
 * The display, markup, highlight and selection services are assigned only when the browser raises
 * OnDocumentLoaded, so selection calls depend on a document having loaded first. SelectElements is
 * the only path that raises OnSelectionChanged, once per call after every element is processed.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using C1.Win.NormeRel.Internal.HTML;

namespace C1.Win.NormeRel.Internal
{
    internal class CustomSelectionSupport : IDisposable
    {
        #region Fields (9)

        private C1WebBrowserBase browser;
        private IHTMLDocument4 htmlDoc4;
        private IDisplayServices displayService;
        private IMarkupServices tableService;
        private IHTMLEditServices editService;
        private IHighlightRenderingServices highlightService;
        private ISelectionServices selectionService;
        private IHTMLRenderStyle renderStyle;
        /// <summary>
        /// Keys are the wrappers added in SelectElement; a lookup with a caller's element succeeds
        /// when it is that same wrapper.
        /// </summary>
        private Dictionary<IHTMLElement, ElementSelection> selectionDictionary;

        #endregion Fields

        public CustomSelectionSupport(C1WebBrowserBase browser)
        {
            selectionDictionary = new Dictionary<IHTMLElement, ElementSelection>();
            this.browser = browser;
            this.browser.OnDocumentLoaded += browser_OnDocumentLoaded;
        }

        public event CustomSelectionChangeEventHandler OnSelectionChanged;

        public bool IsEmpty
        {
            get { return selectionDictionary.Count == 0; }
        }

        /// <summary>
        /// Returns a new list on each call, so callers can iterate it, or pass it back into
        /// SelectElements, while the dictionary changes.
        /// </summary>
        public List<IHTMLElement> SelectedElements
        {
            get { return new List<IHTMLElement>(selectionDictionary.Keys); }
        }

        /// <summary>
        /// Determines whether the specified element is selected
        /// </summary>
        public bool ElementSelected(IHTMLElement element)
        {
            return selectionDictionary.ContainsKey(element);
        }

        /// <summary>
        /// Removes every segment and releases each key, and only then empties the dictionary.
        /// UnselectElement is passed false because removing entries inside this foreach would
        /// invalidate the key enumeration.
        /// </summary>
        public void Clear()
        {
            foreach (IHTMLElement element in selectionDictionary.Keys)
            {
                UnselectElement(element, false);
                Common.ReleaseComObject(element);
            }
            selectionDictionary.Clear();
        }

        public void SelectElements(List<IHTMLElement> elements)
        {
            SelectElements(elements, false);
        }

        /// <summary>
        /// keepCurrentSelection only decides whether the browser's own selection is emptied first;
        /// entries already in the dictionary stay, and any that are listed again get fresh
        /// segments. The change event fires once after the loop, even for an empty list.
        /// </summary>
        public void SelectElements(List<IHTMLElement> elements, bool keepCurrentSelection)
        {
            if (!keepCurrentSelection)
            {
                (browser.Document.selection as IHTMLSelectionObject).Empty();
            }

            foreach (var element in elements)
            {
                SelectElement(element);
            }

            FireSelectionChanged();
        }

        /// <summary>
        /// Unselecting removes the entry, and selecting adds or refreshes it. Neither branch raises
        /// OnSelectionChanged, so callers that need the event follow up with SelectElements.
        /// </summary>
        public void ToggleSelection(IHTMLElement element)
        {
            if (selectionDictionary.ContainsKey(element))
            {
                UnselectElement(element, true);
                return;
            }
            SelectElement(element);
        }

        #region Private Methods

        private void FireSelectionChanged()
        {
            if (OnSelectionChanged != null)
            {
                OnSelectionChanged(this, new CustomSelectionChangeEventArgs(SelectedElements));
            }
        }

        private void browser_OnDocumentLoaded(object sender, EventArgs e)
        {
            SetupServices();
        }

        /// <summary>
        /// Casts the document to each service interface it exposes and gets the selection services
        /// through the document's markup container, which is released once they are obtained. Runs
        /// on every document load and overwrites the previous references.
        /// </summary>
        private void SetupServices()
        {
            htmlDoc4 = browser.Document as IHTMLDocument4;
            displayService = htmlDoc4 as IDisplayServices;
            tableService = htmlDoc4 as IMarkupServices;
            highlightService = htmlDoc4 as IHighlightRenderingServices;
            IHTMLDocument2 htmldoc2 = browser.Document;
            editService = Common.GetEditServices(htmldoc2);
            renderStyle = htmlDoc4.createRenderStyle(IntPtr.Zero);
            var docContainer = Common.QueryInterface(browser.Document, typeof(IMarkupContainer).GUID) as IMarkupContainer;
            editService.GetSelectionServices(docContainer, out selectionService);
            Common.ReleaseComObject(docContainer);
        }

        /// <summary>
        /// Creates a new markup pointer placed at the given adjacency of elem; the caller owns it
        /// and must release it.
        /// </summary>
        private IMarkupPointer GetPointerWithAdjacencyType(IHTMLElement elem, ELEMENT_ADJACENCY adjacency)
        {
            IMarkupPointer pointer;
            tableService.CreateMarkupPointer(out pointer);
            pointer.MoveAdjacentToElement(elem, (int) adjacency);
            return pointer;
        }

        /// <summary>
        /// The highlight service takes display pointers, so this creates one at the markup
        /// pointer's position; the caller releases it.
        /// </summary>
        private IDisplayPointer GetDisplayPointer(IMarkupPointer pointer)
        {
            IDisplayPointer displayPointer;
            displayService.CreateDisplayPointer(out displayPointer);
            displayPointer.MoveToMarkupPointer(pointer, null);
            return displayPointer;
        }

        /// <summary>
        /// The segments span the element's content, from just after its start tag to just before
        /// its end tag. For an element that is already selected, both old segments are removed and
        /// replaced, so calling this twice leaves one highlight and one selection segment. All four
        /// pointers are released at the end, after both services have used them.
        /// </summary>
        private void SelectElement(IHTMLElement element)
        {
            IMarkupPointer startPointer = GetPointerWithAdjacencyType(element, ELEMENT_ADJACENCY.ELEM_ADJ_AfterBegin);
            IMarkupPointer endPointer = GetPointerWithAdjacencyType(element, ELEMENT_ADJACENCY.ELEM_ADJ_BeforeEnd);
            IDisplayPointer startDisplayPointer = GetDisplayPointer(startPointer);
            IDisplayPointer endDisplayPointer = GetDisplayPointer(endPointer);
            if (!selectionDictionary.ContainsKey(element))
            {
                // The key holds its own reference to the same wrapper, separate from the caller's
                // reference the caller then releases.
                IntPtr unknown = Marshal.GetIUnknownForObject(element);
                IHTMLElement elem = (IHTMLElement) Marshal.GetObjectForIUnknown(unknown);
                Marshal.Release(unknown);
                selectionDictionary.Add(elem, new ElementSelection());
            }
            ElementSelection ls = selectionDictionary[element];
            if (ls.HighlightSegment != null)
            {
                // Removing the old segment before adding the new one keeps a single highlight
                // registered for the element; the property setter then releases the old wrapper.
                highlightService.RemoveSegment(ls.HighlightSegment);
            }
            IHighlightSegment highlightSegment;
            highlightService.AddSegment(startDisplayPointer, endDisplayPointer, renderStyle, out highlightSegment);
            ls.HighlightSegment = highlightSegment;

            if (ls.SelectionSegment != null)
            {
                selectionService.RemoveSegment(ls.SelectionSegment);
            }
            ISegment segment;
            selectionService.AddSegment(startPointer, endPointer, out segment);
            ls.SelectionSegment = segment;
            Common.ReleaseComObject(startPointer);
            Common.ReleaseComObject(endPointer);
            Common.ReleaseComObject(startDisplayPointer);
            Common.ReleaseComObject(endDisplayPointer);
        }

        /// <summary>
        /// Does nothing for elements not in the dictionary. With removeFromDict false the entry
        /// stays in the dictionary, which lets Clear call this while it enumerates the keys.
        /// </summary>
        private void UnselectElement(IHTMLElement element, bool removeFromDict)
        {
            if (selectionDictionary.ContainsKey(element))
            {
                ElementSelection ls = selectionDictionary[element];
                if (ls.SelectionSegment != null)
                {
                    selectionService.RemoveSegment(ls.SelectionSegment);
                }
                if (ls.HighlightSegment != null)
                {
                    highlightService.RemoveSegment(ls.HighlightSegment);
                }
                if (removeFromDict)
                {
                    Common.ReleaseComObject(element);
                    selectionDictionary.Remove(element);
                }
                ls.Dispose();
            }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Releases each selected key, the edit and selection services and the render style. It
        /// also unsubscribes from document loads so the browser stops calling back into this
        /// instance.
        /// </summary>
        public void Dispose()
        {
            foreach (IHTMLElement element in selectionDictionary.Keys)
            {
                Common.ReleaseComObject(element);
            }
            if (editService != null)
            {
                Common.ReleaseComObject(editService);
            }
            if (selectionService != null)
            {
                Common.ReleaseComObject(selectionService);
            }
            if (renderStyle != null)
            {
                Common.ReleaseComObject(renderStyle);
            }
            if (browser != null)
            {
                browser.OnDocumentLoaded -= browser_OnDocumentLoaded;
            }
        }
        #endregion

        /// <summary>
        /// Owns the highlight segment and the selection segment for one selected element.
        /// </summary>
        private class ElementSelection : IDisposable
        {
            private IHighlightSegment highlightSegment;
            private ISegment selectionSegment;

            public IHighlightSegment HighlightSegment
            {
                get { return highlightSegment; }
                // Assigning a different segment releases the previous one; assigning the same one
                // does nothing, so a segment is never released while it is still stored.
                set
                {
                    if (highlightSegment != value)
                    {
                        if (highlightSegment != null)
                        {
                            Common.ReleaseComObject(highlightSegment);
                        }
                        highlightSegment = value;
                    }
                }
            }

            public ISegment SelectionSegment
            {
                get { return selectionSegment; }
                set
                {
                    if (selectionSegment != value)
                    {
                        if (selectionSegment != null)
                        {
                            Common.ReleaseComObject(selectionSegment);
                        }
                        selectionSegment = value;
                    }
                }
            }

            /// <summary>
            /// Releases both segments but leaves the fields set; UnselectElement removes the
            /// segments from their services before calling this.
            /// </summary>
            public void Dispose()
            {
                if (selectionSegment != null)
                {
                    Common.ReleaseComObject(selectionSegment);
                }
                if (highlightSegment != null)
                {
                    Common.ReleaseComObject(highlightSegment);
                }
            }
        }
    }
}
