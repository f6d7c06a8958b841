/*
 * Keeps a set of HTML elements shown as the current selection in the hosted browser document,
 * drawing each one with a highlight segment and a selection segment. The constructor subscribes to
 * the browser's document-loaded event, and every service is read from the loaded document at that
 * point, so Highlight, SetSelection and ToggleElement need a document to have loaded first. A
 * dictionary keyed by element holds one HighlightEntry per element, and that entry holds both
 * segments. SetSelection raises SelectionChanged with a copy of the current keys, while
 * ToggleElement and ClearAll raise nothing.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using C1.Win.NormeRel;
using C1.Win.NormeRel.Internal.HTML;

namespace C1.Win.NormeRel.Internal
{
    internal class ElementHighlighter : IDisposable
    {
		/// <summary>
		/// Holds the two segments drawn for one element; each setter passes the previous segment to
		/// ComHelper.b only when the new value differs, so assigning the same segment again leaves
		/// it untouched.
		/// </summary>
		private class HighlightEntry : IDisposable
		{
			private IHighlightSegment highlightSegment;

			private ISegment selectionSegment;

			public IHighlightSegment HighlightSegment
			{
				get
				{
					return this.highlightSegment;
				}
				set
				{
					if (this.highlightSegment != value)
					{
						if (this.highlightSegment != null)
						{
							ComHelper.b(this.highlightSegment);
						}
						this.highlightSegment = value;
					}
				}
			}

			public ISegment SelectionSegment
			{
				get
				{
					return this.selectionSegment;
				}
				set
				{
					if (this.selectionSegment != value)
					{
						if (this.selectionSegment != null)
						{
							ComHelper.b(this.selectionSegment);
						}
						this.selectionSegment = value;
					}
				}
			}

			/// <summary>
			/// RemoveHighlight calls this only after both segments have been removed from the
			/// selection and rendering services.
			/// </summary>
			public void Dispose()
			{
				if (this.selectionSegment != null)
				{
					ComHelper.b(this.selectionSegment);
				}
				if (this.highlightSegment != null)
				{
					ComHelper.b(this.highlightSegment);
				}
			}
		}

		private C1WebBrowserBase browser;

		private IHTMLDocument4 document4;

		private IDisplayServices displayServices;

		private IMarkupServices markupServices;

		private IHTMLEditServices editServices;

		private IHighlightRenderingServices highlightServices;

		private ISelectionServices selectionServices;

		private IHTMLRenderStyle renderStyle;

		/// <summary>
		/// Highlight adds a key built from the element's IUnknown and then reads the entry back
		/// with the caller's element, so that lookup depends on both resolving to the same key
		/// under the dictionary's default comparer.
		/// </summary>
		private Dictionary<IHTMLElement, ElementHighlighter.HighlightEntry> entries;

		public event SelectionCallback SelectionChanged;

		public ElementHighlighter(C1WebBrowserBase browser) : base()
		{
			this.entries = new Dictionary<IHTMLElement, ElementHighlighter.HighlightEntry>();
			this.browser = browser;
			this.browser.OnDocumentLoaded += this.HandleDocumentLoaded;
		}

		public bool IsEmpty
		{
			get
			{
				return this.entries.Count == 0;
			}
		}

		/// <summary>
		/// A copy of the keys is returned, so a caller can pass it back into SetSelection, as
		/// TableSelectionHandler.ToggleElement does, while the dictionary changes.
		/// </summary>
		public List<IHTMLElement> GetHighlightedElements()
		{
			return new List<IHTMLElement>(this.entries.Keys);
		}

		public bool IsHighlighted(IHTMLElement element)
		{
			return this.entries.ContainsKey(element);
		}

		/// <summary>
		/// Entries stay in the dictionary during the loop (removeEntry false) because removing keys
		/// while enumerating Keys would throw; the dictionary is cleared once afterwards. No event
		/// is raised and the document's own selection is left alone.
		/// </summary>
		public void ClearAll()
		{
			foreach (IHTMLElement element in this.entries.Keys)
			{
				this.RemoveHighlight(element, false);
				ComHelper.b(element);
			}
			this.entries.Clear();
		}

		public void SetSelection(List<IHTMLElement> elements)
		{
			this.SetSelection(elements, false);
		}

		/// <summary>
		/// With keepSelection false the document's own selection object is emptied first; elements
		/// that are already keys are highlighted again rather than added twice, and
		/// SelectionChanged fires once after the loop, even for an empty list.
		/// </summary>
		public void SetSelection(List<IHTMLElement> elements, bool keepSelection)
		{
			if (!keepSelection)
			{
				(this.browser.Document.selection as IHTMLSelectionObject).Empty();
			}
			foreach (IHTMLElement element in elements)
			{
				this.Highlight(element);
			}
			this.RaiseSelectionChanged();
		}

		/// <summary>
		/// No SelectionChanged is raised here; TableSelectionHandler.ToggleElement follows this
		/// call with SetSelection for that.
		/// </summary>
		public void ToggleElement(IHTMLElement element)
		{
			if (this.entries.ContainsKey(element))
			{
				this.RemoveHighlight(element, true);
				return;
			}
			this.Highlight(element);
		}

		private void RaiseSelectionChanged()
		{
			if (this.SelectionChanged != null)
			{
				this.SelectionChanged(this, new SelectionChangedEventArgs(this.GetHighlightedElements()));
			}
		}

		private void HandleDocumentLoaded(object sender, EventArgs e)
		{
			this.InitializeServices();
		}

		/// <summary>
		/// This runs on each document load and overwrites the previous fields; display, markup and
		/// highlight services all come from casts of the same document object.
		/// </summary>
		private void InitializeServices()
		{
			this.document4 = ((object)this.browser.Document as IHTMLDocument4);
			this.displayServices = ((object)this.document4 as IDisplayServices);
			this.markupServices = ((object)this.document4 as IMarkupServices);
			this.highlightServices = ((object)this.document4 as IHighlightRenderingServices);
			IHTMLDocument2 document = this.browser.Document;
			this.editServices = ComHelper.g(document);
			// This single render style is shared by every highlight segment that Highlight adds.
			this.renderStyle = this.document4.createRenderStyle(IntPtr.Zero);
			IMarkupContainer container = ComHelper.a(this.browser.Document, typeof(IMarkupContainer).GUID) as IMarkupContainer;
			this.editServices.GetSelectionServices(container, out this.selectionServices);
			ComHelper.b(container);
		}

		private IMarkupPointer CreatePointer(IHTMLElement element, ElementBoundary boundary)
		{
			IMarkupPointer pointer;
			this.markupServices.CreateMarkupPointer(out pointer);
			pointer.MoveAdjacentToElement(element, (int)boundary);
			return pointer;
		}

		private IDisplayPointer CreateDisplayPointer(IMarkupPointer markupPointer)
		{
			IDisplayPointer pointer;
			this.displayServices.CreateDisplayPointer(out pointer);
			pointer.MoveToMarkupPointer(markupPointer, null);
			return pointer;
		}

		private void Highlight(IHTMLElement element)
		{
			// Markup pointers are placed at the element's ElementBoundary.b and ElementBoundary.c
			// positions; the rendering service takes display pointers made from them, while the
			// selection service takes the markup pointers directly.
			IMarkupPointer startPointer = this.CreatePointer(element, ElementBoundary.b);
			IMarkupPointer endPointer = this.CreatePointer(element, ElementBoundary.c);
			IDisplayPointer startDisplay = this.CreateDisplayPointer(startPointer);
			IDisplayPointer endDisplay = this.CreateDisplayPointer(endPointer);
			// The entry key holds its own reference to the same wrapper as the element passed in,
			// separate from the caller's reference the caller then releases.
			if (!this.entries.ContainsKey(element))
			{
				IntPtr unknown = Marshal.GetIUnknownForObject(element);
				IHTMLElement ownElement = (IHTMLElement)Marshal.GetObjectForIUnknown(unknown);
				Marshal.Release(unknown);
				this.entries.Add(ownElement, new ElementHighlighter.HighlightEntry());
			}
			ElementHighlighter.HighlightEntry entry = this.entries[element];
			// If the element already has segments, they are removed before new ones are added, so
			// calling Highlight twice still leaves exactly one pair of segments per element.
			if (entry.HighlightSegment != null)
			{
				this.highlightServices.RemoveSegment(entry.HighlightSegment);
			}
			IHighlightSegment highlightSegment;
			this.highlightServices.AddSegment(startDisplay, endDisplay, this.renderStyle, out highlightSegment);
			entry.HighlightSegment = highlightSegment;
			if (entry.SelectionSegment != null)
			{
				this.selectionServices.RemoveSegment(entry.SelectionSegment);
			}
			ISegment selectionSegment;
			this.selectionServices.AddSegment(startPointer, endPointer, out selectionSegment);
			entry.SelectionSegment = selectionSegment;
			// The pointers are passed to ComHelper.b only after both AddSegment calls have used
			// them.
			ComHelper.b(startPointer);
			ComHelper.b(endPointer);
			ComHelper.b(startDisplay);
			ComHelper.b(endDisplay);
		}

		/// <summary>
		/// ClearAll passes false because it clears the dictionary itself after its loop; true
		/// removes just this key. The entry is disposed in both cases, and an element that is not a
		/// key is ignored.
		/// </summary>
		private void RemoveHighlight(IHTMLElement element, bool removeEntry)
		{
			if (this.entries.ContainsKey(element))
			{
				ElementHighlighter.HighlightEntry entry = this.entries[element];
				if (entry.SelectionSegment != null)
				{
					this.selectionServices.RemoveSegment(entry.SelectionSegment);
				}
				if (entry.HighlightSegment != null)
				{
					this.highlightServices.RemoveSegment(entry.HighlightSegment);
				}
				if (removeEntry)
				{
					ComHelper.b(element);
					this.entries.Remove(element);
				}
				entry.Dispose();
			}
		}

		/// <summary>
		/// Unsubscribing stops the browser from calling InitializeServices on this instance after
		/// later document loads.
		/// </summary>
		public void Dispose()
		{
			foreach (IHTMLElement element in this.entries.Keys)
			{
				ComHelper.b(element);
			}
			if (this.editServices != null)
			{
				ComHelper.b(this.editServices);
			}
			if (this.selectionServices != null)
			{
				ComHelper.b(this.selectionServices);
			}
			if (this.renderStyle != null)
			{
				ComHelper.b(this.renderStyle);
			}
			if (this.browser != null)
			{
				this.browser.OnDocumentLoaded -= this.HandleDocumentLoaded;
			}
		}
	}
}
