/*
 * Wraps the XmlDocument that holds the editor's XHTML: it loads and serializes it through the
 * owner control's XMLValidator and keeps snapshots of the head element under transaction keys for
 * undo and redo. Document events pass through two handlers. The before-change handler rejects
 * edits to html, head, body and the ID attribute, gives inserted elements an ID and repairs
 * invalid text. The after-change handler forwards the change as OnChange. The shared _isLocked
 * flag silences both handlers while this class edits the document itself, so loading, ID
 * assignment and version restores neither throw nor notify subscribers.
 */
using System;
using System.Collections;
using System.Xml;
using System.Collections.Generic;
using System.IO;
using System.Text;
using C1.Win.Xhtml;

namespace C1.Win.NormeRel.Internal
{

	internal class EditorXmlDocument
	{
        /// <summary>
        /// Raised only for changes made while unlocked; edits made between Lock and Unlock never
        /// reach subscribers.
        /// </summary>
        internal event System.Xml.XmlNodeChangedEventHandler OnChange;
        /// <summary>
        /// Raised before a change while unlocked, when the element found for the event has a name
        /// listed in Common.StandardHeadXHTMLElements.
        /// </summary>
        internal event System.Xml.XmlNodeChangedEventHandler OnBeforeChangeHeadSection;
        // fields
        private NormeRel OwnerControl;
		private XmlDocument _xmlDocument;
		/// <summary>
		/// Maps each key returned by SaveVersion to a clone of the head element at that moment, or
		/// to null when the document had no head.
		/// </summary>
		private Hashtable _versions;
		/// <summary>
		/// Together with _lastElementHeadTransaction, lets consecutive saves with an unchanged head
		/// share one clone instead of cloning again.
		/// </summary>
		private XmlNode _currentElementHead;
		/// <summary>
		/// Serial number used in version keys; it grows only when SaveVersion is called with
		/// useNewID.
		/// </summary>
		private int _currentVersionSerialNumber;
		private string _lastElementHeadTransaction;
		/// <summary>
		/// While true, both document event handlers return without doing anything.
		/// </summary>
		private bool _isLocked;

		// constructor
		public EditorXmlDocument(NormeRel parent)
		{
			OwnerControl = parent;

			_versions = new Hashtable();
			_currentElementHead = null;
			_lastElementHeadTransaction = null;
			_currentVersionSerialNumber = 0;

			_xmlDocument = new XmlDocument();
			_xmlDocument.PreserveWhitespace = true;
            // Null resolver: external DTDs and entities are not fetched while loading.
            _xmlDocument.XmlResolver = null;
			// Throwing from these before-change handlers cancels the change in the XmlDocument.
			_xmlDocument.NodeChanging += _xmlDocument_NodeChangeProhibited;
			_xmlDocument.NodeInserting += _xmlDocument_NodeChangeProhibited;
			_xmlDocument.NodeRemoving += _xmlDocument_NodeChangeProhibited;
			_xmlDocument.NodeChanged += _xmlDocument_NodeChange;
			_xmlDocument.NodeInserted += _xmlDocument_NodeChange;
			_xmlDocument.NodeRemoving += _xmlDocument_NodeChange;
		}

		public bool Load(string xml, bool convertToUTF8)
		{
			// Auto-fixing is always requested on this path.
			return Load(xml, true, convertToUTF8);
		}

        internal bool Load(string xml, bool autoFix, bool convertToUTF8)
        {
			// Locked so the reload and ID rewriting are neither rejected by the prohibition
			// handler nor reported through OnChange.
			this.Lock();

            bool res = this.OwnerControl.XMLValidator.LoadXmlDocument(_xmlDocument, xml, autoFix, true, C1.Win.Xhtml.ConvertExtraWhitespacesMode.Remove);

			if (res)
			{
				// Existing IDs are stripped before new ones are set, so after a load every ID
				// comes from the validator.
				this.OwnerControl.XMLValidator.RemoveIDs(_xmlDocument.DocumentElement);
				this.OwnerControl.XMLValidator.SetIDs(_xmlDocument);
			}

			this.Unlock();

			return res;
        }
		
        public string GetValue(bool removeTempIDs, bool convertCustomTags)
		{
            // Works on a deep clone so the live document keeps its temporary IDs and custom tags.
            if (removeTempIDs || convertCustomTags)
            {
                XmlNode doc = _xmlDocument.CloneNode(true);
                if (removeTempIDs)
                {
                    this.OwnerControl.XMLValidator.RemoveIDs(doc);
                }
                if (convertCustomTags)
                {
                    this.OwnerControl.XMLValidator.ConvertToHTML(doc);
                }
                return XmlNodeToString(doc);
            }
            else
            {
                return XmlNodeToString(_xmlDocument);
            }
		}

		public bool Save<T>(T obj, bool convertToUTF8)
		{
            // The copy takes the charset fix, ID removal and empty-element changes, leaving the
            // editor's document untouched.
            XmlDocument xmlDoc= _xmlDocument.CloneNode(true) as XmlDocument;
            Encoding enc;

            // CorrectCharset chooses the encoding handed to the writer below.
            this.OwnerControl.XMLValidator.CorrectCharset(xmlDoc, convertToUTF8, out enc);

            this.OwnerControl.XMLValidator.RemoveIDs(xmlDoc);
            C1.Win.NormeRel.Internal.Common.SetEmptyElements(xmlDoc);

            C1.Win.Xhtml.XmlTextWriterExt xmlTextWriter;
            // A string target uses the writer's string overload; any other obj is passed as a
            // Stream.
            if (obj is string)
            {
                xmlTextWriter = new C1.Win.Xhtml.XmlTextWriterExt(obj as string, enc);
            }
            else
            {
                xmlTextWriter = new C1.Win.Xhtml.XmlTextWriterExt(obj as Stream, enc);
            }
            xmlTextWriter.SetXHTMLDocType = true;
            xmlTextWriter.IsStrictXHTMLDocType = OwnerControl.XhtmlType == C1.Win.Xhtml.XhtmlType.Strict;
            xmlTextWriter.OmitXmlDeclaration = false;
            xmlTextWriter.XmlnsForHtmlOnly = true;
            // An exception from Save or Flush propagates after the writer is closed; normal
            // completion returns true.
            bool res = false;
            try
            {
                xmlDoc.Save(xmlTextWriter);
                xmlTextWriter.Flush();
                res = true;
            }
            finally
            {
                xmlTextWriter.Close();
            }
            return res;
		}
				
		public XmlDocument Document
		{
			get { return _xmlDocument; }
		}

		/// <summary>
		/// The flag is not counted: one Unlock clears any number of Locks, so code that may run
		/// inside a locked section saves and restores the old state.
		/// </summary>
		public void Lock()
		{
			_isLocked = true;
		}

		public void Unlock()
		{
			_isLocked = false;
		}
		
		/// <summary>
		/// Key = TransactionID + serial + "-" + name, plus the redo postfix if forRedo. Example:
		/// serial 4, useNewID true, name "Bold" gives serial 5 and key TransactionID + "5-Bold".
		/// Without useNewID the serial stays, so the same name overwrites that entry.
		/// </summary>
		internal string SaveVersion(string name, bool useNewID, bool forRedo)
		{
            // Unlocks only if it locked here, so a call from an already locked section leaves the
            // lock in place.
            bool wasLocked = _isLocked;

            try
            {
                if (!wasLocked)
                {
                    this.Lock();
                }
				XmlNode head = XmlNodeHelper.GetHeadElement(this._xmlDocument);
                XmlNode headOfLastVersion = null;
				if (head != null)
				{
					string headText = head.OuterXml;
					// Compares the serialized head with the last snapshot so that an unchanged
					// head reuses the stored clone.
					if (_lastElementHeadTransaction != null && headText == _lastElementHeadTransaction) headOfLastVersion = _currentElementHead;
					else
					{
						headOfLastVersion = head.CloneNode(true);
						_currentElementHead = headOfLastVersion;
						_lastElementHeadTransaction = headText;
					}

				}
				

				string key = Const.IDs.TransactionID;
				if (useNewID) _currentVersionSerialNumber++;
				key += _currentVersionSerialNumber;
				key += "-";
				key += name;
				if (forRedo) key += Const.IDs.TransactionRedoPostfix;
				// A null entry is stored as well, so restoring this key removes any head.
				_versions[key] = headOfLastVersion;

				return key;
			}

			finally
			{
                if (!wasLocked)
                {
                    this.Unlock();
                }
			}
		}

		/// <summary>
		/// An unknown name yields a null head, treated like a saved absence of head: the current
		/// head is removed.
		/// </summary>
		internal void RestoreVersion(string name)
		{
   			XmlNode head = _versions[name] as XmlNode;
            bool wasLocked = _isLocked;
            
            try
			{
                if (!wasLocked)
                {
                    this.Lock();
                }

				XmlNode currenHead = XmlNodeHelper.GetHeadElement(this._xmlDocument);

				// When both are null nothing changes. Otherwise the snapshot is cloned, so the
				// stored version stays intact for later restores.
				if (currenHead == null && head != null)
				{
					// PrependChild makes the restored head the first child of the root element.
					this._xmlDocument.DocumentElement.PrependChild(head.CloneNode(true));
					return;
				}

				if (currenHead != null && head == null)
				{
					XmlNodeHelper.RemoveNode(currenHead);
					return;
				}

				if (currenHead != null && head != null)
				{
					XmlNodeHelper.ReplaceNode(currenHead, head.CloneNode(true), false);
					return;
				}
			}

			finally
			{
                if (!wasLocked)
                {
                    this.Unlock();
                }
			}
		}

		internal void ReplaceVersionName(string oldName, string newName)
		{
			// Unknown old names are ignored; an existing entry under newName is overwritten.
			if (!_versions.ContainsKey(oldName)) return;
			System.Object value = _versions[oldName];
			_versions[newName] = value;
			_versions.Remove(oldName);
		}

        internal void CleanUnusedVersions()
        {
            List<string> toClear = new List<string>();
            // get undo, redo list
            List<string> undoRedoLists = new List<string>(OwnerControl.HistoryDesign.GetUndoList(false));
            undoRedoLists.AddRange(OwnerControl.HistoryDesign.GetRedoList(false));

            // if list empty (for sure) - return
            if (undoRedoLists.Count == 0)
            {
                return;
            }

            // Sorting is required for the BinarySearch below; both use the default string
            // comparer.
            undoRedoLists.Sort();

            // for all keys, if not in Undo-Redo dnd does not have postfix RDO -> remove both the key and rdo-key
            foreach (string key in _versions.Keys)
            {
                // Redo keys are not checked on their own; each one goes with its base key.
                // Example: a key absent from both lists is removed together with key + postfix.
                if (!key.EndsWith(Const.IDs.TransactionRedoPostfix) && undoRedoLists.BinarySearch(key) < 0)
                {
                    toClear.Add(key);
                }
            }

            // remove versions with both keys (key and key+RDO)
            foreach (string key in toClear)
            {
                _versions.Remove(key);
                _versions.Remove(key + Const.IDs.TransactionRedoPostfix);
            }
        }

		private void _xmlDocument_NodeChangeProhibited(object sender, XmlNodeChangedEventArgs e)
		{
			// While locked, every check below is skipped.
			if (_isLocked) return;

			XmlElement elem = XmlNodeHelper.GetElement(e);

			// protect document tags
			if (e.Node.NodeType == XmlNodeType.Element)
			{
				string tName = e.Node.Name;
				// Example: inserting or removing a body element throws and cancels the change.
				if (tName == "html" || tName == "head" || tName == "body")
				{
					throw new InvalidOperationException(string.Format(StringResources.sExceptionWrongXmlElement, tName));
				}

				if (elem != null && Common.StandardHeadXHTMLElements.Contains(elem.Name) && OnBeforeChangeHeadSection != null)
				{
					OnBeforeChangeHeadSection(this, e);
				}
				
				// Inserted elements get an ID; the lock stops the ID attribute write from
				// re-entering this handler and being rejected by the ID check.
				if (e.Action == XmlNodeChangedAction.Insert)
				{
					try
					{
						_isLocked = true;

						this.OwnerControl.XMLValidator.CreateID(e.Node as XmlElement, null);
					}
					finally
					{
						_isLocked = false;
					}
				}
			}

            // do not add IDs to text tags because it can cause unused versions
            else if (e.Node.NodeType == XmlNodeType.Text)
            {
                // Text is replaced with a valid string from Sgml.Entity.GetValidString; the lock
                // stops the Value assignment from re-entering the handlers.
                if (e.Action == XmlNodeChangedAction.Change || e.Action == XmlNodeChangedAction.Insert)
			    {
                    try
                    {
                        _isLocked = true;
                        bool corrected = false;
                        string correctedVal = C1.Win.Xhtml.Sgml.Entity.GetValidString(e.Node.Value, out corrected);
                        if (corrected)
                        {
                            e.Node.Value = correctedVal;
                        }
                    }
                    finally
                    {
                        _isLocked = false;
                    }
			    }
            }
			
			XmlAttribute attr = XmlNodeHelper.GetAttribute(e);
			// Only ID attributes on elements already in the document are protected; detached
			// elements can still be edited.
			if (attr != null && elem != null && XmlNodeHelper.IsNodeInDocument(elem))
			{
				string attrName = attr.Name;
				if (attrName == Const.IDs.ID)
				{
                    throw new InvalidOperationException(string.Format(StringResources.sExceptionWrongXmlAttribute, attrName));
				}
			}
		}

		private void _xmlDocument_NodeChange(object sender, XmlNodeChangedEventArgs e)
		{
            if (!_isLocked && OnChange != null)
			{
				OnChange(this, e);
			}
		}

		/// <summary>
		/// Serializes in memory with the same namespace options as Save, but without charset
		/// correction or doctype settings.
		/// </summary>
		private static string XmlNodeToString(XmlNode doc)
		{
            StringWriter sw = new StringWriter();
            XmlTextWriterExt xmlTextWriter = new XmlTextWriterExt(sw);
            xmlTextWriter.OmitXmlDeclaration = false;
            xmlTextWriter.XmlnsForHtmlOnly = true;
            xmlTextWriter.RemovePrefixForEmptyNS = true;
            doc.WriteTo(xmlTextWriter);
			
			return sw.ToString();
		}
        #region Load from RichEdit (short document) - override old one
        
        /// <summary>
        /// Handlers move from the old document to the new one, so the old document no longer
        /// affects the editor. Unlike Load, existing IDs are not removed before SetIDs runs.
        /// </summary>
        public void SetDocument(XmlDocument document)
        {
            _xmlDocument.NodeChanging -= _xmlDocument_NodeChangeProhibited;
            _xmlDocument.NodeInserting -= _xmlDocument_NodeChangeProhibited;
            _xmlDocument.NodeRemoving -= _xmlDocument_NodeChangeProhibited;
            _xmlDocument.NodeChanged -= _xmlDocument_NodeChange;
            _xmlDocument.NodeInserted -= _xmlDocument_NodeChange;
            _xmlDocument.NodeRemoving -= _xmlDocument_NodeChange;
            
                    _xmlDocument = document;
            
            _xmlDocument.NodeChanging += _xmlDocument_NodeChangeProhibited;
            _xmlDocument.NodeInserting += _xmlDocument_NodeChangeProhibited;
            _xmlDocument.NodeRemoving += _xmlDocument_NodeChangeProhibited;
            _xmlDocument.NodeChanged += _xmlDocument_NodeChange;
            _xmlDocument.NodeInserted += _xmlDocument_NodeChange;
            _xmlDocument.NodeRemoving += _xmlDocument_NodeChange;

            this.Lock();
            this.OwnerControl.XMLValidator.SetIDs(_xmlDocument);
            this.Unlock();
        }
        #endregion

    }
}
