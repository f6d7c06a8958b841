/*
 * Listens for MSHTML element events across a whole document and re-raises them as .NET events.
 * Connect stores the document and walks every element in document.all, picking a connection point
 * by tag name (and by input type for input elements) and advising this object as the sink. Add
 * re-attaches one element by first removing every sink on its connection point and then advising
 * again. Disconnect walks the elements the same way and unadvises each one. Every onpropertychange
 * raises OnPropertyChange, whichever event interface it came through, and the cut, copy and paste
 * handlers stop bubbling before raising their own events.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using mshtml;
using MDIS = System.Runtime.InteropServices.ComTypes;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Win.NormeRel.Internal.HTML
{
	// Note: This class encapulsates access to IE DHTML events.
	[ComVisible(true)]
	public class EventReceiverHTMLDocument: HTMLElementEvents2,
		HTMLAnchorEvents2,
		HTMLAreaEvents2,
		HTMLButtonElementEvents2,
		HTMLControlElementEvents2,
		HTMLFormElementEvents2,
		HTMLImgEvents2,
		HTMLInputFileElementEvents2,
		HTMLInputImageEvents2,
		HTMLInputTextElementEvents2,
		HTMLLabelEvents2,
		HTMLMapEvents2,
		HTMLMarqueeElementEvents2,
		HTMLOptionButtonElementEvents2,
		HTMLScriptEvents2,
		HTMLSelectElementEvents2,
		HTMLTableEvents2,
		HTMLTextContainerEvents2,
		System.IDisposable
	{

		/// <summary>
		/// Each handler gets the MSHTML event object as passed to the sink, so it can read or
		/// change that event's properties.
		/// </summary>
		public delegate void OnDocumentEventHandler(IHTMLEventObj pEvtObj);
		/// <summary>
		/// Raised from the onpropertychange of every event interface this class implements, so one
		/// subscription covers all element kinds.
		/// </summary>
		public event OnDocumentEventHandler OnPropertyChange;
		public event OnDocumentEventHandler OnBeforeCut;
		public event OnDocumentEventHandler OnBeforeCopy;
		public event OnDocumentEventHandler OnBeforePaste;

		private IHTMLDocument2 _HTMLDocument;
		private IHTMLDocument3 _HTMLDocument3;

		/// <summary>
		/// No check is made for an earlier connection, so calling Connect twice advises this object
		/// a second time on each element and each event is then raised twice.
		/// </summary>
		public void Connect(IHTMLDocument2 document)
		{
			_HTMLDocument = document;
			_HTMLDocument3 = document as IHTMLDocument3;
			ConnectElements();
		}

		/// <summary>
		/// Does nothing until Connect has stored a document.
		/// </summary>
		public void Disconnect()
		{
			if (_HTMLDocument == null)
				return;

			// If reading the body throws, the method returns before touching any element, so a
			// document that can no longer be reached is left as it is.
			try
			{
				Internal.ComHelper.b(_HTMLDocument.body);
			}
			catch
			{
				return;
			}

			try
			{
				IHTMLElementCollection col = _HTMLDocument.all as IHTMLElementCollection;

				// Errors are swallowed per element, so one element that fails to disconnect does
				// not stop the rest of the walk.
				foreach (IHTMLElement elem in col)
				{
					try
					{
						DisconnectElement(elem);
						Internal.ComHelper.b(elem);
					}
					catch
					{
					}
				}

				Internal.ComHelper.b(col);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Removing the element's existing sinks first keeps a repeated Add from stacking a second
		/// connection. Both steps swallow their exceptions, so a failure leaves no trace.
		/// </summary>
		public void Add(IHTMLElement element)
		{
			try
			{
				DisconnectElement(element);
			}
			catch { }

			try
			{
				ConnectPoint(element);
			}
			catch
			{ }
		}

		/// <summary>
		/// Unlike Disconnect, this walk has no try/catch, so an exception from Advise propagates
		/// out of Connect.
		/// </summary>
		private void ConnectElements()
		{
			if (_HTMLDocument == null)
				return;

			IHTMLElementCollection col = _HTMLDocument.all as IHTMLElementCollection;

			foreach (IHTMLElement elem in col)
			{
				ConnectPoint(elem);
				Internal.ComHelper.b(elem);
			}

			Internal.ComHelper.b(col);
		}


		/// <summary>
		/// The cookie from Advise is not kept; DisconnectElement finds connections by enumerating
		/// them instead.
		/// </summary>
		private void ConnectPoint(IHTMLElement htmlElement)
		{
			IConnectionPoint cp = null;
			GetConnectionPoint(htmlElement, out cp);

			if (cp == null)
				return;

			int cookie = 0;

			// This object is passed as the sink for whichever interface was chosen, and it
			// implements the event interfaces listed on the class.
			cp.Advise(this, out cookie);

			Internal.ComHelper.b(cp);
		}

		/// <summary>
		/// Removes every connection on the element's chosen connection point, not only the ones
		/// this object added.
		/// </summary>
		public void DisconnectElement(IHTMLElement htmlElement)
		{
			if (htmlElement == null)
				return;

			IConnectionPoint cp = null;
			GetConnectionPoint(htmlElement, out cp);

			if (cp == null)
				return;

			IEnumConnections ec;
			cp.EnumConnections(out ec);

			if (ec != null)
			{
				// Fetches one connection at a time into a one-slot buffer. Next returns 0 while it
				// still yields an entry, so the loop ends on the first non-zero result. Because
				// fetched is IntPtr.Zero, the fetched count is not reported.
				MDIS.CONNECTDATA[] connections = new MDIS.CONNECTDATA[1];
				IntPtr fetched = IntPtr.Zero;
				int ok = ec.Next(1, connections, fetched);

				while (ok == 0)
				{
					try
					{
						// A failed Unadvise is ignored, and the loop moves on to the next
						// connection.
						cp.Unadvise(connections[0].dwCookie);
					}
					catch { }

					ok = ec.Next(1, connections, fetched);
				}
			}

			Internal.ComHelper.b(ec);
			Internal.ComHelper.b(cp);
		}

		/// <summary>
		/// Picks the interface id by lowercased tag. For example, "TD" becomes "td" and maps to
		/// ah.bo. An input whose type is not text, button, password, image or file, and any object
		/// or hr element, leaves connectionPoint null, so that element gets no sink. Any other tag
		/// falls through to ah.a4.
		/// </summary>
		private void GetConnectionPoint(IHTMLElement htmlElement, out MDIS.IConnectionPoint connectionPoint)
		{
			IConnectionPointContainer cpc = htmlElement as IConnectionPointContainer;
			// This line is outside the try, so a null element or a failing tagName throws to the
			// caller.
			String tag = htmlElement.tagName.ToLowerInvariant();
			connectionPoint = null;

			try
			{
				// If the element is not an IConnectionPointContainer, cpc is null. The call then
				// throws, and the catch below turns that into a null result.
				if (tag == "body" ||
					tag == "td" ||
					tag == "th" ||
					tag == "textarea" ||
					tag == "caption" ||
					tag == "fieldset"
					)
					cpc.FindConnectionPoint(ref ah.bo, out connectionPoint);
				else if (tag == "a")
					cpc.FindConnectionPoint(ref ah.bn, out connectionPoint);
				else if (tag == "img")
					cpc.FindConnectionPoint(ref ah.bh, out connectionPoint);
				else if (tag == "table")
					cpc.FindConnectionPoint(ref ah.a5, out connectionPoint);
				else if (tag == "tr")
					cpc.FindConnectionPoint(ref ah.bk, out connectionPoint);
				else if (tag == "area")
					cpc.FindConnectionPoint(ref ah.bm, out connectionPoint);
				else if (tag == "style")
					cpc.FindConnectionPoint(ref ah.a6, out connectionPoint);
				else if (tag == "select")
					cpc.FindConnectionPoint(ref ah.a7, out connectionPoint);
				else if (tag == "script")
					cpc.FindConnectionPoint(ref ah.a8, out connectionPoint);
				else if (tag == "marquee")
					cpc.FindConnectionPoint(ref ah.ba, out connectionPoint);
				else if (tag == "map")
					cpc.FindConnectionPoint(ref ah.bb, out connectionPoint);
				else if (tag == "link")
					cpc.FindConnectionPoint(ref ah.bc, out connectionPoint);
				else if (tag == "label")
					cpc.FindConnectionPoint(ref ah.bd, out connectionPoint);
				else if (tag == "input")
				{
					IHTMLInputElement input = htmlElement as IHTMLInputElement;

					if (input == null)
						return;

					if (input.type == "text" || input.type == "button" || input.type == "password")
						cpc.FindConnectionPoint(ref ah.be, out connectionPoint);
					else if (input.type == "image")
						cpc.FindConnectionPoint(ref ah.bf, out connectionPoint);
					else if (input.type == "file")
						cpc.FindConnectionPoint(ref ah.bg, out connectionPoint);
				}
				else if (tag == "frame" || tag == "iframe")
					cpc.FindConnectionPoint(ref ah.bi, out connectionPoint);
				else if (tag == "form")
					cpc.FindConnectionPoint(ref ah.bj, out connectionPoint);
				else if (tag == "button")
					cpc.FindConnectionPoint(ref ah.bl, out connectionPoint);
				else if (!(tag == "object" || tag == "hr"))
					cpc.FindConnectionPoint(ref ah.a4, out connectionPoint);
			}
			catch
			{
				connectionPoint = null;
			}
		}

		#region IDisposable Members
		/// <summary>
		/// Implemented explicitly, so it can only be called through IDisposable, for example in a
		/// using block.
		/// </summary>
		void System.IDisposable.Dispose()
		{
			Disconnect();
			_HTMLDocument = null;
			_HTMLDocument3 = null;
		}
		#endregion

		#region HTMLElementEvents2 Members
		/// <summary>
		/// Passes the event object through unchanged and does nothing when there are no
		/// subscribers.
		/// </summary>
		void HTMLElementEvents2.onpropertychange(IHTMLEventObj pEvtObj)
		{
			if (this.OnPropertyChange != null)
				this.OnPropertyChange(pEvtObj);
		}

		/// <summary>
		/// CancelBubble is set before the handlers run, so the event does not travel on to ancestor
		/// elements, which Connect also advised. The method returns true whatever the handlers do,
		/// so they can act only through pEvtObj.
		/// </summary>
		bool HTMLElementEvents2.onbeforecut(IHTMLEventObj pEvtObj)
		{
			pEvtObj.CancelBubble = true;

			if (this.OnBeforeCut != null)
				this.OnBeforeCut(pEvtObj);

			return true;
		}

		/// <summary>
		/// Follows the same order as onbeforecut: it stops bubbling, raises OnBeforeCopy and
		/// returns true.
		/// </summary>
		bool HTMLElementEvents2.onbeforecopy(IHTMLEventObj pEvtObj)
		{
			pEvtObj.CancelBubble = true;

			if (this.OnBeforeCopy != null)
				this.OnBeforeCopy(pEvtObj);

			return true;
		}

		/// <summary>
		/// Follows the same order as onbeforecut: it stops bubbling, raises OnBeforePaste and
		/// returns true.
		/// </summary>
		bool HTMLElementEvents2.onbeforepaste(IHTMLEventObj pEvtObj)
		{
			pEvtObj.CancelBubble = true;

			if (this.OnBeforePaste != null)
				this.OnBeforePaste(pEvtObj);

			return true;
		}
		#endregion

		#region HTMLImgEvents2 Members
		/// <summary>
		/// This forwarder and the ones below repeat the HTMLElementEvents2 body, because each event
		/// interface needs its own explicit implementation.
		/// </summary>
		void HTMLImgEvents2.onpropertychange(IHTMLEventObj pEvtObj)
		{
			if (this.OnPropertyChange != null)
				this.OnPropertyChange(pEvtObj);
		}

		#endregion

		#region HTMLAnchorEvents2 Members
		void HTMLAnchorEvents2.onpropertychange(IHTMLEventObj pEvtObj)
		{
			if (this.OnPropertyChange != null)
				this.OnPropertyChange(pEvtObj);
		}
		#endregion

		#region HTMLTableEvents2 Members
		void HTMLTableEvents2.onpropertychange(IHTMLEventObj pEvtObj)
		{
			if (this.OnPropertyChange != null)
				this.OnPropertyChange(pEvtObj);
		}
		#endregion

		#region HTMLTextContainerEvents2 Members
		void HTMLTextContainerEvents2.onpropertychange(IHTMLEventObj pEvtObj)
		{
			if (this.OnPropertyChange != null)
				this.OnPropertyChange(pEvtObj);
		}

		#endregion

		#region HTMLControlElementEvents Members
		void HTMLControlElementEvents2.onpropertychange(IHTMLEventObj pEvtObj)
		{
			if (this.OnPropertyChange != null)
				this.OnPropertyChange(pEvtObj);
		}
		#endregion

		#region HTMLMapEvents Members
		void HTMLMapEvents2.onpropertychange(IHTMLEventObj pEvtObj)
		{
			if (this.OnPropertyChange != null)
				this.OnPropertyChange(pEvtObj);
		}
		#endregion

		#region HTMLAreaEvents Members
		void HTMLAreaEvents2.onpropertychange(IHTMLEventObj pEvtObj)
		{
			if (this.OnPropertyChange != null)
				this.OnPropertyChange(pEvtObj);
		}
		#endregion

		#region HTMLScriptEvents Members
		void HTMLScriptEvents2.onpropertychange(IHTMLEventObj pEvtObj)
		{
			if (this.OnPropertyChange != null)
				this.OnPropertyChange(pEvtObj);
		}
		#endregion

		#region HTMLSelectElementEvents Members
		void HTMLSelectElementEvents2.onpropertychange(IHTMLEventObj pEvtObj)
		{
			if (this.OnPropertyChange != null)
				this.OnPropertyChange(pEvtObj);
		}
		#endregion

		#region HTMLButtonElementEvents Members
		void HTMLButtonElementEvents2.onpropertychange(IHTMLEventObj pEvtObj)
		{
			if (this.OnPropertyChange != null)
				this.OnPropertyChange(pEvtObj);
		}
		#endregion

		#region HTMLFormElementEvents Members
		void HTMLFormElementEvents2.onpropertychange(IHTMLEventObj pEvtObj)
		{
			if (this.OnPropertyChange != null)
				this.OnPropertyChange(pEvtObj);
		}
		#endregion

		#region HTMLInputFileElementEvents Members
		void HTMLInputFileElementEvents2.onpropertychange(IHTMLEventObj pEvtObj)
		{
			if (this.OnPropertyChange != null)
				this.OnPropertyChange(pEvtObj);
		}
		#endregion

		#region HTMLInputImageEvents Members
		void HTMLInputImageEvents2.onpropertychange(IHTMLEventObj pEvtObj)
		{
			if (this.OnPropertyChange != null)
				this.OnPropertyChange(pEvtObj);
		}
		#endregion

		#region HTMLInputTextElementEvents Members
		void HTMLInputTextElementEvents2.onpropertychange(IHTMLEventObj pEvtObj)
		{
			if (this.OnPropertyChange != null)
				this.OnPropertyChange(pEvtObj);
		}
		#endregion

		#region HTMLLabelEvents Members
		void HTMLLabelEvents2.onpropertychange(IHTMLEventObj pEvtObj)
		{
			if (this.OnPropertyChange != null)
				this.OnPropertyChange(pEvtObj);
		}
		#endregion

		#region HTMLMarqueeElementEvents Members
		void HTMLMarqueeElementEvents2.onpropertychange(IHTMLEventObj pEvtObj)
		{
			if (this.OnPropertyChange != null)
				this.OnPropertyChange(pEvtObj);
		}
		#endregion

		#region HTMLOptionButtonElementEvents Members
		/// <summary>
		/// Like the other forwarders, a subscriber cannot tell which interface delivered the event,
		/// except through pEvtObj.
		/// </summary>
		void HTMLOptionButtonElementEvents2.onpropertychange(IHTMLEventObj pEvtObj)
		{
			if (this.OnPropertyChange != null)
				this.OnPropertyChange(pEvtObj);
		}
		#endregion


	}
}
