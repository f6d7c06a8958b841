/*
 * Subscribes this object as a COM event sink on the elements of an MSHTML document and turns
 * property-change and before-cut, copy and paste notifications into .NET events. Connect stores
 * the document and walks its `all` collection. For each element, FindConnectionPoint picks an
 * event interface by tag name, and for `input` by type, and ConnectElement calls Advise with this
 * object. Disconnect walks the same collection and removes every connection on each element's
 * chosen point. Add does that removal and then advises again for a single element. Dispose runs
 * Disconnect and then clears the stored document references.
 */
using System;
using System.Runtime.InteropServices.ComTypes;
using mshtml;

namespace C1.Win.NormeRel.Internal.HTML
{
    /// <summary>
    /// COM must be able to see this class because Advise hands `this` to MSHTML as the sink, and
    /// MSHTML calls back through the event interfaces listed below.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public class EventReceiverHTMLDocument : HTMLElementEvents2, HTMLAnchorEvents2,
        HTMLAreaEvents2, HTMLButtonElementEvents2, HTMLControlElementEvents2,
        HTMLFormElementEvents2, HTMLImgEvents2, HTMLInputFileElementEvents2,
        HTMLInputImageEvents2, HTMLInputTextElementEvents2, HTMLLabelEvents2, HTMLMapEvents2,
        HTMLMarqueeElementEvents2, HTMLOptionButtonElementEvents2, HTMLScriptEvents2,
        HTMLSelectElementEvents2, HTMLTableEvents2, HTMLTextContainerEvents2, IDisposable
    {
        //members
        private IHTMLDocument2 _document = null;
        /// <summary>
        /// Obtained with `as`, so it stays null when the document does not support IHTMLDocument3.
        /// </summary>
        private IHTMLDocument3 _document3 = null;

        //events
        public event OnDocumentEventHandler OnPropertyChange = null;
		public event OnDocumentEventHandler OnBeforeCut = null;
		public event OnDocumentEventHandler OnBeforeCopy = null;
		public event OnDocumentEventHandler OnBeforePaste = null;
        /// <summary>
        /// One delegate type is shared by all four events, and handlers receive the raw MSHTML
        /// event object.
        /// </summary>
        public delegate void OnDocumentEventHandler(IHTMLEventObj pEvtObj);
        

        /// <summary>
        /// Only elements that exist at this moment are hooked; elements created later must go
        /// through Add.
        /// </summary>
        public void Connect(IHTMLDocument2 document)
        {
            this._document = document;
            this._document3 = document as IHTMLDocument3;

            //Link up HTML events
            ConnectToElementsTree();
        }

        public void Disconnect()
        {
            // Nothing was ever connected, or Dispose already cleared the document, so there is no
            // collection to walk.
            if (this._document == null)
            {
                return;
            }

			// IE stability issue: may crash if not have HTML body
			try
			{
				// If reading or releasing the body throws, the method returns before any element
				// is unhooked.
				Common.ReleaseComObject(this._document.body);
			}
			catch (Exception)
			{
				return;
			}

            try
            {
                IHTMLElementCollection all = this._document.all as IHTMLElementCollection;

                // A failure on one element is swallowed so the remaining elements are still
                // unhooked and released.
                foreach (IHTMLElement element in all)
                {
                    try
                    {
                        DisconnectElement(element);
                        Common.ReleaseComObject(element);
                    }
                    catch
                    {
                    }
                }

                Common.ReleaseComObject(all);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Removing existing connections first keeps the element from being advised twice by
        /// repeated calls. The two steps have separate try blocks, so a failed disconnect does not
        /// stop the connect. This method does not read the stored document, so it does not depend
        /// on Connect.
        /// </summary>
        public void Add(IHTMLElement element)
        {
            try
            {
                DisconnectElement(element);
            }
            catch (Exception)
            {
            }

            try
            {
                ConnectElement(element);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Unlike Disconnect, this method does not catch a failure while reading or enumerating
        /// `all`, so such an error reaches Connect's caller.
        /// </summary>
        private void ConnectToElementsTree()
        {
            if (this._document == null)
            {
                return;
            }

            //iterate over all the elements and link the event handlers to those that supports them
            IHTMLElementCollection all = this._document.all as IHTMLElementCollection;
                        
            foreach (IHTMLElement element in all)
            {
                //Connect each individual event handler
                try
                {
                    ConnectElement(element);
                }
                catch (Exception)
                {
                }
                // The release sits outside the try, so each element's wrapper is released whether
                // or not ConnectElement succeeded.
                Common.ReleaseComObject(element);
            }

            Common.ReleaseComObject(all);
        }

        /// <summary>
        /// The cookie from Advise is not kept. DisconnectElement finds connections again through
        /// EnumConnections instead.
        /// </summary>
        private void ConnectElement(IHTMLElement htmlElement)
        {
            IConnectionPoint connectionPoint = null;
            int cookie = 0;

            FindConnectionPoint(htmlElement, out connectionPoint);

            // Elements with no matching point are left unhooked: `object`, `hr`, unlisted input
            // types, or any lookup that threw.
            if (connectionPoint == null)
            {
                return;
            }

            connectionPoint.Advise(this, out cookie);
            // Only the connection point wrapper is released here. The advise registered on the
            // element stays in place until it is removed with Unadvise.
            Common.ReleaseComObject(connectionPoint);
        }

        /// <summary>
        /// Removes every sink found on the element's connection point, not only the one this object
        /// registered.
        /// </summary>
        public void DisconnectElement(IHTMLElement htmlElement)
        {
            if (htmlElement == null)
            {
                return;
            }

            IConnectionPoint connectionPoint = null;
            this.FindConnectionPoint(htmlElement, out connectionPoint);
            if (connectionPoint == null)
            {
                return;
            }

            IEnumConnections enumConnections;
            connectionPoint.EnumConnections(out enumConnections);
            if (enumConnections != null)
            {
                // Each Next call fetches one connection. The fetched-count pointer is passed as
                // zero, so only the return code shows whether an item came back.
                CONNECTDATA[] connectData = new CONNECTDATA[1];
                IntPtr fetched = IntPtr.Zero;
                int result = enumConnections.Next(1, connectData, fetched);

                // The loop ends on any code other than S_OK, for example when the enumerator is
                // exhausted.
                while (result == Result.S_OK)
                {
                    try
                    {
                        // A failed Unadvise is ignored so that the following connections are still
                        // processed.
                        connectionPoint.Unadvise(connectData[0].dwCookie);
                    }
                    catch
                    { }
                    result = enumConnections.Next(1, connectData, fetched);
                }
            }

            Common.ReleaseComObject(enumConnections);
            Common.ReleaseComObject(connectionPoint);
        }

        /// <summary>
        /// Chooses the event interface for an element from its lower-cased tag name. For example,
        /// "TD" becomes "td" and maps to the text container interface, while "DIV" falls through to
        /// the generic element interface. Any exception inside the try, including a null container
        /// when the element is not a connection point container, leaves the result null. Reading
        /// tagName happens before the try, so a failure there reaches the caller.
        /// </summary>
        private void FindConnectionPoint(IHTMLElement htmlElement, out IConnectionPoint connectionPoint)
        {
            IConnectionPointContainer container = htmlElement as IConnectionPointContainer;
            string tagName = htmlElement.tagName.ToLowerInvariant();
            connectionPoint = null;

            try
            {
                // These tags share the text container interface and return at once, skipping the
                // chain below.
                if (tagName == "body" || tagName == "td" || tagName == "th" || tagName == "textarea" || tagName == "caption" || tagName == "fieldset")
                {
                    container.FindConnectionPoint(ref Iid_Clsids.DIID_HTMLTextContainerEvents2, out connectionPoint);
                    return;
                }

                if (tagName == "a")
                {
                    container.FindConnectionPoint(ref Iid_Clsids.DIID_HTMLAnchorEvents2, out connectionPoint);
                }
                else if (tagName == "img")
                {
                    container.FindConnectionPoint(ref Iid_Clsids.DIID_HTMLImgEvents2, out connectionPoint);
                }
                else if (tagName == "table")
                {
                    container.FindConnectionPoint(ref Iid_Clsids.DIID_HTMLTableEvents2, out connectionPoint);
                }
                else if (tagName == "tr")
                {
                    // Table rows are mapped to the control element interface rather than the table
                    // interface.
                    container.FindConnectionPoint(ref Iid_Clsids.DIID_HTMLControlElementEvents2, out connectionPoint);
                }
                else if (tagName == "area")
                {
                    container.FindConnectionPoint(ref Iid_Clsids.DIID_HTMLAreaEvents2, out connectionPoint);
                }
                else if (tagName == "style")
                {
                    container.FindConnectionPoint(ref Iid_Clsids.DIID_HTMLStyleElementEvents2, out connectionPoint);
                }
                else if (tagName == "select")
                {
                    container.FindConnectionPoint(ref Iid_Clsids.DIID_HTMLSelectElementEvents2, out connectionPoint);
                }
                else if (tagName == "script")
                {
                    container.FindConnectionPoint(ref Iid_Clsids.DIID_HTMLScriptEvents2, out connectionPoint);
                }
                else if (tagName == "marquee")
                {
                    container.FindConnectionPoint(ref Iid_Clsids.DIID_HTMLMarqueeElementEvents2, out connectionPoint);
                }
                else if (tagName == "map")
                {
                    container.FindConnectionPoint(ref Iid_Clsids.DIID_HTMLMapEvents2, out connectionPoint);
                }
                else if (tagName == "link")
                {
                    container.FindConnectionPoint(ref Iid_Clsids.DIID_HTMLLinkElementEvents2, out connectionPoint);
                }
                else if (tagName == "label")
                {
                    container.FindConnectionPoint(ref Iid_Clsids.DIID_HTMLLabelEvents2, out connectionPoint);
                }
                else if (tagName == "input")
                {
                    // An element tagged `input` that does not expose IHTMLInputElement gets no
                    // connection point.
                    IHTMLInputElement inputTag = htmlElement as IHTMLInputElement;
                    if (inputTag == null)
                    {
                        return;
                    }

                    // The type strings are compared exactly. Button inputs share the text input
                    // interface, and types not listed here, such as "checkbox", fall through and
                    // leave the result null.
                    if (inputTag.type == "text" || inputTag.type == "button" || inputTag.type == "password")
                    {
                        container.FindConnectionPoint(ref Iid_Clsids.DIID_HTMLInputTextElementEvents2, out connectionPoint);
                    }
                    else if (inputTag.type == "image")
                    {
                        container.FindConnectionPoint(ref Iid_Clsids.DIID_HTMLInputImageEvents2, out connectionPoint);
                    }
                    else if (inputTag.type == "file")
                    {
                        container.FindConnectionPoint(ref Iid_Clsids.DIID_HTMLInputFileElementEvents2, out connectionPoint);
                    }
                }
                else if (tagName == "frame" || tagName == "iframe")
                {
                    container.FindConnectionPoint(ref Iid_Clsids.DIID_HTMLFrameSiteEvents2, out connectionPoint);
                }
                else if (tagName == "form")
                {
                    container.FindConnectionPoint(ref Iid_Clsids.DIID_HTMLFormElementEvents2, out connectionPoint);
                }
                else if (tagName == "button")
                {
                    container.FindConnectionPoint(ref Iid_Clsids.DIID_HTMLButtonElementEvents2, out connectionPoint);
                }
                else if (tagName != "object" && tagName != "hr")
                {
                    container.FindConnectionPoint(ref Iid_Clsids.DIID_HTMLElementEvents2, out connectionPoint);
                }
            }
            catch
            {
                connectionPoint = null;
            }
        }

        /// <summary>
        /// Implemented explicitly, so it runs only through an IDisposable reference or a using
        /// block. Disconnect runs first because it needs the document, which is cleared afterwards.
        /// </summary>
        void IDisposable.Dispose()
        {
            this.Disconnect();
            this._document = null;
            this._document3 = null;
        }

        /// <summary>
        /// Property changes are forwarded only when there are subscribers. Without any, the event
        /// is dropped.
        /// </summary>
        void HTMLElementEvents2.onpropertychange(IHTMLEventObj pEvtObj)
        {
            if (this.OnPropertyChange != null)
            {
                this.OnPropertyChange(pEvtObj);
            }
        }
		
		// CAUTION: all tags return true at this handler, except for automatically 
		//          processed "BODY" tag. Using > return false < for other tags 
		//			leads to unexplainable AVs in MSHTML
		bool HTMLElementEvents2.onbeforecut(IHTMLEventObj pEvtObj)
		{
			// Ancestor elements usually carry this sink too, so cancelling bubbling keeps each cut
			// from being reported again by their connections.
			pEvtObj.CancelBubble = true;
			if (OnBeforeCut != null)
			{
				OnBeforeCut(pEvtObj);
			}
			// Subscribers cannot change the value returned here.
			return true;
		}

		bool HTMLElementEvents2.onbeforecopy(IHTMLEventObj pEvtObj)
		{
			// Stops bubbling for the same reason as before-cut, and the return value is likewise
			// fixed.
			pEvtObj.CancelBubble = true;
			if (OnBeforeCopy != null)
			{
				OnBeforeCopy(pEvtObj);
			}
			return true;
		}

		bool HTMLElementEvents2.onbeforepaste(IHTMLEventObj pEvtObj)
		{
			// Paste follows the same pattern: bubbling is stopped, subscribers are notified, and
			// true is returned.
			pEvtObj.CancelBubble = true;
			if (OnBeforePaste != null)
			{
				OnBeforePaste(pEvtObj);
			}
			return true;
		}

		/// <summary>
		/// Every element-specific interface routes its property change to the same OnPropertyChange
		/// event. Subscribers get one stream and must inspect the event object to tell elements
		/// apart.
		/// </summary>
		void HTMLImgEvents2.onpropertychange(IHTMLEventObj pEvtObj)
        {
            if (this.OnPropertyChange != null)
            {
                this.OnPropertyChange(pEvtObj);
            }
        }

        void HTMLAnchorEvents2.onpropertychange(IHTMLEventObj pEvtObj)
        {
            if (this.OnPropertyChange != null)
            {
                this.OnPropertyChange(pEvtObj);
            }
        }

        /// <summary>
        /// Table property changes take the same path as all other element types.
        /// </summary>
        void HTMLTableEvents2.onpropertychange(IHTMLEventObj pEvtObj)
        {
            if (this.OnPropertyChange != null)
            {
                this.OnPropertyChange(pEvtObj);
            }
        }

        /// <summary>
        /// This interface covers body, td, th, textarea, caption and fieldset, as selected in
        /// FindConnectionPoint.
        /// </summary>
        void HTMLTextContainerEvents2.onpropertychange(IHTMLEventObj pEvtObj)
        {
            if (this.OnPropertyChange != null)
            {
                this.OnPropertyChange(pEvtObj);
            }
        }

        /// <summary>
        /// This interface is reached by table rows, which FindConnectionPoint maps here.
        /// </summary>
        void HTMLControlElementEvents2.onpropertychange(IHTMLEventObj pEvtObj)
        {
            if (this.OnPropertyChange != null)
            {
                this.OnPropertyChange(pEvtObj);
            }
        }

        void HTMLMapEvents2.onpropertychange(IHTMLEventObj pEvtObj)
        {
            if (this.OnPropertyChange != null)
            {
                this.OnPropertyChange(pEvtObj);
            }
        }

        void HTMLAreaEvents2.onpropertychange(IHTMLEventObj pEvtObj)
        {
            if (this.OnPropertyChange != null)
            {
                this.OnPropertyChange(pEvtObj);
            }
        }

        void HTMLScriptEvents2.onpropertychange(IHTMLEventObj pEvtObj)
        {
            if (this.OnPropertyChange != null)
            {
                this.OnPropertyChange(pEvtObj);
            }
        }

        void HTMLSelectElementEvents2.onpropertychange(IHTMLEventObj pEvtObj)
        {
            if (this.OnPropertyChange != null)
            {
                this.OnPropertyChange(pEvtObj);
            }
        }

        void HTMLButtonElementEvents2.onpropertychange(IHTMLEventObj pEvtObj)
        {
            if (this.OnPropertyChange != null)
            {
                this.OnPropertyChange(pEvtObj);
            }
        }

        void HTMLFormElementEvents2.onpropertychange(IHTMLEventObj pEvtObj)
        {
            if (this.OnPropertyChange != null)
            {
                this.OnPropertyChange(pEvtObj);
            }
        }

        void HTMLInputFileElementEvents2.onpropertychange(IHTMLEventObj pEvtObj)
        {
            if (this.OnPropertyChange != null)
            {
                this.OnPropertyChange(pEvtObj);
            }
        }

        void HTMLInputImageEvents2.onpropertychange(IHTMLEventObj pEvtObj)
        {
            if (this.OnPropertyChange != null)
            {
                this.OnPropertyChange(pEvtObj);
            }
        }

        /// <summary>
        /// Text, button and password inputs all report through this interface.
        /// </summary>
        void HTMLInputTextElementEvents2.onpropertychange(IHTMLEventObj pEvtObj)
        {
            if (this.OnPropertyChange != null)
            {
                this.OnPropertyChange(pEvtObj);
            }
        }

        void HTMLLabelEvents2.onpropertychange(IHTMLEventObj pEvtObj)
        {
            if (this.OnPropertyChange != null)
            {
                this.OnPropertyChange(pEvtObj);
            }
        }

        void HTMLMarqueeElementEvents2.onpropertychange(IHTMLEventObj pEvtObj)
        {
            if (this.OnPropertyChange != null)
            {
                this.OnPropertyChange(pEvtObj);
            }
        }

        /// <summary>
        /// Like the other interfaces, option-button property changes are forwarded without any
        /// filtering.
        /// </summary>
        void HTMLOptionButtonElementEvents2.onpropertychange(IHTMLEventObj pEvtObj)
        {
            if (this.OnPropertyChange != null)
            {
                this.OnPropertyChange(pEvtObj);
            }
        }
    }
}
